/*
 * Command 1019 describes a room: five ints (roomid, type, scene, mode, musicid) followed by a
 * vector of RoomMemberInfo records. marshal writes the ints and then the vector; unmarshal reads
 * the ints back in the same order and then fills the existing members vector. Clone copies the
 * ints by value and the vector through its own Clone.
 */
using LANRAREL.Common;
using LANRAREL.Rpcdata;

namespace LANRAREL
{
    /// <summary>
    /// Notice to every member of a room: the room as it is now: its type (the Zone it was
    /// created for), scene, mode, music and members.
    /// </summary>
    public class RoomNotify : Command
    {
        public const int COMMAND_TYPE = 1019;
        public int roomid;
        public int type;
        public int scene;
        public int mode;
        public int musicid;
        /// <summary>
        /// Created in the constructor and filled in place by unmarshal, so the same vector instance
        /// stays on the object.
        /// </summary>
        public RpcDataVector<RoomMemberInfo> members;
        public RoomNotify() : base(1019)
        {
            roomid = 0;
            type = 0;
            scene = 0;
            mode = 0;
            musicid = 0;
            members = new RpcDataVector<RoomMemberInfo>();
        }

        public override object Clone()
        {
            return new RoomNotify {
                roomid = (int)roomid, type = (int)type, scene = (int)scene, mode = (int)mode, musicid = (int)musicid, members = (RpcDataVector<RoomMemberInfo>)members.Clone()
            };
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(roomid);
            os.marshal(type);
            os.marshal(scene);
            os.marshal(mode);
            os.marshal(musicid);
            // Written last, after every int; a reader that expected members earlier would take
            // member data for room fields.
            os.marshal(members);

            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            roomid = os.unmarshal_int();
            type = os.unmarshal_int();
            scene = os.unmarshal_int();
            mode = os.unmarshal_int();
            musicid = os.unmarshal_int();
            os.unmarshal(members);

            return os;
        }
    }
}
