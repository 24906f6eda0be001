/*
 * Notifies a role that a friend came online or went offline, as protocol 8968 holding the roleid
 * long and then the online byte.
 */
using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Notice: a friend of the role logged in (online 1) or out (online 0).
    /// </summary>
    public class FriendOnlineNotify : LANRAREL.IO.Protocol
    {
        public const int PROTOCOL_TYPE = 8968;
        public long roleid;
        /// <summary>
        /// An unsigned byte on both sides: marshal writes it as a byte and unmarshal reads it with
        /// unmarshal_byte, so changing its type means changing both.
        /// </summary>
        public byte online;
        public FriendOnlineNotify() : base(8968)
        {
            roleid = 0;
            online = (byte)0;
        }

        public override object Clone()
        {
            return new FriendOnlineNotify {
                roleid = (long)roleid, online = (byte)online
            };
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(roleid);
            os.marshal(online);

            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            roleid = os.unmarshal_long();
            online = os.unmarshal_byte();

            return os;
        }
    }
}
