using System;
using LANRAREL.Common;

namespace LANRAREL.Rpcdata
{
    /// <summary>
    /// A question of the quiz dance mode. No file reads its fields yet.
    /// </summary>
    public class DanceModeQuestion : IMarshal, ICloneable
    {
        public DanceModeQuestion()
        {
        }

        public object Clone()
        {
            return new DanceModeQuestion();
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
