/*
 * Asks for a range of invitable roles; the filter and range values go out as a long, an sbyte,
 * three ints and an sbyte, in declaration order.
 */
using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Request: a range of the roles that may be invited, by gender, dance mode and invitation type.
    /// </summary>
    public class InviteRoleList : LANRAREL.IO.Protocol
    {
        public const int PROTOCOL_TYPE = 8924;
        public long roleid;
        /// <summary>
        /// gender and invite_type are sbyte and are read back with unmarshal_sbyte; an int assigned
        /// to them needs an explicit cast, which wraps values outside -128 to 127.
        /// </summary>
        public sbyte gender;
        public int dance_mode;
        /// <summary>
        /// range_start and number select the range; both are sent exactly as set, with no check
        /// here on sign or size.
        /// </summary>
        public int range_start;
        public int number;
        public sbyte invite_type;
        public InviteRoleList() : base(8924)
        {
            roleid = 0;
            gender = 0;
            dance_mode = 0;
            range_start = 0;
            number = 0;
            invite_type = 0;
        }

        public override object Clone()
        {
            return new InviteRoleList {
                roleid = (long)roleid, gender = (sbyte)gender, dance_mode = (int)dance_mode, range_start = (int)range_start, number = (int)number, invite_type = (sbyte)invite_type
            };
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(roleid);
            os.marshal(gender);
            os.marshal(dance_mode);
            os.marshal(range_start);
            os.marshal(number);
            os.marshal(invite_type);

            return os;
        }

        /// <summary>
        /// The reads mirror marshal field for field; the two sbytes sit at either end, so moving
        /// one would shift every later field.
        /// </summary>
        public override OctetsStream unmarshal(OctetsStream os)
        {
            roleid = os.unmarshal_long();
            gender = os.unmarshal_sbyte();
            dance_mode = os.unmarshal_int();
            range_start = os.unmarshal_int();
            number = os.unmarshal_int();
            invite_type = os.unmarshal_sbyte();

            return os;
        }
    }
}
