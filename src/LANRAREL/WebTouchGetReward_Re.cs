/*
 * Answers command 4301 as command 4302 with a single int result code, written by marshal and read
 * back by unmarshal. The code starts at 0, so a new reply reads as success until retcode is set.
 */
using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Response to the web touch reward request; retcode 0 is success.
    /// </summary>
    public class WebTouchGetReward_Re : Command
    {
        public const int COMMAND_TYPE = 4302;
        public int retcode;
        public WebTouchGetReward_Re() : base(4302)
        {
            retcode = 0;
        }

        public override object Clone()
        {
            return new WebTouchGetReward_Re {
                retcode = (int)retcode
            };
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(retcode);

            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            retcode = os.unmarshal_int();

            return os;
        }
    }
}
