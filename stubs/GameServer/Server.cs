// Stand-in for the game server: listens on 127.0.0.1, decodes the client's frames with the game's
// own LANRAREL classes and answers each request from the table below, computed from the request
// and the State. Start(0) takes a free port (Port tells which), as the tests do in-process.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using LANRAREL;
using LANRAREL.Common;
using LANRAREL.IO;

namespace GameServer
{
    public partial class Server
    {
        /// <summary>The retcode of a refused request; the client tells only 0 (success) from the rest.</summary>
        public const int Failed = 1;

        public readonly State State = new State();
        public int Port;
        /// <summary>Called with every decoded request, before its answer.</summary>
        public event Action<Protocol> RequestReceived;

        private readonly Dictionary<int, Action<Session, Protocol>> answers = new Dictionary<int, Action<Session, Protocol>>();
        private readonly List<Session> sessions = new List<Session>();
        private TcpListener listener;

        public Server()
        {
            AddItemAnswers();
            AddShopAnswers();
            AddLoginAnswers();
            AddFriendAnswers();
            AddActivitiesAnswers();
            AddProgressAnswers();
            AddChatAnswers();
            AddRoomAnswers();
            AddScoreAnswers();
            AddCareerAnswers();
            Answer<SelectRole>(SelectRole.PROTOCOL_TYPE, OnSelectRole);
        }

        private void Answer<T>(int type, Action<Session, T> answer) where T : Protocol
        {
            answers[type] = (session, p) => answer(session, (T)p);
        }

        public void Start(int port)
        {
            CommandList.RegisterCommands();
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            Thread thread = new Thread(Accept);
            thread.IsBackground = true;
            thread.Start();
        }

        public void Stop()
        {
            listener.Stop();
            StopPhotos();
            lock (sessions)
            {
                foreach (Session session in sessions)
                {
                    session.Client.Close();
                }
                sessions.Clear();
            }
        }

        private void Accept()
        {
            try
            {
                while (true)
                {
                    Session session = new Session { Client = listener.AcceptTcpClient() };
                    session.Client.NoDelay = true;
                    lock (sessions)
                    {
                        sessions.Add(session);
                    }
                    Thread thread = new Thread(() => Serve(session));
                    thread.IsBackground = true;
                    thread.Start();
                }
            }
            catch (Exception e) when (e is SocketException || e is InvalidOperationException)
            {
                // Stop closed the listener, before or during the wait.
            }
        }

        /// <summary>The frame loop of one connection.</summary>
        private void Serve(Session session)
        {
            OctetsStream incoming = new OctetsStream();
            byte[] chunk = new byte[8192];
            try
            {
                NetworkStream stream = session.Client.GetStream();
                for (int n; (n = stream.Read(chunk, 0, chunk.Length)) > 0; )
                {
                    incoming.append(chunk, 0, n);
                    while (incoming.hasFrame())
                    {
                        Protocol request = incoming.unmarshal_Protocol();
                        if (request != null)
                        {
                            Handle(session, request);
                        }
                    }
                    incoming.compact();
                }
            }
            catch (Exception e) when (e is System.IO.IOException || e is ObjectDisposedException)
            {
                // The connection closed.
            }
            lock (sessions)
            {
                sessions.Remove(session);
            }
            session.Client.Close();
            lock (State)
            {
                Leave(session.Role);
                if (session.Role != null)
                {
                    TellFriends(session.Role, false);
                }
            }
        }

        private void Handle(Session session, Protocol request)
        {
            Action<Protocol> received = RequestReceived;
            if (received != null)
            {
                received(request);
            }
            Action<Session, Protocol> answer;
            if (!answers.TryGetValue(request.type, out answer))
            {
                Console.Error.WriteLine("Game server stand-in: no answer for message " + request.type + " (" + request.GetType().Name + ")");
                return;
            }
            lock (State)
            {
                Role before = session.Role;
                answer(session, request);
                if (session.Role != null && session.Role != before)
                {
                    TellFriends(session.Role, true);
                }
            }
        }

        /// <summary>The connections playing a role that the filter takes.</summary>
        private List<Session> SessionsOf(System.Predicate<Role> filter)
        {
            lock (sessions)
            {
                return sessions.FindAll(s => s.Role != null && filter(s.Role));
            }
        }

        /// <summary>Sends to the connection of every role that the filter takes.</summary>
        private void SendToRoles(System.Predicate<Role> filter, Protocol p)
        {
            foreach (Session session in SessionsOf(filter))
            {
                try
                {
                    session.Send(p);
                }
                catch (Exception e) when (e is System.IO.IOException || e is ObjectDisposedException || e is InvalidOperationException)
                {
                    // That connection is closing; its own loop takes its role out of the room.
                }
            }
        }

        /// <summary>Binds the connection to the role it plays.</summary>
        private void OnSelectRole(Session session, SelectRole request)
        {
            State.Roles.TryGetValue(request.roleid, out session.Role);
            SendRoleNotices(session);
        }

        public class Session
        {
            public TcpClient Client;
            /// <summary>The account logged in on this connection.</summary>
            public Account Account;
            /// <summary>The role this connection plays, once chosen by SelectRole.</summary>
            public Role Role;

            public void Send(Protocol p)
            {
                byte[] frame = new OctetsStream().marshal(p).getBytes();
                lock (this)
                {
                    Client.GetStream().Write(frame, 0, frame.Length);
                }
            }
        }
    }
}
