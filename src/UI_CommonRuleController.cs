/*
 * A rule popup. Open wraps a title and text in InputData and opens the window, and OnBeforeShow
 * fills the two labels. OnAfterShow reruns the layout over two frames, then enables vertical
 * scrolling only when the content is taller than the viewport. The close button just closes the
 * window.
 */
using cfg.extension;
using cfg.Hall;
using cfg;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Framework;
using Gameplay.Common;
using Gameplay;
using Gameplay.Net;
using Google.Protobuf;
using Obfuz;
using RenterelSDK;
using System;
using UnityEngine.UI;
using GameSave;
using Gameplay.UI_Utility;
using UnityEngine;
using Workflow;
using static Gameplay.TestColocated;

public partial class UI_CommonRuleController : UIWindow
{
    public static async UniTask<UIWindow> Open( string title ,string content)
    {
        InputData inputData = new InputData { title = title , content = content };
        UIWindow win = await UIManager.Instance.CreateAndOpenWindow(UINameConst.UI_CommonRule, inputData);
        return win;
    }

    protected override void OnInit()
    {
        AutoBindField();
        BindButton(Button_Close, OnCloseButtonClick);
    }

    protected override bool OnBeforeShow(object data)
    {


        if (data is InputData inputData)
        {
            Text_title.text = inputData.title;
            Text_Rule.text = inputData.content;
        }

        return base.OnBeforeShow(data);
    }
    protected override async void OnAfterShow(object data)
    {
        // The text size is recomputed first, the content's vertical layout one frame later, and
        // the heights are compared after another frame, so the comparison sees both results.
        Text_Rule.GetComponent<ContentSizeFitter>().SetLayoutVertical();
        await UniTask.Yield(); //需要等待一帧，让其居中布局先刷新一次.
        ScrollView.content.GetComponent<VerticalLayoutGroup>().SetLayoutVertical();
        await UniTask.Yield();
        DebugUtil.LogG($"ScrollView.viewport.rect.height: {ScrollView.viewport.rect.height}, ScrollView.content.rect.height: {ScrollView.content.rect.height}", "OnAfterShow");
        // Example: a viewport 400 high with content 650 high scrolls; content 300 high stays
        // fixed.
        ScrollView.vertical = ScrollView.viewport.rect.height < ScrollView.content.rect.height;
    }

    void OnCloseButtonClick()
    {
        CloseWindow();
    }

    class InputData
    {
        public string title;
        public string content;
    }
}
