// Stand-in for the game server: the console entry point.
// Usage: GameServer <port> [<photo folder>] [--items <id>x<count>,...] [--friend <role> <friend>]... [--black <role> <shunned>]...
// --items: the items every new role starts with, by template id. The photo server listens on <port> + 80 and
// keeps the photos in the folder (default: the repo's assets/photo, the player's data folder's photos). No
// message of the game makes a friend or blacklists a role: --friend and --black give those lists, by role name.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            Server server = new Server();
            string photos = Path.Combine(server.DataFolder, "photo");
            for (int i = 1; i < args.Length; i++)
            {
                if (args[i] == "--friend" || args[i] == "--black")
                {
                    (args[i] == "--friend" ? server.State.Friends : server.State.Blacklist).Add(new KeyValuePair<string, string>(args[i + 1], args[i + 2]));
                    i += 2;
                }
                else if (args[i] == "--items")
                {
                    foreach (string item in args[++i].Split(','))
                    {
                        string[] idCount = item.Split('x');
                        server.State.StartItems.Add(new Item { Id = int.Parse(idCount[0]), Count = int.Parse(idCount[1]) });
                    }
                }
                else photos = args[i];
            }
            server.Start(int.Parse(args[0]));
            server.StartPhotos(server.Port + 80, photos);
            Console.WriteLine("Game server stand-in listening on 127.0.0.1:" + server.Port);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
