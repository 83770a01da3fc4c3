/*
 * Holds the back-return window's close, return and close-game buttons and their texts.
 * UI_BackReturnBinder assigns them all in OnInit, and no handlers are attached here.
 */
using TMPro;
using UnityEngine.UI;

/// <summary>The UI_BackReturn window: the fields its binder fills.</summary>
public class UI_BackReturnController : UIWindow
{
    public Image Image_BG;
    public Button Button_Close;
    public Button Button_Return;
    public TMP_Text Text_Return;
    public Button Button_CloseGame;
    public TMP_Text Text_CloseGame;
    public TMP_Text Text_ComfirmReturn;

    protected override void OnInit()
    {
        UI_BackReturnBinder.GetComponents(this);
    }
}
