/*
 * Command 1204 has no fields: its stream methods return the stream untouched, and Clone makes a
 * new empty instance.
 */
using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Request: the player's action ended.
    /// </summary>
    public class RoomActionEnd : Command
    {
        /// <summary>
        /// Kept equal by hand to the literal passed to the base constructor.
        /// </summary>
        public const int COMMAND_TYPE = 1204;
        public RoomActionEnd() : base(1204)
        {
        }

        public override object Clone()
        {
            return new RoomActionEnd();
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
