/*
 * Protocol 8926, derived from LANRAREL.IO.Protocol, carries two long role ids: invitee first, then
 * inviter. marshal and unmarshal keep that order.
 */
using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Request: invite a role into the inviter's room.
    /// </summary>
    public class RoomInvite : LANRAREL.IO.Protocol
    {
        public const int PROTOCOL_TYPE = 8926;
        /// <summary>
        /// Comes before inviter on the wire. Both are longs, so swapping the assignments in
        /// unmarshal would not misalign the stream but would silently exchange the two roles.
        /// </summary>
        public long invitee;
        public long inviter;
        public RoomInvite() : base(8926)
        {
            invitee = 0;
            inviter = 0;
        }

        public override object Clone()
        {
            return new RoomInvite {
                invitee = (long)invitee, inviter = (long)inviter
            };
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(invitee);
            os.marshal(inviter);

            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            invitee = os.unmarshal_long();
            inviter = os.unmarshal_long();

            return os;
        }
    }
}
