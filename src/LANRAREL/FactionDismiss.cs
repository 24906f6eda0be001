/*
 * Serializes a faction-dismiss request as protocol 8812 that holds only the sender's roleid, which
 * marshal writes and unmarshal reads as one long.
 */
using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Request: dismiss the sender's faction.
    /// </summary>
    public class FactionDismiss : LANRAREL.IO.Protocol
    {
        public const int PROTOCOL_TYPE = 8812;
        public long roleid;
        /// <summary>
        /// base receives the same number as PROTOCOL_TYPE, so keep the two in step when either
        /// changes.
        /// </summary>
        public FactionDismiss() : base(8812)
        {
            roleid = 0;
        }

        public override object Clone()
        {
            return new FactionDismiss {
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
