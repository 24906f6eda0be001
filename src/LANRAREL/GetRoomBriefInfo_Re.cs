/*
 * Carries the roles in a room as protocol 1411, the answer to GetRoomBriefInfo. The payload is one
 * RoomRoleBriefInfo vector, which marshal passes whole to OctetsStream and unmarshal fills in
 * place.
 */
using LANRAREL.Common;
using LANRAREL.Rpcdata;

namespace LANRAREL
{
    /// <summary>
    /// Response to GetRoomBriefInfo: the roles in the room.
    /// </summary>
    public class GetRoomBriefInfo_Re : LANRAREL.IO.Protocol
    {
        public const int PROTOCOL_TYPE = 1411;
        public RpcDataVector<RoomRoleBriefInfo> roles;
        public GetRoomBriefInfo_Re() : base(1411)
        {
            // Must be non-null from construction on, because unmarshal and Clone both use it
            // directly.
            roles = new RpcDataVector<RoomRoleBriefInfo>();
        }

        public override object Clone()
        {
            return new GetRoomBriefInfo_Re {
                roles = (RpcDataVector<RoomRoleBriefInfo>)roles.Clone()
            };
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(roles);

            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            os.unmarshal(roles);

            return os;
        }
    }
}
