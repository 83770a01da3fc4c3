using TMPro;
using UnityEngine.UI;

/// <summary>The UI_GiftShopPurchase window: the fields its binder fills.</summary>
public class UI_GiftShopPurchaseController : UIWindow
{
    public Image Image_ItemNameBg;
    public TMP_Text Text_ItemName1;
    public Image ImageItemBg;
    public Image Image_ItemIcon;
    public Image ImageTimeBg;
    public TMP_Text Text_Time;
    public TMP_Text Text_ItemName;
    public PhxhSDK.RecycleView ScrollView_ItemList;
    public Button Button_Purchase;
    public TMP_Text Text_Buy;
    public TMP_Text Text_PriceDesc;
    public TMP_Text Text_Price;
    public Image Image_Price;
    public Image Image_TopBlackBar;
    public Image Image_BottomBlackBar;
    public Image TopImg;
    public TMP_Text Text_ChooseItem;

    protected override void OnInit()
    {
        GameLogic.UI_GiftShopPurchaseBinder.GetComponents(this);
    }
}
