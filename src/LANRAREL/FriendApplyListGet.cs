/*
 * Asks for a role's friend applications by its id; the body is only roleid, 8 big-endian bytes, so
 * a frame is 4 bytes of type, 4 of length and 8 of body, 16 in all.
 */
using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Request: the roles that asked to be the role's friends, with their info.
    /// </summary>
    public class FriendApplyListGet : LANRAREL.IO.Protocol
    {
        public const int PROTOCOL_TYPE = 8966;
        public long roleid;
        /// <summary>
        /// It derives from Protocol rather than Command, and passes its own PROTOCOL_TYPE as the
        /// frame type.
        /// </summary>
        public FriendApplyListGet() : base(8966)
        {
            roleid = 0;
        }

        public override object Clone()
        {
            return new FriendApplyListGet {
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
