/*
 * Command 2816 whose body is three ints, activity_id, id and day, followed by an
 * ActivityOpenServerDetail; unmarshal reads them in the same order and fills the info instance
 * made by the constructor. Clone copies the ints and clones info so the copy holds its own detail.
 */
using LANRAREL.Common;
using LANRAREL.Rpcdata;

namespace LANRAREL
{
    /// <summary>
    /// Notice on login: the server-opening activity, its day (from 1) and progress.
    /// </summary>
    public class ActivityOpenServerDetailNotify : Command
    {
        public const int COMMAND_TYPE = 2816;
        public int activity_id;
        public int id;
        public int day;
        public ActivityOpenServerDetail info;
        public ActivityOpenServerDetailNotify() : base(2816)
        {
            activity_id = 0;
            id = 0;
            day = 0;
            info = new ActivityOpenServerDetail();
        }

        public override object Clone()
        {
            return new ActivityOpenServerDetailNotify {
                activity_id = (int)activity_id, id = (int)id, day = (int)day, info = (ActivityOpenServerDetail)info.Clone()
            };
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(activity_id);
            os.marshal(id);
            os.marshal(day);
            os.marshal(info);

            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            activity_id = os.unmarshal_int();
            id = os.unmarshal_int();
            day = os.unmarshal_int();
            // info is read only after the three ints; reordering either method would misread every
            // field that follows.
            os.unmarshal(info);

            return os;
        }
    }
}
