using System;
using LANRAREL.Common;

namespace LANRAREL.Rpcdata
{
    /// <summary>
    /// The score of one role in a dance. Only the role id is read.
    /// </summary>
    public class PlayerDanceScore : IMarshal, ICloneable
    {
        public long roleid;

        public PlayerDanceScore()
        {
            roleid = 0;
        }

        public object Clone()
        {
            return new PlayerDanceScore {
                roleid = (long)roleid
            };
        }

        public OctetsStream marshal(OctetsStream os)
        {
            os.marshal(roleid);

            return os;
        }

        public OctetsStream unmarshal(OctetsStream os)
        {
            roleid = os.unmarshal_long();

            return os;
        }
    }
}
