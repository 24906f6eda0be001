/*
 * Posts an invitation; the wire order is itype, invitee, inviter, then data, which differs from
 * InvationAck, where inviter comes before invitee.
 */
using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Request: invite a role; itype tells the kind of invitation, data its marshaled extra values.
    /// </summary>
    public class InvationPost : LANRAREL.IO.Protocol
    {
        public const int PROTOCOL_TYPE = 8920;
        public int itype;
        public long invitee;
        public long inviter;
        public Octets data;
        public InvationPost() : base(8920)
        {
            itype = 0;
            invitee = 0;
            inviter = 0;
            data = new Octets();
        }

        public override object Clone()
        {
            return new InvationPost {
                itype = (int)itype, invitee = (long)invitee, inviter = (long)inviter, data = (Octets)data.Clone()
            };
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(itype);
            // invitee and inviter are both longs, so this order and unmarshal's must stay in step,
            // or the two roles swap without any error.
            os.marshal(invitee);
            os.marshal(inviter);
            os.marshal(data);

            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            itype = os.unmarshal_int();
            invitee = os.unmarshal_long();
            inviter = os.unmarshal_long();
            data = os.unmarshal_Octets();

            return os;
        }
    }
}
