/*
 * Command 1201 returns an int retcode then an int roomid, both starting at 0. marshal and
 * unmarshal keep that order, and Clone copies both by value.
 */
using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Response to RoomRandomEnter: retcode 0 once the role is in the room.
    /// </summary>
    public class RoomRandomEnter_Re : Command
    {
        public const int COMMAND_TYPE = 1201;
        public int retcode;
        /// <summary>
        /// marshal writes it whatever retcode holds, so it is always present on the wire and always
        /// read back.
        /// </summary>
        public int roomid;
        public RoomRandomEnter_Re() : base(1201)
        {
            retcode = 0;
            roomid = 0;
        }

        public override object Clone()
        {
            return new RoomRandomEnter_Re {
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
