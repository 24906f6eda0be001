/*
 * Encodes an expel request as protocol 8816: the acting role's roleid followed by the expellee's
 * id, both longs.
 */
using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Request: expel a member from the sender's faction.
    /// </summary>
    public class FactionExpel : LANRAREL.IO.Protocol
    {
        public const int PROTOCOL_TYPE = 8816;
        public long roleid;
        public long expellee;
        public FactionExpel() : base(8816)
        {
            roleid = 0;
            expellee = 0;
        }

        public override object Clone()
        {
            return new FactionExpel {
                roleid = (long)roleid, expellee = (long)expellee
            };
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            // roleid must go before expellee here and in unmarshal. Both are longs, so swapping
            // the order on one side alone would decode without error but swap who expels whom.
            os.marshal(roleid);
            os.marshal(expellee);

            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            roleid = os.unmarshal_long();
            expellee = os.unmarshal_long();

            return os;
        }
    }
}
