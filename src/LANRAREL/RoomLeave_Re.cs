/*
 * Command 1006 answers with a single int retcode, zeroed by the constructor, written by marshal
 * and read back by unmarshal.
 */
using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Response to RoomLeave: retcode 0 once the role has left the room.
    /// </summary>
    public class RoomLeave_Re : Command
    {
        public const int COMMAND_TYPE = 1006;
        /// <summary>
        /// The only field; unlike RoomEnter_Re, no roomid follows it.
        /// </summary>
        public int retcode;
        public RoomLeave_Re() : base(1006)
        {
            retcode = 0;
        }

        public override object Clone()
        {
            return new RoomLeave_Re {
                retcode = (int)retcode
            };
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(retcode);

            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            retcode = os.unmarshal_int();

            return os;
        }
    }
}
