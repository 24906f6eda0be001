/*
 * Answers a rename with retcode and then the role's current name, both read in marshal's order.
 */
using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Answer to ModifyName: the role's name now.
    /// </summary>
    public class ModifyName_Re : Command
    {
        public const int COMMAND_TYPE = 3001;
        public int retcode;
        public Octets name;
        public ModifyName_Re() : base(3001)
        {
            // retcode starts at 0 and name starts empty, so a default instance carries no name.
            retcode = 0;
            name = new Octets();
        }

        public override object Clone()
        {
            return new ModifyName_Re {
                retcode = (int)retcode, name = (Octets)name.Clone()
            };
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(retcode);
            os.marshal(name);

            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            retcode = os.unmarshal_int();
            // name is read whatever retcode is.
            name = os.unmarshal_Octets();

            return os;
        }
    }
}
