/*
 * Open passes a ShowType as the window data. The Enter and Exit methods tween a mask's alpha to 1
 * or 0 over costTime seconds using DOTween. Each returns a task that ends when the tween's
 * OnComplete fires, so a caller can await a full cover or uncover.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>The UI_Transition window: the fields its binder fills.</summary>
public class UI_TransitionController : UIWindow
{
    public Image Image_Content;
    public TMP_Text Text_Title;
    public TMP_Text Text_Yes;
    public Image Image_Mask;
    public Image Image_MaskWhite;

    public enum ShowType { BlackOnly, WhiteOnly }

    public static UniTask<UIWindow> Open(ShowType type) => UIManager.Instance.CreateAndOpenWindow(UINameConst.UI_Transition, type);

    /// <summary>Only the mask of the opened kind is shown; it starts clear and the fades cover or uncover the screen.</summary>
    protected override void OnShow(object data = null)
    {
        // Data that is not a ShowType, including null, falls back to BlackOnly.
        var type = data is ShowType t ? t : ShowType.BlackOnly;
        Image_Mask.gameObject.SetActive(type == ShowType.BlackOnly);
        Image_MaskWhite.gameObject.SetActive(type == ShowType.WhiteOnly);
        Image_Mask.color = new Color(0, 0, 0, 0);
        Image_MaskWhite.color = new Color(1, 1, 1, 0);
    }

    /// <summary>
    /// Each pair works on one image: the black methods touch only Image_Mask, and the white methods
    /// touch only Image_MaskWhite.
    /// </summary>
    public UniTask EnterBlack(float costTime) => Fade(Image_Mask, 1, costTime);
    public UniTask ExitBlack(float costTime) => Fade(Image_Mask, 0, costTime);
    public UniTask EnterWhite(float costTime) => Fade(Image_MaskWhite, 1, costTime);
    public UniTask ExitWhite(float costTime) => Fade(Image_MaskWhite, 0, costTime);

    static async UniTask Fade(Image mask, float alpha, float costTime)
    {
        bool done = false;
        var c = mask.color;
        // Keeps the mask's current RGB and tweens only its alpha. Example: the black mask at alpha
        // 0, with alpha 1 and costTime 0.5, ends at (0,0,0,1) after half a second.
        mask.DOColor(new Color(c.r, c.g, c.b, alpha), costTime).OnComplete(() => done = true);
        await UniTask.WaitUntil(() => done);
    }

    protected override void OnInit()
    {
        UI_TransitionBinder.GetComponents(this);
    }
}
