/*
 * Posts a horn message; the wire order is roleid, chat_type, content, speaker_type, token_timeout,
 * with speaker_type placed between the text and the token flag.
 */
using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Request: a huge speaker (horn) message to every player, of the kind speaker_type. chat_type as in
    /// MessagePostRoom.
    /// </summary>
    public class MessagePostHugeSpeaker : LANRAREL.IO.Protocol
    {
        public const int PROTOCOL_TYPE = 8906;
        public long roleid;
        public int chat_type;
        public Octets content;
        public int speaker_type;
        public sbyte token_timeout;
        public MessagePostHugeSpeaker() : base(8906)
        {
            roleid = 0;
            chat_type = 0;
            content = new Octets();
            // speaker_type defaults to 0, so a message built without setting it is sent as kind 0.
            speaker_type = 0;
            token_timeout = 0;
        }

        public override object Clone()
        {
            return new MessagePostHugeSpeaker {
                roleid = (long)roleid, chat_type = (int)chat_type, content = (Octets)content.Clone(), speaker_type = (int)speaker_type, token_timeout = (sbyte)token_timeout
            };
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(roleid);
            os.marshal(chat_type);
            os.marshal(content);
            // speaker_type is an int written after content, which makes this layout differ from
            // MessagePostRoom beyond the extra field.
            os.marshal(speaker_type);
            os.marshal(token_timeout);

            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            roleid = os.unmarshal_long();
            chat_type = os.unmarshal_int();
            content = os.unmarshal_Octets();
            // speaker_type is read after content and before the sbyte, matching marshal; if it
            // were dropped, token_timeout would be read from its bytes.
            speaker_type = os.unmarshal_int();
            token_timeout = os.unmarshal_sbyte();

            return os;
        }
    }
}
