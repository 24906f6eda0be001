/*
 * Sends command 3514 with an int star count and a one-byte star type, and reads them back in the
 * same order. Clone copies both.
 */
using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Request: the star chest of the stage challenge.
    /// </summary>
    public class StageObtainStarReward : Command
    {
        public const int COMMAND_TYPE = 3514;
        public int reward_star_num;
        /// <summary>
        /// A byte, so only types 0 to 255 can be sent, while the count before it is a full int.
        /// </summary>
        public byte star_type;
        public StageObtainStarReward() : base(3514)
        {
            reward_star_num = 0;
            star_type = 0;
        }

        public override object Clone()
        {
            return new StageObtainStarReward {
                reward_star_num = (int)reward_star_num, star_type = (byte)star_type
            };
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(reward_star_num);
            os.marshal(star_type);

            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            reward_star_num = os.unmarshal_int();
            star_type = os.unmarshal_byte();

            return os;
        }
    }
}
