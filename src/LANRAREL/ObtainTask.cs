/*
 * Command 1406 carries one task id as an int; marshal and unmarshal handle only that field, in the
 * same position, and hand back the stream they were given.
 */
using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Request: take a task.
    /// </summary>
    public class ObtainTask : Command
    {
        /// <summary>
        /// Kept equal by hand to the literal given to the base constructor.
        /// </summary>
        public const int COMMAND_TYPE = 1406;
        public int taskid;
        public ObtainTask() : base(1406)
        {
            taskid = 0;
        }

        public override object Clone()
        {
            return new ObtainTask {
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
