/*
 * Runs one TCP connection at a time. Connect starts a background thread that connects, reads
 * bytes, decodes them into messages and queues them; the main thread drains that queue with
 * Dispatch and writes with Send. The queue is also the lock for the client field. Every result the
 * thread reports is first checked against client, so a thread left from an earlier Connect, or one
 * stopped by Close, cannot change the flags or queue stale messages. Both flags are volatile
 * because the thread writes them and the main thread polls them.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;
using App;
using App.Avatars;
using LANRAREL.Common;

namespace LANRAREL.IO
{
    /// <summary>
    /// The connection to the game server: a socket whose receive thread decodes frames and queues
    /// the messages, handed to MessageDispatcher on the main thread by Dispatch.
    /// </summary>
    public static class ActiveIO
    {
        /// <summary>
        /// Set only by the current client's thread when its connect throws; the next Connect clears
        /// it.
        /// </summary>
        public static volatile bool ConnectError;
        /// <summary>
        /// True from a successful connect until the read loop ends or Close runs; Send drops
        /// messages while it is false.
        /// </summary>
        public static volatile bool ConnectSuccess;

        private static TcpClient client;
        private static readonly Queue<Protocol> received = new Queue<Protocol>();

        /// <summary>
        /// Starts connecting; ConnectSuccess or ConnectError tells how it went.
        /// </summary>
        public static void Connect(string host, int port)
        {
            // Closing first leaves at most one current client, so the old thread's later results
            // fail the c == client test.
            Close();
            ConnectError = false;
            TcpClient c = new TcpClient();
            c.NoDelay = true;
            // Swapping the client and clearing the queue under one lock drops any messages from
            // the old connection that Dispatch has not yet taken.
            lock (received)
            {
                client = c;
                received.Clear();
            }
            // The blocking connect runs on this thread, so Connect returns at once; as a
            // background thread it does not keep the process alive.
            Thread thread = new Thread(() => Receive(c, host, port));
            thread.IsBackground = true;
            thread.Name = "ActiveIO";
            thread.Start();
        }

        public static void Close()
        {
            TcpClient c;
            // client is detached under the lock, so the receive thread's checks see the change;
            // the socket itself is closed outside the lock.
            lock (received)
            {
                c = client;
                client = null;
            }
            ConnectSuccess = false;
            if (c != null)
            {
                c.Close();
            }
        }

        /// <summary>
        /// Writes p as a frame. Without a connection the message is dropped.
        /// </summary>
        public static void Send(Protocol p)
        {
            // client is read without the lock; these checks only stop a send before a connection
            // exists or after it has ended.
            TcpClient c = client;
            if (c == null || !ConnectSuccess)
            {
                Logger.Warning("Not connected: message {0} dropped", p.type);
                return;
            }
            byte[] frame = new OctetsStream().marshal(p).getBytes();
            // Write runs and blocks on the caller's thread, and an exception from a closed socket
            // is not caught here.
            c.GetStream().Write(frame, 0, frame.Length);
        }

        /// <summary>
        /// Main thread, once a frame: hands every message received since the last call to
        /// MessageDispatcher, in arrival order.
        /// </summary>
        public static void Dispatch()
        {
            Protocol[] messages;
            // Copying and clearing under the lock, then dispatching outside it, keeps the receive
            // thread from waiting on handlers; messages that arrive during dispatch wait for the
            // next call.
            lock (received)
            {
                messages = received.ToArray();
                received.Clear();
            }
            foreach (Protocol p in messages)
            {
                if (p is Command)
                {
                    MessageDispatcher.SendCommand((Command)p);
                }
                else
                {
                    MessageDispatcher.SendProtocol(p);
                }
            }
        }

        private static void Receive(TcpClient c, string host, int port)
        {
            try
            {
                // A failure is flagged only if c is still the current client.
                c.Connect(host, port);
            }
            catch (Exception e)
            {
                Logger.Warning("Connect to {0}:{1} failed: {2}", host, port, e.Message);
                lock (received)
                {
                    if (c == client)
                    {
                        ConnectError = true;
                    }
                }
                return;
            }
            lock (received)
            {
                if (c == client)
                {
                    ConnectSuccess = true;
                }
            }
            OctetsStream incoming = new OctetsStream();
            byte[] chunk = new byte[8192];
            try
            {
                NetworkStream stream = c.GetStream();
                // Read returns 0 when the peer closes, which ends the loop normally.
                for (int n; (n = stream.Read(chunk, 0, chunk.Length)) > 0; )
                {
                    incoming.append(chunk, 0, n);
                    // Draining every complete frame lets one read yield several messages; bytes of
                    // a partial frame stay in incoming until later reads complete it.
                    while (incoming.hasFrame())
                    {
                        Protocol p = incoming.unmarshal_Protocol();
                        lock (received)
                        {
                            // A null result is skipped, and messages decoded after Close or a new
                            // Connect are discarded.
                            if (p != null && c == client)
                            {
                                received.Enqueue(p);
                            }
                        }
                    }
                    incoming.compact();
                }
            }
            catch (Exception e)
            {
                Logger.Warning("Connection closed: {0}", e.Message);
            }
            // A normal end and an error both clear ConnectSuccess, but only for the current
            // client, so a newer connection's flag is left alone.
            lock (received)
            {
                if (c == client)
                {
                    ConnectSuccess = false;
                }
            }
        }
    }
}
