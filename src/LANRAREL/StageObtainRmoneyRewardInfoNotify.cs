/*
 * Delivers command 3525 with one long mask, written and read as a single value; Clone copies it.
 */
using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Notice: the stage reward cards obtained, two bits a chapter.
    /// </summary>
    public class StageObtainRmoneyRewardInfoNotify : Command
    {
        public const int COMMAND_TYPE = 3525;
        /// <summary>
        /// A long has 64 bits, so at two bits a chapter the mask can describe up to 32 chapters. A
        /// fresh notice has every bit clear.
        /// </summary>
        public long stage_reward_obtain_mask;
        public StageObtainRmoneyRewardInfoNotify() : base(3525)
        {
            stage_reward_obtain_mask = 0;
        }

        public override object Clone()
        {
            return new StageObtainRmoneyRewardInfoNotify {
                stage_reward_obtain_mask = (long)stage_reward_obtain_mask
            };
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(stage_reward_obtain_mask);

            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            stage_reward_obtain_mask = os.unmarshal_long();

            return os;
        }
    }
}
