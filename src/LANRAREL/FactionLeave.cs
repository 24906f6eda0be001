/*
 * Wraps a leave-faction request as protocol 8810. Its only field, roleid, is marshalled and
 * unmarshalled as a single long.
 */
using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Request: leave the sender's faction.
    /// </summary>
    public class FactionLeave : LANRAREL.IO.Protocol
    {
        public const int PROTOCOL_TYPE = 8810;
        public long roleid;
        /// <summary>
        /// The same number is given to base and to PROTOCOL_TYPE, so both must change together.
        /// </summary>
        public FactionLeave() : base(8810)
        {
            roleid = 0;
        }

        public override object Clone()
        {
            return new FactionLeave {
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
