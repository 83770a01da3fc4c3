using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using CoreUtil;
using SQLite;

namespace Gameplay.SQLite
{
    /// <summary>
    /// Backups of a world state file live in c_BACKUP_PATH as "&lt;Type&gt;-&lt;tag&gt;-&lt;file&gt;",
    /// where the tag starts with the char DB's timestamp ("&lt;timestamp&gt;.&lt;rest&gt;").
    /// </summary>
    public static class SQLiteStorageHelpers
    {
        public const string c_BACKUP_PATH = "backups";
        public static int KeepPerType = 10;

        public enum SaveType
        {
            Manual,
            Hourly,
            Daily,
        }

        public static string BuildSaveFileName(string _worldStateFileName, string _backupTag, SaveType _type)
        {
            return _type + "-" + _backupTag + "-" + Path.GetFileName(_worldStateFileName);
        }

        private static ulong TimestampOf(string _saveFileName)
        {
            string tag = _saveFileName.Substring(_saveFileName.IndexOf('-') + 1);
            ulong.TryParse(tag.Split('.', '-')[0], out ulong timestamp);
            return timestamp;
        }

        private static string[] SavesOf(string _worldStateFileName, SaveType? _type = null)
        {
            if (!Directory.Exists(c_BACKUP_PATH))
                return new string[0];
            string suffix = "-" + Path.GetFileName(_worldStateFileName);
            return Directory.GetFiles(c_BACKUP_PATH).Select(Path.GetFileName)
                .Where(f => f.EndsWith(suffix) && Enum.GetNames(typeof(SaveType)).Any(t => (_type == null || t == _type.ToString()) && f.StartsWith(t + "-")))
                .ToArray();
        }

        /// <summary>The newest backup of the file (by timestamp, at or before _maxTimestamp unless it is 0); null if none.</summary>
        public static string GetLatestSave(string _worldStateFileName, ulong _maxTimestamp, string _logScope)
        {
            string latest = SavesOf(_worldStateFileName)
                .Where(f => _maxTimestamp == 0 || TimestampOf(f) <= _maxTimestamp)
                .OrderBy(TimestampOf).ThenBy(f => File.GetLastWriteTimeUtc(Path.Combine(c_BACKUP_PATH, f))).LastOrDefault();
            using (new DebugLogScope(_logScope))
                ShardEngineDebug.DebugLog(TraceEventType.Verbose, "[SQLiteStorageHelpers] Latest save of " + _worldStateFileName + ": " + (latest ?? "none"));
            return latest;
        }

        /// <summary>Keeps the newest KeepPerType backups of each type and deletes the older ones.</summary>
        public static void RollBackups(string _worldStateFileName)
        {
            foreach (SaveType type in Enum.GetValues(typeof(SaveType)))
                foreach (string old in SavesOf(_worldStateFileName, type).OrderByDescending(TimestampOf).Skip(KeepPerType))
                    File.Delete(Path.Combine(c_BACKUP_PATH, old));
        }
    }

    public static class SQLiteConnectionExtensions
    {
        /// <summary>Stores the record with only the first _length bytes of its data.</summary>
        public static int InsertOrReplace(this SQLiteConnection _db, SQLiteObjectComponentRecord _record, int _length)
        {
            byte[] data = _record.ComponentData;
            if (data != null && data.Length != _length)
                _record.ComponentData = data.Take(_length).ToArray();
            int result = _db.InsertOrReplace(_record);
            _record.ComponentData = data;
            return result;
        }

        public static void Vacuum(this SQLiteConnection _db)
        {
            _db.Execute("vacuum");
        }
    }
}
