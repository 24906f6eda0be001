/*
 * Serializes one channel chat line. marshal writes sender id, name, gender, vip level, content,
 * voice length and file name in that order, and unmarshal reads them back the same way, so a new
 * field has to go at the same position in both. Clone calls Clone on the three Octets fields and
 * copies the value fields.
 */
using System;
using LANRAREL.Common;

namespace LANRAREL.Rpcdata
{
    /// <summary>
    /// A line said in a shared channel (the room, the club): its sender, and its text or the voice file it carries (voice_length in milliseconds, 0 for text).
    /// </summary>
    public class ChannelChatMessage : IMarshal, ICloneable
    {
        public long from;
        public Octets fromname;
        public byte fromgender;
        public int vip_level;
        public Octets content;
        public int voice_length;
        public Octets filename;
        /// <summary>
        /// Every Octets starts as a new object rather than null, so Clone, which calls Clone on
        /// each of them, works on a freshly built message.
        /// </summary>
        public ChannelChatMessage()
        {
            from = 0;
            fromname = new Octets();
            fromgender = 0;
            vip_level = 0;
            content = new Octets();
            voice_length = 0;
            filename = new Octets();
        }

        public object Clone()
        {
            return new ChannelChatMessage {
                from = from, fromname = (Octets)fromname.Clone(), fromgender = fromgender, vip_level = vip_level, content = (Octets)content.Clone(), voice_length = voice_length, filename = (Octets)filename.Clone()
            };
        }

        public OctetsStream marshal(OctetsStream os)
        {
            os.marshal(from);
            os.marshal(fromname);
            os.marshal(fromgender);
            os.marshal(vip_level);
            os.marshal(content);
            os.marshal(voice_length);
            os.marshal(filename);

            return os;
        }

        public OctetsStream unmarshal(OctetsStream os)
        {
            // Each Octets field is replaced by a new value from the stream, not filled in place.
            from = os.unmarshal_long();
            fromname = os.unmarshal_Octets();
            fromgender = os.unmarshal_byte();
            vip_level = os.unmarshal_int();
            content = os.unmarshal_Octets();
            voice_length = os.unmarshal_int();
            filename = os.unmarshal_Octets();

            return os;
        }
    }
}
