using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Notice: a task of the role is completed; its reward waits to be taken.
    /// </summary>
    public class FinishTaskNotify : Command
    {
        public const int COMMAND_TYPE = 1404;
        public int taskid;
        public FinishTaskNotify() : base(1404)
        {
            taskid = 0;
        }

        public override object Clone()
        {
            return new FinishTaskNotify {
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
