using TMPro;
using UnityEngine.UI;

/// <summary>The gift code panel: the code typed is sent on Confirm; Cancel and Close close it.</summary>
public class UI_CdkChangePanelController : UIWindow
{
    public Image Image_BG;
    public TMP_Text Text_Title;
    public TMP_InputField InputField_CDK;
    public Button Button_Cancel;
    public Button Button_Confirm;
    public Button Button_Close;

    protected override void OnInit()
    {
        UI_CdkChangePanelBinder.GetComponents(this);
        BindButton(Button_Confirm, () => Gameplay.Net.NetHelper.GiftCode(InputField_CDK.text));
        BindButton(Button_Cancel, () => CloseWindow());
        BindButton(Button_Close, () => CloseWindow());
    }
}
