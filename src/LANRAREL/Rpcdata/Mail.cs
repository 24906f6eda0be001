using System;
using LANRAREL.Common;

namespace LANRAREL.Rpcdata
{
    /// <summary>
    /// A mail of the player's mailbox, as the mail events hand it on.
    /// </summary>
    public class Mail : IMarshal, ICloneable
    {
        public byte isread; // 0 unread, 1 read
        public Mail()
        {
            isread = (byte)0;
        }

        public object Clone()
        {
            return new Mail {
                isread = (byte)isread
            };
        }

        public OctetsStream marshal(OctetsStream os)
        {
            os.marshal(isread);

            return os;
        }

        public OctetsStream unmarshal(OctetsStream os)
        {
            isread = os.unmarshal_byte();

            return os;
        }
    }
}
