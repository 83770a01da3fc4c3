// Stand-in for the game server: the actor's characters and vehicles (G_Clt_ActorCharacter), kept
// on the account, pushed whole at login and one by one when a game master grants them.
using System.Collections.Generic;
using System.Linq;
using FENRATIA;
using NORSANIX;

namespace GameServer
{
    public sealed partial class Account
    {
        public readonly SortedDictionary<uint, MSG_CharacterInfo> Characters = new SortedDictionary<uint, MSG_CharacterInfo>();
        public readonly SortedDictionary<uint, MSG_VehicleInfo> Vehicles = new SortedDictionary<uint, MSG_VehicleInfo>();
    }

    public sealed partial class Server
    {
        /// <summary>A game master's grant of a character (at level 1) or of a vehicle with its developed parts; an owned one is not granted again.</summary>
        public bool GiveCharacter(uint actorId, uint id) => Grant(actorId, new MSG_CharacterInfo { Id = id, Level = 1, SkinId = 1 }, null);

        public bool GiveVehicle(uint actorId, uint id, params long[] parts) => Grant(actorId, null, new MSG_VehicleInfo { Id = id, Components = { parts } });

        bool Grant(uint actorId, MSG_CharacterInfo character, MSG_VehicleInfo vehicle)
        {
            lock (Lock)
            {
                var a = _accounts.Values.FirstOrDefault(x => x.ActorId == actorId);
                if (a == null || !(character != null ? a.Characters.TryAdd(character.Id, character) : a.Vehicles.TryAdd(vehicle.Id, vehicle))) return false;
                a.Session?.PushCharacters(false, new[] { character }.Where(c => c != null), new[] { vehicle }.Where(v => v != null));
                return true;
            }
        }
    }

    sealed partial class Session
    {
        internal void PushCharacters(bool all, IEnumerable<MSG_CharacterInfo> characters, IEnumerable<MSG_VehicleInfo> vehicles) =>
            Send(MSGID.GCltActorCharacter, new G_Clt_ActorCharacter { IsAll = all, Infos = { characters }, Vehicles = { vehicles } });
    }
}
