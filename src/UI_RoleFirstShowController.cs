/*
 * Declares the role first-show window's view fields (role and region images, name and region
 * texts, and top and bottom black bars), which the binder assigns in OnInit.
 */
using TMPro;
using UnityEngine.UI;

/// <summary>The UI_RoleFirstShow window: the fields its binder fills.</summary>
public class UI_RoleFirstShowController : UIWindow
{
    public Image Image_RoleImg;
    public Image Image_RegionImg;
    public TMP_Text Text_CharacterName;
    public TMP_Text Text_RegionDesc;
    public Image Image_TopBlackBar;
    public Image Image_BottomBlackBar;

    protected override void OnInit()
    {
        UI_RoleFirstShowBinder.GetComponents(this);
    }
}
