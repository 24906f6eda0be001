using System;
using LANRAREL.Common;

namespace LANRAREL.Rpcdata
{
    /// <summary>
    /// A role taking part in a dance: the session's roles are filled from them.
    /// </summary>
    public class DanceRoleInfo : IMarshal, ICloneable
    {
        public long roleid;

        public DanceRoleInfo()
        {
            roleid = 0;
        }

        public object Clone()
        {
            return new DanceRoleInfo { roleid = roleid };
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
