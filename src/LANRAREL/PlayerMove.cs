/*
 * Command 1009 sends a move as a destination int, a ushort stamp and a PlayerMoveInfo record,
 * written and read in that order. The record is marshalled through the stream and read into the
 * instance the constructor or Clone created.
 */
using LANRAREL.Common;
using LANRAREL.Rpcdata;

namespace LANRAREL
{
    /// <summary>
    /// A role moving in the room.
    /// </summary>
    public class PlayerMove : Command
    {
        public const int COMMAND_TYPE = 1009;
        public int dest;
        /// <summary>
        /// A ushort, so 0 to 65535; 65535 plus one, cast back to ushort, becomes 0.
        /// </summary>
        public ushort stamp;
        public PlayerMoveInfo info;
        public PlayerMove() : base(1009)
        {
            dest = 0;
            stamp = 0;
            info = new PlayerMoveInfo();
        }

        public override object Clone()
        {
            return new PlayerMove {
                dest = (int)dest, stamp = (ushort)stamp, info = (PlayerMoveInfo)info.Clone()
            };
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(dest);
            os.marshal(stamp);
            os.marshal(info);

            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            dest = os.unmarshal_int();
            stamp = os.unmarshal_ushort();
            // Fills the existing info instance instead of assigning a new one.
            os.unmarshal(info);

            return os;
        }
    }
}
