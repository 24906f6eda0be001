using System;
using LANRAREL.Common;

namespace LANRAREL.Rpcdata
{
    /// <summary>
    /// An item a role holds: its template id.
    /// </summary>
    public class GInventory : IMarshal, ICloneable
    {
        public int id;
        public GInventory()
        {
            id = 0;
        }

        public object Clone()
        {
            return new GInventory {
                id = (int)id
            };
        }

        public OctetsStream marshal(OctetsStream os)
        {
            os.marshal(id);

            return os;
        }

        public OctetsStream unmarshal(OctetsStream os)
        {
            id = os.unmarshal_int();

            return os;
        }
    }
}
