// Stand-in for the game server: listens on 127.0.0.1 (port 40000, the one AppConfig lists, or
// --port N) and serves the client's protocol from state it
// keeps. Typed commands on stdin: disconnect [reason] (sends Gt_Clt_Disconnect to every client,
// then drops them), give <actorId> <itemId> <count>, character <actorId> <id>, vehicle <actorId>
// <id> [partId ...], legion <actorId> <name>, sessions, quit.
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
                    case "character":
                    case "vehicle":
                        var c = p.Length > 1 ? p[1].Split(' ', StringSplitOptions.RemoveEmptyEntries) : new string[0];
                        bool granted = c.Length >= 2 && uint.TryParse(c[0], out uint owner) && uint.TryParse(c[1], out uint id)
                            && (p[0] == "character" ? c.Length == 2 && server.GiveCharacter(owner, id) : Array.TrueForAll(c[2..], x => long.TryParse(x, out _)) && server.GiveVehicle(owner, id, Array.ConvertAll(c[2..], long.Parse)));
                        Console.WriteLine(granted ? "granted" : $"usage: {p[0]} <actorId> <id>{(p[0] == "vehicle" ? " [partId ...]" : "")} (a known actor, not owning it yet)");
                        break;
                    case "legion":
                        var l = p.Length > 1 ? p[1].Split(' ', 2, StringSplitOptions.RemoveEmptyEntries) : new string[0];
                        var made = l.Length == 2 && uint.TryParse(l[0], out uint leader) ? server.CreateLegion(leader, l[1]) : OpResult.ActorDataNotExist;
                        Console.WriteLine(made == OpResult.Ok ? "created" : $"usage: legion <actorId> <name> (a known actor in no legion, a name of 3 to 7 characters): {made}");
                        break;
                    case "sessions":
                        foreach (var s in server.Sessions()) Console.WriteLine(s);
                        break;
                    case "quit": server.Stop(); return 0;
                    default: Console.WriteLine("? commands: disconnect [reason], give <actorId> <itemId> <count>, character <actorId> <id>, vehicle <actorId> <id> [partId ...], legion <actorId> <name>, sessions, quit"); break;
                }
            }
            server.Stop();
            return 0;
        }
    }
}
