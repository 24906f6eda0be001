/*
 * Carries a system message as a single Octets field: marshal writes it, unmarshal replaces it with
 * the value read, and Clone clones it. The constructor starts it as a new Octets rather than null,
 * so Clone works on a fresh message.
 */
using System;
using LANRAREL.Common;

namespace LANRAREL.Rpcdata
{
    /// <summary>
    /// A line of the system channel: text only.
    /// </summary>
    public class SystemChatMessage : IMarshal, ICloneable
    {
        public Octets content;
        public SystemChatMessage()
        {
            content = new Octets();
        }

        public object Clone()
        {
            return new SystemChatMessage {
                content = (Octets)content.Clone()
            };
        }

        public OctetsStream marshal(OctetsStream os)
        {
            os.marshal(content);

            return os;
        }

        public OctetsStream unmarshal(OctetsStream os)
        {
            content = os.unmarshal_Octets();

            return os;
        }
    }
}
