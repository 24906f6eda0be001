/*
 * Carries the server's room summaries as one RpcDataVector of RoomBriefInfo, written and read
 * through OctetsStream.
 */
using LANRAREL.Common;
using LANRAREL.Rpcdata;

namespace LANRAREL
{
    /// <summary>
    /// Response to GetRoomList: the rooms of the hall in the asked range.
    /// </summary>
    public class GetRoomList_Re : LANRAREL.IO.Protocol
    {
        /// <summary>
        /// PROTOCOL_TYPE repeats the value handed to base, so changing one without the other makes
        /// the constant and the instance's type disagree.
        /// </summary>
        public const int PROTOCOL_TYPE = 8941;
        public RpcDataVector<RoomBriefInfo> rooms;
        public GetRoomList_Re() : base(8941)
        {
            rooms = new RpcDataVector<RoomBriefInfo>();
        }

        public override object Clone()
        {
            return new GetRoomList_Re {
                rooms = (RpcDataVector<RoomBriefInfo>)rooms.Clone()
            };
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(rooms);

            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            // Fills the vector made in the constructor rather than assigning a new one, so rooms
            // cannot become null here.
            os.unmarshal(rooms);

            return os;
        }
    }
}
