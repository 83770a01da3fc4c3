/*
 * Declares the medal info window's view fields (back, home and wear buttons, an icon, several
 * texts and images), which the binder assigns in OnInit.
 */
using TMPro;
using UnityEngine.UI;

/// <summary>The UI_MedalInfoPanel window: the fields its binder fills.</summary>
public class UI_MedalInfoPanelController : UIWindow
{
    public Button Button_back;
    public TMP_Text Text_Back;
    public Button Button_Home;
    public Image Image_MedalIcon;
    public TMP_Text Text_Desc1;
    public TMP_Text Text_Desc2;
    public TMP_Text Text_MedalName;
    public TMP_Text Text_CollectionWay;
    public TMP_Text Text_TimeDesc;
    public Button Button_Wear;
    public Image Image_DontHave;

    protected override void OnInit()
    {
        // No button handlers are bound in this class.
        UI_MedalInfoPanelBinder.GetComponents(this);
    }
}
