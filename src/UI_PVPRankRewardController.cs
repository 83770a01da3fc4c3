using TMPro;
using UnityEngine.UI;

/// <summary>The UI_PVPRankReward window: the fields its binder fills.</summary>
public class UI_PVPRankRewardController : UIWindow
{
    public TMP_Text TextTip;
    public Button Button_Close;

    protected override void OnInit()
    {
        UI_PVPRankRewardBinder.GetComponents(this);
    }
}
