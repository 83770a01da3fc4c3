// The binder-only screens: opened by name, their binders fill the fields from the views; the
// recycle list fills its content from the item template.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Shares the engine collection, so it never runs alongside the other tests that open windows.
    /// </summary>
    [Collection("Engine")]
    public class ScreensTests
    {
        [Fact]
        public void BinderOnlyWindowsOpenByNameWithTheirFieldsBound()
        {
            // The window opens asynchronously, and the test blocks on it with
            // GetAwaiter().GetResult().
            var team = (UI_TeamInfoController)UIManager.Instance.CreateAndOpenWindow(UINameConst.UITeamInfo).GetAwaiter().GetResult();

            // Same instance, not just an equal one: the binder stored the very Button found at
            // that path.
            Assert.Same(team.GetComponent<Button>("Button_Back/Pivot/Button_back"), team.Button_Back);
            Assert.Equal("ScrollView_Bounds", team.ScrollView_Bounds.name);
            Assert.NotNull(team.Slider_LeaderPowerBg_Over);
            // The team window must be the only open window, so no earlier test may leave one open.
            Assert.Equal(new UIWindow[] { team }, UIManager.Instance.OpenWindows.ToArray());
            team.CloseWindow();
        }

        [Fact]
        public void RecycleViewShowsOneItemPerIndexFromItsTemplate()
        {
            var window = (UI_UsingItemController)UI_UsingItemController.Open(7, null, isShowDetail: true).GetAwaiter().GetResult();
            var list = window.ScrollView_Source;
            var filled = new List<(GameObject, int)>();
            // The callback receives each filled item's GameObject and its index, and the test
            // records both.
            list.Init((item, index) => filled.Add((item, index)));

            list.ShowList(3);
            var content = list.ScrollRect.content;
            // ShowList(3) calls back once for each index, 0, 1 and 2 in order.
            Assert.Equal(new[] { 0, 1, 2 }, filled.Select(f => f.Item2));
            Assert.All(filled, f => Assert.Same(content, f.Item1.transform.parent));
            Assert.NotNull(filled[2].Item1.transform.Find("Button_Go").GetComponent<Button>());
            // Three distinct active objects show that no item was filled twice in one pass.
            Assert.Equal(3, filled.Select(f => f.Item1).Distinct().Count(g => g.activeSelf));
            // The window's own Button_Go stays inactive, while each filled item carries its own.
            Assert.False(window.Button_Go.gameObject.activeInHierarchy);

            filled.Clear();
            list.ShowList(1);
            Assert.Single(filled);
            // Shrinking to one item calls back once and leaves a single active child under
            // content.
            Assert.Equal(1, Enumerable.Range(0, content.childCount).Count(i => content.GetChild(i).gameObject.activeSelf));
            window.CloseWindow();
        }
    }
}
