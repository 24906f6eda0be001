/*
 * Signals a star punish event as command 1074 with no payload. marshal and unmarshal leave the
 * stream untouched, so only the command type tells the receiver what happened.
 */
using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Star punish event of the local player.
    /// </summary>
    public class StarPunish : Command
    {
        public const int COMMAND_TYPE = 1074;
        public StarPunish() : base(1074)
        {
        }

        public override object Clone()
        {
            return new StarPunish();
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
