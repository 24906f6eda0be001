/*
 * Tests the room service at two levels. RoomServerTests starts a Server and talks to it through
 * Peer clients, each made with a role id and a name. The peers send requests, read the latest
 * reply of a type with Last, optionally the latest one matching a predicate, and tally replies
 * with Count. WaitHallJobTests runs the full game against the same server: another player joins as
 * a Peer while the test clicks through the hall and the waiting room. It then checks both what the
 * game shows and what that peer receives.
 */
using System;
using System.Collections.Generic;
using App.Avatars;
using GameServer;
using LANRAREL;
using LANRAREL.Common;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The server stand-in's rooms, played by raw clients.</summary>
    public class RoomServerTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so every test gets a fresh server with no
        /// rooms.
        /// </summary>
        private readonly Server server = new Server();
        /// <summary>
        /// Every joined peer is tracked so Dispose can close its connection before the server
        /// stops.
        /// </summary>
        private readonly List<Peer> peers = new List<Peer>();

        public RoomServerTests()
        {
            server.Start(0);
        }

        public void Dispose()
        {
            foreach (Peer peer in peers) peer.Dispose();
            server.Stop();
        }

        private Peer Join(long roleId, string name)
        {
            Peer peer = new Peer(server, roleId, name);
            peers.Add(peer);
            return peer;
        }

        [Fact]
        public void ARoomRefusesAWrongPasswordAFullRoomAndAnUnknownOneAndRandomEnterSkipsLockedRooms()
        {
            Peer owner = Join(1, "Ann");
            owner.Send(new RoomCreate { roompassword = new Octets("pw") });
            // The room id comes from the create reply; room + 1 below is an id the server has not
            // made.
            int room = owner.Last<RoomCreate_Re>().roomid;

            Peer guest = Join(2, "Bob");
            guest.Send(new RoomEnter { roomid = room, password = new Octets("nope") });
            Assert.Equal(Server.WrongRoomPassword, guest.Last<RoomEnter_Re>().retcode);
            guest.Send(new RoomEnter { roomid = room + 1, password = new Octets("pw") });
            // An unknown id gets NoSuchRoom, and a random enter finds nothing because the only
            // room has a password.
            Assert.NotNull(guest.Last<RoomEnter_Re>(r => r.retcode == Server.NoSuchRoom));
            guest.Send(new RoomRandomEnter());
            Assert.Equal(Server.NoSuchRoom, guest.Last<RoomRandomEnter_Re>().retcode);

            // Ids 2 to 6 enter, the guest first, which with the owner makes six members; the
            // seventh player is refused with RoomFull.
            for (int i = 2; i <= 6; i++)
            {
                Peer dancer = i == 2 ? guest : Join(i, "D" + i);
                dancer.Send(new RoomEnter { roomid = room, password = new Octets("pw") });
                Assert.NotNull(dancer.Last<RoomEnter_Re>(r => r.retcode == 0));
            }
            Peer seventh = Join(7, "Eve");
            seventh.Send(new RoomEnter { roomid = room, password = new Octets("pw") });
            Assert.Equal(Server.RoomFull, seventh.Last<RoomEnter_Re>().retcode);
            Assert.Equal(6, owner.Last<RoomNotify>(n => n.members.Count == 6).members.Count);
        }

        [Fact]
        public void EveryMemberHearsReadyAndTeamsTheOwnerCannotGetReadyAndTheNextMemberHoldsARoomItsOwnerLeft()
        {
            Peer owner = Join(1, "Ann");
            owner.Send(new RoomCreate());
            int room = owner.Last<RoomCreate_Re>().roomid;
            Peer guest = Join(2, "Bob");
            guest.Send(new RoomRandomEnter());
            Assert.Equal(room, guest.Last<RoomRandomEnter_Re>().roomid);

            // The ready request (oper 2) fails for the owner but is accepted for the guest, whose
            // Ready becomes 1.
            owner.Send(new RoomOperate { oper = 2 });
            Assert.Equal(Server.Failed, owner.Last<RoomOperate_Re>().retcode);
            guest.Send(new RoomOperate { oper = 2 });
            // Oper 14 picks the team given in argument1: team 2 is accepted and broadcast to the
            // owner, while team 4 is refused with Failed.
            guest.Send(new RoomOperate { oper = 14, argument1 = 2 });
            guest.Send(new RoomOperate { oper = 14, argument1 = 4 });
            Assert.NotNull(owner.Last<RoomOperate_Re>(o => o.roleid == 2 && o.oper == 14 && o.argument1 == 2));
            Assert.NotNull(guest.Last<RoomOperate_Re>(o => o.retcode == Server.Failed && o.argument1 == 4));
            Assert.Equal(new object[] { (sbyte)1, (sbyte)2 }, new object[] { guest.Role.Ready, guest.Role.Team });
            // The owner got three replies: its own refused ready, then the guest's ready and team
            // 2; the refused team 4 went only to the guest.
            Assert.Equal(3, owner.Count<RoomOperate_Re>());

            owner.Send(new RoomLeave());
            Assert.Equal(0, owner.Last<RoomLeave_Re>().retcode);
            RoomNotify left = guest.Last<RoomNotify>(n => n.members.Count == 1);
            // When the owner leaves, the remaining member becomes Owner and its ready flag goes
            // back to 0.
            Assert.Equal(new object[] { 2L, Server.Owner, (sbyte)0 }, new object[] { left.members[0].roleid, left.members[0].role, left.members[0].ready });
            guest.Send(new RoomLeave());
            // Reading the leave reply makes sure the leave has been handled before the rooms are
            // checked.
            guest.Last<RoomLeave_Re>();
            // With its last member gone the room is removed; State is read under its lock because
            // the server updates it as requests arrive.
            lock (server.State) Assert.Empty(server.State.Rooms);
        }

        [Fact]
        public void MovesGoToTheRoomsOtherMembersActionsToAllOfThemAndAClosedConnectionLeavesItsRoom()
        {
            Peer owner = Join(1, "Ann");
            owner.Send(new RoomCreate());
            int room = owner.Last<RoomCreate_Re>().roomid;
            Peer guest = Join(2, "Bob");
            guest.Send(new RoomEnter { roomid = room, password = new Octets("") });
            Peer outsider = Join(3, "Cid");
            // Waiting for the guest's room notice makes sure the enter is done before any move is
            // sent.
            guest.Last<RoomNotify>();

            owner.Send(new PlayerMove { info = new LANRAREL.Rpcdata.PlayerMoveInfo { move_mode = 1, x = 3f, z = 4f, use_time = 9000 } });
            owner.Send(new RoomAction { actionid = 5, targetroleid = 2 });
            guest.Send(new PlayerStopMove { info = new LANRAREL.Rpcdata.PlayerStopMoveInfo { move_mode = 3, x = 1f } });
            // The outsider is in no room, so its move reaches nobody and its action gets Failed.
            outsider.Send(new PlayerMove());
            outsider.Send(new RoomAction { actionid = 5 });

            PlayerMoveNotify move = guest.Last<PlayerMoveNotify>();
            // The owner's move reaches the guest with the owner's id and its x, z and use_time.
            Assert.Equal(new object[] { 1L, 3f, 4f, 9000 }, new object[] { move.info.roleid, move.info.x, move.info.z, move.info.use_time });
            Assert.Equal(new object[] { 1L, 5, 2L }, new object[] { guest.Last<RoomAction_Re>().roleid, guest.Last<RoomAction_Re>().actionid, guest.Last<RoomAction_Re>().targetroleid });
            Assert.Equal(2L, owner.Last<PlayerStopMoveNotify>().info.roleid);
            Assert.Equal(Server.Failed, outsider.Last<RoomAction_Re>().retcode);
            // No one hears their own move or stop, and the owner hears its own room action once.
            Assert.Equal(new[] { 0, 0, 1 }, new[] { owner.Count<PlayerMoveNotify>(), guest.Count<PlayerStopMoveNotify>(), owner.Count<RoomAction_Re>() });
            Assert.Equal(0, outsider.Count<PlayerMoveNotify>() + outsider.Count<RoomNotify>());

            // Closing the guest's connection makes the server drop it from the room as if it had
            // left.
            guest.Dispose();
            Assert.NotNull(owner.Last<RoomNotify>(n => n.members.Count == 1));
        }
    }

    /// <summary>The hall's rooms and the waiting room, from the game's start, with another player as a raw
    /// client.</summary>
    public class WaitHallJobTests : GameTest
    {
        /// <summary>
        /// Scene path prefixes for the hall dialog and the waiting room root.
        /// </summary>
        private const string Hall = "UIWaitHallRoot/dialog_hall/";
        private const string Room = "UIWaitingRoomRoot/";
        private Peer bob;

        /// <summary>
        /// This client's role id, which the peer's notices use to refer to it.
        /// </summary>
        private static long Me
        {
            get { return LocalPlayer.GetInstance().GetRoleId(); }
        }

        /// <summary>
        /// The extra peer exists only in tests that make one, hence the null check.
        /// </summary>
        public override void Dispose()
        {
            if (bob != null) bob.Dispose();
            base.Dispose();
        }

        /// <summary>Bob, a girl, makes a room of that type with that password.</summary>
        private int BobsRoom(string password, Zone type = Zone.North)
        {
            // A test may start the server before calling this, so it is started here only when
            // none is running.
            if (server == null) StartServer(29000);
            // Role id 900 is how later checks find this player in the roster and in the player
            // manager.
            bob = new Peer(server, 900, "Bob");
            bob.Send(new RoomCreate { roompassword = new Octets(password), roomtype = (int)type });
            return bob.Last<RoomCreate_Re>().roomid;
        }

        private static void ChooseTheRoom()
        {
            // The row is a clone of the list item, shown once the server's list arrives.
            Until(() => Shown(Hall + "List_rooms/item_room(Clone)"));
            Click(Hall + "List_rooms/item_room(Clone)");
        }

        [Fact]
        public void TheHallListsTheServersRoomsAndARoomsInfoNamesItsMembers()
        {
            StartServer(29000);
            EnterHall("ann");
            Frames(3);
            // The hall starts empty; the room made afterwards appears only after a refresh.
            Assert.False(Shown(Hall + "List_rooms/item_room(Clone)"));
            int room = BobsRoom("pw");
            Click(Hall + "Button_refresh");
            ChooseTheRoom();
            // The row shows the id, members out of six, and "Password" for a locked room.
            Assert.Equal(new[] { room.ToString(), "1/6", "Password" }, new[] { Text(Hall + "List_rooms/item_room(Clone)/Label_id"), Text(Hall + "List_rooms/item_room(Clone)/Label_players"), Text(Hall + "List_rooms/item_room(Clone)/Label_password") });

            Click(Hall + "Button_info");
            Until(() => Shown("UIWaitHallRoot/dialog_roomInfo/Button_role1") && Text("UIWaitHallRoot/dialog_roomInfo/Button_role1/Label") == "Bob");
            Assert.Equal(room.ToString(), Text("UIWaitHallRoot/dialog_roomInfo/Label_id"));
            // The single member fills only the first slot.
            Assert.False(Shown("UIWaitHallRoot/dialog_roomInfo/Button_role2"));
            Click("UIWaitHallRoot/dialog_roomInfo/Button_role1");
            // Clicking the member opens the player menu showing that member's name.
            Until(() => Shown("UIPlayerMenuRoot/dialog_playermenu") && Text("UIPlayerMenuRoot/dialog_playermenu/Label_name") == "Bob");
        }

        [Fact]
        public void AWrongPasswordIsRefusedWithTheServersErrorAndTheRightOneEntersTheRoomBeforeItsOwner()
        {
            BobsRoom("pw");
            EnterHall("ann");
            ChooseTheRoom();
            Type(Hall + "Input_password", "nope");
            Click(Hall + "Button_enter");
            // The server's refusal is shown to the player as a message box.
            Until(() => MessageShown("The room's password is wrong."));

            Type(Hall + "Input_password", "pw");
            Click(Hall + "Button_enter");
            Until(() => Shown(Room + "dialog_start/ctrlgroup_startGuest/Button_ready"));
            Assert.False(Shown("UIWaitHallRoot/dialog_hall"));
            // The client joins as the second member, after the room's owner.
            Assert.NotNull(bob.Last<RoomNotify>(n => n.members.Count == 2 && n.members[1].roleid == Me));
            // The roster holds the peer's name and role value 3 as the server reported them.
            Assert.Equal(new object[] { "Bob", (sbyte)3 }, new object[] { RoleRoster.Instance().GetPlayer(900).Name, RoleRoster.Instance().GetPlayer(900).Role });
        }

        [Fact]
        public void InAMeetingRoomTheGuestGetsReadyTakesATeamThatTheOwnerHearsAndBackReturnsToTheHall()
        {
            BobsRoom("", Zone.East);
            EnterHall("ann");
            // A random enter lands in the peer's room because it has no password.
            Click(Hall + "Button_random");
            Until(() => Shown(Room + "dialog_start/ctrlgroup_startGuest/Button_ready"));

            Click(Room + "dialog_start/ctrlgroup_startGuest/Button_ready");
            // Getting ready swaps the ready button for the cancel button.
            Until(() => Shown(Room + "dialog_start/ctrlgroup_startGuest/Button_cancel") && !Shown(Room + "dialog_start/ctrlgroup_startGuest/Button_ready"));
            Click(Room + "dialog_start/ctrlgroup_startGuest/Button_chooseTeamGuest");
            Assert.True(Shown(Room + "dialog_chooseTeam"));
            Click(Room + "dialog_chooseTeam/Button_team2");
            // The peer hears the team choice and the ready request under this client's role id.
            Assert.NotNull(bob.Last<RoomOperate_Re>(o => o.roleid == Me && o.oper == 14 && o.argument1 == 2));
            Assert.NotNull(bob.Last<RoomOperate_Re>(o => o.roleid == Me && o.oper == 2));
            // Both the session and the roster end up recording the team.
            Until(() => GameSession.Instance().GetTeam() == Layer.Overlay && RoleRoster.Instance().GetPlayer(Me).Team == 2);

            Click(Room + "dialog_back/Button_back");
            Until(() => Shown("UIWaitHallRoot/dialog_hall") && !Shown(Room + "dialog_start"));
            // Going back leaves the room on the server too, so the peer's last notice has one
            // member.
            Assert.NotNull(bob.Last<RoomNotify>(n => n.members.Count == 1));
        }

        [Fact]
        public void CreateMakesARoomThatItsOwnerHoldsAndStartsAndAnotherPlayerJoinsIt()
        {
            StartServer(29000);
            List<RoomOperate> operations = new List<RoomOperate>();
            // RequestReceived is raised as the server handles requests, so the list is locked on
            // both the writing and the reading side.
            server.RequestReceived += p => { if (p is RoomOperate) lock (operations) operations.Add((RoomOperate)p); };
            EnterHall("ann");
            Click(Hall + "Button_create");
            Until(() => Shown(Room + "dialog_start/ctrlgroup_startHost/Button_start"));

            bob = new Peer(server, 900, "Bob");
            bob.Send(new RoomRandomEnter());
            // The client's room is the only one, so the random enter lands in it.
            Assert.Equal(0, bob.Last<RoomRandomEnter_Re>().retcode);
            // The joining peer appears both as an ElsePlayer and in the roster.
            Until(() => PlayerManager.GetInstance().GetPlayer(900) is ElsePlayer && RoleRoster.Instance().GetPlayer(900) != null);

            Click(Room + "dialog_start/ctrlgroup_startHost/Button_start");
            // Pressing start must send oper 4 to the server.
            Until(() => { lock (operations) return operations.Exists(o => o.oper == 4); });
        }

        [Fact]
        public void TwoPlayersInARoomSeeEachOtherComeWalkActAndLeaveAndTheLocalPlayerWalksByJoystickAndClickAndSelectsTheOther()
        {
            BobsRoom("");
            EnterHall("ann");
            Click(Hall + "Button_random");
            // Entering spawns the local avatar, and the peer hears a stop notice carrying this
            // client's role id.
            Until(() => LocalPlayer.GetInstance().GetAvatar() != null && LocalPlayer.GetInstance().GetAvatar().activeInHierarchy);
            Assert.NotNull(bob.Last<PlayerStopMoveNotify>(n => n.info.roleid == Me));
            ElsePlayer other = (ElsePlayer)PlayerManager.GetInstance().GetPlayer(900);
            Until(() => other.GetAvatar() != null && other.GetAvatar().activeInHierarchy);

            GameObject me = LocalPlayer.GetInstance().GetAvatar();
            Vector3 start = me.transform.position;
            GameObject stick = Find(Room + "dialog_joystick/subdialog_joyStick/Button_joyStick");
            // The joystick's screen centre, found through the camera that renders its layer.
            Vector3 centre = NGUITools.FindCameraForLayer(stick.layer).WorldToScreenPoint(stick.transform.position);
            // A touch 60 pixels above the centre, held for 10 frames and then ended, moves the
            // avatar and sends a stop that the peer receives at the final position.
            Input.touches = new[] { new Touch(1, new Vector2(centre.x, centre.y + 60f), TouchPhase.Began) };
            Frames(10);
            Input.touches = new[] { new Touch(1, new Vector2(centre.x, centre.y + 60f), TouchPhase.Ended) };
            Frames(1);
            Input.touches = null;
            Assert.True(Vector3.Distance(start, me.transform.position) > 1f);
            Assert.NotNull(bob.Last<PlayerStopMoveNotify>(n => n.info.roleid == Me && Vector3.Distance(new Vector3(n.info.x, n.info.y, n.info.z), me.transform.position) < 0.01f));

            start = me.transform.position;
            // A click at 70% across and 30% up the screen moves the avatar as well.
            Input.mousePosition = new Vector3(Screen.width * 0.7f, Screen.height * 0.3f, 0f);
            Input.Press(KeyCode.Mouse0);
            Input.Release(KeyCode.Mouse0);
            Frames(10);
            Assert.True(Vector3.Distance(start, me.transform.position) > 0.5f);

            // Clicking the other avatar's screen position selects that player.
            Input.mousePosition = MBCameraWaiting.Instance.camera.WorldToScreenPoint(other.GetAvatar().transform.position);
            Input.Press(KeyCode.Mouse0);
            Input.Release(KeyCode.Mouse0);
            Frames(2);
            Assert.Same(other, LocalPlayer.GetInstance().GetSelectedPlayer());
            // The selection's art is downloaded and shown on him.
            Until(() => other.GetAvatar().transform.Find("PlayerSelected(Clone)") != null);

            bob.Send(new PlayerMove { info = new LANRAREL.Rpcdata.PlayerMoveInfo { move_mode = 1, x = 5f, z = 5f } });
            // Walking is gradual, so the test waits until the avatar is within 0.6 of the target.
            Until(() => Vector3.Distance(other.GetAvatar().transform.position, new Vector3(5f, 0f, 5f)) < 0.6f);

            bob.Send(new RoomAction { actionid = 8201 });
            // A plain action plays and then ends; one with actiontype 3 and a target plays against
            // the local player.
            Until(() => other.IsActing() && other.GetAction().GetActionId() == 8201);
            Until(() => !other.IsActing());
            bob.Send(new RoomAction { actiontype = 3, actionid = 8203, targetroleid = Me });
            Until(() => other.IsActing() && other.GetAction().GetActionId() == 8203 && other.GetAction().GetTarget() == LocalPlayer.GetInstance());

            bob.Send(new RoomLeave());
            // Leaving removes the player from the manager, its avatar from the scene and its
            // roster entry.
            Until(() => PlayerManager.GetInstance().GetPlayer(900) == null && other.GetAvatar() == null && RoleRoster.Instance().GetPlayer(900) == null);
        }
    }
}
