/*
 * Answers an invitation. ack, inviteid and itype go out as ints, inviter and invitee as longs,
 * then the data bytes, in the same order both ways.
 */
using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Request: answer the invitation inviteid of inviter; data carries the marshaled extra values.
    /// </summary>
    public class InvationAck : LANRAREL.IO.Protocol
    {
        public const int PROTOCOL_TYPE = 8922;
        public int ack;
        public int inviteid;
        public int itype;
        public long inviter;
        public long invitee;
        public Octets data;
        /// <summary>
        /// data starts as an empty Octets rather than null, so marshal always has an Octets to
        /// write.
        /// </summary>
        public InvationAck() : base(8922)
        {
            ack = 0;
            inviteid = 0;
            itype = 0;
            inviter = 0;
            invitee = 0;
            data = new Octets();
        }

        public override object Clone()
        {
            // The numbers are copied by value, and data goes through Octets.Clone.
            return new InvationAck {
                ack = (int)ack, inviteid = (int)inviteid, itype = (int)itype, inviter = (long)inviter, invitee = (long)invitee, data = (Octets)data.Clone()
            };
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(ack);
            os.marshal(inviteid);
            os.marshal(itype);
            os.marshal(inviter);
            os.marshal(invitee);
            os.marshal(data);

            return os;
        }

        /// <summary>
        /// data takes the result of unmarshal_Octets instead of being filled in place, as the
        /// vector fields of other messages are.
        /// </summary>
        public override OctetsStream unmarshal(OctetsStream os)
        {
            ack = os.unmarshal_int();
            inviteid = os.unmarshal_int();
            itype = os.unmarshal_int();
            inviter = os.unmarshal_long();
            invitee = os.unmarshal_long();
            data = os.unmarshal_Octets();

            return os;
        }
    }
}
