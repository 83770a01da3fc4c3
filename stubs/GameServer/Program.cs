// Stand-in for the game server: listens on 127.0.0.1 (port 40000, the one AppConfig lists, or
// --port N; --clock-offset MS shifts its clock) and serves the client's protocol from state it
// keeps. Typed commands on stdin: disconnect [reason] (sends Gt_Clt_Disconnect to every client,
// then drops them), give <actorId> <itemId> <count>, sessions, quit.
using System;
using NORSANIX;

namespace GameServer
{
    static class Program
    {
        static int Main(string[] args)
        {
            int i = Array.IndexOf(args, "--port");
            int port = i >= 0 && i + 1 < args.Length ? int.Parse(args[i + 1]) : Server.DefaultPort;
            var server = new Server(port);
            i = Array.IndexOf(args, "--clock-offset");
            if (i >= 0 && i + 1 < args.Length) server.ClockOffsetMS = long.Parse(args[i + 1]);
            server.Start();
            Console.WriteLine($"game server on 127.0.0.1:{server.Port}");
            for (string line; (line = Console.ReadLine()) != null;)
            {
                var p = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
                switch (p.Length == 0 ? "" : p[0])
                {
                    case "": break;
                    case "disconnect":
                        var reason = p.Length > 1 && Enum.TryParse(p[1], true, out DisconnectReason r) ? r : DisconnectReason.ServerDown;
                        Console.WriteLine($"disconnected {server.DisconnectAll(reason)} client(s): {reason}");
                        break;
                    case "give":
                        var g = p.Length > 1 ? p[1].Split(' ', StringSplitOptions.RemoveEmptyEntries) : new string[0];
                        bool given = g.Length == 3 && uint.TryParse(g[0], out uint actor) && uint.TryParse(g[1], out uint item)
                            && uint.TryParse(g[2], out uint count) && server.Give(actor, item, count);
                        Console.WriteLine(given ? "given" : "usage: give <actorId> <itemId> <count> (a known actor)");
                        break;
                    case "sessions":
                        foreach (var s in server.Sessions()) Console.WriteLine(s);
                        break;
                    case "quit": server.Stop(); return 0;
                    default: Console.WriteLine("? commands: disconnect [reason], give <actorId> <itemId> <count>, sessions, quit"); break;
                }
            }
            server.Stop();
            return 0;
        }
    }
}
