// Stand-in for the game server: the console entry point. Usage: GameServer <port> [<photo folder>]
// The photo server listens on <port> + 80 and keeps the photos in the folder (default: the repo's
// assets/photo, the player's data folder's photos).
using System;
using System.IO;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            Server server = new Server();
            server.Start(int.Parse(args[0]));
            server.StartPhotos(server.Port + 80, args.Length > 1 ? args[1] : Path.Combine(FindAssets(), "photo"));
            Console.WriteLine("Game server stand-in listening on 127.0.0.1:" + server.Port);
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>The repo's assets/ folder, found from the working folder upward.</summary>
        static string FindAssets()
        {
            for (DirectoryInfo dir = new DirectoryInfo(Directory.GetCurrentDirectory()); dir != null; dir = dir.Parent)
                if (Directory.Exists(Path.Combine(dir.FullName, "assets"))) return Path.Combine(dir.FullName, "assets");
            return "assets";
        }
    }
}
