/*
 * Runs one game region. The constructor sets the starting handshake state, creates trace logs and
 * registers message handlers, and Instantiate starts ThreadProc on its own thread. ThreadProc
 * pumps messages while handshake replies move initState through the login or cluster handshake to
 * the char DB connection, and then BeginSimulation loads the world. Each later frame applies new
 * settings, runs command files, processes messages, updates objects and users, reports status,
 * drives standalone world changes and starts flagged backups. Most handlers decode a message and
 * pass it to User, the commerce dispatch, the object database or a Lua event.
 */
using CoreUtil;
using MessageCore;
using ServerShared;
using ShardsInternalMessages;
using ShardsMessages;
using ShardsMessages.ClientToRegion;
using ShardsMessages.ClusterControlToRegion;
using ShardsMessages.LoginToRegion;
using ShardsMessages.RegionToClusterControl;
using ShardsMessages.RegionToLogin;
using Gameplay.PublicLua;
using SIMaths = CoreUtil.ShardEngineMath;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Linq;

namespace Gameplay
{
    /// <summary>
    /// Owns one region's startup handshakes, its simulation loop, world changes, backups and
    /// shutdown. Only one instance is expected at a time, reached through ServerInstance, and its
    /// loop runs on a dedicated thread started by Instantiate.
    /// </summary>
    public class GameplayModule : MessageModule
    {
        /// <summary>
        /// Set by Instantiate and cleared by DestroyInstance. The security logging in several
        /// handlers, the item purchase handler and StartBackup all read Settings or the message
        /// system through this reference, so they need a live instance.
        /// </summary>
        public static GameplayModule ServerInstance = null;
        public static CoreUtil.MapGen.Generator MapGenerator = null;

        /// <summary>
        /// Base log file names. Each Create...Tracer method below turns one of these into a full
        /// path by adding the region address as a prefix, when one is set, and then putting
        /// Settings.LogPath in front.
        /// </summary>
        private string logFileName = "Gameplay.log";
        private string chatLogFileName = "ChatLog.log";
        private string connectLogFileName = "ConnectLog.log";
        private string debugLogFileName = "Debug.log";
        private string securityLogFileName = "SecurityLog.log";
        /// <summary>
        /// The file level used by every file listener except the debug log, which is built with
        /// SourceLevels.All instead.
        /// </summary>
        private SourceLevels initialLogFileLevel = SourceLevels.Information;
        /// <summary>
        /// This console level applies only to the gameplay tracer. The connect and security tracers
        /// pass SourceLevels.Information directly, and the chat and debug tracers have no console
        /// listener at all.
        /// </summary>
        private SourceLevels initialConsoleLevel = SourceLevels.Information;

        /// <summary>
        /// A read-only CLR memory counter for this process, assigned by CreateCounters. It stays
        /// null until CreateCounters reaches it, so PerformanceCountersCreated is the flag to check
        /// before reading.
        /// </summary>
        public static PerformanceCounter BytesAllocatedPerSecond;
        /// <summary>
        /// Set to the current UTC time in CreateCounters, next to TimeLastReadCounters. Nothing
        /// else in this class writes it.
        /// </summary>
        public static DateTime LastBytesReadTime;

        /// <summary>
        /// The percentage of time this process spends in garbage collection, taken from the same
        /// CLR memory category as the allocation counter.
        /// </summary>
        public static PerformanceCounter GCPercentTime;

        /// <summary>
        /// The value stored for each region address in clusterRegions. It is filled from the status
        /// list in the cluster handshake response and from later active status updates, and the
        /// entry is removed when a region reports itself inactive.
        /// </summary>
        public class ClusterRegionInfo
        {
            public string WorldName;
            public string SubregionName;
        }

        /// <summary>
        /// The running total of exceptions thrown in this process, taken from the CLR exceptions
        /// category.
        /// </summary>
        public static PerformanceCounter ExceptionCountTotal;

        /// <summary>
        /// Initialised to the UTC time at which the counters were created.
        /// </summary>
        public static DateTime TimeLastReadCounters;

        public static bool PerformanceCountersCreated = false;

        /// <summary>
        /// A failure here is only logged, and PerformanceCountersCreated stays false. Readers must
        /// check that flag before using the counters.
        /// </summary>
        public static void CreateCounters()
        {
            try
            {
                // The current process name is used as the counter instance name, so all three
                // counters follow this process only.
                string processName = Process.GetCurrentProcess().ProcessName;

                // Counters are created only when the process has a name, because the process name
                // is used as the counter instance.
                if (processName != "")
                {
                    // The fourth argument makes each counter read-only. If a constructor fails,
                    // for example because the category is not registered on the machine, it throws
                    // into the catch below.
                    BytesAllocatedPerSecond = new PerformanceCounter(
                        ".NET CLR Memory",
                        "Allocated Bytes/sec",
                        processName, true);

                    GCPercentTime = new PerformanceCounter(
                        ".NET CLR Memory",
                        "% Time in GC",
                        processName, true);

                    ExceptionCountTotal = new PerformanceCounter(
                        ".NET CLR Exceptions",
                        "# of Exceps Thrown",
                        processName, true);

                    // The flag is set only after all three constructors succeed. If a later
                    // counter throws, the earlier ones stay assigned while the flag remains false.
                    PerformanceCountersCreated = true;

                    // Both timestamps start at the moment the counters are created.
                    TimeLastReadCounters = DateTime.UtcNow;
                    LastBytesReadTime = DateTime.UtcNow;
                }
            }
            catch
            {
                // Every exception is swallowed here, so a region still starts when the counters
                // cannot be registered; the console line is the only trace of the failure.
                System.Console.WriteLine("Unable to register .NET performance counters.");
            }
        }

        /// <summary>
        /// A copy of CharDBTimeStamp taken when a world change starts. WorldChangeWaiting compares
        /// the live value against it and moves on once the two differ.
        /// </summary>
        public ulong LastCharDBTimeStamp;

        /// <summary>
        /// The hand-off slot between UpdateSettings, which may run on any thread, and the
        /// simulation loop, which swaps the object in once per frame under UpdatedSettingsLock.
        /// Only the newest object is kept, so two calls within one frame apply just the second.
        /// </summary>
        private static GameplaySettings UpdatedSettings = null;
        private static Object UpdatedSettingsLock = new Object();
        /// <summary>
        /// The namespaces passed to the base MessageModule constructor, together with the module
        /// name "gameplay".
        /// </summary>
        private static List<string> gameplayNamespaces = new List<string>() { "Gameplay", "LoginShared", "SharedClient", "SharedCharDB", "Global" };

        /// <summary>
        /// Keyed by region address and exposed through ClusterRegions. Entries are added only when
        /// absent, so the first world and subregion names recorded for an address stay until that
        /// address is removed.
        /// </summary>
        private ThreadSafeDictionary<string, ClusterRegionInfo> clusterRegions = new ThreadSafeDictionary<string, ClusterRegionInfo>();
        private GlobalVars globalVars = new GlobalVars();
        /// <summary>
        /// Updated in bulk by HandleCachedCharHeaderUpdateMessage and exposed through
        /// CharInfoCache.
        /// </summary>
        private CharacterInfoCache charInfoCache = new CharacterInfoCache();

        public MessageCore.MessageSystem MessageSystemInstance
        {
            get { return messageSystem; }
        }

        /// <summary>
        /// Replaced as a whole when UpdatedSettings is set. It is also edited in place by the
        /// constructor (LogPath) and by a world change (world name, region address, subregion and
        /// object thread count).
        /// </summary>
        public GameplaySettings Settings;
        /// <summary>
        /// Becomes true at the end of BeginSimulation. While it is true, the main loop cannot exit
        /// before a shutdown backup starts. While it is false, StartBackup replies at once, and
        /// losing cluster control also requests a restart.
        /// </summary>
        private bool simulationStarted;
        /// <summary>
        /// Once any backup request carries ShutdownOnComplete, this stays true. Each shutdown frame
        /// requests a backup until it is true, which makes that request happen once.
        /// </summary>
        private bool shutdownBackupStarted;
        /// <summary>
        /// Null until the chardb module connects, and null again after it disconnects.
        /// CharDBConnected is only a null test on this field.
        /// </summary>
        private string charDBSessionId;
        /// <summary>
        /// Null until cluster control connects. While it is null, region-to-region sends are
        /// dropped and cluster status reports are not sent.
        /// </summary>
        private string clusterControlSessionId;
        /// <summary>
        /// Set when the login handshake is sent and cleared on a login disconnect or a cluster
        /// handoff. It gates standalone status reports and the shutdown notice sent to the login
        /// server.
        /// </summary>
        private bool loginServerConnected;

        /// <summary>
        /// The gap between periodic status reports, in milliseconds: 10000 ms is ten seconds.
        /// </summary>
        private static readonly ulong c_RegionStatusUpdateFreqMS = 10000;
        /// <summary>
        /// The simulation time in milliseconds at which the next periodic status report is due.
        /// Zero means it is due at once, and the disconnect handlers set zero so that a report goes
        /// out as soon as a connection returns.
        /// </summary>
        private ulong nextRegionStatusUpdate;

        /// <summary>
        /// The first five values form the startup path in order, although a standalone region with
        /// no login server starts at CharDBConnection. The last four form the standalone world
        /// change cycle, which returns to Complete.
        /// </summary>
        public enum InitializationState
        {
            LoginHandshake,
            /// <summary>
            /// Entered from HandleClusterHandoff, and left when cluster control accepts the region
            /// handshake.
            /// </summary>
            ClusterHandshake,
            /// <summary>
            /// Reached from the login handshake response, from the cluster handshake response, or
            /// directly in the constructor for a standalone region with no login server.
            /// </summary>
            CharDBConnection,
            /// <summary>
            /// Set by ThreadProc once the char DB session exists. Reaching it ends the startup wait
            /// loop.
            /// </summary>
            StartSimulation,
            Complete,
            /// <summary>
            /// Set by ChangeWorld. The main loop handles this state and the three after it only
            /// when Settings.IsStandaloneRegion holds.
            /// </summary>
            WorldChangeInit,
            WorldChangeWaiting,
            WorldChangeReady,
            WorldChangeWaitingOnPlugins,
        }
        /// <summary>
        /// Written by the handshake handlers, by ChangeWorld and by ThreadProc. ThreadProc's first
        /// loop ends only at StartSimulation or on shutdown.
        /// </summary>
        private InitializationState initState;

        /// <summary>
        /// False through startup, during world change teardown and from the start of shutdown.
        /// Besides feeding the status reports, it gates object messages that arrive from other
        /// regions.
        /// </summary>
        private bool acceptingUsers;
        /// <summary>
        /// Standalone regions stamp this in BeginSimulation; cluster regions copy it from the
        /// cluster handshake response.
        /// </summary>
        private DateTime serverStartTime;
        public DateTime ServerStartTime { get { return serverStartTime; } }

        /// <summary>
        /// Cluster regions receive this value in the handshake response, and anything can change it
        /// through the public setter. BeginSimulation and the world change both pass it to
        /// WorldStateManager.Create as the state to load.
        /// </summary>
        private ulong charDBTimeStamp;
        public ulong CharDBTimeStamp
        {
            get { return charDBTimeStamp; }
            set { charDBTimeStamp = value; }
        } 

        /// <summary>
        /// Created in ThreadProc only when a login server address is configured, and dropped on a
        /// cluster handoff. OnModuleConnect rejects every "login" connection while it is null.
        /// </summary>
        private RemoteMessageProcessor loginMessageClient;
        /// <summary>
        /// The connection to cluster control, created in HandleClusterHandoff under the processor
        /// name "RegionToCluster", which shutdown later closes by that name.
        /// </summary>
        private RemoteMessageProcessor clusterMessageClient;

        /// <summary>
        /// The user id taken from the cluster handoff and sent in the cluster handshake. It stays
        /// null if no handoff arrives.
        /// </summary>
        private string serverAdminUserId;

        /// <summary>
        /// The targets of a pending world change. ChangeWorld writes them, and the WorldChangeInit
        /// and WorldChangeReady branches of the main loop read them.
        /// </summary>
        string worldChangeName;
        string regionAddressChangeName;
        string subRegionChangeName;
        int objectThreadChangeCount;
        bool worldChangeReloadOnly = false;
        SIMaths.Vec3 worldChangeDestLoc;

        /// <summary>
        /// Creates the instance, registers it with the message system and only then starts the
        /// simulation thread. The module is therefore registered before ThreadProc first pumps
        /// messages.
        /// </summary>
        public static void Instantiate(GameplaySettings _settings, MessageCore.MessageSystem _messageSystem)
        {
            // The constructor has already registered every handler and trace module by the time
            // the new instance is stored here.
            ServerInstance = new GameplayModule(_settings, _messageSystem);

            _messageSystem.RegisterModule(ServerInstance);

            Thread simulationThread = new Thread(ServerInstance.ThreadProc);
            simulationThread.Name = "GameplayModule";
            // Highest priority gives the frame loop precedence over normal-priority threads when
            // the scheduler chooses what to run.
            simulationThread.Priority = ThreadPriority.Highest;
            simulationThread.Start();
        }

        /// <summary>
        /// This may be called from any thread. It only writes the lock-protected slot, and the
        /// simulation loop applies the new settings at the start of its next frame.
        /// </summary>
        public static void UpdateSettings(GameplaySettings _settings)
        {
            lock (UpdatedSettingsLock)
            {
                UpdatedSettings = _settings;
            }
        }

        /// <summary>
        /// Refuses to run while shutdown is unfinished. Once ThreadProc has set ShutdownComplete,
        /// either on a normal exit or in its crash handler, the static reference is cleared. A null
        /// ServerInstance passes straight through.
        /// </summary>
        public static void DestroyInstance()
        {
            // Destroying the instance before shutdown completes would leave the simulation thread
            // running with no reference to it, so it is refused.
            if (ServerInstance != null && !ServerInstance.ShutdownState.ShutdownComplete)
            {
                throw new ShardsException("[GameplayModule::DestroyInstance] You must first complete the shutdown process!");
            }

            // kill the server reference
            ServerInstance = null;
            ShardEngineDebug.DebugLog(TraceEventType.Information, "[EAC] Disposing of EAC runtime");
        }

        /// <summary>
        /// Builds a module named "gameplay", chooses the starting initState from the settings,
        /// normalises LogPath, creates five trace modules and registers the handlers. No thread is
        /// started and no connection is opened here.
        /// </summary>
        public GameplayModule(GameplaySettings _gameplaySettings, MessageCore.MessageSystem _messageSystem)
            : base(_messageSystem, "gameplay", gameplayNamespaces)
        {
            Settings = _gameplaySettings;

            // Performance counters are created only for standalone regions.
            if(Settings.IsStandaloneRegion)
                CreateCounters();

            // The startup line records the region address, the user limit and the client version
            // this build reports.
            ShardEngineDebug.DebugLog(TraceEventType.Information, "[GameplaySimulation] Region: " + Settings.RegionAddress + ", MaxUsers: " + Settings.MaxUsers + ", v" + SettingsCommon.c_clientVersion);

            ShardEngineDebug.DebugLog(TraceEventType.Information, "[GameplaySimulation] -- Entering Login Handshake State --");
            // Cluster regions always start here. A standalone region stays here only when a login
            // server address is configured.
            initState = InitializationState.LoginHandshake;

            // A standalone region with no login server skips the login handshake and goes straight
            // to waiting for the char DB.
            if (Settings.IsStandaloneRegion)
            {
                if (Settings.LoginServerAddress == null || Settings.LoginServerAddress == "")
                {
                    ShardEngineDebug.DebugLog(TraceEventType.Information, "[GameplaySimulation] -- Entering Central DB Connection State --");
                    // Such a region skips the login handshake entirely, and ThreadProc waits only
                    // for the chardb module to connect.
                    initState = InitializationState.CharDBConnection;
                }
            }

            // LogPath must end in "/" because the tracers below join it directly to file names.
            if (!Settings.LogPath.EndsWith("/"))
            {
                // For example, a LogPath of "logs" becomes "logs/", which makes the gameplay log
                // "logs/Gameplay.log" when no region address is set.
                Settings.LogPath += "/";
            }

            // setup the various listeners
            ShardEngineDebug.AddTraceModule("gameplay", CreateGameplayTracer());
            // Each trace module has its own name. The DebugLogScope blocks in this class pick a
            // module by that name, for example "security" for the tamper log lines.
            ShardEngineDebug.AddTraceModule("chatLog", CreateChatLogTracer());
            ShardEngineDebug.AddTraceModule("connectLog", CreateConnectLogTracer());
            ShardEngineDebug.AddTraceModule("security", CreateSecurityLogTracer());
            ShardEngineDebug.AddTraceModule("debugLog", CreateDebugTracer());

            // Log output inside this block goes to the "gameplay" trace module, in the same way
            // the "security" scope is used by the handlers below.
            using (new DebugLogScope("gameplay"))
            {
                if (Settings.IsStandaloneRegion)
                {
                    // Standalone regions use a short five-second authentication timeout.
                    UserCore.c_AUTH_TIMEOUT = TimeSpan.FromSeconds(5);

                    // Only standalone regions handle character creation and selection, character
                    // lists and client details themselves. Client requests are matched to users by
                    // session id, and char DB replies by the user id carried in the message.
                    RegisterHandler(ShardsMessages.SharedClientMessages.CreateCharacterMessage.MessageName, HandleCreateCharacterMessage);
                    RegisterHandler(ShardsMessages.SharedClientMessages.SelectCharacterMessage.MessageName, HandleSelectCharacterMessage);
                    RegisterHandler(ShardsMessages.SharedCharDBMessages.CharListMessage.MessageName, HandleCharListMessage);
                    RegisterHandler(ShardsMessages.SharedCharDBMessages.CreateCharacterResponseMessage.MessageName, HandleCreateCharacterResponseMessage);
                    RegisterHandler(ShardsInternalMessages.SharedLoginMessages.ClientDetailsMessage.MessageName, HandleClientDetailsMessage);
                }
                else
                {
                    // Only cluster regions take the handoff from the login server and the cluster
                    // control messages. That includes panic broadcasts, so a standalone region
                    // never handles PanicMessage.
                    RegisterHandler(ShardsMessages.LoginToRegion.ClusterHandoffMessage.MessageName, HandleClusterHandoff);
                    RegisterHandler(ShardsMessages.ClusterControlToRegion.RegionClusterHandshakeResponseMessage.MessageName, HandleRegionClusterHandshakeResponseMessage);
                    RegisterHandler(ShardsMessages.ClusterControlToRegion.ClusterRegionStatusUpdateMessage.MessageName, HandleClusterRegionStatusUpdateMessage);
                    RegisterHandler(ShardsMessages.ClusterControlToRegion.ServerCommandMessage.MessageName, HandleServerCommandMessage);
                    RegisterHandler(ShardsMessages.ClusterControlToRegion.ClientTransferMessage.MessageName, HandleClientTransferMessage);
                    RegisterHandler(ShardsMessages.ClusterControlToRegion.TransferRequestResponseMessage.MessageName, HandleTransferRequestResponseMessage);
                    RegisterHandler(ShardsMessages.ClusterControlToRegion.LogoutUserMessage.MessageName, HandleLogoutUserMessage);
                    RegisterHandler(ShardsMessages.ClusterControlToRegion.BanListDetailsMessage.MessageName, HandleBanListDetailsMessage);
                    RegisterHandler(ShardsMessages.GlobalMessages.PanicMessage.MessageName, HandlePanicMessage);
                }

                // Handlers registered from here on apply to both standalone and cluster regions.
                RegisterHandler(ShardsMessages.SharedClientMessages.LoginMessage.MessageName, HandleLoginMessage);
                // The client gameplay requests. Each of these handlers looks up the User for the
                // sending session and ignores a session that has no user.
                RegisterHandler(ShardsMessages.ClientToRegion.ChatMessage.MessageName, HandleChatMessage);
                RegisterHandler(ShardsMessages.ClientToRegion.GameLoadedMessage.MessageName, HandleGameLoadedMessage);
                RegisterHandler(ShardsMessages.ClientToRegion.PlayerMoveMessage.MessageName, HandlePlayerMoveMessage);
                RegisterHandler(ShardsMessages.ClientToRegion.PlayerSetFacingMessage.MessageName, HandlePlayerSetFacingMessage);
                RegisterHandler(ShardsMessages.ClientToRegion.PlayerSetLookAtMessage.MessageName, HandlePlayerSetLookAtMessage);
                RegisterHandler(ShardsMessages.ClientToRegion.RequestPickUpMessage.MessageName, HandleRequestPickUpMessage);
                RegisterHandler(ShardsMessages.ClientToRegion.RequestDropMessage.MessageName, HandleRequestDropMessage);
                RegisterHandler(ShardsMessages.ClientToRegion.RequestEquipMessage.MessageName, HandleRequestEquipMessage);
                RegisterHandler(ShardsMessages.ClientToRegion.ClientTargetResponseMessage.MessageName, HandleClientTargetResponseMessage);
                RegisterHandler(ShardsMessages.ClientToRegion.DynamicWindowResponseMessage.MessageName, HandleDynamicWindowResponseMessage);
                RegisterHandler(ShardsMessages.ClientToRegion.RequestContextMenuMessage.MessageName, HandleRequestContextMenuMessage);
                RegisterHandler(ShardsMessages.ClientToRegion.CustomContextMenuResponseMessage.MessageName, HandleCustomContextMenuResponseMessage);
                RegisterHandler(ShardsMessages.ClientToRegion.UpdateRangeOverrideMessage.MessageName, HandleUpdateRangeOverrideMessage);
                RegisterHandler(ShardsMessages.ClientToRegion.CloseContainerMessage.MessageName, HandleCloseContainerMessage);
                // The store requests. Each is forwarded to the commerce dispatch with its UUID and
                // the sending session.
                RegisterHandler(ShardsMessages.ClientToRegion.InGameStoreFinalizeGemPurchaseMessage.MessageName, HandleInGameStoreFinalizeGemPurchaseMessage);
                RegisterHandler(ShardsMessages.ClientToRegion.InGameStoreGetGemCostsMessage.MessageName, HandleInGameStoreGetGemCostsMessage);
                RegisterHandler(ShardsMessages.ClientToRegion.InGameStoreGetItemsForSectionMessage.MessageName, HandleInGameStoreGetItemsForSectionMessage);
                RegisterHandler(ShardsMessages.ClientToRegion.InGameStoreGetSectionsMessage.MessageName, HandleInGameStoreGetSectionsMessage);
                RegisterHandler(ShardsMessages.ClientToRegion.InGameStoreGetUserDataMessage.MessageName, HandleInGameStoreGetUserDataMessage);
                RegisterHandler(ShardsMessages.ClientToRegion.InGameStorePurchaseGemsMessage.MessageName, HandleInGameStorePurchaseGemsMessage);
                RegisterHandler(ShardsMessages.ClientToRegion.InGameStorePurchaseItemMessage.MessageName, HandleInGameStorePurchaseItemMessage);
                RegisterHandler(ShardsMessages.ClientToRegion.InGameStoreFinalizeSubscriptionPurchaseMessage.MessageName, HandleInGameStoreFinalizeSubscriptionPurchaseMessage);
                RegisterHandler(ShardsMessages.ClientToRegion.InGameStoreGetSubscriptionCostsMessage.MessageName, HandleInGameStoreGetSubscriptionCostsMessage);
                RegisterHandler(ShardsMessages.ClientToRegion.InGameStorePurchaseSubscriptionMessage.MessageName, HandleInGameStorePurchaseSubscriptionMessage);
                RegisterHandler(ShardsMessages.ClientToRegion.InGameStoreRedeemPromoKeyMessage.MessageName, HandleInGameStoreRedeemPromoKeyMessage);
                // The char DB replies. Most are routed by a user id inside the message rather than
                // by the session that delivered it.
                RegisterHandler(ShardsMessages.SharedCharDBMessages.DeleteCharacterResponseMessage.MessageName, HandleDeleteCharacterResponseMessage);
                RegisterHandler(ShardsMessages.SharedCharDBMessages.CachedCharHeaderUpdateMessage.MessageName, HandleCachedCharHeaderUpdateMessage);
                RegisterHandler(ShardsMessages.CharDBToRegion.RetrieveCharacterResponseMessage.MessageName, HandleRetrieveCharacterResponseMessage);
                RegisterHandler(ShardsMessages.CharDBToRegion.AssignObjectIdsMessage.MessageName, HandleAssignObjectIdsMessage);
                RegisterHandler(ShardsMessages.CharDBToRegion.StartBackupMessage.MessageName, HandleStartBackupMessage);
                RegisterHandler(ShardsMessages.CharDBToRegion.GlobalVarUpdateMessage.MessageName, HandleGlobalVarUpdateMessage);
                RegisterHandler(ShardsMessages.CharDBToRegion.GlobalVarLockGrantedMessage.MessageName, HandleGlobalVarLockGrantedMessage);
                RegisterHandler(ShardsMessages.CharDBToRegion.ResponseCharactersForUserID.MessageName, HandleResponseCharactersForUserIDMessage);
                RegisterHandler(ShardsMessages.CharDBToRegion.SaveItemToStorageResponseMessage.MessageName, HandleSaveItemToStorageResponseMessage);
                RegisterHandler(ShardsMessages.CharDBToRegion.RetrieveItemFromStorageResponseMessage.MessageName, HandleRetrieveItemFromStorageResponseMessage);
                // Registered in both modes, but on success the handler throws for a cluster
                // region, because cluster regions expect a ClusterHandoff instead.
                RegisterHandler(ShardsMessages.LoginToRegion.ServerLoginHandshakeResponseMessage.MessageName, HandleServerLoginHandshakeResponseMessage);
                RegisterHandler(ShardsInternalMessages.SharedLoginMessages.AccountPropertyUpdateMessage.MessageName, HandleAccountPropertyUpdateMessage);
                RegisterHandler(ShardsInternalMessages.SharedLoginMessages.AccountPropertyResponseMessage.MessageName, HandleAccountPropertyResponseMessage);
                RegisterHandler(ShardsInternalMessages.SharedLoginMessages.UserItemFulfillmentsMessage.MessageName, HandleUserItemFulfillmentsMessage);
                RegisterHandler(ShardsInternalMessages.SharedLoginMessages.CompleteItemFulfillmentResponseMessage.MessageName, HandleCompleteItemFulfillmentResponseMessage);
                RegisterHandler(ShardsInternalMessages.SharedLoginMessages.AddCurrencyResultMessage.MessageName, HandleAddCurrencyResultMessage);
                RegisterHandler(ShardsInternalMessages.SharedLoginMessages.AddItemFulfillmentResultMessage.MessageName, HandleAddItemFulfillmentResultMessage);
                // Messages relayed from other regions. Both handlers drop them until
                // acceptingUsers is true.
                RegisterHandler(ShardsMessages.RegionToRegion.GlobalObjectMessage.MessageName, HandleGlobalObjectMessage);
                RegisterHandler(ShardsMessages.RegionToRegion.RemoteObjectMessage.MessageName, HandleRemoteObjectMessage);
            }
        }

        /// <summary>
        /// This only records the target and sets the state. The world change itself runs on the
        /// simulation thread, and only in standalone mode.
        /// </summary>
        public void ChangeWorld(bool _reloadOnly, string _regionName, string _worldName, string _subRegionName, int _objectThreadCount, SIMaths.Vec3 _destinationLoc)
        {
            regionAddressChangeName = _regionName;
            worldChangeName = _worldName;
            subRegionChangeName = _subRegionName;
            objectThreadChangeCount = _objectThreadCount;
            worldChangeReloadOnly = _reloadOnly;
            worldChangeDestLoc = _destinationLoc;

            // The state is written after all the targets. Calling this again before a change
            // finishes restarts the cycle at WorldChangeInit with the new targets.
            initState = InitializationState.WorldChangeInit;
        }

        /// <summary>
        /// Replaced by a new VM on every world change; GlobalVM always returns the current one.
        /// </summary>
        LuaVM globalVM;

        public LuaVM GlobalVM
        {
            get { return globalVM; }
        }
        
        /// <summary>
        /// Loads templates, world data, collision, the Lua VM, world state and the object database,
        /// in that order. Each step uses data loaded by the ones before it.
        /// </summary>
        public void BeginSimulation(bool _forceNew)
        {
            using (new DebugLogScope("gameplay"))
            {
                // Settings.IsRemote must be true. The exception stops startup before anything is
                // loaded.
                if (!Settings.IsRemote)
                    throw new Exception("[GameplayModule::Initialize] Remote gameplay module can not be run from within Unity client");
                
                if (Settings.IsStandaloneRegion)
                {
                    // Cluster regions already hold a start time from the cluster handshake, so
                    // only standalone regions stamp it here.
                    serverStartTime = DateTime.UtcNow;
                }
                    
                // IsRemote is already known to be true at this point, so the argument comes down
                // to AuthenticationEnabled alone.
                AccessListManager.Initialize(Settings.IsRemote && Settings.AuthenticationEnabled);

                ObjectProvider.LoadTemplates();

                WorldDataManager dataManager = new WorldDataManager();
                dataManager.Load();

                // Collision is sized from the map extents that dataManager.Load has just read.
                GameplayCollision.Initialize(dataManager.MapExtents);

                // The static Lua setup runs only here. The world change path creates a new VM
                // without calling it again.
                LuaVM.LuaStaticInit();

                globalVM = new LuaVM("Global");
                globalVM.Initialize();

                // For example, RegionAddress "r1" with WorldName "forest" gives "r1.forest", and a
                // null or empty address gives just "forest".
                string worldPath = Settings.WorldName;

                // World state is stored under "address.world" when a region address is set, or
                // under the world name alone otherwise.
                if(Settings.RegionAddress != null && Settings.RegionAddress != "")
                {
                    worldPath = Settings.RegionAddress + "." + Settings.WorldName;
                }


                // ThreadProc always passes false for _forceNew. charDBTimeStamp holds whatever the
                // handshake or the setter stored before this call.
                WorldStateManager.Create(worldPath, _forceNew, charDBTimeStamp);
                
                // The object database is built last, from the same world data that sized the
                // collision map.
                ObjectDatabase.Create(dataManager);
                // This stays false if any step above throws; the exception then reaches
                // ThreadProc's catch.
                simulationStarted = true;
            }
        }
        /// <summary>
        /// Becomes true once OnModuleConnect stores the chardb session id, and false again on a
        /// chardb disconnect.
        /// </summary>
        public bool CharDBConnected { get { return charDBSessionId != null; } }
        public string CharDBSessionId { get { return charDBSessionId; } }

        public string ClusterControlSessionId { get { return clusterControlSessionId; } }

        public bool LoginServerConnected { get { return loginServerConnected; } }

        public ThreadSafeDictionary<string, ClusterRegionInfo> ClusterRegions { get { return clusterRegions; } }

        public GlobalVars GlobalVars { get { return globalVars; } }

        public CharacterInfoCache CharInfoCache { get { return charInfoCache; } }

        public bool AcceptingUsers { get { return acceptingUsers; } }


        /// <summary>
        /// The number of seconds between checks for a command file.
        /// </summary>
        private static readonly uint fileCommandCheckFreqSecs = 3;
        /// <summary>
        /// Static, so any instance shares it. Its starting value of zero makes the first frame
        /// check at once.
        /// </summary>
        private static uint fileCommandNextUpdateSecs = 0;

        /// <summary>
        /// Set by StartBackup and cleared by the main loop just before it hands the snapshot to the
        /// world state manager. While it is set, the main loop cannot exit.
        /// </summary>
        private bool pendingBackupRequest = false;

        /// <summary>
        /// The entry point of the simulation thread. It connects to the login server when one is
        /// configured, waits for the handshakes, starts the simulation, runs the frame loop and
        /// then tears everything down. Any exception ends it in the catch, which marks shutdown
        /// complete with Error set.
        /// </summary>
        public void ThreadProc()
        {
            using (new DebugLogScope("gameplay"))
            {
                try
                {

                    // The commerce dispatch is initialised before any connection is opened.
                    Commerce.CommerceNetworkDispatch.InitCommerceDispatch();

                    if (Settings.LoginServerAddress != null && Settings.LoginServerAddress != "")
                    {
                        // The address is expected in "host:port" form. If the colon is missing,
                        // parts[1] throws, and the catch below turns that into a panic.
                        string[] parts = Settings.LoginServerAddress.Split(':');

                        // For example, "name:5000" gives loginHost "name" and loginPort 5000. With
                        // more than one colon, only the first two pieces are used.
                        string loginHost = parts[0];
                        int loginPort = int.Parse(parts[1]);

                        // HandleClusterHandoff and the shutdown code later close this processor by
                        // its name, "RegionToLogin".
                        loginMessageClient = RemoteMessageProcessor.InstantiateClient(messageSystem,
                            "RegionToLogin", loginHost, loginPort, true, 0,
                            RemoteMessageProcessor.AllNamespaces);
                    }

                    // initialization state
                    while (!ShutdownState.ShouldShutdown && initState != InitializationState.StartSimulation)
                    {
                        // Messages are pumped here so that handshake replies can move initState
                        // forward. Each pass sleeps one millisecond.
                        ProcessMessages();
                        Thread.Sleep(1);

                        // CharDBConnected becomes true when OnModuleConnect records the chardb
                        // session. This is the last step before the simulation starts.
                        if (initState == InitializationState.CharDBConnection && CharDBConnected)
                        {
                            ShardEngineDebug.DebugLog(TraceEventType.Information, "[GameplaySimulation] -- Entering Simulation State --");
                            // This is the only place that sets StartSimulation, and setting it
                            // ends this loop.
                            initState = InitializationState.StartSimulation;
                        }
                    }

                    // If shutdown was requested during startup, BeginSimulation is skipped and
                    // simulationStarted stays false.
                    if (!ShutdownState.ShouldShutdown)
                    {
                        using (var scope = new FrameTimeScope("Gameplay"))
                        {
                            BeginSimulation(false);
                        }
                        ShardEngineDebug.DebugLog(TraceEventType.Information, "[GameplaySimulation] -- Initialization Complete --");
                        // Complete is also the state that the world change cycle returns to.
                        initState = InitializationState.Complete;
                    }


                    // This delays accepting users for ten loop iterations after startup. The first
                    // status update to report acceptingUsers as true is sent when the count
                    // reaches zero.
                    int acceptUsersDelayCounter = 10;
                    // The loop keeps running while a backup is pending, or users are still
                    // connected, even after shutdown is requested. That lets players be logged out
                    // and a requested backup (every shutdown asks for one) finish before teardown.
                    while (pendingBackupRequest || !ShutdownState.ShouldShutdown || User.Count > 0 || (simulationStarted && !shutdownBackupStarted))
                    {
                        // If shutdown came before the simulation started and no users or backups
                        // are pending, the loop condition is false at once and no frame runs at
                        // all.
                        using (var scope = new FrameTimeScope("Gameplay"))
                        {
                            // Frame one takes the counter from 10 to 9 and frame ten takes it from
                            // 1 to 0. After that the counter stays at 0 and the block is skipped.
                            if (acceptUsersDelayCounter > 0)
                            {
                                acceptUsersDelayCounter--;
                                if (acceptUsersDelayCounter == 0)
                                {
                                    ShardEngineDebug.DebugLog(TraceEventType.Information, "[GameplaySimulation] -- Accepting Users --");
                                    acceptingUsers = true;
                                    SendRegionStatusUpdate();
                                }
                            }

                            //Handle Updated Settings
                            lock (UpdatedSettingsLock)
                            {
                                // The swap happens under the same lock that UpdateSettings takes,
                                // so a settings object is never half applied.
                                if (UpdatedSettings != null)
                                {
                                    ShardEngineDebug.DebugLog(TraceEventType.Information, "[GameplaySimulation] -- Settings reloaded --");
                                    // The settings object is replaced as a whole. Edits made in
                                    // place earlier, such as a world change's new names, survive
                                    // only if the new object carries them too.
                                    Settings = UpdatedSettings;
                                    UpdatedSettings = null;
                                }
                            }

                            // check for file commands every so often
                            CheckForCommandFile();

                            // Once shutdown is requested, every frame asks all users to log out.
                            // The loop then waits for User.Count to reach zero before exiting.
                            if (ShutdownState.ShouldShutdown)
                            {
                                // A shutdown asked for otherwise than by the char DB (a signal)
                                // takes the same path: users logged out, then the world backed up.
                                if (!shutdownBackupStarted)
                                {
                                    // The tag is the current Unix time in seconds followed by
                                    // ".shutdown". Because ShutdownOnComplete is true, StartBackup
                                    // sets shutdownBackupStarted, so this request is made only
                                    // once. If the simulation never started, StartBackup just
                                    // reports completion.
                                    StartBackup(new ShardsMessages.CharDBToRegion.StartBackupMessage
                                    {
                                        BackupTag = DateTimeOffset.UtcNow.ToUnixTimeSeconds() + ".shutdown",
                                        BackupType = ShardsMessages.CharDBToRegion.StartBackupMessage.RequestedBackupType.Hourly,
                                        ShutdownOnComplete = true,
                                    });
                                }
                                // This repeats every shutdown frame, until User.Count reaches
                                // zero.
                                User.LogoutAllUsers();
                            }

                            using (new FrameTimeScope("Messages"))
                            {
                                // Handlers for incoming messages run here, before objects and
                                // users are updated in the same frame.
                                ProcessMessages();
                            }

                            // No world yet while the region waits for the char DB.
                            ObjectDatabase.Instance?.DoUpdate();

                            using (new FrameTimeScope("Users"))
                            {
                                // Users are updated after the messages and the object database in
                                // every frame.
                                User.UpdateAllUsers();
                            }

                            // Status is reported only when the matching upstream connection
                            // exists: the login server for a standalone region, cluster control
                            // otherwise. Reports then repeat every c_RegionStatusUpdateFreqMS
                            // milliseconds.
                            if (((Settings.IsStandaloneRegion && loginServerConnected) || (!Settings.IsStandaloneRegion && clusterControlSessionId != null)) &&
                                ShardsSimulationTime.TimeMS >= nextRegionStatusUpdate)
                            {
                                // The next deadline is set from the current time rather than the
                                // previous deadline, so a slow frame delays later reports instead
                                // of causing a burst of them.
                                nextRegionStatusUpdate = ShardsSimulationTime.TimeMS + c_RegionStatusUpdateFreqMS;
                                // Each report uses the current acceptingUsers value, so it tells
                                // upstream whether this region takes new players.
                                SendRegionStatusUpdate();
                            }

                            // handle world change
                            if (Settings.IsStandaloneRegion)
                            {
                                if (initState == InitializationState.WorldChangeInit)
                                {
                                    // The current timestamp is recorded before the backup is
                                    // requested, so the next state can detect when it changes.
                                    LastCharDBTimeStamp = CharDBTimeStamp;

                                    // The region address gets the prefix "local."; for example,
                                    // "r2" becomes "local.r2".
                                    User.StartWorldChangeAllUsers("local." + regionAddressChangeName, worldChangeReloadOnly, worldChangeDestLoc);

                                    // Asks the char DB for a backup. Completion shows up as a
                                    // change in CharDBTimeStamp, which the next state watches.
                                    messageSystem.SerializeAndSendMessage(ShardsMessages.RegionToCharDB.BackupRequestMessage.MessageName,
                                        new ShardsMessages.RegionToCharDB.BackupRequestMessage(), 0, MessageProcessingOptions.None);

                                    // From here on, the loop polls the timestamp once per frame.
                                    initState = InitializationState.WorldChangeWaiting;

                                }
                                else if (initState == InitializationState.WorldChangeWaiting)
                                {

                                    // The char DB timestamp changes once the backup requested in
                                    // WorldChangeInit has been applied. That change is the signal
                                    // that the world state is safe to tear down.
                                    if (CharDBTimeStamp != LastCharDBTimeStamp)
                                    {
                                        // The next frame starts checking whether all users are
                                        // ready.
                                        initState = InitializationState.WorldChangeReady;
                                    }
                                }
                                else if (initState == InitializationState.WorldChangeReady)
                                {

                                    // Teardown waits until every user has reached the world-change
                                    // point. Otherwise objects could be destroyed under a user who
                                    // is still being migrated.
                                    if (User.AllUsersReadyForWorldChange())
                                    {
                                        // The listen port is passed as a string because the port
                                        // does not change across a world change; only the world
                                        // and region names change.
                                        User.FinishWorldChangeAllUsers(regionAddressChangeName, worldChangeName, Settings.ListenPort.ToString());
                                        // The region is marked unavailable before teardown so the
                                        // login server stops routing players here while the world
                                        // reloads.
                                        acceptingUsers = false;
                                        SendRegionStatusUpdate();
                                        // The order here mirrors the shutdown sequence: stop the
                                        // object database, then the world state, collision, object
                                        // pools and templates. Later objects can still reference
                                        // earlier ones while they shut down.
                                        ObjectDatabase.ShutdownInstance();
                                        // The world state is shut down only after the object
                                        // database has stopped.
                                        WorldStateManager.Shutdown();
                                        GameplayCollision.DestroyCollisionMap();
                                        ObjectDatabase.DestroyInstance();
                                        WSUPool.DestroyInstance();
                                        // Templates go last, after every object pool that could
                                        // refer to them has been destroyed.
                                        ObjectProvider.UnloadTemplates();

                                        // This reclaims the old world's memory before the new
                                        // world's templates and map are loaded.
                                        System.GC.Collect();
                                        // The new names go into Settings before the new world is
                                        // loaded, because the loaders below read their paths from
                                        // Settings.
                                        Settings.WorldName = worldChangeName;
                                        // Later standalone status reports send the new WorldName
                                        // as curMaps.
                                        Settings.RegionAddress = regionAddressChangeName;
                                        Settings.Subregion = subRegionChangeName;
                                        Settings.ObjectThreadCount = objectThreadChangeCount;

                                        // The reload follows BeginSimulation's order: templates,
                                        // world data, collision, the Lua VM, world state and then
                                        // the object database. The access lists and the static Lua
                                        // setup are not repeated.
                                        ObjectProvider.LoadTemplates();

                                        WorldDataManager dataManager = new WorldDataManager();
                                        dataManager.Load();

                                        GameplayCollision.Initialize(dataManager.MapExtents);

                                        // The old VM reference is dropped, and GlobalVM returns
                                        // this one from now on.
                                        globalVM = new LuaVM("Global");
                                        globalVM.Initialize();
                                        
                                        // The same rule as in BeginSimulation: "address.world"
                                        // when an address is set, otherwise the world name alone.
                                        string worldPath = Settings.WorldName;
                                        if (Settings.RegionAddress != null && Settings.RegionAddress != "")
                                        {
                                            worldPath = Settings.RegionAddress + "." + Settings.WorldName;
                                        }

                                        // The timestamp passed here is charDBTimeStamp, which
                                        // holds the post-backup value. The new world therefore
                                        // loads the state that was just saved. Passing false means
                                        // existing state is reused rather than recreated.
                                        WorldStateManager.Create(worldPath, false, charDBTimeStamp);

                                        // Built from the freshly loaded world data, as at startup.
                                        ObjectDatabase.Create(dataManager);
                                        // The WorldChangeWaitingOnPlugins branch has no further
                                        // condition, so the next frame reopens the region.
                                        initState = InitializationState.WorldChangeWaitingOnPlugins;
                                    }

                                } else if (initState == InitializationState.WorldChangeWaitingOnPlugins) {
                                    // Leaving WorldChangeWaitingOnPlugins reopens the region and
                                    // returns it to the normal Complete state.
                                    acceptingUsers = true;
                                    SendRegionStatusUpdate();
                                    initState = InitializationState.Complete;
                                }
                            }


                            // The backup starts only while the world state manager reports that it
                            // is waiting. Otherwise the request stays pending and is tried again
                            // next frame.
                            if (pendingBackupRequest && WorldStateManager.Instance.IsWaiting)
                            {
                                // During shutdown the backup waits until every user is gone, so
                                // their objects are saved in their final state. Outside shutdown
                                // it runs at once.
                                if (!ShutdownState.ShouldShutdown || User.GetUserCount() == 0)
                                {
                                    // Cleared before the snapshot, so a backup requested after
                                    // this point is flagged again and runs on a later frame.
                                    pendingBackupRequest = false;
                                    // The list of active user objects must be given to the world
                                    // state manager before the backup flag is set. The backup
                                    // thread reads the list as soon as it sees the flag.
                                    WorldStateManager.Instance.ActiveUserObjectIds = User.GetAllUserObjectsId();
                                    // The flag also tells the world state manager to use the tag
                                    // and type that StartBackup stored.
                                    WorldStateManager.Instance.BackupRequested.Set(true);
                                    // This blocks the simulation thread until the backup thread
                                    // clears the flag. The world cannot change while the snapshot
                                    // is being taken.
                                    while (WorldStateManager.Instance.BackupRequested.Get())
                                    {
                                        // The flag is polled once per millisecond.
                                        Thread.Sleep(1);
                                    }
                                }
                            }
                        }

                        // A one-millisecond pause ends every frame, outside the timed scope.
                        Thread.Sleep(1);
                    }

                    // Reached once the loop condition fails: shutdown was requested, no users are
                    // left, no backup is pending and, if the simulation ran, the shutdown backup
                    // has started.
                    ShardEngineDebug.DebugLog(TraceEventType.Information, "[GameplayModule::ThreadProc] Beginning shutdown");
                    acceptingUsers = false;
                    // The last status report tells upstream that this region no longer takes
                    // users.
                    SendRegionStatusUpdate();

                    // wait for the db to finish
                    ObjectDatabase.ShutdownInstance();
                    // The teardown order is the same as in a world change.
                    WorldStateManager.Shutdown();
                    GameplayCollision.DestroyCollisionMap();

                    ObjectDatabase.DestroyInstance();

                    WSUPool.DestroyInstance();

                    // Templates are unloaded last, as in the world change.
                    ObjectProvider.UnloadTemplates();

                    // hose remote connections
                    if (Settings.IsRemote)
                    {
                        // The client-facing processor is closed first.
                        messageSystem.ShutdownMessageProcessor("GameplayToClient");

                        // A standalone region sends the shutdown notice even when
                        // loginServerConnected is false. A cluster region sends it only while its
                        // login connection is marked connected.
                        if (Settings.IsStandaloneRegion ||
                            loginServerConnected)
                        {
                            messageSystem.SerializeAndSendMessage(
                                    ShardsInternalMessages.SharedLoginMessages.ServerShutdownMessage.MessageName,
                                    new ShardsInternalMessages.SharedLoginMessages.ServerShutdownMessage(),
                                    0, MessageProcessingOptions.None);

                            // The login processor is closed right after the notice is handed to
                            // the message system.
                            messageSystem.ShutdownMessageProcessor("RegionToLogin");
                        }

                        if (!Settings.IsStandaloneRegion)
                        {
                            // Only cluster regions own a "RegionToCluster" processor, created in
                            // HandleClusterHandoff.
                            messageSystem.ShutdownMessageProcessor("RegionToCluster");
                        }
                    }

                    // clean up the module
                    messageSystem.UnregisterModule(this);

                    ShardEngineDebug.DebugLog(TraceEventType.Information, "[GameplaySimulation] Shutdown complete");
                    // Set last; DestroyInstance refuses to run until this is true.
                    ShutdownState.ShutdownComplete = true;
                }
                catch (Exception except)
                {
                    // Every exception from startup, a frame, a handler or teardown ends up here,
                    // including the one HandlePanicMessage throws.
                    using (new DebugLogScope("gameplay"))
                    {
                        ShardEngineDebug.DebugLog(TraceEventType.Error, "[GameplaySimulation] Fatal exception occured. Broadcasting Panic Message.");
                        ShardEngineDebug.LogException(except);

                        // The panic is broadcast rather than sent to one session. Cluster regions
                        // that receive it throw in turn from HandlePanicMessage.
                        messageSystem.SerializeAndBroadcastMessage(ShardsMessages.GlobalMessages.PanicMessage.MessageName,
                            new ShardsMessages.GlobalMessages.PanicMessage
                            {
                                Reason = "Region " + Settings.RegionAddress + " experienced a fatal error."
                            }, 0, MessageProcessingOptions.None);

                        // ShutdownComplete is set here even though no teardown ran. This is what
                        // allows DestroyInstance to proceed after a crash.
                        ShutdownState.ShouldShutdown = true;
                        // With both flags set, the thread ends here and DestroyInstance is allowed
                        // to run.
                        ShutdownState.ShutdownComplete = true;
                        // The catch can run before BeginSimulation creates the world state
                        // manager, hence the null test.
                        if (WorldStateManager.Instance != null)
                        {
                            WorldStateManager.Instance.ShutdownState.ShouldShutdown = true;
                            WorldStateManager.Instance.ShutdownState.ShutdownComplete = true;
                        }
                        // Error and LastError let whatever watches ShutdownState tell a crash from
                        // a normal stop.
                        ShutdownState.Error = true;
                        ShutdownState.LastError = except.Message;
                    }
                }
            }
        }

        /// <summary>
        /// Dispatches on the name of the connecting module. A client connection becomes a user, and
        /// the login, chardb and clusterControl connections record their session and send the
        /// matching handshake. Other names are only logged.
        /// </summary>
        protected override void OnModuleConnect(string _sessionId, string _moduleName)
        {
            ShardEngineDebug.DebugLog(TraceEventType.Verbose, "[GameplayModule::OnModuleConnect] Module connected SessionId: " + _sessionId + ", ModuleName: " + _moduleName);

            if (_moduleName == "client")
            {
                // The user is created for this session, and later client messages find it by the
                // same session id.
                User.HandleUserConnect(_sessionId);
            }
            else if (_moduleName == "login")
            {
                // A genuine login connection arrives only through the client this module created,
                // and that client reports an empty session id. Any other "login" connection is
                // disconnected.
                if (loginMessageClient == null ||
                    _sessionId != "")
                {
                    ShardEngineDebug.DebugLog(TraceEventType.Verbose, "[GameplayModule::OnModuleConnect] Illegal login spoof detected. Session Id: " + _sessionId);
                    // The rejected session is disconnected and nothing is recorded for it.
                    messageSystem.DisconnectModule(_sessionId, _moduleName);
                    return;
                }


                // The cluster handshake carries the cluster id, while the standalone one carries
                // the server's listing details and its version instead.
                if (!Settings.IsStandaloneRegion)
                {
                    // request login from login server
                    messageSystem.SerializeAndSendMessage(_sessionId, ShardsMessages.RegionToLogin.RegionLoginHandshakeMessage.MessageName,
                        new ShardsMessages.RegionToLogin.RegionLoginHandshakeMessage
                        {
                            serverAccessCode = Settings.ServerAccessCode,
                            serverAddress = Settings.ServerAddress,
                            port = Settings.ListenPort,
                            clusterId = Settings.ClusterId
                        }, 0, MessageProcessingOptions.None);
                }
                else
                {
                    // request login from login server
                    messageSystem.SerializeAndSendMessage(_sessionId, ShardsMessages.RegionToLogin.StandaloneRegionLoginHandshakeMessage.MessageName,
                        new ShardsMessages.RegionToLogin.StandaloneRegionLoginHandshakeMessage
                        {
                            serverAccessCode = Settings.ServerAccessCode,
                            serverAddress = Settings.ServerAddress,
                            serverName = Settings.ServerName,
                            modName = Settings.Mod == null ? null : Settings.Mod.Name,
                            serverDescription = Settings.ServerDescription,
                            whitelistRequired = Settings.WhitelistRequired,
                            port = Settings.ListenPort,
                            serverListVisibility = Settings.ServerListVisibility,
                            serverVersion = SettingsCommon.c_clientVersion.ToString()
                        }, 0, MessageProcessingOptions.None);
                }

                // This is set as soon as the handshake is sent, not when it succeeds. Status
                // updates can therefore start before the login server confirms.
                loginServerConnected = true;

            }
            else if (_moduleName == "chardb")
            {
                // Stored before the handshake, so CharDBConnected turns true even when no
                // handshake is sent.
                charDBSessionId = _sessionId;

                // send handshake
                if (Settings.RegionAddress != null)
                {
                    // Sent only when RegionAddress is not null; an empty address is still sent.
                    messageSystem.SerializeAndSendMessage(_sessionId,
                        ShardsMessages.RegionToCharDB.RegionHandshakeMessage.MessageName,
                        new ShardsMessages.RegionToCharDB.RegionHandshakeMessage()
                        {
                            RegionAddress = Settings.RegionAddress

                        }, 0, MessageProcessingOptions.None);
                }
            }
            else if(_moduleName == "clusterControl")
            {
                // Storing this id also enables region-to-region sends and cluster status reports.
                clusterControlSessionId = _sessionId;
                // UserId is the serverAdminUserId from the handoff, which is null if no handoff
                // arrived.
                messageSystem.SerializeAndSendMessage(_sessionId,
                    ShardsMessages.RegionToClusterControl.RegionClusterHandshakeMessage.MessageName,
                    new ShardsMessages.RegionToClusterControl.RegionClusterHandshakeMessage()
                    {
                        UserId = serverAdminUserId,
                        RegionAddress = Settings.RegionAddress,
                        WorldName = Settings.WorldName,
                        SubregionName = Settings.Subregion,
                        MaxUsers = Settings.MaxUsers,
                        ServerAddress = Settings.ServerAddress,
                        Port = Settings.ListenPort
                    }, 0, MessageProcessingOptions.None);
            }

        }

        /// <summary>
        /// Undoes what OnModuleConnect recorded. Losing cluster control also ends the region, while
        /// losing chardb or login only clears session state.
        /// </summary>
        protected override void OnModuleDisconnect(string _sessionId, string _moduleName)
        {
            ShardEngineDebug.DebugLog(TraceEventType.Verbose, "[GameplayModule::OnModuleDisconnect] Module disconnected SessionId: " + _sessionId + ", ModuleName: " + _moduleName);

            if (_moduleName == "client")
            {
                ShardEngineDebug.DebugLog(TraceEventType.Information, "Unregistering logged out user with EAC with session ID: " + _sessionId);

                // A client session that never became a user is logged and otherwise ignored.
                if (User.GetUser(_sessionId) == null)
                {
                    ShardEngineDebug.DebugLog(TraceEventType.Error, "Tried to unregister a non-existent user from EAC with session ID: " + _sessionId);
                    return;
                }

                // The user's own logout handling runs for a known session.
                User.HandleUserLogout(_sessionId);
            }
            else if (_moduleName == "login")
            {
                // Standalone status reports stop until the login connection returns.
                loginServerConnected = false;
                // Resetting the deadline to zero makes a status report go out on the first
                // eligible frame after a reconnect.
                nextRegionStatusUpdate = 0;

            }
            else if (_moduleName == "chardb")
            {
                // initState does not change. A region still waiting in CharDBConnection keeps
                // waiting until chardb connects again.
                charDBSessionId = null;
            }
            else if (_moduleName == "clusterControl")
            {
                clusterControlSessionId = null;
                // This forces a report on the first eligible frame if the cluster connection
                // returns before shutdown finishes.
                nextRegionStatusUpdate = 0;
                ShardEngineDebug.DebugLog(TraceEventType.Information, "[GameplaySimulation][ClusterDisconnect] Lost connection to cluster control module. Shutting down");
                // From here on, shutdown takes the normal path: users are logged out, a shutdown
                // backup runs if the simulation had started, and then the world is torn down.
                ShutdownState.ShouldShutdown = true;
                // Losing cluster control always shuts the region down. If the simulation had not
                // started yet, a restart is also requested so the region can retry the handshake.
                if (!simulationStarted)
                {
                    ShutdownState.ShouldRestart = true;
                }
            }
        }



        public void BroadcastRegionToRegionMessage(string _messageName, ShardsMessages.RegionToRegion.RegionToRegionMessage _message)
        {
            // An empty target array is the only difference from a targeted send.
            SendRegionToRegionMessage(new string[0], _messageName, _message);
        }
        public void SendRegionToRegionMessage(string _targetRegion, string _messageName, ShardsMessages.RegionToRegion.RegionToRegionMessage _message)
        {
            // The single target is wrapped in a one-element array.
            SendRegionToRegionMessage(new string[] { _targetRegion }, _messageName, _message);
        }

        public void SendRegionToRegionMessage(string[] _targetRegions, string _messageName, ShardsMessages.RegionToRegion.RegionToRegionMessage _message)
        {
            // When cluster control is not connected, the message is dropped without any error.
            if (clusterControlSessionId != null)
            {
                // Cluster control receives the targets, the inner message name and the message
                // together, and relays them.
                messageSystem.SerializeAndSendMessage(clusterControlSessionId,
                    ShardsMessages.RegionToClusterControl.SendRegionToRegionMessage.MessageName,
                    new ShardsMessages.RegionToClusterControl.SendRegionToRegionMessage()
                    {
                        TargetRegions = _targetRegions,
                        RegionMessageName = _messageName,
                        Message = _message
                    }, 0, MessageProcessingOptions.None);
            }
        }

        private void HandleChatMessage(IncomingMessage _message)
        {
            // Decoding runs before the try, so a decode failure is not caught here. Only a
            // KeyNotFoundException raised while handling a known user is caught.
            ShardsMessages.ClientToRegion.ChatMessage chatMessage = messageSystem.DeserializeData<ShardsMessages.ClientToRegion.ChatMessage>(_message.Message.Data);

            try
            {

                User user = User.GetUser(_message.SessionId);

                if (user != null)
                {
                    // Chat longer than 2048 characters is dropped, and an entry is written to the
                    // security log.
                    if (chatMessage.ChatString.Length > 2048)
                    {
                        string accountId = user != null ? user.UserId : "Unknown";
                        string charName = "Unknown";
                        string ipAddress = user != null ? user.IPAddress : "Unknown";
                        UInt64 objectId = 0;
                        if (user.AttachedObject != null)
                        {
                            // The character name is read with read-only access to the object, and
                            // it stays "Unknown" when the model has no name.
                            user.AttachedObject.ExecuteReadOnly<BaseComponentModel>(delegate(BaseComponentModel model)
                            {
                                if(model.Name != null) {
                                    charName = model.Name;
                                }
                            });

                            // The object id stays 0 when the user has no attached character.
                            objectId = user.AttachedObject.ObjectId;
                        }

                        using (new DebugLogScope("security"))
                        {
                            // The doubled braces in the format are literal braces, so the line is
                            // one JSON-like object holding the region, character, ids, IP, a Unix
                            // timestamp, a type and a message.
                            string message = string.Format("{{\"region\":\"{0}\",\"character\":\"{1}\",\"characterid\":{2},\"userid\":\"{3}\",\"ip\":\"{4}\",\"ts\":{5},\"type\":\"{6}\",\"message\":\"{7}\"}}",
                                    ServerInstance.Settings.RegionAddress,
                                    charName,
                                    objectId,
                                    accountId,
                                    ipAddress,
                                    SIMaths.DateTimeHelpers.ToUnixTime(DateTime.UtcNow),
                                    "longmessage",
                                    "User sent chat message of greater than 2048 length! Length was " + chatMessage.ChatString.Length);
                            ShardEngineDebug.DebugLog(TraceEventType.Information, message);
                        }

                        // Nothing from an over-long message reaches the chat or command handling.
                        return;
                    }

                    // Chat that starts with "." is treated as a command instead of a chat message.
                    if (chatMessage.ChatString.Length > 0 && chatMessage.ChatString[0] == '.')
                    {
                        // The whole string, including the leading dot, is passed to the command
                        // handler.
                        user.HandleCommand(chatMessage.ChatString);
                    }
                    else
                    {
                        // Anything else, including an empty string, goes to ordinary chat
                        // handling.
                        user.HandleChatMessage(chatMessage);
                    }
                }
            }
            catch (KeyNotFoundException e)
            {
                ShardEngineDebug.DebugLog(TraceEventType.Error, "[GameplayModule::HandleChatMessage] User does not exist: " + e.Message);
            }

        }

        /// <summary>
        /// Unlike most client handlers, this one logs an error when no user exists for the session.
        /// </summary>
        private void HandleLoginMessage(IncomingMessage _message)
        {
            ShardsMessages.SharedClientMessages.LoginMessage loginMessage = messageSystem.DeserializeData<ShardsMessages.SharedClientMessages.LoginMessage>(_message.Message.Data);

            User user = User.GetUser(_message.SessionId);
            if (user != null)
            {
                // Authentication is bypassed only on a standalone region with authentication
                // disabled; cluster regions never bypass it.
                bool bypass = Settings.IsStandaloneRegion && !Settings.AuthenticationEnabled;
                user.HandleLogin(loginMessage, bypass);

                ShardEngineDebug.DebugLog(TraceEventType.Information, "From Server: Registering user with EAC with UserID: " + user.UserId + " and SessionID: " + user.SessionId );
            }
            else
            {
                ShardEngineDebug.DebugLog(TraceEventType.Error, "[GameplayModule::HandleLoginMessage] User does not exist for SessionId: " + _message.SessionId);
            }
        }

        private void HandleCreateCharacterMessage(IncomingMessage _message)
        {
            ShardsMessages.SharedClientMessages.CreateCharacterMessage createCharMessage =
                messageSystem.DeserializeData<ShardsMessages.SharedClientMessages.CreateCharacterMessage>(_message.Message.Data);

            User user = User.GetUser(_message.SessionId);
            if (user != null)
            {
                // Standalone only: the user found by session is asked to create the character.
                user.HandleCreateCharacter(createCharMessage);
            }
        }

        private void HandleSelectCharacterMessage(IncomingMessage _message)
        {
            ShardsMessages.SharedClientMessages.SelectCharacterMessage selectCharMessage =
                messageSystem.DeserializeData<ShardsMessages.SharedClientMessages.SelectCharacterMessage>(_message.Message.Data);

            User user = User.GetUser(_message.SessionId);
            if (user != null)
            {
                // Standalone only: the user found by session is asked to select the character.
                user.HandleSelectCharacter(selectCharMessage);
            }
        }

        private void HandleGameLoadedMessage(IncomingMessage _message)
        {
            ShardsMessages.ClientToRegion.GameLoadedMessage loadedMessage =
                messageSystem.DeserializeData<ShardsMessages.ClientToRegion.GameLoadedMessage>(_message.Message.Data);

            User user = User.GetUser(_message.SessionId);
            if (user != null)
            {
                // The decoded message is not passed on; only the fact that the client finished
                // loading matters here.
                user.HandleGameLoaded();
            }
        }    

        private void HandlePlayerMoveMessage(IncomingMessage _message)
        {
            // The user is fetched before decoding, but decoding runs even when no user exists.
            User user = User.GetUser(_message.SessionId);
            ShardsMessages.ClientToRegion.PlayerMoveMessage moveMessage = messageSystem.DeserializeData<ShardsMessages.ClientToRegion.PlayerMoveMessage>(_message.Message.Data);

            if (user != null)
            {
                // Movement from a session without a user is decoded and then discarded.
                user.HandlePlayerMove(moveMessage);
            }
        }

        private void HandlePlayerSetFacingMessage(IncomingMessage _message)
        {
            User user = User.GetUser(_message.SessionId);
            ShardsMessages.ClientToRegion.PlayerSetFacingMessage setFacingMessage = messageSystem.DeserializeData<ShardsMessages.ClientToRegion.PlayerSetFacingMessage>(_message.Message.Data);

            if (user != null)
            {
                user.HandlePlayerSetFacing(setFacingMessage);
            }
        }

        private void HandlePlayerSetLookAtMessage(IncomingMessage _message)
        {
            User user = User.GetUser(_message.SessionId);
            ShardsMessages.ClientToRegion.PlayerSetLookAtMessage setLookAtMessage = messageSystem.DeserializeData<ShardsMessages.ClientToRegion.PlayerSetLookAtMessage>(_message.Message.Data);

            if (user != null)
            {
                user.HandlePlayerSetLookAt(setLookAtMessage);
            }
        }

        private void HandleRequestPickUpMessage(IncomingMessage _message)
        {
            User user = User.GetUser(_message.SessionId);
            ShardsMessages.ClientToRegion.RequestPickUpMessage pickUpMessage = messageSystem.DeserializeData<ShardsMessages.ClientToRegion.RequestPickUpMessage>(_message.Message.Data);

            if (user != null)
            {
                user.HandleRequestPickUpMessage(pickUpMessage);
            }
        }

        private void HandleRequestDropMessage(IncomingMessage _message)
        {
            User user = User.GetUser(_message.SessionId);
            ShardsMessages.ClientToRegion.RequestDropMessage dropMessage = messageSystem.DeserializeData<ShardsMessages.ClientToRegion.RequestDropMessage>(_message.Message.Data);

            if (user != null)
            {
                user.HandleRequestDropMessage(dropMessage);
            }
        }

        private void HandleRequestEquipMessage(IncomingMessage _message)
        {
            // The user is looked up outside the try, so that the catch can report the account and
            // disconnect it.
            User user = User.GetUser(_message.SessionId);
            // A failed decode is treated as a tampered packet: it is logged to the security log
            // and the user is disconnected.
            try
            {

                ShardsMessages.ClientToRegion.RequestEquipMessage equipMessage = messageSystem.DeserializeData<ShardsMessages.ClientToRegion.RequestEquipMessage>(_message.Message.Data);

                if (user != null)
                {
                    user.HandleRequestEquipMessage(equipMessage);
                }
            }
            catch (Exception)
            {

                // Any exception, whether from decoding or from HandleRequestEquipMessage itself,
                // is logged as a tampered packet.
                string accountId = user != null ? user.UserId : "Unknown";
                string charName = "Unknown";
                // If no user exists, the IP is looked up from the session instead.
                string ipAddress = user != null ? user.IPAddress : messageSystem.GetIPAddressForSession(_message.SessionId);
                // charHandle is null when there is no user or no attached character, and objectId
                // then stays 0.
                ThreadSafeObjectHandle charHandle = user != null ? user.AttachedObject : null;
                UInt64 objectId = 0;
                if (charHandle != null)
                {
                    charHandle.ExecuteReadOnly<BaseComponentModel>(delegate(BaseComponentModel model)
                    {
                        if (model.Name != null)
                        {
                            charName = model.Name;
                        }
                    });

                    objectId = charHandle.ObjectId;
                }

                using (new DebugLogScope("security"))
                {
                    // The same JSON-like security line as in the chat check, with type
                    // "tamperedpacket".
                    string message = string.Format("{{\"region\":\"{0}\",\"character\":\"{1}\",\"characterid\":{2},\"userid\":\"{3}\",\"ip\":\"{4}\",\"ts\":{5},\"type\":\"{6}\",\"message\":\"{7}\"}}",
                            ServerInstance.Settings.RegionAddress,
                            charName,
                            objectId,
                            accountId,
                            ipAddress,
                            SIMaths.DateTimeHelpers.ToUnixTime(DateTime.UtcNow),
                            "tamperedpacket",
                            "HandleRequestEquipMessage bad protocolbuf decode");
                    ShardEngineDebug.DebugLog(TraceEventType.Information, message);
                }

                if (user != null)
                {
                    // The user is logged out with a generic reason; a session with no user is only
                    // logged.
                    user.HandleLogout("You have been disconnected.");
                }
            }
        }

        private void HandleClientTargetResponseMessage(IncomingMessage _message)
        {
            ShardsMessages.ClientToRegion.ClientTargetResponseMessage responseMessage = messageSystem.DeserializeData<ShardsMessages.ClientToRegion.ClientTargetResponseMessage>(_message.Message.Data);

            User user = User.GetUser(_message.SessionId);
            if (user != null)
            {
                user.HandleClientTargetResponseMessage(responseMessage);
            }
        }

        private void HandleDynamicWindowResponseMessage(IncomingMessage _message)
        {
            User user = User.GetUser(_message.SessionId);
            // This follows the same tamper handling as HandleRequestEquipMessage, but uses a bare
            // catch.
            try
            {
                ShardsMessages.ClientToRegion.DynamicWindowResponseMessage responseMessage = messageSystem.DeserializeData<ShardsMessages.ClientToRegion.DynamicWindowResponseMessage>(_message.Message.Data);
                if (user != null)
                {
                    user.HandleDynamicWindowResponseMessage(responseMessage);
                }
            }
            catch
            {
                string accountId = user != null ? user.UserId : "Unknown";
                string charName = "Unknown";
                // Without a user, the IP is taken from the session so that the log line can still
                // identify the sender.
                string ipAddress = user != null ? user.IPAddress : messageSystem.GetIPAddressForSession(_message.SessionId);
                ThreadSafeObjectHandle charHandle = user != null ? user.AttachedObject : null;
                UInt64 objectId = 0;
                if (charHandle != null)
                {
                    charHandle.ExecuteReadOnly<BaseComponentModel>(delegate(BaseComponentModel model)
                    {
                        if (model.Name != null)
                        {
                            charName = model.Name;
                        }
                    });

                    objectId = charHandle.ObjectId;
                }

                using (new DebugLogScope("security"))
                {
                    string message = string.Format("{{\"region\":\"{0}\",\"character\":\"{1}\",\"characterid\":{2},\"userid\":\"{3}\",\"ip\":\"{4}\",\"ts\":{5},\"type\":\"{6}\",\"message\":\"{7}\"}}",
                            ServerInstance.Settings.RegionAddress,
                            charName,
                            objectId,
                            accountId,
                            ipAddress,
                            SIMaths.DateTimeHelpers.ToUnixTime(DateTime.UtcNow),
                            "tamperedpacket",
                            "HandleDynamicWindowResponse bad protocolbuf decode");
                    ShardEngineDebug.DebugLog(TraceEventType.Information, message);
                }

                if (user != null)
                {
                    // As with equip requests, the sender is logged out after the security line is
                    // written.
                    user.HandleLogout("You have been disconnected.");
                }
            }
        }

        private void HandleRequestContextMenuMessage(IncomingMessage _message)
        {
            ShardsMessages.ClientToRegion.RequestContextMenuMessage contextMessage = messageSystem.DeserializeData<ShardsMessages.ClientToRegion.RequestContextMenuMessage>(_message.Message.Data);

            User user = User.GetUser(_message.SessionId);
            if (user != null)
            {
                // The user found by session handles the context menu request.
                user.HandleRequestContextMenuMessage(contextMessage);
            }
        }

        private void HandleCustomContextMenuResponseMessage(IncomingMessage _message)
        {
            ShardsMessages.ClientToRegion.CustomContextMenuResponseMessage responseMessage = messageSystem.DeserializeData<ShardsMessages.ClientToRegion.CustomContextMenuResponseMessage>(_message.Message.Data);

            User user = User.GetUser(_message.SessionId);
            if (user != null)
            {
                // The response to a custom context menu goes back to the user who opened it.
                user.HandleCustomContextMenuResponseMessage(responseMessage);
            }
        }

        private void HandleUpdateRangeOverrideMessage(IncomingMessage _message)
        {
            ShardsMessages.ClientToRegion.UpdateRangeOverrideMessage updateMessage = messageSystem.DeserializeData<ShardsMessages.ClientToRegion.UpdateRangeOverrideMessage>(_message.Message.Data);

            User user = User.GetUser(_message.SessionId);
            if (user != null)
            {
                // The user found by session applies the range override.
                user.HandleUpdateRangeOverrideMessage(updateMessage);
            }
        }

        private void HandleCloseContainerMessage(IncomingMessage _message)
        {
            ShardsMessages.ClientToRegion.CloseContainerMessage closeMessage = messageSystem.DeserializeData<ShardsMessages.ClientToRegion.CloseContainerMessage>(_message.Message.Data);

            User user = User.GetUser(_message.SessionId);
            if (user != null)
            {
                // The user found by session closes the container.
                user.HandleCloseContainerMessage(closeMessage);
            }
        }

        private void HandleInGameStoreGetGemCostsMessage(IncomingMessage _message)
        {
            ShardsMessages.ClientToRegion.InGameStoreGetGemCostsMessage getGemCostMessage = messageSystem.DeserializeData<ShardsMessages.ClientToRegion.InGameStoreGetGemCostsMessage>(_message.Message.Data);

            User user = User.GetUser(_message.SessionId);
            if (user != null)
            {
                // Store requests are forwarded only for sessions that have a user. The UUID lets
                // the response be matched back to the client.
                Commerce.CommerceNetworkDispatch.SendCommerceRequest(Commerce.CommerceRequestType.GET_GEM_COSTS, getGemCostMessage.UUID, _message.SessionId);
            }
        }

        private void HandleInGameStoreGetSubscriptionCostsMessage(IncomingMessage _message)
        {
            ShardsMessages.ClientToRegion.InGameStoreGetSubscriptionCostsMessage getSubCostMessage = messageSystem.DeserializeData<ShardsMessages.ClientToRegion.InGameStoreGetSubscriptionCostsMessage>(_message.Message.Data);

            User user = User.GetUser(_message.SessionId);
            if (user != null)
            {
                // The same forwarding as the gem cost request, using the subscription cost request
                // type.
                Commerce.CommerceNetworkDispatch.SendCommerceRequest(Commerce.CommerceRequestType.GET_SUBSCRIPTION_COSTS, getSubCostMessage.UUID, _message.SessionId);
            }
        }

        private void HandleInGameStoreGetItemsForSectionMessage(IncomingMessage _message)
        {
            ShardsMessages.ClientToRegion.InGameStoreGetItemsForSectionMessage itemsForSecMessage = messageSystem.DeserializeData<ShardsMessages.ClientToRegion.InGameStoreGetItemsForSectionMessage>(_message.Message.Data);

            User user = User.GetUser(_message.SessionId);
            if (user != null)
            {
                // The requested section and the client's StandaloneClient flag are added as
                // request arguments.
                Commerce.CommerceNetworkDispatch.SendCommerceRequest(Commerce.CommerceRequestType.GET_ITEMS_FOR_SECTION, itemsForSecMessage.UUID, _message.SessionId, new object[] { itemsForSecMessage.Section, itemsForSecMessage.StandaloneClient });
            }
        }

        private void HandleInGameStoreGetSectionsMessage(IncomingMessage _message)
        {
            ShardsMessages.ClientToRegion.InGameStoreGetSectionsMessage getSecMessage = messageSystem.DeserializeData<ShardsMessages.ClientToRegion.InGameStoreGetSectionsMessage>(_message.Message.Data);

            User user = User.GetUser(_message.SessionId);
            if (user != null)
            {
                // The section list is requested with no extra arguments.
                Commerce.CommerceNetworkDispatch.SendCommerceRequest(Commerce.CommerceRequestType.GET_SECTIONS, getSecMessage.UUID, _message.SessionId);
            }
        }

        private void HandleInGameStoreGetUserDataMessage(IncomingMessage _message)
        {
            ShardsMessages.ClientToRegion.InGameStoreGetUserDataMessage getUserDataMessage = messageSystem.DeserializeData<ShardsMessages.ClientToRegion.InGameStoreGetUserDataMessage>(_message.Message.Data);

            User user = User.GetUser(_message.SessionId);
            if (user != null)
            {
                // The user id comes from the session's user, not from the message.
                Commerce.CommerceNetworkDispatch.SendCommerceRequest(Commerce.CommerceRequestType.GET_USER_DATA, getUserDataMessage.UUID, _message.SessionId, new object[] { user.UserId });
            }
        }

        private void HandleInGameStorePurchaseGemsMessage(IncomingMessage _message)
        {
            ShardsMessages.ClientToRegion.InGameStorePurchaseGemsMessage purchaseGemsMessage = messageSystem.DeserializeData<ShardsMessages.ClientToRegion.InGameStorePurchaseGemsMessage>(_message.Message.Data);

            User user = User.GetUser(_message.SessionId);
            if (user != null)
            {
                // The amount and AuthToken come from the client, while the user id is the server's
                // own.
                Commerce.CommerceNetworkDispatch.SendCommerceRequest(Commerce.CommerceRequestType.PURCHASE_GEMS, purchaseGemsMessage.UUID, _message.SessionId, new object[] { user.UserId, purchaseGemsMessage.Amount, purchaseGemsMessage.AuthToken }  );
            }
        }

        private void HandleInGameStorePurchaseSubscriptionMessage(IncomingMessage _message)
        {
            ShardsMessages.ClientToRegion.InGameStorePurchaseSubscriptionMessage purchaseSubMessage = messageSystem.DeserializeData<ShardsMessages.ClientToRegion.InGameStorePurchaseSubscriptionMessage>(_message.Message.Data);

            User user = User.GetUser(_message.SessionId);
            if (user != null)
            {
                // Subscriptions follow the same argument layout as gem purchases.
                Commerce.CommerceNetworkDispatch.SendCommerceRequest(Commerce.CommerceRequestType.PURCHASE_SUBSCRIPTION, purchaseSubMessage.UUID, _message.SessionId, new object[] { user.UserId, purchaseSubMessage.Amount, purchaseSubMessage.AuthToken }  );
            }
        }

        private void HandleInGameStoreRedeemPromoKeyMessage(IncomingMessage _message)
        {
            ShardsMessages.ClientToRegion.InGameStoreRedeemPromoKeyMessage redeemPKMessage = messageSystem.DeserializeData<ShardsMessages.ClientToRegion.InGameStoreRedeemPromoKeyMessage>(_message.Message.Data);

            User user = User.GetUser(_message.SessionId);
            if (user != null)
            {
                // The promo key is sent along with the server-side user id.
                Commerce.CommerceNetworkDispatch.SendCommerceRequest(Commerce.CommerceRequestType.REDEEM_PROMO_KEY, redeemPKMessage.UUID, _message.SessionId, new object[] { user.UserId, redeemPKMessage.Key }  );
            }
        }

        private void HandleInGameStorePurchaseItemMessage(IncomingMessage _message)
        {
            ShardsMessages.ClientToRegion.InGameStorePurchaseItemMessage purchaseMessage = messageSystem.DeserializeData<ShardsMessages.ClientToRegion.InGameStorePurchaseItemMessage>(_message.Message.Data);

            User user = User.GetUser(_message.SessionId);
            if (user != null)
            {
                // The user id and cluster id come from the server, not the message, so a client
                // cannot buy on another account's behalf.
                Commerce.CommerceNetworkDispatch.SendCommerceRequest(Commerce.CommerceRequestType.PURCHASE_ITEM, purchaseMessage.UUID, _message.SessionId, new object[] { purchaseMessage.ItemId, (int) purchaseMessage.CurrencyType, user.UserId, ServerInstance.Settings.ClusterId }  );
            }
        }

        private void HandleInGameStoreFinalizeGemPurchaseMessage(IncomingMessage _message)
        {
            ShardsMessages.ClientToRegion.InGameStoreFinalizeGemPurchaseMessage purchaseMessage = messageSystem.DeserializeData<ShardsMessages.ClientToRegion.InGameStoreFinalizeGemPurchaseMessage>(_message.Message.Data);

            User user = User.GetUser(_message.SessionId);
            if (user != null)
            {
                // Finalize requests carry the order id and token from the client, together with
                // the server's user id.
                Commerce.CommerceNetworkDispatch.SendCommerceRequest(Commerce.CommerceRequestType.FINALIZE_GEM_PURCHASE, purchaseMessage.UUID, _message.SessionId, new object[] { user.UserId, purchaseMessage.OrderId, purchaseMessage.AuthToken }  );
            }
        }

        private void HandleInGameStoreFinalizeSubscriptionPurchaseMessage(IncomingMessage _message)
        {
            ShardsMessages.ClientToRegion.InGameStoreFinalizeSubscriptionPurchaseMessage purchaseMessage = messageSystem.DeserializeData<ShardsMessages.ClientToRegion.InGameStoreFinalizeSubscriptionPurchaseMessage>(_message.Message.Data);

            User user = User.GetUser(_message.SessionId);
            if (user != null)
            {
                // The same argument layout as the gem finalize request.
                Commerce.CommerceNetworkDispatch.SendCommerceRequest(Commerce.CommerceRequestType.FINALIZE_SUBSCRIPTION_PURCHASE, purchaseMessage.UUID, _message.SessionId, new object[] { user.UserId, purchaseMessage.OrderId, purchaseMessage.AuthToken }  );
            }
        }

        private void HandleCharListMessage(IncomingMessage _message)
        {
            ShardsMessages.SharedCharDBMessages.CharListMessage charListMessage = messageSystem.DeserializeData<ShardsMessages.SharedCharDBMessages.CharListMessage>(_message.Message.Data);

            // The char DB names the user, so the user is found by user id rather than by session.
            User user = User.GetUserByUserId(charListMessage.UserId);
            if (user != null)
            {
                user.HandleCharListMessage(charListMessage);
            }
        }

        private void HandleCreateCharacterResponseMessage(IncomingMessage _message)
        {
            ShardsMessages.SharedCharDBMessages.CreateCharacterResponseMessage responseMessage =
                messageSystem.DeserializeData<ShardsMessages.SharedCharDBMessages.CreateCharacterResponseMessage>(_message.Message.Data);

            // As with the char list, the reply is matched to its user by user id.
            User user = User.GetUserByUserId(responseMessage.UserId);
            if (user != null)
            {
                user.HandleCreateCharacterResponse(responseMessage);
            }
        }

        private void HandleDeleteCharacterResponseMessage(IncomingMessage _message)
        {
            ShardsMessages.SharedCharDBMessages.DeleteCharacterResponseMessage responseMessage =
                messageSystem.DeserializeData<ShardsMessages.SharedCharDBMessages.DeleteCharacterResponseMessage>(_message.Message.Data);

            // The deletion result is passed to the user named in the reply.
            User user = User.GetUserByUserId(responseMessage.UserId);
            if (user != null)
            {
                user.HandleDeleteCharacterResponseMessage(responseMessage);
            }
        }

        private void HandleCachedCharHeaderUpdateMessage(IncomingMessage _message)
        {
            ShardsMessages.SharedCharDBMessages.CachedCharHeaderUpdateMessage updateMessage =
                messageSystem.DeserializeData<ShardsMessages.SharedCharDBMessages.CachedCharHeaderUpdateMessage>(_message.Message.Data);

            // Header updates go straight to the cache, with no user lookup.
            charInfoCache.UpdateInfoCache(updateMessage.HeaderUpdates);
        }

        private void HandleRetrieveCharacterResponseMessage(IncomingMessage _message)
        {
            ShardsMessages.CharDBToRegion.RetrieveCharacterResponseMessage responseMessage =
                messageSystem.DeserializeData<ShardsMessages.CharDBToRegion.RetrieveCharacterResponseMessage>(_message.Message.Data);

            // The retrieved character is passed to the user named in the reply; if that user is
            // gone, the reply is dropped.
            User user = User.GetUserByUserId(responseMessage.UserId);
            if (user != null)
            {
                user.HandleRetrieveCharacterResponseMessage(responseMessage);
            }
        }

        #region RegionToLogin Message Handlers
        
        private void HandleServerLoginHandshakeResponseMessage(IncomingMessage _message)
        {
            ShardsMessages.LoginToRegion.ServerLoginHandshakeResponseMessage responseMessage =
                messageSystem.DeserializeData<ShardsMessages.LoginToRegion.ServerLoginHandshakeResponseMessage>(_message.Message.Data);

            if (responseMessage.Success)
            {
                ShardEngineDebug.DebugLog(TraceEventType.Information, "[GameplaySimulation][HandshakeSuccess] Login server connection established.");
                // An immediate report is sent, and the next periodic report is set ten seconds
                // ahead.
                nextRegionStatusUpdate = ShardsSimulationTime.TimeMS + c_RegionStatusUpdateFreqMS;
                SendRegionStatusUpdate();

                // A cluster region should receive ClusterHandoff rather than a success response.
                // Note that this throw happens after the status update has already been sent.
                if (!Settings.IsStandaloneRegion)
                    throw new Exception("Unexpected login handshake. Cluster regions should be recieving a ClusterHandoff message.");

                // Only the first successful handshake advances the state. A repeated response
                // after a reconnect does not rewind a running region.
                if (initState == InitializationState.LoginHandshake)
                {
                    ShardEngineDebug.DebugLog(TraceEventType.Information, "[GameplaySimulation] -- Entering Central DB Connection State --");
                    initState = InitializationState.CharDBConnection;
                }

            }
            else
            {
                // A failed handshake is only logged, and initState stays as it was.
                ShardEngineDebug.DebugLog(TraceEventType.Error, "[GameplaySimulation][HandshakeFailed] Login server connection failed Reason: " + responseMessage.Reason);
            }
        }

        /// <summary>
        /// The login server hands a cluster region over to cluster control. The login connection is
        /// closed and a cluster connection is opened to the given address.
        /// </summary>
        private void HandleClusterHandoff(IncomingMessage _message)
        {
            ShardsMessages.LoginToRegion.ClusterHandoffMessage message =
                messageSystem.DeserializeData<ShardsMessages.LoginToRegion.ClusterHandoffMessage>(_message.Message.Data);

            ShardEngineDebug.DebugLog(TraceEventType.Error, "[GameplaySimulation][ClusterHandoff] Handed off to cluster " + message.ClusterAddress + ":" + message.ClusterPort);

            // shut down the old connection
            if (loginMessageClient != null)
            {
                // Marked disconnected before the close, so status reports stop using the login
                // path.
                loginServerConnected = false;
                messageSystem.ShutdownMessageProcessor("RegionToLogin");
                loginMessageClient = null;
            }

            // The user id is kept so the cluster handshake sent in OnModuleConnect can include it.
            serverAdminUserId = message.UserId;

            // connect to the cluster control instance
            clusterMessageClient = RemoteMessageProcessor.InstantiateClient(messageSystem,
                "RegionToCluster", message.ClusterAddress, message.ClusterPort, true, 0,
                RemoteMessageProcessor.AllNamespaces);

            ShardEngineDebug.DebugLog(TraceEventType.Information, "[GameplaySimulation] -- Entering Central Control Connection State --");
            // ThreadProc's startup loop keeps pumping messages until the cluster handshake
            // response moves the state on to CharDBConnection.
            initState = InitializationState.ClusterHandshake;
        }

        
        
        #endregion

        #region ShardsInternalMessage Message Handlers

        private void HandleClientDetailsMessage(IncomingMessage _message)
        {
            ShardsInternalMessages.SharedLoginMessages.ClientDetailsMessage responseMessage =
                messageSystem.DeserializeData<ShardsInternalMessages.SharedLoginMessages.ClientDetailsMessage>(_message.Message.Data);

            ShardEngineDebug.DebugLog(TraceEventType.Verbose, "[GameplayModule::HandleClientDetailsMessage] Recieved client details for accountid: " + responseMessage.UserId);
            // Client details are handled by UserCore, not by a single user.
            UserCore.HandleClientDetailsMessage(responseMessage);
        }

        private void HandleAccountPropertyUpdateMessage(IncomingMessage _message)
        {
            // The static User handler finds the affected user or users itself.
            User.HandleAccountPropertyUpdate(
                messageSystem.DeserializeData<ShardsInternalMessages.SharedLoginMessages.AccountPropertyUpdateMessage>(_message.Message.Data));
        }

        private void HandleAccountPropertyResponseMessage(IncomingMessage _message)
        {
            User.HandleAccountPropertyResponse(
                messageSystem.DeserializeData<ShardsInternalMessages.SharedLoginMessages.AccountPropertyResponseMessage>(_message.Message.Data));
        }

        private void HandleUserItemFulfillmentsMessage(IncomingMessage _message)
        {
            ShardsInternalMessages.SharedLoginMessages.UserItemFulfillmentsMessage vendorPurchaseMessage =
                messageSystem.DeserializeData<ShardsInternalMessages.SharedLoginMessages.UserItemFulfillmentsMessage>(_message.Message.Data);

            // Fulfillments are routed by user id, and a user who is not on this region is skipped.
            User user = User.GetUserByUserId(vendorPurchaseMessage.UserId);
            if (user != null)
            {
                user.HandleUserItemFulfillmentsMessage(vendorPurchaseMessage);
            }
        }

        private void HandleCompleteItemFulfillmentResponseMessage(IncomingMessage _message)
        {
            ShardsInternalMessages.SharedLoginMessages.CompleteItemFulfillmentResponseMessage responseMessage =
                messageSystem.DeserializeData<ShardsInternalMessages.SharedLoginMessages.CompleteItemFulfillmentResponseMessage>(_message.Message.Data);

            // The completion result goes to the user named in the reply.
            User user = User.GetUserByUserId(responseMessage.UserId);
            if (user != null)
            {
                user.HandleCompleteItemFulfillmentResponseMessage(responseMessage);
            }
        }

        private void HandleAddCurrencyResultMessage(IncomingMessage _message)
        {
            // The currency result is passed to the static User handler.
            User.HandleAddCurrencyResultMessage(
                messageSystem.DeserializeData<ShardsInternalMessages.SharedLoginMessages.AddCurrencyResultMessage>(_message.Message.Data));
        }

        private void HandleAddItemFulfillmentResultMessage(IncomingMessage _message)
        {
            User.HandleAddItemFulfillmentResultMessage(
                messageSystem.DeserializeData<ShardsInternalMessages.SharedLoginMessages.AddItemFulfillmentResultMessage>(_message.Message.Data));
        }

        #endregion

        #region ClusterControlToRegion

        private void HandleRegionClusterHandshakeResponseMessage(IncomingMessage _message)
        {
            ShardsMessages.ClusterControlToRegion.RegionClusterHandshakeResponseMessage responseMessage =
                messageSystem.DeserializeData<ShardsMessages.ClusterControlToRegion.RegionClusterHandshakeResponseMessage>(_message.Message.Data);

            if (!responseMessage.Success)
            {
                ShardEngineDebug.DebugLog(TraceEventType.Error, "[GameplayModule::HandleRegionClusterHandshakeResponseMessage] Failed to connec to cluster: " + responseMessage.Reason);

                // A refused cluster handshake shuts the region down and asks for a restart, so it
                // can try again.
                ShutdownState.ShouldRestart = true;
                // ThreadProc's startup loop sees ShouldShutdown and skips BeginSimulation.
                ShutdownState.ShouldShutdown = true;
            }
            else
            {
                ShardEngineDebug.DebugLog(TraceEventType.Information, "[GameplaySimulation] -- Entering Central DB Connection State --");
                // The logged timestamp is the same value stored in charDBTimeStamp below.
                ShardEngineDebug.DebugLog(TraceEventType.Information, "[GameplaySimulation] -- CharDB timeStamp of: " + responseMessage.CharDBTimeStamp + " --");
                initState = InitializationState.CharDBConnection;

                // A null list leaves clusterRegions unchanged.
                if(responseMessage.RegionStatusUpdates != null) {
                    foreach (var status in responseMessage.RegionStatusUpdates)
                    {
                        // AddIfNotExist keeps the first entry for an address. A later status with
                        // a different world name for the same address does not replace it.
                        clusterRegions.AddIfNotExist(status.RegionAddress,
                                               new ClusterRegionInfo()
                                               {
                                                   WorldName = status.WorldName,
                                                   SubregionName = status.SubregionName
                                               });
                    }
                }

                // In cluster mode the start time and timestamp come from cluster control, so every
                // region shares them. BeginSimulation then loads the world at that timestamp.
                serverStartTime = responseMessage.ServerStartTime;
                // BeginSimulation passes this value to WorldStateManager.Create.
                charDBTimeStamp = responseMessage.CharDBTimeStamp;

            }

        }

        private void HandleClusterRegionStatusUpdateMessage(IncomingMessage _message)
        {
            ShardsMessages.ClusterControlToRegion.ClusterRegionStatusUpdateMessage updateMessage =
                messageSystem.DeserializeData<ShardsMessages.ClusterControlToRegion.ClusterRegionStatusUpdateMessage>(_message.Message.Data);

            // An inactive status removes the region from the known list. An active one adds it
            // only if it is not already present.
            if (updateMessage.RegionStatusUpdate.IsActive)
            {
                // A region that is already known keeps its first names even if this update
                // differs.
                clusterRegions.AddIfNotExist(updateMessage.RegionStatusUpdate.RegionAddress,
                                             new ClusterRegionInfo()
                                             {
                                                 WorldName = updateMessage.RegionStatusUpdate.WorldName,
                                                 SubregionName = updateMessage.RegionStatusUpdate.SubregionName
                                             });
            }
            else
            {
                // Removing an address that is not present has no effect.
                clusterRegions.RemoveIfExist(updateMessage.RegionStatusUpdate.RegionAddress);
            }
        }

        private void HandleServerCommandMessage(IncomingMessage _message)
        {
            ShardsMessages.ClusterControlToRegion.ServerCommandMessage commandMessage =
                messageSystem.DeserializeData<ShardsMessages.ClusterControlToRegion.ServerCommandMessage>(_message.Message.Data);

            ShardEngineDebug.DebugLog(TraceEventType.Information, "[GameplayModule::HandleServerCommandMessage] Recieved server command request from cluster: " + commandMessage.CommandString);
            // The command runs through the same command object as a local command file.
            // DoRemoteCommand needs ObjectDatabase.Instance, which exists only after
            // BeginSimulation.
            DoRemoteCommand(commandMessage.CommandString);
        }

        private void HandleClientTransferMessage(IncomingMessage _message)
        {
            // The static User handler deals with the transfer.
            User.HandleClientTransferMessage(
                messageSystem.DeserializeData<ShardsMessages.ClusterControlToRegion.ClientTransferMessage>(_message.Message.Data));
        }

        private void HandleTransferRequestResponseMessage(IncomingMessage _message)
        {
            ShardsMessages.ClusterControlToRegion.TransferRequestResponseMessage responseMessage =
                messageSystem.DeserializeData<ShardsMessages.ClusterControlToRegion.TransferRequestResponseMessage>(_message.Message.Data);

            // The response is matched to its user by user id, and dropped if that user is not
            // here.
            User user = User.GetUserByUserId(responseMessage.UserId);
            if (user != null)
            {
                user.HandleTransferRequestResponseMessage(responseMessage);
            }
        }

        private void HandleLogoutUserMessage(IncomingMessage _message)
        {
            ShardsMessages.ClusterControlToRegion.LogoutUserMessage logoutMessage =
                messageSystem.DeserializeData<ShardsMessages.ClusterControlToRegion.LogoutUserMessage>(_message.Message.Data);

            User user = User.GetUserByUserId(logoutMessage.UserId);
            if (user != null)
            {
                // A user who is already logging out is left alone so the logout is not run twice.
                // Only a simulating user gets a full logout; any other state is dropped directly.
                if (!user.IsLoggingOut)
                {
                    // IN_GAME users get the full logout path, while users in any other state are
                    // dropped with the same reason.
                    if (user.CurrentUserState == UserCore.UserState.IN_GAME)
                    {
                        user.HandleLogout(logoutMessage.Reason);
                    }
                    else
                    {
                        user.DropUser(logoutMessage.Reason);
                    }
                }
                else
                {
                    // if the user IS currently logging out, we don't do anything since the gameplay module already knows he wants to logout.
                    return;
                }
            }
            else
            {
                // If the user is unknown, a logout is still reported so cluster control can clear
                // its record of the user.
                ShardEngineDebug.DebugLog(TraceEventType.Warning, "[GameplayModule::HandleLogoutUserMessage] Cluster told us to log out unknown user: " + logoutMessage.UserId);

                // Sent without a session id, carrying only the user id.
                messageSystem.SerializeAndSendMessage(ShardsMessages.RegionToClusterControl.ClientLogoutMessage.MessageName,
                    new ShardsMessages.RegionToClusterControl.ClientLogoutMessage()
                    {
                        UserId = logoutMessage.UserId
                    }, 0, MessageProcessingOptions.None);
            }
        }

        private void HandleBanListDetailsMessage(IncomingMessage _message)
        {
            ShardsMessages.ClusterControlToRegion.BanListDetailsMessage banlistMessage =
                messageSystem.DeserializeData<ShardsMessages.ClusterControlToRegion.BanListDetailsMessage>(_message.Message.Data);

            // This handler needs BanLengths to exist. UserIds and IPs are indexed by the same
            // position i, and are assumed to be at least as long as BanLengths.
            if(banlistMessage.BanLengths == null) {
                return;
            }

            LuaNetworkedRequest request;
            // Responses whose Lua request is unknown, or whose target object is gone, are dropped
            // without raising any event.
            if (!LuaNetworkDispatch.RetrieveRequestFromID(banlistMessage.LuaRequestID, out request))
            {
                return;
            }

            // Without a live target object or a non-empty event identifier, there is nowhere to
            // deliver the result.
            if (request.TargetObj == null || !request.TargetObj.IsValid() || request.EventIdentifier == null || request.EventIdentifier == "")
            {
                return;
            }

            // Keys are user ids or IPs, and values are ban lengths. For example, an entry with
            // user id "u1" and length 30, plus one with an empty user id, IP "ip2" and length 60,
            // gives two table entries.
            PublicLua.LuaTableProxy tbl = new PublicLua.LuaTableProxy();
            for (int i = 0; i < banlistMessage.BanLengths.Length; i++)
            {
                // Entries with a user id are keyed by that id. Otherwise the entry is keyed by IP,
                // so each ban appears under exactly one key.
                if (banlistMessage.UserIds != null && banlistMessage.UserIds[i] != "")
                {
                    tbl.TableData[LuaTableItem.Create(banlistMessage.UserIds[i])] = LuaTableItem.CreateDynamic(banlistMessage.BanLengths[i]);

                }
                else if (banlistMessage.IPs != null)
                {
                    tbl.TableData[LuaTableItem.Create(banlistMessage.IPs[i])] = LuaTableItem.CreateDynamic(banlistMessage.BanLengths[i]);
                }
            }
            // The table is the single argument of the GetBanListResult event.
            PublicLua.LuaArgs args = new PublicLua.LuaArgs(tbl);

            // The result is delivered to the object that made the Lua request, under its event
            // identifier.
            ObjectHelpers.SendLuaEventToHandle(request.TargetObj, LuaEventType.GetBanListResult, request.EventIdentifier, args);

        }

        #endregion

        private void HandlePanicMessage(IncomingMessage _message)
        {
            // Registered only for cluster regions.
            ShardsMessages.GlobalMessages.PanicMessage panicMsg = messageSystem.DeserializeData<ShardsMessages.GlobalMessages.PanicMessage>(_message.Message.Data);

            ShardEngineDebug.DebugLog(TraceEventType.Error, "[GameplaySimulation] Panic message recieved. Exiting. Reason: " + panicMsg.Reason);
            // The exception is thrown from inside message processing so that it reaches the
            // ThreadProc catch. That catch performs the shutdown, which means a panic spreads to
            // this region too.
            throw new ShardsException("Panic message recieved. Exiting. Reason: " + panicMsg.Reason);
        }

        private void HandleGlobalObjectMessage(IncomingMessage _message)
        {
            ShardsMessages.RegionToRegion.GlobalObjectMessage globalMessage =
                messageSystem.DeserializeData<ShardsMessages.RegionToRegion.GlobalObjectMessage>(_message.Message.Data);

            // Object messages from other regions are ignored until this region accepts users,
            // because the object database may not exist yet.
            if (!acceptingUsers)
            {
                ShardEngineDebug.DebugLog(TraceEventType.Warning, "[GameplayModule::HandleGlobalObjectMessage] Message sent before simulation started. Message: " + globalMessage.Message);
                return;
            }

            // The target, message name and arguments are forwarded to the object database.
            ObjectDatabase.Instance.HandleGlobalObjectMessage(globalMessage.TargetObject, globalMessage.Message, globalMessage.MessageArgs);
        }

        private void HandleRemoteObjectMessage(IncomingMessage _message)
        {
            ShardsMessages.RegionToRegion.RemoteObjectMessage remoteMessage =
                messageSystem.DeserializeData<ShardsMessages.RegionToRegion.RemoteObjectMessage>(_message.Message.Data);

            if (!acceptingUsers)
            {
                ShardEngineDebug.DebugLog(TraceEventType.Warning, "[GameplayModule::HandleRemoteObjectMessage] Message sent before simulation started. Message: " + remoteMessage.Message);
                return;
            }

            // The message is delivered by location and range rather than to a single object.
            ObjectDatabase.Instance.HandleRemoteObjectMessage(remoteMessage.Location, remoteMessage.Range, remoteMessage.Message, remoteMessage.MessageArgs);
        }

        private void SendRegionStatusUpdate()
        {
            // Standalone regions report player counts, free slots and the map to the login server;
            // cluster regions report only a capacity to cluster control. For example, MaxUsers 50
            // with 12 users gives availableSlots 38.
            if (Settings.IsStandaloneRegion)
            {
                ShardsInternalMessages.SharedLoginMessages.ServerStatusUpdateMessage statusUpdate =
                    new ShardsInternalMessages.SharedLoginMessages.ServerStatusUpdateMessage()
                    {
                        curPlayers = User.Count,
                        availableSlots = Settings.MaxUsers - User.Count,
                        curMaps = Settings.WorldName,
                        acceptingUsers = acceptingUsers,
                    };

                messageSystem.SerializeAndSendMessage(ShardsInternalMessages.SharedLoginMessages.ServerStatusUpdateMessage.MessageName, statusUpdate, 0, MessageProcessingOptions.None);
            }
            else
            {
                // While the region is not accepting users, maxPlayers is 0, so cluster control
                // sees no capacity; otherwise it is MaxUsers, for example 50.
                ShardsMessages.RegionToClusterControl.RegionStatusUpdateMessage updateMessage = new ShardsMessages.RegionToClusterControl.RegionStatusUpdateMessage()
                {
                    maxPlayers = acceptingUsers ? Settings.MaxUsers : 0
                };

                messageSystem.SerializeAndSendMessage(ShardsMessages.RegionToClusterControl.RegionStatusUpdateMessage.MessageName, updateMessage, 0, MessageProcessingOptions.None);
            }
        }

        /// <summary>
        /// Polled from the main loop at most every three seconds. Every line of the command file
        /// runs as a command, then the file is deleted, so each command runs only once.
        /// </summary>
        private void CheckForCommandFile()
        {
            // For example, a check at 10 seconds sets the next one for 13, and frames in between
            // skip the file test.
            uint currentTimeSecs = ShardsSimulationTime.TimeSecs;

            if (currentTimeSecs >= fileCommandNextUpdateSecs)
            {
                fileCommandNextUpdateSecs = currentTimeSecs + fileCommandCheckFreqSecs;
                // Without a region address the file name is "s.command"; otherwise it is the
                // address followed by ".command".
                string commandFile = "s.command";
                if (Settings.RegionAddress != null && Settings.RegionAddress != "")
                {
                    // For example, address "r1" uses "r1.command". The relative name resolves
                    // against the process's current directory.
                    commandFile = Settings.RegionAddress + ".command";
                }

                if (File.Exists(commandFile))
                {
                    using (StreamReader sr = new StreamReader(commandFile))
                    {
                        string line;
                        while ((line = sr.ReadLine()) != null)
                        {
                            // Lines run in file order, each through its own command object, and
                            // empty lines are passed on as well.
                            DoRemoteCommand(line);
                            ShardEngineDebug.DebugLog(TraceEventType.Information, "[GameplaySimulation] Local command processed, Command: " + line);
                        }

                    }
                    // The using block closes the reader before the file is deleted.
                    File.Delete(commandFile);
                }
            }
        }

        /// <summary>
        /// A command is carried out by spawning a non-persistent "command_object" holding the
        /// string. The object's Lua then interprets it on the object database thread.
        /// </summary>
        private void DoRemoteCommand(string _commandStr)
        {
            // The command object is spawned at the origin and is not persistent.
            DynamicObjectCreationParams createParams = new DynamicObjectCreationParams
            {
                TemplateId = "command_object",
                Position = CoreUtil.ShardEngineMath.Vec3.Zero,
                ObjVarOverrides = new Dictionary<string, LuaTableItem>
                { 
                    { "CommandStr", LuaTableItem.Create(_commandStr) }

                },
                IsPersistent = false
            };

            // The spawn is queued on the object database rather than run here, so the command
            // takes effect during the object database's own processing.
            ObjectDatabase.Instance.EnqueueMessage(new SpawnObjectRequest { CreateParams = createParams }, false);



        }

        private void HandleStartBackupMessage(IncomingMessage _message)
        {
            // Backups requested by the char DB and the shutdown backup both go through
            // StartBackup.
            StartBackup(messageSystem.DeserializeData<ShardsMessages.CharDBToRegion.StartBackupMessage>(_message.Message.Data));
        }

        /// <summary>Flags the backup a StartBackupMessage asks for; with ShutdownOnComplete users are logged out first and the region stops after it.</summary>
        private void StartBackup(ShardsMessages.CharDBToRegion.StartBackupMessage message)
        {
            // The OR keeps the flag set once any request asked to shut down, even when a later
            // request does not.
            shutdownBackupStarted |= message.ShutdownOnComplete;
            // If the simulation has not started there is no world to save. Completion is reported
            // at once so the backup coordinator does not wait on this region.
            if (!simulationStarted)
            {
                // The reply carries the same tag and this region's address.
                ServerInstance.MessageSystem.SerializeAndSendMessage(ShardsMessages.RegionToCharDB.BackupCompleteMessage.MessageName,
                    new ShardsMessages.RegionToCharDB.BackupCompleteMessage()
                    {
                        BackupTag = message.BackupTag,
                        RegionName = ServerInstance.Settings.RegionAddress
                    }, 0, MessageProcessingOptions.None);

                return;
            }

            // A shutdown-after-backup request stops new users and logs out current ones. The main
            // loop's backup check then waits for the user count to hit zero before saving.
            if (message.ShutdownOnComplete)
            {
                ShardEngineDebug.DebugLog(TraceEventType.Verbose, "[GameplayModule::HandleStartBackupMessage] Shutdown requested after backup. Shutting down instance.");
                // Users are logged out and new ones refused at once, and the shutdown branch of
                // the loop keeps repeating the logout.
                User.LogoutAllUsers();
                acceptingUsers = false;
                ShutdownState.ShouldShutdown = true;
                // The restart decision follows the request's own flag.
                ShutdownState.ShouldRestart = message.ShouldRestart;
            }
            // The tag and type are stored now, and the main loop hands over the snapshot request
            // later.
            WorldStateManager.Instance.PendingBackupTag = message.BackupTag;
            // Any backup type not listed here leaves PendingBackupType unchanged.
            switch (message.BackupType)
            {
                case ShardsMessages.CharDBToRegion.StartBackupMessage.RequestedBackupType.Incremental:
                    WorldStateManager.Instance.PendingBackupType = BackupType.IncrementalOnly;
                    break;
                case ShardsMessages.CharDBToRegion.StartBackupMessage.RequestedBackupType.Hourly:
                    WorldStateManager.Instance.PendingBackupType = BackupType.Hourly;
                    break;
                case ShardsMessages.CharDBToRegion.StartBackupMessage.RequestedBackupType.Daily:
                    WorldStateManager.Instance.PendingBackupType = BackupType.Daily;
                    break;
            }

            // The backup is only flagged here. The main loop starts it once the world state
            // manager reports it is waiting.
            pendingBackupRequest = true;
        }

        private void HandleAssignObjectIdsMessage(IncomingMessage _message)
        {
            ShardsMessages.CharDBToRegion.AssignObjectIdsMessage message = messageSystem.DeserializeData<ShardsMessages.CharDBToRegion.AssignObjectIdsMessage>(_message.Message.Data);
            // The object id pool covers StartObjectId up to StartObjectId plus BlockSize. For
            // example, 1000 and 500 give 1000 to 1500.
            ObjectDatabase.Instance.UpdateObjectIdPool(message.StartObjectId, message.StartObjectId + message.BlockSize);
        }

        private void HandleGlobalVarUpdateMessage(IncomingMessage _message)
        {
            ShardsMessages.CharDBToRegion.GlobalVarUpdateMessage message = messageSystem.DeserializeData<ShardsMessages.CharDBToRegion.GlobalVarUpdateMessage>(_message.Message.Data);
            // Records carry a name and data, and a null list is ignored.
            if (message.Records != null)
            {
                // ToDictionary throws on duplicate record names within one update.
                globalVars.HandleGlobalVarUpdate(message.Records.ToDictionary(item => item.RecordName, item => item.RecordData));
            }
        }

        private void HandleGlobalVarLockGrantedMessage(IncomingMessage _message)
        {
            ShardsMessages.CharDBToRegion.GlobalVarLockGrantedMessage message = messageSystem.DeserializeData<ShardsMessages.CharDBToRegion.GlobalVarLockGrantedMessage>(_message.Message.Data);
            // The lock grant is passed on with its record name and transaction id.
            globalVars.HandleGlobalVarLockGranted(message.RecordName, message.TransactionId);
        }

        private void HandleResponseCharactersForUserIDMessage(IncomingMessage _message)
        {
            ShardsMessages.CharDBToRegion.ResponseCharactersForUserID response = messageSystem.DeserializeData<ShardsMessages.CharDBToRegion.ResponseCharactersForUserID>(_message.Message.Data);

            LuaNetworkedRequest request;
            // The request lookup follows the same rules as the ban list handler: an unknown
            // request id, or a target that is gone, drops the reply.
            if (!LuaNetworkDispatch.RetrieveRequestFromID(response.LuaRequestId, out request))
            {
                return;
            }

            if (request.TargetObj == null || !request.TargetObj.IsValid() || request.EventIdentifier == null || request.EventIdentifier == "")
            {
                return;
            }

            PublicLua.LuaTableProxy tbl = new PublicLua.LuaTableProxy();

            if (response.CharacterIds != null)
            {
                for (int i = 0; i < response.CharacterIds.Length; i++)
                {
                    // CharacterNames is indexed in step with CharacterIds. Entries with an empty
                    // name are skipped, and ids are passed to Lua as strings.
                    if (response.CharacterNames[i] != "")
                    {
                        // For example, the name "A" with id 42 gives table["A"] = "42".
                        tbl.TableData[LuaTableItem.Create(response.CharacterNames[i])] = LuaTableItem.Create(response.CharacterIds[i].ToString());
                    }
                }
            }

            PublicLua.LuaArgs args = new PublicLua.LuaArgs(tbl);

            // The table is delivered as the CharacterListRequestResult event under the request's
            // identifier.
            ObjectHelpers.SendLuaEventToHandle(request.TargetObj, LuaEventType.CharacterListRequestResult, request.EventIdentifier, args);
        }

        private void HandleSaveItemToStorageResponseMessage(IncomingMessage _message)
        {
            ShardsMessages.CharDBToRegion.SaveItemToStorageResponseMessage message = messageSystem.DeserializeData<ShardsMessages.CharDBToRegion.SaveItemToStorageResponseMessage>(_message.Message.Data);
            ThreadSafeObjectHandle hdl;
            // The object is looked up by the requester's id. When the handle is null or no longer
            // valid, no result event is raised.
            ObjectDatabase.Instance.TryGetObjectById(message.RequestObject, out hdl);
            if (hdl != null && hdl.IsValid())
            {
                // The event carries only the success flag, under the request's identifier.
                ObjectHelpers.SendLuaEventToHandle(hdl, LuaEventType.SendItemToStorageResult, message.RequestIdentifier, new PublicLua.LuaArgs(LuaTableItem.Create(message.Success)));
            }
        }

        private void HandleRetrieveItemFromStorageResponseMessage(IncomingMessage _message)
        {
            ShardsMessages.CharDBToRegion.RetrieveItemFromStorageResponseMessage message = messageSystem.DeserializeData<ShardsMessages.CharDBToRegion.RetrieveItemFromStorageResponseMessage>(_message.Message.Data);
            // The request is queued even when header and data are both null, so the requester
            // still gets a result; the failure is also logged.
            ObjectDatabase.Instance.EnqueueMessage(new LoadItemFromStorageRequest()
            {
                StorageKey = message.StorageKey,
                ObjectId = message.ObjectId,
                ObjectHeader = message.ObjectHeader,
                ObjectData = message.ObjectData,
                RequestObjId = message.RequestObject,
                RequestIdentifier = message.RequestIdentifier,
                DestContainer = message.DestinationContainer,
                DestLocation = message.DestinationLocation,
            }, false);

            // Both fields being null is treated as a failed retrieval.
            if (message.ObjectHeader == null && message.ObjectData == null)
            {
                // The log line names the storage key that failed to load.
                ShardEngineDebug.DebugLog(TraceEventType.Error, "[Gameplay:RetrieveItemFromStorageResponse] Failed to load item from storage. " + message.StorageKey);
            }
        }

        #region Logging Trace Listeners

        private TraceModule CreateGameplayTracer()
        {
            string finalLogFileName = logFileName;

            // When a region address is set, log names get it as a prefix, for example
            // "addr.Gameplay.log", so regions sharing a log directory do not collide.
            if (Settings.RegionAddress != null && Settings.RegionAddress.Length > 0)
            {
                // For example, LogPath "logs/" with RegionAddress "r1" gives
                // "logs/r1.Gameplay.log", and with no address it gives "logs/Gameplay.log".
                finalLogFileName = Settings.RegionAddress + "." + finalLogFileName;
            }
            // Gameplay logs go to both the console and a file.
            return new TraceModule("gameplay").AddDebugConsoleListener(initialConsoleLevel).AddDebugLogFileListener(Settings.LogPath + finalLogFileName, initialLogFileLevel);
        }

        private TraceModule CreateChatLogTracer()
        {
            string finalLogFileName = chatLogFileName;

            if (Settings.RegionAddress != null && Settings.RegionAddress.Length > 0)
            {
                finalLogFileName = Settings.RegionAddress + "." + finalLogFileName;
            }
            // Chat is written to a file only.
            return new TraceModule("chatLog").AddDebugLogFileListener(Settings.LogPath + finalLogFileName, initialLogFileLevel);
        }

        private TraceModule CreateConnectLogTracer()
        {
            string finalLogFileName = connectLogFileName;

            if (Settings.RegionAddress != null && Settings.RegionAddress.Length > 0)
            {
                finalLogFileName = Settings.RegionAddress + "." + finalLogFileName;
            }
            // Connect events reach the console at Information and are also written to a file.
            return new TraceModule("connectLog").AddDebugConsoleListener(SourceLevels.Information).AddDebugLogFileListener(Settings.LogPath + finalLogFileName, initialLogFileLevel);
        }

        private TraceModule CreateSecurityLogTracer()
        {
            string finalLogFileName = securityLogFileName;

            if (Settings.RegionAddress != null && Settings.RegionAddress.Length > 0)
            {
                finalLogFileName = Settings.RegionAddress + "." + finalLogFileName;
            }
            // Security lines also reach the console at Information.
            return new TraceModule("security").AddDebugConsoleListener(SourceLevels.Information).AddDebugLogFileListener(Settings.LogPath + finalLogFileName, initialLogFileLevel);
        }
        
        private TraceModule CreateDebugTracer()
        {
            string finalLogFileName = debugLogFileName;

            if (Settings.RegionAddress != null && Settings.RegionAddress.Length > 0)
            {
                // The same address prefix rule as the other tracers.
                finalLogFileName = Settings.RegionAddress + "." + finalLogFileName;
            }
            // The debug log records every level, regardless of the configured log level.
            return new TraceModule("debugLog").AddDebugLogFileListener(Settings.LogPath + finalLogFileName, SourceLevels.All);
        }
        #endregion
    }
}
