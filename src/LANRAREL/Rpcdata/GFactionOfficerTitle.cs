/*
 * Serializes an officer title as its byte index followed by its name, and reads them back in that
 * order. Clone clones the name.
 */
using System;
using LANRAREL.Common;

namespace LANRAREL.Rpcdata
{
    /// <summary>
    /// A faction officer title: its index (1 up) and its name.
    /// </summary>
    public class GFactionOfficerTitle : IMarshal, ICloneable
    {
        /// <summary>
        /// A byte, so indexes run from 0 to 255. A fresh title has index 0, below the first real
        /// index of 1.
        /// </summary>
        public byte title_index;
        public Octets title_str;
        public GFactionOfficerTitle()
        {
            title_index = 0;
            title_str = new Octets();
        }

        public object Clone()
        {
            return new GFactionOfficerTitle {
                title_index = (byte)title_index, title_str = (Octets)title_str.Clone()
            };
        }

        public OctetsStream marshal(OctetsStream os)
        {
            os.marshal(title_index);
            os.marshal(title_str);

            return os;
        }

        public OctetsStream unmarshal(OctetsStream os)
        {
            title_index = os.unmarshal_byte();
            title_str = os.unmarshal_Octets();

            return os;
        }
    }
}
