/*
 * Command 1015 names one role by a long roleid, starting at 0; marshal and unmarshal move just
 * that field with the long methods.
 */
using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Request: a member of the room.
    /// </summary>
    public class RoomMember : Command
    {
        public const int COMMAND_TYPE = 1015;
        /// <summary>
        /// A long, read by unmarshal_long to match how marshal writes it.
        /// </summary>
        public long roleid;
        public RoomMember() : base(1015)
        {
            roleid = 0;
        }

        public override object Clone()
        {
            return new RoomMember {
                roleid = (long)roleid
            };
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(roleid);

            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            roleid = os.unmarshal_long();

            return os;
        }
    }
}
