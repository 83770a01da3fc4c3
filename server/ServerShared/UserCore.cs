/*
 * Carries a connected client through login up to play. HandleLogin checks the id, whether the
 * region accepts users and whether there is room, then either succeeds at once or moves to
 * LOGGING_IN. In that state Update polls the shared auth list on each call until the user's entry
 * appears or the timeout passes. Success asks the char DB for the character list, whose reply is
 * cached and forwarded to the client; a create checks slots and template, and its response adds to
 * the cache. Every failure goes through LoginFail, which notifies the client and closes its
 * connection, leaving the logout to the disconnect event that follows.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using CoreUtil;
using MessageCore;
using ShardsInternalMessages.SharedLoginMessages;
using ShardsMessages.SharedCharDBMessages;
using ShardsMessages.SharedClientMessages;

namespace ServerShared
{
    /// <summary>
    /// One connected client's way from login to a character: authentication (skipped with
    /// bypass, else the login server's or cluster's ClientAuthData for the user, waited for up to
    /// c_AUTH_TIMEOUT), the character list from the char DB, and character create and select.
    /// The game itself is in the subclass.
    /// </summary>
    public abstract class UserCore : SubmoduleMessageListener
    {
        public enum UserState
        {
            /// <summary>
            /// This class itself moves only between CONNECTED (the zero default, where every user
            /// starts), LOGGING_IN, CHECK_FOR_CHARACTER and LOGGEDOUT.
            /// </summary>
            CONNECTED,
            RESOLVING_REGION,
            CHECK_FOR_CHARACTER,
            REQUEST_GAME_SCRIPTS,
            LOGGING_IN,
            IN_GAME,
            LOGGEDOUT,
            WAITING_FOR_GAMEPLAY,
            BACKING_UP_CHARACTER,
            TRANSFER_WAITING_FOR_GAMEPLAY,
            BACKING_UP_CHARACTER_TRANSFER,
            WAITING_TRANSFER_SUCCESS,
        }

        /// <summary>
        /// Static and writable, so a change applies to every user whose wait is still running.
        /// </summary>
        public static TimeSpan c_AUTH_TIMEOUT = TimeSpan.FromSeconds(30);
        /// <summary>
        /// Shared by all users: each ClientDetailsMessage adds an entry, and the Update of the user
        /// with that id takes the first match and removes it. An entry may arrive before or after
        /// that user's login.
        /// </summary>
        protected static List<ClientAuthData> clientAuthData = new List<ClientAuthData>();

        protected string userId;
        protected string sessionId;
        protected UserState userState;
        protected ulong characterId;
        protected string charName;
        protected bool isNewChar;
        protected string startingTemplate;
        protected string ipAddress;
        protected bool clientConnected = true;
        protected DateTime connectTime = DateTime.UtcNow;
        protected AccessLevel currentAccessLevel;
        protected AccessEntry accessEntry;
        protected Dictionary<string, string> accountProperties = new Dictionary<string, string>();
        protected List<CachedCharHeader> cachedCharacterHeaders = new List<CachedCharHeader>();
        /// <summary>
        /// Set when the user enters LOGGING_IN, and the timeout is measured from it.
        /// </summary>
        private DateTime loginStartTime;

        protected abstract MessageSystem messageSystem { get; }
        protected abstract SettingsCommon settings { get; }

        public string UserId { get { return userId; } }
        public string SessionId { get { return sessionId; } set { sessionId = value; } }
        public string IPAddress { get { return ipAddress; } }
        public UserState CurrentUserState { get { return userState; } }
        public AccessLevel CurrentAccessLevel { get { return currentAccessLevel; } }
        public AccessEntry AccessEntry { get { return accessEntry; } }

        public void GetUserIdCharacterId(ref string _userId, ref ulong _characterId)
        {
            _userId = userId;
            _characterId = characterId;
        }

        public static void HandleClientDetailsMessage(ClientDetailsMessage _message)
        {
            // The extra transfer data is null for entries from this message.
            clientAuthData.Add(new ClientAuthData(_message.UserId, _message.UserName, _message.GlobalAccessLevel, _message.PropEntries, null));
        }

        /// <summary>Runs queued messages and, while logging in, waits for the user's auth data.</summary>
        public virtual void Update()
        {
            // Runs on every call, so the auth wait and its timeout advance only while the owner
            // keeps calling Update.
            ProcessMessages();
            if (userState != UserState.LOGGING_IN)
                return;
            // Example: a user logs in at time t under the default timeout. Data arriving at t+5 s
            // is taken on the next Update; if no data arrives, the first Update after t+30 s fails
            // the login.
            ClientAuthData authData = clientAuthData.FirstOrDefault(item => item.UserId == userId);
            if (authData != null)
            {
                clientAuthData.Remove(authData);
                // The auth data replaces the access.txt level set in HandleLogin.
                accessEntry = new AccessEntry { UserName = authData.UserName, UserAccessLevel = authData.AccessLevel };
                currentAccessLevel = authData.AccessLevel;
                OnLoginSuccess(authData);
            }
            else if (DateTime.UtcNow > loginStartTime + c_AUTH_TIMEOUT)
                LoginFail("Authentication timed out.", "AuthenticationTimeout", "No auth data for user " + userId);
        }

        public void HandleLogin(LoginMessage _message, bool _bypassAuthentication)
        {
            // A login in any other state, such as a repeat while authenticating, is ignored
            // without reply.
            if (userState != UserState.CONNECTED)
                return;
            userId = _message.UserId;
            // Null when the session is no longer open.
            ipAddress = messageSystem.GetIPAddressForSession(sessionId);
            if (string.IsNullOrEmpty(userId))
                LoginFail("Invalid login.", "InvalidLogin", "Login without a user id");
            else if (!CanLogin())
                LoginFail("The server is not accepting users yet.", "NotAccepting", "Login before the region accepts users: " + userId);
            else if (IsServerFull())
                LoginFail("The server is full.", "ServerFull", "Server full for user " + userId);
            else
            {
                // An existing login of the same user is kicked only after the checks above pass,
                // so a failed login leaves that user connected.
                if (IsAlreadyLoggedIn())
                    KickExistingUser();
                // The user id is also passed as the name, which an unlisted user's entry then
                // carries. With bypass this level is final; otherwise Update overwrites it from
                // the auth data.
                accessEntry = AccessListManager.GetAccessEntry(userId, userId);
                currentAccessLevel = accessEntry.UserAccessLevel;
                if (_bypassAuthentication)
                    OnLoginSuccess();
                else
                {
                    userState = UserState.LOGGING_IN;
                    loginStartTime = DateTime.UtcNow;
                }
            }
        }

        /// <summary>Asks the char DB for the user's characters.</summary>
        protected virtual void OnLoginSuccess(ClientAuthData _authData = null)
        {
            // The account properties become the auth data's own dictionary, not a copy, so later
            // property updates change that object. With bypass they stay empty.
            if (_authData != null)
                accountProperties = _authData.AccountProperties;
            userState = UserState.CHECK_FOR_CHARACTER;
            ShardEngineDebug.DebugLog(TraceEventType.Information, "[UserCore] Login success UserId: " + userId);
            // Sent without a session, so MessageSystem routes it by namespace to a connection that
            // lists it, or else to a local handler. The reply comes back through
            // HandleCharListMessage.
            messageSystem.SerializeAndSendMessage(CharListMessage.MessageName, new CharListMessage { UserId = userId });
        }

        /// <summary>The char DB's list: kept for select, and passed on to the client.</summary>
        public void HandleCharListMessage(CharListMessage _message)
        {
            // A null header array is stored as an empty list, and this list is what the slot check
            // in HandleCreateCharacter counts.
            cachedCharacterHeaders = (_message.Headers ?? new CachedCharHeader[0]).ToList();
            // The client receives the char DB's message unchanged.
            messageSystem.SerializeAndSendMessage(sessionId, CharListMessage.MessageName, _message);
        }

        public void HandleCreateCharacter(CreateCharacterMessage _message)
        {
            if (userState != UserState.CHECK_FOR_CHARACTER)
                return;
            // Example: with templates "A" and "B", an empty name picks "A" and "C" fails below.
            // With no templates configured, an empty name leaves null and fails, while any named
            // template is taken.
            string template = string.IsNullOrEmpty(_message.TemplateName) ? settings.StartingTemplates.FirstOrDefault() : _message.TemplateName;
            // With the default of four slots, a user who already has four cached characters cannot
            // create a fifth.
            if (cachedCharacterHeaders.Count >= settings.AllowedCharacterSlots)
                LoginFail("No free character slot.", "NoCharacterSlot", "Character slots full for " + userId);
            else if (template == null || (settings.StartingTemplates.Count > 0 && !settings.StartingTemplates.Contains(template)))
                LoginFail("Unknown starting template.", "InvalidTemplate", "Bad starting template " + template + " for " + userId);
            else
            {
                // The state stays CHECK_FOR_CHARACTER, and the name is kept so that the response
                // can fill in the cached header.
                isNewChar = true;
                charName = _message.Name;
                startingTemplate = template;
                messageSystem.SerializeAndSendMessage(CreateCharacterMessage.MessageName, new CreateCharacterMessage { UserId = userId, Name = charName, TemplateName = template });
            }
        }

        public virtual void HandleCreateCharacterResponse(CreateCharacterResponseMessage _message)
        {
            // Adds to the cache that the slot check counts, using the name stored by the last
            // create request rather than one from the response.
            cachedCharacterHeaders.Add(new CachedCharHeader { CharacterId = _message.CharacterId, CharacterName = charName, UserId = userId });
        }

        public virtual void HandleSelectCharacter(SelectCharacterMessage _message)
        {
            // Overrides that call this base get this check, and it throws instead of failing the
            // login as the other handlers do.
            if (userState != UserState.CHECK_FOR_CHARACTER)
                throw new ShardsException("[UserCore::HandleSelectCharacter] Character select in state " + userState);
        }

        public virtual void HandleAccountPropertyUpdateMessage(AccountPropertyUpdateMessage _message)
        {
            // After an authenticated login this writes into the ClientAuthData's dictionary, which
            // accountProperties then refers to.
            accountProperties[_message.Name] = _message.Value;
        }

        public virtual void HandleUserItemFulfillmentsMessage(UserItemFulfillmentsMessage _message) { }

        public virtual void HandleCompleteItemFulfillmentResponseMessage(CompleteItemFulfillmentResponseMessage _message) { }

        /// <summary>Tells the client why, then drops it.</summary>
        protected virtual void LoginFail(string _clientMessage, string _clientErrorCode, string _logMessage)
        {
            ShardEngineDebug.DebugLog(TraceEventType.Warning, "[UserCore::LoginFail] " + _clientErrorCode + ": " + _logMessage);
            // Session.Send writes synchronously, so the message is on the socket before DropUser
            // closes it.
            messageSystem.SerializeAndSendMessage(sessionId, ShardsMessages.RegionToClient.SystemMessage.MessageName,
                new ShardsMessages.RegionToClient.SystemMessage { Message = _clientMessage, Type = _clientErrorCode });
            DropUser(_clientMessage);
        }

        /// <summary>Closes the client's connection; the disconnect then runs the logout.</summary>
        public void DropUser(string _reason)
        {
            ShardEngineDebug.DebugLog(TraceEventType.Information, "[UserCore::DropUser] UserId: " + userId + " Reason: " + _reason);
            // This only closes a session whose hello listed a "client" module. The logout itself
            // runs later, from the disconnect event queued when the reader thread ends.
            messageSystem.DisconnectModule(sessionId, "client");
        }

        protected virtual void DisconnectUser(bool _wasError, string _reason)
        {
            ShardEngineDebug.DebugLog(_wasError ? TraceEventType.Warning : TraceEventType.Information, "[UserCore::DisconnectUser] UserId: " + userId + " Reason: " + _reason);
            // Unlike DropUser, this marks the client as gone at once, before the disconnect event
            // arrives.
            clientConnected = false;
            messageSystem.DisconnectModule(sessionId, "client");
        }

        protected virtual void CompleteLogout()
        {
            // Only the state changes here.
            userState = UserState.LOGGEDOUT;
        }

        /// <summary>
        /// HandleLogin calls CanLogin, then IsServerFull, then IsAlreadyLoggedIn and
        /// KickExistingUser, in that order; this class never calls IsLoginServerConnected.
        /// </summary>
        protected abstract bool IsAlreadyLoggedIn();
        protected abstract bool IsServerFull();
        protected abstract bool IsLoginServerConnected();
        protected abstract bool CanLogin();
        protected abstract void KickExistingUser();
    }
}
