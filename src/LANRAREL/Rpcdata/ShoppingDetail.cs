using System;
using LANRAREL.Common;

namespace LANRAREL.Rpcdata
{
    /// <summary>
    /// One purchase, packed by ShopItem.PackShoppingDetail. No file reads its fields yet.
    /// </summary>
    public class ShoppingDetail : IMarshal, ICloneable
    {
        public ShoppingDetail()
        {
        }

        public object Clone()
        {
            return new ShoppingDetail();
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
