/*
 * Serializes protocol 8808, used both to invite a role and, through flag, to answer an invitation.
 * The payload is the sender's roleid, the invitee's id, the invitee's name and the flag.
 */
using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Request: invite a role into the sender's faction, or (by flag) answer an invitation.
    /// </summary>
    public class FactionInvite : LANRAREL.IO.Protocol
    {
        public const int PROTOCOL_TYPE = 8808;
        public long roleid;
        public long invitee;
        public Octets inviteename;
        public sbyte flag;
        public FactionInvite() : base(8808)
        {
            roleid = 0;
            invitee = 0;
            // Starts as an empty Octets so the field is never null before unmarshal replaces it,
            // and Clone can call Clone on it.
            inviteename = new Octets();
            flag = 0;
        }

        public override object Clone()
        {
            return new FactionInvite {
                roleid = (long)roleid, invitee = (long)invitee, inviteename = (Octets)inviteename.Clone(), flag = (sbyte)flag
            };
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(roleid);
            os.marshal(invitee);
            os.marshal(inviteename);
            // The flag goes last, after the name, so unmarshal must read the name before it can
            // reach the flag.
            os.marshal(flag);

            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            roleid = os.unmarshal_long();
            invitee = os.unmarshal_long();
            inviteename = os.unmarshal_Octets();
            flag = os.unmarshal_sbyte();

            return os;
        }
    }
}
