// Stand-in for the game server: the wait hall's rooms. A role creates a room or enters one (its password, and
// room for one more), takes a team, gets ready and leaves, its owner chooses its music, mode and scene; every
// change goes to every member's connection as the room's notice, the members' moves to the others and their
// actions to all.
using System.Collections.Generic;
using LANRAREL;
using LANRAREL.Common;
using LANRAREL.Rpcdata;

namespace GameServer
{
    public partial class Server
    {
        /// <summary>The retcodes of a refused room request: the texts of these system messages.</summary>
        public const int NoSuchRoom = 101, WrongRoomPassword = 102, RoomFull = 103;

        /// <summary>The part of the room's owner in a member record (RoleRoster's role 3); the others play.</summary>
        public const sbyte Owner = 3, Dancer = 2;

        private void AddRoomAnswers()
        {
            Answer<GetRoomList>(GetRoomList.PROTOCOL_TYPE, OnGetRoomList);
            Answer<GetRoomBriefInfo>(GetRoomBriefInfo.PROTOCOL_TYPE, OnGetRoomBriefInfo);
            Answer<RoomCreate>(RoomCreate.COMMAND_TYPE, OnRoomCreate);
            Answer<RoomEnter>(RoomEnter.COMMAND_TYPE, OnRoomEnter);
            Answer<RoomRandomEnter>(RoomRandomEnter.COMMAND_TYPE, OnRoomRandomEnter);
            Answer<RoomLeave>(RoomLeave.COMMAND_TYPE, (session, request) => session.Send(new RoomLeave_Re { retcode = Leave(session.Role) ? 0 : Failed }));
            Answer<RoomOperate>(RoomOperate.COMMAND_TYPE, OnRoomOperate);
            Answer<PlayerMove>(PlayerMove.COMMAND_TYPE, OnPlayerMove);
            Answer<PlayerStopMove>(PlayerStopMove.COMMAND_TYPE, OnPlayerStopMove);
            Answer<RoomAction>(RoomAction.COMMAND_TYPE, OnRoomAction);
        }

        /// <summary>The open rooms of the hall, from the rangestart-th to the rangeend-th.</summary>
        private void OnGetRoomList(Session session, GetRoomList request)
        {
            GetRoomList_Re reply = new GetRoomList_Re();
            List<Room> rooms = State.Rooms.FindAll(room => room.Hall == request.hall);
            for (int i = request.rangestart; i <= request.rangeend && i < rooms.Count; i++)
            {
                Room room = rooms[i];
                RoomBriefInfo brief = new RoomBriefInfo { id = room.Id, logic_id = room.Id, status = 1, mode = room.Mode, musicid = room.MusicId, playerlimit = (byte)room.PlayerLimit, type = (byte)room.Type };
                brief.needpassword = (byte)(room.Password.Length > 0 ? 1 : 0);
                brief.malenumber = (byte)room.Members.FindAll(role => role.Gender == 0).Count;
                brief.femalenumber = (byte)(room.Members.Count - brief.malenumber);
                reply.rooms.Add(brief);
            }
            session.Send(reply);
        }

        private void OnGetRoomBriefInfo(Session session, GetRoomBriefInfo request)
        {
            GetRoomBriefInfo_Re reply = new GetRoomBriefInfo_Re();
            Room room = State.Rooms.Find(r => r.Id == request.roomid);
            foreach (Role role in room == null ? new List<Role>() : room.Members)
            {
                reply.roles.Add(new RoomRoleBriefInfo { roleid = role.Id, gender = (byte)role.Gender, name = new Octets(role.Name) });
            }
            session.Send(reply);
        }

        private void OnRoomCreate(Session session, RoomCreate request)
        {
            Role role = session.Role;
            if (role == null || role.Room != null)
            {
                session.Send(new RoomCreate_Re { retcode = Failed });
                return;
            }
            Room room = new Room { Id = State.NextRoomId++, Hall = request.hallid, Type = request.roomtype, Scene = request.roomscene, Password = request.roompassword.ToString() };
            State.Rooms.Add(room);
            Join(role, room);
            session.Send(new RoomCreate_Re { roomid = room.Id });
            Notify(room);
        }

        private void OnRoomEnter(Session session, RoomEnter request)
        {
            Room room = State.Rooms.Find(r => r.Id == request.roomid);
            int retcode = Refusal(session.Role, room);
            if (retcode == 0 && room.Password != request.password.ToString())
            {
                retcode = WrongRoomPassword;
            }
            EnterRoom(session, room, retcode, new RoomEnter_Re { retcode = retcode, roomid = request.roomid });
        }

        /// <summary>The first room of the hall that needs no password and has room for one more.</summary>
        private void OnRoomRandomEnter(Session session, RoomRandomEnter request)
        {
            Room room = State.Rooms.Find(r => r.Hall == request.hallid && r.Password.Length == 0 && r.Members.Count < r.PlayerLimit);
            int retcode = Refusal(session.Role, room);
            EnterRoom(session, room, retcode, new RoomRandomEnter_Re { retcode = retcode, roomid = room == null ? 0 : room.Id });
        }

        /// <summary>Why the role may not enter the room, or 0.</summary>
        private static int Refusal(Role role, Room room)
        {
            if (role == null || role.Room != null)
            {
                return Failed;
            }
            if (room == null)
            {
                return NoSuchRoom;
            }
            return room.Members.Count < room.PlayerLimit ? 0 : RoomFull;
        }

        private void EnterRoom(Session session, Room room, int retcode, Command reply)
        {
            if (retcode == 0)
            {
                Join(session.Role, room);
            }
            session.Send(reply);
            if (retcode == 0)
            {
                Notify(room);
            }
        }

        /// <summary>The role joins the room, not ready, in team 0, two steps along from the last member; the
        /// first one holds it.</summary>
        private static void Join(Role role, Room room)
        {
            role.Room = room;
            role.Ready = 0;
            role.Team = 0;
            role.Position = new float[] { 2f * (room.Members.Count + 1), 0f, 0f };
            if (room.Members.Count == 0)
            {
                room.Owner = role;
            }
            room.Members.Add(role);
        }

        /// <summary>The role leaves its room: the next member holds it, an empty room closes. False when it
        /// was in none.</summary>
        private bool Leave(Role role)
        {
            Room room = role == null ? null : role.Room;
            if (room == null)
            {
                return false;
            }
            room.Members.Remove(role);
            role.Room = null;
            if (room.Members.Count == 0)
            {
                State.Rooms.Remove(room);
                return true;
            }
            if (room.Owner == role)
            {
                room.Owner = room.Members[0];
                room.Owner.Ready = 0;
            }
            Notify(room);
            return true;
        }

        /// <summary>A member gets ready (oper 2), cancels it (3) or takes a team (14, the team in
        /// argument1), and every member hears it; the owner starts rather than gets ready. The start (4)
        /// and the choices (5, 6, 10) are answered apart.</summary>
        private void OnRoomOperate(Session session, RoomOperate request)
        {
            Role role = session.Role;
            Room room = role == null ? null : role.Room;
            if (request.oper == 4 && room != null && room.Owner == role)
            {
                StartDance(room);
                return;
            }
            if (request.oper == 5 || request.oper == 6 || request.oper == 10)
            {
                Choose(session, room, request);
                return;
            }
            if (request.oper != 2 && request.oper != 3 && request.oper != 14)
            {
                return;
            }
            if (room == null || (request.oper == 2 && room.Owner == role) || (request.oper == 14 && (request.argument1 < 0 || request.argument1 > 3)))
            {
                session.Send(new RoomOperate_Re { retcode = Failed, roleid = role == null ? 0 : role.Id, oper = request.oper, argument1 = request.argument1 });
                return;
            }
            if (request.oper == 14)
            {
                role.Team = (sbyte)request.argument1;
            }
            else
            {
                role.Ready = (sbyte)(request.oper == 2 ? 1 : 0);
            }
            SendToRoom(room, null, new RoomOperate_Re { roleid = role.Id, oper = request.oper, argument1 = request.argument1 });
        }

        /// <summary>The owner chooses the room's music (oper 5), mode (6) or scene (10), each in argument1, and
        /// every member is told the room as it is then; another member is refused. A song brings the mode that
        /// plays its chart, and a mode that does not play the chosen song's chart takes its own first song.</summary>
        private void Choose(Session session, Room room, RoomOperate request)
        {
            if (room == null || room.Owner != session.Role)
            {
                session.Send(new RoomOperate_Re { retcode = Failed, roleid = session.Role == null ? 0 : session.Role.Id, oper = request.oper, argument1 = request.argument1 });
                return;
            }
            if (request.oper == 5)
            {
                room.MusicId = (int)request.argument1;
                if (!Plays(room))
                {
                    room.Mode = room.MusicId == KeyLaneSong ? 1 : 0;
                }
            }
            else if (request.oper == 6)
            {
                room.Mode = (int)request.argument1;
                if (!Plays(room))
                {
                    room.MusicId = 0;
                }
            }
            else
            {
                room.Scene = (int)request.argument1;
            }
            Notify(room);
        }

        private void OnPlayerMove(Session session, PlayerMove request)
        {
            if (Moved(session.Role, request.info.x, request.info.y, request.info.z))
            {
                request.info.roleid = session.Role.Id;
                SendToRoom(session.Role.Room, session.Role, new PlayerMoveNotify { info = request.info });
            }
        }

        private void OnPlayerStopMove(Session session, PlayerStopMove request)
        {
            if (Moved(session.Role, request.info.x, request.info.y, request.info.z))
            {
                request.info.roleid = session.Role.Id;
                SendToRoom(session.Role.Room, session.Role, new PlayerStopMoveNotify { info = request.info });
            }
        }

        /// <summary>Keeps where a member of a room stands; false outside a room.</summary>
        private static bool Moved(Role role, float x, float y, float z)
        {
            if (role == null || role.Room == null)
            {
                return false;
            }
            role.Position = new float[] { x, y, z };
            return true;
        }

        /// <summary>An action is shown to every member of the room, its player too; one on a target needs the
        /// target in the room.</summary>
        private void OnRoomAction(Session session, RoomAction request)
        {
            Role role = session.Role;
            Room room = role == null ? null : role.Room;
            RoomAction_Re notice = new RoomAction_Re { roleid = role == null ? 0 : role.Id, actiontype = request.actiontype, actionid = request.actionid, targetroleid = request.targetroleid };
            if (room == null || (request.targetroleid != 0 && room.Members.Find(r => r.Id == request.targetroleid) == null))
            {
                notice.retcode = Failed;
                session.Send(notice);
                return;
            }
            SendToRoom(room, null, notice);
        }

        /// <summary>The room as it is now, to every member: its song is the one it plays (SongOf).</summary>
        private void Notify(Room room)
        {
            RoomNotify notice = new RoomNotify { roomid = room.Id, type = room.Type, scene = room.Scene, mode = room.Mode, musicid = SongOf(room) };
            foreach (Role role in room.Members)
            {
                RoomMemberInfo member = new RoomMemberInfo { roleid = role.Id, name = new Octets(role.Name), gender = (byte)role.Gender, role = role == room.Owner ? Owner : Dancer, ready = role.Ready, team = role.Team };
                member.equipment = role.BriefInfo().equipment;
                member.x = role.Position[0];
                member.y = role.Position[1];
                member.z = role.Position[2];
                notice.members.Add(member);
            }
            SendToRoom(room, null, notice);
        }

        /// <summary>Sends to the connection of every member of the room but one (null: every member).</summary>
        private void SendToRoom(Room room, Role except, Command notice)
        {
            SendToRoles(role => role.Room == room && role != except, notice);
        }
    }
}
