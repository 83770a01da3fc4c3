using TMPro;
using UnityEngine.UI;

/// <summary>The UI_ExChangeShopPurchase window: the fields its binder fills.</summary>
public class UI_ExChangeShopPurchaseController : UIWindow
{
    public Image Image_ItemIcon;
    public TMP_Text Text_ItemPrice;
    public TMP_Text Text_TopDesc;
    public TMP_Text Text_ItemDesc;
    public Image Image_BtnBar;
    public TMP_Text Text_BuyCount;
    public TMP_Text Text_Num;
    public TMP_InputField Text_NumInputField;
    public Button Button_Min;
    public Button Button_Minus;
    public Button Button_Max;
    public Button Button_Plus;
    public TMP_Text Text_HoldingNum;
    public Button Button_Purchase;
    public TMP_Text Text_Buy;
    public TMP_Text Text_PriceDesc;
    public TMP_Text Text_Price;
    public Image Image_Price;
    public Image Image_TopBlackBar;
    public Image Image_BottomBlackBar;

    protected override void OnInit()
    {
        GameLogic.UI_ExChangeShopPurchaseBinder.GetComponents(this);
    }
}
