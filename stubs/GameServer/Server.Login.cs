// Stand-in for the game server's login: accounts are made on the first login of a name, a known name
// needs its password, and the answer carries the account's role (0 while it has none).
using System;
using LANRAREL;

namespace GameServer
{
    public partial class Server
    {
        /// <summary>The retcode of a login with the wrong password: the text of system message 3.</summary>
        public const int WrongPassword = 3;

        private void AddLoginAnswers()
        {
            Answer<UserLogin>(UserLogin.PROTOCOL_TYPE, OnUserLogin);
        }

        private void OnUserLogin(Session session, UserLogin request)
        {
            string name = request.name.ToString();
            string password = request.password.ToString();
            UserLogin_Re answer = new UserLogin_Re { servertime = DateTimeOffset.UtcNow.ToUnixTimeSeconds() };
            Account account = State.FindAccount(name);
            if (account == null)
            {
                account = State.AddAccount(name, password);
            }
            if (account.Password != password)
            {
                answer.retcode = WrongPassword;
            }
            else
            {
                answer.roleid = account.RoleId;
                State.Roles.TryGetValue(account.RoleId, out session.Role);
            }
            session.Send(answer);
        }
    }
}
