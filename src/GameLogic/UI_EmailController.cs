/*
 * Holds the UI_Email window's widgets as public fields. OnInit hands the window to
 * UI_EmailBinder.GetComponents to fill them, and the class binds no handlers of its own.
 */
using TMPro;
using UnityEngine.UI;

/// <summary>The UI_Email window: the fields its binder fills.</summary>
public class UI_EmailController : UIWindow
{
    public Image Image_EmailBG;
    public Button Button_Close;
    public TMP_Text Text_Title;
    public TMP_Text Text_NoEmail;
    public Image Image_EmailLogoS;
    public TMP_Text Text_NotRead;
    public Button Button_GetAll;
    public TMP_Text Text_GetAll;
    public Button Button_DeleteAll;
    public TMP_Text Text_DeleteAll;
    public TMP_Text Text_EmailMax;
    public TMP_Text Text_EmailMainTitle;
    public TMP_Text Text_SendName;
    public TMP_Text Text_Time;
    public Image Image_MusicLogo;
    public Image Image_SeperateLine;
    public Button Button_Get;
    public TMP_Text Text_Get;

    protected override void OnInit()
    {
        // This runs after AutoBindField, so the fields are still null in OnBeforeInit and can be
        // used only once OnInit has returned.
        GameLogic.UI_EmailBinder.GetComponents(this);
    }
}
