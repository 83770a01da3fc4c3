// The skin window: an owned skin is worn (UseItem of its skin item), one not owned is offered
// for its price item; skin ids (1, 3, 5) are not list places.
using System.Linq;
using Google.Protobuf;
using Gameplay.Net;
using NORSANIX;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using MSGID = FENRATIA.MSGID;

using static Game.Tests.TestKit;

namespace Game.Tests
{
    [Collection("Engine")]
    public class ShowSkinTests
    {


        [Fact]
        public void TheWardrobeWearsAnOwnedSkinAndOffersOneNotOwned()
        {
            NetManager.Instance.Init();
            Feed(new MSG_G_Clt_ActorCharacter(), new G_Clt_ActorCharacter { Infos = { new MSG_CharacterInfo { Id = 101, Level = 1, SkinId = 1 } } });
            Feed(new MSG_G_Clt_ActorItem(), new G_Clt_ActorItem { IsAll = true, Infos = { new MSG_ItemInfo { Id = 10103, Count = 1 }, new MSG_ItemInfo { Id = 1002, Count = 1 } } });
            var window = (SkinChangeController)SkinChangeController.Open(new SkinChangeRequest
            {
                Mode = SkinDisplayMode.Wardrobe, CharacterID = 101,
                CharacterData = CharacterDataInfoManager.Instance.GetCharacterInfo(101),
            }).GetAwaiter().GetResult();
            Assert.True(window.Button_Wear.gameObject.activeSelf);

            var content = window.FindObj("ScrollView_Skin/Viewport/Content").transform;
            void Tap(int scrollIndex)
            {
                // Child 0 is the cell template; scroll index k is child k + 1.
                content.GetChild(scrollIndex + 1).Find("ButtonChange").GetComponent<Button>().onClick.Invoke();
                for (int i = 0; i < 20; i++) EngineLoop.Frame(0.02f);
            }

            Tap(2); // skin 3, owned through its item
            Assert.Equal("Skin_101_3", window.CurrentSkinCfg.NameLocal);
            window.Button_Wear.onClick.Invoke();
            Assert.Equal(10103u, Sent<MSG_Clt_G_UseItem>(MSGID.CltGUseItem).mPB.Id);

            Tap(3); // skin 5: its place in the list is 2, not 5 - 1
            Assert.False(window.Button_Wear.gameObject.activeSelf);
            Assert.True(window.Button_Buy.gameObject.activeSelf);
            window.Button_Buy.onClick.Invoke();
            for (int i = 0; i < 5; i++) EngineLoop.Frame(0.02f);
            var confirm = (UINoticeTwoController)UIManager.Instance.GetLoadedWindowByPath(UINameConst.UINoticeTwo);
            confirm.Button_Confirm.onClick.Invoke();
            var exchange = Sent<MSG_Clt_G_ExchangeItem>(MSGID.CltGExchangeItem).mPB;
            Assert.Equal((1002u, 1u, 10105u), (exchange.Id, exchange.Count, exchange.TargetId));
            window.CloseWindow();
        }
    }
}
