/*
 * Declares the persistence operations for world state. It stores one global record, plus component
 * records keyed by object id and component category string. It also covers transaction bracketing,
 * reading all records at once, deletion per component or per object, and tagged backups.
 */
using System;
using System.Collections.Generic;

namespace Gameplay
{
    public interface IWorldStateStorage
    {
        void Shutdown();
        void WriteGlobalRecord(GlobalGameplayRecord _record);
        void GetGlobalRecord(out GlobalGameplayRecord _record);
        void BeginTransaction();
        void EndTransation();
        List<ComponentRecordEntry> ReadAllComponentRecords();
        byte[] ReadComponentRecord(UInt64 _objectId, string _componentCategory);
        void SaveComponentRecord(UInt64 _objectId, string _componentCategory, byte[] _componentData, int len);
        void DeleteComponentRecord(UInt64 _objectId, string _componentCategory);
        void DeleteComponentsForObjectId(UInt64 _objectId);
        void BackupStorageSystem(string _backupTag, BackupType _backupType);
    } // interface IWorldStateStorage
}
