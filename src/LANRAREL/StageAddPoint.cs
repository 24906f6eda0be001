/*
 * Sends command 3521 with an int item id followed by a one-byte count, and reads the same two
 * fields back in that order. Clone copies both.
 */
using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Request: add reward points with an item.
    /// </summary>
    public class StageAddPoint : Command
    {
        public const int COMMAND_TYPE = 3521;
        public int itemid;
        /// <summary>
        /// A byte, so one request covers 0 to 255 items. For example, (byte)300 in an unchecked
        /// context gives 44, not 300.
        /// </summary>
        public byte number;
        public StageAddPoint() : base(3521)
        {
            itemid = 0;
            number = 0;
        }

        public override object Clone()
        {
            return new StageAddPoint {
                itemid = (int)itemid, number = (byte)number
            };
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(itemid);
            os.marshal(number);

            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            itemid = os.unmarshal_int();
            number = os.unmarshal_byte();

            return os;
        }
    }
}
