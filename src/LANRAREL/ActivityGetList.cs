/*
 * Protocol 8699 carrying one field, the role id, written as a long; unmarshal reads it back from
 * the same position, so the request body is exactly that one long and Clone copies it by value.
 */
using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Request: the activities open now; ActivityListNotify answers.
    /// </summary>
    public class ActivityGetList : LANRAREL.IO.Protocol
    {
        public const int PROTOCOL_TYPE = 8699;
        public long roleid;
        public ActivityGetList() : base(8699)
        {
            roleid = 0;
        }

        public override object Clone()
        {
            return new ActivityGetList {
                roleid = (long)roleid
            };
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(roleid);

            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            roleid = os.unmarshal_long();

            return os;
        }
    }
}
