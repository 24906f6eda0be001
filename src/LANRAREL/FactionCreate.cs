/*
 * Packs a faction-founding request as protocol 8800: the founder's roleid, then the officer-title
 * vector, then the full and short names. marshal and unmarshal walk the fields in that same order,
 * which is the wire layout, so reordering either side alone breaks decoding. Clone gives the copy
 * its own clones of the vector and of both Octets instead of sharing them.
 */
using LANRAREL.Common;
using LANRAREL.Rpcdata;

namespace LANRAREL
{
    /// <summary>
    /// Request: found a faction under a name and a short name, with the officer titles the founder named
    /// (none when left empty).
    /// </summary>
    public class FactionCreate : LANRAREL.IO.Protocol
    {
        public const int PROTOCOL_TYPE = 8800;
        public long roleid;
        public RpcDataVector<GFactionOfficerTitle> faction_officer_title_vec;
        public Octets factionname;
        public Octets factionsimplename;
        public FactionCreate() : base(8800)
        {
            roleid = 0;
            // Created here because unmarshal fills this existing vector in place instead of
            // assigning a new one, so it must never be null.
            faction_officer_title_vec = new RpcDataVector<GFactionOfficerTitle>();
            factionname = new Octets();
            factionsimplename = new Octets();
        }

        public override object Clone()
        {
            return new FactionCreate {
                roleid = (long)roleid, faction_officer_title_vec = (RpcDataVector<GFactionOfficerTitle>)faction_officer_title_vec.Clone(), factionname = (Octets)factionname.Clone(), factionsimplename = (Octets)factionsimplename.Clone()
            };
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(roleid);
            os.marshal(faction_officer_title_vec);
            os.marshal(factionname);
            os.marshal(factionsimplename);

            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            roleid = os.unmarshal_long();
            os.unmarshal(faction_officer_title_vec);
            // Unlike the vector, the names are replaced with newly read Octets objects.
            factionname = os.unmarshal_Octets();
            factionsimplename = os.unmarshal_Octets();

            return os;
        }
    }
}
