/*
 * Posts a small horn message with only roleid and content, and no chat_type or token flag, unlike
 * the other post messages.
 */
using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Request: a small speaker (horn) message.
    /// </summary>
    public class MessagePostSmallSpeaker : LANRAREL.IO.Protocol
    {
        public const int PROTOCOL_TYPE = 8908;
        public long roleid;
        public Octets content;
        public MessagePostSmallSpeaker() : base(8908)
        {
            roleid = 0;
            // content starts empty, so an unset message is sent with no text.
            content = new Octets();
        }

        public override object Clone()
        {
            return new MessagePostSmallSpeaker {
                roleid = (long)roleid, content = (Octets)content.Clone()
            };
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(roleid);
            os.marshal(content);

            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            // The long is read before the Octets, matching marshal.
            roleid = os.unmarshal_long();
            content = os.unmarshal_Octets();

            return os;
        }
    }
}
