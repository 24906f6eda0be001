/*
 * Command 2804 carrying one ActivityMaintainCompensationDetail: marshal hands it to the stream,
 * and unmarshal reads into the instance made by the constructor, so detail must not be null when a
 * message is read. Clone copies it through the detail's own Clone so the two do not share it.
 */
using LANRAREL.Common;
using LANRAREL.Rpcdata;

namespace LANRAREL
{
    /// <summary>
    /// Notice on entering the game: the maintenance compensation activity.
    /// </summary>
    public class ActivityMaintainCompensationDetailNotify : Command
    {
        public const int COMMAND_TYPE = 2804;
        public ActivityMaintainCompensationDetail detail;
        public ActivityMaintainCompensationDetailNotify() : base(2804)
        {
            detail = new ActivityMaintainCompensationDetail();
        }

        public override object Clone()
        {
            return new ActivityMaintainCompensationDetailNotify {
                detail = (ActivityMaintainCompensationDetail)detail.Clone()
            };
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(detail);

            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            os.unmarshal(detail);

            return os;
        }
    }
}
