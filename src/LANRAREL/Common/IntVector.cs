/*
 * Writes the element count as an int and then each int, and reads the same layout back after
 * clearing the list, so unmarshal replaces the contents. Example: [5, 9, 1] goes out as 3, 5, 9,
 * 1.
 */
using System;
using System.Collections.Generic;

namespace LANRAREL.Common
{
    /// <summary>
    /// A list of int values on the wire: the count, then each value.
    /// </summary>
    public class IntVector : List<int>, IMarshal, ICloneable
    {
        public OctetsStream marshal(OctetsStream os)
        {
            os.marshal(Count);
            foreach (int x in this)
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
                Add(os.unmarshal_int());
            }
            return os;
        }

        public object Clone()
        {
            IntVector copy = new IntVector();
            copy.AddRange(this);
            return copy;
        }
    }
}
