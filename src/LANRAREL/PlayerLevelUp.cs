/*
 * Command 2006 holds the new level as a single int. The constructor starts it at 0, and marshal
 * and unmarshal move only that field through the stream.
 */
using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Notice: the role reached a new level.
    /// </summary>
    public class PlayerLevelUp : Command
    {
        /// <summary>
        /// Kept equal by hand to the literal given to the base constructor.
        /// </summary>
        public const int COMMAND_TYPE = 2006;
        public int level;
        public PlayerLevelUp() : base(2006)
        {
            level = 0;
        }

        public override object Clone()
        {
            return new PlayerLevelUp {
                level = (int)level
            };
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(level);

            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            level = os.unmarshal_int();

            return os;
        }
    }
}
