// Stand-in for the game server's login and role creation: accounts are made on the first login of a name, a
// known name needs its password, and the answer carries the account's role (0 while it has none); an account
// logged in creates its role once, with a name that no role has.
using System;
using System.Collections.Generic;
using LANRAREL;
using LANRAREL.Common;

namespace GameServer
{
    public partial class Server
    {
        /// <summary>The retcode of a login with the wrong password: the text of system message 3.</summary>
        public const int WrongPassword = 3;
        /// <summary>The retcodes of a refused role name: system messages 4 (empty) and 5 (taken).</summary>
        public const int EmptyName = 4;
        public const int NameTaken = 5;

        private static readonly string[][] FirstNames = { new[] { "Kai", "Leo", "Jun", "Tom" }, new[] { "Mei", "Lin", "Ana", "Yui" } };
        private static readonly string[] LastNames = { "Star", "Moon", "River", "Sky" };
        private readonly Random random = new Random();

        private void AddLoginAnswers()
        {
            Answer<UserLogin>(UserLogin.PROTOCOL_TYPE, OnUserLogin);
            Answer<RandomRoleName>(RandomRoleName.PROTOCOL_TYPE, OnRandomRoleName);
            Answer<CreateRole>(CreateRole.PROTOCOL_TYPE, OnCreateRole);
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
                session.Account = account;
                answer.roleid = account.RoleId;
                if (State.Roles.TryGetValue(account.RoleId, out session.Role))
                {
                    answer.gender = session.Role.Gender;
                    answer.roleinfo = session.Role.BriefInfo();
                }
            }
            session.Send(answer);
            SendRoleNotices(session);
        }

        /// <summary>A first and a last name for the gender (1: female) that no role has, numbered once all are taken.</summary>
        private void OnRandomRoleName(Session session, RandomRoleName request)
        {
            string[] firsts = FirstNames[request.gender == 1 ? 1 : 0];
            List<string> free = new List<string>();
            foreach (string first in firsts)
            {
                foreach (string last in LastNames)
                {
                    if (State.FindRole(first + " " + last) == null)
                    {
                        free.Add(first + " " + last);
                    }
                }
            }
            string name = free.Count > 0 ? free[random.Next(free.Count)] : firsts[0] + " " + LastNames[0] + State.Roles.Count;
            session.Send(new RandomRoleName_Re { rolename = new Octets(name) });
        }

        /// <summary>Makes the logged-in account's role, wearing the pieces sent, and binds the connection to it.</summary>
        private void OnCreateRole(Session session, CreateRole request)
        {
            string name = request.rolename.ToString().Trim();
            CreateRole_Re answer = new CreateRole_Re();
            if (session.Account == null || session.Account.RoleId != 0)
            {
                answer.retcode = Failed;
            }
            else if (name.Length == 0)
            {
                answer.retcode = EmptyName;
            }
            else if (State.FindRole(name) != null)
            {
                answer.retcode = NameTaken;
            }
            else
            {
                Role role = State.AddRole(State.Roles.Count + 1, name);
                role.Gender = request.gender;
                foreach (LANRAREL.Rpcdata.GInventory piece in request.equipment)
                {
                    role.Equipment.Add(piece.id);
                }
                session.Account.RoleId = role.Id;
                session.Role = role;
                answer.roleid = role.Id;
                answer.gender = role.Gender;
                answer.roleinfo = role.BriefInfo();
            }
            session.Send(answer);
            SendRoleNotices(session);
        }
    }
}
