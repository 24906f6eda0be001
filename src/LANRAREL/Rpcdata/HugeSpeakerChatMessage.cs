/*
 * Serializes one horn message with the same first seven fields, in the same order, as a channel
 * chat line, followed by type as the last int. unmarshal mirrors marshal step by step and reads
 * type only after filename, so a stream written as a plain channel line lacks the final int this
 * reads. Clone clones the Octets fields and copies the rest.
 */
using System;
using LANRAREL.Common;

namespace LANRAREL.Rpcdata
{
    /// <summary>
    /// A horn message: a channel line with the horn kind (type) that decides how its content reads.
    /// </summary>
    public class HugeSpeakerChatMessage : IMarshal, ICloneable
    {
        public long from;
        public Octets fromname;
        public byte fromgender;
        public int vip_level;
        public Octets content;
        public int voice_length;
        public Octets filename;
        /// <summary>
        /// Written and read last, after filename. A fresh message has type 0.
        /// </summary>
        public int type;
        public HugeSpeakerChatMessage()
        {
            from = 0;
            fromname = new Octets();
            fromgender = 0;
            vip_level = 0;
            content = new Octets();
            voice_length = 0;
            filename = new Octets();
            type = 0;
        }

        public object Clone()
        {
            return new HugeSpeakerChatMessage {
                from = from, fromname = (Octets)fromname.Clone(), fromgender = fromgender, vip_level = vip_level, content = (Octets)content.Clone(), voice_length = voice_length, filename = (Octets)filename.Clone(), type = type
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
            os.marshal(type);

            return os;
        }

        public OctetsStream unmarshal(OctetsStream os)
        {
            from = os.unmarshal_long();
            fromname = os.unmarshal_Octets();
            fromgender = os.unmarshal_byte();
            vip_level = os.unmarshal_int();
            content = os.unmarshal_Octets();
            voice_length = os.unmarshal_int();
            filename = os.unmarshal_Octets();
            type = os.unmarshal_int();

            return os;
        }
    }
}
