/*
 * Command 3108 carries a single short, active_level, which marshal writes and unmarshal reads back
 * with unmarshal_short.
 */
using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Request: activate the wedding ring at a level.
    /// </summary>
    public class RingActivate : Command
    {
        public const int COMMAND_TYPE = 3108;
        /// <summary>
        /// A short holds -32768 to 32767; casting 40000 to short gives -25536, so the level has to
        /// stay within that range.
        /// </summary>
        public short active_level;
        public RingActivate() : base(3108)
        {
            active_level = 0;
        }

        public override object Clone()
        {
            return new RingActivate {
                active_level = (short)active_level
            };
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(active_level);

            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            active_level = os.unmarshal_short();

            return os;
        }
    }
}
