/*
 * Serializes a role's brief record as id, gender and name, in that order. The gender byte comes
 * before the name here, while FriendBriefInfo puts the name first, so the two layouts are not
 * interchangeable. Clone copies the values and clones the name.
 */
using System;
using LANRAREL.Common;

namespace LANRAREL.Rpcdata
{
    /// <summary>
    /// A role in a room: its id, gender and name.
    /// </summary>
    public class RoomRoleBriefInfo : IMarshal, ICloneable
    {
        public long roleid;
        public byte gender;
        public Octets name;
        public RoomRoleBriefInfo()
        {
            roleid = 0;
            gender = 0;
            name = new Octets();
        }

        public object Clone()
        {
            return new RoomRoleBriefInfo {
                roleid = (long)roleid, gender = (byte)gender, name = (Octets)name.Clone()
            };
        }

        public OctetsStream marshal(OctetsStream os)
        {
            os.marshal(roleid);
            os.marshal(gender);
            os.marshal(name);

            return os;
        }

        public OctetsStream unmarshal(OctetsStream os)
        {
            roleid = os.unmarshal_long();
            gender = os.unmarshal_byte();
            name = os.unmarshal_Octets();

            return os;
        }
    }
}
