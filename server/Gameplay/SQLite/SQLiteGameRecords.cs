/*
 * Stores world state in an SQLite file: component data blobs keyed by object id and category, plus
 * a single global record with id counters and the permanent id and state arrays. The first
 * constructor chooses the starting file, either deleting the working file or overwriting it with
 * the latest backup, then opens it and makes sure both tables exist; the second constructor only
 * opens a given file. Unsigned ids and uint arrays are converted to the signed and byte forms kept
 * in the tables. A backup vacuums the database, copies it into the backup folder under a name
 * built from the tag and type, then rolls older backups.
 */
using SQLite;
using CoreUtil;
using System;
using System.Diagnostics;
using System.IO;
using System.Collections.Generic;
using System.Linq;

namespace Gameplay.SQLite
{
    /// <summary>
    /// Row type used for reading; the unique composite index on ObjectId and ComponentCategory
    /// allows only one row per object and category pair.
    /// </summary>
    public class SQLiteObjectComponentRecord
    {
        [Indexed(Name = "ObjectComponent", Order = 1, Unique = true)]
        public long ObjectId { get; set; }
        [Indexed(Name = "ObjectComponent", Order = 2, Unique = true)]
        public string ComponentCategory { get; set; }
        public byte[] ComponentData { get; set; }
    }


    public struct SQLiteObjectComponentRecordWrite
    {
        [PrimaryKey]
        public long ObjectId { get; set; }
        [PrimaryKey]
        public string ComponentCategory { get; set; }
        public ArraySegment<byte> ComponentData { get; set; }
    }


    public class SQLiteGlobalDataRecord
    {
        [PrimaryKey]
        public long RecordId { get { return 1; } set { if (value != 1) throw new Exception ("There can be only one Global Data Record"); } }
        public int SeedObjectVersion { get; set; }
        public long NextObjectId { get; set; }
        public long LastObjectId { get; set; }
        /// <summary>
        /// Raw bytes of a uint array, four bytes per id, as produced by Buffer.BlockCopy.
        /// </summary>
        public byte[] PermanentIds { get; set; }
        public byte[] PermanentStates { get; set; }
    }


    public class WorldStateSQLLiteStorage : IWorldStateStorage
    {
        SQLiteConnection db;
        string worldStateFileName;

        public WorldStateSQLLiteStorage(string _worldName, bool _forceNew, ulong _saveTimestamp)
        {
            if (!Directory.Exists(SQLiteStorageHelpers.c_BACKUP_PATH))
            {
                Directory.CreateDirectory(SQLiteStorageHelpers.c_BACKUP_PATH);
            }

            worldStateFileName = _worldName + ShardShared.c_worldStateFileExt;
            // A null result means there is no backup to restore.
            string latestSave = SQLiteStorageHelpers.GetLatestSave(worldStateFileName, _saveTimestamp, "gameplay");


            // With no backup, or when a fresh world is forced, the working file is deleted so the
            // connection starts from an empty database; otherwise the chosen backup overwrites it.
            if (_forceNew || latestSave == null)
            {
                File.Delete(worldStateFileName);
            }
            else if (latestSave != null)
            {
                File.Copy(Path.Combine(SQLiteStorageHelpers.c_BACKUP_PATH, latestSave), worldStateFileName, true);
            }

            using (DebugLogScope logScope = new DebugLogScope("gameplay"))
            {
                string fileSrc = "no backup found!";
                if (latestSave != null)
                {
                    fileSrc = latestSave;
                }
                ShardEngineDebug.DebugLog(TraceEventType.Information, "[GameplaySimulation] Loading world backup file: " + fileSrc);
            }

            // CreateTable only adds tables that are missing, so a restored backup keeps its rows.
            this.db = new SQLiteConnection(worldStateFileName, false);
            this.db.CreateTable<SQLiteObjectComponentRecord>();
            this.db.CreateTable<SQLiteGlobalDataRecord>();
            this.db.ExecuteScalar<string>(string.Format("pragma main.journal_mode=OFF"));
        }


        /// <summary>
        /// Opens the named file as it is, with no backup lookup or restore; worldStateFileName is
        /// not set by this constructor.
        /// </summary>
        public WorldStateSQLLiteStorage(string _fileName)
        {
            this.db = new SQLiteConnection(_fileName, false);
            this.db.CreateTable<SQLiteObjectComponentRecord>();
            this.db.CreateTable<SQLiteGlobalDataRecord>();
            this.db.ExecuteScalar<string>(string.Format("pragma main.journal_mode=OFF"));
        }


        void IWorldStateStorage.Shutdown()
        {
            this.db.Dispose();
        }


        void IWorldStateStorage.WriteGlobalRecord(GlobalGameplayRecord _record)
        {
            // Example: three ids give a 12-byte buffer, and BlockCopy moves the raw uint bytes in
            // machine byte order.
            byte[] permIdBytes = new byte[_record.PermanentIds.Length * 4];

            Buffer.BlockCopy(_record.PermanentIds, 0, permIdBytes, 0, permIdBytes.Length);

            SQLiteGlobalDataRecord sqliteRecord = new SQLiteGlobalDataRecord()
            {
                SeedObjectVersion = _record.SeedObjectVersion,
                NextObjectId = (long)_record.NextObjectId,
                LastObjectId = (long)_record.LastObjectId,
                PermanentIds = permIdBytes,
                PermanentStates = _record.PermanentStates,
            };

            this.db.InsertOrReplace(sqliteRecord);
        }


        void IWorldStateStorage.GetGlobalRecord(out GlobalGameplayRecord _record)
        {
            TableQuery<SQLiteGlobalDataRecord> query = this.db.Table<SQLiteGlobalDataRecord>();
            // An empty table, as in a new world, yields zeroed counters and empty arrays instead
            // of nulls.
            if(query.Any())
            {
                SQLiteGlobalDataRecord globalDataRecord = query.First();
                _record.SeedObjectVersion = globalDataRecord.SeedObjectVersion;
                // The signed longs written by WriteGlobalRecord are cast back to ulong, so the
                // values come back bit for bit.
                _record.NextObjectId = (ulong)globalDataRecord.NextObjectId;
                _record.LastObjectId = (ulong)globalDataRecord.LastObjectId;
                _record.PermanentStates = globalDataRecord.PermanentStates;
                // The blob length must be a multiple of four; otherwise BlockCopy throws, because
                // the target array holds fewer bytes than it is asked to copy.
                _record.PermanentIds = new uint[globalDataRecord.PermanentIds.Length / 4];
                Buffer.BlockCopy(globalDataRecord.PermanentIds, 0, _record.PermanentIds, 0, globalDataRecord.PermanentIds.Length);
            }
            else
            {
                _record.SeedObjectVersion = 0;
                _record.NextObjectId = 0;
                _record.LastObjectId = 0;
                _record.PermanentStates = new byte[0];
                _record.PermanentIds = new uint[0];
            }
        }


        void IWorldStateStorage.BeginTransaction()
        {
            this.db.BeginTransaction();
        }


        void IWorldStateStorage.EndTransation()
        {
            // Commits the transaction opened by BeginTransaction, so the two calls must be paired.
            this.db.Commit();
        }


        List<ComponentRecordEntry> IWorldStateStorage.ReadAllComponentRecords()
        {
            // The whole table is loaded into a list before each row is converted, so every
            // component blob is in memory at once.
            return this.db.Table<SQLiteObjectComponentRecord>().ToList().Select(item => this.ConvertToRecordEntry(item)).ToList();
        }


        byte[] IWorldStateStorage.ReadComponentRecord(ulong _objectId, string _componentCategory)
        {
            // Find yields null when nothing matches, so a missing record gives null data rather
            // than an exception.
            return this.db.Find<SQLiteObjectComponentRecord>(item => item.ObjectId == (long)_objectId && item.ComponentCategory.Equals(_componentCategory))?.ComponentData;
        }


        void IWorldStateStorage.SaveComponentRecord(ulong _objectId, string _componentCategory, byte[] _componentData, int length)
        {
            SQLiteObjectComponentRecord sqlRecord = new SQLiteObjectComponentRecord()
            {
                ObjectId = (long)_objectId,
                ComponentCategory = _componentCategory,
                ComponentData = _componentData,
            };
            this.db.InsertOrReplace(sqlRecord, length);
        }


        void IWorldStateStorage.DeleteComponentRecord(ulong _objectId, string _componentCategory)
        {
            // Values are bound through the ? placeholders; deleting a record that does not exist
            // affects no rows.
            this.db.Execute("delete from SQLiteObjectComponentRecord where ObjectId = ? and ComponentCategory = ?", (long)_objectId, _componentCategory);
        }


        void IWorldStateStorage.DeleteComponentsForObjectId(ulong _objectId)
        {
            // Removes every category stored for the object in one statement.
            this.db.Execute("delete from SQLiteObjectComponentRecord where ObjectId = ?", (long)_objectId);
        }


        void IWorldStateStorage.BackupStorageSystem(string _backupTag, BackupType _backupType)
        {
            // Vacuum rebuilds and compacts the file before it is copied.
            this.db.Vacuum();
            if (_backupType == BackupType.Manual)
            {
                string saveFileName = SQLiteStorageHelpers.BuildSaveFileName(worldStateFileName, _backupTag, SQLiteStorageHelpers.SaveType.Manual);
                File.Copy(worldStateFileName, Path.Combine(SQLiteStorageHelpers.c_BACKUP_PATH, saveFileName), true);
            }
            else if (_backupType == BackupType.Hourly)
            {
                string saveFileName = SQLiteStorageHelpers.BuildSaveFileName(worldStateFileName, _backupTag, SQLiteStorageHelpers.SaveType.Hourly);
                File.Copy(worldStateFileName, Path.Combine(SQLiteStorageHelpers.c_BACKUP_PATH, saveFileName), true);
            }
            else if (_backupType == BackupType.Daily)
            {
                string saveFileName = SQLiteStorageHelpers.BuildSaveFileName(worldStateFileName, _backupTag, SQLiteStorageHelpers.SaveType.Daily);
                File.Copy(worldStateFileName, Path.Combine(SQLiteStorageHelpers.c_BACKUP_PATH, saveFileName), true);
            }
            // A backup type other than Manual, Hourly or Daily copies nothing, but the database is
            // still vacuumed and existing backups are still rolled.
            SQLiteStorageHelpers.RollBackups(worldStateFileName);
        }

        /// <summary>
        /// Reverses the signed id cast used when writing.
        /// </summary>
        private ComponentRecordEntry ConvertToRecordEntry(SQLiteObjectComponentRecord sqliteRecord)
        {
            return new ComponentRecordEntry()
            {
                ObjectId = (ulong)sqliteRecord.ObjectId,
                ComponentCategory = sqliteRecord.ComponentCategory,
                ComponentData = sqliteRecord.ComponentData,
            };
        }
    }
}
