/*
 * Writes the element count as an int and then each short, and reads the same layout back after
 * clearing the list, so unmarshal replaces the contents. Example: [4] goes out as count 1, then 4.
 */
using System;
using System.Collections.Generic;

namespace LANRAREL.Common
{
    /// <summary>
    /// A list of short values on the wire: the count, then each value.
    /// </summary>
    public class ShortVector : List<short>, IMarshal, ICloneable
    {
        public OctetsStream marshal(OctetsStream os)
        {
            os.marshal(Count);
            foreach (short x in this)
            {
                os.marshal(x);
            }
            return os;
        }

        public OctetsStream unmarshal(OctetsStream os)
        {
            Clear();
            for (int n = os.unmarshal_int(); n > 0; n--)
            {
                Add(os.unmarshal_short());
            }
            return os;
        }

        public object Clone()
        {
            ShortVector copy = new ShortVector();
            copy.AddRange(this);
            return copy;
        }
    }
}
