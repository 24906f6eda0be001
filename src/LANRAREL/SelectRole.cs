/*
 * Builds the protocol-70 request that picks a role and a line. roleid goes out as a long, then
 * lineid as an int, and unmarshal reads them back in that order. Clone copies both values.
 */
using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Request: play as this role on this line.
    /// </summary>
    public class SelectRole : LANRAREL.IO.Protocol
    {
        public const int PROTOCOL_TYPE = 70;
        public long roleid;
        public int lineid;
        /// <summary>
        /// The base is given the literal 70, which must stay equal to PROTOCOL_TYPE.
        /// </summary>
        public SelectRole() : base(70)
        {
            roleid = 0;
            lineid = 0;
        }

        public override object Clone()
        {
            return new SelectRole {
                roleid = (long)roleid, lineid = (int)lineid
            };
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(roleid);
            os.marshal(lineid);

            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            roleid = os.unmarshal_long();
            lineid = os.unmarshal_int();

            return os;
        }
    }
}
