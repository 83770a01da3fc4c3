using System;
using Gameplay.Net;
using PhxhSDK;

/// <summary>Leaves the session: drops the connection, logs out, and shows the start screen again.</summary>
public static class ReconnectFlow
{
    public static void BackToStart()
    {
        NetManager.Instance.CloseClient();
        LoginController.Instance.OnLogout();
        UIManager.Instance.CreateAndOpenWindow(UINameConst.UI_StartGameInterface).Forget();
    }
}

/// <summary>The notices that end a session.</summary>
public sealed class ReconnectUIManager : Singlenton<ReconnectUIManager>
{
    /// <summary>Tells the player the session is over; confirming goes back to the start.</summary>
    public void ShowLogoutNotice(string reason) =>
        UITipsManager.ShowConfirmOne(CommonUtils.GetLocalizeText("ui_tip"), reason, (Action)ReconnectFlow.BackToStart);
}
