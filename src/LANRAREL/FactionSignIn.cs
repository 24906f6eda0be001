/*
 * Carries the daily faction sign-in as protocol 8828: a single roleid long that marshal writes and
 * unmarshal reads back.
 */
using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Request: the daily faction sign-in.
    /// </summary>
    public class FactionSignIn : LANRAREL.IO.Protocol
    {
        public const int PROTOCOL_TYPE = 8828;
        public long roleid;
        /// <summary>
        /// base gets the literal 8828, the same value as PROTOCOL_TYPE, so change both together.
        /// </summary>
        public FactionSignIn() : base(8828)
        {
            roleid = 0;
        }

        public override object Clone()
        {
            return new FactionSignIn {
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
