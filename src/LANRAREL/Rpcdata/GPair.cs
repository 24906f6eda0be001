/*
 * Writes key then value as two ints and reads them back in the same order. Clone copies both into
 * a new pair.
 */
using System;
using LANRAREL.Common;

namespace LANRAREL.Rpcdata
{
    /// <summary>
    /// A key and its value.
    /// </summary>
    public class GPair : IMarshal, ICloneable
    {
        public int key;
        public int value;
        /// <summary>
        /// A new pair is (0, 0), the same as the default int values without these assignments.
        /// </summary>
        public GPair()
        {
            key = 0;
            value = 0;
        }

        public object Clone()
        {
            return new GPair {
                key = (int)key, value = (int)value
            };
        }

        public OctetsStream marshal(OctetsStream os)
        {
            os.marshal(key);
            os.marshal(value);

            return os;
        }

        public OctetsStream unmarshal(OctetsStream os)
        {
            key = os.unmarshal_int();
            value = os.unmarshal_int();

            return os;
        }
    }
}
