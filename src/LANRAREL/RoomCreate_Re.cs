/*
 * Command 1002 answers RoomCreate with an int retcode and the int roomid, written and read in that
 * order; both start at 0.
 */
using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Response to RoomCreate: the new room, which the creator has entered; retcode 0 on success.
    /// </summary>
    public class RoomCreate_Re : Command
    {
        public const int COMMAND_TYPE = 1002;
        public int retcode;
        /// <summary>
        /// Nothing in this class ties it to retcode: it is written and read whatever retcode holds.
        /// </summary>
        public int roomid;
        public RoomCreate_Re() : base(1002)
        {
            retcode = 0;
            roomid = 0;
        }

        public override object Clone()
        {
            return new RoomCreate_Re {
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
