/*
 * Command 1004 carries retcode then roomid, both ints starting at 0. marshal and unmarshal use
 * that order, and Clone copies both by value.
 */
using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Response to RoomEnter: retcode 0 once the role is in the room.
    /// </summary>
    public class RoomEnter_Re : Command
    {
        public const int COMMAND_TYPE = 1004;
        public int retcode;
        /// <summary>
        /// marshal always writes it, whatever retcode is, so every response carries both fields.
        /// </summary>
        public int roomid;
        public RoomEnter_Re() : base(1004)
        {
            retcode = 0;
            roomid = 0;
        }

        public override object Clone()
        {
            return new RoomEnter_Re {
                retcode = (int)retcode, roomid = (int)roomid
            };
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(retcode);
            os.marshal(roomid);

            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            retcode = os.unmarshal_int();
            roomid = os.unmarshal_int();

            return os;
        }
    }
}
