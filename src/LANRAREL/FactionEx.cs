/*
 * Carries a request for the sender's faction's extended information as protocol 8824. Its whole
 * payload is the roleid long that marshal writes and unmarshal reads.
 */
using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Request: the extended information of the sender's faction.
    /// </summary>
    public class FactionEx : LANRAREL.IO.Protocol
    {
        public const int PROTOCOL_TYPE = 8824;
        public long roleid;
        public FactionEx() : base(8824)
        {
            roleid = 0;
        }

        /// <summary>
        /// Clone copies the single value-type field, so the copy shares nothing with the original.
        /// </summary>
        public override object Clone()
        {
            return new FactionEx {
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
