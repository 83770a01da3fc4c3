using Cysharp.Threading.Tasks;
using TMPro;
using UnityEngine.UI;

/// <summary>The charge shop's purchase window, reopened when a WeChat payment is cancelled or fails.</summary>
public class UI_ChargeShopPurchaseController : UIWindow
{
    public TMP_Text Text_Title;
    public Button Button_Close;

    public static UniTask<UIWindow> Open() => UIManager.Instance.CreateAndOpenWindow(UINameConst.UI_ChargeShopPurchase);

    protected override void OnInit()
    {
        Text_Title = GetComponent<TMP_Text>("Image_Bg/Text_Title");
        Button_Close = GetComponent<Button>("Image_Bg/Button_Close");
        BindButton(Button_Close, () => CloseWindow());
    }
}
