/*
 * Builds a faction-details request as protocol 8802 from the asking roleid, the target factionid
 * and the only_basic flag, which marshal and unmarshal handle in that order.
 */
using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Request: a faction's details; only_basic 1 asks for its basic information alone.
    /// </summary>
    public class FactionInfo : LANRAREL.IO.Protocol
    {
        public const int PROTOCOL_TYPE = 8802;
        public long roleid;
        public long factionid;
        /// <summary>
        /// Marshalled as sbyte and read back with unmarshal_sbyte, so its type must match on both
        /// sides. The constructor leaves it 0, not the 1 that asks for basic information alone.
        /// </summary>
        public sbyte only_basic;
        public FactionInfo() : base(8802)
        {
            roleid = 0;
            factionid = 0;
            only_basic = 0;
        }

        public override object Clone()
        {
            return new FactionInfo {
                roleid = (long)roleid, factionid = (long)factionid, only_basic = (sbyte)only_basic
            };
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(roleid);
            os.marshal(factionid);
            os.marshal(only_basic);

            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            roleid = os.unmarshal_long();
            factionid = os.unmarshal_long();
            only_basic = os.unmarshal_sbyte();

            return os;
        }
    }
}
