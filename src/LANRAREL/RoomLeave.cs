/*
 * Command 1005 carries no data: marshal and unmarshal return the stream unchanged, and Clone makes
 * a new instance.
 */
using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Request: leave the current room.
    /// </summary>
    public class RoomLeave : Command
    {
        /// <summary>
        /// Kept equal by hand to the base constructor's literal.
        /// </summary>
        public const int COMMAND_TYPE = 1005;
        public RoomLeave() : base(1005)
        {
        }

        public override object Clone()
        {
            return new RoomLeave();
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            return os;
        }
    }
}
