using System.Collections.Generic;
using NORSANIX;
using MSGID = FENRATIA.MSGID;

namespace Gameplay.Net
{
    public sealed partial class Actor
    {
        /// <summary>The characters and vehicles the actor owns (G_Clt_ActorCharacter).</summary>
        public ActorCharacter Character { get; } = new ActorCharacter();
    }

    /// <summary>The actor's characters and vehicles by id, as the server pushes them.</summary>
    public sealed class ActorCharacter
    {
        public readonly Dictionary<uint, MSG_CharacterInfo> Characters = new Dictionary<uint, MSG_CharacterInfo>();
        public readonly Dictionary<uint, MSG_VehicleInfo> Vehicles = new Dictionary<uint, MSG_VehicleInfo>();

        /// <summary>A full push replaces both lists; a partial one replaces the characters and vehicles it carries.</summary>
        public void Apply(G_Clt_ActorCharacter pb)
        {
            if (pb.IsAll) { Characters.Clear(); Vehicles.Clear(); }
            foreach (var info in pb.Infos) Characters[info.Id] = info;
            foreach (var info in pb.Vehicles) Vehicles[info.Id] = info;
            global::EventManager.Instance.Send(global::EventManager.EventName.CharacterInfoRefresh);
        }
    }

    public sealed class MSG_G_Clt_ActorCharacter : PbMessage<G_Clt_ActorCharacter>
    {
        public override MSGID ID => MSGID.GCltActorCharacter;
        public override void Execute(NetClient client) => Actor.Instance.Character.Apply(mPB);
    }
}
