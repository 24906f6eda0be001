/*
 * Carries two lists of mail, system mails first and players' mails second, each as an
 * RpcDataVector of Mail.
 */
using LANRAREL.Common;
using LANRAREL.Rpcdata;

namespace LANRAREL
{
    /// <summary>
    /// Answer to MailListGet: the role's system mails and players' mails. The server sends it again
    /// when a mail arrives.
    /// </summary>
    public class MailListGet_Re : LANRAREL.IO.Protocol
    {
        public const int PROTOCOL_TYPE = 8963;
        public RpcDataVector<Mail> systemmails;
        public RpcDataVector<Mail> usermails;
        public MailListGet_Re() : base(8963)
        {
            // Both vectors exist from construction, so unmarshal fills them in place and neither
            // is ever null.
            systemmails = new RpcDataVector<Mail>();
            usermails = new RpcDataVector<Mail>();
        }

        public override object Clone()
        {
            return new MailListGet_Re {
                systemmails = (RpcDataVector<Mail>)systemmails.Clone(), usermails = (RpcDataVector<Mail>)usermails.Clone()
            };
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(systemmails);
            os.marshal(usermails);

            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            // systemmails is read before usermails, as marshal writes them; swapping the two lines
            // would file each list under the other's name.
            os.unmarshal(systemmails);
            os.unmarshal(usermails);

            return os;
        }
    }
}
