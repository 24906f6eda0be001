/*
 * Command 2820 sent with the activity id as an int and the reward index as a single byte;
 * unmarshal reads them back in that order.
 */
using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Request: a reward of the activity instance id.
    /// </summary>
    public class ActivityObtainReward : Command
    {
        public const int COMMAND_TYPE = 2820;
        public int id;
        /// <summary>
        /// Travels as one byte, so an index runs from 0 to 255 and anything larger cannot be sent.
        /// </summary>
        public byte index;
        public ActivityObtainReward() : base(2820)
        {
            id = 0;
            index = 0;
        }

        public override object Clone()
        {
            return new ActivityObtainReward {
                id = (int)id, index = (byte)index
            };
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(id);
            os.marshal(index);

            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            id = os.unmarshal_int();
            index = os.unmarshal_byte();

            return os;
        }
    }
}
