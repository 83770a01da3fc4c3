/*
 * Drives the skill charge display on a unit's head card: a radial fill, a "ready" marker and a
 * two-digit count of stored charges. SetData chooses the widget paths for character or
 * non-character units, and Update polls the charge state of the unit's positive skill every frame.
 */
using Gameplay.Character;
using Gameplay.Level;
using Gameplay.Skill;
using Gameplay.Unit;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIFightSkillCD : UIFightHeadBase
{
    private Image _imgSkillCd;
    private Image _imgSkillReady; // 技能储存特效
    private UnitCharacter _unitCharacter;

    private Level _curLevel;

    #region 技能

    private float _leftCdTime = 999f;
    private TMP_Text _txtSkillCount;
    private int _skillCount = 0;
    private int _lastCount = -1;

    #endregion

    void Update()
    {
        _UpdateSkillCD();
    }

    /// <summary>
    ///  设置单位
    /// </summary>
    /// <param name="unit"></param>
    public override void SetData(GameUnit unit)
    {
        base.SetData(unit);

        _Init(unit);
    }

    /// <summary>
    /// 初始化
    /// </summary>
    private void _Init(GameUnit gameUnit)
    {
        // Characters and other unit types use different child hierarchies. If the CD image is
        // found on neither path, every later update returns at once.
        if (gameUnit.gameunitType == cfg.LevelCfg.EGameUnitType.Character)
        {
            _imgSkillCd = _GetComponent<Image>("UIHerosHeadIteamCD/ImageCharacterShadow/ImageSkillCDFull");
            _imgSkillReady = _GetComponent<Image>("UIHerosHeadIteamCD/ImageBattleReady");
            _txtSkillCount = _GetComponent<TMP_Text>("UIHerosHeadIteamCD/ImageBattleReady/TextNum");
        }
        else
        {
            _imgSkillCd = _GetComponent<Image>("ImageVMoraleStatusCD/ImageVehicleShadow/ImageVSkillCDFull");
            _imgSkillReady = _GetComponent<Image>("ImageVMoraleStatusCD/ImageBattleReady");
            _txtSkillCount = _GetComponent<TMP_Text>("ImageVMoraleStatusCD/ImageBattleReady/TextNum");
        }

        if (!_imgSkillCd)
            return;
        _imgSkillCd.fillAmount = 0;
        _imgSkillReady.gameObject.SetActiveEx(false);
    }

    /// <summary>
    /// 更新技能CD信息
    /// </summary>
    private void _UpdateSkillCD()
    {
        // 因为雇佣兵不需要技能cd，所以干脆就不一进来就disable了
        if (!_imgSkillCd)
            return;

        // A missing or dead unit, or one without a skill manager, resets the display to empty with
        // the marker hidden.
        if (unit == null)
        {
            _imgSkillCd.fillAmount = 0;
            _imgSkillReady.gameObject.SetActiveEx(false);
            _leftCdTime = 1f;
            return;
        }

        if (unit.statusData.isDead)
        {
            _imgSkillCd.fillAmount = 0;
            _imgSkillReady.gameObject.SetActiveEx(false);
            _leftCdTime = 1f;
            return;
        }

        // When the skill manager or the positive skill is absent, the display keeps its last
        // state.
        if (SkillManager.instance == null)
        {
            return;
        }

        UnitSkillManager unitSkillManager = SkillManager.instance.GetUnitSkillManager(unit);

        if (unitSkillManager == null)
        {
            _imgSkillCd.fillAmount = 0;
            _imgSkillReady.gameObject.SetActiveEx(false);
            _leftCdTime = 1f;
            return;
        }

        if (unitSkillManager.positiveSkill == null)
        {
            return;
        }

        float chargeProgress = unitSkillManager.positiveSkill.chargeLogic.chargeProgress;
        int count = unitSkillManager.positiveSkill.chargeLogic.nowStoreCount;
        // chargeProgress is used directly as the fill fraction.
        float fillAmount = chargeProgress;
        _imgSkillCd.fillAmount = fillAmount;
        _imgSkillReady.gameObject.SetActiveEx(count > 0);

        _leftCdTime = chargeProgress;

        // The text is only rewritten when the count changes; _lastCount starts at -1, so the first
        // update always writes it.
        if (count != _lastCount)
        {
            string name = count.ToString();
            // Single digits get a leading zero: 3 shows as "03", while 12 stays "12".
            if (count < 10)
            {
                name = "0" + name;
            }

            _txtSkillCount.text = name;
            _lastCount = count;
        }
    }
}
