/*
 * Searches factions by name as protocol 8830: the asking roleid, the name to look for, pagecount
 * and serverid, written by marshal and read by unmarshal in that order.
 */
using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Request: find factions by name, on a server.
    /// </summary>
    public class FactionQuery : LANRAREL.IO.Protocol
    {
        public const int PROTOCOL_TYPE = 8830;
        public long roleid;
        public Octets factionname;
        public int pagecount;
        public int serverid;
        public FactionQuery() : base(8830)
        {
            roleid = 0;
            // Starts empty rather than null, so Clone can call factionname.Clone on a freshly
            // built request.
            factionname = new Octets();
            pagecount = 0;
            serverid = 0;
        }

        public override object Clone()
        {
            return new FactionQuery {
                roleid = (long)roleid, factionname = (Octets)factionname.Clone(), pagecount = (int)pagecount, serverid = (int)serverid
            };
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(roleid);
            os.marshal(factionname);
            // pagecount and serverid are adjacent ints, so their order here and in unmarshal must
            // match, or the two values trade places without any error.
            os.marshal(pagecount);
            os.marshal(serverid);

            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            roleid = os.unmarshal_long();
            factionname = os.unmarshal_Octets();
            pagecount = os.unmarshal_int();
            serverid = os.unmarshal_int();

            return os;
        }
    }
}
