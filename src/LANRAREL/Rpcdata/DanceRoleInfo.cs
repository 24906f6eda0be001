using System;
using LANRAREL.Common;

namespace LANRAREL.Rpcdata
{
    /// <summary>
    /// A role taking part in a dance. No file reads its fields yet.
    /// </summary>
    public class DanceRoleInfo : IMarshal, ICloneable
    {
        public DanceRoleInfo()
        {
        }

        public object Clone()
        {
            return new DanceRoleInfo();
        }

        public OctetsStream marshal(OctetsStream os)
        {
            return os;
        }

        public OctetsStream unmarshal(OctetsStream os)
        {
            return os;
        }
    }
}
