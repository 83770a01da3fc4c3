using TMPro;
using UnityEngine.UI;

/// <summary>The UI_ConfirmClaimMedal window: the fields its binder fills.</summary>
public class UI_ConfirmClaimMedalController : UIWindow
{
    public TMP_Text Text_MedalName;
    public Image Image_Medal;

    protected override void OnInit()
    {
        UI_ConfirmClaimMedalBinder.GetComponents(this);
    }
}
