/*
 * Declares the team mark picker's view fields (confirm and cant-confirm button and text pairs,
 * mark name, condition and consume texts, and two images), which the binder assigns in OnInit.
 */
using TMPro;
using UnityEngine.UI;

/// <summary>The UI_TeamMarkChoose window: the fields its binder fills.</summary>
public class UI_TeamMarkChooseController : UIWindow
{
    public Button Button_Close;
    public Image Image_CurrTeamMark;
    public Button Button_Confirm;
    public TMP_Text Text_Confirm;
    public TMP_Text Text_CantConfirm;
    public Button Button_CantConfirm;
    public TMP_Text Text_TeamMarkName;
    public TMP_Text Text_ActivationCondition;
    public TMP_Text Text_Consume;
    public Image Image_Icon;

    protected override void OnInit()
    {
        UI_TeamMarkChooseBinder.GetComponents(this);
    }
}
