/*
 * Writes the element count as an int and then each byte, and reads the same layout back after
 * clearing the list, so unmarshal replaces the contents rather than appending. Example: [3, 7]
 * goes out as count 2, then 3, then 7.
 */
using System;
using System.Collections.Generic;

namespace LANRAREL.Common
{
    /// <summary>
    /// A list of byte values on the wire: the count, then each value.
    /// </summary>
    public class ByteVector : List<byte>, IMarshal, ICloneable
    {
        public OctetsStream marshal(OctetsStream os)
        {
            os.marshal(Count);
            foreach (byte x in this)
            {
                os.marshal(x);
            }
            return os;
        }

        public OctetsStream unmarshal(OctetsStream os)
        {
            Clear();
            // A count of zero or less leaves the list empty.
            for (int n = os.unmarshal_int(); n > 0; n--)
            {
                Add(os.unmarshal_byte());
            }
            return os;
        }

        public object Clone()
        {
            ByteVector copy = new ByteVector();
            copy.AddRange(this);
            return copy;
        }
    }
}
