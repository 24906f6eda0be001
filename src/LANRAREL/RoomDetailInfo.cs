/*
 * Command 1013 has an empty body: there are no fields, so marshal and unmarshal return the stream
 * unchanged and Clone returns a new instance.
 */
using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Request: the details of the current room.
    /// </summary>
    public class RoomDetailInfo : Command
    {
        /// <summary>
        /// Kept equal by hand to the literal passed to base.
        /// </summary>
        public const int COMMAND_TYPE = 1013;
        public RoomDetailInfo() : base(1013)
        {
        }

        public override object Clone()
        {
            return new RoomDetailInfo();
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
