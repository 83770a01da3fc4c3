// The team windows: the PvP team pick shows the defence team the server saved and leads into its preparation.
using System;
using System.Linq;
using Gameplay;
using Gameplay.Net;
using Google.Protobuf;
using NORSANIX;
using UnityEngine;
using Xunit;
using MSGID = FENRATIA.MSGID;

namespace Game.Tests
{
    [Collection("Engine")]
    public class TeamWindowsTests : IDisposable
    {
        public TeamWindowsTests() => NetManager.Instance.Init();

        public void Dispose()
        {
            foreach (var w in UIManager.Instance.OpenWindows.ToList()) w.CloseWindow();
            NetManager.Instance.CloseClient();
        }

        [Fact]
        public void TeamSelectShowsTheSavedDefenceTeamAndStartsItsPreparation()
        {
            var bytes = new G_Clt_ActorPvp { Datas = new Clt_G_SetDefenceTeamForPvp { Commander = 7, UnitIds = { 101, 102 } }.ToByteString() }.ToByteArray();
            var wrapper = NetManager.Instance.GetMessage(MSGID.GCltActorPvp);
            wrapper.Import(bytes, 0, bytes.Length);
            wrapper.Execute(null);

            UI_TeamSelectController.Open().Forget();
            for (int i = 0; i < 20; i++) EngineLoop.Frame(0.05f);
            var window = (UI_TeamSelectController)UIManager.Instance.GetLoadedWindowByPath(UINameConst.UI_TeamSelect);
            var preview = TeamEditManager.Instance.TeamPreviewNode;
            Assert.Equal(new[] { "Character_101", "Character_102" },
                Enumerable.Range(0, preview.Root.transform.childCount).Select(i => preview.Root.transform.GetChild(i).name));
            Assert.Same(preview.RTexture, window.RawImage_Scene.texture);

            window.Button_Start.onClick.Invoke();
            Assert.True(UI_PVPMainController.IsEnteringDefense);
            for (int i = 0; i < 5; i++) EngineLoop.Frame(0.05f);
            Assert.True(UIManager.Instance.GetLoadedWindowByPath(UINameConst.UI_PVPDefendPrepare)?.IsShow());
            PVPManager.Instance.ExitDefendPrepare();
        }
    }
}
