/*
 * Writes the element count as an int and then each long, and reads the same layout back after
 * clearing the list, so unmarshal replaces the contents. Example: [10, 20] goes out as count 2,
 * then 10, then 20.
 */
using System;
using System.Collections.Generic;

namespace LANRAREL.Common
{
    /// <summary>
    /// A list of long values on the wire: the count, then each value.
    /// </summary>
    public class LongVector : List<long>, IMarshal, ICloneable
    {
        public OctetsStream marshal(OctetsStream os)
        {
            os.marshal(Count);
            foreach (long x in this)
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
                Add(os.unmarshal_long());
            }
            return os;
        }

        public object Clone()
        {
            LongVector copy = new LongVector();
            copy.AddRange(this);
            return copy;
        }
    }
}
