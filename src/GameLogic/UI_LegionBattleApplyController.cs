/*
 * Holds the UI_LegionBattleApply window's widgets, including two help buttons, as public fields
 * that UI_LegionBattleApplyBinder fills in OnInit.
 */
using TMPro;
using UnityEngine.UI;

/// <summary>The UI_LegionBattleApply window: the fields its binder fills.</summary>
public class UI_LegionBattleApplyController : UIWindow
{
    public Button Button_back;
    public TMP_Text Text_Back;
    public Button Button_Home;
    public Image Image_CanApply;
    public TMP_Text Text_Time;
    public Button Button_Help0;
    public Image Image_StopApply;
    public Button Button_Help1;
    public Image Image_TopBlackBar;
    public Image Image_BottomBlackBar;

    protected override void OnInit()
    {
        GameLogic.UI_LegionBattleApplyBinder.GetComponents(this);
    }
}
