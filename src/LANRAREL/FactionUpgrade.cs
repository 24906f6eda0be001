/*
 * Requests a faction level-up as protocol 8822, with the sender's roleid as the single long field
 * that marshal writes and unmarshal reads.
 */
using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Request: raise the sender's faction a level.
    /// </summary>
    public class FactionUpgrade : LANRAREL.IO.Protocol
    {
        public const int PROTOCOL_TYPE = 8822;
        public long roleid;
        /// <summary>
        /// The constructor passes the same number as PROTOCOL_TYPE to base, so the two must stay
        /// equal.
        /// </summary>
        public FactionUpgrade() : base(8822)
        {
            roleid = 0;
        }

        public override object Clone()
        {
            return new FactionUpgrade {
                roleid = (long)roleid
            };
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(roleid);

            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            roleid = os.unmarshal_long();

            return os;
        }
    }
}
