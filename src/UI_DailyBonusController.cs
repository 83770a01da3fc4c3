using Cysharp.Threading.Tasks;
using TMPro;
using UnityEngine.UI;

/// <summary>The UI_DailyBonus window: the fields its binder fills.</summary>
public class UI_DailyBonusController : UIWindow
{
    public Image Image_Title;
    public TMP_Text Text_DailyBonus;
    public Image Image_S;
    public PhxhSDK.PhxhScrollView ScrollView_Reward;
    public Image Image_Poster;
    public Image Image_TalkBG;
    public TMP_Text Text_Talk;

    public static UniTask<UIWindow> Open() => UIManager.Instance.CreateAndOpenWindow(UINameConst.UI_DailyBonus);

    protected override void OnInit()
    {
        UI_DailyBonusBinder.GetComponents(this);
    }
}
