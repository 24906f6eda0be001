/*
 * Command 2004 whose only body is the bound cash amount as an int; unmarshal overwrites bindcash
 * with the value read, so a notice carries the whole amount and not a change to add.
 */
using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Notice: The role's bound cash now, sent after every change of it.
    /// </summary>
    public class BindCashNotify : Command
    {
        public const int COMMAND_TYPE = 2004;
        public int bindcash;
        public BindCashNotify() : base(2004)
        {
            bindcash = 0;
        }

        public override object Clone()
        {
            return new BindCashNotify {
                bindcash = (int)bindcash
            };
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(bindcash);

            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            bindcash = os.unmarshal_int();

            return os;
        }
    }
}
