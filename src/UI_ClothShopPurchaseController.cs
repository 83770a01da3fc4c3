/*
 * Holds the cloth shop purchase window's widgets, assigned by UI_ClothShopPurchaseBinder in
 * OnInit. They are model and poster buttons with light bars, name and introduction texts, and a
 * skin image with a time readout. Two price buttons follow, one RMB and one coin, then purchase
 * and already-have buttons and black bars.
 */
using TMPro;
using UnityEngine.UI;

/// <summary>The UI_ClothShopPurchase window: the fields its binder fills.</summary>
public class UI_ClothShopPurchaseController : UIWindow
{
    public Image Image_Poster;
    public Image Image_ChooseBg;
    public Button Button_Model;
    public TMP_Text Text_Model;
    public Image Image_LightBar01;
    public Button Button_Poster;
    public TMP_Text Text_Poster;
    public Image Image_LightBar;
    public Button Button_back;
    public TMP_Text Text_Back;
    public Button Button_Home;
    public TMP_Text Text_Title;
    public TMP_Text Text_Name;
    public TMP_Text Text_Introduce;
    public Button Button_Img;
    public Image Image_Skin;
    public Image Image_TimeIcon;
    public TMP_Text Text_Time;
    public TMP_Text Text_SkinTitle;
    public TMP_Text Text_SkinName;
    /// <summary>
    /// The RMB and coin buttons each have their own background and price text, so each price is
    /// shown separately.
    /// </summary>
    public Button Button_RMB;
    public Image Image_RMBBg;
    public TMP_Text Text_RMBPrice;
    public Button Button_Coin;
    public Image Image_CoinBg;
    public Image Image_Coin;
    public TMP_Text Text_CoinPrice;
    public Button Button_Purchase;
    public Button Button_AlreadyHave;
    public Image Image_TopBlackBar;
    public Image Image_BottomBlackBar;

    protected override void OnInit()
    {
        UI_ClothShopPurchaseBinder.GetComponents(this);
    }
}
