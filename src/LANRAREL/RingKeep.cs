/*
 * Command 3110 has no fields, so every member either returns a new empty instance or passes the
 * stream back unchanged.
 */
using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Request: keep the wedding ring.
    /// </summary>
    public class RingKeep : Command
    {
        public const int COMMAND_TYPE = 3110;
        public RingKeep() : base(3110)
        {
        }

        /// <summary>
        /// A new instance is a complete copy because there is no state.
        /// </summary>
        public override object Clone()
        {
            return new RingKeep();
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
