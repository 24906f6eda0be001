/*
 * Carries one friend-list entry over the wire as role id, name, gender and online flag, in that
 * order for both marshal and unmarshal. Clone makes a new entry with a cloned name.
 */
using System;
using LANRAREL.Common;

namespace LANRAREL.Rpcdata
{
    /// <summary>
    /// A role on one of the friend lists: its id, name and gender, and whether it is online now.
    /// </summary>
    public class FriendBriefInfo : IMarshal, ICloneable
    {
        public long roleid;
        public Octets name;
        public byte gender;
        /// <summary>
        /// Kept as a byte rather than a bool, so it is marshalled with the byte overload. A fresh
        /// entry reads as 0.
        /// </summary>
        public byte online;
        public FriendBriefInfo()
        {
            roleid = 0;
            name = new Octets();
            gender = (byte)0;
            online = (byte)0;
        }

        public object Clone()
        {
            return new FriendBriefInfo {
                roleid = (long)roleid, name = (Octets)name.Clone(), gender = (byte)gender, online = (byte)online
            };
        }

        public OctetsStream marshal(OctetsStream os)
        {
            os.marshal(roleid);
            os.marshal(name);
            os.marshal(gender);
            os.marshal(online);

            return os;
        }

        public OctetsStream unmarshal(OctetsStream os)
        {
            roleid = os.unmarshal_long();
            name = os.unmarshal_Octets();
            gender = os.unmarshal_byte();
            online = os.unmarshal_byte();

            return os;
        }
    }
}
