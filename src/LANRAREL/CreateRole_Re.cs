/*
 * Protocol 94 whose body is retcode, role id, gender and a PlayerBriefInfo, written and read in
 * that order; the constructor makes roleinfo so unmarshal can fill it in place.
 */
using LANRAREL.Common;
using LANRAREL.Rpcdata;

namespace LANRAREL
{
    /// <summary>
    /// Answer to CreateRole: retcode 0 and the new role, or the system message that tells why the
    /// name was refused.
    /// </summary>
    public class CreateRole_Re : LANRAREL.IO.Protocol
    {
        public const int PROTOCOL_TYPE = 94;
        public int retcode;
        public long roleid;
        public sbyte gender;
        public PlayerBriefInfo roleinfo;
        public CreateRole_Re() : base(94)
        {
            // Fields stay zero and roleinfo empty until unmarshal fills them or the sender sets
            // them.
            retcode = 0;
            roleid = 0;
            gender = 0;
            roleinfo = new PlayerBriefInfo();
        }

        public override object Clone()
        {
            // roleinfo is cloned, so the copy keeps its own brief info.
            return new CreateRole_Re {
                retcode = (int)retcode, roleid = (long)roleid, gender = (sbyte)gender, roleinfo = (PlayerBriefInfo)roleinfo.Clone()
            };
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(retcode);
            os.marshal(roleid);
            os.marshal(gender);
            os.marshal(roleinfo);

            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            retcode = os.unmarshal_int();
            roleid = os.unmarshal_long();
            gender = os.unmarshal_sbyte();
            os.unmarshal(roleinfo);

            return os;
        }
    }
}
