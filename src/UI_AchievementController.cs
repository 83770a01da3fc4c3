using TMPro;
using UnityEngine.UI;

/// <summary>The UI_Achievement window: the fields its binder fills.</summary>
public class UI_AchievementController : UIWindow
{
    public Image Image_BG;
    public TMP_Text Text_Title;
    public TMP_Text Text_Content;

    protected override void OnInit()
    {
        UI_AchievementBinder.GetComponents(this);
    }
}
