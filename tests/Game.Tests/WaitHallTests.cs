using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;
using App.Avatars;
using GameServer;
using LANRAREL;
using LANRAREL.Common;
using LANRAREL.IO;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>Another player on the server stand-in: a raw client made of the game's own LANRAREL classes,
    /// playing a role put in the server's state.</summary>
    public sealed class Peer : IDisposable
    {
        private readonly TcpClient client = new TcpClient();
        private readonly List<Protocol> received = new List<Protocol>();
        public readonly Role Role;

        public Peer(Server server, long roleId, string name, sbyte gender = 1)
        {
            lock (server.State)
            {
                Role = server.State.AddRole(roleId, name);
                Role.Gender = gender;
            }
            client.Connect("127.0.0.1", server.Port);
            Thread reader = new Thread(Read) { IsBackground = true };
            reader.Start();
            Send(new SelectRole { roleid = roleId });
        }

        public void Send(Protocol p)
        {
            byte[] frame = new OctetsStream().marshal(p).getBytes();
            client.GetStream().Write(frame, 0, frame.Length);
        }

        /// <summary>The last message of that type received, waiting up to five seconds of frames for one that
        /// matches; null when none came.</summary>
        public T Last<T>(Func<T, bool> match = null) where T : Protocol
        {
            for (int i = 0; i < 50; i++)
            {
                lock (received)
                {
                    T found = (T)received.FindLast(p => p is T && (match == null || match((T)p)));
                    if (found != null) return found;
                }
                Engine.Step(0.1f);
                Thread.Sleep(10);
            }
            return null;
        }

        public int Count<T>() where T : Protocol
        {
            lock (received) return received.FindAll(p => p is T).Count;
        }

        private void Read()
        {
            OctetsStream incoming = new OctetsStream();
            byte[] chunk = new byte[8192];
            try
            {
                for (int n; (n = client.GetStream().Read(chunk, 0, chunk.Length)) > 0; )
                {
                    incoming.append(chunk, 0, n);
                    while (incoming.hasFrame())
                    {
                        Protocol p = incoming.unmarshal_Protocol();
                        if (p != null) lock (received) received.Add(p);
                    }
                    incoming.compact();
                }
            }
            catch (Exception e) when (e is System.IO.IOException || e is ObjectDisposedException)
            {
            }
        }

        public void Dispose()
        {
            client.Close();
        }
    }

    /// <summary>The server stand-in's rooms, played by raw clients.</summary>
    public class RoomServerTests : IDisposable
    {
        private readonly Server server = new Server();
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
            int room = owner.Last<RoomCreate_Re>().roomid;

            Peer guest = Join(2, "Bob");
            guest.Send(new RoomEnter { roomid = room, password = new Octets("nope") });
            Assert.Equal(Server.WrongRoomPassword, guest.Last<RoomEnter_Re>().retcode);
            guest.Send(new RoomEnter { roomid = room + 1, password = new Octets("pw") });
            Assert.NotNull(guest.Last<RoomEnter_Re>(r => r.retcode == Server.NoSuchRoom));
            guest.Send(new RoomRandomEnter());
            Assert.Equal(Server.NoSuchRoom, guest.Last<RoomRandomEnter_Re>().retcode);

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

            owner.Send(new RoomOperate { oper = 2 });
            Assert.Equal(Server.Failed, owner.Last<RoomOperate_Re>().retcode);
            guest.Send(new RoomOperate { oper = 2 });
            guest.Send(new RoomOperate { oper = 14, argument1 = 2 });
            guest.Send(new RoomOperate { oper = 14, argument1 = 4 });
            Assert.NotNull(owner.Last<RoomOperate_Re>(o => o.roleid == 2 && o.oper == 14 && o.argument1 == 2));
            Assert.NotNull(guest.Last<RoomOperate_Re>(o => o.retcode == Server.Failed && o.argument1 == 4));
            Assert.Equal(new object[] { (sbyte)1, (sbyte)2 }, new object[] { guest.Role.Ready, guest.Role.Team });
            Assert.Equal(3, owner.Count<RoomOperate_Re>());

            owner.Send(new RoomLeave());
            Assert.Equal(0, owner.Last<RoomLeave_Re>().retcode);
            RoomNotify left = guest.Last<RoomNotify>(n => n.members.Count == 1);
            Assert.Equal(new object[] { 2L, Server.Owner, (sbyte)0 }, new object[] { left.members[0].roleid, left.members[0].role, left.members[0].ready });
            guest.Send(new RoomLeave());
            guest.Last<RoomLeave_Re>();
            lock (server.State) Assert.Empty(server.State.Rooms);
        }

        [Fact]
        public void MovesAndActionsGoToTheRoomsOtherMembersOnlyAndAClosedConnectionLeavesItsRoom()
        {
            Peer owner = Join(1, "Ann");
            owner.Send(new RoomCreate());
            int room = owner.Last<RoomCreate_Re>().roomid;
            Peer guest = Join(2, "Bob");
            guest.Send(new RoomEnter { roomid = room, password = new Octets("") });
            Peer outsider = Join(3, "Cid");
            guest.Last<RoomNotify>();

            owner.Send(new PlayerMove { info = new LANRAREL.Rpcdata.PlayerMoveInfo { move_mode = 1, x = 3f, z = 4f, use_time = 9000 } });
            owner.Send(new RoomAction { actionid = 5, targetroleid = 2 });
            guest.Send(new PlayerStopMove { info = new LANRAREL.Rpcdata.PlayerStopMoveInfo { move_mode = 3, x = 1f } });
            outsider.Send(new PlayerMove());
            outsider.Send(new RoomAction { actionid = 5 });

            PlayerMoveNotify move = guest.Last<PlayerMoveNotify>();
            Assert.Equal(new object[] { 1L, 3f, 4f, 9000 }, new object[] { move.info.roleid, move.info.x, move.info.z, move.info.use_time });
            Assert.Equal(new object[] { 1L, 5, 2L }, new object[] { guest.Last<RoomAction_Re>().roleid, guest.Last<RoomAction_Re>().actionid, guest.Last<RoomAction_Re>().targetroleid });
            Assert.Equal(2L, owner.Last<PlayerStopMoveNotify>().info.roleid);
            Assert.Equal(Server.Failed, outsider.Last<RoomAction_Re>().retcode);
            Assert.Equal(new[] { 0, 0, 0 }, new[] { owner.Count<PlayerMoveNotify>(), guest.Count<PlayerStopMoveNotify>(), owner.Count<RoomAction_Re>() });
            Assert.Equal(0, outsider.Count<PlayerMoveNotify>() + outsider.Count<RoomNotify>());

            guest.Dispose();
            Assert.NotNull(owner.Last<RoomNotify>(n => n.members.Count == 1));
        }
    }
}
