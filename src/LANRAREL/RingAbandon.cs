/*
 * Command 3115 has no fields: construction, Clone and both stream methods carry nothing, and
 * marshal leaves the stream unchanged.
 */
using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Request: give up the wedding ring.
    /// </summary>
    public class RingAbandon : Command
    {
        public const int COMMAND_TYPE = 3115;
        public RingAbandon() : base(3115)
        {
        }

        public override object Clone()
        {
            return new RingAbandon();
        }

        /// <summary>
        /// There is nothing to write, so the stream is returned as received.
        /// </summary>
        public override OctetsStream marshal(OctetsStream os)
        {
            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            return os;
        }
    }
}
