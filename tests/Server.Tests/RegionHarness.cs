/*
 * Starts and stops a region's gameplay simulation inside the test process, running database frames
 * from the test thread. Start and Stop set up and tear down shared static instances, which is why
 * the assembly attribute turns off parallel test runs. Start builds settings pointing at
 * server/rundir, which it finds by walking up from the test binaries. It makes sure the object id
 * pool is usable and runs one frame. RunUntil then steps frames until a condition holds, and Stop
 * releases the static state again.
 */
using System;
using System.IO;
using System.Threading;
using Gameplay;
using MessageCore;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Server.Tests
{
    /// <summary>Runs the region's simulation on the test's thread, on server/rundir, without the module's own thread.</summary>
    static class Region
    {
        public static string Rundir
        {
            get
            {
                // Walks up from the test binaries' folder to the first ancestor that holds
                // server/rundir, and throws once it passes the root.
                for (DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
                    if (Directory.Exists(Path.Combine(dir.FullName, "server", "rundir")))
                        return Path.Combine(dir.FullName, "server", "rundir");
                throw new DirectoryNotFoundException("server/rundir");
            }
        }

        public static GameplayModule Start(bool _forceNew)
        {
            GameplaySettings settings = new GameplaySettings
            {
                IsRemote = true,
                WorldName = "TestWorld",
                RundirPath = Rundir,
                LogPath = Path.Combine(Path.GetTempPath(), "region-test-logs"),
                MaxUsers = 10,
            };
            // A 10 ms tick.
            settings.Performance.SimulationTickRateMS = 10;
            GameplayModule module = new GameplayModule(settings, new MessageSystem());
            GameplayModule.ServerInstance = module;
            module.BeginSimulation(_forceNew);
            // An unset pool (next 0) or a used-up one (next at or past last) is replaced with ids
            // 1000 to 1000000, so spawns in the tests have ids to use.
            ObjectDatabase.Instance.GetObjectIdPool(out ulong next, out ulong last);
            if (next == 0 || next >= last)
                ObjectDatabase.Instance.UpdateObjectIdPool(1000, 1000000);
            ObjectDatabase.Instance.DoUpdate();
            return module;
        }

        /// <summary>Runs frames until the condition holds (fails after 10 s).</summary>
        public static void RunUntil(Func<bool> _done)
        {
            // The condition is checked before each frame, so one that is already true runs no
            // frame; otherwise one DoUpdate and a 2 ms sleep per pass until it holds or 10 s pass.
            DateTime end = DateTime.UtcNow.AddSeconds(10);
            while (!_done())
            {
                Assert.True(DateTime.UtcNow < end, "timed out");
                ObjectDatabase.Instance.DoUpdate();
                Thread.Sleep(2);
            }
        }

        public static void Stop()
        {
            // Shuts the database and world state down first, then destroys the collision map, the
            // database, the pool and the templates, and clears the static module.
            ObjectDatabase.ShutdownInstance();
            WorldStateManager.Shutdown();
            GameplayCollision.DestroyCollisionMap();
            ObjectDatabase.DestroyInstance();
            WSUPool.DestroyInstance();
            ObjectProvider.UnloadTemplates();
            GameplayModule.ServerInstance = null;
        }
    }
}
