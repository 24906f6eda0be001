/*
 * Asks for a room's logic id; roleid and room_id go out as a long then an int and are read back in
 * that same order.
 */
using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Request: the logic id (the number in the hall) of a room.
    /// </summary>
    public class GetRoomLogicIDByID : LANRAREL.IO.Protocol
    {
        public const int PROTOCOL_TYPE = 8944;
        public long roleid;
        public int room_id;
        /// <summary>
        /// Both fields start at zero, so a request sent unfilled carries roleid 0 and room_id 0.
        /// </summary>
        public GetRoomLogicIDByID() : base(8944)
        {
            roleid = 0;
            room_id = 0;
        }

        public override object Clone()
        {
            return new GetRoomLogicIDByID {
                roleid = (long)roleid, room_id = (int)room_id
            };
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(roleid);
            os.marshal(room_id);

            return os;
        }

        /// <summary>
        /// The reads must follow marshal's order exactly, or the long's bytes would be read as
        /// room_id.
        /// </summary>
        public override OctetsStream unmarshal(OctetsStream os)
        {
            roleid = os.unmarshal_long();
            room_id = os.unmarshal_int();

            return os;
        }
    }
}
