// Stand-in for the game server: one process on 127.0.0.1 that is both the account server and the
// game server. It keeps accounts and users in memory and answers the game's messages.
using System;
using System.Text;

namespace Server
{
    public static class Program
    {
        // dotnet run --project stubs/Server [-- <port>] [--user <new-user.json>]
        public static int Main(string[] args)
        {
            Console.OutputEncoding = Encoding.UTF8;
            int port = 6666;
            string userFile = null;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--user" && i + 1 < args.Length)
                {
                    userFile = args[++i];
                }
                else
                {
                    port = int.Parse(args[i]);
                }
            }
            var server = new GameServer(port, userFile);
            server.Start();
            Console.WriteLine("server stand-in listening on 127.0.0.1:" + server.port);
            server.Wait();
            return 0;
        }
    }
}
