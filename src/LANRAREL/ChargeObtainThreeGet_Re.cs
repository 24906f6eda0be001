/*
 * Command 2833 answering with three ints, retcode, total_charge and obtain_reward_nums, in that
 * order; ChargeObtainThreeInfoNotify carries the last two in the same order without retcode.
 */
using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Response to ChargeObtainThreeGet; retcode 0 is success.
    /// </summary>
    public class ChargeObtainThreeGet_Re : Command
    {
        public const int COMMAND_TYPE = 2833;
        public int retcode;
        public int total_charge;
        public int obtain_reward_nums;
        public ChargeObtainThreeGet_Re() : base(2833)
        {
            retcode = 0;
            total_charge = 0;
            obtain_reward_nums = 0;
        }

        public override object Clone()
        {
            return new ChargeObtainThreeGet_Re {
                retcode = (int)retcode, total_charge = (int)total_charge, obtain_reward_nums = (int)obtain_reward_nums
            };
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(retcode);
            os.marshal(total_charge);
            os.marshal(obtain_reward_nums);

            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            // Read in the order marshal writes them; since all three are ints of the same width,
            // swapping two lines would still read without error but exchange the values.
            retcode = os.unmarshal_int();
            total_charge = os.unmarshal_int();
            obtain_reward_nums = os.unmarshal_int();

            return os;
        }
    }
}
