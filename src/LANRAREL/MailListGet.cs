/*
 * Requests the mail list for one role, sent as a single long.
 */
using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Request: the role's mails, the system mails and the players' mails.
    /// </summary>
    public class MailListGet : LANRAREL.IO.Protocol
    {
        public const int PROTOCOL_TYPE = 8962;
        public long roleid;
        public MailListGet() : base(8962)
        {
            // With roleid left at zero, the request names role 0.
            roleid = 0;
        }

        public override object Clone()
        {
            return new MailListGet {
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
