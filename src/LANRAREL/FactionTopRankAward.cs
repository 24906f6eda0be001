/*
 * Sends the request for the top-ranked factions' award as protocol 8832. Its only payload is the
 * caller's roleid, marshalled and unmarshalled as one long.
 */
using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Request: the award of the top-ranked factions.
    /// </summary>
    public class FactionTopRankAward : LANRAREL.IO.Protocol
    {
        public const int PROTOCOL_TYPE = 8832;
        public long roleid;
        public FactionTopRankAward() : base(8832)
        {
            roleid = 0;
        }

        public override object Clone()
        {
            // The copy gets the same roleid and, since it holds only a value type, shares no state
            // with the original.
            return new FactionTopRankAward {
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
