/*
 * Serializes a whisper as two party blocks and a body. The sender's id, name, gender and vip level
 * come first, then the receiver's four fields, then content, voice length and file name. unmarshal
 * reads in exactly that order and gives each Octets field a new value from the stream rather than
 * filling it in place. Clone clones the five Octets fields and copies the value fields.
 */
using System;
using LANRAREL.Common;

namespace LANRAREL.Rpcdata
{
    /// <summary>
    /// A whisper: its sender and receiver, and its text or the voice file it carries (voice_length in milliseconds, 0 for text).
    /// </summary>
    public class PrivateChatMessage : IMarshal, ICloneable
    {
        public long from;
        public Octets fromname;
        public byte fromgender;
        public int fromvip_level;
        /// <summary>
        /// The receiver block mirrors the sender block's types: a long id, an Octets name, a byte
        /// gender and an int vip level.
        /// </summary>
        public long to;
        public Octets toname;
        public byte togender;
        public int tovip_level;
        public Octets content;
        public int voice_length;
        public Octets filename;
        /// <summary>
        /// Every Octets field starts as a new object, not null, so Clone can call Clone on each of
        /// them on a freshly built message.
        /// </summary>
        public PrivateChatMessage()
        {
            from = 0;
            fromname = new Octets();
            fromgender = 0;
            fromvip_level = 0;
            to = 0;
            toname = new Octets();
            togender = 0;
            tovip_level = 0;
            content = new Octets();
            voice_length = 0;
            filename = new Octets();
        }

        public object Clone()
        {
            return new PrivateChatMessage {
                from = from, fromname = (Octets)fromname.Clone(), fromgender = fromgender, fromvip_level = fromvip_level, to = to, toname = (Octets)toname.Clone(), togender = togender, tovip_level = tovip_level, content = (Octets)content.Clone(), voice_length = voice_length, filename = (Octets)filename.Clone()
            };
        }

        public OctetsStream marshal(OctetsStream os)
        {
            os.marshal(from);
            os.marshal(fromname);
            os.marshal(fromgender);
            os.marshal(fromvip_level);
            os.marshal(to);
            os.marshal(toname);
            os.marshal(togender);
            os.marshal(tovip_level);
            os.marshal(content);
            os.marshal(voice_length);
            os.marshal(filename);

            return os;
        }

        public OctetsStream unmarshal(OctetsStream os)
        {
            from = os.unmarshal_long();
            fromname = os.unmarshal_Octets();
            fromgender = os.unmarshal_byte();
            fromvip_level = os.unmarshal_int();
            to = os.unmarshal_long();
            toname = os.unmarshal_Octets();
            togender = os.unmarshal_byte();
            tovip_level = os.unmarshal_int();
            content = os.unmarshal_Octets();
            voice_length = os.unmarshal_int();
            filename = os.unmarshal_Octets();

            return os;
        }
    }
}
