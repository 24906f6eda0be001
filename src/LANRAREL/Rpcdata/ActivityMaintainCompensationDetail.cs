/*
 * Packs and unpacks the compensation activity's two ints through an OctetsStream, activity_id
 * first and id second. unmarshal must read in the order marshal writes, or each value lands in the
 * other field. Clone copies both values into a new instance.
 */
using System;
using LANRAREL.Common;

namespace LANRAREL.Rpcdata
{
    /// <summary>
    /// The maintenance compensation activity: its template id and instance id.
    /// </summary>
    public class ActivityMaintainCompensationDetail : IMarshal, ICloneable
    {
        public int activity_id;
        public int id;
        public ActivityMaintainCompensationDetail()
        {
            activity_id = 0;
            id = 0;
        }

        public object Clone()
        {
            return new ActivityMaintainCompensationDetail {
                activity_id = (int)activity_id, id = (int)id
            };
        }

        public OctetsStream marshal(OctetsStream os)
        {
            os.marshal(activity_id);
            os.marshal(id);

            return os;
        }

        public OctetsStream unmarshal(OctetsStream os)
        {
            activity_id = os.unmarshal_int();
            id = os.unmarshal_int();

            return os;
        }
    }
}
