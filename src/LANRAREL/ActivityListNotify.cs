/*
 * Protocol 8700 whose body is one RpcDataVector of ActivityInfo; the vector marshals itself into
 * the stream, and unmarshal fills the vector the constructor made. Clone copies it through the
 * vector's own Clone so the copy does not share the list.
 */
using LANRAREL.Common;
using LANRAREL.Rpcdata;

namespace LANRAREL
{
    /// <summary>
    /// Notice: the activities open now.
    /// </summary>
    public class ActivityListNotify : LANRAREL.IO.Protocol
    {
        public const int PROTOCOL_TYPE = 8700;
        public RpcDataVector<ActivityInfo> activities;
        public ActivityListNotify() : base(8700)
        {
            activities = new RpcDataVector<ActivityInfo>();
        }

        public override object Clone()
        {
            return new ActivityListNotify {
                activities = (RpcDataVector<ActivityInfo>)activities.Clone()
            };
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(activities);

            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            os.unmarshal(activities);

            return os;
        }
    }
}
