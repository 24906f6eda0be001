using System;
using LANRAREL.Common;

namespace LANRAREL.Rpcdata
{
    /// <summary>
    /// A mail of the player's mailbox, as the mail events hand it on.
    /// </summary>
    public class Mail : IMarshal, ICloneable
    {
        public Mail()
        {
        }

        public object Clone()
        {
            return new Mail();
        }

        public OctetsStream marshal(OctetsStream os)
        {
            return os;
        }

        public OctetsStream unmarshal(OctetsStream os)
        {
            return os;
        }
    }
}
