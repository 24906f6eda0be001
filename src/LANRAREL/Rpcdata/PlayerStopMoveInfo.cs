/*
 * Serializes where a role stopped: position x, y, z first, then move mode, role id, speed and dir,
 * and reads them back in that same order. Unlike PlayerMoveInfo, the facing is a separate int
 * named dir and the position leads. Code that builds one type from the other must therefore map
 * fields by name, not by their place in the stream. Clone copies all seven values.
 */
using System;
using LANRAREL.Common;

namespace LANRAREL.Rpcdata
{
    /// <summary>
    /// Where a role stopped, and its mode, speed and facing.
    /// </summary>
    public class PlayerStopMoveInfo : IMarshal, ICloneable
    {
        public float x;
        public float y;
        public float z;
        public byte move_mode;
        public long roleid;
        public int speed;
        /// <summary>
        /// Facing as an int; a fresh instance faces 0.
        /// </summary>
        public int dir;
        public PlayerStopMoveInfo()
        {
            x = 0;
            y = 0;
            z = 0;
            move_mode = 0;
            roleid = 0;
            speed = 0;
            dir = 0;
        }

        public object Clone()
        {
            return new PlayerStopMoveInfo {
                x = (float)x, y = (float)y, z = (float)z, move_mode = (byte)move_mode, roleid = (long)roleid, speed = (int)speed, dir = (int)dir
            };
        }

        public OctetsStream marshal(OctetsStream os)
        {
            os.marshal(x);
            os.marshal(y);
            os.marshal(z);
            os.marshal(move_mode);
            os.marshal(roleid);
            os.marshal(speed);
            os.marshal(dir);

            return os;
        }

        public OctetsStream unmarshal(OctetsStream os)
        {
            x = os.unmarshal_float();
            y = os.unmarshal_float();
            z = os.unmarshal_float();
            move_mode = os.unmarshal_byte();
            roleid = os.unmarshal_long();
            speed = os.unmarshal_int();
            dir = os.unmarshal_int();

            return os;
        }
    }
}
