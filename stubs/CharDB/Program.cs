// Stands in for the character database server: connects to a region on 127.0.0.1 and serves it.
// Typed lines: "backup [incremental|hourly|daily]" (hourly if none is named), "shutdown" (backup,
// then the region stops), "quit".
using System;
using System.Threading;
using MessageCore;
using ShardsMessages.CharDBToRegion;

namespace CharDB
{
    public static class Program
    {
        public static void Main(string[] _args)
        {
            int port = _args.Length > 0 ? int.Parse(_args[0]) : 3000;
            MessageSystem messageSystem = new MessageSystem();
            CharDBStandIn charDB = new CharDBStandIn(messageSystem, "chardb.state");
            RemoteMessageProcessor.InstantiateClient(messageSystem, "CharDBToRegion", "127.0.0.1", port, true, 0, RemoteMessageProcessor.AllNamespaces);
            bool quit = false;
            new Thread(() =>
            {
                string line;
                while (!quit && (line = Console.ReadLine()) != null)
                {
                    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                    if (words.Length > 0 && (words[0] == "backup" || words[0] == "shutdown"))
                    {
                        StartBackupMessage.RequestedBackupType type = StartBackupMessage.RequestedBackupType.Hourly;
                        if (words.Length < 2 || Enum.TryParse(words[1], true, out type))
                            charDB.StartBackup(words[0] == "shutdown", type);
                        else
                            Console.WriteLine("backup types: incremental, hourly, daily");
                    }
                    else if (line == "quit")
                        quit = true;
                }
            }) { IsBackground = true }.Start();
            while (!quit)
            {
                charDB.ProcessMessages();
                Thread.Sleep(10);
            }
            messageSystem.Shutdown();
        }
    }
}
