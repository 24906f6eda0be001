using System;
using LANRAREL.Common;

namespace LANRAREL.Rpcdata
{
    /// <summary>
    /// One purchase, packed by ShopItem.PackShoppingDetail: the entry's index in the game shop, how
    /// many are bought and the price slot paid (0 debit, 2 credit).
    /// </summary>
    public class ShoppingDetail : IMarshal, ICloneable
    {
        public int gshop_idx;
        public int count;
        public byte slot;

        public ShoppingDetail()
        {
            gshop_idx = 0;
            count = 0;
            slot = (byte)0;
        }

        public object Clone()
        {
            return new ShoppingDetail { gshop_idx = gshop_idx, count = count, slot = slot };
        }

        public OctetsStream marshal(OctetsStream os)
        {
            os.marshal(gshop_idx);
            os.marshal(count);
            os.marshal(slot);
            return os;
        }

        public OctetsStream unmarshal(OctetsStream os)
        {
            gshop_idx = os.unmarshal_int();
            count = os.unmarshal_int();
            slot = os.unmarshal_byte();
            return os;
        }
    }
}
