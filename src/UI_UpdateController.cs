using TMPro;
using UnityEngine.UI;

/// <summary>The UI_Update window: the fields its binder fills.</summary>
public class UI_UpdateController : UIWindow
{
    public Image Image_NoticeBG;
    public TMP_Text Text_Update;
    public Button Button_Yes;
    public TMP_Text Text_Yes;

    protected override void OnInit()
    {
        UI_UpdateBinder.GetComponents(this);
        // The forced update leaves the config's download addresses unread: Yes quits for the new version.
        BindButton(Button_Yes, UnityEngine.Application.Quit);
    }
}
