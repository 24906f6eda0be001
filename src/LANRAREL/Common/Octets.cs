using System;
using System.Text;

namespace LANRAREL.Common
{
    /// <summary>
    /// A run of bytes carried in a message: text (UTF-8) or a payload packed by an OctetsStream.
    /// </summary>
    public class Octets : ICloneable
    {
        protected byte[] buffer;
        protected int count;

        public Octets()
        {
            buffer = new byte[16];
        }

        public Octets(byte[] bytes)
        {
            buffer = (byte[])bytes.Clone();
            count = bytes.Length;
        }

        public Octets(string text) : this(Encoding.UTF8.GetBytes(text))
        {
        }

        public int size()
        {
            return count;
        }

        public byte[] getBytes()
        {
            byte[] bytes = new byte[count];
            Array.Copy(buffer, bytes, count);
            return bytes;
        }

        /// <summary>
        /// Adds bytes at the end, growing the buffer as needed.
        /// </summary>
        public void append(byte[] bytes, int offset, int length)
        {
            if (count + length > buffer.Length)
            {
                Array.Resize(ref buffer, Math.Max(buffer.Length * 2, count + length));
            }
            Array.Copy(bytes, offset, buffer, count, length);
            count += length;
        }

        public string getString()
        {
            return Encoding.UTF8.GetString(buffer, 0, count);
        }

        public string getUTF8String()
        {
            return getString();
        }

        public override string ToString()
        {
            return getString();
        }

        public object Clone()
        {
            return new Octets(getBytes());
        }
    }
}
