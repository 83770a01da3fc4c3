using Cysharp.Threading.Tasks;
using TMPro;
using UnityEngine.UI;

/// <summary>The UI_RealNameIdentify window: the fields its binder fills.</summary>
public class UI_RealNameIdentifyController : UIWindow
{
    public Image Image_Bg;
    public TMP_Text Text_Title;
    public TMP_Text Text_Info;
    public TMP_InputField InputField_Name;
    public TMP_InputField InputField_ID;
    public Button Button_Confirm;

    public static UniTask<UIWindow> Open() => UIManager.Instance.CreateAndOpenWindow(UINameConst.UI_RealNameIdentify);

    protected override void OnInit()
    {
        UI_RealNameIdentifyBinder.GetComponents(this);
    }
}
