/*
 * Asks for a role's friends as protocol 8960. The request is just the roleid, written and read as
 * one long, and FriendListGet_Re carries the answer.
 */
using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Request: the role's friends.
    /// </summary>
    public class FriendListGet : LANRAREL.IO.Protocol
    {
        public const int PROTOCOL_TYPE = 8960;
        public long roleid;
        /// <summary>
        /// base receives the same 8960 as PROTOCOL_TYPE, so keep them equal.
        /// </summary>
        public FriendListGet() : base(8960)
        {
            roleid = 0;
        }

        public override object Clone()
        {
            return new FriendListGet {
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
