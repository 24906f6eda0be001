/*
 * Command 1011 follows PlayerMove's layout, but with a PlayerStopMoveInfo record: dest, then a
 * ushort stamp, then the record. marshal and unmarshal both use that order, and Clone copies the
 * record through its own Clone.
 */
using LANRAREL.Common;
using LANRAREL.Rpcdata;

namespace LANRAREL
{
    /// <summary>
    /// A role stopping in the room.
    /// </summary>
    public class PlayerStopMove : Command
    {
        public const int COMMAND_TYPE = 1011;
        public int dest;
        /// <summary>
        /// Range 0 to 65535, read with unmarshal_ushort to match how marshal writes it, ahead of
        /// the record that follows.
        /// </summary>
        public ushort stamp;
        public PlayerStopMoveInfo info;
        public PlayerStopMove() : base(1011)
        {
            dest = 0;
            stamp = 0;
            info = new PlayerStopMoveInfo();
        }

        public override object Clone()
        {
            return new PlayerStopMove {
                dest = (int)dest, stamp = (ushort)stamp, info = (PlayerStopMoveInfo)info.Clone()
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
            // Fills the info instance in place instead of assigning a fresh one.
            os.unmarshal(info);

            return os;
        }
    }
}
