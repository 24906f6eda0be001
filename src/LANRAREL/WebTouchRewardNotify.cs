/*
 * Notifies, as protocol 8980, which role may take its web touch reward. The payload is only the
 * 64-bit role id, written and read with the long methods of OctetsStream.
 */
using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Notice: the web touch reward of a role can be taken.
    /// </summary>
    public class WebTouchRewardNotify : LANRAREL.IO.Protocol
    {
        public const int PROTOCOL_TYPE = 8980;
        public long roleid;
        public WebTouchRewardNotify() : base(8980)
        {
            // Stays zero until unmarshal or the caller fills it in.
            roleid = 0;
        }

        public override object Clone()
        {
            return new WebTouchRewardNotify {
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
