/*
 * Posts a line to the current room as roleid, chat_type, content and token_timeout; the other post
 * messages reuse this chat_type scheme.
 */
using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Request: say something in the current room. chat_type 1 is a plain post; 2 carries token_timeout (1:
    /// the speaking token ran out).
    /// </summary>
    public class MessagePostRoom : LANRAREL.IO.Protocol
    {
        public const int PROTOCOL_TYPE = 8900;
        public long roleid;
        public int chat_type;
        public Octets content;
        public sbyte token_timeout;
        public MessagePostRoom() : base(8900)
        {
            roleid = 0;
            // chat_type starts at 0, which is neither 1 nor 2, so it must be set before sending.
            chat_type = 0;
            content = new Octets();
            token_timeout = 0;
        }

        public override object Clone()
        {
            return new MessagePostRoom {
                roleid = (long)roleid, chat_type = (int)chat_type, content = (Octets)content.Clone(), token_timeout = (sbyte)token_timeout
            };
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(roleid);
            os.marshal(chat_type);
            os.marshal(content);
            // token_timeout is always written, whatever chat_type says, so the frame layout never
            // changes.
            os.marshal(token_timeout);

            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            // The reads mirror marshal exactly, the long first and the sbyte last.
            roleid = os.unmarshal_long();
            chat_type = os.unmarshal_int();
            content = os.unmarshal_Octets();
            token_timeout = os.unmarshal_sbyte();

            return os;
        }
    }
}
