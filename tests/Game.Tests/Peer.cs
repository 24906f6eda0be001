using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;
using GameServer;
using LANRAREL;
using LANRAREL.Common;
using LANRAREL.IO;
using UnityEngine;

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

        /// <summary>The last message of that type received, waiting up to ten seconds (twenty of frames) for one that
        /// matches; null when none came.</summary>
        public T Last<T>(Func<T, bool> match = null) where T : Protocol
        {
            for (int i = 0; i < 200; i++)
            {
                lock (received)
                {
                    T found = (T)received.FindLast(p => p is T && (match == null || match((T)p)));
                    if (found != null) return found;
                }
                Engine.Step(0.1f);
                Thread.Sleep(50);
            }
            return null;
        }

        /// <summary>The messages of that type received so far, in order.</summary>
        public List<T> All<T>() where T : Protocol
        {
            lock (received) return received.FindAll(p => p is T).ConvertAll(p => (T)p);
        }

        public int Count<T>() where T : Protocol
        {
            return All<T>().Count;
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
}
