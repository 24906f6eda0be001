/*
 * Sends the new role name as one Octets; as a Command it is numbered by COMMAND_TYPE.
 */
using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Request: rename the sender's role.
    /// </summary>
    public class ModifyName : Command
    {
        public const int COMMAND_TYPE = 3000;
        public Octets name;
        public ModifyName() : base(3000)
        {
            name = new Octets();
        }

        public override object Clone()
        {
            return new ModifyName {
                name = (Octets)name.Clone()
            };
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(name);

            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            // name takes the result of unmarshal_Octets instead of being filled in place.
            name = os.unmarshal_Octets();

            return os;
        }
    }
}
