using System;
using Cysharp.Threading.Tasks;
using Gameplay.Net;
using NORSANIX;

/// <summary>
/// Naming the player (in the first-time flow or from the profile): the name is written in the
/// name window, which has the server check it; a name it accepts is then set as the nickname.
/// </summary>
public class UI_WriteNameController
{
    public class WriteNameData
    {
        /// <summary>Called with the accepted name.</summary>
        public Action<string> callback;
        public SetNickNameType type;
    }

    public static UniTask<UIWindow> Open(WriteNameData data) => UI_EditTeamNameController.Open(name =>
    {
        NetHelper.SetNickname(name, data.type);
        data.callback?.Invoke(name);
    });
}

/// <summary>The head icon picker the profile opens.</summary>
public class UI_HeadIconChooseController : UIWindow
{
    public static UniTask<UIWindow> Open() => UIManager.Instance.CreateAndOpenWindow(UINameConst.UI_HeadIconChoose);
    protected override void OnInit() => BindButton("Button_Close", () => CloseWindow());
}

/// <summary>The hero picker (first-time flow and profile); the window gets onChosen as its data.</summary>
public class UI_ChoosePersonController : UIWindow
{
    public static UniTask<UIWindow> Open(Func<UniTask> onChosen = null) => UIManager.Instance.CreateAndOpenWindow(UINameConst.UI_ChoosePerson, onChosen);
    protected override void OnInit() => BindButton("Button_Close", () => CloseWindow());
}
