/*
 * Holds the cultivation detail window's widgets, which UI_CultivateDetailNewBinder assigns when
 * OnInit runs; the class binds them and adds no behaviour. Apart from the title bar with its close
 * button and the two black bars, the fields come as one row per attribute. Each row is an icon
 * image, a label text and a value text, in that order, from the Hp row down to the EE row. The
 * class also nests a DetailType enum.
 */
using TMPro;
using UnityEngine.UI;

/// <summary>The UI_CultivateDetailNew window: the fields its binder fills.</summary>
public class UI_CultivateDetailNewController : UIWindow
{
    public Image Image_TopBg;
    public TMP_Text Text_Title;
    public Button Button_Close;
    /// <summary>
    /// Each attribute row from here down is an Image followed by a label text and a value text. The
    /// value field is named with a Number suffix except in the MoveAttack row.
    /// </summary>
    public Image Image_Hp;
    public TMP_Text Text_AttriHp;
    public TMP_Text Text_AttriHpNumber;
    public Image Image_Sheild;
    public TMP_Text Text_Sheild;
    public TMP_Text Text_ShelidNumber;
    public Image Image_Defend;
    public TMP_Text Text_Defend;
    public TMP_Text Text_DefendNumber;
    public Image Image_Control;
    public TMP_Text Text_Control;
    public TMP_Text Text_ControlNumber;
    public Image Image_Proficiency;
    public TMP_Text Text_Proficiency;
    public TMP_Text Text_ProficiencyNumber;
    public Image Image_Solider;
    public TMP_Text Text_Solider;
    public TMP_Text Text_SoliderNumber;
    public Image Image_Idledecrease;
    public TMP_Text Text_Idle;
    public TMP_Text Text_IdleNumber;
    public Image Image_AttackTurn;
    public TMP_Text Text_Attack;
    public TMP_Text Text_AttackNumber;
    /// <summary>
    /// This row's value text is Text_MoveAttackAllowed rather than a Number field, so code that
    /// pairs fields by suffix has to treat it separately.
    /// </summary>
    public Image Image_MoveAttack;
    public TMP_Text Text_MoveAttack;
    public TMP_Text Text_MoveAttackAllowed;
    public Image Image_MoveSpeed;
    public TMP_Text Text_MS;
    public TMP_Text Text_MSNumber;
    public Image Image_ShootTurn;
    public TMP_Text Text_ST;
    public TMP_Text Text_STNumber;
    public Image Image_Stable;
    public TMP_Text Text_Stable;
    public TMP_Text Text_StableNumber;
    public Image Image_Leader;
    public TMP_Text Text_Leader;
    public TMP_Text Text_LeaderNumber;
    public Image Image_Suppress;
    public TMP_Text Text_Suppress;
    public TMP_Text Text_SuppressNumber;
    public Image Image_Machine;
    public TMP_Text Text_Machine;
    public TMP_Text Text_MachineNumber;
    public Image Image_SingleDamage;
    public TMP_Text Text_SD;
    public TMP_Text Text_SDNumber;
    public Image Image_LifeDamage;
    public TMP_Text Text_LF;
    public TMP_Text Text_LFNumber;
    public Image Image_SheildDamage;
    public TMP_Text Text_ShieldD;
    public TMP_Text Text_ShieldDNumber;
    public Image Image_VehicleDamage;
    public TMP_Text Text_VD;
    public TMP_Text Text_VDNumber;
    /// <summary>
    /// The rows keep the same three-field order to the end of the list.
    /// </summary>
    public Image Image_CheckTime;
    public TMP_Text Text_CT;
    public TMP_Text Text_CTNumber;
    public Image Image_Magazines;
    public TMP_Text Text_Magazines;
    public TMP_Text Text_MagazinesNumber;
    public Image Image_SheildRecoverTime;
    public TMP_Text Text_SRT;
    public TMP_Text Text_SRTNumber;
    public Image Image_SheildRecoverFixed;
    public TMP_Text Text_SRF;
    public TMP_Text Text_SRFNumber;
    public Image Image_VehicleDamagPercent;
    public TMP_Text Text_VDP;
    public TMP_Text Text_VDPNumber;
    public Image Image_HPRecoverFixed;
    public TMP_Text Text_HPRF;
    public TMP_Text Text_HPRFNumber;
    public Image Image_HPRecoverTime;
    public TMP_Text Text_HPRT;
    public TMP_Text Text_HPRTNumber;
    public Image Image_HPRecoverPercent;
    public TMP_Text Text_HPRP;
    public TMP_Text Text_HPRPNumber;
    public Image Image_CharacterTurnBackTime;
    public TMP_Text Text_CTBT;
    public TMP_Text Text_CTBTNumber;
    public Image Image_ShiledMaxOutPercent;
    public TMP_Text Text_SMOP;
    public TMP_Text Text_SMOPNumber;
    public Image Image_EnterSuppress;
    public TMP_Text Text_ES;
    public TMP_Text Text_ESNumber;
    public Image Image_EnterEscape;
    public TMP_Text Text_EE;
    public TMP_Text Text_EENumber;
    /// <summary>
    /// The two black bars close the field list and belong to no attribute row.
    /// </summary>
    public Image Image_TopBlackBar;
    public Image Image_BottomBlackBar;

    /// <summary>
    /// The enum is nested, so callers name it as UI_CultivateDetailNewController.DetailType; it has
    /// one member, Current.
    /// </summary>
    public enum DetailType { Current }

    protected override void OnInit()
    {
        // Only binding runs here; this class attaches no handler to any button, including
        // Button_Close.
        UI_CultivateDetailNewBinder.GetComponents(this);
    }
}
