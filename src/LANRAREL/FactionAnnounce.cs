/*
 * Protocol 8820 whose body is roleid as a long and then the announcement as Octets; unmarshal
 * replaces announce with a new Octets read from the stream rather than filling the one the
 * constructor made, and Clone clones it so the copy does not share it.
 */
using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Request: set the faction's announcement.
    /// </summary>
    public class FactionAnnounce : LANRAREL.IO.Protocol
    {
        public const int PROTOCOL_TYPE = 8820;
        public long roleid;
        public Octets announce;
        public FactionAnnounce() : base(8820)
        {
            roleid = 0;
            announce = new Octets();
        }

        public override object Clone()
        {
            return new FactionAnnounce {
                roleid = (long)roleid, announce = (Octets)announce.Clone()
            };
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(roleid);
            os.marshal(announce);

            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            roleid = os.unmarshal_long();
            announce = os.unmarshal_Octets();

            return os;
        }
    }
}
