/*
 * Protocol 8964 carrying the asking role's id as a long, written and read at the same position;
 * BlackListGet_Re, the answer, carries a role id and the list.
 */
using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Request: the roles on the role's blacklist.
    /// </summary>
    public class BlackListGet : LANRAREL.IO.Protocol
    {
        public const int PROTOCOL_TYPE = 8964;
        public long roleid;
        public BlackListGet() : base(8964)
        {
            roleid = 0;
        }

        public override object Clone()
        {
            return new BlackListGet {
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
