using System;
using LANRAREL.Common;

namespace LANRAREL.Rpcdata
{
    /// <summary>
    /// Where an item lies. No file reads its fields yet.
    /// </summary>
    public class ItemPosLoc : IMarshal, ICloneable
    {
        public ItemPosLoc()
        {
        }

        public object Clone()
        {
            return new ItemPosLoc();
        }

        public OctetsStream marshal(OctetsStream os)
        {
            return os;
        }

        public OctetsStream unmarshal(OctetsStream os)
        {
            return os;
        }
    }
}
