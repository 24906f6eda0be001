/*
 * Carries the role's coin total as a single int under command type 2005. The constructor zeroes
 * it, marshal writes it to the stream and unmarshal reads it back from the same slot, so sender
 * and reader must share this one-field layout.
 */
using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Notice: The role's game coins now, sent after every change of it.
    /// </summary>
    public class MoneyNotify : Command
    {
        /// <summary>
        /// Keep this equal to the literal passed to the base constructor below; no code links the
        /// two.
        /// </summary>
        public const int COMMAND_TYPE = 2005;
        public int money;
        public MoneyNotify() : base(2005)
        {
            money = 0;
        }

        public override object Clone()
        {
            return new MoneyNotify {
                money = (int)money
            };
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(money);

            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            money = os.unmarshal_int();

            return os;
        }
    }
}
