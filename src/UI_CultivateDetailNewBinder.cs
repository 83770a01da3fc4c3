/// <summary>
/// Fills 98 widget fields of a UI_CultivateDetailNewController, each with one GetComponent call on
/// the window using a slash-separated node path whose last segment equals the field name. Three
/// header fields and two root-level bars frame 31 attribute rows under the Content node of a scroll
/// view. The rows are split into RolePriority with 13, WeaponPriority with 8 and BattlePriority
/// with 10. Each row is an Image with two TMP_Text children, a label and a value, giving 31 × 3 =
/// 93 lookups that share one long prefix. No assignment reads another field, and each call
/// overwrites all 98 fields.
/// </summary>
public class UI_CultivateDetailNewBinder
{
    /// <summary>
    /// The window must not be null, because every statement stores into one of its fields, and a
    /// null window ends in a NullReferenceException. Only references are stored here. No listener,
    /// text, sprite or value is set, so the widgets show whatever the hierarchy already holds until
    /// other code writes to them.
    /// </summary>
    public static void GetComponents(UI_CultivateDetailNewController window)
    {
        // Image_TopBg is an ancestor of the title, the close button and the whole scroll view.
        // Renaming or moving CultiveDetail, MainNode or Image_TopBg therefore changes 3 + 93 = 96
        // of the path strings below, and only the two black bars at the end would stay valid.
        window.Image_TopBg = window.GetComponent<UnityEngine.UI.Image>("CultiveDetail/MainNode/Image_TopBg");
        window.Text_Title = window.GetComponent<TMPro.TMP_Text>("CultiveDetail/MainNode/Image_TopBg/Text_Title");
        // Only the Button reference is kept. Nothing in this method adds an onClick listener, so
        // closing behaviour depends entirely on what is attached to Button_Close elsewhere.
        window.Button_Close = window.GetComponent<UnityEngine.UI.Button>("CultiveDetail/MainNode/Image_TopBg/Button_Close");
        // First row of RolePriority: every row from Image_Hp down to Image_Leader follows the same
        // three-step pattern of row image, label text and value text.
        window.Image_Hp = window.GetComponent<UnityEngine.UI.Image>("CultiveDetail/MainNode/Image_TopBg/PhxhScrollView/Viewport/Content/RolePriority/Image_Hp");
        window.Text_AttriHp = window.GetComponent<TMPro.TMP_Text>("CultiveDetail/MainNode/Image_TopBg/PhxhScrollView/Viewport/Content/RolePriority/Image_Hp/Text_AttriHp");
        // The label and value are both TMP_Text and differ only by name. Swapping the two path
        // strings would still compile, and writes meant for the number would land in the label
        // instead.
        window.Text_AttriHpNumber = window.GetComponent<TMPro.TMP_Text>("CultiveDetail/MainNode/Image_TopBg/PhxhScrollView/Viewport/Content/RolePriority/Image_Hp/Text_AttriHpNumber");
        // The value field here is Text_ShelidNumber while its parent node is Image_Sheild. The
        // lookup matches the exact string, so each spelling has to stay identical to the node name
        // in the hierarchy.
        window.Image_Sheild = window.GetComponent<UnityEngine.UI.Image>("CultiveDetail/MainNode/Image_TopBg/PhxhScrollView/Viewport/Content/RolePriority/Image_Sheild");
        window.Text_Sheild = window.GetComponent<TMPro.TMP_Text>("CultiveDetail/MainNode/Image_TopBg/PhxhScrollView/Viewport/Content/RolePriority/Image_Sheild/Text_Sheild");
        window.Text_ShelidNumber = window.GetComponent<TMPro.TMP_Text>("CultiveDetail/MainNode/Image_TopBg/PhxhScrollView/Viewport/Content/RolePriority/Image_Sheild/Text_ShelidNumber");
        // Both texts of a row are children of the row image. Deactivating that image's GameObject
        // therefore also hides its label and value.
        window.Image_Defend = window.GetComponent<UnityEngine.UI.Image>("CultiveDetail/MainNode/Image_TopBg/PhxhScrollView/Viewport/Content/RolePriority/Image_Defend");
        window.Text_Defend = window.GetComponent<TMPro.TMP_Text>("CultiveDetail/MainNode/Image_TopBg/PhxhScrollView/Viewport/Content/RolePriority/Image_Defend/Text_Defend");
        window.Text_DefendNumber = window.GetComponent<TMPro.TMP_Text>("CultiveDetail/MainNode/Image_TopBg/PhxhScrollView/Viewport/Content/RolePriority/Image_Defend/Text_DefendNumber");
        // Control row, same image, label and value layout as the rows above; the three path
        // strings differ only in their last one or two segments.
        window.Image_Control = window.GetComponent<UnityEngine.UI.Image>("CultiveDetail/MainNode/Image_TopBg/PhxhScrollView/Viewport/Content/RolePriority/Image_Control");
        window.Text_Control = window.GetComponent<TMPro.TMP_Text>("CultiveDetail/MainNode/Image_TopBg/PhxhScrollView/Viewport/Content/RolePriority/Image_Control/Text_Control");
        window.Text_ControlNumber = window.GetComponent<TMPro.TMP_Text>("CultiveDetail/MainNode/Image_TopBg/PhxhScrollView/Viewport/Content/RolePriority/Image_Control/Text_ControlNumber");
        // Proficiency row; the label is Text_Proficiency and the value is Text_ProficiencyNumber,
        // both directly under Image_Proficiency.
        window.Image_Proficiency = window.GetComponent<UnityEngine.UI.Image>("CultiveDetail/MainNode/Image_TopBg/PhxhScrollView/Viewport/Content/RolePriority/Image_Proficiency");
        window.Text_Proficiency = window.GetComponent<TMPro.TMP_Text>("CultiveDetail/MainNode/Image_TopBg/PhxhScrollView/Viewport/Content/RolePriority/Image_Proficiency/Text_Proficiency");
        window.Text_ProficiencyNumber = window.GetComponent<TMPro.TMP_Text>("CultiveDetail/MainNode/Image_TopBg/PhxhScrollView/Viewport/Content/RolePriority/Image_Proficiency/Text_ProficiencyNumber");
        // Image_Solider, Text_Solider and Text_SoliderNumber carry the same spelling in field and
        // node, as the lookup requires.
        window.Image_Solider = window.GetComponent<UnityEngine.UI.Image>("CultiveDetail/MainNode/Image_TopBg/PhxhScrollView/Viewport/Content/RolePriority/Image_Solider");
        window.Text_Solider = window.GetComponent<TMPro.TMP_Text>("CultiveDetail/MainNode/Image_TopBg/PhxhScrollView/Viewport/Content/RolePriority/Image_Solider/Text_Solider");
        window.Text_SoliderNumber = window.GetComponent<TMPro.TMP_Text>("CultiveDetail/MainNode/Image_TopBg/PhxhScrollView/Viewport/Content/RolePriority/Image_Solider/Text_SoliderNumber");
        // The image is Image_Idledecrease but its texts are Text_Idle and Text_IdleNumber. Only
        // the path string ties a text to its row, not a shared prefix in the names.
        window.Image_Idledecrease = window.GetComponent<UnityEngine.UI.Image>("CultiveDetail/MainNode/Image_TopBg/PhxhScrollView/Viewport/Content/RolePriority/Image_Idledecrease");
        window.Text_Idle = window.GetComponent<TMPro.TMP_Text>("CultiveDetail/MainNode/Image_TopBg/PhxhScrollView/Viewport/Content/RolePriority/Image_Idledecrease/Text_Idle");
        window.Text_IdleNumber = window.GetComponent<TMPro.TMP_Text>("CultiveDetail/MainNode/Image_TopBg/PhxhScrollView/Viewport/Content/RolePriority/Image_Idledecrease/Text_IdleNumber");
        // Image_AttackTurn holds Text_Attack and Text_AttackNumber, another row whose text names
        // are shorter than its image name.
        window.Image_AttackTurn = window.GetComponent<UnityEngine.UI.Image>("CultiveDetail/MainNode/Image_TopBg/PhxhScrollView/Viewport/Content/RolePriority/Image_AttackTurn");
        window.Text_Attack = window.GetComponent<TMPro.TMP_Text>("CultiveDetail/MainNode/Image_TopBg/PhxhScrollView/Viewport/Content/RolePriority/Image_AttackTurn/Text_Attack");
        window.Text_AttackNumber = window.GetComponent<TMPro.TMP_Text>("CultiveDetail/MainNode/Image_TopBg/PhxhScrollView/Viewport/Content/RolePriority/Image_AttackTurn/Text_AttackNumber");
        // The MoveAttack row is the only one of the 31 whose second text does not end in Number.
        // Its value field is Text_MoveAttackAllowed, so code that walks the value fields by a
        // Number suffix would miss it.
        window.Image_MoveAttack = window.GetComponent<UnityEngine.UI.Image>("CultiveDetail/MainNode/Image_TopBg/PhxhScrollView/Viewport/Content/RolePriority/Image_MoveAttack");
        window.Text_MoveAttack = window.GetComponent<TMPro.TMP_Text>("CultiveDetail/MainNode/Image_TopBg/PhxhScrollView/Viewport/Content/RolePriority/Image_MoveAttack/Text_MoveAttack");
        window.Text_MoveAttackAllowed = window.GetComponent<TMPro.TMP_Text>("CultiveDetail/MainNode/Image_TopBg/PhxhScrollView/Viewport/Content/RolePriority/Image_MoveAttack/Text_MoveAttackAllowed");
        // From this row on, several labels use short names such as Text_MS and Text_ST, which
        // still match their node names exactly.
        window.Image_MoveSpeed = window.GetComponent<UnityEngine.UI.Image>("CultiveDetail/MainNode/Image_TopBg/PhxhScrollView/Viewport/Content/RolePriority/Image_MoveSpeed");
        window.Text_MS = window.GetComponent<TMPro.TMP_Text>("CultiveDetail/MainNode/Image_TopBg/PhxhScrollView/Viewport/Content/RolePriority/Image_MoveSpeed/Text_MS");
        window.Text_MSNumber = window.GetComponent<TMPro.TMP_Text>("CultiveDetail/MainNode/Image_TopBg/PhxhScrollView/Viewport/Content/RolePriority/Image_MoveSpeed/Text_MSNumber");
        window.Image_ShootTurn = window.GetComponent<UnityEngine.UI.Image>("CultiveDetail/MainNode/Image_TopBg/PhxhScrollView/Viewport/Content/RolePriority/Image_ShootTurn");
        window.Text_ST = window.GetComponent<TMPro.TMP_Text>("CultiveDetail/MainNode/Image_TopBg/PhxhScrollView/Viewport/Content/RolePriority/Image_ShootTurn/Text_ST");
        window.Text_STNumber = window.GetComponent<TMPro.TMP_Text>("CultiveDetail/MainNode/Image_TopBg/PhxhScrollView/Viewport/Content/RolePriority/Image_ShootTurn/Text_STNumber");
        // Stable row, nested in RolePriority like the rows before it, so it scrolls together with
        // them inside the same Content node.
        window.Image_Stable = window.GetComponent<UnityEngine.UI.Image>("CultiveDetail/MainNode/Image_TopBg/PhxhScrollView/Viewport/Content/RolePriority/Image_Stable");
        window.Text_Stable = window.GetComponent<TMPro.TMP_Text>("CultiveDetail/MainNode/Image_TopBg/PhxhScrollView/Viewport/Content/RolePriority/Image_Stable/Text_Stable");
        window.Text_StableNumber = window.GetComponent<TMPro.TMP_Text>("CultiveDetail/MainNode/Image_TopBg/PhxhScrollView/Viewport/Content/RolePriority/Image_Stable/Text_StableNumber");
        // Last of the 13 RolePriority rows, 39 lookups in all counting each row's image and two
        // texts.
        window.Image_Leader = window.GetComponent<UnityEngine.UI.Image>("CultiveDetail/MainNode/Image_TopBg/PhxhScrollView/Viewport/Content/RolePriority/Image_Leader");
        window.Text_Leader = window.GetComponent<TMPro.TMP_Text>("CultiveDetail/MainNode/Image_TopBg/PhxhScrollView/Viewport/Content/RolePriority/Image_Leader/Text_Leader");
        window.Text_LeaderNumber = window.GetComponent<TMPro.TMP_Text>("CultiveDetail/MainNode/Image_TopBg/PhxhScrollView/Viewport/Content/RolePriority/Image_Leader/Text_LeaderNumber");
        // WeaponPriority is a sibling of RolePriority under Content and holds 8 rows, so 24
        // lookups from Image_Suppress to Text_MagazinesNumber. Reordering the two groups in the
        // hierarchy needs no change here as long as their names stay the same.
        window.Image_Suppress = window.GetComponent<UnityEngine.UI.Image>("CultiveDetail/MainNode/Image_TopBg/PhxhScrollView/Viewport/Content/WeaponPriority/Image_Suppress");
        window.Text_Suppress = window.GetComponent<TMPro.TMP_Text>("CultiveDetail/MainNode/Image_TopBg/PhxhScrollView/Viewport/Content/WeaponPriority/Image_Suppress/Text_Suppress");
        window.Text_SuppressNumber = window.GetComponent<TMPro.TMP_Text>("CultiveDetail/MainNode/Image_TopBg/PhxhScrollView/Viewport/Content/WeaponPriority/Image_Suppress/Text_SuppressNumber");
        window.Image_Machine = window.GetComponent<UnityEngine.UI.Image>("CultiveDetail/MainNode/Image_TopBg/PhxhScrollView/Viewport/Content/WeaponPriority/Image_Machine");
        window.Text_Machine = window.GetComponent<TMPro.TMP_Text>("CultiveDetail/MainNode/Image_TopBg/PhxhScrollView/Viewport/Content/WeaponPriority/Image_Machine/Text_Machine");
        window.Text_MachineNumber = window.GetComponent<TMPro.TMP_Text>("CultiveDetail/MainNode/Image_TopBg/PhxhScrollView/Viewport/Content/WeaponPriority/Image_Machine/Text_MachineNumber");
        // Image_SingleDamage holds the abbreviated Text_SD and Text_SDNumber.
        window.Image_SingleDamage = window.GetComponent<UnityEngine.UI.Image>("CultiveDetail/MainNode/Image_TopBg/PhxhScrollView/Viewport/Content/WeaponPriority/Image_SingleDamage");
        window.Text_SD = window.GetComponent<TMPro.TMP_Text>("CultiveDetail/MainNode/Image_TopBg/PhxhScrollView/Viewport/Content/WeaponPriority/Image_SingleDamage/Text_SD");
        window.Text_SDNumber = window.GetComponent<TMPro.TMP_Text>("CultiveDetail/MainNode/Image_TopBg/PhxhScrollView/Viewport/Content/WeaponPriority/Image_SingleDamage/Text_SDNumber");
        window.Image_LifeDamage = window.GetComponent<UnityEngine.UI.Image>("CultiveDetail/MainNode/Image_TopBg/PhxhScrollView/Viewport/Content/WeaponPriority/Image_LifeDamage");
        window.Text_LF = window.GetComponent<TMPro.TMP_Text>("CultiveDetail/MainNode/Image_TopBg/PhxhScrollView/Viewport/Content/WeaponPriority/Image_LifeDamage/Text_LF");
        window.Text_LFNumber = window.GetComponent<TMPro.TMP_Text>("CultiveDetail/MainNode/Image_TopBg/PhxhScrollView/Viewport/Content/WeaponPriority/Image_LifeDamage/Text_LFNumber");
        // Inside one row the image uses Sheild while its texts use Shield, as in Text_ShieldD.
        // Each string must match its own node, not the row image's spelling.
        window.Image_SheildDamage = window.GetComponent<UnityEngine.UI.Image>("CultiveDetail/MainNode/Image_TopBg/PhxhScrollView/Viewport/Content/WeaponPriority/Image_SheildDamage");
        window.Text_ShieldD = window.GetComponent<TMPro.TMP_Text>("CultiveDetail/MainNode/Image_TopBg/PhxhScrollView/Viewport/Content/WeaponPriority/Image_SheildDamage/Text_ShieldD");
        window.Text_ShieldDNumber = window.GetComponent<TMPro.TMP_Text>("CultiveDetail/MainNode/Image_TopBg/PhxhScrollView/Viewport/Content/WeaponPriority/Image_SheildDamage/Text_ShieldDNumber");
        // Image_VehicleDamage in WeaponPriority is a different node from Image_VehicleDamagPercent
        // in BattlePriority, and each is bound to its own field.
        window.Image_VehicleDamage = window.GetComponent<UnityEngine.UI.Image>("CultiveDetail/MainNode/Image_TopBg/PhxhScrollView/Viewport/Content/WeaponPriority/Image_VehicleDamage");
        window.Text_VD = window.GetComponent<TMPro.TMP_Text>("CultiveDetail/MainNode/Image_TopBg/PhxhScrollView/Viewport/Content/WeaponPriority/Image_VehicleDamage/Text_VD");
        window.Text_VDNumber = window.GetComponent<TMPro.TMP_Text>("CultiveDetail/MainNode/Image_TopBg/PhxhScrollView/Viewport/Content/WeaponPriority/Image_VehicleDamage/Text_VDNumber");
        // Text_CT in this group and Text_CTBT in BattlePriority are separate fields under separate
        // rows. The similar names do not share any node.
        window.Image_CheckTime = window.GetComponent<UnityEngine.UI.Image>("CultiveDetail/MainNode/Image_TopBg/PhxhScrollView/Viewport/Content/WeaponPriority/Image_CheckTime");
        window.Text_CT = window.GetComponent<TMPro.TMP_Text>("CultiveDetail/MainNode/Image_TopBg/PhxhScrollView/Viewport/Content/WeaponPriority/Image_CheckTime/Text_CT");
        window.Text_CTNumber = window.GetComponent<TMPro.TMP_Text>("CultiveDetail/MainNode/Image_TopBg/PhxhScrollView/Viewport/Content/WeaponPriority/Image_CheckTime/Text_CTNumber");
        // Last WeaponPriority row; the group's final lookup is Text_MagazinesNumber.
        window.Image_Magazines = window.GetComponent<UnityEngine.UI.Image>("CultiveDetail/MainNode/Image_TopBg/PhxhScrollView/Viewport/Content/WeaponPriority/Image_Magazines");
        window.Text_Magazines = window.GetComponent<TMPro.TMP_Text>("CultiveDetail/MainNode/Image_TopBg/PhxhScrollView/Viewport/Content/WeaponPriority/Image_Magazines/Text_Magazines");
        window.Text_MagazinesNumber = window.GetComponent<TMPro.TMP_Text>("CultiveDetail/MainNode/Image_TopBg/PhxhScrollView/Viewport/Content/WeaponPriority/Image_Magazines/Text_MagazinesNumber");
        // BattlePriority is the third sibling group under Content, with 10 rows and 30 lookups
        // from Image_SheildRecoverTime to Text_EENumber.
        window.Image_SheildRecoverTime = window.GetComponent<UnityEngine.UI.Image>("CultiveDetail/MainNode/Image_TopBg/PhxhScrollView/Viewport/Content/BattlePriority/Image_SheildRecoverTime");
        window.Text_SRT = window.GetComponent<TMPro.TMP_Text>("CultiveDetail/MainNode/Image_TopBg/PhxhScrollView/Viewport/Content/BattlePriority/Image_SheildRecoverTime/Text_SRT");
        window.Text_SRTNumber = window.GetComponent<TMPro.TMP_Text>("CultiveDetail/MainNode/Image_TopBg/PhxhScrollView/Viewport/Content/BattlePriority/Image_SheildRecoverTime/Text_SRTNumber");
        window.Image_SheildRecoverFixed = window.GetComponent<UnityEngine.UI.Image>("CultiveDetail/MainNode/Image_TopBg/PhxhScrollView/Viewport/Content/BattlePriority/Image_SheildRecoverFixed");
        window.Text_SRF = window.GetComponent<TMPro.TMP_Text>("CultiveDetail/MainNode/Image_TopBg/PhxhScrollView/Viewport/Content/BattlePriority/Image_SheildRecoverFixed/Text_SRF");
        window.Text_SRFNumber = window.GetComponent<TMPro.TMP_Text>("CultiveDetail/MainNode/Image_TopBg/PhxhScrollView/Viewport/Content/BattlePriority/Image_SheildRecoverFixed/Text_SRFNumber");
        // The image name Image_VehicleDamagPercent is used exactly as the node is named, with the
        // short labels Text_VDP and Text_VDPNumber beneath it.
        window.Image_VehicleDamagPercent = window.GetComponent<UnityEngine.UI.Image>("CultiveDetail/MainNode/Image_TopBg/PhxhScrollView/Viewport/Content/BattlePriority/Image_VehicleDamagPercent");
        window.Text_VDP = window.GetComponent<TMPro.TMP_Text>("CultiveDetail/MainNode/Image_TopBg/PhxhScrollView/Viewport/Content/BattlePriority/Image_VehicleDamagPercent/Text_VDP");
        window.Text_VDPNumber = window.GetComponent<TMPro.TMP_Text>("CultiveDetail/MainNode/Image_TopBg/PhxhScrollView/Viewport/Content/BattlePriority/Image_VehicleDamagPercent/Text_VDPNumber");
        // Three HP recovery rows follow, Fixed, Time and Percent, with labels Text_HPRF, Text_HPRT
        // and Text_HPRP. They differ by one letter, so a typo would bind a field to a neighbouring
        // row rather than fail loudly.
        window.Image_HPRecoverFixed = window.GetComponent<UnityEngine.UI.Image>("CultiveDetail/MainNode/Image_TopBg/PhxhScrollView/Viewport/Content/BattlePriority/Image_HPRecoverFixed");
        window.Text_HPRF = window.GetComponent<TMPro.TMP_Text>("CultiveDetail/MainNode/Image_TopBg/PhxhScrollView/Viewport/Content/BattlePriority/Image_HPRecoverFixed/Text_HPRF");
        window.Text_HPRFNumber = window.GetComponent<TMPro.TMP_Text>("CultiveDetail/MainNode/Image_TopBg/PhxhScrollView/Viewport/Content/BattlePriority/Image_HPRecoverFixed/Text_HPRFNumber");
        window.Image_HPRecoverTime = window.GetComponent<UnityEngine.UI.Image>("CultiveDetail/MainNode/Image_TopBg/PhxhScrollView/Viewport/Content/BattlePriority/Image_HPRecoverTime");
        window.Text_HPRT = window.GetComponent<TMPro.TMP_Text>("CultiveDetail/MainNode/Image_TopBg/PhxhScrollView/Viewport/Content/BattlePriority/Image_HPRecoverTime/Text_HPRT");
        window.Text_HPRTNumber = window.GetComponent<TMPro.TMP_Text>("CultiveDetail/MainNode/Image_TopBg/PhxhScrollView/Viewport/Content/BattlePriority/Image_HPRecoverTime/Text_HPRTNumber");
        window.Image_HPRecoverPercent = window.GetComponent<UnityEngine.UI.Image>("CultiveDetail/MainNode/Image_TopBg/PhxhScrollView/Viewport/Content/BattlePriority/Image_HPRecoverPercent");
        window.Text_HPRP = window.GetComponent<TMPro.TMP_Text>("CultiveDetail/MainNode/Image_TopBg/PhxhScrollView/Viewport/Content/BattlePriority/Image_HPRecoverPercent/Text_HPRP");
        window.Text_HPRPNumber = window.GetComponent<TMPro.TMP_Text>("CultiveDetail/MainNode/Image_TopBg/PhxhScrollView/Viewport/Content/BattlePriority/Image_HPRecoverPercent/Text_HPRPNumber");
        // Image_CharacterTurnBackTime holds Text_CTBT and Text_CTBTNumber.
        window.Image_CharacterTurnBackTime = window.GetComponent<UnityEngine.UI.Image>("CultiveDetail/MainNode/Image_TopBg/PhxhScrollView/Viewport/Content/BattlePriority/Image_CharacterTurnBackTime");
        window.Text_CTBT = window.GetComponent<TMPro.TMP_Text>("CultiveDetail/MainNode/Image_TopBg/PhxhScrollView/Viewport/Content/BattlePriority/Image_CharacterTurnBackTime/Text_CTBT");
        window.Text_CTBTNumber = window.GetComponent<TMPro.TMP_Text>("CultiveDetail/MainNode/Image_TopBg/PhxhScrollView/Viewport/Content/BattlePriority/Image_CharacterTurnBackTime/Text_CTBTNumber");
        // Image_ShiledMaxOutPercent uses the spelling Shiled, which the field and the node must
        // keep alike.
        window.Image_ShiledMaxOutPercent = window.GetComponent<UnityEngine.UI.Image>("CultiveDetail/MainNode/Image_TopBg/PhxhScrollView/Viewport/Content/BattlePriority/Image_ShiledMaxOutPercent");
        window.Text_SMOP = window.GetComponent<TMPro.TMP_Text>("CultiveDetail/MainNode/Image_TopBg/PhxhScrollView/Viewport/Content/BattlePriority/Image_ShiledMaxOutPercent/Text_SMOP");
        window.Text_SMOPNumber = window.GetComponent<TMPro.TMP_Text>("CultiveDetail/MainNode/Image_TopBg/PhxhScrollView/Viewport/Content/BattlePriority/Image_ShiledMaxOutPercent/Text_SMOPNumber");
        // The last two BattlePriority rows, EnterSuppress and EnterEscape, use the labels Text_ES
        // and Text_EE.
        window.Image_EnterSuppress = window.GetComponent<UnityEngine.UI.Image>("CultiveDetail/MainNode/Image_TopBg/PhxhScrollView/Viewport/Content/BattlePriority/Image_EnterSuppress");
        window.Text_ES = window.GetComponent<TMPro.TMP_Text>("CultiveDetail/MainNode/Image_TopBg/PhxhScrollView/Viewport/Content/BattlePriority/Image_EnterSuppress/Text_ES");
        window.Text_ESNumber = window.GetComponent<TMPro.TMP_Text>("CultiveDetail/MainNode/Image_TopBg/PhxhScrollView/Viewport/Content/BattlePriority/Image_EnterSuppress/Text_ESNumber");
        window.Image_EnterEscape = window.GetComponent<UnityEngine.UI.Image>("CultiveDetail/MainNode/Image_TopBg/PhxhScrollView/Viewport/Content/BattlePriority/Image_EnterEscape");
        window.Text_EE = window.GetComponent<TMPro.TMP_Text>("CultiveDetail/MainNode/Image_TopBg/PhxhScrollView/Viewport/Content/BattlePriority/Image_EnterEscape/Text_EE");
        window.Text_EENumber = window.GetComponent<TMPro.TMP_Text>("CultiveDetail/MainNode/Image_TopBg/PhxhScrollView/Viewport/Content/BattlePriority/Image_EnterEscape/Text_EENumber");
        // The two black bars sit at the root, outside CultiveDetail and the scroll view. They do
        // not move when the Content scrolls, and they are the only paths here unaffected by
        // renaming the detail subtree.
        window.Image_TopBlackBar = window.GetComponent<UnityEngine.UI.Image>("Image_TopBlackBar");
        // Final lookup; after it all 98 fields have been reassigned: 3 header, 39 role, 24 weapon,
        // 30 battle and 2 bars.
        window.Image_BottomBlackBar = window.GetComponent<UnityEngine.UI.Image>("Image_BottomBlackBar");
    }
}
