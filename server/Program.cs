using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using CoreUtil.XML.ClusterConfig;
using Gameplay;
using MessageCore;

/// <summary>
/// Starts one standalone region: reads the config (default rundir/ServerConfig.xml; its folder
/// becomes the working folder, where world state, backups, logs and s.command live), listens on
/// 127.0.0.1 at the region's port for clients and peers, and runs until shutdown (Ctrl+C or
/// SIGTERM: users are logged out and saved, then the world is backed up).
/// </summary>
public static class Program
{
    public static int Main(string[] _args)
    {
        string configPath = Path.GetFullPath(_args.Length > 0 ? _args[0] : Path.Combine(AppContext.BaseDirectory, "rundir", "ServerConfig.xml"));
        Directory.SetCurrentDirectory(Path.GetDirectoryName(configPath));
        GameplaySettings settings = GameplaySettings.CreateFromConfig(ClusterConfig.Load(configPath));

        MessageSystem messageSystem = new MessageSystem();
        GameplayModule.Instantiate(settings, messageSystem);
        RemoteMessageProcessor.InstantiateServer(messageSystem, "GameplayToClient", settings.ListenPort, RemoteMessageProcessor.AllNamespaces);
        Console.WriteLine("Region " + settings.WorldName + " listening on 127.0.0.1:" + settings.ListenPort);

        Action<PosixSignalContext> shutdown = _context =>
        {
            _context.Cancel = true;
            GameplayModule.ServerInstance.ShutdownState.ShouldShutdown = true;
        };
        using PosixSignalRegistration onInterrupt = PosixSignalRegistration.Create(PosixSignal.SIGINT, shutdown);
        using PosixSignalRegistration onTerminate = PosixSignalRegistration.Create(PosixSignal.SIGTERM, shutdown);
        while (!GameplayModule.ServerInstance.ShutdownState.ShutdownComplete)
            Thread.Sleep(100);

        bool failed = GameplayModule.ServerInstance.ShutdownState.Error;
        GameplayModule.DestroyInstance();
        messageSystem.Shutdown();
        return failed ? 1 : 0;
    }
}
