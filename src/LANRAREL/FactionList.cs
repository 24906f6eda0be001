/*
 * Requests one page of the faction list as protocol 8804 with the asking roleid, the page,
 * pagecount and server_id, which marshal and unmarshal always handle in that order.
 */
using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Request: one page of the factions, of a server when server_id is set.
    /// </summary>
    public class FactionList : LANRAREL.IO.Protocol
    {
        public const int PROTOCOL_TYPE = 8804;
        public long roleid;
        public int page;
        public int pagecount;
        public int server_id;
        public FactionList() : base(8804)
        {
            roleid = 0;
            page = 0;
            pagecount = 0;
            server_id = 0;
        }

        public override object Clone()
        {
            return new FactionList {
                roleid = (long)roleid, page = (int)page, pagecount = (int)pagecount, server_id = (int)server_id
            };
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(roleid);
            // page, pagecount and server_id are three ints in a row. A swap between marshal and
            // unmarshal would decode silently, with the values in the wrong fields.
            os.marshal(page);
            os.marshal(pagecount);
            os.marshal(server_id);

            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            roleid = os.unmarshal_long();
            page = os.unmarshal_int();
            pagecount = os.unmarshal_int();
            server_id = os.unmarshal_int();

            return os;
        }
    }
}
