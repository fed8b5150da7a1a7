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
            for (string line; (line = Console.ReadLine()) != null;) Admin(server, line);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }

        // The admin's side, a line typed on the console: kick a user from a table (by ids), a general message, a headline.
        public static void Admin(Server server, string line)
        {
            string[] w = line.Trim().Split(' ', 2);
            string text = w.Length > 1 ? w[1].Trim() : "";
            string[] k = text.Split(' ');
            if (w[0] == "kick" && k.Length == 3 && int.TryParse(k[0], out int table) && int.TryParse(k[1], out int user) && int.TryParse(k[2], out int reason)) server.Kick(table, user, reason);
            else if (w[0] == "message" && text != "") server.GeneralMessage(text);
            else if (w[0] == "headline" && text != "") server.AddHeadline(text);
            else Console.WriteLine("usage: kick TABLE USER REASON | message TEXT | headline TEXT");
        }
    }
}
