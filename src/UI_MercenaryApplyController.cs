/*
 * Declares view fields for two forms in one window, which the binder assigns in OnInit. One form
 * has a coin image, a price input and cancel and confirm buttons. The other has a coin image, a
 * price input, count and level inputs, and cancel and post buttons.
 */
using TMPro;
using UnityEngine.UI;

/// <summary>The UI_MercenaryApply window: the fields its binder fills.</summary>
public class UI_MercenaryApplyController : UIWindow
{
    public Image Image_TopBar;
    public Image Image_Bg;
    public Button Button_Close;
    public TMP_Text Text_MercenaryLogin;
    public TMP_Text Text_DescriptionMercenary;
    public Image Image_Coin;
    public TMP_InputField InputField_Price;
    public Button Button_Cancel;
    public Button Button_Confirm;
    public TMP_Text Text_RewardPost;
    public TMP_Text Text_DescriptionLegion;
    public Image Image_CoinPost;
    public TMP_InputField InputField_PricePost;
    public TMP_Text Text_CoinNum;
    public TMP_InputField InputField_Count;
    public TMP_InputField InputField_Level;
    public TMP_Text Text_Desc;
    public Button Button_CancelPost;
    public Button Button_Post;
    public Image Image_TopBlackBar;
    public Image Image_BottomBlackBar;

    protected override void OnInit()
    {
        // Only the binder call runs here; the price, count and level inputs are not read or parsed
        // by this class.
        UI_MercenaryApplyBinder.GetComponents(this);
    }
}
