using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Request: the tasks the role holds. It carries nothing: the connection's role is asked for.
    /// </summary>
    public class GetTaskInfo : Command
    {
        public const int COMMAND_TYPE = 1400;
        public GetTaskInfo() : base(1400)
        {
        }

        public override object Clone()
        {
            return new GetTaskInfo();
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
