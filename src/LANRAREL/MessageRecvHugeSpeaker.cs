/*
 * Delivers one horn message wrapped in a HugeSpeakerChatMessage, marshaled as a single value.
 */
using LANRAREL.Common;
using LANRAREL.Rpcdata;

namespace LANRAREL
{
    /// <summary>
    /// Notice: a horn message heard by the whole server.
    /// </summary>
    public class MessageRecvHugeSpeaker : LANRAREL.IO.Protocol
    {
        public const int PROTOCOL_TYPE = 8907;
        public HugeSpeakerChatMessage message;
        public MessageRecvHugeSpeaker() : base(8907)
        {
            message = new HugeSpeakerChatMessage();
        }

        public override object Clone()
        {
            return new MessageRecvHugeSpeaker {
                message = (HugeSpeakerChatMessage)message.Clone()
            };
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(message);

            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            // Fills the message made in the constructor in place rather than assigning a new one.
            os.unmarshal(message);

            return os;
        }
    }
}
