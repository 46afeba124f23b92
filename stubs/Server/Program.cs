// Start of the game server stand-in (not the real server): serves GameServer on 127.0.0.1.
using System;
using System.IO;
using System.Threading;

namespace Server
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = 8080;
            if (args.Length > 0 && !int.TryParse(args[0], out port))
            {
                Console.Error.WriteLine("usage: Server [PORT]");
                return 1;
            }
            string dataFile = Path.Combine(AppContext.BaseDirectory, "data.json");
            GameServer server = new GameServer(port, dataFile);
            server.Start();
            Console.WriteLine("server listening on http://127.0.0.1:" + port + "/ajax/server.interface.php");
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
