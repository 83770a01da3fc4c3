/*
 * Holds the introduction window's view references: an input field, a tip text, and close and
 * confirm buttons. The binder fills them in OnInit, and Open creates and opens the window by its
 * name constant.
 */
using Cysharp.Threading.Tasks;
using TMPro;
using UnityEngine.UI;

/// <summary>The UI_EditIntroduction window: the fields its binder fills.</summary>
public class UI_EditIntroductionController : UIWindow
{
    public Image Image_Bg;
    public Button Button_Close;
    public TMP_Text Text_Title;
    public TMP_InputField InputField_Introduction;
    public TMP_Text Text_Tip;
    public Button Button_Confirm;

    public static UniTask<UIWindow> Open() => UIManager.Instance.CreateAndOpenWindow(UINameConst.UI_EditIntroduction);

    protected override void OnInit()
    {
        UI_EditIntroductionBinder.GetComponents(this);
    }
}
