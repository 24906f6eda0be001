using System;
using LANRAREL.Common;

namespace LANRAREL.Rpcdata
{
    /// <summary>
    /// A player in brief: its name and the items it wears.
    /// </summary>
    public class PlayerBriefInfo : IMarshal, ICloneable
    {
        public Octets name;
        public RpcDataVector<GInventory> equipment;
        public PlayerBriefInfo()
        {
            name = new Octets();
            equipment = new RpcDataVector<GInventory>();
        }

        public object Clone()
        {
            // A copy of the same type, so that a GRoleInfo copies as a GRoleInfo.
            PlayerBriefInfo copy = (PlayerBriefInfo)MemberwiseClone();
            copy.name = (Octets)name.Clone();
            copy.equipment = (RpcDataVector<GInventory>)equipment.Clone();
            return copy;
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
