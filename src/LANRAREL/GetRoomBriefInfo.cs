/*
 * Asks for a room's brief information as protocol 8946, sending only the roomid as an int. Unlike
 * most requests here, it sends no roleid.
 */
using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Request: a room's brief information; GetRoomBriefInfo_Re answers.
    /// </summary>
    public class GetRoomBriefInfo : LANRAREL.IO.Protocol
    {
        public const int PROTOCOL_TYPE = 8946;
        public int roomid;
        /// <summary>
        /// base gets 8946, the same as PROTOCOL_TYPE, so keep them in step.
        /// </summary>
        public GetRoomBriefInfo() : base(8946)
        {
            roomid = 0;
        }

        public override object Clone()
        {
            return new GetRoomBriefInfo {
                roomid = (int)roomid
            };
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(roomid);

            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            roomid = os.unmarshal_int();

            return os;
        }
    }
}
