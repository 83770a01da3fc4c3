/*
 * Holds the legion square window's view references, which the binder fills in OnInit. They cover a
 * search input with its button, one legion entry's head, name, member, level and number texts,
 * apply and create buttons, and tip texts.
 */
using TMPro;
using UnityEngine.UI;

/// <summary>The UI_LegionSquarePanel window: the fields its binder fills.</summary>
public class UI_LegionSquarePanelController : UIWindow
{
    public Image Image_BG;
    public Button Button_back;
    public TMP_Text Text_Back;
    public Button Button_Home;
    public TMP_InputField InputField_SearchInput;
    public Button Button_SearchBtn;
    public Image Image_ItemBg;
    public Image Image_HeadBg;
    public Image Image_HeadIcon;
    public TMP_Text Text_CorpsName;
    public TMP_Text Text_CorpsMember;
    public TMP_Text Text_CorpsLevel;
    public TMP_Text Text_CorpsNumber;
    /// <summary>
    /// Applying is shown as a button plus a separate already-applied text.
    /// </summary>
    public Button Button_Apply;
    public TMP_Text Text_AlreadyApply;
    public Image Image_Des;
    public TMP_Text Text_Tips;
    public Button Button_Create;
    public Image Image_TopBlackBar;
    public Image Image_BottomBlackBar;

    protected override void OnInit()
    {
        UI_LegionSquarePanelBinder.GetComponents(this);
    }
}
