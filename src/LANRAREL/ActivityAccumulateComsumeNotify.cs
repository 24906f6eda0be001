/*
 * Command with type 2826 and no body: marshal and unmarshal leave the stream untouched, so the
 * message is only its type, and Clone simply makes a new instance.
 */
using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Notice: the accumulated consume activity.
    /// </summary>
    public class ActivityAccumulateComsumeNotify : Command
    {
        public const int COMMAND_TYPE = 2826;
        public ActivityAccumulateComsumeNotify() : base(2826)
        {
        }

        public override object Clone()
        {
            return new ActivityAccumulateComsumeNotify();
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
