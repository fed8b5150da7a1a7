// Stand-in for the game's server: a console program serving the TCP game protocol and the HTTP API on loopback.
using System;
using System.IO;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int tcp = 8888, http = 8080;
            string data = Path.Combine(AppContext.BaseDirectory, "data.json");
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--port": tcp = int.Parse(args[i + 1]); break;
                    case "--http": http = int.Parse(args[i + 1]); break;
                    case "--data": data = args[i + 1]; break;
                    default: Console.Error.WriteLine("unknown option " + args[i]); return 2;
                }
            }
            var server = new Server(data);
            server.Start(tcp, http);
            Console.WriteLine("game server: tcp 127.0.0.1:" + server.TcpPort + ", http http://127.0.0.1:" + server.HttpPort + "/api/, geo http://127.0.0.1:" + server.HttpPort + "/geo");
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
