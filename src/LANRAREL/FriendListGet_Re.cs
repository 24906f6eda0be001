/*
 * Returns a role's friends as protocol 8961: the roleid followed by a FriendBriefInfo vector,
 * which marshal hands whole to OctetsStream and unmarshal fills in place.
 */
using LANRAREL.Common;
using LANRAREL.Rpcdata;

namespace LANRAREL
{
    /// <summary>
    /// Answer to FriendListGet: the role's friends.
    /// </summary>
    public class FriendListGet_Re : LANRAREL.IO.Protocol
    {
        public const int PROTOCOL_TYPE = 8961;
        public long roleid;
        public RpcDataVector<FriendBriefInfo> friends;
        public FriendListGet_Re() : base(8961)
        {
            roleid = 0;
            // Never null after construction, since unmarshal writes into this vector and Clone
            // calls its Clone.
            friends = new RpcDataVector<FriendBriefInfo>();
        }

        public override object Clone()
        {
            return new FriendListGet_Re {
                roleid = (long)roleid, friends = (RpcDataVector<FriendBriefInfo>)friends.Clone()
            };
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(roleid);
            os.marshal(friends);

            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            // roleid must be read before the vector, matching the order marshal writes them in.
            roleid = os.unmarshal_long();
            os.unmarshal(friends);

            return os;
        }
    }
}
