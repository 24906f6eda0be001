/*
 * Carries the login response as protocol 4. Its PROTOCOL_TYPE constant lets Protocol's startup
 * scan hold an instance as the prototype, and Create clones that prototype for each received frame
 * before unmarshal fills it.
 */
using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Response: 0, the account's role (0 while it has none), the server's clock in seconds and the
    /// role's gender and brief info; or the error code of a refused login.
    /// </summary>
    public class UserLogin_Re : LANRAREL.IO.Protocol
    {
        /// <summary>
        /// Must equal the base(4) argument: the scan keys the prototype by this constant, while
        /// getProtocolType reports the constructor's value.
        /// </summary>
        public const int PROTOCOL_TYPE = 4;
        public int retcode;
        public long roleid;
        public long servertime;
        public sbyte gender;
        public LANRAREL.Rpcdata.PlayerBriefInfo roleinfo;
        public UserLogin_Re() : base(4)
        {
            retcode = 0;
            roleid = 0;
            servertime = 0;
            gender = 0;
            roleinfo = new LANRAREL.Rpcdata.PlayerBriefInfo();
        }

        public override object Clone()
        {
            // Copies roleinfo instead of sharing it, so filling a clone in unmarshal never writes
            // into the prototype's brief info.
            return new UserLogin_Re {
                retcode = (int)retcode, roleid = (long)roleid, servertime = (long)servertime, gender = (sbyte)gender,
                roleinfo = (LANRAREL.Rpcdata.PlayerBriefInfo)roleinfo.Clone()
            };
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            // Fields go out in the order unmarshal reads them; changing one order without the
            // other misreads every later field.
            os.marshal(retcode);
            os.marshal(roleid);
            os.marshal(servertime);
            os.marshal(gender);
            os.marshal(roleinfo);

            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            retcode = os.unmarshal_int();
            roleid = os.unmarshal_long();
            servertime = os.unmarshal_long();
            gender = os.unmarshal_sbyte();
            // Fills the existing roleinfo in place, so it must not be null; the constructor and
            // Clone both set it.
            os.unmarshal(roleinfo);

            return os;
        }
    }
}
