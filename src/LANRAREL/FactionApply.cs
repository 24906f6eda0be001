/*
 * Protocol 8806 whose body is roleid, flag, factionid and target_roleid, written and read in that
 * order; flag is a signed byte and the other three are longs.
 */
using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Request: apply to join a faction, or (by flag) answer an application of target_roleid.
    /// </summary>
    public class FactionApply : LANRAREL.IO.Protocol
    {
        public const int PROTOCOL_TYPE = 8806;
        public long roleid;
        public sbyte flag;
        public long factionid;
        public long target_roleid;
        public FactionApply() : base(8806)
        {
            roleid = 0;
            flag = 0;
            factionid = 0;
            target_roleid = 0;
        }

        public override object Clone()
        {
            // All four fields are value types, so the copy is independent of this request.
            return new FactionApply {
                roleid = (long)roleid, flag = (sbyte)flag, factionid = (long)factionid, target_roleid = (long)target_roleid
            };
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(roleid);
            os.marshal(flag);
            os.marshal(factionid);
            os.marshal(target_roleid);

            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            // Must stay in marshal's order: factionid and target_roleid are both longs, so
            // swapping them would still read but exchange the two ids.
            roleid = os.unmarshal_long();
            flag = os.unmarshal_sbyte();
            factionid = os.unmarshal_long();
            target_roleid = os.unmarshal_long();

            return os;
        }
    }
}
