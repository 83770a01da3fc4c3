/*
 * Holds the UIRank window's widget references, which UIRankBinder assigns when OnInit runs. Six
 * stats appear as 01 and 02 text pairs. Two skill slots with an arrow image between them follow,
 * then two rank-level texts and the confirm, cannot-confirm and cancel buttons. The class adds no
 * behaviour.
 */
using TMPro;
using UnityEngine.UI;

/// <summary>The UIRank window: the fields its binder fills.</summary>
public class UIRankController : UIWindow
{
    public Image Image_BG;
    public Image Image_RankPic_Bg;
    public Image Image_Poster;
    public Button Button_Back;
    public Button Button_Home;
    /// <summary>
    /// Each stat has a 01 and a 02 text. The pairing is only by suffix, so code filling them must
    /// keep the suffixes matched for each stat.
    /// </summary>
    public TMP_Text Text_Hp01;
    public TMP_Text Text_Hp02;
    public TMP_Text Text_Morale01;
    public TMP_Text Text_Morale02;
    public TMP_Text Text_Defense01;
    public TMP_Text Text_Defense02;
    public TMP_Text Text_Armor01;
    public TMP_Text Text_Armor02;
    public TMP_Text Text_Attack01;
    public TMP_Text Text_Attack02;
    public TMP_Text Text_Speed01;
    public TMP_Text Text_Speed02;
    /// <summary>
    /// The two skill slots mirror the stat pairs: 01 and 02 each have an image, a name and an info
    /// text.
    /// </summary>
    public Image Image_Skill_01;
    public TMP_Text Text_SkillName01;
    public TMP_Text Text_SkillInfo01;
    public Image Image_Arrow;
    public Image Image_Skill_02;
    public TMP_Text Text_SkillName02;
    public TMP_Text Text_SkillInfo02;
    public TMP_Text Text_RankLevel01;
    public TMP_Text Text_RankLevel02;
    public Button Button_Cannot;
    public TMP_Text Text_Cannot_Confirm;
    public Button Button_Confirm;
    public TMP_Text Text_Confirm;
    public Button Button_Cancel;

    protected override void OnInit()
    {
        UIRankBinder.GetComponents(this);
    }
}
