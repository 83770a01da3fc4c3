using TMPro;
using UnityEngine.UI;

/// <summary>The UI_GetItemWindow window: the fields its binder fills.</summary>
public class UI_GetItemWindowController : UIWindow
{
    public Image Image_ItemPic;
    public Image Image_Bar;
    public TMP_Text Text_ItemNum;
    public TMP_Text Text_IteamName;
    public TMP_Text Text_Continue;

    protected override void OnInit()
    {
        GameLogic.UI_GetItemWindowBinder.GetComponents(this);
    }
}
