/*
 * Command 2839 whose body is total_charge then obtain_reward_nums, both ints; it has the same two
 * fields as ChargeObtainThreeGet_Re without the leading retcode, so neither can be read with the
 * other's unmarshal.
 */
using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Third-stage charge status pushed by the server.
    /// </summary>
    public class ChargeObtainThreeInfoNotify : Command
    {
        public const int COMMAND_TYPE = 2839;
        public int total_charge;
        public int obtain_reward_nums;
        public ChargeObtainThreeInfoNotify() : base(2839)
        {
            total_charge = 0;
            obtain_reward_nums = 0;
        }

        public override object Clone()
        {
            return new ChargeObtainThreeInfoNotify {
                total_charge = (int)total_charge, obtain_reward_nums = (int)obtain_reward_nums
            };
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(total_charge);
            os.marshal(obtain_reward_nums);

            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            // Both fields are ints, so swapping these lines would still read without error but
            // exchange the values.
            total_charge = os.unmarshal_int();
            obtain_reward_nums = os.unmarshal_int();

            return os;
        }
    }
}
