using TMPro;
using UnityEngine.UI;

/// <summary>The UI_LongTip window: the fields its binder fills.</summary>
public class UI_LongTipController : UIWindow
{
    public Image Image_Bg;
    public TMP_Text Text_Info;

    protected override void OnInit()
    {
        UI_LongTipBinder.GetComponents(this);
    }
}
