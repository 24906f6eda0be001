/*
 * Asks for a faction's earlier names as protocol 8836: the asking roleid and the faction_id, both
 * longs, written and read in that order.
 */
using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Request: the names a faction had before.
    /// </summary>
    public class GetFactionFormerName : LANRAREL.IO.Protocol
    {
        public const int PROTOCOL_TYPE = 8836;
        public long roleid;
        public long faction_id;
        public GetFactionFormerName() : base(8836)
        {
            roleid = 0;
            faction_id = 0;
        }

        public override object Clone()
        {
            return new GetFactionFormerName {
                roleid = (long)roleid, faction_id = (long)faction_id
            };
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            // The two longs cannot be told apart on the wire, so marshal and unmarshal must keep
            // roleid first and faction_id second.
            os.marshal(roleid);
            os.marshal(faction_id);

            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            roleid = os.unmarshal_long();
            faction_id = os.unmarshal_long();

            return os;
        }
    }
}
