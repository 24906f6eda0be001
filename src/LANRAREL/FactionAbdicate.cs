/*
 * Protocol 8818 whose body is roleid as a long, flag as a signed byte and abdicate_id as a long,
 * in that order; unmarshal reads the same order, so the byte sits between two longs on the wire.
 */
using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Request: hand the faction over to abdicate_id, or (by flag) answer such an offer.
    /// </summary>
    public class FactionAbdicate : LANRAREL.IO.Protocol
    {
        public const int PROTOCOL_TYPE = 8818;
        public long roleid;
        /// <summary>
        /// One signed byte, so values run from -128 to 127.
        /// </summary>
        public sbyte flag;
        public long abdicate_id;
        public FactionAbdicate() : base(8818)
        {
            roleid = 0;
            flag = 0;
            abdicate_id = 0;
        }

        public override object Clone()
        {
            return new FactionAbdicate {
                roleid = (long)roleid, flag = (sbyte)flag, abdicate_id = (long)abdicate_id
            };
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(roleid);
            os.marshal(flag);
            os.marshal(abdicate_id);

            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            roleid = os.unmarshal_long();
            flag = os.unmarshal_sbyte();
            abdicate_id = os.unmarshal_long();

            return os;
        }
    }
}
