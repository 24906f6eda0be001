// Stand-in for the game server's social part: the friend lists, kept by role name (a role's friends; its
// fans, the roles that have it among their friends but are not among its own; its blacklist), the friends told when a
// role logs in or out, the card info of a player, the rename (for a rename card) and the former names, and the photo server, which keeps each uploaded photo
// as <folder>/<server>_<role>.jpg, the file the game then fetches.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;
using LANRAREL;
using LANRAREL.Common;
using LANRAREL.Rpcdata;

namespace GameServer
{
    public partial class Server
    {
        private HttpListener photos;

        private void AddFriendAnswers()
        {
            Answer<FriendListGet>(FriendListGet.PROTOCOL_TYPE, (session, request) =>
                session.Send(new FriendListGet_Re { roleid = request.roleid, friends = Briefs(FriendsOf(request.roleid)) }));
            Answer<FriendApplyListGet>(FriendApplyListGet.PROTOCOL_TYPE, (session, request) =>
                session.Send(new FriendApplyListGet_Re { roleid = request.roleid, applicants = Briefs(FansOf(request.roleid)) }));
            Answer<BlackListGet>(BlackListGet.PROTOCOL_TYPE, (session, request) =>
                session.Send(new BlackListGet_Re { roleid = request.roleid, roles = Briefs(BlacklistOf(request.roleid)) }));
            Answer<GetPlayerShowInfo>(GetPlayerShowInfo.COMMAND_TYPE, OnGetPlayerShowInfo);
            Answer<ModifyName>(ModifyName.COMMAND_TYPE, OnModifyName);
            Answer<GetFormerName>(GetFormerName.COMMAND_TYPE, OnGetFormerName);
        }

        private IEnumerable<long> FriendsOf(long roleId)
        {
            return Related(State.Friends, roleId, false);
        }

        private IEnumerable<long> BlacklistOf(long roleId)
        {
            return Related(State.Blacklist, roleId, false);
        }

        /// <summary>The roles that made the role their friend but are not among its own.</summary>
        private IEnumerable<long> FansOf(long roleId)
        {
            List<long> friends = new List<long>(FriendsOf(roleId));
            return Related(State.Friends, roleId, true).Where(id => !friends.Contains(id));
        }

        /// <summary>The roles the role names in the pairs (or, reversed, that name it).</summary>
        private IEnumerable<long> Related(List<KeyValuePair<string, string>> pairs, long roleId, bool reversed)
        {
            Role role;
            if (!State.Roles.TryGetValue(roleId, out role))
            {
                yield break;
            }
            foreach (KeyValuePair<string, string> pair in pairs)
            {
                Role other = (reversed ? pair.Value : pair.Key) == role.Name ? State.FindRole(reversed ? pair.Key : pair.Value) : null;
                if (other != null)
                {
                    yield return other.Id;
                }
            }
        }

        private RpcDataVector<FriendBriefInfo> Briefs(IEnumerable<long> roleIds)
        {
            RpcDataVector<FriendBriefInfo> briefs = new RpcDataVector<FriendBriefInfo>();
            foreach (long id in roleIds)
            {
                Role role;
                if (State.Roles.TryGetValue(id, out role))
                {
                    briefs.Add(new FriendBriefInfo { roleid = id, name = new Octets(role.Name), gender = (byte)role.Gender, online = (byte)(SessionsOf(r => r == role).Count > 0 ? 1 : 0) });
                }
            }
            return briefs;
        }

        /// <summary>Tells the role's friends that are online that it logged in or out.</summary>
        private void TellFriends(Role role, bool online)
        {
            List<long> friends = Related(State.Friends, role.Id, true).ToList();
            SendToRoles(r => friends.Contains(r.Id), new FriendOnlineNotify { roleid = role.Id, online = (byte)(online ? 1 : 0) });
        }

        private void OnGetPlayerShowInfo(Session session, GetPlayerShowInfo request)
        {
            Role role;
            GetPlayerShowInfo_Re answer = new GetPlayerShowInfo_Re { roleid = request.roleid };
            if (State.Roles.TryGetValue(request.roleid, out role))
            {
                answer.name = new Octets(role.Name);
                answer.gender = (byte)role.Gender;
            }
            else
            {
                answer.retcode = Failed;
            }
            session.Send(answer);
        }

        /// <summary>Renames the role to a name no role has, for one of its rename cards; the old name becomes a
        /// former name.</summary>
        private void OnModifyName(Session session, ModifyName request)
        {
            string name = request.name.getString();
            Role role = session.Role;
            int card = RenameCard();
            int cardPos = role == null ? -1 : role.Items.Where(held => held.Value.Id == card).Select(held => held.Key).DefaultIfEmpty(-1).First();
            int retcode = role == null ? Failed : cardPos < 0 ? MissingItems : name.Length == 0 ? EmptyName : State.FindRole(name) != null ? NameTaken : 0;
            if (retcode == 0)
            {
                Take(session, cardPos, 1);
                role.FormerNames.Add(role.Name);
                Rename(State.Friends, role.Name, name);
                Rename(State.Blacklist, role.Name, name);
                role.Name = name;
            }
            session.Send(new ModifyName_Re { retcode = retcode, name = new Octets(role == null ? string.Empty : role.Name) });
        }

        /// <summary>The rename card: the item that the shipped PersonalInfoString config names.</summary>
        private int RenameCard()
        {
            foreach (JsonElement config in JsonDocument.Parse(File.ReadAllText(Path.Combine(DataFolder, "metadata", "configs", "all.json"))).RootElement.EnumerateArray())
            {
                if (config.GetProperty("type").GetString() == "PersonalInfoString")
                {
                    return config.GetProperty("modifyNameCardItemId").GetInt32();
                }
            }
            return 0;
        }

        private static void Rename(List<KeyValuePair<string, string>> pairs, string from, string to)
        {
            for (int i = 0; i < pairs.Count; i++)
            {
                pairs[i] = new KeyValuePair<string, string>(pairs[i].Key == from ? to : pairs[i].Key, pairs[i].Value == from ? to : pairs[i].Value);
            }
        }

        private void OnGetFormerName(Session session, GetFormerName request)
        {
            Role role;
            GetFormerName_Re answer = new GetFormerName_Re { roleid = request.roleid };
            if (State.Roles.TryGetValue(request.roleid, out role))
            {
                answer.names = role.FormerNames.ConvertAll(n => new Octets(n));
            }
            else
            {
                answer.retcode = Failed;
            }
            session.Send(answer);
        }

        /// <summary>
        /// Starts the photo server on the port: a multipart POST whose gameinfo field reads
        /// "server=&lt;id&gt;&amp;roleid=&lt;id&gt;" has its image kept in the folder.
        /// </summary>
        public void StartPhotos(int port, string folder)
        {
            photos = new HttpListener();
            photos.Prefixes.Add("http://127.0.0.1:" + port + "/");
            photos.Start();
            Thread thread = new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        KeepPhoto(photos.GetContext(), folder);
                    }
                }
                catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException)
                {
                    // StopPhotos closed the listener.
                }
            });
            thread.IsBackground = true;
            thread.Start();
        }

        public void StopPhotos()
        {
            if (photos != null)
            {
                photos.Close();
            }
        }

        private static void KeepPhoto(HttpListenerContext context, string folder)
        {
            MemoryStream body = new MemoryStream();
            context.Request.InputStream.CopyTo(body);
            string boundary = "--" + context.Request.ContentType.Split(new[] { "boundary=" }, StringSplitOptions.None)[1].Trim('"');
            Dictionary<string, byte[]> fields = MultipartFields(body.ToArray(), boundary);
            byte[] gameinfo, image;
            bool ok = fields.TryGetValue("gameinfo", out gameinfo) && fields.TryGetValue("image", out image);
            if (ok)
            {
                Dictionary<string, string> info = new Dictionary<string, string>();
                foreach (string pair in Encoding.UTF8.GetString(gameinfo).Split('&'))
                {
                    string[] kv = pair.Split('=');
                    info[kv[0]] = kv.Length > 1 ? kv[1] : string.Empty;
                }
                Directory.CreateDirectory(folder);
                File.WriteAllBytes(Path.Combine(folder, info["server"] + "_" + info["roleid"] + ".jpg"), fields["image"]);
            }
            context.Response.StatusCode = ok ? 200 : 400;
            context.Response.Close();
        }

        /// <summary>The parts of a multipart/form-data body by their field name.</summary>
        private static Dictionary<string, byte[]> MultipartFields(byte[] body, string boundary)
        {
            Dictionary<string, byte[]> fields = new Dictionary<string, byte[]>();
            string text = Encoding.Latin1.GetString(body);
            string[] parts = text.Split(new[] { boundary }, StringSplitOptions.None);
            foreach (string part in parts)
            {
                int headersEnd = part.IndexOf("\r\n\r\n", StringComparison.Ordinal);
                int name = part.IndexOf("name=", StringComparison.Ordinal);
                if (headersEnd < 0 || name < 0 || name > headersEnd)
                {
                    continue;
                }
                string fieldName = part.Substring(name + 5).Split(';', '\r')[0].Trim('"');
                string content = part.Substring(headersEnd + 4);
                fields[fieldName] = Encoding.Latin1.GetBytes(content.EndsWith("\r\n") ? content.Substring(0, content.Length - 2) : content);
            }
            return fields;
        }
    }
}
