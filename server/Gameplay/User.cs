/*
 * Tracks each client session on this region server and moves it through login, play, logout and
 * region transfer. A static registry maps session ids to users; UpdateAllUsers drives every user's
 * Update and removes sessions once they reach LOGGEDOUT. Gameplay code talks to a user through
 * internal messages that the constructor maps to handlers. Those handlers queue object updates,
 * object events, script messages and chat, and Update flushes the queues to the client in batches
 * while the user is in game. Visibility is decided per object by ShouldSendObject and remembered
 * in knownObjects. Logout and transfer are a state machine advanced by timeouts and by polling the
 * character backup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.Threading;
using System.Runtime.InteropServices;
using System.Collections.Concurrent;
using ServerShared;
using CoreUtil;
using ObjectModel = Gameplay.ObjectModel;
using CoreUtil.ShardEngineMath;
using ClientToRegion = ShardsMessages.ClientToRegion;
namespace Gameplay
{
    using ShardsMessages.RegionToClient;
    using Gameplay.ObjectDatabaseSearch;
    using ShardsMessages.RegionToCharDB;
    using ShardsMessages.ClusterControlToRegion;
    using ShardsInternalMessages.SharedLoginMessages;
    using PublicLua;
    using NLua;

    /// <summary>
    /// One instance per connected client session. Two users are equal when both user id and session
    /// id match.
    /// </summary>
    public class User : UserCore, IEquatable<User>
    {
        /// <summary>
        /// Public and writable, so changing it affects users created later and the value that
        /// ModifyObjectUpdateRange(-1) restores.
        /// </summary>
        public static float c_defaultUpdateRange = 90.0f;

        /// <summary>
        /// Keyed by object id, so several updates for the same object in one tick merge into a
        /// single entry in AddPendingUpdate. ProcessObjectUpdates turns the entries into client
        /// data and then clears the dictionary. The initial capacity of 5000 is reserved up front.
        /// </summary>
        private Dictionary<ulong, PendingObjectUpdate> pendingObjectUpdates = new Dictionary<ulong, PendingObjectUpdate>(5000);
        /// <summary>
        /// Animation, sound, music and effect events gathered between ticks. ProcessEventUpdates
        /// sends them all in one ObjectEventMessage and then clears the list.
        /// </summary>
        private List<ObjectEventData> pendingObjectEvents = new List<ObjectEventData>();

        /// <summary>
        /// Simulation-time stamps of recent client requests. FloodCheck compares the oldest
        /// retained stamp with the current time.
        /// </summary>
        private Queue<UInt64> floodEventTimes = new Queue<ulong>();

        /// <summary>
        /// Radius used by IsInUpdateRange and by the nearby-object searcher. A value of 0 makes
        /// every range test fail.
        /// </summary>
        private float objectUpdateRange = c_defaultUpdateRange;

        /// <summary>
        /// Objects owned by this user's character. Index 0 receives UserLogout events and stands in
        /// when SetAttachedObjectMessage has no target. The whole list is handed to the backup
        /// processor, and CompleteLogout destroys every entry.
        /// </summary>
        private List<ThreadSafeObjectHandle> characterObjects = new List<ThreadSafeObjectHandle>();

        /// <summary>
        /// The last script target request, stored exactly as it was received.
        /// </summary>
        public SendRequestClientTargetMessage lastTargetMessage;

        /// <summary>
        /// Set by RequestTransfer. Update waits c_TRANSFER_WAIT_FOR_GAMEPLAY_TIMEOUT after this
        /// moment before it starts the transfer save.
        /// </summary>
        private System.DateTime transferInitiatedTime;

        /// <summary>
        /// Set when HandleLogout moves an in-game user to WAITING_FOR_GAMEPLAY. The disconnect or
        /// shutdown timeout in Update is measured from here.
        /// </summary>
        private System.DateTime disconnectTime;

        private Thread characterSaveThread;

        /// <summary>
        /// Non-null while a character save is outstanding. IsBackupPending resets it to null once
        /// the processor reports completion.
        /// </summary>
        private CharacterBackupSaveProcessor characterSaveProcessor;

        /// <summary>
        /// Script messages for the client, converted to client data only when ProcessClientMessages
        /// flushes them.
        /// </summary>
        private List<SendScriptClientMessage> pendingClientMessages = new List<SendScriptClientMessage>();

        /// <summary>
        /// NPC speech waiting for ProcessChatMessages. It is only filled for speakers the client
        /// already knows.
        /// </summary>
        private List<ChatMessage> pendingChatMessages = new List<ChatMessage>();

        /// <summary>
        /// Name and payload pairs for open-container and open-window messages. ProcessObjectUpdates
        /// sends them after the same pass's object updates, so the client already has the container
        /// contents when the window opens.
        /// </summary>
        private List<KeyValuePair<string, object>> pendingMessages = new List<KeyValuePair<string, object>>();

        /// <summary>
        /// Ids of objects the client has been told to create. AddCreateData adds ids and
        /// AddDestroyData removes them. Event handlers use this set so they never reference an
        /// object the client has not seen.
        /// </summary>
        private HashSet<UInt64> knownObjects = new HashSet<UInt64>();

        /// <summary>
        /// Containers the client has open. ShouldSendObject sends the contents of these containers
        /// even when nothing else would make those contents visible.
        /// </summary>
        private HashSet<UInt64> openContainers = new HashSet<UInt64>();

        /// <summary>
        /// Maps a dynamic window id to the container ids it opened, so that closing the window also
        /// closes those containers.
        /// </summary>
        private Dictionary<string, List<UInt64>> dynamicWindowContainers = new Dictionary<string, List<UInt64>>();

        /// <summary>
        /// The object the client controls. Movement, facing and commands are forwarded to it, and
        /// the range search is centred on it unless the center is overridden.
        /// </summary>
        private ThreadSafeObjectHandle attachedObject = null;

        /// <summary>
        /// Center used for range tests while updateRangeCenterOverridden is true.
        /// HandleUpdateRangeOverrideMessage writes it.
        /// </summary>
        private Vec2 updateRangeCenterOverridePosition;

        private bool updateRangeCenterOverridden = false;

        /// <summary>
        /// True from HandleGameLoaded until the local player's Created update is processed. While
        /// true, script and chat flushes and the slow update are held back, and after
        /// c_CREATE_USER_OBJECT_TIMEOUT the user is dropped.
        /// </summary>
        private bool isCreatingUserObject = false;

        /// <summary>
        /// Holds a UtcNow timestamp, not milliseconds. It is compared against
        /// c_CREATE_USER_OBJECT_TIMEOUT.
        /// </summary>
        private DateTime userCreateRequestTimeMS = DateTime.UtcNow;

        /// <summary>
        /// Serialized character from the character database. HandleGameLoaded refuses an existing
        /// character when this is still null.
        /// </summary>
        private byte[] cachedCharacterData = null;

        /// <summary>
        /// Created by InitializeUpdateRangeSearcher once the player object exists. Its enter and
        /// leave callbacks feed AddPendingUpdate.
        /// </summary>
        private ObjectDatabaseSubscription nearbyObjects;

        /// <summary>
        /// When true, ShouldSendObject hides every positioned mobile object except the ones the
        /// user owns.
        /// </summary>
        public bool HideNearbyMobiles { get; set; }

        /// <summary>
        /// Object id that asked for a client target. 0 means no request is outstanding, and
        /// HandleClientTargetResponseMessage ignores responses while it is 0.
        /// </summary>
        private ulong clientTargetRequestor;

        private string clientTargetIdentifier;

        /// <summary>
        /// Picks which argument layout HandleClientTargetResponseMessage builds for the Lua
        /// response.
        /// </summary>
        private SendRequestClientTargetMessage.TargetType clientTargetRequestType;

        private ulong contextMenuRequestor;

        private string contextMenuIdentifier;

        /// <summary>
        /// When true, the backup loader places the character at regionStartPos and
        /// regionStartFacing instead of its saved position.
        /// </summary>
        private bool useRegionStartPos = false;

        private Vec3 regionStartPos;

        private float regionStartFacing;

        /// <summary>
        /// Target region, already stripped of any "local." prefix by RequestTransfer.
        /// </summary>
        private string transferRegionAddress;

        private Vec3 transferDestinationLoc;

        /// <summary>
        /// Blocks a second RequestTransfer while one is in progress. It is reset when the cluster
        /// reports a failed transfer.
        /// </summary>
        private bool isTransferring = false;

        /// <summary>
        /// Chooses the login type passed to Lua on spawn: "ChangeWorld" when true, "Connect" when
        /// false.
        /// </summary>
        private bool wasTransferred;

        /// <summary>
        /// Taken from the character database response when a stored character is retrieved.
        /// </summary>
        public int UsedCharacterSlots { get; private set; }

        /// <summary>
        /// Simulation-time millisecond deadlines. Update skips all work until nextUserUpdate is
        /// reached, and the slow work until nextUserSlowUpdate is reached.
        /// </summary>
        private ulong nextUserUpdate = 0;

        private ulong nextUserSlowUpdate = 0;

        /// <summary>
        /// Only created when the settings name a subregion. When it is null, subregion checks are
        /// skipped entirely.
        /// </summary>
        private SubregionValidator subregionValidator = null;

        /// <summary>
        /// Points the base class at the server's shared message system.
        /// </summary>
        protected override MessageCore.MessageSystem messageSystem
        {
            get
            {
                return GameplayModule.ServerInstance.MessageSystemInstance;
            }
        }

        /// <summary>
        /// Points the base class at the server's settings.
        /// </summary>
        protected override ServerShared.SettingsCommon settings
        {
            get
            {
                return GameplayModule.ServerInstance.Settings;
            }
        }

        // how quickly some slow events should update if our update loop is running faster than necessary,
        //	this will be offset by a random amount to prevent spreading
        static readonly ulong c_AVG_USER_SLOW_UPDATE_FREQ_MS = 250;

        // User account properties shared by all users.
        private static Dictionary<KeyValuePair<string, string>, HashSet<ThreadSafeObjectHandle>> pendingPropertyRequests = new Dictionary<KeyValuePair<string, string>, HashSet<ThreadSafeObjectHandle>>();

        // Request Id and resulting lua request.
        private static Dictionary<string, KeyValuePair<ThreadSafeObjectHandle, string>> pendingCurrencyRequests = new Dictionary<string, KeyValuePair<ThreadSafeObjectHandle, string>>();

        // Request Id and resulting lua request.
        private static Dictionary<string, KeyValuePair<ThreadSafeObjectHandle, string>> pendingFulfillmentRequests = new Dictionary<string, KeyValuePair<ThreadSafeObjectHandle, string>>();

        /// <summary>
        /// 5 * 60 * 1000 = 300000 milliseconds. The ulong cast on 1000 makes the product ulong.
        /// </summary>
        private static ulong c_CHARACTER_BACKUP_DELAY = 5 * 60 * (ulong)1000;

        /// <summary>
        /// Time allowed between HandleGameLoaded and the player object's Created update. It is
        /// checked both in Update and in the blocking wait inside HandleLogout.
        /// </summary>
        private static TimeSpan c_CREATE_USER_OBJECT_TIMEOUT = TimeSpan.FromSeconds(30);

        /// <summary>
        /// How long Lua gets to react to a logout or transfer before the character is saved anyway.
        /// The value is 0.5 s during shutdown, 3 minutes on an ordinary disconnect, and 0.5 s on a
        /// transfer.
        /// </summary>
        private static TimeSpan c_SHUTDOWN_WAIT_FOR_GAMEPLAY_TIMEOUT = TimeSpan.FromSeconds(0.5);
        private static TimeSpan c_DISCONNECT_WAIT_FOR_GAMEPLAY_TIMEOUT = TimeSpan.FromMinutes(3);
        private static TimeSpan c_TRANSFER_WAIT_FOR_GAMEPLAY_TIMEOUT = TimeSpan.FromSeconds(0.5);

        /// <summary>
        /// Batches are flushed when their count goes above the size, not when it reaches it. With
        /// 20, each full batch holds 21 items.
        /// </summary>
        private static readonly uint c_OBJECT_UPDATE_BATCH_SIZE = 20;
        private static readonly uint c_CLIENTMESSAGE_BATCH_SIZE = 20;
        private static readonly uint c_CHATMESSAGE_BATCH_SIZE = 20;

        /// <summary>
        /// Session id to user. Every static helper iterates this dictionary. Entries are added by
        /// HandleUserConnect and removed only by UpdateAllUsers.
        /// </summary>
        private static Dictionary<string, User> userDict = new Dictionary<string, User>();

        /// <summary>
        /// Runs each user's Update, then removes LOGGEDOUT sessions, then drops pending
        /// authentication entries older than c_AUTH_TIMEOUT. A user that logs out during this tick
        /// is removed in the same call.
        /// </summary>
        public static void UpdateAllUsers()
        {
            foreach (KeyValuePair<string, User> entry in userDict)
            {
                if (entry.Value != null)
                {
                    entry.Value.Update();
                }
            }
            // Keys are collected first because removing entries from a Dictionary while
            // enumerating it throws.
            List<string> loggedOutSessions = new List<string>();
            foreach (KeyValuePair<string, User> entry in userDict)
            {
                if (entry.Value != null && entry.Value.CurrentUserState == UserState.LOGGEDOUT)
                {
                    loggedOutSessions.Add(entry.Key);
                }
            }
            for (int index = 0; index < loggedOutSessions.Count; ++index)
            {
                userDict.Remove(loggedOutSessions[index]);
            }
            DateTime currentTime = DateTime.UtcNow;
            // Walks backwards so RemoveAt does not shift an entry that has not been checked yet.
            for (int i = clientAuthData.Count - 1; i >= 0; --i)
            {
                if (currentTime > (clientAuthData[i].ReceiveTime + c_AUTH_TIMEOUT))
                {
                    clientAuthData.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Starts logout for every registered user. Their entries stay in userDict until
        /// UpdateAllUsers sees them in LOGGEDOUT.
        /// </summary>
        public static void LogoutAllUsers()
        {
            foreach (KeyValuePair<string, User> entry in userDict)
            {
                entry.Value.HandleLogout("You have been kicked by the server. Probably due to a server shutdown or restart.");
            }
        }

        /// <summary>
        /// Lists the users that have a character id, a user id and at least one character object.
        /// UserObjectIds can be null when the first character object is no longer valid.
        /// </summary>
        public static List<WorldStateManager.ActiveUserInfo> GetAllUserObjectsId()
        {
            List<WorldStateManager.ActiveUserInfo> userObjects = new List<WorldStateManager.ActiveUserInfo>(userDict.Count);
            foreach (KeyValuePair<string, User> entry in userDict)
            {
                User currentUser = entry.Value;

                if (currentUser.characterId != 0
                    && currentUser.UserId != null
                    && currentUser.characterObjects != null
                    && currentUser.characterObjects.Count != 0)
                {
                    WorldStateManager.ActiveUserInfo userInfo;
                    userInfo.UserId = currentUser.UserId;
                    userInfo.CharacterId = currentUser.characterId;
                    userInfo.UserObjectIds = currentUser.GetUserObjectIds();
                    userObjects.Add(userInfo);
                }
            }
            return userObjects;
        }

        /// <summary>
        /// Queues a transfer request on every user. With keepPostions each user keeps its attached
        /// object's world position, or the origin when it has none; otherwise everyone goes to
        /// _destinationLoc.
        /// </summary>
        public static void StartWorldChangeAllUsers(string _regionAddress, bool keepPostions, Vec3 _destinationLoc)
        {
            foreach (KeyValuePair<string, User> entry in userDict)
            {
                Vec3 nextLoc = (keepPostions ? ObjectHelpers.GetWorldPosition(entry.Value.attachedObject) ?? new Vec3(0, 0, 0) : _destinationLoc);
                entry.Value.EnqueueMessage(new TransferUserRequestMessage { RegionAddress = _regionAddress, DestinationLoc = nextLoc });
            }
        }

        /// <summary>
        /// True only when every user has reached WAITING_TRANSFER_SUCCESS. An empty registry also
        /// returns true.
        /// </summary>
        public static bool AllUsersReadyForWorldChange()
        {
            foreach (KeyValuePair<string, User> entry in userDict)
            {
                if (entry.Value.userState != UserState.WAITING_TRANSFER_SUCCESS)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Sends each user to the new world through StandaloneWorldChange. The result is always
        /// true.
        /// </summary>
        public static bool FinishWorldChangeAllUsers(string _regionAddress, string _worldName, string _port)
        {
            foreach (KeyValuePair<string, User> entry in userDict)
            {
                entry.Value.StandaloneWorldChange(_regionAddress, _worldName, _port);
            }
            return true;
        }

        /// <summary>
        /// Only users that already have an attached object receive the message.
        /// </summary>
        public static void BroadcastToAllUsers(SubmoduleMessage _message)
        {
            foreach (User user in userDict.Values.Where(item => item.AttachedObject != null))
            {
                user.EnqueueMessage(_message);
            }
        }

        public static int Count
        {
            get { return userDict.Count; }
        }

        /// <summary>
        /// Returns null for an unknown session id instead of throwing.
        /// </summary>
        public static User GetUser(string _sessionId)
        {
            if (userDict.ContainsKey(_sessionId))
            {
                return userDict[_sessionId];
            }
            return null;
        }


        public static int GetUserCount()
        {
            return userDict.Count;
        }

        /// <summary>
        /// Skips LOGGEDOUT sessions that are still waiting for removal, so a finished session
        /// cannot shadow a newer one with the same user id.
        /// </summary>
        public static User GetUserByUserId(string _userId)
        {
            KeyValuePair<string, User> user = userDict.FirstOrDefault(entry => (entry.Value.CurrentUserState != UserState.LOGGEDOUT) && (entry.Value.UserId == _userId));
            // With no match, FirstOrDefault returns the default pair (null key, null value), and
            // comparing against that default detects the miss.
            if (!user.Equals(default(KeyValuePair<string, User>)))
            {
                return user.Value;
            }

            return null;
        }

        /// <summary>
        /// Stores the login data that arrives with a transfer in the shared clientAuthData list.
        /// UpdateAllUsers expires entries there after c_AUTH_TIMEOUT.
        /// </summary>
        public static void HandleClientTransferMessage(ClientTransferMessage _msg)
        {
            TransferData data = _msg.TransferData;
            ShardEngineDebug.DebugLog(TraceEventType.Verbose, "[User::HandleClientTransferMessage] Received ClientTransferMessage message" +
                    " UserId: " + _msg.UserId +
                    " TransferData: " + (data != null ? data.GetType().ToString() : "NULL"));

            clientAuthData.Add(new ClientAuthData(_msg.UserId, _msg.UserName, _msg.GlobalAccessLevel, _msg.PropEntries, data));
        }

        /// <summary>
        /// Registers a new session in CONNECTED state.
        /// </summary>
        public static void HandleUserConnect(string _sessionId)
        {
            ShardEngineDebug.DebugLog(TraceEventType.Verbose, "[User::HandleUserConnect] SessionId: " + _sessionId);

            try
            {
                // A duplicate session id makes Dictionary.Add throw. The exception is logged and
                // the existing user is kept.
                userDict.Add(_sessionId, new User { SessionId = _sessionId, userState = UserState.CONNECTED });
            }
            catch (Exception e)
            {
                ShardEngineDebug.LogException(e);
            }
        }

        /// <summary>
        /// Starts logout for a known session. The catch asks the message system to disconnect the
        /// session if the lookup fails.
        /// </summary>
        public static void HandleUserLogout(string _sessionId)
        {
            try
            {
                if (userDict.ContainsKey(_sessionId))
                {
                    userDict[_sessionId].HandleLogout("User logged out");
                }
            }
            catch (KeyNotFoundException e)
            {
                // Try to disconnect in case we've been out of sync.
                GameplayModule.ServerInstance.MessageSystemInstance.DisconnectModule(_sessionId, "client");
                ShardEngineDebug.LogException(e);
            }
        }

        /// <summary>
        /// Replies at once when the user is on this region. Otherwise the responder is parked and
        /// the property is requested from the login service. Requests with a null or invalid
        /// responder are ignored.
        /// </summary>
        public static void RequestUserAccountProperty(string _userId, string _propName, ThreadSafeObjectHandle _responseObj)
        {
            if (_responseObj != null && _responseObj.IsValid())
            {
                User userObj = GetUserByUserId(_userId);
                if (userObj != null)
                {
                    string value = null;
                    // A missing property leaves value null, and the event still fires with that
                    // null.
                    userObj.AccountProperties.TryGetValue(_propName, out value);
                    LuaArgs args = new LuaArgs(LuaTableItem.Create(_userId), LuaTableItem.Create(value));
                    ObjectHelpers.SendLuaEventToHandle(_responseObj, LuaEventType.AccountPropertyUpdate, _propName, args);
                    return;
                }

                var key = new KeyValuePair<string, string>(_userId, _propName);
                // Keyed by the pair (user id, property name). The HashSet means the same handle
                // waiting twice receives only one reply.
                if (!pendingPropertyRequests.ContainsKey(key))
                {
                    pendingPropertyRequests[key] = new HashSet<ThreadSafeObjectHandle>() { _responseObj };
                }
                else
                {
                    pendingPropertyRequests[key].Add(_responseObj);
                }

                // Standalone regions talk to the login service through shared login messages.
                // Cluster regions route the request through cluster control.
                if (GameplayModule.ServerInstance.Settings.IsStandaloneRegion)
                {
                    GameplayModule.ServerInstance.MessageSystem.SerializeAndSendMessage(ShardsInternalMessages.SharedLoginMessages.AccountPropertyRequestMessage.MessageName,
                        new ShardsInternalMessages.SharedLoginMessages.AccountPropertyRequestMessage { userId = _userId, propertyName = _propName });
                }
                else
                {
                    GameplayModule.ServerInstance.MessageSystem.SerializeAndSendMessage(ShardsMessages.RegionToClusterControl.AccountPropertyRequestMessage.MessageName,
                        new ShardsMessages.RegionToClusterControl.AccountPropertyRequestMessage { userId = _userId, propertyName = _propName });
                }
            }
        }

        /// <summary>
        /// Asks the login service or cluster control to add currency. A transaction id is created
        /// and a reply registered only when _eventIdentifier is non-null; otherwise the request
        /// goes out with a null transaction id.
        /// </summary>
        public static void RequestAddCurrency(string _userId, string _currencyType, int _amount, ThreadSafeObjectHandle _responseObj, string _eventIdentifier)
        {
            if (_responseObj != null && _responseObj.IsValid())
            {
                string transactionId = null;
                if (_eventIdentifier != null)
                {
                    transactionId = Guid.NewGuid().ToString();
                    pendingCurrencyRequests.Add(transactionId, new KeyValuePair<ThreadSafeObjectHandle, string>(_responseObj, _eventIdentifier));
                }

                if (GameplayModule.ServerInstance.Settings.IsStandaloneRegion)
                {
                    GameplayModule.ServerInstance.MessageSystem.SerializeAndSendMessage(ShardsInternalMessages.SharedLoginMessages.AddCurrencyRequestMessage.MessageName,
                        new ShardsInternalMessages.SharedLoginMessages.AddCurrencyRequestMessage { userId = _userId, currencyType = _currencyType, amount = _amount, transactionId = transactionId });
                }
                else
                {
                    GameplayModule.ServerInstance.MessageSystem.SerializeAndSendMessage(ShardsMessages.RegionToClusterControl.AddCurrencyRequestMessage.MessageName,
                        new ShardsMessages.RegionToClusterControl.AddCurrencyRequestMessage { userId = _userId, currencyType = _currencyType, amount = _amount, transactionId = transactionId });
                }
            }
        }

        /// <summary>
        /// Delivers the success flag and error text to the waiting object as an AddCurrencyResult
        /// event named by the stored identifier. The entry is removed only in this branch, so it
        /// stays in the table when the handle is no longer valid.
        /// </summary>
        public static void HandleAddCurrencyResultMessage(ShardsInternalMessages.SharedLoginMessages.AddCurrencyResultMessage _msg)
        {
            KeyValuePair<ThreadSafeObjectHandle, string> eventData;
            if (pendingCurrencyRequests.TryGetValue(_msg.TransactionId, out eventData) && eventData.Key.IsValid())
            {
                LuaArgs args = new LuaArgs(LuaTableItem.Create(_msg.Success), LuaTableItem.Create(_msg.ErrorMessage));
                ObjectHelpers.SendLuaEventToHandle(eventData.Key, LuaEventType.AddCurrencyResult, eventData.Value, args);

                pendingCurrencyRequests.Remove(_msg.TransactionId);
            }
        }

        /// <summary>
        /// Same flow as RequestAddCurrency, for item fulfillments. In cluster mode the message is
        /// addressed explicitly to the cluster control session.
        /// </summary>
        public static void RequestAddItemFulfillment(string _userId, string _fulfillmentName, int _amount, ThreadSafeObjectHandle _responseObj, string _eventIdentifier)
        {
            if (_responseObj != null && _responseObj.IsValid())
            {
                string transactionId = null;
                if (_eventIdentifier != null)
                {
                    transactionId = Guid.NewGuid().ToString();
                    pendingFulfillmentRequests.Add(transactionId, new KeyValuePair<ThreadSafeObjectHandle, string>(_responseObj, _eventIdentifier));
                }

                if (GameplayModule.ServerInstance.Settings.IsStandaloneRegion)
                {
                    GameplayModule.ServerInstance.MessageSystem.SerializeAndSendMessage(ShardsInternalMessages.SharedLoginMessages.AddItemFulfillmentRequestMessage.MessageName,
                        new ShardsInternalMessages.SharedLoginMessages.AddItemFulfillmentRequestMessage { userId = _userId, fulfillmentName = _fulfillmentName, amount = _amount, transactionId = transactionId });
                }
                else
                {
                    GameplayModule.ServerInstance.MessageSystem.SerializeAndSendMessage(GameplayModule.ServerInstance.ClusterControlSessionId, ShardsMessages.RegionToClusterControl.AddItemFulfillmentRequestMessage.MessageName,
                        new ShardsMessages.RegionToClusterControl.AddItemFulfillmentRequestMessage { userId = _userId, fulfillmentName = _fulfillmentName, amount = _amount, transactionId = transactionId });
                }
            }
        }

        /// <summary>
        /// Same flow as HandleAddCurrencyResultMessage, using the fulfillment table and the
        /// AddItemFulfillmentResult event.
        /// </summary>
        public static void HandleAddItemFulfillmentResultMessage(ShardsInternalMessages.SharedLoginMessages.AddItemFulfillmentResultMessage _msg)
        {
            KeyValuePair<ThreadSafeObjectHandle, string> eventData;
            if (pendingFulfillmentRequests.TryGetValue(_msg.TransactionId, out eventData) && eventData.Key.IsValid())
            {
                LuaArgs args = new LuaArgs(LuaTableItem.Create(_msg.Success), LuaTableItem.Create(_msg.ErrorMessage));
                ObjectHelpers.SendLuaEventToHandle(eventData.Key, LuaEventType.AddItemFulfillmentResult, eventData.Value, args);

                pendingFulfillmentRequests.Remove(_msg.TransactionId);
            }
        }

        /// <summary>
        /// Property changes for users not on this region are dropped.
        /// </summary>
        public static void HandleAccountPropertyUpdate(AccountPropertyUpdateMessage _msg)
        {
            User userObj = GetUserByUserId(_msg.UserId);
            if (userObj != null)
            {
                userObj.HandleAccountPropertyUpdateMessage(_msg);
            }
        }

        /// <summary>
        /// Answers every object waiting on this user and property, then removes the key, so a later
        /// request starts a new wait.
        /// </summary>
        public static void HandleAccountPropertyResponse(AccountPropertyResponseMessage _msg)
        {
            HashSet<ThreadSafeObjectHandle> objects = null;
            var key = new KeyValuePair<string, string>(_msg.UserId, _msg.Name);
            if (pendingPropertyRequests.TryGetValue(key, out objects))
            {
                // Takes the first handle and removes it after sending, until the set is empty.
                while (objects.Count > 0)
                {
                    var obj = objects.First();
                    LuaArgs args = new LuaArgs(LuaTableItem.Create(_msg.UserId), LuaTableItem.Create(_msg.Value));
                    ObjectHelpers.SendLuaEventToHandle(obj, LuaEventType.AccountPropertyUpdate, _msg.Name, args);
                    objects.Remove(obj);
                }
                pendingPropertyRequests.Remove(key);
            }
        }

        private static SystemMessage BuildSystemMessage(string _systemMessage)
        {
            return new SystemMessage
            {
                Message = _systemMessage
            };
        }


        /// <summary>
        /// Always true for gameplay users.
        /// </summary>
        public override bool AllowSyncMessages
        {
            get
            {
                return true;
            }
        }

        public ThreadSafeObjectHandle AttachedObject
        {
            get { return attachedObject; }
        }

        public List<ThreadSafeObjectHandle> CharacterObjects
        {
            get { return characterObjects; }
        }

        public Dictionary<string, string> AccountProperties
        {
            get { return accountProperties; }
        }

        public float ObjectUpdateRange
        {
            get { return objectUpdateRange; }
        }

        /// <summary>
        /// True in every state between leaving play and finishing logout, for both the disconnect
        /// path and the transfer path.
        /// </summary>
        public bool IsLoggingOut
        {
            get
            {
                return userState == UserState.WAITING_FOR_GAMEPLAY ||
                       userState == UserState.BACKING_UP_CHARACTER ||
                       userState == UserState.TRANSFER_WAITING_FOR_GAMEPLAY ||
                       userState == UserState.BACKING_UP_CHARACTER_TRANSFER ||
                       userState == UserState.WAITING_TRANSFER_SUCCESS;
            }
        }


        /// <summary>
        /// Maps each internal message type to its handler, so gameplay code reaches the user only
        /// through queued messages. The subregion validator is created only when a subregion name
        /// is configured.
        /// </summary>
        public User() : base()
        {
            //Network message handling
            RegisterHandler(typeof(SpawnObjectResponse), HandleSpawnObjectResponse);
            RegisterHandler(typeof(ObjectUpdateMessage), HandleObjectUpdate);
            RegisterHandler(typeof(PermanentObjectStateUpdateMessage), HandlePermanentObjectStateUpdate);
            RegisterHandler(typeof(SendNPCSpeechMessage), HandleSendNPCSpeechMessage);
            RegisterHandler(typeof(SendSystemMessageMessage), HandleSendSystemMessageMessage);
            RegisterHandler(typeof(SendOpenContainerMessage), HandleSendOpenContainerMessage);
            RegisterHandler(typeof(SendCloseContainerMessage), HandleSendCloseContainerMessage);
            RegisterHandler(typeof(SendPlayAnimationMessage), HandleSendPlayAnimationMessage);
            RegisterHandler(typeof(SendPlayObjectSoundMessage), HandleSendObjectSoundMessage);
            RegisterHandler(typeof(SendStopObjectSoundMessage), HandleSendStopObjectSoundMessage);
            RegisterHandler(typeof(SendPlayMusicMessage), HandleSendPlayMusicMessage);
            RegisterHandler(typeof(SendPlayEffectMessage), HandleSendPlayEffectMessage);
            RegisterHandler(typeof(SendStopEffectMessage), HandleSendStopEffectMessage);
            RegisterHandler(typeof(SendScriptClientMessage), HandleSendScriptClientMessage);
            RegisterHandler(typeof(SendRequestClientTargetMessage), HandleSendRequestClientTargetMessage);
            RegisterHandler(typeof(SendOpenDynamicWindowMessage), HandleSendOpenDynamicWindowMessage);
            RegisterHandler(typeof(SendCloseDynamicWindowMessage), HandleSendCloseDynamicWindowMessage);
            RegisterHandler(typeof(SendOpenHtmlWindowMessage), HandleSendOpenHtmlWindowMessage);
            RegisterHandler(typeof(SendCloseHtmlWindowMessage), HandleSendCloseHtmlWindowMessage);
            RegisterHandler(typeof(SendExecuteJavascriptMessage), HandleSendExecuteJavascriptMessage);
            RegisterHandler(typeof(SendPickupFailedMessage), HandleSendPickupFailedMessage);
            RegisterHandler(typeof(DoKickUserMessage), HandleKickUser);
            RegisterHandler(typeof(UserAccountPropUpdateMessage), HandleUserAccountPropUpdateMessage);
            RegisterHandler(typeof(CompleteLogoutMessage), HandleCompleteLogoutMessage);
            RegisterHandler(typeof(SetAttachedObjectMessage), HandleSetAttachedObjectMessage);
            RegisterHandler(typeof(AddOwnedObjectMessage), HandleAddOwnedObjectMessage);
            RegisterHandler(typeof(RemoveOwnedObjectMessage), HandleRemoveOwnedObjectMessage);
            RegisterHandler(typeof(OpenCustomContextMenuMessage), HandleOpenCustomContextMenuMessage);
            RegisterHandler(typeof(TransferUserRequestMessage), HandleTransferUserRequestMessage);
            RegisterHandler(typeof(DeleteCharacterRequestMessage), HandleDeleteCharacterRequestMessage);
            RegisterHandler(typeof(ForceObjectUpdateMessage), HandleForceObjectUpdateMessage);
            RegisterHandler(typeof(FinishUserLogoutMessage), HandleUserFinishLogoutMessage);
            RegisterHandler(typeof(GetItemFulfillmentsMessage), HandleGetItemFulfillmentsMessage);
            RegisterHandler(typeof(CompleteItemFulfillmentMessage), HandleCompleteItemFulfillmentMessage);

            connectTime = DateTime.UtcNow;

            if (GameplayModule.ServerInstance.Settings.Subregion != null && GameplayModule.ServerInstance.Settings.Subregion != "")
            {
                subregionValidator = new SubregionValidator(this);
            }
        }

        /// <summary>
        /// Runs at most once per UserUpdateFrequencyMS, with jitter. It checks the creation
        /// timeout, runs base work, flushes queues when in game, and advances the logout and
        /// transfer states. Any exception is logged and the user is dropped.
        /// </summary>
        public override void Update()
        {
            try
            {
                UInt64 currentTime = ShardsSimulationTime.TimeMS;
                if (currentTime >= nextUserUpdate)
                {
                    double updateSeconds = GameplayModule.ServerInstance.Settings.Performance.UserUpdateFrequencyMS;
                    double randomOffset = 0;
                    if (updateSeconds > 0)// don't spread it out if it's supposed to be 0, it means instantaneous user update
                    {
                        // The offset is uniform in [-f/4, +f/4). With f = 100, NextDouble 0.2
                        // gives 0.2 * 50 - 25 = -15, so the next update comes 85 ms later. The
                        // spread keeps users from updating on the same tick.
                        randomOffset = ShardRand.NextDouble() * updateSeconds / 2.0 - (updateSeconds / 4.0);
                    }
                    nextUserUpdate = currentTime + (UInt64)(updateSeconds + randomOffset);

                    // The Created update for the player object never arrived within 30 s, so the
                    // user is dropped instead of waiting forever.
                    if (isCreatingUserObject && DateTime.UtcNow >= userCreateRequestTimeMS + c_CREATE_USER_OBJECT_TIMEOUT)
                    {
                        ShardEngineDebug.DebugLog(TraceEventType.Error, "Something went wrong creating user object " + userId);
                        DropUser("Critical error occured - Something went wrong creating user object " + userId);
                    }

                    base.Update();

                    // Object updates and events are flushed even while the player object is still
                    // being created, because clearing isCreatingUserObject depends on processing
                    // that object's Created update.
                    if (userState == UserState.IN_GAME)
                    {
                        if (!isCreatingUserObject)
                        {
                            ProcessClientMessages();
                            ProcessChatMessages();
                        }
                        ProcessObjectUpdates();
                        ProcessEventUpdates();

                        if (currentTime >= nextUserSlowUpdate)
                        {
                            if (!isCreatingUserObject)
                            {
                                // The slow interval is 250 ms plus the same jitter. With f = 100
                                // and an offset of -15, the next slow update is due 235 ms later.
                                nextUserSlowUpdate = currentTime + (UInt64)(c_AVG_USER_SLOW_UPDATE_FREQ_MS + randomOffset);
                                nearbyObjects.Update(ShardsSimulationTime.TimeMS); // this one uses simulation time because the participating objects might be paused

                                if (subregionValidator != null)
                                {
                                    subregionValidator.Update();
                                }
                            }
                        }
                    }

                    // Logout and transfer only progress while the user still owns character
                    // objects. With none, the states below are not advanced here.
                    if (characterObjects.Count > 0)
                    {
                        switch (userState)
                        {
                            // Gives Lua time to handle UserLogout. Either this timeout or a
                            // FinishUserLogout or CompleteLogout message moves the user on to
                            // saving.
                            case UserState.WAITING_FOR_GAMEPLAY:
                                {
                                    // Give script enough time to do updates before syncing the backup on logout.
                                    TimeSpan timeoutTime = GameplayModule.ServerInstance.ShutdownState.ShouldShutdown ? c_SHUTDOWN_WAIT_FOR_GAMEPLAY_TIMEOUT : c_DISCONNECT_WAIT_FOR_GAMEPLAY_TIMEOUT;
                                    if (DateTime.UtcNow >= disconnectTime + timeoutTime)
                                    {
                                        ShardEngineDebug.DebugLog(TraceEventType.Verbose, "[User][Update] Disconnect wait for gameplay timeout. Completing logout process. UserId: " + userId);
                                        DoLogoutCharacterSave();
                                    }
                                }
                                break;
                            case UserState.TRANSFER_WAITING_FOR_GAMEPLAY:
                                {
                                    // Give script enough time to do updates before syncing the backup on logout.
                                    TimeSpan timeoutTime = c_TRANSFER_WAIT_FOR_GAMEPLAY_TIMEOUT;
                                    if (DateTime.UtcNow >= transferInitiatedTime + timeoutTime)
                                    {
                                        ShardEngineDebug.DebugLog(TraceEventType.Verbose, "[User][Update] Transfer wait for gameplay timeout. Completing transfer process. UserId: " + userId);
                                        DoLogoutCharacterSave();
                                    }
                                }
                                break;
                            // When the save finishes, the transfer is requested from cluster
                            // control. The user then waits in WAITING_TRANSFER_SUCCESS until
                            // HandleTransferRequestResponseMessage arrives.
                            case UserState.BACKING_UP_CHARACTER_TRANSFER:
                                {
                                    if (IsBackupPending() == false)
                                    {
                                        messageSystem.SerializeAndSendMessage(GameplayModule.ServerInstance.ClusterControlSessionId, ShardsMessages.RegionToClusterControl.ClientTransferRequestMessage.MessageName,
                                            new ShardsMessages.RegionToClusterControl.ClientTransferRequestMessage { UserId = userId, RegionAddress = transferRegionAddress, DestinationLoc = transferDestinationLoc });
                                        userState = UserState.WAITING_TRANSFER_SUCCESS;
                                    }
                                }
                                break;
                            // The logout save has finished, so the character objects are destroyed
                            // and logout is completed.
                            case UserState.BACKING_UP_CHARACTER:
                                {
                                    if (IsBackupPending() == false)
                                    {
                                        ShardEngineDebug.DebugLog(TraceEventType.Verbose, "[User][Update] Character backup complete. Completing logout/transfer process. UserId: " + userId + ", UserState: " + userState.ToString());
                                        CompleteLogout();
                                    }
                                }
                                break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                ShardEngineDebug.LogException(e);
                DropUser("Critical error occured - " + e.Message);
            }
        }

        /// <summary>
        /// Turns the client's RTS camera mode on or off.
        /// </summary>
        public void RTSCameraToggle(bool Enable)
        {
            messageSystem.SerializeAndSendMessage( sessionId, RTSCameraToggleMessage.MessageName,
                new RTSCameraToggleMessage { Enable = Enable });
        }

        /// <summary>
        /// Moves the client's RTS camera to a world position. enableIfNot is passed through to the
        /// client.
        /// </summary>
        public void RTSCameraSetPosition(Vec3 worldPos, bool enableIfNot)
        {
            messageSystem.SerializeAndSendMessage( sessionId, ShardsMessages.RegionToClient.RTSCameraSetPosition.MessageName,
                new RTSCameraSetPosition { WorldPos = worldPos , EnableIfNot = enableIfNot});
        }

        /// <summary>
        /// Returns each top-level character object's id followed by the ids of everything nested
        /// inside it, depth first. Objects inside containers are skipped at this level because the
        /// recursion reaches them. Returns null when the first character object is invalid.
        /// </summary>
        public List<UInt64> GetUserObjectIds()
        {
            if (CharacterObjects.Count > 0 && CharacterObjects[0].IsValid())
            {
                List<UInt64> userObjects = new List<UInt64>();
                for (int i = 0; i < CharacterObjects.Count; ++i)
                {
                    if (!ObjectHelpers.IsInContainer(CharacterObjects[i]))
                    {
                        userObjects.Add(CharacterObjects[i].ObjectId);
                        GetContainedObjectsIds(CharacterObjects[i], userObjects);
                    }
                }
                return userObjects;
            }
            return null;
        }

        /// <summary>
        /// Appends every valid contained object id, then recurses into that object. A container
        /// holding a bag that holds a potion therefore yields bag, potion.
        /// </summary>
        private void GetContainedObjectsIds(ThreadSafeObjectHandle _containerObj, List<UInt64> _objList)
        {
            ThreadSafeComponentModelHandle containerComponentHandle = _containerObj.GetComponentModelHandleByType(typeof(ContainerComponentModel));
            if (containerComponentHandle != null)
            {
                ContainerComponentModel containerModel = containerComponentHandle.AquireReadLock() as ContainerComponentModel;
                if (containerModel != null)
                {
                    for (int i = 0; i < containerModel.ContainedObjects.Count; ++i)
                    {
                        if (containerModel.ContainedObjects[i].IsValid())
                        {
                            _objList.Add(containerModel.ContainedObjects[i].ObjectId);
                            GetContainedObjectsIds(containerModel.ContainedObjects[i], _objList);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs the subregion check on demand, but not while the player object is still being
        /// created.
        /// </summary>
        public void ValidateSubregion()
        {
            if (subregionValidator != null && !isCreatingUserObject)
            {
                subregionValidator.DoCheck();
            }
        }

        /// <summary>
        /// A standalone region without transfer data takes the normal login path. Otherwise the
        /// transfer data chooses between creating a new character and loading a stored one. Either
        /// way, cluster control is told the transfer succeeded.
        /// </summary>
        protected override void OnLoginSuccess(ClientAuthData _authData = null)
        {
            if (GameplayModule.ServerInstance.Settings.IsStandaloneRegion && (_authData == null || _authData != null && _authData.ExtraData == null))
            {
                wasTransferred = false;
                base.OnLoginSuccess(_authData);
            }
            else
            {
                if (_authData.ExtraData != null)
                {
                    userState = UserState.CHECK_FOR_CHARACTER;

                    TransferData transferData = _authData.ExtraData as TransferData;
                    if (transferData != null)
                    {
                        characterId = transferData.CharacterId;
                        charName = transferData.CharacterName;
                        currentAccessLevel = transferData.CharacterAccessLevel;
                        // IsConnect marks a fresh connection routed through the cluster, as
                        // opposed to a move from another region.
                        wasTransferred = !transferData.IsConnect;
                        if (_authData.AccountProperties != null)
                        {
                            accountProperties = _authData.AccountProperties;
                        }

                        // A new character needs no database fetch, so the client is sent the world
                        // state right away and HandleGameLoaded spawns the character from
                        // startingTemplate.
                        if (transferData is TransferCreateData)
                        {
                            ShardEngineDebug.DebugLog(TraceEventType.Information, "[User::OnLoginSuccess] Login success (Cluster transfer create)" +
                                " UserId: " + userId +
                                "CharacterId: " + characterId);
                            TransferCreateData createData = (TransferCreateData)transferData;
                            isNewChar = true;
                            startingTemplate = createData.TemplateName;
                            SendWorldState();
                        }
                        else
                        {
                            if (transferData is TransferStoredPositionData)
                            {
                                ShardEngineDebug.DebugLog(TraceEventType.Information, "[User::OnLoginSuccess] Login success (Cluster transfer stored position)" +
                                    " UserId: " + userId +
                                    "CharacterId: " + characterId);
                                // Keeps the character's stored position from the backup.
                                useRegionStartPos = false;
                            }
                            else if (transferData is TransferDestinationLocData)
                            {
                                TransferDestinationLocData destLocData = (TransferDestinationLocData)transferData;
                                ShardEngineDebug.DebugLog(TraceEventType.Information, "[User::OnLoginSuccess] Login success (Cluster transfer destination loc)" +
                                    " UserId: " + userId +
                                    "CharacterId: " + characterId +
                                    ", DestLoc: " + destLocData.DestinationLoc);
                                useRegionStartPos = true;
                                regionStartPos = destLocData.DestinationLoc;
                            }
                            else if (transferData is TransferDestinationNameData)
                            {
                                TransferDestinationNameData destNameData = (TransferDestinationNameData)transferData;
                                ShardEngineDebug.DebugLog(TraceEventType.Information, "[User::OnLoginSuccess] Login success (Cluster transfer destination name)" +
                                    " UserId: " + userId +
                                    "CharacterId: " + characterId +
                                    ", DestName: " + destNameData.DestinationName);

                                // "SpawnPosition" is the only destination name handled. Any other
                                // name throws a ShardsException.
                                if (destNameData.DestinationName == "SpawnPosition")
                                {
                                    useRegionStartPos = true;
                                    regionStartPos = ObjectDatabase.Instance.GetPlayerSpawnPosition(null, out regionStartFacing);
                                }
                                else
                                {
                                    throw new ShardsException("Destination name " + destNameData.DestinationName + " not supported");
                                }
                            }
                            // The stored character is fetched first. SendWorldState runs later,
                            // from HandleRetrieveCharacterResponseMessage.
                            messageSystem.SerializeAndSendMessage(ShardsMessages.RegionToCharDB.RetrieveCharacterMessage.MessageName,
                                new ShardsMessages.RegionToCharDB.RetrieveCharacterMessage { UserId = userId, CharacterId = characterId });
                        }

                        messageSystem.SerializeAndSendMessage(ShardsMessages.RegionToClusterControl.ClientTransferSuccessMessage.MessageName, new ShardsMessages.RegionToClusterControl.ClientTransferSuccessMessage { UserId = userId });
                    }
                }
                else
                {
                    // Cluster regions require transfer data. Without it the login fails.
                    LoginFail("Authentication failed. Please contact the server administrator.", "AuthenticationError2", "Cluster region got login message with no transfer data");
                }
            }
        }

        /// <summary>
        /// In cluster mode, cluster control is notified so it stops treating the user as being on
        /// this region. Then the base failure handling runs.
        /// </summary>
        protected override void LoginFail(string _clientMessage, string _clientErrorCode, string _logMessage)
        {
            if (!GameplayModule.ServerInstance.Settings.IsStandaloneRegion)
            {
                ShardEngineDebug.DebugLog(TraceEventType.Verbose, "[User][LoginFail] Notifying cluster. UserId: " + userId);

                messageSystem.SerializeAndSendMessage(GameplayModule.ServerInstance.ClusterControlSessionId, ShardsMessages.RegionToClusterControl.ClientLogoutMessage.MessageName,
                new ShardsMessages.RegionToClusterControl.ClientLogoutMessage { UserId = userId });
            }

            base.LoginFail(_clientMessage, _clientErrorCode, _logMessage);
        }

        /// <summary>
        /// Ignored once the client is disconnected. A user that never reached play goes straight to
        /// LOGGEDOUT. A user in play enters WAITING_FOR_GAMEPLAY, so Update can give Lua time and
        /// then save the character. Either way the connection is closed.
        /// </summary>
        public void HandleLogout(string _reason)
        {
            if (!clientConnected)
            {
                return;
            }

            ShardEngineDebug.DebugLog(TraceEventType.Information, "[User][HandleLogout] Logging out user SessionId: " + sessionId +
                    " UserId: " + userId +
                    " UserState: " + CurrentUserState.ToString());

            // None of these states has a character in the world, so there is nothing to save.
            if (CurrentUserState == UserState.CONNECTED ||
                CurrentUserState == UserState.RESOLVING_REGION ||
                CurrentUserState == UserState.CHECK_FOR_CHARACTER ||
                CurrentUserState == UserState.REQUEST_GAME_SCRIPTS ||
                CurrentUserState == UserState.LOGGING_IN)
            {
                userState = UserState.LOGGEDOUT;
                messageSystem.SerializeAndSendMessage(ShardsMessages.RegionToClusterControl.ClientLogoutMessage.MessageName,
                    new ShardsMessages.RegionToClusterControl.ClientLogoutMessage { UserId = userId });
                return;
            }
            else
            {
                // Wait for user object create to complete
                while (isCreatingUserObject)
                {
                    // This wait blocks the caller and keeps processing messages and object
                    // updates, so the spawn response and the Created update can arrive and clear
                    // isCreatingUserObject. It throws after 30 s and sleeps 1 ms per pass.
                    base.ProcessMessages();
                    ProcessObjectUpdates();

                    if (isCreatingUserObject && DateTime.UtcNow >= userCreateRequestTimeMS + c_CREATE_USER_OBJECT_TIMEOUT)
                    {
                        throw new Exception("Something went wrong creating user object" +
                                " userId: " + userId +
                                " characterId: " + characterId);
                    }

                    System.Threading.Thread.Sleep(1);
                }
            }

            // Only a user in play gets the Lua disconnect notice and the delayed save. Other
            // states skip straight to disconnecting.
            if (userState == UserState.IN_GAME)
            {
                disconnectTime = DateTime.UtcNow;
                userState = UserState.WAITING_FOR_GAMEPLAY;

                // Fire lua event.
                if (characterObjects.Count > 0)
                {
                    // The "Disconnect" argument lets the script tell a disconnect apart from a
                    // "Transfer" logout sent by RequestTransfer.
                    ObjectHelpers.SendLuaEventToHandle(characterObjects[0], LuaEventType.UserLogout, "",
                        new LuaArgs(new LuaTableItem[] { LuaTableItem.Create("Disconnect") }), false);
                }
            }

            DisconnectUser(false, _reason);
        }

        /// <summary>
        /// Called when the client finished loading the world. A new character is spawned from its
        /// template. An existing character is loaded from cachedCharacterData on a separate thread,
        /// using the start position chosen during login.
        /// </summary>
        public void HandleGameLoaded()
        {
            FloodCheck();

            ShardEngineDebug.DebugLog(TraceEventType.Verbose, "[User::HandleGameLoaded] Game Loaded Message received - SessionId: " + sessionId + " UserId: " + userId);
            isCreatingUserObject = true;
            userCreateRequestTimeMS = DateTime.UtcNow;
            if (isNewChar)
            {
                SpawnNewCharacter(charName, startingTemplate);
            }
            else
            {
                if (cachedCharacterData == null)
                {
                    // No character data arrived, so login fails instead of spawning an empty
                    // character.
                    LoginFail("Something went wrong during character creation. Please delete this character and try creating your character again.", "CreateError", "Character attempted to log in with no valid create data! UserId: " + userId + ", CharId: " + characterId);
                    return;
                }

                CharacterBackupLoadProcessor backupProcessor = new CharacterBackupLoadProcessor();
                backupProcessor.AttachedUser = this;
                backupProcessor.CharacterData = cachedCharacterData;
                backupProcessor.UseRegionStartPos = useRegionStartPos;
                backupProcessor.RegionStartPos = regionStartPos;
                backupProcessor.RegionStartFacing = regionStartFacing;

                // Deserialization runs off the update thread.
                Thread thread = new Thread(new ThreadStart(backupProcessor.LoadCharacterBackup));
                thread.Name = "Character Deserialize Thread";
                thread.Start();
            }
        }

        /// <summary>
        /// Chat is not broadcast here. It reaches the player object's script as a "say" user
        /// command.
        /// </summary>
        public void HandleChatMessage(ClientToRegion.ChatMessage _chatMessage)
        {
            FloodCheck();

            if (attachedObject != null)
            {
                ObjectHelpers.SendLuaEventToHandle(attachedObject, LuaEventType.ClientUserCommand, "say",
                    new LuaArgs(new LuaTableItem[] { LuaTableItem.Create(_chatMessage.ChatString) }), false);
            }
        }

        /// <summary>
        /// Forwards the client's path and speed to the player object.
        /// </summary>
        public void HandlePlayerMove(ClientToRegion.PlayerMoveMessage _moveMessage)
        {
            FloodCheck();

            if (attachedObject != null)
            {
                // While the server is forcing the player's movement, client move requests are
                // dropped so they cannot override it.
                if (ObjectHelpers.IsMoving(attachedObject))
                {
                    bool playerIsForced = false;
                    attachedObject.ExecuteReadOnly<MobilePositionComponentModel>(
                        (MobilePositionComponentModel model) =>
                        {
                            playerIsForced = model.ForcePlayer;
                        });

                    if (playerIsForced)
                    {
                        return;
                    }
                }

                attachedObject.EnqueueInstanceMessage(new PlayerMoveMessage()
                {
                    StartPos = _moveMessage.StartPos,
                    Path = _moveMessage.Path,
                    Speed = _moveMessage.Speed
                });
            }
        }

        /// <summary>
        /// Applies a client facing change at the server's own current position, not the position
        /// the client reported. A large disagreement is logged; the correction still uses the
        /// server position.
        /// </summary>
        public void HandlePlayerSetFacing(ClientToRegion.PlayerSetFacingMessage _moveMessage)
        {
            FloodCheck();

            if (attachedObject != null)
            {
                bool turnFrozen = false;
                Vec3 curPos = Vec3.Zero;
                attachedObject.ExecuteReadOnly<MobilePositionComponentModel>(
                    (MobilePositionComponentModel model) =>
                    {
                        turnFrozen = (model.FrozenState == CoreUtil.ShardShared.MobileFrozenState.BACKWARD);
                        curPos = MobilePositionComponentModel.CurPos(model.StartTimeMS, model.Origin, model.Path);
                    });

                // The threshold is a squared distance of 25, i.e. 5 units. A client 6 units off
                // (36) is logged; one exactly 5 units off (25) is not.
                float distanceSquared = curPos.Distance2Squared(_moveMessage.Position);
                if (distanceSquared > 5 * 5)
                {
                    using (new DebugLogScope("security"))
                    {
                        var logMessage = String.Format("{{\"region\":\"{0}\",\"character\":\"{1}\",\"characterid\":{2},\"userid\":\"{3}\",\"ip\":\"{4}\",\"ts\":{5},\"type\":\"{6}\",\"message\":\"{7}\"}}",
                            GameplayModule.ServerInstance.Settings.RegionAddress,
                            charName,
                            attachedObject.ObjectId,
                            userId,
                            ipAddress,
                            DateTimeHelpers.ToUnixTime(System.DateTime.UtcNow), "speedhack",
                            "SPEEDHACK PROTECTION FACING Correcting player position." +
                            "Distance Squared " + distanceSquared);
                        ShardEngineDebug.DebugLog(TraceEventType.Information, logMessage);
                    }
                }

                // Angles outside [0, 360) are ignored, and so are all changes while the mobile is
                // frozen BACKWARD.
                if (!turnFrozen && _moveMessage.FacingAngle >= 0 && _moveMessage.FacingAngle < 360.0f)
                {
                    attachedObject.EnqueueInstanceMessage(new MobilePositionComponentUpdateRequest()
                    {
                        Origin = curPos,
                        FacingAngle = _moveMessage.FacingAngle
                    });

                    User user = attachedObject.GetAttachedUser();
                    // Schedules a StartMoving script event with argument 0.0 after the facing
                    // change.
                    attachedObject.EnqueueInstanceMessage(new AddScheduledEventRequest()
                    {
                        Event = new ScriptEngineScheduledEvent()
                        {
                            EventType = LuaEventType.StartMoving,
                            HandlerArgs = new LuaArgs(LuaTableItem.Create(0.0))
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Look-at angles outside [0, 360) are ignored.
        /// </summary>
        public void HandlePlayerSetLookAt(ClientToRegion.PlayerSetLookAtMessage _moveMessage)
        {
            FloodCheck();

            if (attachedObject != null && _moveMessage.LookAtAngle >= 0 && _moveMessage.LookAtAngle < 360.0f)
            {
                attachedObject.EnqueueInstanceMessage(new UpdateLookAtRequest()
                {
                    LookAtAngle = _moveMessage.LookAtAngle
                });
            }
        }

        /// <summary>
        /// Forwards the requested object id to the player's script. The server checks nothing else
        /// here.
        /// </summary>
        public void HandleRequestPickUpMessage(ClientToRegion.RequestPickUpMessage _pickUpMessage)
        {
            FloodCheck();

            ThreadSafeObjectHandle objHandle = AttachedObject;

            if (objHandle != null && objHandle.IsValid())
            {
                ObjectHelpers.SendLuaEventToHandle(objHandle, LuaEventType.RequestPickUp, "",
                    new LuaArgs(new LuaTableItem[] { LuaTableItem.Create(new LuaGameObj(_pickUpMessage.ObjectId)) }), false);
            }
        }

        /// <summary>
        /// Lua receives, in order: the dropped object, the drop location, the object dropped onto,
        /// whether a location was specified, and whether it was dropped into something.
        /// </summary>
        public void HandleRequestDropMessage(ClientToRegion.RequestDropMessage _dropMessage)
        {
            FloodCheck();

            try
            {
                ThreadSafeObjectHandle objHandle = AttachedObject;

                if (objHandle != null && objHandle.IsValid())
                {
                    LuaArgs args = new LuaArgs(new LuaTableItem[] {LuaTableItem.Create(new LuaGameObj(_dropMessage.ObjectId)),
                                                                  LuaTableItem.Create(_dropMessage.DropLocation),
                                                                  LuaTableItem.Create(new LuaGameObj(_dropMessage.DropObject)),
                                                                  LuaTableItem.Create(_dropMessage.LocationSpecified),
                                                                  LuaTableItem.Create(_dropMessage.WasDroppedInto)});
                    ObjectHelpers.SendLuaEventToHandle(objHandle, LuaEventType.RequestDrop, "",
                        args, false);
                }
            }
            catch (Exception _e)
            {
                ShardEngineDebug.LogException(_e);
            }
        }

        /// <summary>
        /// Lua receives the item and the target object. Any exception is logged and the request is
        /// dropped.
        /// </summary>
        public void HandleRequestEquipMessage(ClientToRegion.RequestEquipMessage _equipMessage)
        {
            FloodCheck();

            try
            {
                ThreadSafeObjectHandle objHandle = AttachedObject;

                if (objHandle != null && objHandle.IsValid())
                {
                    LuaArgs args = new LuaArgs(new LuaTableItem[] {LuaTableItem.Create(new LuaGameObj(_equipMessage.ObjectId)),
                                                                  LuaTableItem.Create(new LuaGameObj(_equipMessage.TargetObject))});
                    ObjectHelpers.SendLuaEventToHandle(objHandle, LuaEventType.RequestEquip, "",
                        args, false);
                }
            }
            catch (Exception _e)
            {
                ShardEngineDebug.LogException(_e);
            }
        }

        /// <summary>
        /// Cancels the outstanding target request, so a later client response is ignored.
        /// </summary>
        public void ClearClientTargetRequestor()
        {
            clientTargetRequestor = 0;
        }

        /// <summary>
        /// Delivers the client's target choice to the object that asked for it. The requestor is
        /// cleared before dispatch, so a repeated response is dropped. The argument layout depends
        /// on the type of request.
        /// </summary>
        public void HandleClientTargetResponseMessage(ClientToRegion.ClientTargetResponseMessage _responseMessage)
        {
            FloodCheck();

            ThreadSafeObjectHandle objHandle = AttachedObject;

            if (clientTargetRequestor != 0 && objHandle != null && objHandle.IsValid())
            {
                UInt64 requestorId = clientTargetRequestor;
                clientTargetRequestor = 0;
                LuaArgs args = null;
                // AnyObject sends nil on failure. A permanent object's id is cast to uint. The
                // user's object is always the second argument.
                if (clientTargetRequestType == SendRequestClientTargetMessage.TargetType.AnyObject)
                {
                    if (!_responseMessage.Success)
                    {
                        args = new LuaArgs(new LuaTableItem[] { null, LuaTableItem.Create(new LuaGameObj(objHandle.ObjectId)) });
                    }
                    else if (_responseMessage.IsPermanent)
                    {
                        // Permanent ids are carried in the 64-bit ObjectId field and narrowed to
                        // 32 bits here.
                        uint permId = (uint)_responseMessage.ObjectId;
                        args = new LuaArgs(new LuaTableItem[] { LuaTableItem.Create(new LuaPermanentObj(permId)), LuaTableItem.Create(new LuaGameObj(objHandle.ObjectId)) });
                    }
                    else
                    {
                        args = new LuaArgs(new LuaTableItem[] { LuaTableItem.Create(new LuaGameObj(_responseMessage.ObjectId)), LuaTableItem.Create(new LuaGameObj(objHandle.ObjectId)) });
                    }
                    ObjectHelpers.SendLuaEventToObjectId(requestorId, LuaEventType.ClientTargetAnyObjResponse, clientTargetIdentifier, args);
                }
                else if (clientTargetRequestType == SendRequestClientTargetMessage.TargetType.DynObject)
                {
                    LuaGameObj gameObj = null;
                    if (_responseMessage.Success)
                    {
                        gameObj = new LuaGameObj(_responseMessage.ObjectId);
                    }
                    args = new LuaArgs(new LuaTableItem[] { LuaTableItem.Create(gameObj), LuaTableItem.Create(new LuaGameObj(objHandle.ObjectId)) });
                    ObjectHelpers.SendLuaEventToObjectId(requestorId, LuaEventType.ClientTargetGameObjResponse, clientTargetIdentifier, args);
                }
                else if (clientTargetRequestType == SendRequestClientTargetMessage.TargetType.Loc)
                {
                    // Loc sends the success flag, then the location (zero on failure), then the
                    // hit object (nil when the id is 0), then the user's object.
                    Vec3 returnLoc = Vec3.Zero;
                    LuaGameObj gameObj = null;
                    if (_responseMessage.Success)
                    {
                        returnLoc = _responseMessage.Loc;
                        if (_responseMessage.ObjectId != 0)
                        {
                            gameObj = new LuaGameObj(_responseMessage.ObjectId);
                        }
                    }
                    args = new LuaArgs(new LuaTableItem[] { LuaTableItem.Create(_responseMessage.Success), LuaTableItem.Create(returnLoc), LuaTableItem.Create(gameObj), LuaTableItem.Create(new LuaGameObj(objHandle.ObjectId)) });
                    ObjectHelpers.SendLuaEventToObjectId(requestorId, LuaEventType.ClientTargetLocResponse, clientTargetIdentifier, args);
                }
            }
        }

        /// <summary>
        /// Closing tracking for the window happens first, so its containers stop counting as open
        /// whatever the response holds. Text fields become a Lua table keyed by field id.
        /// </summary>
        public void HandleDynamicWindowResponseMessage(ClientToRegion.DynamicWindowResponseMessage _responseMessage)
        {
            FloodCheck();
            OnDynamicWindowClosed(_responseMessage.WindowId);

            ThreadSafeObjectHandle objHandle = AttachedObject;
            if (objHandle != null && objHandle.IsValid())
            {
                LuaArgs args = null;
                if (_responseMessage.TextFields != null && _responseMessage.TextFields.Length > 0)
                {
                    LuaTableProxy tableProxy = new LuaTableProxy();

                    foreach (ClientToRegion.DynamicWindowField field in _responseMessage.TextFields)
                    {
                        LuaTableItem index = LuaTableItem.Create(field.FieldId);
                        // Two fields with the same id are treated as a tampered response. The
                        // event is logged under the "security" scope and the user is logged out
                        // without the Lua event being sent.
                        if (tableProxy.TableData.ContainsKey(index))
                        {
                            // Player has hacked our response window, log this and disconnect them to prevent exploit.
                            string userId = this.userId;
                            string charName = "Unknown";
                            string ip = ipAddress;
                            UInt64 charId = 0;
                            if (attachedObject != null)
                            {
                                attachedObject.ExecuteReadOnly<BaseComponentModel>((BaseComponentModel model) =>
                                {
                                    if (model.Name != null)
                                    {
                                        charName = model.Name;
                                    }
                                });
                                charId = attachedObject.ObjectId;
                            }
                            using (var scopedLog = new DebugLogScope("security"))
                            {
                                var logMessage = String.Format("{{\"region\":\"{0}\",\"character\":\"{1}\",\"characterid\":{2},\"userid\":\"{3}\",\"ip\":\"{4}\",\"ts\":{5},\"type\":\"{6}\",\"message\":\"{7}\"}}",
                                    GameplayModule.ServerInstance.Settings.RegionAddress,
                                    charName,
                                    charId,
                                    userId,
                                    ip,
                                    DateTimeHelpers.ToUnixTime(System.DateTime.UtcNow), "tamperedpacket",
                                    "HandleDynamicWindowResponse " + field.FieldId + " " + field.FieldValue + " " + _responseMessage.WindowId);
                                ShardEngineDebug.DebugLog(TraceEventType.Information, logMessage);
                            }

                            HandleLogout("You have been disconnected.");
                            return;
                        }
                        else
                        {
                            LuaTableItem value = LuaTableItem.Create(field.FieldValue);
                            tableProxy.TableData.Add(index, value);

                            // args is rebuilt on every field but always wraps the same table
                            // proxy, so the final assignment carries every field.
                            args = new LuaArgs(new object[] { LuaTableItem.Create(new LuaGameObj(objHandle.ObjectId)),
                                                            LuaTableItem.Create(_responseMessage.ResultString),
                                                            tableProxy });
                        }
                    }
                }
                else
                {
                    args = new LuaArgs(new LuaTableItem[] { LuaTableItem.Create(new LuaGameObj(objHandle.ObjectId)),
                                                            LuaTableItem.Create(_responseMessage.ResultString) });
                }

                // The event goes to the object id in the message, with the window id as the event
                // identifier.
                ObjectHelpers.SendLuaEventToObjectId(_responseMessage.TargetId, LuaEventType.DynamicWindowResponse, _responseMessage.WindowId,
                     args);
            }
        }

        /// <summary>
        /// Asks the global Lua function GetObjectInteractionList for the menu entries between the
        /// player and the clicked object. It sends them to the client only when a table comes back.
        /// </summary>
        public void HandleRequestContextMenuMessage(ClientToRegion.RequestContextMenuMessage _requestMessage)
        {
            FloodCheck();

            UInt64 objHandle = _requestMessage.ObjectId;
            object luaObj;
            if (!_requestMessage.IsPermanent)
            {
                luaObj = new LuaGameObj(objHandle);
            }
            else
            {
                luaObj = new LuaPermanentObj((uint)objHandle);
            }

            if (attachedObject == null || GameplayModule.ServerInstance.GlobalVM == null)
            {
                return;
            }

            object[] returns = GameplayModule.ServerInstance.GlobalVM.LuaCallFunc("GetObjectInteractionList",
                new object[] { new LuaGameObj(attachedObject.ObjectId), luaObj });
            if (returns != null && returns.Length > 0 && returns[0] is LuaTable)
            {
                List<string> menuItems = new List<string>();
                foreach (KeyValuePair<object, object> pair in (LuaTable)returns[0])
                {
                    // Only array-style tables of strings are accepted. Numeric keys arrive as
                    // double or long, and anything else throws.
                    if (!(pair.Key is double || pair.Key is long) || !(pair.Value is string))
                    {
                        throw new ShardsException("[LuaVM][GetObjectInteractionList] Invalid response. Array of strings is expected");
                    }

                    menuItems.Add((string)pair.Value);
                }
                messageSystem.SerializeAndSendMessage(sessionId, ContextMenuItemsMessage.MessageName,
                    new ContextMenuItemsMessage { ObjectId = objHandle, MenuItems = menuItems.ToArray() });
            }
        }

        /// <summary>
        /// The response goes to the player object unless the client names a different object, which
        /// is then looked up by id. If the lookup fails, nothing is sent.
        /// </summary>
        public void HandleCustomContextMenuResponseMessage(ClientToRegion.CustomContextMenuResponseMessage _responseMessage)
        {
            FloodCheck();

            ThreadSafeObjectHandle objHandle = AttachedObject;
            if (_responseMessage.ResponseObj != AttachedObject.ObjectId)
            {
                if (!ObjectDatabase.Instance.TryGetObjectById(_responseMessage.ResponseObj, out objHandle))
                {
                    objHandle = null;
                }
            }
            if (objHandle != null && objHandle.IsValid())
            {
                ObjectHelpers.SendLuaEventToHandle(objHandle, LuaEventType.ContextMenuResponse, _responseMessage.ResponseId,
                    new LuaArgs(new LuaTableItem[] { LuaTableItem.Create(new LuaGameObj(AttachedObject.ObjectId)), LuaTableItem.Create(_responseMessage.SelectedOption) }),
                    false);
            }
        }

        /// <summary>
        /// Lets non-Player access levels move the center of their visibility range away from their
        /// character.
        /// </summary>
        public void HandleUpdateRangeOverrideMessage(ClientToRegion.UpdateRangeOverrideMessage _msg)
        {
            FloodCheck();

            try
            {
                // Player access level is ignored entirely.
                if (accessEntry.UserAccessLevel != AccessLevel.Player)
                {
                    updateRangeCenterOverridePosition = new Vec2(_msg.OverridePosition);
                    // Switching the override on or off needs a different searcher type, so the
                    // subscription is rebuilt. When the override stays on, only the existing
                    // RangeSearcher's center moves.
                    if (updateRangeCenterOverridden != _msg.ShouldOverride)
                    {
                        updateRangeCenterOverridden = _msg.ShouldOverride;
                        InitializeUpdateRangeSearcher();
                    }
                    else if (updateRangeCenterOverridden)
                    {
                        (nearbyObjects.Searcher as RangeSearcher).Center = _msg.OverridePosition;
                    }
                }
            }
            catch (Exception e)
            {
                ShardEngineDebug.LogException(e);
            }
        }

        /// <summary>
        /// Only containers this user opened are handled. The queued component update makes
        /// ShouldSendObject re-check the contents, so items that were visible only because the
        /// container was open are destroyed on the client.
        /// </summary>
        public void HandleCloseContainerMessage(ClientToRegion.CloseContainerMessage _msg)
        {
            FloodCheck();

            if (openContainers.Contains(_msg.ContainerId))
            {
                openContainers.Remove(_msg.ContainerId);

                ThreadSafeObjectHandle containerHandle;
                if (ObjectDatabase.Instance.TryGetObjectById(_msg.ContainerId, out containerHandle))
                {
                    AddPendingUpdate(containerHandle, ObjectUpdateTypeFlags.ComponentUpdate);
                }
            }
        }

        /// <summary>
        /// Caches the stored character and moves the client to world loading. HandleGameLoaded
        /// later deserializes cachedCharacterData.
        /// </summary>
        public void HandleRetrieveCharacterResponseMessage(ShardsMessages.CharDBToRegion.RetrieveCharacterResponseMessage _responseMessage)
        {
            if (userState == UserState.IN_GAME)
            {
                throw new Exception("Recieved retrieve character response for user already in game.");
            }

            ShardEngineDebug.DebugLog(TraceEventType.Verbose, "[User::Remap] Character data retrieved for UserId: " + userId);

            UsedCharacterSlots = _responseMessage.UsedCharacterSlots;
            cachedCharacterData = _responseMessage.CharacterData;

            SendWorldState();
        }

        /// <summary>
        /// Builds the per-user data attached to this user's object in create updates.
        /// </summary>
        public GameUser ConvertToGameUser()
        {
            return new GameUser
            {
                CharName = charName
            };
        }

        /// <summary>
        /// Sent on the Communication channel with NonThreadSafeData, the same channel chat uses.
        /// </summary>
        public void SendSystemMessage(string _message, string _type = "")
        {
            messageSystem.SerializeAndSendMessage(sessionId, SystemMessage.MessageName, new SystemMessage() { Message = _message, Type = _type },
                (uint)User.UserMessageChannels.Communication, MessageCore.MessageProcessingOptions.NonThreadSafeData);
        }

        /// <summary>
        /// Changes the visibility radius and applies it to the live searcher.
        /// </summary>
        public void ModifyObjectUpdateRange(float _newUpdateRange)
        {
            // -1 means restore c_defaultUpdateRange.
            if (_newUpdateRange == -1)
            {
                _newUpdateRange = c_defaultUpdateRange;
            }
            if (objectUpdateRange != _newUpdateRange)
            {
                objectUpdateRange = _newUpdateRange;

                // Apply to existing subscription
                if (nearbyObjects != null)
                {
                    // The two searcher types name the radius differently, so each is set through
                    // its own property.
                    if (nearbyObjects.Searcher is ObjectInRangeSearcher)
                    {
                        (nearbyObjects.Searcher as ObjectInRangeSearcher).Distance = objectUpdateRange;
                    }
                    else if (nearbyObjects.Searcher is RangeSearcher)
                    {
                        (nearbyObjects.Searcher as RangeSearcher).Range = objectUpdateRange;
                    }
                }
            }
        }

        /// <summary>
        /// Splits on single spaces. ".x bank open" calls HandleUserCommand(["bank", "open"]), and
        /// ".xo 42 use" calls HandleObjectCommand(["42", "use"]). A line with fewer than two tokens
        /// does nothing, and the returned error strings are discarded.
        /// </summary>
        public void HandleCommand(string _commandString)
        {
            string[] parsedCommand = _commandString.Split(new char[] { ' ' });
            if (parsedCommand.Length >= 2)
            {
                if (parsedCommand[0] == ".x")
                {
                    HandleUserCommand(parsedCommand.Skip(1).ToArray());
                }
                else if (parsedCommand[0] == ".xo")
                {
                    HandleObjectCommand(parsedCommand.Skip(1).ToArray());
                }
            }
        }

        /// <summary>
        /// Moves the user to REQUEST_GAME_SCRIPTS and sends the client the world name, subregion,
        /// mod bundles, access level and loading-screen info. Animation, sound, music and effect
        /// events are dropped until the state changes.
        /// </summary>
        private void SendWorldState()
        {
            userState = UserState.REQUEST_GAME_SCRIPTS;

            List<ShardsMessages.RegionToClient.ModBundleData> clientBundles = null;
            if (GameplayModule.ServerInstance.Settings.Mod != null)
            {
                if (GameplayModule.ServerInstance.Settings.Mod.Bundles != null)
                {
                    clientBundles = new List<ModBundleData>();

                    foreach (ClientBundle gameBundle in GameplayModule.ServerInstance.Settings.Mod.Bundles)
                    {
                        // Normal mods are sent as UI bundles; every other type is sent as Media.
                        clientBundles.Add(new ModBundleData
                        {
                            ModBundleName = gameBundle.Name,
                            ModBundleType = gameBundle.Type == ModType.Normal ? ModBundleData.BundleType.UI : ModBundleData.BundleType.Media,
                            ModBundleLocation = gameBundle.Path
                        });
                    }
                }
            }

            // GetLoadingInfo is expected to return a table whose entries [1] and [2] are the
            // loading text and the image.
            object[] returns = GameplayModule.ServerInstance.GlobalVM.LuaCallFunc("GetLoadingInfo");
            string text = null;
            string image = null;
            if (returns != null && returns[0] != null && returns[0] is LuaTable)
            {
                LuaTable table = (LuaTable)returns[0];
                text = (string)table[1];
                image = (string)table[2];
            }

            messageSystem.SerializeAndSendMessage(sessionId, WorldStateMessage.MessageName, new WorldStateMessage()
            {
                WorldName = GameplayModule.ServerInstance.Settings.WorldName,
                SubregionName = GameplayModule.ServerInstance.Settings.Subregion,
                ModBundleData = clientBundles != null ? clientBundles.ToArray() : null,
                AccessLevel = Enum.GetName(typeof(AccessLevel), currentAccessLevel),
                LoadingImage = image,
                LoadingText = text,
            });
        }

        /// <summary>
        /// Moves from either waiting state to its saving state, then starts a save unless one is
        /// already running. Update polls IsBackupPending to finish. Any other starting state
        /// throws.
        /// </summary>
        private void DoLogoutCharacterSave()
        {
            if (userState == UserState.WAITING_FOR_GAMEPLAY)
            {
                userState = UserState.BACKING_UP_CHARACTER;
            }
            else if (userState == UserState.TRANSFER_WAITING_FOR_GAMEPLAY)
            {
                userState = UserState.BACKING_UP_CHARACTER_TRANSFER;
            }
            else
            {
                throw new Exception("Unexpected state transition, UserId: " + userId);
            }

            // If a save is already in progress, it is reused instead of starting a second one.
            if (IsBackupPending() == false)
            {
                ShardEngineDebug.DebugLog(TraceEventType.Verbose, "[User][DoLogoutCharacterSave] No backup pending, starting character backup UserId: " + userId + ", UserState " + userState.ToString());
                StartCharacterBackup();
            }
            else
            {
                ShardEngineDebug.DebugLog(TraceEventType.Verbose, "[User][DoLogoutCharacterSave] Character backup pending, waiting for backup to complete UserId: " + userId + ", UserState " + userState.ToString());
            }
        }

        /// <summary>
        /// Destroys every character object without script notifications and detaches the player.
        /// </summary>
        protected override void CompleteLogout()
        {
            if (characterObjects.Count > 0)
            {
                // Destroy requests are queued from the last object to the first.
                for (int index = characterObjects.Count - 1; index >= 0; --index)
                {
                    ObjectDatabase.Instance.EnqueueMessage(new DestroyObjectRequest() { ObjectId = characterObjects[index].ObjectId, SendScriptNotifications = false }, false);
                }
                characterObjects.Clear();
                attachedObject = null;
            }

            // After a successful transfer the destination region owns the user, so cluster control
            // is not told about a logout.
            if (!GameplayModule.ServerInstance.Settings.IsStandaloneRegion && userState != UserState.WAITING_TRANSFER_SUCCESS)
            {
                ShardEngineDebug.DebugLog(TraceEventType.Verbose, "[User][CompleteLogout] Sending logout confirmation to cluster. UserId: " + userId + " UserState: " + userState.ToString());
                messageSystem.SerializeAndSendMessage(GameplayModule.ServerInstance.ClusterControlSessionId, ShardsMessages.RegionToClusterControl.ClientLogoutMessage.MessageName, new ShardsMessages.RegionToClusterControl.ClientLogoutMessage { UserId = userId });
            }

            base.CompleteLogout();
        }

        /// <summary>
        /// Adds nothing to the base behaviour.
        /// </summary>
        protected override void DisconnectUser(bool _wasError, string _reason)
        {
            base.DisconnectUser(_wasError, _reason);
        }

        /// <summary>
        /// Loads the character the client picked from the cached list. Any exception drops the
        /// user.
        /// </summary>
        public override void HandleSelectCharacter(ShardsMessages.SharedClientMessages.SelectCharacterMessage _message)
        {
            try
            {
                base.HandleSelectCharacter(_message);

                if (cachedCharacterHeaders == null || cachedCharacterHeaders.Count == 0)
                {
                    throw new Exception("[User::HandleSelectCharacter] Attempting to select a character with no characters in the list");
                }

                // The index is only checked against the upper bound.
                if (_message.CharacterIndex >= cachedCharacterHeaders.Count)
                {
                    throw new Exception("[User::HandleSelectCharacter] Client requested an invalid character id");
                }

                isNewChar = false;
                characterId = cachedCharacterHeaders[_message.CharacterIndex].CharacterId;
                charName = cachedCharacterHeaders[_message.CharacterIndex].CharacterName;
                // Immortal characters get the account's access level. All others play at Player
                // level.
                currentAccessLevel = cachedCharacterHeaders[_message.CharacterIndex].IsImmortal ? AccessEntry.UserAccessLevel : AccessLevel.Player;

                messageSystem.SerializeAndSendMessage(GameplayModule.ServerInstance.CharDBSessionId, RetrieveCharacterMessage.MessageName,
                    new RetrieveCharacterMessage { UserId = userId, CharacterId = characterId });
            }
            catch (Exception e)
            {
                ShardEngineDebug.LogException(e);
                DropUser("Critical error occured - " + e.Message);
            }
        }

        /// <summary>
        /// A newly created character only needs its id recorded before world loading starts.
        /// </summary>
        public override void HandleCreateCharacterResponse(ShardsMessages.SharedCharDBMessages.CreateCharacterResponseMessage _responseMessage)
        {
            base.HandleCreateCharacterResponse(_responseMessage);

            characterId = _responseMessage.CharacterId;
            SendWorldState();
        }

        /// <summary>
        /// Another live session with the same user id counts as logged in. LOGGEDOUT entries
        /// awaiting removal are ignored.
        /// </summary>
        protected override bool IsAlreadyLoggedIn()
        {
            return userDict.Values.Any(item => item != this &&
                                       item.userState != UserState.LOGGEDOUT &&
                                       item.UserId == userId);
        }

        /// <summary>
        /// MaxUsers 0 means no limit. The count includes every registered session, so with MaxUsers
        /// 10 and 10 entries the server reports full.
        /// </summary>
        protected override bool IsServerFull()
        {
            return GameplayModule.ServerInstance.Settings.MaxUsers != 0 &&
                                       userDict.Count >= GameplayModule.ServerInstance.Settings.MaxUsers;
        }

        protected override bool IsLoginServerConnected()
        {
            return GameplayModule.ServerInstance.LoginServerConnected;
        }

        protected override bool CanLogin()
        {
            return GameplayModule.ServerInstance.AcceptingUsers;
        }

        /// <summary>
        /// Logs out the first other session with the same user id, whatever its state.
        /// </summary>
        protected override void KickExistingUser()
        {
            User existingUser = userDict.Values.FirstOrDefault(item => item != this && item.UserId == userId);
            if (existingUser != null)
            {
                existingUser.HandleLogout("Another user has logged in with this User ID.");
            }
        }

        /// <summary>
        /// Merges repeated updates for one object. Flags are OR'd and component types are unioned.
        /// Example: ComponentUpdate for WorldPosition followed by Destroyed leaves both flags set,
        /// and ProcessObjectUpdate then handles Destroyed because it checks Destroyed before
        /// ComponentUpdate.
        /// </summary>
        private void AddPendingUpdate(ThreadSafeObjectHandle _objectRef, ObjectUpdateTypeFlags _updateType, Type _componentType = null)
        {
            PendingObjectUpdate updateEntry = null;
            pendingObjectUpdates.TryGetValue(_objectRef.ObjectId, out updateEntry);
            if (updateEntry != null)
            {
                updateEntry.UpdateType |= _updateType;

                if (_componentType != null)
                {
                    updateEntry.ComponentTypes.Add(_componentType);
                }
            }
            else
            {
                pendingObjectUpdates.Add(_objectRef.ObjectId, new PendingObjectUpdate()
                {
                    ObjectRef = _objectRef,
                    UpdateType = _updateType,
                    ComponentTypes = _componentType != null ? new HashSet<Type>() { _componentType } : new HashSet<Type>()
                });
            }
        }

        /// <summary>
        /// Gameplay object changes enter the per-user queue here.
        /// </summary>
        private void HandleObjectUpdate(SubmoduleMessage _message)
        {
            ObjectUpdateMessage updateRequest = _message as ObjectUpdateMessage;
            AddPendingUpdate(updateRequest.ObjectRef, updateRequest.UpdateType, updateRequest.ComponentType);
        }

        /// <summary>
        /// Permanent object state changes go to the client immediately, not through the batch
        /// queue.
        /// </summary>
        private void HandlePermanentObjectStateUpdate(SubmoduleMessage _message)
        {
            PermanentObjectStateUpdateMessage updateRequest = _message as PermanentObjectStateUpdateMessage;
            messageSystem.SerializeAndSendMessage(sessionId, ShardsMessages.RegionToClient.PermanentObjectStateUpdateMessage.MessageName,
                new ShardsMessages.RegionToClient.PermanentObjectStateUpdateMessage
                {
                    PermanentObjectStateUpdates = updateRequest.PermanentObjectStateUpdates.Select(item => new PermanentObjectStateUpdateData
                    {
                        PermanentId = item.PermanentId,
                        StateIndex = item.StateIndex
                    }).ToArray()
                },
                (uint)User.UserMessageChannels.PermanentObjectUpdates, MessageCore.MessageProcessingOptions.NonThreadSafeData);
        }

        /// <summary>
        /// Speech from objects the client does not know is dropped. The speaker's name is read
        /// under a read lock at queue time.
        /// </summary>
        private void HandleSendNPCSpeechMessage(SubmoduleMessage _message)
        {
            SendNPCSpeechMessage speechMsg = _message as SendNPCSpeechMessage;
            if (knownObjects.Contains(speechMsg.Speaker.ObjectId))
            {
                string speakerName = "";
                speechMsg.Speaker.ExecuteReadOnly<BaseComponentModel>((BaseComponentModel model) => { speakerName = model.Name; });
                pendingChatMessages.Add(new ChatMessage { SpeakerObjectId = speechMsg.Speaker.ObjectId, CharacterName = speakerName, Message = speechMsg.Speech, Type = speechMsg.Type });
            }
        }

        private void HandleSendSystemMessageMessage(SubmoduleMessage _message)
        {
            SendSystemMessageMessage systemMessage = _message as SendSystemMessageMessage;

            SendSystemMessage(systemMessage.Message, systemMessage.Type);
        }

        /// <summary>
        /// Marks the container open, forces an update so its contents get sent, and queues the open
        /// message so it follows that update.
        /// </summary>
        private void HandleSendOpenContainerMessage(SubmoduleMessage _message)
        {
            SendOpenContainerMessage openContainerMessage = _message as SendOpenContainerMessage;

            if (openContainerMessage.Container != null)
            {
                openContainers.Add(openContainerMessage.Container.ObjectId);
                AddPendingUpdate(openContainerMessage.Container, ObjectUpdateTypeFlags.ComponentUpdate);
                pendingMessages.Add(new KeyValuePair<string, object>(OpenContainerMessage.MessageName,
                    new OpenContainerMessage { ContainerId = openContainerMessage.Container.ObjectId }));
            }
        }

        /// <summary>
        /// The close is sent immediately and removes the id from openContainers. Contents are
        /// re-checked the next time the container updates.
        /// </summary>
        private void HandleSendCloseContainerMessage(SubmoduleMessage _message)
        {
            SendCloseContainerMessage closeContainerMessage = _message as SendCloseContainerMessage;
            if (closeContainerMessage.Container != null)
            {
                openContainers.Remove(closeContainerMessage.Container.ObjectId);
                messageSystem.SerializeAndSendMessage(sessionId, CloseContainerMessage.MessageName,
                    new CloseContainerMessage { ContainerId = closeContainerMessage.Container.ObjectId });
            }
        }

        /// <summary>
        /// Objects with no world position are treated as out of range.
        /// </summary>
        private bool IsInUpdateRange(ThreadSafeObjectHandle targetObj)
        {
            Vec3? worldPos = ObjectHelpers.GetWorldPosition(targetObj);
            if (worldPos == null)
            {
                return false;
            }
            Vec2 targetLoc2 = new Vec2(worldPos.Value);
            return IsInUpdateRange(targetLoc2);
        }

        /// <summary>
        /// The comparison is strict on squared distances. With range 90 the limit is 8100, so a
        /// target exactly 90 units away is out of range. No attached object or a zero range means
        /// nothing is in range.
        /// </summary>
        private bool IsInUpdateRange(CoreUtil.ShardEngineMath.Vec2 _targetLoc)
        {
            if (attachedObject == null || objectUpdateRange == 0)
            {
                return false;
            }

            if (updateRangeCenterOverridden)
            {
                return (_targetLoc.DistanceSquared(this.updateRangeCenterOverridePosition) < (objectUpdateRange * objectUpdateRange));
            }

            Vec3? worldPos = ObjectHelpers.GetWorldPosition(attachedObject);
            if (worldPos == null)
            {
                return false;
            }
            Vec2 userLoc = new Vec2(worldPos.Value);
            return (_targetLoc.DistanceSquared( userLoc) < (objectUpdateRange * objectUpdateRange));
        }

        /// <summary>
        /// Animation events are dropped during world loading and for objects the client has not
        /// been sent.
        /// </summary>
        private void HandleSendPlayAnimationMessage(SubmoduleMessage _message)
        {
            if (userState == UserState.REQUEST_GAME_SCRIPTS)
            {
                return;
            }

            SendPlayAnimationMessage animationMessage = _message as SendPlayAnimationMessage;
            if (animationMessage.TargetObject != null && knownObjects.Contains(animationMessage.TargetObject.ObjectId))
            {
                pendingObjectEvents.Add(new ObjectEventAnimationData()
                {
                    ObjectId = animationMessage.TargetObject.ObjectId,
                    AnimationName = animationMessage.AnimationName
                });
            }
        }

        /// <summary>
        /// A global sound plays on the player's own object, so it is always audible to this user.
        /// </summary>
        private void HandleSendObjectSoundMessage(SubmoduleMessage _message)
        {
            if (userState == UserState.REQUEST_GAME_SCRIPTS)
            {
                return;
            }

            SendPlayObjectSoundMessage soundMessage = _message as SendPlayObjectSoundMessage;
            ThreadSafeObjectHandle target = soundMessage.TargetObject;
            if (soundMessage.IsGlobal)
            {
                target = attachedObject;
            }

            if (target != null && knownObjects.Contains(target.ObjectId))
            {
                ObjectEventSoundParameter[] soundParams = null;
                if (soundMessage.SoundParameters != null)
                {
                    soundParams = soundMessage.SoundParameters.Select(item => new ObjectEventSoundParameter { ParameterName = item.Key, ParameterValue = item.Value }).ToArray();
                }

                pendingObjectEvents.Add(new ObjectEventSoundData()
                {
                    ObjectId = target.ObjectId,
                    SoundName = soundMessage.SoundName,
                    SoundParameter = soundParams,
                    PrependAudioId = soundMessage.PrependAudioIdentifier,
                    DurationSecs = soundMessage.DurationSecs,
                    IsUpdate = soundMessage.IsUpdate
                });
            }
        }

        /// <summary>
        /// The stop is only sent for known objects, matching the play events.
        /// </summary>
        private void HandleSendStopObjectSoundMessage(SubmoduleMessage _message)
        {
            if (userState == UserState.REQUEST_GAME_SCRIPTS)
            {
                return;
            }

            SendStopObjectSoundMessage soundMessage = _message as SendStopObjectSoundMessage;
            ThreadSafeObjectHandle target = soundMessage.TargetObject;
            if (target != null && knownObjects.Contains(target.ObjectId))
            {
                pendingObjectEvents.Add(new ObjectEventStopSoundData()
                {
                    ObjectId = target.ObjectId,
                    SoundName = soundMessage.SoundName,
                    PrependAudioId = soundMessage.PrependAudioIdentifier,
                    FadeDelay = soundMessage.FadeDelay
                });
            }
        }

        /// <summary>
        /// Music has no target object, so only the loading-state check applies.
        /// </summary>
        private void HandleSendPlayMusicMessage(SubmoduleMessage _message)
        {
            if (userState == UserState.REQUEST_GAME_SCRIPTS)
            {
                return;
            }

            SendPlayMusicMessage musicMessage = _message as SendPlayMusicMessage;
            pendingObjectEvents.Add(new ObjectEventMusicData()
            {
                MusicName = musicMessage.MusicName,
                StartTime = musicMessage.StartTime,
                Volume = musicMessage.Volume
            });
        }

        /// <summary>
        /// A null source or target counts as known. Without a source object, the effect must be in
        /// range, measured from the permanent object's position or from SourceLocation.
        /// </summary>
        private void HandleSendPlayEffectMessage(SubmoduleMessage _message)
        {
            if (userState == UserState.REQUEST_GAME_SCRIPTS)
            {
                return;
            }

            SendPlayEffectMessage effectMessage = _message as SendPlayEffectMessage;
            bool sourceIsKnown = effectMessage.SourceObject != null ? knownObjects.Contains(effectMessage.SourceObject.ObjectId) : true;
            bool targetIsKnown = effectMessage.TargetObject != null ? knownObjects.Contains(effectMessage.TargetObject.ObjectId) : true;
            bool inRange = true;
            if (effectMessage.SourceObject == null)
            {
                if (effectMessage.PermanentId != 0)
                {
                    PermanentObject perm = ObjectDatabase.Instance.GetPermanentObject(effectMessage.PermanentId);
                    // The permanent's X and Z become the 2D point used for the range test.
                    inRange = IsInUpdateRange(new Vec2(perm.WorldPosition.X, perm.WorldPosition.Z));
                }
                else
                {
                    inRange = IsInUpdateRange(new Vec2(effectMessage.SourceLocation));
                }
            }

            if (sourceIsKnown && targetIsKnown && inRange)
            {
                pendingObjectEvents.Add(new ObjectEventEffectData()
                {
                    EffectName = effectMessage.EffectName,
                    SourceLocation = effectMessage.SourceLocation,
                    PermanentId = effectMessage.PermanentId,
                    SourceObjectId = (UInt64)(effectMessage.SourceObject != null ? (Int64)effectMessage.SourceObject.ObjectId : 0),
                    TargetObjectId = (UInt64)(effectMessage.TargetObject != null ? (Int64)effectMessage.TargetObject.ObjectId : 0),
                    VelocityUnitsPerSecond = effectMessage.VelocityUnitsPerSecond,
                    DurationSecs = effectMessage.DurationSecs,
                    EffectArgs = effectMessage.EffectArgs != null ? effectMessage.EffectArgs : "",
                    DestroyDelaySecs = effectMessage.DestroyDelaySecs,
                    FlightSound = effectMessage.FlightSound,
                    TargetLoc = effectMessage.TargetLocation,
                });
            }
        }

        /// <summary>
        /// Stops are only sent for known sources. A null source is treated as known.
        /// </summary>
        private void HandleSendStopEffectMessage(SubmoduleMessage _message)
        {
            if (userState == UserState.REQUEST_GAME_SCRIPTS)
            {
                return;
            }

            SendStopEffectMessage effectMessage = _message as SendStopEffectMessage;
            bool sourceIsKnown = effectMessage.SourceObject != null ? knownObjects.Contains(effectMessage.SourceObject.ObjectId) : true;
            if (sourceIsKnown)
            {
                pendingObjectEvents.Add(new ObjectEventStopEffectData()
                {
                    EffectName = effectMessage.EffectName,
                    DestroyDelay = effectMessage.DestroyDelay,
                    SourceLocation = effectMessage.SourceLocation,
                    SourceObjectId = (UInt64)(effectMessage.SourceObject != null ? (Int64)effectMessage.SourceObject.ObjectId : 0)
                });
            }
        }

        /// <summary>
        /// Queued unconverted. ProcessClientMessages converts the data when it flushes.
        /// </summary>
        private void HandleSendScriptClientMessage(SubmoduleMessage _message)
        {
            SendScriptClientMessage clientMessage = _message as SendScriptClientMessage;
            pendingClientMessages.Add(clientMessage);
        }

        /// <summary>
        /// Only one target request is tracked at a time, so a new request replaces the previous
        /// requestor and identifier.
        /// </summary>
        private void HandleSendRequestClientTargetMessage(SubmoduleMessage _message)
        {
            SendRequestClientTargetMessage targetMessage = _message as SendRequestClientTargetMessage;
            clientTargetRequestor = targetMessage.CallbackId;
            clientTargetIdentifier = targetMessage.EventIdentifier;
            clientTargetRequestType = targetMessage.RequestType;

            ShardsMessages.RegionToClient.RequestClientTargetMessage.TargetType requestType = ShardsMessages.RegionToClient.RequestClientTargetMessage.TargetType.AnyObject;
            if (targetMessage.RequestType == SendRequestClientTargetMessage.TargetType.DynObject)
                requestType = ShardsMessages.RegionToClient.RequestClientTargetMessage.TargetType.DynObject;
            else if (targetMessage.RequestType == SendRequestClientTargetMessage.TargetType.Loc)
                requestType = ShardsMessages.RegionToClient.RequestClientTargetMessage.TargetType.Loc;

            lastTargetMessage = targetMessage;
            messageSystem.SerializeAndSendMessage(sessionId, ShardsMessages.RegionToClient.RequestClientTargetMessage.MessageName,
                new ShardsMessages.RegionToClient.RequestClientTargetMessage
                {
                    RequestType = requestType,
                    PreviewId = targetMessage.PreviewId,
                    PreviewCustomAssetBundle = targetMessage.PreviewCustomAssetBundle,
                    rot = targetMessage.Rot,
                    scale = targetMessage.Scale
                });
        }

        /// <summary>
        /// Each container element whose object exists is marked open and recorded under the window
        /// id. The window message is queued so it follows the container updates. A window with no
        /// element list is neither tracked nor sent.
        /// </summary>
        private void HandleSendOpenDynamicWindowMessage(SubmoduleMessage _message)
        {
            SendOpenDynamicWindowMessage windowMessage = _message as SendOpenDynamicWindowMessage;
            if (windowMessage.WindowRef.WindowFormat.WindowElements != null)
            {
                foreach (ShardsMessages.RegionToClient.WindowElementFormat element in windowMessage.WindowRef.WindowFormat.WindowElements)
                {
                    ContainerSceneFormat containerElement = element as ContainerSceneFormat;
                    ThreadSafeObjectHandle container;
                    if (containerElement != null && ObjectDatabase.Instance.TryGetObjectById(containerElement.TargetObject, out container))
                    {
                        openContainers.Add(containerElement.TargetObject);
                        if (!dynamicWindowContainers.ContainsKey(windowMessage.WindowRef.WindowId))
                        {
                            dynamicWindowContainers[windowMessage.WindowRef.WindowId] = new List<ulong>();
                        }
                        dynamicWindowContainers[windowMessage.WindowRef.WindowId].Add(containerElement.TargetObject);
                        AddPendingUpdate(container, ObjectUpdateTypeFlags.ComponentUpdate);
                    }
                }

                pendingMessages.Add(new KeyValuePair<string, object>(OpenDynamicWindowMessage.MessageName,
                    new OpenDynamicWindowMessage { TargetId = windowMessage.CallbackId, WindowId = windowMessage.WindowRef.WindowId, WindowFormat = windowMessage.WindowRef.WindowFormat }));
            }
        }

        /// <summary>
        /// Releases the window's containers and tells the client, on the DynamicWindow channel.
        /// </summary>
        private void HandleSendCloseDynamicWindowMessage(SubmoduleMessage _message)
        {
            SendCloseDynamicWindowMessage closeMessage = _message as SendCloseDynamicWindowMessage;
            OnDynamicWindowClosed(closeMessage.WindowId);

            messageSystem.SerializeAndSendMessage(sessionId, CloseDynamicWindowMessage.MessageName,
                new CloseDynamicWindowMessage { WindowId = closeMessage.WindowId },
                (uint)User.UserMessageChannels.DynamicWindow);
        }

        /// <summary>
        /// Passes the HTML window's settings straight to the client.
        /// </summary>
        private void HandleSendOpenHtmlWindowMessage(SubmoduleMessage _message)
        {
            SendOpenHtmlWindowMessage windowMessage = _message as SendOpenHtmlWindowMessage;

            messageSystem.SerializeAndSendMessage(sessionId, OpenHtmlWindowMessage.MessageName,
                new OpenHtmlWindowMessage
                {
                    WindowId = windowMessage.WindowId,
                    ObjectId = windowMessage.ObjectId,
                    StartUrl = windowMessage.StartUrl,
                    Width = windowMessage.Width,
                    Height = windowMessage.Height,
                    StartX = windowMessage.StartX,
                    StartY = windowMessage.StartY,
                    WindowAnchor = windowMessage.WindowAnchor
                });
        }

        /// <summary>
        /// Tells the client to close the HTML window with this id.
        /// </summary>
        private void HandleSendCloseHtmlWindowMessage(SubmoduleMessage _message)
        {
            SendCloseHtmlWindowMessage closeMessage = _message as SendCloseHtmlWindowMessage;

            messageSystem.SerializeAndSendMessage(sessionId, CloseHtmlWindowMessage.MessageName,
                new CloseHtmlWindowMessage { WindowId = closeMessage.WindowId });
        }

        /// <summary>
        /// Sends script text for the client to run in the given HTML window.
        /// </summary>
        private void HandleSendExecuteJavascriptMessage(SubmoduleMessage _message)
        {
            SendExecuteJavascriptMessage javaScriptMessage = _message as SendExecuteJavascriptMessage;

            messageSystem.SerializeAndSendMessage(sessionId, ExecuteJavascriptMessage.MessageName,
                new ExecuteJavascriptMessage { WindowId = javaScriptMessage.WindowId, Javascript = javaScriptMessage.Javascript });
        }

        /// <summary>
        /// Resends the item's world position so the client shows it where the server has it.
        /// </summary>
        private void HandleSendPickupFailedMessage(SubmoduleMessage _message)
        {
            SendPickupFailedMessage sendUpdateMessage = _message as SendPickupFailedMessage;
            AddPendingUpdate(sendUpdateMessage.PickupObject, ObjectUpdateTypeFlags.ComponentUpdate, typeof(WorldPositionComponentModel));
        }

        /// <summary>
        /// Kicks go through the normal logout path, including the Lua notice and the save.
        /// </summary>
        private void HandleKickUser(SubmoduleMessage _message)
        {
            DoKickUserMessage kickMessage = _message as DoKickUserMessage;
            string systemMessage = "You have been kicked from the server: " + kickMessage.Reason;
            HandleLogout(systemMessage);
        }

        /// <summary>
        /// Updates the local copy first, then forwards the change to the login service (standalone)
        /// or cluster control.
        /// </summary>
        private void HandleUserAccountPropUpdateMessage(SubmoduleMessage _message)
        {
            UserAccountPropUpdateMessage propUpdateMsg = _message as UserAccountPropUpdateMessage;

            accountProperties[propUpdateMsg.PropertyName] = propUpdateMsg.PropertyValue;
            if (GameplayModule.ServerInstance.Settings.IsStandaloneRegion)
            {
                messageSystem.SerializeAndSendMessage(ShardsInternalMessages.SharedLoginMessages.SetAccountPropertyMessage.MessageName,
                    new ShardsInternalMessages.SharedLoginMessages.SetAccountPropertyMessage { userId = userId, propertyName = propUpdateMsg.PropertyName, propertyValue = propUpdateMsg.PropertyValue });
            }
            else
            {
                messageSystem.SerializeAndSendMessage(ShardsMessages.RegionToClusterControl.SetAccountPropertyMessage.MessageName,
                    new ShardsMessages.RegionToClusterControl.SetAccountPropertyMessage { userId = userId, propertyName = propUpdateMsg.PropertyName, propertyValue = propUpdateMsg.PropertyValue });
            }
        }

        /// <summary>
        /// Script-triggered save. DoLogoutCharacterSave throws unless the user is in one of the two
        /// waiting states.
        /// </summary>
        private void HandleCompleteLogoutMessage(SubmoduleMessage _message)
        {
            DoLogoutCharacterSave();
        }

        /// <summary>
        /// A null target means go back to the first character object. The previous object is
        /// detached before the new one is attached, and the client is told which object it now
        /// controls.
        /// </summary>
        private void HandleSetAttachedObjectMessage(SubmoduleMessage _message)
        {
            ThreadSafeObjectHandle targetObj = (_message as SetAttachedObjectMessage).TargetObject;
            if (targetObj == null)
            {
                targetObj = characterObjects.First();
            }
            if (attachedObject != null)
            {
                attachedObject.SetAttachedUser(null);
            }
            attachedObject = targetObj;
            attachedObject.SetAttachedUser(this);
            messageSystem.SerializeAndSendMessage(sessionId, ChangeAttachedObjectMessage.MessageName,
                new ChangeAttachedObjectMessage { TargetId = targetObj.ObjectId });
        }

        /// <summary>
        /// The new object is moved into character backup so it is saved with the character.
        /// </summary>
        private void HandleAddOwnedObjectMessage(SubmoduleMessage _message)
        {
            AddOwnedObjectMessage addOwnedMessage = _message as AddOwnedObjectMessage;
            if (addOwnedMessage.TargetObject.IsValid())
            {
                addOwnedMessage.TargetObject.SetOwnedUser(this);
                CharacterObjects.Add(addOwnedMessage.TargetObject);
                if (addOwnedMessage.TargetObject.GetBackupType() != ObjectModel.BackupType.CHARACTER)
                {
                    addOwnedMessage.TargetObject.RemoveFromBackup();
                    addOwnedMessage.TargetObject.AddToBackup(ObjectModel.BackupType.CHARACTER);
                }
            }
        }

        /// <summary>
        /// Removed from the list regardless. Ownership is cleared only when this user still owns
        /// the object, and persistent objects move to world backup.
        /// </summary>
        private void HandleRemoveOwnedObjectMessage(SubmoduleMessage _message)
        {
            RemoveOwnedObjectMessage removeOwnedMessage = _message as RemoveOwnedObjectMessage;
            CharacterObjects.Remove(removeOwnedMessage.TargetObject);
            if (removeOwnedMessage.TargetObject.IsValid() && removeOwnedMessage.TargetObject.GetOwnedUser() == this)
            {
                removeOwnedMessage.TargetObject.SetOwnedUser(null);
                if (removeOwnedMessage.TargetObject.ShouldPersist() != ObjectModel.BackupType.NONE)
                {
                    removeOwnedMessage.TargetObject.RemoveFromBackup();
                    removeOwnedMessage.TargetObject.AddToBackup(ObjectModel.BackupType.WORLD);
                }
            }
        }

        /// <summary>
        /// Passes the menu to the client. The client's choice comes back through
        /// HandleCustomContextMenuResponseMessage.
        /// </summary>
        private void HandleOpenCustomContextMenuMessage(SubmoduleMessage _message)
        {
            OpenCustomContextMenuMessage responseMessage = _message as OpenCustomContextMenuMessage;

            messageSystem.SerializeAndSendMessage(sessionId, ShardsMessages.RegionToClient.OpenCustomContextMenuMessage.MessageName,
                new ShardsMessages.RegionToClient.OpenCustomContextMenuMessage
                {
                    ResponseId = responseMessage.ResponseId,
                    ResponseObj = responseMessage.ResponseObj,
                    Title = responseMessage.Title,
                    MenuItems = responseMessage.MenuItems
                });
        }

        /// <summary>
        /// Entry point for script-requested region transfers.
        /// </summary>
        private void HandleTransferUserRequestMessage(SubmoduleMessage _message)
        {
            TransferUserRequestMessage transferMessage = _message as TransferUserRequestMessage;
            ShardEngineDebug.DebugLog(TraceEventType.Information, "[User][HandleTransferUserRequestMessage] Lua requested a region transfer for" +
                " UserId: " + userId +
                ", RegionAddress: " + transferMessage.RegionAddress +
                ", DestLoc: " + transferMessage.DestinationLoc);
            RequestTransfer(transferMessage.RegionAddress, transferMessage.DestinationLoc);
        }

        /// <summary>
        /// Only ends a disconnect wait. A transfer wait relies on its timeout in Update.
        /// </summary>
        private void HandleUserFinishLogoutMessage(SubmoduleMessage _message)
        {
            if (userState == UserState.WAITING_FOR_GAMEPLAY)
            {
                DoLogoutCharacterSave();
            }
            else
            {
                ShardEngineDebug.DebugLog(TraceEventType.Warning, "[User][HandleUserFinishLogoutMessage] Lua requested DoLogoutCharacterSave for non disconnected UserId: " + userId);
            }
        }

        /// <summary>
        /// The result comes back in HandleDeleteCharacterResponseMessage.
        /// </summary>
        private void HandleDeleteCharacterRequestMessage(SubmoduleMessage _message)
        {
            ShardEngineDebug.DebugLog(TraceEventType.Information, "[User][HandleDeleteCharacterRequestMessage] Lua requested a character delete for UserId: " + userId +
                " characterId: " + characterId);

            messageSystem.SerializeAndSendMessage(GameplayModule.ServerInstance.CharDBSessionId, ShardsMessages.SharedCharDBMessages.DeleteCharacterMessage.MessageName,
                new ShardsMessages.SharedCharDBMessages.DeleteCharacterMessage { UserId = userId, CharacterId = characterId });
        }

        /// <summary>
        /// A successful delete drops the user. A failure is ignored.
        /// </summary>
        public void HandleDeleteCharacterResponseMessage(ShardsMessages.SharedCharDBMessages.DeleteCharacterResponseMessage msg)
        {
            if (msg.Success)
            {
                DropUser("Character record has been deleted.");
            }
        }

        /// <summary>
        /// Forces a visibility re-check and a full resend decision for the object.
        /// </summary>
        public void HandleForceObjectUpdateMessage(SubmoduleMessage _msg)
        {
            ForceObjectUpdateMessage updateMsg = _msg as ForceObjectUpdateMessage;
            AddPendingUpdate(updateMsg.TargetObject, ObjectUpdateTypeFlags.ComponentUpdate);
        }

        /// <summary>
        /// On failure, Lua is told, the user goes back to IN_GAME and the client is told the
        /// transfer failed. On success, the client is pointed at the new server and logout
        /// completes without a cluster logout message.
        /// </summary>
        public void HandleTransferRequestResponseMessage(TransferRequestResponseMessage msg)
        {
            ShardEngineDebug.DebugLog(TraceEventType.Information, "[User][HandleTransferRequestResponseMessage] UserId: " + userId +
                ", Success: " + msg.Success + (msg.Success ? (", ServerAddress: " + msg.ServerAddress) : (", Reason: " + msg.Reason)));

            // The failure path needs a character object to notify.
            if (characterObjects.Count <= 0)
            {
                throw new ShardsException("User has no character object. How did this happen?");
            }

            if (!msg.Success)
            {
                ObjectHelpers.SendLuaEventToHandle(characterObjects.First(), LuaEventType.Message, "RegionTransferFailed",
                    new LuaArgs(new LuaTableItem[] { LuaTableItem.Create(msg.Reason) }), false);

                isTransferring = false;
                userState = UserState.IN_GAME;
                messageSystem.SerializeAndSendMessage(sessionId, TransferFailedMessage.MessageName, new TransferFailedMessage());
            }
            else
            {
                GameplayModule.ClusterRegionInfo regionInfo = null;
                GameplayModule.ServerInstance.ClusterRegions.TryGet(msg.RegionAddress, out regionInfo);
                // If the region is not in the cluster table, nothing is sent and the user stays in
                // WAITING_TRANSFER_SUCCESS.
                if (regionInfo != null)
                {
                    ShardEngineDebug.DebugLog(TraceEventType.Information, "[User][HandleTransferRequestResponseMessage] Sending transfer to client. UserId: " + userId +
                        ", ServerAddress: " + msg.ServerAddress);
                    messageSystem.SerializeAndSendMessage(sessionId, ShardsMessages.SharedClientMessages.TransferRegionMessage.MessageName,
                        new ShardsMessages.SharedClientMessages.TransferRegionMessage
                        {
                            ServerAddress = msg.ServerAddress,
                            RegionAddress = msg.RegionAddress,
                            WorldName = regionInfo.WorldName
                        });

                    CompleteLogout();
                }
            }
        }

        /// <summary>
        /// Sends the client to this server's address on the new port, completes logout, then
        /// re-queues login data. The returning connection is then treated as a transfer to
        /// transferDestinationLoc.
        /// </summary>
        public void StandaloneWorldChange(string _regionAddress, string _worldName, string port)
        {
            messageSystem.SerializeAndSendMessage(sessionId, ShardsMessages.SharedClientMessages.TransferRegionMessage.MessageName,
                        new ShardsMessages.SharedClientMessages.TransferRegionMessage
                        {
                            ServerAddress = GameplayModule.ServerInstance.Settings.ServerAddress + ":" + port,
                            RegionAddress = _regionAddress,
                            WorldName = _worldName
                        });
            CompleteLogout();
            // IsConnect = false makes the next OnLoginSuccess set wasTransferred, so Lua sees
            // "ChangeWorld".
            clientAuthData.Add(new ClientAuthData(this.userId, this.accessEntry.UserName, this.accessEntry.UserAccessLevel, accountProperties.Select(item => new ShardsInternalMessages.SharedLoginMessages.AccountPropEntry { Name = item.Key, Value = item.Value }).ToArray(),
                new TransferDestinationLocData() { CharacterId = characterId, CharacterAccessLevel = currentAccessLevel, CharacterName = charName, DestinationLoc = transferDestinationLoc, IsConnect = false }));
        }

        /// <summary>
        /// After the base handling, the player's script gets an AccountPropertyUpdate event named
        /// after the property.
        /// </summary>
        public override void HandleAccountPropertyUpdateMessage(ShardsInternalMessages.SharedLoginMessages.AccountPropertyUpdateMessage msg)
        {
            base.HandleAccountPropertyUpdateMessage(msg);

            if (attachedObject != null && attachedObject.IsValid())
            {
                LuaArgs args = new LuaArgs(LuaTableItem.Create(msg.UserId), LuaTableItem.Create(msg.Value));
                ObjectHelpers.SendLuaEventToHandle(attachedObject, LuaEventType.AccountPropertyUpdate, msg.Name, args);
            }
        }

        /// <summary>
        /// Builds a 1-based Lua array of tables with ItemId and TransactionId, and sends it to the
        /// player's script. Nothing is sent when the list is null or there is no valid player
        /// object.
        /// </summary>
        public override void HandleUserItemFulfillmentsMessage(ShardsInternalMessages.SharedLoginMessages.UserItemFulfillmentsMessage msg)
        {
            if (attachedObject != null && attachedObject.IsValid())
            {
                if (msg.ItemFulfillments != null)
                {
                    ShardEngineDebug.DebugLog(TraceEventType.Verbose, "[User][HandleUserItemFulfillmentsMessage] UserId: " + userId);

                    LuaTableProxy itemFulfillmentsTable = new LuaTableProxy();
                    int count = 1;
                    foreach (ItemFulfillment item in msg.ItemFulfillments)
                    {
                        LuaTableProxy fulfillmentTable = new LuaTableProxy();
                        fulfillmentTable.TableData.Add(LuaTableItem.Create("ItemId"), LuaTableItem.Create(item.ItemId));
                        fulfillmentTable.TableData.Add(LuaTableItem.Create("TransactionId"), LuaTableItem.Create(item.TransactionId));

                        itemFulfillmentsTable.TableData.Add(LuaTableItem.Create(count), LuaTableItem.Create(fulfillmentTable));
                        count++;
                    }

                    LuaArgs args = new LuaArgs(new object[] { itemFulfillmentsTable });
                    ObjectHelpers.SendLuaEventToHandle(attachedObject, LuaEventType.UserItemFulfillments, "", args);
                }
            }
        }

        /// <summary>
        /// Passes the transaction id and success flag to the player's script.
        /// </summary>
        public override void HandleCompleteItemFulfillmentResponseMessage(ShardsInternalMessages.SharedLoginMessages.CompleteItemFulfillmentResponseMessage msg)
        {
            if (attachedObject != null && attachedObject.IsValid())
            {
                LuaArgs args = new LuaArgs(new LuaTableItem[] { LuaTableItem.Create(msg.TransactionId), LuaTableItem.Create(msg.Success) });
                ObjectHelpers.SendLuaEventToHandle(attachedObject, LuaEventType.CompleteItemFulfillmentResponse, "", args);
            }
        }

        /// <summary>
        /// Each container the window opened that still exists is closed and queued for a visibility
        /// re-check. The window's entry is then removed.
        /// </summary>
        private void OnDynamicWindowClosed(string _windowId)
        {
            if (_windowId != null && dynamicWindowContainers.ContainsKey(_windowId))
            {
                foreach (UInt64 containerId in dynamicWindowContainers[_windowId])
                {
                    ThreadSafeObjectHandle containerHandle;
                    if (ObjectDatabase.Instance.TryGetObjectById(containerId, out containerHandle))
                    {
                        openContainers.Remove(containerId);
                        AddPendingUpdate(containerHandle, ObjectUpdateTypeFlags.ComponentUpdate);
                    }
                }
                dynamicWindowContainers.Remove(_windowId);
            }
        }

        /// <summary>
        /// Starts a transfer only from IN_GAME and only when none is in progress. Lua gets a
        /// "Transfer" logout event, and Update saves after the short timeout.
        /// </summary>
        private void RequestTransfer(string _regionAddress, Vec3 _destinationLoc)
        {
            if (userState == UserState.IN_GAME && !isTransferring)
            {
                // The target must be a running cluster region. A standalone region instead accepts
                // any address containing "local".
                if (GameplayModule.ServerInstance.ClusterRegions.ContainsKey(_regionAddress) ||
                    GameplayModule.ServerInstance.Settings.IsStandaloneRegion && _regionAddress.Contains("local"))
                {
                    // "local.dungeon" becomes "dungeon".
                    transferRegionAddress = _regionAddress.Replace("local.", "");
                    transferDestinationLoc = _destinationLoc;
                    isTransferring = true;

                    ShardEngineDebug.DebugLog(TraceEventType.Information, "[User][RequestTransfer] Sending logout event to lua. UserId: " + userId +
                        ", RegionAddress: " + transferRegionAddress);

                    transferInitiatedTime = DateTime.UtcNow;
                    userState = UserState.TRANSFER_WAITING_FOR_GAMEPLAY;

                    ObjectHelpers.SendLuaEventToHandle(characterObjects.First(), LuaEventType.UserLogout, "",
                        new LuaArgs(new LuaTableItem[] { LuaTableItem.Create("Transfer") }), false);

                    messageSystem.SerializeAndSendMessage(sessionId, TransferInitiatedMessage.MessageName, new TransferInitiatedMessage());
                }
            }
        }

        /// <summary>
        /// Turns script data into client message data recursively. Lua arrays become arrays in key
        /// order, other tables become dictionaries with converted keys and values, and game objects
        /// become their ids. Everything else goes through CreateDynamic.
        /// </summary>
        private ClientMessageData ConvertScriptMessageData(object _data)
        {
            if (_data == null)
            {
                return null;
            }

            if (_data.GetType() == typeof(LuaTable))
            {
                LuaTable table = (LuaTable)_data;
                if (table.IsLuaArray())
                {
                    ClientMessageData<ClientMessageData[]> arrayData = new ClientMessageData<ClientMessageData[]>()
                    {
                        Value = new ClientMessageData[table.Keys.Count]
                    };
                    int index = 0;
                    foreach (object key in table.Keys)
                    {
                        arrayData.Value[index] = ConvertScriptMessageData(table[key]);
                        index++;
                    }
                    // Each table is disposed once its contents have been copied.
                    table.Dispose();
                    return arrayData;
                }

                ClientMessageData<Dictionary<ClientMessageData, ClientMessageData>> tableData = new ClientMessageData<Dictionary<ClientMessageData, ClientMessageData>>()
                {
                    Value = new Dictionary<ClientMessageData, ClientMessageData>()
                };
                foreach (object key in table.Keys)
                {
                    tableData.Value[ConvertScriptMessageData(key)] = ConvertScriptMessageData(table[key]);
                }
                table.Dispose();
                return tableData;
            }

            if (_data.GetType() == typeof(LuaGameObj))
            {
                return new ClientMessageData<ulong>() { Value = ((LuaGameObj)_data).Id };
            }

            return ClientMessageData.CreateDynamic(_data);
        }

        /// <summary>
        /// Replaces the visibility subscription. It follows the player object by default, or uses a
        /// fixed center while overridden. Both variants pass 250 and the same enter and leave
        /// callbacks.
        /// </summary>
        private void InitializeUpdateRangeSearcher()
        {
            if (!updateRangeCenterOverridden)
            {
                nearbyObjects = new ObjectDatabaseSubscription(new ObjectInRangeSearcher(objectUpdateRange), attachedObject, 250)
                {
                    EnterViewCallback = OnEnterView,
                    LeaveViewCallback = OnLeaveView
                };
            }
            else
            {
                nearbyObjects = new ObjectDatabaseSubscription(new RangeSearcher(updateRangeCenterOverridePosition, objectUpdateRange), attachedObject, 250)
                {
                    EnterViewCallback = OnEnterView,
                    LeaveViewCallback = OnLeaveView
                };
            }
        }

        /// <summary>
        /// Only unknown objects are queued. ShouldSendObject decides whether they are created.
        /// </summary>
        private void OnEnterView(ThreadSafeObjectHandle _object)
        {
            if (!knownObjects.Contains(_object.ObjectId))
            {
                AddPendingUpdate(_object, ObjectUpdateTypeFlags.ComponentUpdate);
            }
        }

        /// <summary>
        /// Only known objects are queued. The re-check decides whether they are destroyed.
        /// </summary>
        private void OnLeaveView(ThreadSafeObjectHandle _object)
        {
            if (knownObjects.Contains(_object.ObjectId))
            {
                AddPendingUpdate(_object, ObjectUpdateTypeFlags.ComponentUpdate);
            }
        }

        /// <summary>
        /// Handles spawn results for this user's objects.
        /// </summary>
        private void HandleSpawnObjectResponse(SubmoduleMessage _message)
        {
            SpawnObjectResponse spawnResponse = _message as SpawnObjectResponse;
            // The player object becomes attached and the user enters IN_GAME. Lua gets UserLogin,
            // and the visibility search starts. The Created update for this object later clears
            // isCreatingUserObject.
            if (spawnResponse.EventIdentifier == "PlayerSpawn")
            {
                if (spawnResponse.Success)
                {
                    ShardEngineDebug.DebugLog(TraceEventType.Information, "[User][CharacterLoaded] User attached object spawned for " +
                        " UserId: " + userId +
                        " objectId: " + spawnResponse.ObjectId);
                    ThreadSafeObjectHandle objHandle;
                    if (!ObjectDatabase.Instance.TryGetObjectById(spawnResponse.ObjectId, out objHandle))
                    {
                        throw new Exception("Failed to create user object! Disconnecting user");
                    }

                    characterObjects.Add(objHandle);
                    attachedObject = objHandle;

                    userState = UserState.IN_GAME;

                    // wasTransferred comes from OnLoginSuccess.
                    string loginType = (wasTransferred ? "ChangeWorld" : "Connect");
                    ObjectHelpers.SendLuaEventToHandle(objHandle, LuaEventType.UserLogin, "",
                                                   new LuaArgs(new LuaTableItem[] {LuaTableItem.Create(loginType)}), true);

                    InitializeUpdateRangeSearcher();
                }
                else
                {
                    DropUser("Failed to create user object");
                }
            }
            else if (spawnResponse.EventIdentifier == "OwnedObject")
            {
                // Owned objects spawned for the user are added to the character's objects.
                ThreadSafeObjectHandle objHandle;
                if (!ObjectDatabase.Instance.TryGetObjectById(spawnResponse.ObjectId, out objHandle))
                {
                    throw new Exception("Failed to create user object! Disconnecting user");
                }

                objHandle.SetOwnedUser(this);
                characterObjects.Add(objHandle);
            }
        }

        /// <summary>
        /// Asks the login service or cluster control for the user's pending fulfillments. The
        /// answer arrives in HandleUserItemFulfillmentsMessage.
        /// </summary>
        private void HandleGetItemFulfillmentsMessage(SubmoduleMessage msg)
        {
            if (GameplayModule.ServerInstance.Settings.IsStandaloneRegion)
            {
                messageSystem.SerializeAndSendMessage(ShardsInternalMessages.SharedLoginMessages.GetItemFulfillmentsMessage.MessageName,
                    new ShardsInternalMessages.SharedLoginMessages.GetItemFulfillmentsMessage { userId = this.userId });
            }
            else
            {
                messageSystem.SerializeAndSendMessage(ShardsMessages.RegionToClusterControl.GetItemFulfillmentsMessage.MessageName,
                    new ShardsMessages.RegionToClusterControl.GetItemFulfillmentsMessage { userId = this.userId });
            }
        }

        /// <summary>
        /// Marks one fulfillment complete by transaction id. The answer arrives in
        /// HandleCompleteItemFulfillmentResponseMessage.
        /// </summary>
        private void HandleCompleteItemFulfillmentMessage(SubmoduleMessage msg)
        {
            CompleteItemFulfillmentMessage nextFulfillment = msg as CompleteItemFulfillmentMessage;
            if (GameplayModule.ServerInstance.Settings.IsStandaloneRegion)
            {
                messageSystem.SerializeAndSendMessage(ShardsInternalMessages.SharedLoginMessages.CompleteItemFulfillmentMessage.MessageName,
                    new ShardsInternalMessages.SharedLoginMessages.CompleteItemFulfillmentMessage { userId = this.userId, transactionId = nextFulfillment.TransactionId });
            }
            else
            {
                messageSystem.SerializeAndSendMessage(ShardsMessages.RegionToClusterControl.CompleteItemFulfillmentMessage.MessageName,
                    new ShardsMessages.RegionToClusterControl.CompleteItemFulfillmentMessage { userId = this.userId, transactionId = nextFulfillment.TransactionId });
            }
        }

        /// <summary>
        /// Turns every pending entry into client create, destroy or partial-update records and
        /// sends them on the DynamicObjectUpdates channel. Then it sends the queued window and
        /// container messages.
        /// </summary>
        private void ProcessObjectUpdates()
        {
            List<ObjectUpdateData> clientUpdates = new List<ObjectUpdateData>();
            foreach (PendingObjectUpdate objectUpdate in pendingObjectUpdates.Values)
            {
                if (objectUpdate != null)
                {
                    ProcessObjectUpdate(objectUpdate, clientUpdates);

                    // batch up messages because they're potentially large
                    if (clientUpdates.Count > c_OBJECT_UPDATE_BATCH_SIZE)
                    {
                        // A batch goes out once it holds more than 20 records. One entry can add
                        // several records through its children, so a batch may hold more than 21.
                        messageSystem.SerializeAndSendMessage(sessionId, ShardsMessages.RegionToClient.ObjectUpdateMessage.MessageName,
                            new ShardsMessages.RegionToClient.ObjectUpdateMessage() { ObjectUpdates = clientUpdates.ToArray() },
                            (uint)User.UserMessageChannels.DynamicObjectUpdates);
                        clientUpdates.Clear();
                    }
                }
            }
            // Cleared after the loop, so updates queued while processing are dropped.
            pendingObjectUpdates.Clear();
            if (clientUpdates.Count > 0)
            {
                messageSystem.SerializeAndSendMessage(sessionId, ShardsMessages.RegionToClient.ObjectUpdateMessage.MessageName,
                    new ShardsMessages.RegionToClient.ObjectUpdateMessage() { ObjectUpdates = clientUpdates.ToArray() },
                    (uint)User.UserMessageChannels.DynamicObjectUpdates);
            }

            // Sent after the object updates so the client has the contents before any window shows
            // them. Dynamic windows use their own channel.
            foreach (KeyValuePair<string, object> message in pendingMessages)
            {
                if (message.Key == OpenDynamicWindowMessage.MessageName)
                {
                    messageSystem.SerializeAndSendMessage(sessionId, message.Key, message.Value,
                        (uint)User.UserMessageChannels.DynamicWindow, MessageCore.MessageProcessingOptions.NonThreadSafeData);
                }
                else
                {
                    messageSystem.SerializeAndSendMessage(sessionId, message.Key, message.Value);
                }
            }
            pendingMessages.Clear();
        }

        /// <summary>
        /// All pending events go out as one message with MultithreadOrder, then the list is
        /// cleared.
        /// </summary>
        private void ProcessEventUpdates()
        {
            if (pendingObjectEvents.Count > 0)
            {
                messageSystem.SerializeAndSendMessage(sessionId, ObjectEventMessage.MessageName,
                    new ObjectEventMessage() { ObjectEvents = pendingObjectEvents.ToArray() },
                    (uint)User.UserMessageChannels.ObjectEvents,
                    MessageCore.MessageProcessingOptions.MultithreadOrder);
                pendingObjectEvents.Clear();
            }
        }

        /// <summary>
        /// Converts and sends queued script messages in batches of up to 21. Held back while the
        /// player object is still being created.
        /// </summary>
        private void ProcessClientMessages()
        {
            List<ShardsMessages.RegionToClient.ScriptClientMessage> clientMessages = new List<ShardsMessages.RegionToClient.ScriptClientMessage>();
            foreach (SendScriptClientMessage message in pendingClientMessages)
            {
                clientMessages.Add(new ShardsMessages.RegionToClient.ScriptClientMessage()
                {
                    ClientMessageName = message.ClientMessageName,
                    MessageData = ConvertScriptMessageData(message.MessageData)
                });

                if (clientMessages.Count > c_CLIENTMESSAGE_BATCH_SIZE)
                {
                    messageSystem.SerializeAndSendMessage(sessionId, IncomingScriptClientMessage.MessageName,
                        new IncomingScriptClientMessage { ClientMessages = clientMessages.ToArray() },
                        (uint)User.UserMessageChannels.ScriptClientMessages);
                    clientMessages.Clear();
                }
            }
            pendingClientMessages.Clear();
            if (clientMessages.Count > 0)
            {
                messageSystem.SerializeAndSendMessage(sessionId, IncomingScriptClientMessage.MessageName,
                    new IncomingScriptClientMessage { ClientMessages = clientMessages.ToArray() },
                    (uint)User.UserMessageChannels.ScriptClientMessages);
            }
        }

        /// <summary>
        /// Sends queued chat in batches of up to 21 on the Communication channel.
        /// </summary>
        private void ProcessChatMessages()
        {
            List<ShardsMessages.RegionToClient.ChatMessage> chatMessages = new List<ShardsMessages.RegionToClient.ChatMessage>();
            foreach (ChatMessage message in pendingChatMessages)
            {
                chatMessages.Add(message);

                if (chatMessages.Count > c_CHATMESSAGE_BATCH_SIZE)
                {
                    messageSystem.SerializeAndSendMessage(sessionId, IncomingChatMessage.MessageName,
                        new IncomingChatMessage { ChatMessages = chatMessages.ToArray() },
                        (uint)User.UserMessageChannels.Communication,
                        MessageCore.MessageProcessingOptions.NonThreadSafeData);
                    chatMessages.Clear();
                }
            }
            pendingChatMessages.Clear();
            if (chatMessages.Count > 0)
            {
                messageSystem.SerializeAndSendMessage(sessionId, IncomingChatMessage.MessageName,
                    new IncomingChatMessage { ChatMessages = chatMessages.ToArray() },
                    (uint)User.UserMessageChannels.Communication,
                    MessageCore.MessageProcessingOptions.NonThreadSafeData);
            }
        }

        /// <summary>
        /// Re-checks the contents of a container. Newly visible items are created, along with their
        /// own contents. Items the client has that are no longer visible are destroyed. Items that
        /// are known and still visible are left alone.
        /// </summary>
        private void CheckForChildUpdates(ThreadSafeObjectHandle _objectRef, List<ObjectUpdateData> _clientUpdates)
        {
            if (ObjectHelpers.GetCapacity(_objectRef) > 0)
            {
                foreach (var contained in ObjectHelpers.GetObjectsInContainer(_objectRef))
                {
                    bool shouldSend = ShouldSendObject(contained);
                    bool doIKnowItAlready = knownObjects.Contains(contained.ObjectId);
                    if (!doIKnowItAlready && shouldSend)
                    {
                        AddCreateData(contained, false, _clientUpdates);
                        CheckForChildUpdates(contained, _clientUpdates);
                    }
                    else if (doIKnowItAlready && !shouldSend)
                    {
                        AddDestroyData(contained, _clientUpdates);
                    }
                }
            }
        }

        /// <summary>
        /// Flag precedence is Created, then Destroyed, then ComponentUpdate. A Created flag for an
        /// object the client already knows falls through to the later checks.
        /// </summary>
        private void ProcessObjectUpdate(PendingObjectUpdate _updateMessage, List<ObjectUpdateData> _clientUpdates)
        {
            UInt64 objectId = _updateMessage.ObjectRef.ObjectId;
            bool doIKnowItAlready = knownObjects.Contains(objectId);
            bool isLocalPlayer = attachedObject != null ? attachedObject.ObjectId == _updateMessage.ObjectRef.ObjectId : false;

            // Creates a new object if the user should see it, along with its visible contents.
            if (((_updateMessage.UpdateType & ObjectUpdateTypeFlags.Created) == ObjectUpdateTypeFlags.Created) && !doIKnowItAlready)
            {
                if (ShouldSendObject(_updateMessage.ObjectRef))
                {
                    AddCreateData(_updateMessage.ObjectRef, isLocalPlayer, _clientUpdates);
                    CheckForChildUpdates(_updateMessage.ObjectRef, _clientUpdates);
                }

                // Initial permanents on login.
                if (isLocalPlayer)
                {
                    // The player object reaching the client ends creation. The client also
                    // receives the current state of every permanent object.
                    isCreatingUserObject = false;
                    messageSystem.SerializeAndSendMessage(sessionId, ShardsMessages.RegionToClient.PermanentObjectStateUpdateMessage.MessageName,
                    new ShardsMessages.RegionToClient.PermanentObjectStateUpdateMessage { PermanentObjectStateUpdates = ObjectDatabase.Instance.GetPermanentObjectStates() });
                }
            }
            else if (((_updateMessage.UpdateType & ObjectUpdateTypeFlags.Destroyed) == ObjectUpdateTypeFlags.Destroyed) && doIKnowItAlready)
            {
                // Destroys a known object and its known contents.
                AddDestroyData(_updateMessage.ObjectRef, _clientUpdates);
            }
            else if ((_updateMessage.UpdateType & ObjectUpdateTypeFlags.ComponentUpdate) == ObjectUpdateTypeFlags.ComponentUpdate)
            {
                // Creates, destroys, or sends only the changed components, depending on whether
                // the object is known and should be visible.
                bool shouldSend = ShouldSendObject(_updateMessage.ObjectRef);
                if (!doIKnowItAlready && shouldSend)
                {
                    AddCreateData(_updateMessage.ObjectRef, isLocalPlayer, _clientUpdates);
                }
                else if (doIKnowItAlready && !shouldSend)
                {
                    AddDestroyData(_updateMessage.ObjectRef, _clientUpdates);
                }
                else if (doIKnowItAlready && _updateMessage.ComponentTypes != null && _updateMessage.ComponentTypes.Count > 0)
                {
                    AddUpdateData(_updateMessage.ComponentTypes, _updateMessage.ObjectRef, isLocalPlayer, _clientUpdates);
                }

                // Visible containers also get their contents re-checked.
                if (shouldSend && ObjectHelpers.GetCapacity(_updateMessage.ObjectRef) > 0)
                {
                    CheckForChildUpdates(_updateMessage.ObjectRef, _clientUpdates);
                }
            }
        }

        /// <summary>
        /// Decides whether the client should have an object. Objects the user owns are always sent.
        /// Positioned objects must be in range, respect HideNearbyMobiles and pass the cloak check.
        /// Contained objects must sit in a container the client knows and meet the equipment and
        /// open-container rules.
        /// </summary>
        private bool ShouldSendObject(ThreadSafeObjectHandle _handle)
        {
            if (attachedObject != null && _handle == attachedObject ||
                characterObjects.Count > 0 && characterObjects.Contains(_handle))
            {
                return true;    // always send objects that the user owns
            }

            // Positioned objects are handled in this branch. Objects without a position are judged
            // by their container below.
            Vec3? _handlePos = ObjectHelpers.GetWorldPosition(_handle);
            if (_handlePos.HasValue)
            {
                if (HideNearbyMobiles && ObjectHelpers.IsMobile(_handle))
                {
                    return false;
                }

                if (!IsInUpdateRange(_handle))
                {
                    return false;    // obviously too far away
                }


                bool isCloaked = false;
                ThreadSafeComponentModelHandle baseHandle = _handle.GetComponentModelHandleByType(typeof(BaseComponentModel));
                if (baseHandle != null)
                {
                    BaseComponentModel baseModel = baseHandle.AquireReadLock() as BaseComponentModel;
                    if (baseModel != null)
                    {
                        isCloaked = baseModel.IsCloaked;
                    }
                }

                if (isCloaked)
                {
                    if (attachedObject != null)
                    {
                        // Cloaked objects are shown only if the Lua function
                        // ShouldSeeCloakedObject returns true. A null result hides them.
                        object[] result = GameplayModule.ServerInstance.GlobalVM.LuaCallFunc("ShouldSeeCloakedObject", new object[] { new LuaGameObj(attachedObject.ObjectId), new LuaGameObj(_handle.ObjectId) });
                        if (result != null)
                            return (bool)result[0];
                    }
                    return false; // don't send to us, can't see it
                }

                return true; // we should send it
            }

            // 0 means the object is in no container.
            UInt64 containerId = ObjectHelpers.GetContainerId(_handle);
            if (containerId == 0)
            {
                return false;   // no position and not in a container
            }

            // An item is only sent after its container.
            if (!knownObjects.Contains(containerId))
            {
                return false;   // not in a container we know about
            }

            ThreadSafeObjectHandle topmostContainer = ObjectHelpers.GetTopmostContainer(_handle);
            if (topmostContainer == null)
            {
                return false;   // no top of the container?
            }

            bool isMobile = _handle.HasComponentModelCategory(ObjectComponentModel.Category.Mobile);
            bool isEquipped = false;
            // A mobile inside a container is hidden unless it is equipped.
            if (_handle.ExecuteReadOnly<WorldPositionComponentModel>(
                delegate (WorldPositionComponentModel model)
                {
                    isEquipped = model.IsEquipped;
                }) && isMobile && !isEquipped)
            {
                return false;
            }

            string equipSlot = "";
            if (isEquipped)
            {
                equipSlot = ObjectHelpers.GetSharedObjectProperty<string>(_handle, "EquipSlot");
            }

            // Equipped items are sent, except TempPack items for Player access level. Bank items
            // fall through to the open-container test.
            if (isEquipped)
            {
                if (equipSlot == "TempPack" && currentAccessLevel == AccessLevel.Player)
                {
                    return false;
                }
                if (equipSlot == "Bank")
                {
                    // Always send - it will not show in the UI if closed.
                }
                else
                {
                    return true;
                }
            }
            else if (attachedObject != null && containerId == attachedObject.ObjectId)
            {
                return true;
            }

            // Either the item's container is open, or the item itself is an open container.
            if (openContainers.Contains(containerId) || openContainers.Contains(_handle.ObjectId))
            {
                // The container for this object is one we're aware of because our
                // open containers list contains it.
                // Or this object is itself an open container
                return true;
            }

            // Items carried by the player are sent when a parent container is equipped as Backpack
            // or has the EquipmentContainer property. The last equipped parent visited decides.
            if (topmostContainer == attachedObject)
            {
                bool sendContObj = false;
                ObjectHelpers.ForEachParentContainer(_handle, (ThreadSafeObjectHandle item) =>
                {
                    if (ObjectHelpers.IsEquipped(item))
                    {
                        string parentEquipSlot = ObjectHelpers.GetSharedObjectProperty<string>(item, "EquipSlot");
                        sendContObj = parentEquipSlot == "Backpack";
                        if (!sendContObj)
                        {
                            sendContObj = ObjectHelpers.HasSharedObjectProperty<string>(item, "EquipmentContainer");
                        }
                    }
                });

                if (sendContObj)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Adds a create record with every client component, plus this user's data if a user is
        /// attached to the object.
        /// </summary>
        private void AddCreateData(ThreadSafeObjectHandle _handle, bool _isLocalPlayer, List<ObjectUpdateData> _clientUpdates)
        {
            List<ComponentEntity> componentEntities = null;
            if (_handle.ExecuteReadOnly((ObjectModel roModel) =>
            {
                componentEntities = roModel.GetAllClientEntities(_isLocalPlayer);
            }))
            {
                User attachedUser = _handle.GetAttachedUser();
                GameUser gameUser = null;
                if( attachedUser != null )
                {
                    gameUser = attachedUser.ConvertToGameUser();
                    gameUser.IsLocal = _isLocalPlayer;
                }

                _clientUpdates.Add(new ObjectUpdateData()
                {
                    ObjectId = _handle.ObjectId,
                    ObjectUpdateType = ShardsMessages.RegionToClient.ObjectUpdateData.UpdateType.Created,
                    AttachedUser = gameUser,
                    ComponentEntities = componentEntities.ToArray()
                });
            }
            // Marked known even when the read fails and no record was added.
            knownObjects.Add(_handle.ObjectId);
        }

        /// <summary>
        /// Destroys known contents depth first, then the container itself, and forgets each id.
        /// </summary>
        private void AddDestroyData(ThreadSafeObjectHandle _handle, List<ObjectUpdateData> _clientUpdates)
        {
            if (ObjectHelpers.GetCapacity(_handle) > 0)
            {
                foreach (var contained in ObjectHelpers.GetObjectsInContainer(_handle))
                {
                    if (knownObjects.Contains(contained.ObjectId))
                    {
                        AddDestroyData(contained, _clientUpdates);
                    }
                }
            }

            _clientUpdates.Add(new ObjectUpdateData()
            {
                ObjectId = _handle.ObjectId,
                ObjectUpdateType = ShardsMessages.RegionToClient.ObjectUpdateData.UpdateType.Destroyed,
            });
            knownObjects.Remove(_handle.ObjectId);
        }

        /// <summary>
        /// Builds a partial update containing only the listed components that produced an entity.
        /// If none did, nothing is added.
        /// </summary>
        private void AddUpdateData(IEnumerable<Type> _componentTypes, ThreadSafeObjectHandle _handle, bool _isLocalPlayer, List<ObjectUpdateData> _clientUpdates)
        {
            List<ComponentEntity> clientEntities = new List<ComponentEntity>();
            foreach (Type componentType in _componentTypes)
            {
                ComponentEntity entity = null;
                // Entities are built as seen from this user's attached object.
                if (_handle.ExecuteReadOnly(componentType, (ObjectComponentModel item) => { entity = item.BuildComponentEntity(AttachedObject, _isLocalPlayer, false); }))
                {
                    if (entity != null)
                    {
                        clientEntities.Add(entity);
                    }
                }
            }

            if (clientEntities.Any())
            {
                _clientUpdates.Add(new ObjectUpdateData()
                {
                    ObjectId = _handle.ObjectId,
                    ObjectUpdateType = ShardsMessages.RegionToClient.ObjectUpdateData.UpdateType.PartialUpdate,
                    ComponentEntities = clientEntities.ToArray()
                });
            }
        }

        /// <summary>
        /// The spawn result comes back through HandleSpawnObjectResponse under "PlayerSpawn".
        /// </summary>
        private void SpawnNewCharacter(string _characterName, string _templateId)
        {
            ObjectDatabase.Instance.EnqueueMessage(new SpawnObjectRequest() { ResponseUserSessionId = sessionId, CreateParams = new DynamicObjectCreationParams() { AttachedUser = this, TemplateId = _templateId, Name = _characterName }, EventIdentifier = "PlayerSpawn" });
        }

        /// <summary>
        /// Queues a save of all character objects. With no objects, or any invalid one, it logs and
        /// returns without a processor, so IsBackupPending reports false and Update proceeds on its
        /// next pass.
        /// </summary>
        private void StartCharacterBackup()
        {
            ShardEngineDebug.DebugLog(TraceEventType.Information, "[User::StartCharacterBackup] Starting character backup for " + userId);

            if (characterObjects.Count <= 0 || characterObjects.Any(objHandle => !objHandle.IsValid()))
            {
                ShardEngineDebug.DebugLog(TraceEventType.Error, "[User::StartCharacterBackup] Attempting to backup invalid user object.");
                return;
            }

            characterSaveProcessor = new CharacterBackupSaveProcessor();
            characterSaveProcessor.UserId = userId;
            characterSaveProcessor.PlayerObjectId = attachedObject.ObjectId;
            characterSaveProcessor.CharacterId = characterId;
            // The processor gets the live list, not a copy.
            characterSaveProcessor.CharacterObjects = characterObjects;

            ObjectDatabase.Instance.EnqueueMessage(new SaveCharacterBackupRequest { BackupProcessor = characterSaveProcessor }, true);
        }

        /// <summary>
        /// Polls the running save. When it reports complete, the processor is released and the
        /// result is false.
        /// </summary>
        private bool IsBackupPending()
        {
            if (characterSaveProcessor == null)
            {
                return false;
            }

            // IsComplete is read through Get.
            if (characterSaveProcessor.IsComplete.Get() == false)
            {
                return true;
            }
            else
            {
                characterSaveProcessor = null;
                return false;
            }
        }

        #region Commands

        /// <summary>
        /// Schedules the command twice on the player object. The first event uses the command name
        /// as identifier with the remaining args. The second uses an empty identifier with the full
        /// list. ["bank","open"] gives identifier "bank" with ["open"], then "" with
        /// ["bank","open"]. Returns null on success.
        /// </summary>
        public string HandleUserCommand(string[] _args)
        {
            if (AttachedObject == null || !AttachedObject.IsValid())
            {
                return "No user attached";
            }
            if (_args.Count() < 1)
            {
                return "No command specified";
            }
            int argSize;
            argSize = _args.Count() - 1;
            LuaTableItem[] cmdArgs = new LuaTableItem[argSize];
            for (int argIndex = 1; argIndex <= argSize; argIndex++)
            {
                cmdArgs[argIndex - 1] = LuaTableItem.Create(_args[argIndex]);
            }
            AttachedObject.EnqueueInstanceMessage(new AddScheduledEventRequest()
            {
                Event = new ScriptEngineScheduledEvent()
                {
                    EventType = LuaEventType.ClientUserCommand,
                    EventIdentifier = _args[0],
                    HandlerArgs = new LuaArgs(cmdArgs)
                }
            });
            // The catch-all event receives the command name as its first argument.
            LuaTableItem[] noCmdArgs = new LuaTableItem[cmdArgs.Length + 1];
            noCmdArgs[0] = LuaTableItem.Create(_args[0]);
            for (int argIndex = 1; argIndex <= cmdArgs.Length; argIndex++)
            {
                noCmdArgs[argIndex] = cmdArgs[argIndex - 1];
            }
            AttachedObject.EnqueueInstanceMessage(new AddScheduledEventRequest()
            {
                Event = new ScriptEngineScheduledEvent()
                {
                    EventType = LuaEventType.ClientUserCommand,
                    EventIdentifier = "",
                    HandlerArgs = new LuaArgs(noCmdArgs)
                }
            });
            return null;
        }

        /// <summary>
        /// Runs a command on any object by id. ["42","use","x"] schedules ClientObjectCommand "use"
        /// on object 42 with args [player, "x"]. Returns null on success, otherwise a short error
        /// string.
        /// </summary>
        public string HandleObjectCommand(string[] _args)
        {
            if (AttachedObject == null || !AttachedObject.IsValid())
            {
                return "No user attached";
            }
            if (_args.Count() < 1)
            {
                return "No target object or command specified";
            }
            if (_args.Count() < 2)
            {
                return "No command specified";
            }
            UInt64 attachedObjectId = AttachedObject.ObjectId;
            UInt64 targetId;
            // The target must parse as an unsigned 64-bit id.
            if (!UInt64.TryParse(_args[0], out targetId))
            {
                return "TargetId parse failed";
            }
            ThreadSafeObjectHandle targetObj = null;
            if(targetId == AttachedObject.ObjectId)
            {
                targetObj = AttachedObject;
            }
            else
            {
                ObjectDatabase.Instance.TryGetObjectById(targetId, out targetObj);
            }
            if (targetObj == null || !targetObj.IsValid())
            {
                return "Invalid target object";
            }
            int argSize;
            argSize = _args.Count() - 2;
            // One slot for the player object plus one slot for each argument after the command
            // name.
            LuaTableItem[] cmdArgs = new LuaTableItem[argSize + 1];
            cmdArgs[0] = LuaTableItem.Create(new LuaGameObj(attachedObjectId));
            for (int argIndex = 2; argIndex < _args.Count(); argIndex++)
            {
                cmdArgs[argIndex - 1] = LuaTableItem.Create(_args[argIndex]);
            }
            targetObj.EnqueueInstanceMessage(new AddScheduledEventRequest()
            {
                Event = new ScriptEngineScheduledEvent()
                {
                    EventType = LuaEventType.ClientObjectCommand,
                    EventIdentifier = _args[1],
                    HandlerArgs = new LuaArgs(cmdArgs)
                }
            });
            return null;
        }
        #endregion

        /// <summary>
        /// Sends the new name to the character database for this character id.
        /// </summary>
        public void HandleNameChange(string _name)
        {
            messageSystem.SerializeAndSendMessage(ShardsMessages.SharedCharDBMessages.UpdateCharacterNameMessage.MessageName,
                new ShardsMessages.SharedCharDBMessages.UpdateCharacterNameMessage { Name = _name, CharacterId = characterId });
        }

        /// <summary>
        /// Kicks a client that sends more than MaxEvents requests within WindowSizeMS. It is active
        /// only while connected and with a positive window. Every call records its time, including
        /// calls that kick.
        /// </summary>
        void FloodCheck()
        {
            var gameplayModule = GameplayModule.ServerInstance;
            if (clientConnected && gameplayModule.Settings.FloodProtection != null && gameplayModule.Settings.FloodProtection.WindowSizeMS > 0)
            {
                var currentTime = ShardsSimulationTime.TimeMS;
                // Once MaxEvents stamps are stored, the oldest is removed and compared. With
                // MaxEvents 10, window 1000, and stamps 0, 100, ..., 900, a call at 950 sees 950 -
                // 0 < 1000 and is kicked.
                if (floodEventTimes.Count >= gameplayModule.Settings.FloodProtection.MaxEvents)
                {
                    var head = floodEventTimes.Dequeue();
                    // Trims further if the queue holds more than MaxEvents stamps, keeping the
                    // last one removed as the comparison point.
                    while (floodEventTimes.Count >= gameplayModule.Settings.FloodProtection.MaxEvents)
                        head = floodEventTimes.Dequeue();
                    if (currentTime - head < gameplayModule.Settings.FloodProtection.WindowSizeMS)
                    {
                        string charName = "Unknown";
                        // Defaults to 0 when there is no player object.
                        UInt64 charId = (ulong)(attachedObject != null ? (Int64)attachedObject.ObjectId : 0);
                        ThreadSafeObjectHandle invalidRegionScopeHandle = attachedObject != null ? attachedObject : null;
                        if (invalidRegionScopeHandle != null)
                        {
                            invalidRegionScopeHandle.ExecuteReadOnly((BaseComponentModel model) =>
                            {
                                if (model.Name != null)
                                {
                                    charName = model.Name;
                                }
                            });
                        }
                        using (var scopedLog = new DebugLogScope("security"))
                        {
                            var logMessage = String.Format(
                                "{{\"region\":\"{0}\",\"character\":\"{1}\",\"characterid\":{2},\"userid\":\"{3}\",\"ip\":\"{4}\",\"ts\":{5},\"type\":\"{6}\",\"message\":\"{7}\"}}",
                                gameplayModule.Settings.RegionAddress,
                                charName,
                                charId,
                                userId,
                                ipAddress,
                                DateTimeHelpers.ToUnixTime(System.DateTime.UtcNow),
                                "flood",
                                "FLOOD PROTECTION Kicking user for flood protection");
                            ShardEngineDebug.DebugLog(TraceEventType.Information, logMessage);
                        }

                        HandleLogout("You have been disconnected.");
                    }
                }
                // Recorded even when the check fails, so the window keeps sliding.
                floodEventTimes.Enqueue(currentTime);
            }
        }

        public bool Equals(User other)
        {
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;
            return Equals(userId, other.userId) && Equals(sessionId, other.sessionId);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            if (obj.GetType() != GetType())
                return false;
            return Equals((User)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Combines the user id and session id hashes by multiplying one by 397 and XOR-ing
                // in the other. A null id counts as 0.
                return ((userId != null ? userId.GetHashCode() : 0) * 397) ^ (sessionId != null ? sessionId.GetHashCode() : 0);
            }
        }

        /// <summary>
        /// Keeps a player inside this server's subregion. It hands the player to the subregion that
        /// contains them, or pushes them back when no running subregion covers their position.
        /// </summary>
        public class SubregionValidator
        {
            public bool hasValidPos = false;
            public Vec3 lastValidPos;
            public User userObj = null;

            public SubregionValidator(User _user)
            {
                userObj = _user;
            }

            /// <summary>
            /// Called from the slow update. Each passing check records the player's current
            /// position as the fallback location.
            /// </summary>
            public void Update()
            {
                if (DoCheck())
                {
                    Vec3? test = ObjectHelpers.GetWorldPosition(userObj.AttachedObject);
                    if (test != null)
                    {
                        lastValidPos = test.Value;
                        hasValidPos = true;
                    }
                }
            }

            /// <summary>
            /// Returns true when the player may stay. If the player is outside this subregion, or
            /// _validate is false, the subregion at their position is looked up. A running one
            /// triggers a transfer and returns false. Otherwise the player is moved back and false
            /// is returned. With no attached object the result is true.
            /// </summary>
            public bool DoCheck(bool _validate = true)
            {
                bool isValid = true;
                if (userObj.AttachedObject != null)
                {
                    Vec3? curPos = ObjectHelpers.GetWorldPosition(userObj.AttachedObject);
                    if (curPos != null)
                    {
                        if (curPos.Value.IsValid())
                        {
                            if (!_validate || !ObjectDatabase.Instance.WorldDataManagerRef.IsInRegion(GameplayModule.ServerInstance.Settings.SubregionGameRegionName, curPos.Value))
                            {
                                GameRegion nextRegion = GetNewSubregion(curPos.Value);
                                if (nextRegion != null)
                                {
                                    // The new subregion's name without its prefix.
                                    string nextRegionName = nextRegion.RegionName.Replace(WorldDataManager.c_SUBREGION_PREFIX, "");
                                    // Swaps this subregion's name for the new one inside this
                                    // region's address. With address "world.east" and subregion
                                    // "east", a new subregion "west" gives "world.west".
                                    string nextRegionAddress = GameplayModule.ServerInstance.Settings.RegionAddress.Replace(GameplayModule.ServerInstance.Settings.Subregion, nextRegionName);
                                    // Only running regions can receive the player.
                                    if (GameplayModule.ServerInstance.ClusterRegions.ContainsKey(nextRegionAddress))
                                    {
                                        ShardEngineDebug.DebugLog(TraceEventType.Information, "[User::SubregionValidator] Initiating Subregion transfer to " + nextRegionAddress);
                                        userObj.RequestTransfer(nextRegionAddress, curPos.Value);
                                        return false;
                                    }
                                    else
                                    {
                                        isValid = false;
                                        ShardEngineDebug.DebugLog(TraceEventType.Error, "[User::SubregionValidator] Attempted to transfer to subregion that is not running " + nextRegionAddress);
                                    }
                                }
                                else
                                {
                                    isValid = false;
                                    ShardEngineDebug.DebugLog(TraceEventType.Error, "[User::SubregionValidator] No subregion defined for location " + curPos.ToString());
                                }
                            }
                        }
                        else
                        {
                            isValid = false;
                            ShardEngineDebug.DebugLog(TraceEventType.Error, "[User::SubregionValidator] Attached object does not have a valid world position.");
                        }
                    }
                    else
                    {
                        isValid = false;
                        ShardEngineDebug.DebugLog(TraceEventType.Error, "[User::SubregionValidator] Attached object does not have a valid world position.");
                    }
                }

                // Moves the player back to their last valid position, or to the spawn position
                // when none was recorded. ForcePlayer and SkipValidation make the move stick.
                if (!isValid)
                {
                    if (!hasValidPos)
                    {
                        float dummy;
                        lastValidPos = ObjectDatabase.Instance.GetPlayerSpawnPosition(userObj.AttachedObject, out dummy);
                        ShardEngineDebug.DebugLog(TraceEventType.Information, "[User::SubregionValidator] Connecting Subregion not found, sending to spawn position.");
                    }
                    else
                    {
                        ShardEngineDebug.DebugLog(TraceEventType.Information, "[User::SubregionValidator] Connecting Subregion not found, sending to last valid location.");
                    }
                    userObj.AttachedObject.EnqueueInstanceMessage(new MobilePositionComponentUpdateRequest() { Origin = lastValidPos, ForcePlayer = true, SkipValidation = true });
                    return false;
                }
                return true;
            }

            /// <summary>
            /// Returns the first region at the location that is a subregion and is not this
            /// server's own, or null when there is none.
            /// </summary>
            private GameRegion GetNewSubregion(Vec3 curPos)
            {
                List<GameRegion> regions = ObjectDatabase.Instance.WorldDataManagerRef.GetRegionsAtLoc(curPos).ToList();
                foreach (GameRegion region in regions)
                {
                    if (region.RegionName != GameplayModule.ServerInstance.Settings.SubregionGameRegionName && region.RegionName.StartsWith(WorldDataManager.c_SUBREGION_PREFIX))
                    {
                        return region;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// One merged update per object. ComponentTypes collects every changed component so a
        /// single partial update can carry them.
        /// </summary>
        private class PendingObjectUpdate
        {
            public ThreadSafeObjectHandle ObjectRef;
            public ObjectUpdateTypeFlags UpdateType;
            public HashSet<Type> ComponentTypes = new HashSet<Type>();

            public bool Equals(PendingObjectUpdate other)
            {
                if (other == null)
                    return false;
                if (ReferenceEquals(this, other))
                    return true;
                // Equality and hashing use only the object id, matching the key of
                // pendingObjectUpdates.
                return ObjectRef.ObjectId == other.ObjectRef.ObjectId;
            }

            public override bool Equals(object obj)
            {
                PendingObjectUpdate other = obj as PendingObjectUpdate;
                return Equals(other);
            }

            public override int GetHashCode()
            {
                return ObjectRef.ObjectId.GetHashCode();
            }
        }

        /// <summary>
        /// Channel numbers cast to uint and passed to SerializeAndSendMessage. Default is 0 and the
        /// rest run from 1 to 6 in declaration order.
        /// </summary>
        public enum UserMessageChannels
        {
            Default = 0,
            Communication,
            ObjectEvents,
            DynamicObjectUpdates,
            PermanentObjectUpdates,
            DynamicWindow,
            ScriptClientMessages,
        };
    }
}
