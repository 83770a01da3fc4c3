/*
 * Checks settings read from a cluster config and SQLite world-state storage, each test working in
 * its own throwaway temp directory. Settings resolve data files through a mod directory and a base
 * directory, taking the mod's file when both exist. Storage saves component records around two
 * tagged backups, then is reopened twice with different last arguments to check which backup is
 * read back. The backup files it leaves in the shared backup path are deleted at the end.
 */
using System;
using System.IO;
using System.Linq;
using CoreUtil.XML.ClusterConfig;
using Gameplay;
using Gameplay.SQLite;
using Xunit;

namespace Server.Tests
{
    public class SettingsAndStorageTests
    {
        /// <summary>
        /// A GUID in the name gives each call a new directory.
        /// </summary>
        static string TempDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "srvtest-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        static GameplaySettings SettingsFromFile(string _dir)
        {
            string config = Path.Combine(_dir, "cluster.xml");
            // The config names a world, a base data directory, a mod directory and the mod name
            // mymod, so the mod's files live under mods/mymod.
            File.WriteAllText(config, "<ClusterConfig><Region><WorldName>Test</WorldName></Region>"
                + "<DataDirectory>" + Path.Combine(_dir, "base") + "</DataDirectory><ModDirectory>" + Path.Combine(_dir, "mods")
                + "</ModDirectory><ModName>mymod</ModName></ClusterConfig>");
            return GameplaySettings.CreateFromConfig(ClusterConfig.Load(config));
        }

        [Fact]
        public void ModFileOverridesBaseDataFile()
        {
            string dir = TempDir();
            Directory.CreateDirectory(Path.Combine(dir, "base", "templates"));
            Directory.CreateDirectory(Path.Combine(dir, "mods", "mymod", "templates"));
            File.WriteAllText(Path.Combine(dir, "base", "templates", "a.xml"), "base");
            File.WriteAllText(Path.Combine(dir, "base", "templates", "b.xml"), "base");
            File.WriteAllText(Path.Combine(dir, "mods", "mymod", "templates", "a.xml"), "mod");
            GameplaySettings settings = SettingsFromFile(dir);

            // The XML sets nothing about this, yet the test expects IsRemote to be true.
            Assert.True(settings.IsRemote);
            // a.xml exists in both directories and resolves to the mod's copy; b.xml exists only
            // in base and resolves there.
            Assert.Equal("mod", File.ReadAllText(settings.GetDataFile("templates/a.xml").FullName));
            Assert.Equal("base", File.ReadAllText(settings.GetDataFile("templates/b.xml").FullName));
            // The listing merges both directories by file name: a.xml from the mod and b.xml from
            // base, sorted by name.
            Assert.Equal(new[] { "mod", "base" }, settings.GetDataFiles("templates", "*.xml").OrderBy(f => f.Name).Select(f => File.ReadAllText(f.FullName)));
            // With ModOnly, a file that exists only in base gives null.
            Assert.Null(settings.GetDataFile("templates/b.xml", DataFileRequestType.ModOnly));
        }

        [Fact]
        public void StorageRestoresTheLatestBackup()
        {
            string world = Path.Combine(TempDir(), "world");
            IWorldStateStorage storage = new WorldStateSQLLiteStorage(world, true, 0);
            storage.SaveComponentRecord(7, "Base", new byte[] { 1, 2, 3, 99 }, 3);
            // A second save for object 7 replaces the first; reading it back is expected to give {
            // 4, 5 }.
            storage.SaveComponentRecord(7, "Base", new byte[] { 4, 5 }, 2);
            storage.BackupStorageSystem("100.first", BackupType.Manual);
            storage.SaveComponentRecord(8, "Base", new byte[] { 6 }, 1);
            storage.BackupStorageSystem("200.second", BackupType.Manual);
            // Object 9 is saved after the last backup, and reopening with 0 gives 7 and 8 only, so
            // the latest backup is read back rather than the live data written after it.
            storage.SaveComponentRecord(9, "Base", new byte[] { 7 }, 1);
            storage.Shutdown();

            IWorldStateStorage latest = new WorldStateSQLLiteStorage(world, false, 0);
            Assert.Equal(new ulong[] { 7, 8 }, latest.ReadAllComponentRecords().Select(r => r.ObjectId).OrderBy(id => id));
            Assert.Equal(new byte[] { 4, 5 }, latest.ReadComponentRecord(7, "Base"));
            latest.Shutdown();

            // With 150 in place of 0, only object 7 comes back, the state of the backup tagged
            // 100.first, which lies between 100 and 200.
            IWorldStateStorage older = new WorldStateSQLLiteStorage(world, false, 150);
            Assert.Equal(new ulong[] { 7 }, older.ReadAllComponentRecords().Select(r => r.ObjectId));
            older.Shutdown();
            // Backups are found under SQLiteStorageHelpers.c_BACKUP_PATH rather than in the temp
            // directory, so the files for this world are deleted there.
            foreach (string file in Directory.GetFiles(SQLiteStorageHelpers.c_BACKUP_PATH, "*-world.worldstate.db"))
                File.Delete(file);
        }
    }
}
