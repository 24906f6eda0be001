using LANRAREL.Common;
using LANRAREL.Rpcdata;

namespace LANRAREL
{
    /// <summary>
    /// Answer to GetTaskInfo: retcode, and each task the role holds as its id (key) and its state
    /// (value, an App.Avatars.Element: Water new, Earth in progress, Air completed).
    /// </summary>
    public class GetTaskInfo_Re : Command
    {
        public const int COMMAND_TYPE = 1401;
        public int retcode;
        public RpcDataVector<GPair> tasks;
        public GetTaskInfo_Re() : base(1401)
        {
            retcode = 0;
            tasks = new RpcDataVector<GPair>();
        }

        public override object Clone()
        {
            return new GetTaskInfo_Re {
                retcode = (int)retcode, tasks = (RpcDataVector<GPair>)tasks.Clone()
            };
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(retcode);
            os.marshal(tasks);

            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            retcode = os.unmarshal_int();
            os.unmarshal(tasks);

            return os;
        }
    }
}
