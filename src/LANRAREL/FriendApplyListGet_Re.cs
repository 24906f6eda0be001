/*
 * Carries the answer listing a role's friend applicants as protocol 8967: the roleid, then a
 * vector of FriendBriefInfo, in that order on the wire.
 */
using LANRAREL.Common;
using LANRAREL.Rpcdata;

namespace LANRAREL
{
    /// <summary>
    /// Answer to FriendApplyListGet: the roles that asked to be the role's friends (its fans).
    /// </summary>
    public class FriendApplyListGet_Re : LANRAREL.IO.Protocol
    {
        public const int PROTOCOL_TYPE = 8967;
        public long roleid;
        public RpcDataVector<FriendBriefInfo> applicants;
        public FriendApplyListGet_Re() : base(8967)
        {
            roleid = 0;
            // Created up front because unmarshal fills this vector in place, and marshal,
            // unmarshal and Clone all use it without a null check.
            applicants = new RpcDataVector<FriendBriefInfo>();
        }

        public override object Clone()
        {
            // The copy receives a clone of the applicants vector, not the original reference.
            return new FriendApplyListGet_Re {
                roleid = (long)roleid, applicants = (RpcDataVector<FriendBriefInfo>)applicants.Clone()
            };
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(roleid);
            os.marshal(applicants);

            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            roleid = os.unmarshal_long();
            os.unmarshal(applicants);

            return os;
        }
    }
}
