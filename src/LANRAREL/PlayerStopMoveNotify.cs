/*
 * Command 1012 wraps only a PlayerStopMoveInfo record: marshal writes it, unmarshal fills the
 * existing instance, and Clone copies it through the record's own Clone.
 */
using LANRAREL.Common;
using LANRAREL.Rpcdata;

namespace LANRAREL
{
    /// <summary>
    /// Notice to the other members of a room: a role stopping (its PlayerStopMove).
    /// </summary>
    public class PlayerStopMoveNotify : Command
    {
        /// <summary>
        /// Kept equal by hand to the literal passed to the base constructor.
        /// </summary>
        public const int COMMAND_TYPE = 1012;
        public PlayerStopMoveInfo info;
        public PlayerStopMoveNotify() : base(1012)
        {
            info = new PlayerStopMoveInfo();
        }

        public override object Clone()
        {
            return new PlayerStopMoveNotify {
                info = (PlayerStopMoveInfo)info.Clone()
            };
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(info);

            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            os.unmarshal(info);

            return os;
        }
    }
}
