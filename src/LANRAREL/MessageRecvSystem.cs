/*
 * Delivers one system line wrapped in a SystemChatMessage, marshaled as a single value.
 */
using LANRAREL.Common;
using LANRAREL.Rpcdata;

namespace LANRAREL
{
    /// <summary>
    /// Notice: a system line.
    /// </summary>
    public class MessageRecvSystem : LANRAREL.IO.Protocol
    {
        public const int PROTOCOL_TYPE = 8915;
        public SystemChatMessage message;
        public MessageRecvSystem() : base(8915)
        {
            message = new SystemChatMessage();
        }

        public override object Clone()
        {
            return new MessageRecvSystem {
                message = (SystemChatMessage)message.Clone()
            };
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(message);

            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            // Fills the constructor's message in place, so the field is never null here.
            os.unmarshal(message);

            return os;
        }
    }
}
