/*
 * Asks for the web touch reward as command 4301. marshal and unmarshal pass the stream through
 * untouched, so the body is empty and the command type alone carries the request.
 */
using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Request: the web touch activity's reward; WebTouchGetReward_Re answers.
    /// </summary>
    public class WebTouchGetReward : Command
    {
        public const int COMMAND_TYPE = 4301;
        public WebTouchGetReward() : base(4301)
        {
        }

        public override object Clone()
        {
            return new WebTouchGetReward();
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
