/*
 * Command 1412 reports an interface by int id. The constructor sets it to 0, Clone copies it, and
 * marshal and unmarshal move it as the only field.
 */
using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Request: the player opened an interface.
    /// </summary>
    public class OpenInterface : Command
    {
        public const int COMMAND_TYPE = 1412;
        public int interfaceid;
        public OpenInterface() : base(1412)
        {
            interfaceid = 0;
        }

        public override object Clone()
        {
            return new OpenInterface {
                interfaceid = (int)interfaceid
            };
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            // Write order is the wire layout: unmarshal reads exactly one int, so the stream stays
            // aligned only while this writes exactly one int.
            os.marshal(interfaceid);

            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            interfaceid = os.unmarshal_int();

            return os;
        }
    }
}
