using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Notice: a task of the role changed state (an App.Avatars.Element: Water new, Earth in progress,
    /// Air completed; Fire: the role holds it no more).
    /// </summary>
    public class VaryTaskNotify : Command
    {
        public const int COMMAND_TYPE = 1405;
        public int taskid;
        public int state;
        public VaryTaskNotify() : base(1405)
        {
            taskid = 0;
            state = 0;
        }

        public override object Clone()
        {
            return new VaryTaskNotify {
                taskid = (int)taskid, state = (int)state
            };
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(taskid);
            os.marshal(state);

            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            taskid = os.unmarshal_int();
            state = os.unmarshal_int();

            return os;
        }
    }
}
