/*
 * Sends a private message addressed by name, not by role id; the fields go out as roleid,
 * chat_type, toname, content and token_timeout.
 */
using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Request: a private message to the role named toname. chat_type as in MessagePostRoom.
    /// </summary>
    public class MessagePostChat : LANRAREL.IO.Protocol
    {
        public const int PROTOCOL_TYPE = 8902;
        public long roleid;
        public int chat_type;
        public Octets toname;
        public Octets content;
        public sbyte token_timeout;
        public MessagePostChat() : base(8902)
        {
            roleid = 0;
            chat_type = 0;
            // toname and content start empty rather than null, so marshal always has bytes to
            // write.
            toname = new Octets();
            content = new Octets();
            token_timeout = 0;
        }

        public override object Clone()
        {
            return new MessagePostChat {
                roleid = (long)roleid, chat_type = (int)chat_type, toname = (Octets)toname.Clone(), content = (Octets)content.Clone(), token_timeout = (sbyte)token_timeout
            };
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(roleid);
            os.marshal(chat_type);
            os.marshal(toname);
            os.marshal(content);
            // token_timeout is written even when chat_type does not use it, so every frame has the
            // same layout.
            os.marshal(token_timeout);

            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            roleid = os.unmarshal_long();
            chat_type = os.unmarshal_int();
            toname = os.unmarshal_Octets();
            content = os.unmarshal_Octets();
            // The sbyte comes last here, as in marshal; moving it earlier would misread both
            // Octets fields.
            token_timeout = os.unmarshal_sbyte();

            return os;
        }
    }
}
