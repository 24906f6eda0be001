/*
 * Carries the role's cash as a single int: marshal writes it as 4 big-endian bytes and unmarshal
 * reads them back into cash.
 */
using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Notice: The role's cash (R) now, sent after every change of it.
    /// </summary>
    public class CashNotify : Command
    {
        public const int COMMAND_TYPE = 2003;
        public int cash;
        /// <summary>
        /// OctetsStream writes a frame with the type given here, so it has to stay equal to
        /// COMMAND_TYPE.
        /// </summary>
        public CashNotify() : base(2003)
        {
            cash = 0;
        }

        public override object Clone()
        {
            return new CashNotify {
                cash = (int)cash
            };
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(cash);

            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            cash = os.unmarshal_int();

            return os;
        }
    }
}
