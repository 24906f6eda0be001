using System;
using System.IO;
using App.Avatars;
using LANRAREL.IO;

namespace LANRAREL.Common
{
    /// <summary>
    /// The wire format, written once: values in network byte order (big-endian); byte, sbyte and
    /// bool take 1 byte, short 2, int, uint and float 4, long 8; Octets and vectors carry a 32-bit
    /// count before their bytes or elements; records write their fields in order. A frame is the
    /// message type (int) and the body as Octets (its length, then its bytes). marshal appends at
    /// the end; unmarshal reads from the read position.
    /// </summary>
    public class OctetsStream : Octets
    {
        private int position;

        public OctetsStream()
        {
        }

        /// <summary>
        /// Holds a copy of the bytes of o, to read them from the start or to append after them.
        /// </summary>
        public OctetsStream(Octets o) : base(o.getBytes())
        {
        }

        #region Writing

        private OctetsStream put(ulong value, int length)
        {
            byte[] bytes = new byte[length];
            for (int i = length - 1; i >= 0; i--, value >>= 8)
            {
                bytes[i] = (byte)value;
            }
            append(bytes, 0, length);
            return this;
        }

        public OctetsStream marshal(byte x) { return put(x, 1); }
        public OctetsStream marshal(sbyte x) { return put((byte)x, 1); }
        public OctetsStream marshal(bool x) { return put(x ? 1UL : 0UL, 1); }
        public OctetsStream marshal(short x) { return put((ushort)x, 2); }
        public OctetsStream marshal(ushort x) { return put(x, 2); }
        public OctetsStream marshal(int x) { return put((uint)x, 4); }
        public OctetsStream marshal(uint x) { return put(x, 4); }
        public OctetsStream marshal(long x) { return put((ulong)x, 8); }
        public OctetsStream marshal(float x) { return marshal(BitConverter.SingleToInt32Bits(x)); }

        public OctetsStream marshal(Octets x)
        {
            marshal(x.size());
            append(x.getBytes(), 0, x.size());
            return this;
        }

        public OctetsStream marshal(IMarshal x)
        {
            return x.marshal(this);
        }

        /// <summary>
        /// Writes p as a frame: its type, then its body as Octets.
        /// </summary>
        public OctetsStream marshal(Protocol p)
        {
            return marshal(p.type).marshal((Octets)p.marshal(new OctetsStream()));
        }

        #endregion

        #region Reading

        private ulong get(int length)
        {
            if (count - position < length)
            {
                throw new EndOfStreamException("OctetsStream: " + length + " bytes wanted, " + (count - position) + " left");
            }
            ulong value = 0;
            for (int i = 0; i < length; i++)
            {
                value = (value << 8) | buffer[position++];
            }
            return value;
        }

        public byte unmarshal_byte() { return (byte)get(1); }
        public sbyte unmarshal_sbyte() { return (sbyte)get(1); }
        public bool unmarshal_bool() { return get(1) != 0; }
        public short unmarshal_short() { return (short)get(2); }
        public ushort unmarshal_ushort() { return (ushort)get(2); }
        public int unmarshal_int() { return (int)get(4); }
        public uint unmarshal_uint() { return (uint)get(4); }
        public long unmarshal_long() { return (long)get(8); }
        public float unmarshal_float() { return BitConverter.Int32BitsToSingle(unmarshal_int()); }

        public Octets unmarshal_Octets()
        {
            int length = unmarshal_int();
            if (count - position < length)
            {
                throw new EndOfStreamException("OctetsStream: " + length + " bytes wanted, " + (count - position) + " left");
            }
            byte[] bytes = new byte[length];
            Array.Copy(buffer, position, bytes, 0, length);
            position += length;
            return new Octets(bytes);
        }

        /// <summary>
        /// Fills x in place from the stream.
        /// </summary>
        public OctetsStream unmarshal(IMarshal x)
        {
            return x.unmarshal(this);
        }

        /// <summary>
        /// True when a whole frame waits at the read position.
        /// </summary>
        public bool hasFrame()
        {
            if (count - position < 8)
            {
                return false;
            }
            int start = position;
            position += 4;
            int length = unmarshal_int();
            position = start;
            return count - position - 8 >= length;
        }

        /// <summary>
        /// Reads the frame at the read position (see hasFrame) into a message made by
        /// Protocol.Create. A type nobody registered gives null: its body is skipped by its length.
        /// </summary>
        public Protocol unmarshal_Protocol()
        {
            int type = unmarshal_int();
            Octets body = unmarshal_Octets();
            Protocol p = Protocol.Create(type);
            if (p == null)
            {
                Logger.Warning("Unknown message type {0}: {1} bytes skipped", type, body.size());
                return null;
            }
            p.unmarshal(new OctetsStream(body));
            return p;
        }

        /// <summary>
        /// Drops the bytes already read.
        /// </summary>
        public void compact()
        {
            Array.Copy(buffer, position, buffer, 0, count - position);
            count -= position;
            position = 0;
        }

        #endregion
    }
}
