/*
 * Command 1010 carries just a PlayerMoveInfo record, without the dest and stamp that PlayerMove
 * adds. marshal writes the record, unmarshal reads into the existing instance, and Clone uses the
 * record's own Clone.
 */
using LANRAREL.Common;
using LANRAREL.Rpcdata;

namespace LANRAREL
{
    /// <summary>
    /// Notice to the other members of a room: a role moving (its PlayerMove).
    /// </summary>
    public class PlayerMoveNotify : Command
    {
        public const int COMMAND_TYPE = 1010;
        public PlayerMoveInfo info;
        public PlayerMoveNotify() : base(1010)
        {
            info = new PlayerMoveInfo();
        }

        public override object Clone()
        {
            return new PlayerMoveNotify {
                info = (PlayerMoveInfo)info.Clone()
            };
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(info);

            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            // Reads into the object made by the constructor, so the same instance is passed in on
            // every read.
            os.unmarshal(info);

            return os;
        }
    }
}
