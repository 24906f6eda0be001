/*
 * Protocol 8814 whose body is roleid and candidate as longs, then title as a signed byte;
 * unmarshal reads them in the same order.
 */
using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Request: give a member an officer title.
    /// </summary>
    public class FactionAppoint : LANRAREL.IO.Protocol
    {
        public const int PROTOCOL_TYPE = 8814;
        public long roleid;
        public long candidate;
        /// <summary>
        /// One signed byte on the wire, so a title runs from -128 to 127.
        /// </summary>
        public sbyte title;
        public FactionAppoint() : base(8814)
        {
            roleid = 0;
            candidate = 0;
            title = 0;
        }

        public override object Clone()
        {
            return new FactionAppoint {
                roleid = (long)roleid, candidate = (long)candidate, title = (sbyte)title
            };
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(roleid);
            os.marshal(candidate);
            os.marshal(title);

            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            roleid = os.unmarshal_long();
            candidate = os.unmarshal_long();
            // Read last because marshal writes the byte after both longs.
            title = os.unmarshal_sbyte();

            return os;
        }
    }
}
