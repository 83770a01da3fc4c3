using Cysharp.Threading.Tasks;
using TMPro;
using UnityEngine.UI;

/// <summary>The UI_RealNameIdentify window: the fields its binder fills.</summary>
public class UI_RealNameIdentifyController : UIWindow
{
    public Image Image_Bg;
    public TMP_Text Text_Title;
    public TMP_Text Text_Info;
    public TMP_InputField InputField_Name;
    public TMP_InputField InputField_ID;
    public Button Button_Confirm;

    public static UniTask<UIWindow> Open() => UIManager.Instance.CreateAndOpenWindow(UINameConst.UI_RealNameIdentify);

    protected override void OnInit()
    {
        UI_RealNameIdentifyBinder.GetComponents(this);
        BindButton(Button_Confirm, _OnClickConfirm);
    }

    /// <summary>Sends the name and identity number for the adult check (Clt_G_AdultAuth) and closes.</summary>
    void _OnClickConfirm()
    {
        var auth = (Gameplay.Net.MSG_Clt_G_AdultAuth)Gameplay.Net.NetManager.Instance.GetMessage(FENRATIA.MSGID.CltGAdultAuth);
        auth.mPB.Name = InputField_Name.text;
        auth.mPB.Id = InputField_ID.text;
        Gameplay.Net.NetManager.Instance.SendMessage(auth);
        CloseWindow();
    }
}
