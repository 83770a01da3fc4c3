/*
 * Contracts between client and server. They cover login with a user id and auth token, creating a
 * character from a named template, selecting a character, and the redirect that gives a client the
 * server, region and world to move to.
 */
using ProtoBuf;

namespace ShardsMessages.SharedClientMessages
{
    [ProtoContract]
    public class CreateCharacterMessage
    {
        public const string MessageName = "SharedClient.CreateCharacterMessage";
        [ProtoMember(1)] public string Name;
        [ProtoMember(2)] public string TemplateName;
        [ProtoMember(3)] public string UserId;
    }

    [ProtoContract]
    public class LoginMessage
    {
        public const string MessageName = "SharedClient.LoginMessage";
        [ProtoMember(1)] public string UserId;
        [ProtoMember(2)] public string AuthToken;
    }

    [ProtoContract]
    public class SelectCharacterMessage
    {
        public const string MessageName = "SharedClient.SelectCharacterMessage";
        /// <summary>
        /// CharacterIndex is an int position, not the ulong CharacterId that the database messages
        /// use.
        /// </summary>
        [ProtoMember(1)] public int CharacterIndex;
    }

    [ProtoContract]
    public class TransferRegionMessage
    {
        public const string MessageName = "SharedClient.TransferRegionMessage";
        [ProtoMember(1)] public string ServerAddress;
        [ProtoMember(2)] public string RegionAddress;
        [ProtoMember(3)] public string WorldName;
    }
}
