/*
 * Holds the UI_ExChangeShopRefresh window's widgets, including its no-tip toggle, as public fields
 * that UI_ExChangeShopRefreshBinder fills in OnInit.
 */
using TMPro;
using UnityEngine.UI;

/// <summary>The UI_ExChangeShopRefresh window: the fields its binder fills.</summary>
public class UI_ExChangeShopRefreshController : UIWindow
{
    public TMP_Text Text_Desc;
    public TMP_Text Text_Desc1;
    public Toggle Toggle_NoTip;
    public Button Button_Cancel;
    public Button Button_Refresh;
    public Image Image_TopBlackBar;
    public Image Image_BottomBlackBar;

    protected override void OnInit()
    {
        GameLogic.UI_ExChangeShopRefreshBinder.GetComponents(this);
    }
}
