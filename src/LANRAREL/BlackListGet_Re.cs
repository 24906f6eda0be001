/*
 * Protocol 8965 whose body is the role id as a long, then an RpcDataVector of FriendBriefInfo;
 * unmarshal reads the id and then fills the vector the constructor made, in the order marshal
 * writes them. Clone clones the vector so the copy has its own list.
 */
using LANRAREL.Common;
using LANRAREL.Rpcdata;

namespace LANRAREL
{
    /// <summary>
    /// Answer to BlackListGet: the roles on the role's blacklist.
    /// </summary>
    public class BlackListGet_Re : LANRAREL.IO.Protocol
    {
        public const int PROTOCOL_TYPE = 8965;
        public long roleid;
        public RpcDataVector<FriendBriefInfo> roles;
        public BlackListGet_Re() : base(8965)
        {
            roleid = 0;
            roles = new RpcDataVector<FriendBriefInfo>();
        }

        public override object Clone()
        {
            return new BlackListGet_Re {
                roleid = (long)roleid, roles = (RpcDataVector<FriendBriefInfo>)roles.Clone()
            };
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(roleid);
            os.marshal(roles);

            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            roleid = os.unmarshal_long();
            os.unmarshal(roles);

            return os;
        }
    }
}
