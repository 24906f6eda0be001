/*
 * Command 1003 sends a room id and an Octets password, in that order. unmarshal reads the int,
 * then replaces password with a newly read Octets.
 */
using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Request: enter a room.
    /// </summary>
    public class RoomEnter : Command
    {
        public const int COMMAND_TYPE = 1003;
        public int roomid;
        /// <summary>
        /// Created empty in the constructor; Clone copies it through Octets.Clone, while roomid is
        /// copied by value.
        /// </summary>
        public Octets password;
        public RoomEnter() : base(1003)
        {
            roomid = 0;
            password = new Octets();
        }

        public override object Clone()
        {
            return new RoomEnter {
                roomid = (int)roomid, password = (Octets)password.Clone()
            };
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(roomid);
            os.marshal(password);

            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            roomid = os.unmarshal_int();
            password = os.unmarshal_Octets();

            return os;
        }
    }
}
