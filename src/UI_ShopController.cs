using TMPro;
using UnityEngine.UI;

/// <summary>The shop window, opened on a shop id: asks the server for that shop's goods; back and home close it.</summary>
public class UI_ShopController : UIWindow
{
    public Button Button_back;
    public TMP_Text Text_Back;
    public Button Button_Home;
    public PhxhSDK.RecycleView ScrollView_TopToggle;
    public Button Button_Normal;
    public Image Image_NormalIcon;
    public TMP_Text Text_NormalTitle;
    public Image Image_ActiveBg;
    public Image Image_ActiveIcon;
    public TMP_Text Text_ActiveTitle;
    public Button Button_PremiumShop;

    protected override void OnInit()
    {
        UI_ShopBinder.GetComponents(this);
        BindButton(Button_back, () => CloseWindow());
        BindButton(Button_Home, () => CloseWindow());
    }

    protected override void OnShow(object data = null)
    {
        if (data is int shopId) ShopManager.Instance.RequestShop(shopId);
    }
}
