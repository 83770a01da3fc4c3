// Stands in for the character database server: connects to a region on 127.0.0.1 and serves it.
// Typed lines: "backup", "shutdown" (backup, then the region stops), "quit".
using System;
using System.Threading;
using MessageCore;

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
                    if (line == "backup" || line == "shutdown")
                        charDB.StartBackup(line == "shutdown");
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
