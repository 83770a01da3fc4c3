/*
 * Runs the world's persistence on one dedicated thread. Callers hand in component adds, component
 * removals and object removals from any thread; these are batched, collapsed so the newest
 * surviving change per component remains, and written to storage. ThreadProc moves through
 * WAITING, BACKUP, CHARACTER_BACKUP and COPY: it writes the global record, drains updates 100 per
 * cycle, holds back online users' component adds and sends them per user as compressed character
 * messages, then snapshots storage and reports completion. Between requests, pending updates are
 * rolled up about once a second, and a shutdown flushes them in one transaction. Startup loading
 * through GetBackupObjects must finish before any of this runs.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Collections;
using System.IO;

using CoreUtil;
using CoreUtil.Collections;
using QueuePriority = CoreUtil.Collections.ThreadSafePriorityQueue<Gameplay.ThreadSafeObjectHandle>.QueuePriority;
using ShardsExtensionMethods = CoreUtil.ShardsExtensionMethods;
using MessageCore;
using ProtoBuf;

namespace Gameplay
{
    public class WorldStateManager
    {
        /// <summary>
        /// Null until Create runs and again after Shutdown, so callers outside that window must
        /// check it.
        /// </summary>
        private static WorldStateManager instance = null;
        /// <summary>
        /// Caps how many queued updates BACKUP commits per loop iteration. With at least a 1 ms
        /// sleep between iterations, 1,000 pending updates take ten iterations.
        /// </summary>
        private static readonly int c_componentsToWritePerCycle = 100;
        /// <summary>
        /// Minimum simulation-time gap between idle rollups. Because nextRollupTime starts at 0,
        /// the first idle iteration rolls up at once.
        /// </summary>
        private static readonly ulong c_rollupFreqMS = 1000;

        /// <summary>
        /// Singleton accessor for the world state manager.
        /// </summary>
        public static WorldStateManager Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Initializes and starts the WorldStateManager
        /// </summary>
        /// <param name="_worldName"></param>
        /// <param name="_forceNew"></param>
        /// <param name="_saveTimestamp"></param>
        /// <returns></returns>
        public static WorldStateManager Create(string _worldName, bool _forceNew, ulong _saveTimestamp)
        {
            // Caches and pools are built before the instance and sized from the object thread
            // count, so they exist before the worker thread starts using them.
            InitStaticCaches(GameplayModule.ServerInstance.Settings.ObjectThreadCount);
            // Init the memory allocator, size it. It controls the direct memory usage of the world state manager.
            WorldStateUpdate.CreateMemoryBackingPools(GameplayModule.ServerInstance.Settings.ObjectThreadCount);
            WSUPool.CreateInstance(GameplayModule.ServerInstance.Settings.ObjectThreadCount);

            instance = new WorldStateManager(_worldName, _forceNew, ShardEngineDebug.GetCurrentScope(), _saveTimestamp);

            // The worker starts before Create returns. It stays idle until GetBackupObjects has
            // been enumerated to the end or a shutdown is requested.
            Thread workerThread = new Thread(instance.ThreadProc);
            workerThread.Name = "WorldStateManager";
            workerThread.Priority = ThreadPriority.Normal;
            workerThread.Start();

            return instance;
        }

        /// <summary>
        /// Indicates whether the world state manager is idle and waiting for the next backup request
        /// </summary>
        public bool IsWaiting
        {
            get { return isWaiting.Get(); }
        }

        /// <summary>
        /// ShouldShutdown is set by Shutdown. ShutdownComplete is set only by the worker thread on
        /// its exit paths, and Shutdown spins until it sees it.
        /// </summary>
        public ThreadShutdownState ShutdownState = new ThreadShutdownState();
        /// <summary>
        /// Read by the worker in WAITING and cleared there, only after the pending updates have
        /// been pulled.
        /// </summary>
        public ThreadSafeBool BackupRequested = new ThreadSafeBool();

        //Backup fields
        private string pendingBackupTag = "";
        private BackupType pendingBackupType;
        private Stopwatch backupElapsedCounter = new Stopwatch();
        /// <summary>
        /// Becomes true only when the GetBackupObjects enumeration runs to completion; stopping the
        /// enumeration early leaves the worker idle.
        /// </summary>
        private ThreadSafeBool isReady = new ThreadSafeBool();
        /// <summary>
        /// Starts true. It is cleared when a backup begins and set again after the COPY stage, so
        /// IsWaiting reads false for the whole backup.
        /// </summary>
        private ThreadSafeBool isWaiting = new ThreadSafeBool(true); 
        /// <summary>
        /// Filled from any thread through EnqueueUpdate and drained only on the worker thread by
        /// ProcessPendingQueue.
        /// </summary>
        private BackupQueueBuffer worldUpdateBuffer = new BackupQueueBuffer();
        /// <summary>
        /// Rolled-up updates in enqueue order, consumed from the front during BACKUP. Its reference
        /// is swapped with previousBackupUpdates in several places, so neither field keeps a fixed
        /// list object.
        /// </summary>
        private List< WorldStateUpdate > currentBackupUpdates = new List<WorldStateUpdate>();
        /// <summary>
        /// Serves as scratch space for RollupBackupQueue. During a backup it stores the held
        /// component adds for online users' objects, which CHARACTER_BACKUP sends and COPY moves
        /// back into currentBackupUpdates.
        /// </summary>
        private List<WorldStateUpdate> previousBackupUpdates = new List<WorldStateUpdate>();
        /// <summary>
        /// One entry per online user. Index 0 of each UserObjectIds list is used as the player
        /// object id in the character message.
        /// </summary>
        private List< ActiveUserInfo > activeUserObjectIds = new List<ActiveUserInfo>();

        private IWorldStateStorage storageSystem;
        private BackupState backupState;

        /// <summary>
        /// Capacities scale with thread count. With 4 object threads, copiedComponents is presized
        /// to 8,000 entries and each deleted cache to 2,000.
        /// </summary>
        private const int RolledUpComponentCacheMultiplier = 2000;
        private const int DeletedObjectIDCacheMultiplier = 500;
        /// <summary>
        /// Static scratch sets for RollupBackupQueue, emptied at the end of every rollup. Only the
        /// keys are checked; the stored bool is always false.
        /// </summary>
        private static Dictionary<RolledupComponent, bool> copiedComponents;
        private static Dictionary<ulong, bool> deletedObjects;
        private static Dictionary<RolledupComponent, bool> deletedComponents;
        /// <summary>
        /// Simulation time in milliseconds that must be passed before the next idle rollup runs.
        /// </summary>
        private ulong nextRollupTime;

        public string PendingBackupTag
        {
            set
            {
                pendingBackupTag = value;
            }
        }

        public BackupType PendingBackupType
        {
            set
            {
                pendingBackupType = value;
            }
        }

        /// <summary>
        /// Replaces the list reference. The worker reads the list when building the lookup at the
        /// start of BACKUP and again for each user in CHARACTER_BACKUP, so a list set in between
        /// changes which users are sent.
        /// </summary>
        public List<ActiveUserInfo> ActiveUserObjectIds
        {
            set
            {
                activeUserObjectIds = value;
            }
        }

        /// <summary>
        /// Key for one component slot of one object in the rollup caches. Equality compares both
        /// fields, and the hash XORs their hashes.
        /// </summary>
        struct RolledupComponent
        {
            public ulong ObjectId;
            public ObjectComponentModel.Category ComponentCategory;

            public bool Equals(RolledupComponent r)
            {
                return ObjectId == r.ObjectId && ComponentCategory == r.ComponentCategory;
            }

            public override bool Equals(object obj)
            {
                // The rollup dictionaries hold only this struct as keys, so the unboxing cast here
                // sees only RolledupComponent values from them.
                return Equals((RolledupComponent)obj);
            }

            public override int GetHashCode()
            {
                return ObjectId.GetHashCode() ^ ComponentCategory.GetHashCode();
            }
        }

        public struct ActiveUserInfo
        {
            public string UserId;
            public ulong CharacterId;
            public List<ulong> UserObjectIds;
        }

        /// <summary>
        /// ThreadProc checks these stages in this order within one iteration, so a stage that
        /// finishes can run straight into the next without waiting for another loop pass.
        /// </summary>
        enum BackupState
        {
            WAITING,
            BACKUP,
            COPY,
            CHARACTER_BACKUP
        }

        public WorldStateManager(string _worldName, bool _forceNew, string _logScopeName, ulong _saveTimestamp)
        {
            logScopeName = _logScopeName;
            storageSystem = new Gameplay.SQLite.WorldStateSQLLiteStorage(_worldName, _forceNew, _saveTimestamp);
        }

        private string logScopeName;

        private static void InitStaticCaches(int objthreadCount)
        {
            copiedComponents = new Dictionary<RolledupComponent, bool>(objthreadCount * RolledUpComponentCacheMultiplier);
            deletedObjects = new Dictionary<ulong, bool>(objthreadCount * DeletedObjectIDCacheMultiplier);
            deletedComponents = new Dictionary<RolledupComponent, bool>(objthreadCount * DeletedObjectIDCacheMultiplier);
        }

        /// <summary>
        /// Enumeration for reading the objects for backup from storage.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<ThreadSafeObjectHandle> GetBackupObjects()
        {
            // Groups every stored component record by ObjectId, and each group becomes one object.
            // As an iterator, the method reads nothing until the caller starts enumerating.
            var recordsByObjId = storageSystem.ReadAllComponentRecords().GroupBy(item => item.ObjectId);

            foreach (var objComponents in recordsByObjId)
            {
                //add all components to the object model
                ThreadSafeObjectHandle tsObjectHandle = new ThreadSafeObjectHandle(objComponents.First().ObjectId);
                tsObjectHandle.CreateObjectModel(null, 0, true, ObjectModel.BackupType.WORLD);

                bool errorOccurred = false;
                try
                {
                    foreach (var record in objComponents)
                    {
                        ObjectComponentModel component;
                        // Each record's bytes hold one protobuf-net message with a base-128 length
                        // prefix.
                        using (MemoryStream stream = new MemoryStream(record.ComponentData))
                        {
                            component = Serializer.DeserializeWithLengthPrefix<ObjectComponentModel>(stream, PrefixStyle.Base128);
                        }

                        tsObjectHandle.AddComponent(component, false, false);
                    }

                }
                catch (Exception exc)
                {
                    // A failure on any component drops the whole object: its handle is never
                    // yielded, and loading continues with the next group.
                    errorOccurred = true;

                    ShardEngineDebug.LogException(exc);
                    ShardEngineDebug.DebugLog(TraceEventType.Error, "[GameplaySimulation][GetBackupObjects] Critical error occurred while loading object from backup. Object has been deleted. ObjectId: " + objComponents.Key.ToString() );
                }

                if (!errorOccurred)
                {
                    yield return tsObjectHandle;
                }


            }

            // Reached only when the caller enumerates past the last object. This is what lets
            // ThreadProc start working.
            isReady.Set(true);
            yield break;
        }

        public void GetGlobalBackupData(out GlobalGameplayRecord _record)
        {
            storageSystem.GetGlobalRecord(out _record);
        }

        /// <summary>
        /// Mechanism for enqueueing a world update to synchronize with backup.
        /// 
        /// This method is fully thread safe and is unified for all components, users, and objects.
        /// </summary>
        /// <param name="_update"></param>
        public void EnqueueUpdate(WorldStateUpdate _update)
        {
            // The update stays in the thread-safe buffer until the worker's next
            // ProcessPendingQueue. That happens on a backup request, on shutdown, or on the next
            // idle rollup.
            worldUpdateBuffer.Enqueue(_update);
        }


        public void LogCurrentBackupList()
        {
            using (new DebugLogScope("debugLog"))
            {
                ShardEngineDebug.DebugLog(TraceEventType.Information, "--------- BEGIN COMPONENT BACKUP DUMP ---------");
                // Walks from the end, so the newest update is logged first. Types other than
                // exactly WSUAddComponent or WSURemoveComponent, such as object removals, log as
                // All Comps.
                for (int keyIndex = currentBackupUpdates.Count - 1; keyIndex >= 0; keyIndex--)
                {
                    var update = currentBackupUpdates[keyIndex];
                        
                    var classType = update.GetType();
                    string compCategory = "All Comps";
                    if (classType == typeof(WSUAddComponent))
                    {
                        compCategory = ((WSUAddComponent)update).ComponentCategory.ToString();
                    }
                    else if (classType == typeof(WSURemoveComponent))
                    {
                        compCategory = ((WSURemoveComponent)update).ComponentCategory.ToString();
                    }

                    ShardEngineDebug.DebugLog(TraceEventType.Information, update.ObjectId.ToString().PadLeft(25) + ": " + classType.ToString() + " " + compCategory);
                }
                ShardEngineDebug.DebugLog(TraceEventType.Information, "--------- END COMPONENT BACKUP DUMP ---------");
            }
         }

        public void ProcessPendingQueue()
        {
            // Swap out the queue.
            Queue<WorldStateUpdate> tmpQueue;
            // The worker takes the filled queue and leaves a spare in its place, so producers keep
            // enqueueing while it is copied.
            worldUpdateBuffer.GetQueueAndSwap(out tmpQueue);
            currentBackupUpdates.AddRange(tmpQueue);
            // Cleared before being handed back, so the next swap gives producers an empty queue.
            // Skipping the push would make the next GetQueueAndSwap pop from an empty stack.
            tmpQueue.Clear();
            worldUpdateBuffer.PushProcessedQueue(tmpQueue);
            // Collapses the combined list so only the newest relevant change for each component
            // slot survives.
            RollupBackupQueue();
        }

        /// <summary>
        /// There is a single instance of this method executing on a dedicated thread to manage the state of the world.
        /// This is one of the central collection points for copy-on-write operations, and it is also responsible for managing the backup state
        /// of the simulation.
        /// A state machine is maintained in order to perform given actions as required.
        /// </summary>
        public void ThreadProc()
        {
            using (new DebugLogScope(logScopeName))
            {
                try
                {
                    // Ids of online users' objects for the current backup. It is cleared once
                    // BACKUP has drained all updates.
                    HashSet<ulong> userObjectIdLookup = new HashSet<ulong>();
                    // Index of the user CHARACTER_BACKUP sends next; it advances only after a
                    // successful send.
                    int _currentActiveUserIndex = 0;
                    // Reused for every user. SetLength(0) empties it and moves Position back to 0
                    // while keeping its grown buffer, and GetBuffer is used below to patch bytes
                    // in place.
                    MemoryStream characterBackupStream = new MemoryStream(2072576);
                    CharacterSerializationHelper memWriter = new CharacterSerializationHelper(characterBackupStream);


                    // Each return below sets ShutdownComplete first, and the outer catch ends the
                    // process, so Shutdown's wait loop is released on every exit path.
                    while (!ShutdownState.ShutdownComplete)
                    {
                        // Nothing runs until GetBackupObjects has finished, so startup loading
                        // never overlaps with writes to storage; a shutdown (edit mode never
                        // reads the backup) still gets through.
                        if (isReady.Get() || ShutdownState.ShouldShutdown)
                        {
                            using( new FrameTimeScope("WorldStateManager") )
                            {

                                // Note fall-through is intentional here.
                                #region Backup and Write object updates

                                // If we are not in the backup state, then we should see if we can go into that state.
                                // This if statement is supposed to be structured to flow right into the next one if appropriate.
                                // 
                                if (backupState == BackupState.WAITING)
                                {
                                    if (BackupRequested.Get())
                                    {
                                        // During a server shutdown, a requested backup is held
                                        // back until no users remain, rechecking about every 50
                                        // ms. The continue skips the sleep at the bottom of the
                                        // loop.
                                        if (GameplayModule.ServerInstance != null && GameplayModule.ServerInstance.ShutdownState.ShouldShutdown)
                                        {
                                            // if there are still users, bail
                                            if (User.GetUserCount() > 0)
                                            {
                                                System.Threading.Thread.Sleep(50);
                                                continue;
                                            }
                                        }

                                        backupState = BackupState.BACKUP;
                                        isWaiting.Set(false);

                                        // We've got a backup request so we therefore need to get the last set of updates.
                                        this.ProcessPendingQueue();


                                        // This should very intentionally be after GetUpdates - we will consume this notification
                                        // and reset it afterwards.
                                        if (BackupRequested.Get())
                                        {
                                            BackupRequested.Set(false);
                                        }

                                        // Marks every object of every online user, so BACKUP can
                                        // hold back their component adds instead of writing them
                                        // to storage.
                                        for (int activeUserIndex = 0; activeUserIndex < activeUserObjectIds.Count; activeUserIndex++)
                                        {
                                            ActiveUserInfo userInfo = activeUserObjectIds[activeUserIndex];
                                            for (int userObjectIndex = 0; userObjectIndex < userInfo.UserObjectIds.Count; userObjectIndex++)
                                            {
                                                userObjectIdLookup.Add(userInfo.UserObjectIds[userObjectIndex]);
                                            }
                                        }

                                        if (ObjectDatabase.Instance != null)
                                        {
                                            //Write out global data
                                            ulong nextObjectId, lastObjectId;
                                            // The object id pool and permanent-object states are
                                            // written once per backup, before any component update
                                            // is committed.
                                            ObjectDatabase.Instance.GetObjectIdPool(out nextObjectId, out lastObjectId);

                                            uint[] permanentIds;
                                            byte[] permanentStates;
                                            ObjectDatabase.Instance.GetPermanentObjectBackupData(out permanentIds, out permanentStates);

                                            GlobalGameplayRecord record = new GlobalGameplayRecord()
                                            {
                                                SeedObjectVersion = ObjectDatabase.Instance.SeedObjectVersion,
                                                NextObjectId = nextObjectId,
                                                LastObjectId = lastObjectId,
                                                PermanentIds = permanentIds,
                                                PermanentStates = permanentStates
                                            };

                                            storageSystem.WriteGlobalRecord(record);
                                        }

                                        // Timing restarts at each stage change, so each logged
                                        // elapsed value covers one stage.
                                        backupElapsedCounter.Reset();
                                        backupElapsedCounter.Start();

                                        ShardEngineDebug.DebugLog(TraceEventType.Information, "[GameplaySimulation][Backup] Starting backup with " + currentBackupUpdates.Count.ToString() + " entries. BackupTag: " + this.pendingBackupTag);
                                    }
                                    else
                                    {
                                        // Shutdown is handled here only when no backup is
                                        // requested. A requested backup runs through COPY first
                                        // and shuts down there.
                                        if (ShutdownState.ShouldShutdown)
                                        {
                                            // The updates still pending are written before the thread ends.
                                            this.ProcessPendingQueue();
                                            storageSystem.BeginTransaction();
                                            // Every pending update is committed in one
                                            // transaction, including online users' updates that a
                                            // normal backup would hold back. Each update is
                                            // returned to the pool after its commit.
                                            foreach (WorldStateUpdate update in currentBackupUpdates)
                                            {
                                                update.Commit(storageSystem);
                                                WSUPool.Instance.Put(update);
                                            }
                                            storageSystem.EndTransation();
                                            currentBackupUpdates.Clear();
                                            ShutdownState.ShutdownComplete = true;
                                            storageSystem.Shutdown();
                                            return;
                                        }

                                        ulong curTime = ShardsSimulationTime.TimeMS;

                                        // With a 1000 ms interval, a rollup at time 5000 sets
                                        // nextRollupTime to 6000, and the next rollup runs only
                                        // once time exceeds 6000.
                                        if (curTime > nextRollupTime)
                                        {
                                            this.ProcessPendingQueue();
                                            nextRollupTime = curTime + c_rollupFreqMS;
                                        }
                                    }
                                }

                                if (backupState == BackupState.BACKUP)
                                {
                                    #region Backup Updates

                                    if (currentBackupUpdates.Any())
                                    {
                                        // Finish the processing of available object updates
                                        try
                                        {
                                            // Start an explicit SQLite transaction here. This will up the max insert rate and ensures integrity.
                                            storageSystem.BeginTransaction();

                                            // Taking updates from the front writes them in their
                                            // rolled-up enqueue order, at most 100 per
                                            // transaction.
                                            for (int count = 0; count < c_componentsToWritePerCycle && currentBackupUpdates.Any(); ++count)
                                            {
                                                // Process a block of component updates.
                                                var update = currentBackupUpdates.First();
                                                currentBackupUpdates.RemoveAt(0);

                                                // Do not backup object for users that are online - store them for sending updates to client.
                                                if (!userObjectIdLookup.Contains(update.ObjectId) || update.GetType() == typeof(WSURemoveObject) || update.GetType() == typeof(WSURemoveComponent))
                                                {
                                                    update.Commit(storageSystem);
                                                    // After Put, the update belongs to the pool and must
                                                    // not be read again.
                                                    WSUPool.Instance.Put(update);
                                                }
                                                else
                                                {
                                                    // Held component adds are sent later in the user's
                                                    // character message instead of being stored in this
                                                    // pass.
                                                    if(update.GetType() == typeof(WSUAddComponent))
                                                    {
                                                        // we are saving off per character extra data to restore on a background client update.
                                                        previousBackupUpdates.Add(update);
                                                    }
                                                    else
                                                    {
                                                        // Any other update type for an online user's object
                                                        // goes back to the pool unwritten.
                                                        WSUPool.Instance.Put(update);
                                                    }
                                                }

                                            }
                                        }
                                        catch (Exception exc)
                                        {
                                            ShardEngineDebug.DebugLog(TraceEventType.Critical, "Exception occurred during backup cycle.  Skipping this backup!!!");
                                            ShardEngineDebug.LogException(exc);
                                            // Updates still in currentBackupUpdates stay there and
                                            // are merged by the next rollup. The finally block
                                            // ends the transaction before the continue takes
                                            // effect.
                                            backupState = BackupState.WAITING;

                                            if (ShutdownState.ShouldShutdown)
                                            {
                                                ShutdownState.ShutdownComplete = true;
                                                return;
                                            }

                                            // Continue to the next iteration
                                            continue;
                                        }
                                        finally
                                        {
                                            // End the current transaction. This creates the synchronous write point for block commits
                                            // which makes the operation ACID.
                                            storageSystem.EndTransation();
                                        }
                                    } // End if components to back up

                                    // Also reached on the first BACKUP pass when nothing was
                                    // pending, so an empty backup moves on in the same loop
                                    // iteration.
                                    if (!currentBackupUpdates.Any())
                                    {
                                        userObjectIdLookup.Clear();
                                        // Sorting by ObjectId makes all held updates of one object
                                        // contiguous, which the character writer below relies on.
                                        // List.Sort is unstable, so their order within one object
                                        // may change.
                                        previousBackupUpdates.Sort(WorldStateComparer);
                                        // Transition into character backup stage
                                        backupState = BackupState.CHARACTER_BACKUP;
                                        _currentActiveUserIndex = 0;

                                        ShardEngineDebug.DebugLog(TraceEventType.Information, "[GameplaySimulation][Backup] World State Backup complete. Elapsed: " + ((float)backupElapsedCounter.ElapsedMilliseconds / 1000f).ToString());
                                        backupElapsedCounter.Reset();
                                        backupElapsedCounter.Start();
                                    }

                                    #endregion
                                }
                                if (backupState == BackupState.CHARACTER_BACKUP)
                                {

                                    // One user is written per loop iteration, and the loop sleeps
                                    // 500 ms while in this state. Ten online users therefore add
                                    // at least five seconds to a backup.
                                    if (_currentActiveUserIndex < activeUserObjectIds.Count)
                                    {
                                        try
                                        {
                                            ActiveUserInfo userInfo = activeUserObjectIds[_currentActiveUserIndex];
                                            memWriter.WriteHeader(1);
                                            memWriter.Write(0u); // CHECKSUM for Character Object Data

                                            for (int userObjectIndex = 0; userObjectIndex < userInfo.UserObjectIds.Count; userObjectIndex++)
                                            {
                                                ulong objectId = userInfo.UserObjectIds[userObjectIndex];
                                                memWriter.Write(objectId);
                                                // Position of the placeholder byte, which is later
                                                // overwritten with the number of components written
                                                // for this object.
                                                long previousStreamPosition = characterBackupStream.Position;
                                                memWriter.Write((byte)0); // we'll fill this in later, this is the count of components
                                                int objectComponents = 0;

                                                bool updateForCurrentObjectOccured = false;
                                                // Scans from the start, skipping entries until the
                                                // first one for this object, then writes entries
                                                // until the id changes. The sort ensures no later
                                                // entries belong to it.
                                                for (int previousComponentsIndex = 0; previousComponentsIndex < previousBackupUpdates.Count; previousComponentsIndex++)
                                                {
                                                    if (!updateForCurrentObjectOccured)
                                                    {
                                                        if (previousBackupUpdates[previousComponentsIndex].ObjectId != objectId)
                                                        {
                                                            continue;
                                                        }
                                                        else
                                                        {
                                                            updateForCurrentObjectOccured = true;
                                                        }
                                                    }

                                                    if (previousBackupUpdates[previousComponentsIndex].ObjectId == objectId)
                                                    {
                                                        WSUAddComponent addComp = previousBackupUpdates[previousComponentsIndex] as WSUAddComponent;
                                                        if (addComp == null)
                                                        {
                                                            // During BACKUP only WSUAddComponent updates are
                                                            // placed in previousBackupUpdates. Any other type
                                                            // aborts this user's send through the catch below.
                                                            throw new Exception("Critical Error, Incorrect WSU Type in Character Backup.");
                                                        }

                                                        objectComponents++;
                                                        // Writes only the used length of the pooled stream's
                                                        // buffer, not its full capacity.
                                                        memWriter.WriteBytes(addComp.DataStream.GetBuffer(), 0, (int)addComp.DataStream.Length);
                                                        // A run can end at the last list entry, where no
                                                        // differing id follows, so the count is patched here
                                                        // as well.
                                                        if (previousComponentsIndex == previousBackupUpdates.Count - 1)
                                                        {
                                                            //last component, update component count
                                                            characterBackupStream.GetBuffer()[previousStreamPosition] = (byte)objectComponents;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // The count is cast to a byte, so 300 components
                                                        // would be stored as 44. An object with no held
                                                        // updates keeps the placeholder 0.
                                                        characterBackupStream.GetBuffer()[previousStreamPosition] = (byte)objectComponents;
                                                        break;
                                                    }
                                                }
                                            }

                                            // Index 0 of UserObjectIds is taken as the player
                                            // object. An empty list throws here, and the catch
                                            // below ends the backup.
                                            ShardEngineDebug.DebugLog(TraceEventType.Information, "Character Id: " + activeUserObjectIds[_currentActiveUserIndex].UserObjectIds[0].ToString() + " Data Size: " + characterBackupStream.Length.ToString());
                                             using (MemoryStream compressedStream = characterBackupStream.CompressStream())
                                             {

                                                 // ToArray copies the compressed bytes out before
                                                 // compressedStream is disposed at the end of the
                                                 // using block.
                                                 GameplayModule.ServerInstance.MessageSystemInstance.SerializeAndSendMessage(ShardsMessages.RegionToCharDB.UpdateCharacterMessage.MessageName, new ShardsMessages.RegionToCharDB.UpdateCharacterMessage
                                                 {
                                                     UserId = activeUserObjectIds[_currentActiveUserIndex].UserId,
                                                     CharacterId = activeUserObjectIds[_currentActiveUserIndex].CharacterId,
                                                     PlayerObjectId = activeUserObjectIds[_currentActiveUserIndex].UserObjectIds[0],
                                                     CurrentRegionAddress = GameplayModule.ServerInstance.Settings.RegionAddress,
                                                     CharacterData = compressedStream.ToArray(),
                                                     CharacterHeaderData = null,
                                                     WorldSyncBackup = true
                                                 }, 0);

                                                 // Reset after a successful send. On an
                                                 // exception the partial bytes are discarded in the
                                                 // handler, and the state falls back to WAITING.
                                                 characterBackupStream.SetLength(0);

                                                 _currentActiveUserIndex++;
                                             }
                                        }
                                        catch (Exception exc)
                                        {
                                            ShardEngineDebug.DebugLog(TraceEventType.Critical, "Exception occurred during backup cycle.  Skipping this backup!!!");
                                            ShardEngineDebug.LogException(exc);
                                            characterBackupStream.SetLength(0);
                                            // Held character updates go back to the current list, as in COPY.
                                            var heldUpdates = currentBackupUpdates;
                                            currentBackupUpdates = previousBackupUpdates;
                                            previousBackupUpdates = heldUpdates;
                                            backupState = BackupState.WAITING;

                                            if (ShutdownState.ShouldShutdown)
                                            {
                                                ShutdownState.ShutdownComplete = true;
                                                return;
                                            }
                                        }

                                    }
                                    else
                                    {
                                        // Transition into copy stage
                                        backupState = BackupState.COPY;

                                        ShardEngineDebug.DebugLog(TraceEventType.Information, "[GameplaySimulation][Backup] Character State Backup complete. Elapsed: " + ((float)backupElapsedCounter.ElapsedMilliseconds / 1000f).ToString());
                                    }

                                }
                                #endregion

                                #region Copy and cleanup Backup state


                                // Runs in the same iteration in which CHARACTER_BACKUP finishes,
                                // since the state was just set above.
                                if (backupState == BackupState.COPY)
                                {
                                    // Copy the state to a new file.
                                    storageSystem.BackupStorageSystem(pendingBackupTag, pendingBackupType);

                                    // Inform the database that we are done with a backup
                                    if (GameplayModule.ServerInstance != null)
                                    {
                                        GameplayModule.ServerInstance.MessageSystem.SerializeAndSendMessage(ShardsMessages.RegionToCharDB.BackupCompleteMessage.MessageName,
                                            new ShardsMessages.RegionToCharDB.BackupCompleteMessage
                                            {
                                                BackupTag = pendingBackupTag,
                                                RegionName = GameplayModule.ServerInstance.Settings.RegionAddress
                                            }, 0);

                                        // for standalone resgions, grab the time stamp to send to the players when they spawn
                                        if (GameplayModule.ServerInstance.Settings.IsStandaloneRegion)
                                        {
                                            // The text before the first '.' is parsed. For a tag
                                            // of 12345.a the value is 12345, and a tag not
                                            // starting with digits gives 0, because TryParse sets
                                            // zero on failure.
                                            string timestamp = pendingBackupTag.Split('.').FirstOrDefault();
                                            UInt64 resultstamp = 0;
                                            UInt64.TryParse(timestamp, out resultstamp);

                                            GameplayModule.ServerInstance.CharDBTimeStamp = resultstamp;
                                        }
                                    }

                                    // A shutdown that arrives during a backup ends here, after the
                                    // snapshot and the completion message.
                                    if (ShutdownState.ShouldShutdown)
                                    {
                                        storageSystem.Shutdown();
                                        ShutdownState.ShutdownComplete = true;
                                        return;
                                    }
                                   
                                    // Swap the current and previous update lists.
                                    var tempUpdates = currentBackupUpdates;
                                    currentBackupUpdates = previousBackupUpdates;
                                    previousBackupUpdates = tempUpdates;

                                    // Post the wait state and move back to processing
                                    backupState = BackupState.WAITING;
                                    isWaiting.Set(true);
                                    ShardEngineDebug.DebugLog(TraceEventType.Verbose, "[WorldStateManager::ThreadProc] Copy complete, entering wait state.");

                                    ShardEngineDebug.DebugLog(TraceEventType.Information, "[WorldStateManager::ThreadProc] Backup pools - SMALL " + WorldStateUpdate.BuffersSmall.ActiveStreamCount.ToString()
                                        + " : " + WorldStateUpdate.BuffersSmall.FreeStreamCount.ToString());
                                    ShardEngineDebug.DebugLog(TraceEventType.Information, "[WorldStateManager::ThreadProc] Backup pools - MEDIUM " + WorldStateUpdate.BuffersMedium.ActiveStreamCount.ToString()
                                        + " : " + WorldStateUpdate.BuffersMedium.FreeStreamCount.ToString());
                                    ShardEngineDebug.DebugLog(TraceEventType.Information, "[WorldStateManager::ThreadProc] Backup pools - LARGE " + WorldStateUpdate.BuffersLarge.ActiveStreamCount.ToString()
                                       + " : " + WorldStateUpdate.BuffersLarge.FreeStreamCount.ToString());
                                }

                                #endregion

                            }
                        }

                        if (backupState == BackupState.CHARACTER_BACKUP)
                        {
                            Thread.Sleep(500);
                        }
                        else
                        {
                            // Yield time to other encompassing processes
                            Thread.Sleep(1);
                        }
                    }

                }
                catch (Exception exc)
                {
                    ShardEngineDebug.DebugLog(TraceEventType.Critical, "Exception occurred in backup thread. Shutting down.");
                    ShardEngineDebug.LogException(exc);
                    // The panic message is broadcast first, because FailFast ends the process at
                    // once without running finally blocks or the using scope's dispose.
                    GameplayModule.ServerInstance.MessageSystem.SerializeAndBroadcastMessage(ShardsMessages.GlobalMessages.PanicMessage.MessageName, new ShardsMessages.GlobalMessages.PanicMessage
                    {
                        Reason = "Region " + GameplayModule.ServerInstance.Settings.RegionAddress + " backup thread experienced a fatal error."
                    }, 0);
                    System.Environment.FailFast("Fatal error");
                }

            }
        }

        /// <summary>
        /// Orders updates by ascending ObjectId only; updates with the same id compare equal
        /// whatever their type or category.
        /// </summary>
        private static int WorldStateComparer(WorldStateUpdate x, WorldStateUpdate y)
        {
                if ( x.ObjectId > y.ObjectId )
                {
                    return 1;
                }
                else if ( x.ObjectId < y.ObjectId)
                {
                    return -1;
                }
                else
                {
                    return 0;
                }
            
        }

        private void RollupBackupQueue()
        {
            // Walks from newest to oldest, so the first update seen for a slot is its latest. An
            // add is dropped to the pool if a newer add for its slot exists or if its component or
            // object is removed later. For example, add(A,X) then remove(A,X) keeps only the
            // removal, while remove(A,X) then add(A,X) keeps both, in that order.
            for (int keyIndex = currentBackupUpdates.Count - 1; keyIndex >= 0; keyIndex--)
            {
                var update = currentBackupUpdates[keyIndex];
                if (update.GetType() == typeof(WSUAddComponent))
                {
                    RolledupComponent component = new RolledupComponent()
                    {
                         ObjectId = update.ObjectId, 
                         ComponentCategory = update.ComponentCategory
                    };

                    if (deletedObjects.ContainsKey(update.ObjectId) || copiedComponents.ContainsKey(component) || deletedComponents.ContainsKey(component))
                    {
                        WSUPool.Instance.Put((WSUAddComponent)update);
                        continue;
                    }

                    copiedComponents.Add(component, false);
                }
                else if (update.GetType() == typeof(WSURemoveObject))
                {
                    if (!deletedObjects.ContainsKey(update.ObjectId))
                    {
                        deletedObjects.Add(update.ObjectId, false);
                    }
                }
                else if (update.GetType() == typeof(WSURemoveComponent))
                {
                    RolledupComponent component = new RolledupComponent()
                        {
                            ObjectId = update.ObjectId,
                            ComponentCategory = update.ComponentCategory
                        };

                    if (!deletedComponents.ContainsKey(component))
                    {
                        deletedComponents.Add(component, false);
                    }
                }

                // Inserting at the front while walking backwards rebuilds the kept updates in
                // their original order.
                previousBackupUpdates.Insert(0, update);
            }

            // The caches describe only this one pass, so they are emptied before the next call.
            deletedObjects.Clear();
            copiedComponents.Clear();
            deletedComponents.Clear();
            currentBackupUpdates.Clear();
            // The swap leaves the rolled-up list as currentBackupUpdates and the emptied input
            // list as previousBackupUpdates.
            var tmpQueue = currentBackupUpdates;
            currentBackupUpdates = previousBackupUpdates;
            previousBackupUpdates = tmpQueue;
        }

        /// <summary>
        /// Must be called from a thread other than the worker, since it spins until the worker sets
        /// ShutdownComplete. The memory pools are destroyed only after that.
        /// </summary>
        public static void Shutdown()
        {
            if (instance != null)
            {
                instance.ShutdownState.ShouldShutdown = true;

                while (!instance.ShutdownState.ShutdownComplete)
                {
                    Thread.Sleep(1);
                }

                WorldStateUpdate.DestroyMemoryBackingPools();
                instance = null;
            }
        }
    }
}
