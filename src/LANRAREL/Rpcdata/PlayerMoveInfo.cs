/*
 * Carries one movement update: move mode, role id, speed, use_time and the x, y, z position,
 * written and read in that order. This sequence differs from PlayerStopMoveInfo, which puts the
 * position first, so neither type can read the other's bytes. Clone copies every value into a new
 * instance.
 */
using System;
using LANRAREL.Common;

namespace LANRAREL.Rpcdata
{
    /// <summary>
    /// A role's move: its mode, speed, facing (in use_time) and position.
    /// </summary>
    public class PlayerMoveInfo : IMarshal, ICloneable
    {
        /// <summary>
        /// A byte, so only modes 0 to 255 can be sent.
        /// </summary>
        public byte move_mode;
        public long roleid;
        public int speed;
        public int use_time;
        /// <summary>
        /// Three floats, marshalled one at a time in the order x, y, z.
        /// </summary>
        public float x;
        public float y;
        public float z;
        public PlayerMoveInfo()
        {
            move_mode = 0;
            roleid = 0;
            speed = 0;
            use_time = 0;
            x = 0;
            y = 0;
            z = 0;
        }

        public object Clone()
        {
            return new PlayerMoveInfo {
                move_mode = (byte)move_mode, roleid = (long)roleid, speed = (int)speed, use_time = (int)use_time, x = (float)x, y = (float)y, z = (float)z
            };
        }

        public OctetsStream marshal(OctetsStream os)
        {
            os.marshal(move_mode);
            os.marshal(roleid);
            os.marshal(speed);
            os.marshal(use_time);
            os.marshal(x);
            os.marshal(y);
            os.marshal(z);

            return os;
        }

        public OctetsStream unmarshal(OctetsStream os)
        {
            move_mode = os.unmarshal_byte();
            roleid = os.unmarshal_long();
            speed = os.unmarshal_int();
            use_time = os.unmarshal_int();
            x = os.unmarshal_float();
            y = os.unmarshal_float();
            z = os.unmarshal_float();

            return os;
        }
    }
}
