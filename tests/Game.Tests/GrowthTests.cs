// Character and vehicle growth: the actor's characters and vehicles as G_Clt_ActorCharacter
// pushes them, read through CharacterDataInfoManager and VehicleCultivateDataManager with their
// config rows.
using System.Linq;
using Gameplay.Net;
using Google.Protobuf;
using NORSANIX;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Tests in one xunit collection run one after another, never in parallel, which these need
    /// because they all act on the same singleton managers.
    /// </summary>
    [Collection("Engine")]
    public class GrowthTests
    {
        /// <summary>
        /// Serialises the message to bytes and feeds it through the client's own message wrapper,
        /// so the wrapper's parsing and handling both run as they would for a received frame.
        /// </summary>
        static void Push(G_Clt_ActorCharacter pb)
        {
            var msg = new MSG_G_Clt_ActorCharacter();
            var bytes = pb.ToByteArray();
            msg.Import(bytes, 0, bytes.Length);
            msg.Execute(null);
        }

        /// <summary>
        /// With no parts given, the vehicle carries an empty component list, as Vehicle(2) does
        /// below.
        /// </summary>
        static MSG_VehicleInfo Vehicle(uint id, params long[] parts) => new MSG_VehicleInfo { Id = id, Components = { parts } };

        /// <summary>
        /// A full push (IsAll) of characters 101 and 102 and vehicles 1 and 2; 101 gets a different
        /// value in each growth field (12, 340, 2, 1, 3, 4), so a field read from the wrong slot
        /// would fail the tuple check.
        /// </summary>
        static void PushRoster() => Push(new G_Clt_ActorCharacter
        {
            IsAll = true,
            Infos = { new MSG_CharacterInfo { Id = 101, Level = 12, Exp = 340, BreakLevel = 2, AwakeLevel = 1, LikelyLevel = 3, SkinId = 4 },
                      new MSG_CharacterInfo { Id = 102, Level = 1 } },
            Vehicles = { Vehicle(1, 10101, 10102), Vehicle(2) },
        });

        [Fact]
        public void CharacterValuesComeFromTheActorsPushAndTheirRows()
        {
            // The handler is unregistered right after the push, so the count of 1 means this one
            // push raised exactly one refresh.
            int refreshed = 0;
            System.Action onRefresh = () => refreshed++;
            EventManager.Instance.Register(EventManager.EventName.CharacterInfoRefresh, onRefresh);
            PushRoster();
            EventManager.Instance.Unregister(EventManager.EventName.CharacterInfoRefresh, onRefresh);

            var manager = CharacterDataInfoManager.Instance;
            Assert.Equal(1, refreshed);
            // The uids are sorted before comparing because the test does not rely on DataList's
            // order.
            Assert.Equal(new uint[] { 101, 102 }, manager.DataList.Select(c => c.Uid).OrderBy(i => i));
            var info = manager.GetCharacterInfo(101);
            Assert.Equal((12u, 340u, 2u, 1u, 3u, 4u), (info.Level, info.Exp, info.BreakLevel, info.AwakeLevel, info.LikelyLevel, info.SkinID));
            // The weapon id and the Hp attribute are not in the push; they come from the config
            // row for character 101.
            Assert.Equal(1001, info.WeaponId());
            Assert.Equal(1200f, info.Cfg.AttributeGroup[cfg.ActorCfg.AttributeType.Hp]);
            // An id that no push carried returns null rather than throwing.
            Assert.Null(manager.GetCharacterInfo(103));

            // A partial push updates the character it carries (the same view object); a full one drops the others.
            Push(new G_Clt_ActorCharacter { Infos = { new MSG_CharacterInfo { Id = 101, Level = 13 } } });
            Assert.Same(info, manager.DataDic[101]);
            Assert.Equal(13u, info.Level);
            // The partial push carried only 101, so 102 stays and the count is still 2.
            Assert.Equal(2, manager.DataList.Count);
            Push(new G_Clt_ActorCharacter { IsAll = true, Infos = { new MSG_CharacterInfo { Id = 102, Level = 2 } } });
            // This full push carries only 102, so 101 is dropped from the dictionary.
            Assert.Equal(new uint[] { 102 }, manager.DataDic.Keys);
            // This full push has no Vehicles entries, and afterwards the vehicle manager holds
            // none.
            Assert.Empty(VehicleCultivateDataManager.Instance.DataList);
        }

        [Fact]
        public void TheServersLoginAndGrantsReachTheManagers()
        {
            // The roster's 101 and 102 go in first, so the check below shows the login's full push
            // replacing them.
            PushRoster();
            NetManager.Instance.Init();
            var server = NetTests.LoggedIn("grower");
            uint actor = Actor.Instance.Base.GetProp(ActorProp.ActorId);
            Assert.Equal(new uint[] { 1, 2 }, CharacterDataInfoManager.Instance.DataDic.Keys.OrderBy(k => k)); // the login's full push: the first fight's characters
            // Each grant returns true when it is accepted; granting 102 a second time returns
            // false.
            Assert.True(server.GiveCharacter(actor, 102) && server.GiveVehicle(actor, 1, 10101));
            Assert.False(server.GiveCharacter(actor, 102));
            // Grants reach the client as pushes, so frames are pumped until vehicle 1 shows up;
            // the check on character 102 relies on its grant, sent earlier, having been handled by
            // then.
            Assert.True(NetTests.Pump(() => VehicleCultivateDataManager.Instance.DataDic.ContainsKey(1)));
            Assert.Equal(1u, CharacterDataInfoManager.Instance.GetCharacterInfo(102).Level);
            // The vehicle's Hp of 5500 is read through its config rows, not from the grant.
            Assert.Equal(5500f, VehicleCultivateDataManager.Instance.DataDic[1].GetAttribute(cfg.ActorCfg.AttributeType.Hp));
            // The client is closed before the server is stopped.
            NetManager.Instance.CloseClient();
            server.Stop();
        }
    }
}
