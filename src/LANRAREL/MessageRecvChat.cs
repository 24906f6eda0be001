/*
 * Delivers one whisper wrapped in a PrivateChatMessage, marshaled as a single value.
 */
using LANRAREL.Common;
using LANRAREL.Rpcdata;

namespace LANRAREL
{
    /// <summary>
    /// Notice: a whisper to or from the local player.
    /// </summary>
    public class MessageRecvChat : LANRAREL.IO.Protocol
    {
        public const int PROTOCOL_TYPE = 8903;
        public PrivateChatMessage message;
        public MessageRecvChat() : base(8903)
        {
            message = new PrivateChatMessage();
        }

        public override object Clone()
        {
            return new MessageRecvChat {
                message = (PrivateChatMessage)message.Clone()
            };
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(message);

            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            // Fills the message made in the constructor rather than replacing it, so the field is
            // never null here.
            os.unmarshal(message);

            return os;
        }
    }
}
