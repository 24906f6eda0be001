/*
 * Encodes a recommendation as protocol 8834: the sender's roleid, then the recommended role's id,
 * both as longs.
 */
using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Request: recommend a role to the sender's faction.
    /// </summary>
    public class FactionRecommend : LANRAREL.IO.Protocol
    {
        public const int PROTOCOL_TYPE = 8834;
        public long roleid;
        public long recommend_roleid;
        public FactionRecommend() : base(8834)
        {
            roleid = 0;
            recommend_roleid = 0;
        }

        public override object Clone()
        {
            return new FactionRecommend {
                roleid = (long)roleid, recommend_roleid = (long)recommend_roleid
            };
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            // Both fields are longs, so the order here must match unmarshal exactly. If it is
            // reversed on one side, the recommender and the recommended role trade places with no
            // error.
            os.marshal(roleid);
            os.marshal(recommend_roleid);

            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            roleid = os.unmarshal_long();
            recommend_roleid = os.unmarshal_long();

            return os;
        }
    }
}
