using System;
using LANRAREL.Common;

namespace LANRAREL.Rpcdata
{
    /// <summary>
    /// An item a role holds: its template id, its position in the inventory (the client's, the
    /// backpack from InventoryManager.BackpackOffset), its count and its dates (an expire date of
    /// -1 never expires).
    /// </summary>
    public class GInventory : IMarshal, ICloneable
    {
        public int id;
        public int pos;
        public int count;
        public int create_date;
        public int expire_date;
        public GInventory()
        {
            id = 0;
            pos = 0;
            count = 0;
            create_date = 0;
            expire_date = 0;
        }

        public object Clone()
        {
            return new GInventory {
                id = (int)id, pos = (int)pos, count = (int)count, create_date = (int)create_date, expire_date = (int)expire_date
            };
        }

        public OctetsStream marshal(OctetsStream os)
        {
            os.marshal(id);
            os.marshal(pos);
            os.marshal(count);
            os.marshal(create_date);
            os.marshal(expire_date);

            return os;
        }

        public OctetsStream unmarshal(OctetsStream os)
        {
            id = os.unmarshal_int();
            pos = os.unmarshal_int();
            count = os.unmarshal_int();
            create_date = os.unmarshal_int();
            expire_date = os.unmarshal_int();

            return os;
        }
    }
}
