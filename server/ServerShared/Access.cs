using System;
using System.Collections.Generic;
using System.IO;
using ShardsInternalMessages.SharedLoginMessages;
using ShardsMessages.ClusterControlToRegion;

namespace ServerShared
{
    public class AccessEntry
    {
        public string UserName;
        public AccessLevel UserAccessLevel;
    }

    /// <summary>What the login server or cluster control told this region about a user who is about to connect.</summary>
    public class ClientAuthData
    {
        public string UserId;
        public string UserName;
        public AccessLevel AccessLevel;
        public Dictionary<string, string> AccountProperties = new Dictionary<string, string>();
        public TransferData ExtraData;
        public DateTime ReceiveTime = DateTime.UtcNow;

        public ClientAuthData(string _userId, string _userName, AccessLevel _accessLevel, AccountPropEntry[] _props, TransferData _extraData)
        {
            UserId = _userId;
            UserName = _userName;
            AccessLevel = _accessLevel;
            ExtraData = _extraData;
            foreach (AccountPropEntry entry in _props ?? new AccountPropEntry[0])
                AccountProperties[entry.Name] = entry.Value;
        }
    }

    /// <summary>
    /// Access levels of known users, read from "access.txt" in the working folder (lines
    /// "userId name Level"). Unknown users are players.
    /// </summary>
    public static class AccessListManager
    {
        public const string c_AccessFile = "access.txt";
        private static readonly Dictionary<string, AccessEntry> entries = new Dictionary<string, AccessEntry>();
        private static bool remote;

        /// <summary>With _remote the login server's data decides, and the file is not read.</summary>
        public static void Initialize(bool _remote)
        {
            remote = _remote;
            lock (entries)
            {
                entries.Clear();
                if (_remote || !File.Exists(c_AccessFile))
                    return;
                foreach (string line in File.ReadAllLines(c_AccessFile))
                {
                    string[] parts = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                    if (parts.Length == 3)
                        entries[parts[0]] = new AccessEntry { UserName = parts[1], UserAccessLevel = (AccessLevel)Enum.Parse(typeof(AccessLevel), parts[2]) };
                }
            }
        }

        public static AccessEntry GetAccessEntry(string _userId, string _userName)
        {
            lock (entries)
            {
                if (!remote && entries.TryGetValue(_userId, out AccessEntry entry))
                    return entry;
            }
            return new AccessEntry { UserName = _userName, UserAccessLevel = AccessLevel.Player };
        }
    }
}
