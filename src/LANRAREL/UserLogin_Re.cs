using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Response: 0, the account's role (0 while it has none) and the server's clock in seconds; or the
    /// error code of a refused login.
    /// </summary>
    public class UserLogin_Re : LANRAREL.IO.Protocol
    {
        public const int PROTOCOL_TYPE = 4;
        public int retcode;
        public long roleid;
        public long servertime;
        public UserLogin_Re() : base(4)
        {
            retcode = 0;
            roleid = 0;
            servertime = 0;
        }

        public override object Clone()
        {
            return new UserLogin_Re {
                retcode = (int)retcode, roleid = (long)roleid, servertime = (long)servertime
            };
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(retcode);
            os.marshal(roleid);
            os.marshal(servertime);

            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            retcode = os.unmarshal_int();
            roleid = os.unmarshal_long();
            servertime = os.unmarshal_long();

            return os;
        }
    }
}
