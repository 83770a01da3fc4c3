// The client's shared framework: the event bus, windows, tables and localised text.
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

using static Game.Tests.TestKit;

namespace Game.Tests
{
    [Collection("Engine")]
    public class FrameworkTests
    {

        [Fact]
        public void EventReachesListenersOfEverySpellingUntilUnregistered()
        {
            var got = new List<object>();
            System.Action<string> onOpen = s => got.Add(s);
            System.Action<int> onTeam = i => got.Add(i);
            // The two listeners are registered through different spellings of the event bus.
            PhxhSDK.Singlenton<PhxhSDK.EventManager<EventManager.EventName>>.Instance.Register(EventManager.EventName.UIWindowOpen, onOpen);
            EventManager.Instance.Register(Framework.EventManager.EventName.TeamModified, onTeam);

            EventManager.Instance.Send(EventManager.EventName.UIWindowOpen, "Shop");
            // The value is sent as uint 3u, yet it reaches the Action<int> listener, which adds an
            // int 3 to got.
            RenterelSDK.Singlenton<PhxhSDK.EventManager<Framework.EventManager.EventName>>.Instance.Send(Framework.EventManager.EventName.TeamModified, 3u);
            EventManager.Instance.Unregister(EventManager.EventName.UIWindowOpen, onOpen);
            // "Mail" is sent after unregistering, so it must not appear in got.
            EventManager.Instance.Send(EventManager.EventName.UIWindowOpen, "Mail");
            EventManager.Instance.Unregister(Framework.EventManager.EventName.TeamModified, onTeam);

            Assert.Equal(new object[] { "Shop", 3 }, got);
        }

        [Fact]
        public void WindowsOpenStackGoBackAndCloseByName()
        {
            var ui = UIManager.Instance;
            // Windows left open by other tests are closed first, so OpenWindows can be compared
            // exactly.
            foreach (var open in ui.OpenWindows.ToList()) open.CloseWindow();
            // GetAwaiter().GetResult() waits for the UniTask to finish before the test goes on.
            var code = ui.CreateAndOpenWindow(UINameConst.UIGiftCode).GetAwaiter().GetResult();

            bool ok = false;
            UITipsManager.ShowConfirmTwo("Quit", "Sure?", "Yes", "No", () => ok = true);
            var confirm = ui.GetLoadedWindowByPath(UINameConst.UINoticeTwo);
            // OpenWindows lists windows in the order they were opened, with the confirm dialog
            // after the gift-code window.
            Assert.Equal(new[] { code, confirm }, ui.OpenWindows.ToArray());

            // Tapping Confirm runs the callback and also closes the dialog.
            Tap(confirm, "Image_BG/Button_Confirm");
            Assert.True(ok);
            Assert.Null(ui.GetLoadedWindowByPath(UINameConst.UINoticeTwo));

            UITipsManager.ShowConfirmOne("Note", "Read", null);
            // Back closes the window that was opened last, here the one-button notice.
            ui.Back().GetAwaiter().GetResult();
            Assert.Null(ui.GetLoadedWindowByPath(UINameConst.UINoticeOne));

            // The gift-code window's own ReturnBtn closes it, after which no windows remain.
            Tap(code, "ReturnBtn");
            Assert.False(ui.CheckWindowCreated(UINameConst.UIGiftCode));
            Assert.Empty(ui.OpenWindows);
        }

        [Fact]
        public void FloatingTipHidesAfterItsTime()
        {
            UITipsManager.ShowTips("Saved", EShowTipType.Correct);
            var tip = UIManager.Instance.GetLoadedWindowByPath(UINameConst.UIAirView);
            Assert.Equal("Saved", tip.GetComponent<TMPro.TMP_Text>("Bg/Text_Content").text);
            UITipsManager.Instance.Update(1.0f);
            // After 1.0 s the tip is still shown; after a further 0.6 s, 1.6 s in all, it is
            // hidden.
            Assert.True(tip.IsShow());
            UITipsManager.Instance.Update(0.6f);
            Assert.False(tip.IsShow());
        }

        [Fact]
        public void TableRowsAndLocalisedTextComeFromTheConfigFiles()
        {
            Assert.Equal("OK", TableManager.Instance.Tables.Localize.Get("Common_OK").Text);
            Assert.Equal("OK", CommonUtils.GetLocalizeText("Common_OK"));
            // A key with no table row comes back from GetLocalizeText unchanged.
            Assert.Equal("No_Such_Key", "No_Such_Key".GetLocalizeText());
        }
    }
}
