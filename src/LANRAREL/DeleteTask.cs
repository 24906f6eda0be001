/*
 * Command 1402 whose only body is the task id as an int, written by marshal and read back by
 * unmarshal at the same position; Clone copies the id into a new instance.
 */
using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Request: drop a task.
    /// </summary>
    public class DeleteTask : Command
    {
        public const int COMMAND_TYPE = 1402;
        public int taskid;
        public DeleteTask() : base(1402)
        {
            taskid = 0;
        }

        public override object Clone()
        {
            return new DeleteTask {
                taskid = (int)taskid
            };
        }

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
