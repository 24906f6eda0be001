/*
 * Sends the login request as protocol 3 with two byte-string fields, name then password. Both
 * fields start as empty Octets, so marshal works even if neither is set. unmarshal replaces both
 * with new Octets, read in the same order marshal wrote them.
 */
using LANRAREL.Common;

namespace LANRAREL
{
    /// <summary>
    /// Request: log in to the server with the account's user name and password.
    /// </summary>
    public class UserLogin : LANRAREL.IO.Protocol
    {
        public const int PROTOCOL_TYPE = 3;
        public Octets name;
        public Octets password;
        public UserLogin() : base(3)
        {
            name = new Octets();
            password = new Octets();
        }

        public override object Clone()
        {
            return new UserLogin {
                name = (Octets)name.Clone(), password = (Octets)password.Clone()
            };
        }

        public override OctetsStream marshal(OctetsStream os)
        {
            os.marshal(name);
            os.marshal(password);

            return os;
        }

        public override OctetsStream unmarshal(OctetsStream os)
        {
            name = os.unmarshal_Octets();
            password = os.unmarshal_Octets();

            return os;
        }
    }
}
