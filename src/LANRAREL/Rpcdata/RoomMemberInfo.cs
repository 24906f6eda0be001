/*
 * Serializes one room member in this order: role id, name, gender, level, the three sbyte fields
 * role, ready and team, the x, y, z position, and finally the equipment vector. unmarshal reads in
 * the same order. Clone clones the name and the equipment vector and copies the rest.
 */
using System;
using LANRAREL.Common;

namespace LANRAREL.Rpcdata
{
    /// <summary>
    /// A member of a room: the role, its part (3 the owner), ready flag, team and where it stands,
    /// and what it wears.
    /// </summary>
    public class RoomMemberInfo : IMarshal, ICloneable
    {
        public long roleid;
        public Octets name;
        public byte gender;
        public short level;
        /// <summary>
        /// Signed bytes, so each holds -128 to 127; the owner's part value 3 fits well within that.
        /// </summary>
        public sbyte role;
        public sbyte ready;
        public sbyte team;
        public float x;
        public float y;
        public float z;
        /// <summary>
        /// Created by the constructor and never reassigned by unmarshal, which reads into this
        /// instance, so it must not be null when unmarshal runs.
        /// </summary>
        public RpcDataVector<GInventory> equipment;
        public RoomMemberInfo()
        {
            roleid = 0;
            name = new Octets();
            gender = 0;
            level = 0;
            role = 0;
            ready = 0;
            team = 0;
            x = 0;
            y = 0;
            z = 0;
            equipment = new RpcDataVector<GInventory>();
        }

        public object Clone()
        {
            return new RoomMemberInfo {
                roleid = (long)roleid, name = (Octets)name.Clone(), gender = (byte)gender, level = (short)level, role = (sbyte)role, ready = (sbyte)ready, team = (sbyte)team, x = (float)x, y = (float)y, z = (float)z, equipment = (RpcDataVector<GInventory>)equipment.Clone()
            };
        }

        public OctetsStream marshal(OctetsStream os)
        {
            os.marshal(roleid);
            os.marshal(name);
            os.marshal(gender);
            os.marshal(level);
            os.marshal(role);
            os.marshal(ready);
            os.marshal(team);
            os.marshal(x);
            os.marshal(y);
            os.marshal(z);
            os.marshal(equipment);

            return os;
        }

        public OctetsStream unmarshal(OctetsStream os)
        {
            roleid = os.unmarshal_long();
            name = os.unmarshal_Octets();
            gender = os.unmarshal_byte();
            // level is read as a short, so levels above 32767 cannot travel in this message.
            level = os.unmarshal_short();
            role = os.unmarshal_sbyte();
            ready = os.unmarshal_sbyte();
            team = os.unmarshal_sbyte();
            x = os.unmarshal_float();
            y = os.unmarshal_float();
            z = os.unmarshal_float();
            os.unmarshal(equipment);

            return os;
        }
    }
}
