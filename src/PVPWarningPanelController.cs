using Cysharp.Threading.Tasks;
using UnityEngine.UI;

/// <summary>The PvP warning: the battlefield's gas has started; the button closes it.</summary>
public class PVPWarningPanelController : UIWindow
{
    public Button Button_Close;

    public static UniTask<UIWindow> Open() => UIManager.Instance.CreateAndOpenWindow(UINameConst.PVPWarningPanel);

    protected override void OnInit()
    {
        Button_Close = transform.Find("Button_Close")?.GetComponent<Button>();
        Button_Close?.onClick.AddListener(() => CloseWindow());
    }
}
