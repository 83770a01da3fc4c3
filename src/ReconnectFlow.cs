using System;
using Framework.EventManager;
using Gameplay.Net;
using PhxhSDK;

/// <summary>Leaves the session: drops the connection, logs out, loses the legion, leaves the main scene with its windows, and shows the start screen again.</summary>
public static class ReconnectFlow
{
    public static void BackToStart()
    {
        NetManager.Instance.CloseClient();
        LoginController.Instance.OnLogout();
        Gameplay.Legion.LegionManager.Instance.LoseLegion();
        GameStateManager.Instance.ChangeState(null);
        CommonUtils.HomeToMain();
        UIManager.Instance.CreateAndOpenWindow(UINameConst.UI_StartGameInterface).Forget();
    }
}

/// <summary>The notices that end a session: a lost connection (NetClient.Disconnect) shows its reason.</summary>
public sealed class ReconnectUIManager : Singlenton<ReconnectUIManager>, IInitable
{
    public void Init() => EventManager<EventName>.Instance.Register<NORSANIX.DisconnectReason>(EventName.NetDisconnect, OnDisconnect);

    public void Release() => EventManager<EventName>.Instance.Unregister<NORSANIX.DisconnectReason>(EventName.NetDisconnect, OnDisconnect);

    void OnDisconnect(NORSANIX.DisconnectReason reason) => ShowLogoutNotice(reason.ToString());

    /// <summary>Tells the player the session is over; confirming goes back to the start.</summary>
    public void ShowLogoutNotice(string reason) =>
        UITipsManager.ShowConfirmOne(CommonUtils.GetLocalizeText("ui_tip"), reason, ReconnectFlow.BackToStart);
}
