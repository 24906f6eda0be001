using System;
using LANRAREL.Common;

namespace LANRAREL.Rpcdata
{
    /// <summary>
    /// A buff on the player in a dance: the item template that gives it.
    /// </summary>
    public class Buff : IMarshal, ICloneable
    {
        public int itemid;
        public Buff()
        {
            itemid = 0;
        }

        public object Clone()
        {
            return new Buff {
                itemid = (int)itemid
            };
        }

        public OctetsStream marshal(OctetsStream os)
        {
            os.marshal(itemid);

            return os;
        }

        public OctetsStream unmarshal(OctetsStream os)
        {
            itemid = os.unmarshal_int();

            return os;
        }
    }
}
