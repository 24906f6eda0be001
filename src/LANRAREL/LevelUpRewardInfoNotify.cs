/*
 * Carries the set of obtained level rewards as a single long bitmask, written and read as one
 * value.
 */
using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Notice: the level rewards obtained, one bit each.
    /// </summary>
    public class LevelUpRewardInfoNotify : Command
    {
        public const int COMMAND_TYPE = 3200;
        /// <summary>
        /// A long holds 64 bits; a mask of 5 (binary 101) has bits 0 and 2 set, which marks two
        /// rewards as obtained.
        /// </summary>
        public long reward_obtain_mask;
        public LevelUpRewardInfoNotify() : base(3200)
        {
            reward_obtain_mask = 0;
        }

        public override object Clone()
        {
            return new LevelUpRewardInfoNotify {
                reward_obtain_mask = (long)reward_obtain_mask
            };
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(reward_obtain_mask);

            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            reward_obtain_mask = os.unmarshal_long();

            return os;
        }
    }
}
