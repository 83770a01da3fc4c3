// The team windows: the PvP team pick shows the defence team the server saved and leads into its
// preparation; the defence setting fills a cell and saves the layout.
using System;
using System.Linq;
using Gameplay;
using Gameplay.Net;
using Framework.Wrapper.Unit;
using Google.Protobuf;
using NORSANIX;
using UnityEngine;
using Xunit;
using MSGID = FENRATIA.MSGID;

namespace Game.Tests
{
    /// <summary>
    /// The Engine collection makes xUnit run these tests one after another, since they share the
    /// UI, net and team singletons.
    /// </summary>
    [Collection("Engine")]
    public class TeamWindowsTests : IDisposable
    {
        public TeamWindowsTests() => NetManager.Instance.Init();

        public void Dispose()
        {
            // The open windows are copied before closing them, since each close changes that
            // collection. The client socket is then shut.
            foreach (var w in UIManager.Instance.OpenWindows.ToList()) w.CloseWindow();
            NetManager.Instance.CloseClient();
        }

        static void FeedSavedDefence(params uint[] unitIds)
        {
            // The saved team is serialised into the Datas bytes of a PvP push, with commander 7
            // and the given units. The whole push is then turned into bytes.
            var bytes = new G_Clt_ActorPvp { Datas = new Clt_G_SetDefenceTeamForPvp { Commander = 7, UnitIds = { unitIds } }.ToByteString() }.ToByteArray();
            var wrapper = NetManager.Instance.GetMessage(MSGID.GCltActorPvp);
            // The bytes go through the handler registered for the message id, with Import then
            // Execute, the same way a received frame is handled.
            wrapper.Import(bytes, 0, bytes.Length);
            wrapper.Execute(null);
        }

        [Fact]
        public void TeamSelectShowsTheSavedDefenceTeamAndStartsItsPreparation()
        {
            FeedSavedDefence(101, 102);

            // The open is not awaited. The 20 frames of 0.05 s give 1 s of engine time for it to
            // finish.
            UI_TeamSelectController.Open().Forget();
            for (int i = 0; i < 20; i++) EngineLoop.Frame(0.05f);
            var window = (UI_TeamSelectController)UIManager.Instance.GetLoadedWindowByPath(UINameConst.UI_TeamSelect);
            var preview = TeamEditManager.Instance.TeamPreviewNode;
            // The preview root holds one model per saved unit, named after its id, in the saved
            // order.
            Assert.Equal(new[] { "Character_101", "Character_102" },
                Enumerable.Range(0, preview.Root.transform.childCount).Select(i => preview.Root.transform.GetChild(i).name));
            // The window's raw image shows the very render texture the preview draws into.
            Assert.Same(preview.RTexture, window.RawImage_Scene.texture);

            window.Button_Start.onClick.Invoke();
            // Start sets the defence-entering flag at once, and the preparation window shows after
            // a few frames.
            Assert.True(UI_PVPMainController.IsEnteringDefense);
            for (int i = 0; i < 5; i++) EngineLoop.Frame(0.05f);
            Assert.True(UIManager.Instance.GetLoadedWindowByPath(UINameConst.UI_PVPDefendPrepare)?.IsShow());
            // Leaves the defence preparation, so the next test does not start inside it.
            PVPManager.Instance.ExitDefendPrepare();
        }
    

        [Fact]
        public void DefendSettingShownAgainFromThePvpWindowListsEachTeamUnitOnce()
        {
            // Vehicle 2 is owned and is also the saved defence team.
            Actor.Instance.Character.Apply(new G_Clt_ActorCharacter { IsAll = true, Vehicles = { new MSG_VehicleInfo { Id = 2 } } });
            FeedSavedDefence(2);
            var listed = new int[2];
            for (int round = 0; round < 2; round++)
            {
                var pvp = UIManager.Instance.CreateAndOpenWindow(UINameConst.UI_PVPMainNew).GetAwaiter().GetResult();
                TestKit.Tap(pvp, "Image_PersonInfo/Button_Defend");
                for (int i = 0; i < 20; i++) EngineLoop.Frame(0.05f);
                var rows = UIManager.Instance.GetLoadedWindowByPath(UINameConst.UI_DefendSetting).FindObj("Image_BG/Image_DownBG/ScrollCharacter/Viewport/Content").transform;
                // Only active rows count, so inactive templates are left out.
                listed[round] = Enumerable.Range(0, rows.childCount).Count(i => rows.GetChild(i).gameObject.activeSelf);
                TestKit.Tap(pvp, "Button_Back/Button_Home");
            }
            // The second showing lists as many rows as the first, with no unit added twice.
            Assert.Equal(listed[0], listed[1]);
            PVPManager.Instance.ExitDefendPrepare();
        }

        [Fact]
        public void DefendSettingAutoFillsACellAndSavesTheLayout()
        {
            Actor.Instance.Character.Apply(new G_Clt_ActorCharacter { IsAll = true, Vehicles = { new MSG_VehicleInfo { Id = 2 } } });
            FeedSavedDefence(2);
            UIManager.Instance.CreateAndOpenWindow(UINameConst.UI_DefendSetting).Forget();
            for (int i = 0; i < 20; i++) EngineLoop.Frame(0.05f);
            var window = (UI_DefendSettingController)UIManager.Instance.GetLoadedWindowByPath(UINameConst.UI_DefendSetting);

            window.Button_Auto.onClick.Invoke();
            var placed = PrepareTeamManager.Instance.PvpUnitInfos.Single();
            // The auto button puts vehicle 2, the only owned unit, in cell 0. Models are keyed by
            // that cell.
            Assert.Equal((2u, 0, UnitType.Vehicle), (placed.unitID, placed.cellIndex, placed.type));
            Assert.True(PrepareTeamManager.Instance.Models.ContainsKey(0));

            // The placed unit's head dragged up, then the finger let go over the UI: the window and the camera's panning come back.
            var head = window.FindObj("Image_BG/Image_DownBG/ScrollCharacter/Viewport/Content").transform.GetChild(1).Find("UIHeadItemNode");
            // A drag with an upward delta of 1 lifts the unit's head and stops the camera's finger
            // panning.
            head.GetComponent<ButtonUpDrag>().OnDrag(new UnityEngine.EventSystems.PointerEventData { delta = new Vector2(0, 1) });
            Assert.False(CameraController.FingerMoveEnable);
            Input.LiftFinger();
            for (int i = 0; i < 2; i++) EngineLoop.Frame(0.05f);
            // After the finger is lifted and two frames pass, panning comes back and the window is
            // still shown.
            Assert.True(CameraController.FingerMoveEnable);
            Assert.True(window.gameObject.activeSelf);

            window.GetComponent<UnityEngine.UI.Button>("Image_BG/Image_DownBG/Image_SaveBG/Image_Save/Button").onClick.Invoke();
            var sent = ((MSG_Clt_G_SetDefenceTeamForPvp)NetManager.Instance.GetMessage(MSGID.CltGSetDefenceTeamForPvp)).mPB;
            // The save sends back commander 7 from the saved team, with vehicle 2 packed at cell
            // 0.
            Assert.Equal(7u, sent.Commander);
            Assert.Equal(new[] { (2u, 0) }, PVPUnitInfo.Unpack(sent.TeamData).Select(u => (u.unitID, u.cellIndex)));
            PVPManager.Instance.ExitDefendPrepare();
        }
    }
}
