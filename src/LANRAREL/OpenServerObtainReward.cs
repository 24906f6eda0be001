/*
 * Command 2822 carries a byte id followed by an int aid. marshal writes them in that order and
 * unmarshal reads them back in the same order, so the byte comes first on both sides.
 */
using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Request: a reward of the server-opening activity.
    /// </summary>
    public class OpenServerObtainReward : Command
    {
        public const int COMMAND_TYPE = 2822;
        /// <summary>
        /// A byte, so it holds only 0 to 255, and it is read with unmarshal_byte to match.
        /// </summary>
        public byte id;
        public int aid;
        public OpenServerObtainReward() : base(2822)
        {
            id = 0;
            aid = 0;
        }

        public override object Clone()
        {
            return new OpenServerObtainReward {
                id = (byte)id, aid = (int)aid
            };
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(id);
            os.marshal(aid);

            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            id = os.unmarshal_byte();
            aid = os.unmarshal_int();

            return os;
        }
    }
}
