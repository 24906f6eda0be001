// Stand-in for the game server: the console entry point. Usage: GameServer <port> [--items <id>x<count>,...]
// (--items: the items every new role starts with, by template id).
using System;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            Server server = new Server();
            for (int i = 1; i + 1 < args.Length; i += 2)
            {
                if (args[i] != "--items") continue;
                foreach (string item in args[i + 1].Split(','))
                {
                    string[] idCount = item.Split('x');
                    server.State.StartItems.Add(new Item { Id = int.Parse(idCount[0]), Count = int.Parse(idCount[1]) });
                }
            }
            server.Start(int.Parse(args[0]));
            Console.WriteLine("Game server stand-in listening on 127.0.0.1:" + server.Port);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
