using TMPro;
using UnityEngine.UI;

/// <summary>The UI_MissionWin window: the fields its binder fills.</summary>
public class UI_MissionWinController : UIWindow
{
    public Image Image_Bg;
    public RawImage RawImage_Scene;
    public Image Image_WinBG;
    public TMP_Text Text_Win;
    public Button Button_Close;

    protected override void OnInit()
    {
        UI_MissionWinBinder.GetComponents(this);
    }
}
