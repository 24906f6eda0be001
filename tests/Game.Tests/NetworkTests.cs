/*
 * Drives the client's connection, command sending and message dispatch against a server running in
 * the same process. The constructor gives each test a fresh server and connection, and Dispose
 * takes both away. The dispatcher's handlers are cleared on both sides of a test, so none carries
 * over to the next one. Replies reach handlers only when the test thread calls ActiveIO.Dispatch,
 * which is why the reply test calls it inside its wait.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using App;
using App.Avatars;
using GameServer;
using LANRAREL;
using LANRAREL.Common;
using LANRAREL.IO;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The client's network layer against the game server stand-in, over loopback.</summary>
    public class NetworkTests : SceneTest, IDisposable
    {
        private readonly Server server = new Server();

        public NetworkTests()
        {
            // Cleared before anything is registered, so handlers left by an earlier test cannot
            // receive this test's replies.
            MessageDispatcher.ClearAll();
            // The client connects to whatever port server.Port reports after Start(0), so no fixed
            // port is assumed.
            server.Start(0);
            ActiveIO.Connect("127.0.0.1", server.Port);
            // Connecting finishes in the background; waiting for either flag lets a refused
            // connection fail the assertion below instead of timing out.
            Until(() => ActiveIO.ConnectSuccess || ActiveIO.ConnectError);
            Assert.True(ActiveIO.ConnectSuccess);
        }

        void IDisposable.Dispose()
        {
            // The client is closed before the server stops, and the dispatcher is cleared last so
            // no handler outlives the test.
            ActiveIO.Close();
            server.Stop();
            MessageDispatcher.ClearAll();
            base.Dispose();
        }

        private static void Until(Func<bool> condition)
        {
            // SpinUntil returns false once 5000 ms pass without the condition holding, and that
            // fails the test with the timed-out message.
            Assert.True(SpinWait.SpinUntil(condition, 5000), "timed out");
        }

        [Fact]
        public void ARequestReachesTheServerWithItsValues()
        {
            List<Protocol> received = new List<Protocol>();
            // The list is locked both here and in the wait below, because the server's event adds
            // to it while the test thread polls its count.
            server.RequestReceived += p => { lock (received) received.Add(p); };

            // The count is above int.MaxValue, so the assertion shows that an unsigned field keeps
            // its full value across the connection.
            CommandSender.Send(new ItemSend { receiver_name = new Octets("Lan"), item_pos = 4, count = 3000000000u, content = new Octets("gift") });

            Until(() => { lock (received) return received.Count == 1; });
            ItemSend got = Assert.IsType<ItemSend>(received[0]);
            Assert.Equal(new object[] { "Lan", 4, 3000000000u, "gift" },
                new object[] { got.receiver_name.ToString(), got.item_pos, got.count, got.content.ToString() });
        }

        [Fact]
        public void AReplyReachesTheHandlersOnTheMainThreadByPriority()
        {
            // Role 7 gets an item at position 2; the SelectRole below picks that role, so selling
            // position 2 refers to this item.
            server.State.AddRole(7, "Mei").Items[2] = new Item { Id = 1004, Count = 3, CurrencyType = 1 };
            int mainThread = Thread.CurrentThread.ManagedThreadId;
            List<string> calls = new List<string>();
            ItemSell_Re reply = null;
            // Handlers are registered out of priority order. The expected calls show that
            // LargeLimit runs before MediumLimit, and that Medium's true return ends dispatch, so
            // the SmallLimit handler is never called.
            MessageDispatcher.AddCommandHandler("Low", ItemSell_Re.COMMAND_TYPE, MessageDispatcher.SmallLimit, c => { calls.Add("low"); return false; });
            MessageDispatcher.AddCommandHandler("High", ItemSell_Re.COMMAND_TYPE, MessageDispatcher.LargeLimit, c =>
            {
                // A different string is recorded off the test thread, so the calls assertion also
                // checks which thread ran the handler.
                calls.Add(Thread.CurrentThread.ManagedThreadId == mainThread ? "high" : "high off the main thread");
                return false;
            });
            MessageDispatcher.AddCommandHandler("Medium", ItemSell_Re.COMMAND_TYPE, MessageDispatcher.MediumLimit, c =>
            {
                calls.Add("medium");
                reply = (ItemSell_Re)c;
                return true;
            });

            SelectRole select = (SelectRole)Protocol.Create(SelectRole.PROTOCOL_TYPE);
            select.roleid = 7;
            CommandSender.Send(select);
            CommandSender.Send(new ItemSell { pos = 2 });

            // Dispatch runs the queued reply on the calling thread, which is the test thread
            // recorded as mainThread.
            Until(() => { ActiveIO.Dispatch(); return reply != null; });
            Assert.Equal(new[] { "high", "medium" }, calls);
            Assert.Equal(new object[] { 0, 1004, (sbyte)1, 30 }, new object[] { reply.retcode, reply.id, reply.currency_type, reply.currency });
        }

        [Fact]
        public void ATextEventFromTheNativeSideReachesItsHandler()
        {
            GameObject go = new GameObject("Native");
            go.AddComponent<SystemMessageReciever>();
            string[] args = null;
            MessageDispatcher.AddTextHandler("Photo", SystemMessageReciever.MSG_TAKEPHOTO, MessageDispatcher.SmallLimit, a => { args = a; return true; });

            go.SendMessage("SystemMessageHandler", "101:/tmp/p.png\u0001ok");

            Assert.Equal(new[] { "/tmp/p.png", "ok" }, args);
        }
    }
}
