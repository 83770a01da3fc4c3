/*
 * Shows one of three banners: start, success or failure. Open passes the chosen OpenType as show
 * data, and OnShow turns on only the matching banner, using images the binder sets in OnInit.
 */
using Cysharp.Threading.Tasks;
using TMPro;
using UnityEngine.UI;

/// <summary>The UI_LevelTransition window: the fields its binder fills.</summary>
public class UI_LevelTransitionController : UIWindow
{
    public Image Image_Success;
    public Image Image_TextSuccess;
    public TMP_Text Text_Success;
    public Image Image_Failed;
    public Image Image_TextFailed;
    public TMP_Text Text_Failed;
    public Image Image_Start;
    public Image Image_TextStart;
    public TMP_Text Text_Start;

    public enum OpenType { Start, Success, Failed }

    public static UniTask<UIWindow> Open(OpenType type) => UIManager.Instance.CreateAndOpenWindow(UINameConst.UI_LevelTransition, type);

    /// <summary>Shows the banner of the kind opened with and hides the other two.</summary>
    protected override void OnShow(object data = null)
    {
        // Data that is not an OpenType, null included, falls back to Start. For example,
        // Open(OpenType.Failed) leaves only Image_Failed active.
        var type = data is OpenType t ? t : OpenType.Start;
        Image_Start.gameObject.SetActive(type == OpenType.Start);
        Image_Success.gameObject.SetActive(type == OpenType.Success);
        Image_Failed.gameObject.SetActive(type == OpenType.Failed);
    }

    protected override void OnInit()
    {
        UI_LevelTransitionBinder.GetComponents(this);
    }
}
