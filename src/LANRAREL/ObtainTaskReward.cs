/*
 * Command 1408 names a task by its int id. The layout is that single field, written by marshal and
 * read back by unmarshal, and the constructor starts it at 0.
 */
using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Request: the reward of a task.
    /// </summary>
    public class ObtainTaskReward : Command
    {
        public const int COMMAND_TYPE = 1408;
        public int taskid;
        public ObtainTaskReward() : base(1408)
        {
            taskid = 0;
        }

        public override object Clone()
        {
            return new ObtainTaskReward {
                taskid = (int)taskid
            };
        }

        /// <summary>
        /// Returns the same stream it received, so the caller can keep writing to it.
        /// </summary>
        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(taskid);

            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            taskid = os.unmarshal_int();

            return os;
        }
    }
}
