/*
 * Command with type 2825 and no body: marshal and unmarshal leave the stream untouched, so the
 * message is only its type, and Clone simply makes a new instance.
 */
using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Notice: the accumulated charge activity.
    /// </summary>
    public class ActivityAccumulateChargeNotify : Command
    {
        public const int COMMAND_TYPE = 2825;
        public ActivityAccumulateChargeNotify() : base(2825)
        {
        }

        public override object Clone()
        {
            return new ActivityAccumulateChargeNotify();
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
