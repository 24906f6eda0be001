/*
 * Protocol 8826, derived from LANRAREL.IO.Protocol, whose body is one long roleid. marshal writes
 * it, and unmarshal reads it back with unmarshal_long.
 */
using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Request: the sender's own extended faction information.
    /// </summary>
    public class RoleFactionEx : LANRAREL.IO.Protocol
    {
        public const int PROTOCOL_TYPE = 8826;
        /// <summary>
        /// A long, unlike the int ids used for rooms and songs, so it is read with unmarshal_long
        /// to match the 64-bit field.
        /// </summary>
        public long roleid;
        public RoleFactionEx() : base(8826)
        {
            roleid = 0;
        }

        public override object Clone()
        {
            return new RoleFactionEx {
                roleid = (long)roleid
            };
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(roleid);

            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            roleid = os.unmarshal_long();

            return os;
        }
    }
}
