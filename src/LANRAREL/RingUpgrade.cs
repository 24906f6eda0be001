/*
 * Command 3106 has an empty body: marshal and unmarshal return the stream as given, and Clone
 * builds a fresh instance since there is nothing to copy.
 */
using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Request: upgrade the wedding ring.
    /// </summary>
    public class RingUpgrade : Command
    {
        /// <summary>
        /// Must stay equal to the literal given to base.
        /// </summary>
        public const int COMMAND_TYPE = 3106;
        public RingUpgrade() : base(3106)
        {
        }

        public override object Clone()
        {
            return new RingUpgrade();
        }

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
