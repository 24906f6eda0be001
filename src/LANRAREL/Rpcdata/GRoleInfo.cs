using System;
using LANRAREL.Common;

namespace LANRAREL.Rpcdata
{
    /// <summary>
    /// A role as shown in a room: its name and the items it wears.
    /// </summary>
    public class GRoleInfo : IMarshal, ICloneable
    {
        public Octets name;
        public RpcDataVector<GInventory> equipment;
        public GRoleInfo()
        {
            name = new Octets();
            equipment = new RpcDataVector<GInventory>();
        }

        public object Clone()
        {
            return new GRoleInfo {
                name = (Octets)name.Clone(), equipment = (RpcDataVector<GInventory>)equipment.Clone()
            };
        }

        public OctetsStream marshal(OctetsStream os)
        {
            os.marshal(name);
            os.marshal(equipment);

            return os;
        }

        public OctetsStream unmarshal(OctetsStream os)
        {
            name = os.unmarshal_Octets();
            os.unmarshal(equipment);

            return os;
        }
    }
}
