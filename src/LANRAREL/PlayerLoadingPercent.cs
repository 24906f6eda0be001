/*
 * Command 1208 sends a load percentage as one byte. marshal writes it and unmarshal reads it back
 * with unmarshal_byte, so both ends must treat it as a single byte.
 */
using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Request: how far the player has loaded the dance room, in percent.
    /// </summary>
    public class PlayerLoadingPercent : Command
    {
        public const int COMMAND_TYPE = 1208;
        /// <summary>
        /// A byte holds 0 to 255; casting 300 to byte gives 44, so the value has to be in range
        /// before it is assigned.
        /// </summary>
        public byte percent;
        public PlayerLoadingPercent() : base(1208)
        {
            percent = 0;
        }

        public override object Clone()
        {
            return new PlayerLoadingPercent {
                percent = (byte)percent
            };
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(percent);

            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            percent = os.unmarshal_byte();

            return os;
        }
    }
}
