/*
 * Carries one activity record to and from the wire. marshal writes the four ints in declaration
 * order, and unmarshal reads them back in that same order. Both return the stream so calls can
 * chain. Clone builds a new instance with each value copied across.
 */
using System;
using LANRAREL.Common;

namespace LANRAREL.Rpcdata
{
    /// <summary>
    /// An activity: its template id, its instance id and its time range in server seconds.
    /// </summary>
    public class ActivityInfo : IMarshal, ICloneable
    {
        public int activity_id;
        public int id;
        public int begin_time;
        public int end_time;
        /// <summary>
        /// A fresh instance has all four values at zero, so an unset record reads as activity 0
        /// with begin and end both 0.
        /// </summary>
        public ActivityInfo()
        {
            activity_id = 0;
            id = 0;
            begin_time = 0;
            end_time = 0;
        }

        public object Clone()
        {
            return new ActivityInfo {
                activity_id = (int)activity_id, id = (int)id, begin_time = (int)begin_time, end_time = (int)end_time
            };
        }

        public OctetsStream marshal(OctetsStream os)
        {
            os.marshal(activity_id);
            os.marshal(id);
            os.marshal(begin_time);
            os.marshal(end_time);

            return os;
        }

        public OctetsStream unmarshal(OctetsStream os)
        {
            activity_id = os.unmarshal_int();
            id = os.unmarshal_int();
            begin_time = os.unmarshal_int();
            end_time = os.unmarshal_int();

            return os;
        }
    }
}
