/*
 * Holds the legion battle base info window's view references, which the binder fills in OnInit;
 * this class sets no Open method or handlers.
 */
using TMPro;
using UnityEngine.UI;

/// <summary>The UI_LegionBattleBaseInfo window: the fields its binder fills.</summary>
public class UI_LegionBattleBaseInfoController : UIWindow
{
    public Button Button_Close;
    public TMP_Text Text_Title;
    public TMP_Text Text_DefendPeopleNum;
    public TMP_Text Text_OccupiedEffective;
    public Image Image_LegionIcon;
    public TMP_Text Text_LegionName;
    public Image Image_AttackIcon;
    public TMP_Text Text_AttackNum;
    public Image Image_DefendIcon;
    public TMP_Text Text_DefendNum;
    public Image Image_BloodIcon;
    public TMP_Text Text_BloodNum;
    public Image Image_ActiveIcon;
    public TMP_Text Text_ActiveNum;
    /// <summary>
    /// Four buff slots, each an image paired with the number text of the same suffix: Image_Buff1
    /// with Text_NumB1, and so on.
    /// </summary>
    public Image Image_Buff1;
    public TMP_Text Text_NumB1;
    public Image Image_Buff2;
    public TMP_Text Text_NumB2;
    public Image Image_Buff3;
    public TMP_Text Text_NumB3;
    public Image Image_Buff4;
    public TMP_Text Text_NumB4;
    /// <summary>
    /// Six head slots, Image_Head1 to Image_Head6, each paired with the Text_Num of the same digit.
    /// </summary>
    public Image Image_Head1;
    public TMP_Text Text_Num1;
    public Image Image_Head2;
    public TMP_Text Text_Num2;
    public Image Image_Head3;
    public TMP_Text Text_Num3;
    public Image Image_Head4;
    public TMP_Text Text_Num4;
    public Image Image_Head5;
    public TMP_Text Text_Num5;
    public Image Image_Head6;
    public TMP_Text Text_Num6;
    /// <summary>
    /// Three separate images, Easy, Mid and Hard, with no text of their own.
    /// </summary>
    public Image ImageEasy;
    public Image ImageMid;
    public Image ImageHard;

    protected override void OnInit()
    {
        UI_LegionBattleBaseInfoBinder.GetComponents(this);
    }
}
