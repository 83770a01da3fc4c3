/*
 * Shows one fighting unit's head card in battle: its portrait, serial number and job icon, HP and
 * shield bars, a retreat or suppression icon, and overlays for dead, in-vehicle, escaping and
 * evacuated units. Awake caches the current level, finds the child widgets by hierarchy path and
 * registers event handlers, which OnDestroy removes again through OnRelease. SetData binds a unit,
 * looks up the NPC fight config for NPC units and sizes the HP and shield bars; Refresh then sets
 * the static images. Update polls the unit every frame and redraws the bars, the state icon and
 * the overlays.
 */
using System;
using Framework;
using Gameplay;
using Gameplay.Character;
using Gameplay.Common;
using Gameplay.Level;
using Gameplay.Unit;
using RenterelSDK;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIFightCharacterHead : UIFightHeadBase
{
    /// <summary>
    /// Team config of the bound unit, used for the portrait path, the skin and the job lookup of
    /// non-NPC units.
    /// </summary>
    private CharacterDataInfo _characterDataInfo;
    /// <summary>
    /// Fight config of an NPC unit. It stays null when the lookup fails; the portrait refresh then
    /// returns early and the job refresh loads an empty path.
    /// </summary>
    private cfg.FightCfg.DataFightNPC _npcData = null;
    private bool _isNpc;

    private Level _curLevel;
    private int _maxHp;
    private int _maxShield;

    private Image _imgHead;
    private Image _imgNumber;
    private Image _imgHpBar;
    private Image _imgShieldBar;
    private Image _imgState;
    private Image _imgJob;

    private Image _imgMaskEscape;
    private Image _imgMaskOnVehicle;
    private Button _btn;

    private Image _imgDead;
    private Image _imgSelect;

    private Image _imgEvacuate; // 士兵撤离之后
    private Image _imgHpBg;
    private UnitCharacter _unitCharacter;

    #region 技能

    private float _leftCdTime = 999f;
    private TMP_Text _txtSkillCount;

    #endregion

    void Awake()
    {
        // The level is read only once; if no level is current at this point, Update and Refresh
        // return at once for the life of this card.
        _curLevel = LevelManager.Instance.CurrentLevel;
        _OnInit();
    }

    void Update()
    {
        if (_curLevel == null)
            return;

        // unit comes from the base class and is null until SetData has run.
        if (unit == null)
        {
            return;
        }

        if (!gameObject.activeSelf)
        {
            return;
        }

        _UpdateBar();
        _UpdateState();
        _UpdateMask();
        _UpdateSkillCD();
    }

    void OnDestroy() => OnRelease();

    public override void Refresh()
    {
        if (_curLevel == null)
            return;

        if (unit == null)
            return;

        // Needs SetData to have run first, so that _isNpc, _npcData and _characterDataInfo match
        // the bound unit.
        base.Refresh();
        _RefreshIcon();
        _RefreshNumber();
        _RefreshJob();
    }

    /// <summary>
    ///  设置单位
    /// </summary>
    /// <param name="unit"></param>
    public override void SetData(GameUnit unit)
    {
        // The base setup runs first; the team lookup below uses the uid held by the base class.
        base.SetData(unit);
        _unitCharacter = unit as UnitCharacter;
        _isNpc = unit.unitUIData.isNPC;
        // NPCs and characters are both looked up in the team manager; for an NPC, the config ID
        // from this record is the key into the fight NPC table.
        TeamUnitInfo info = TeamManager.Instance.GetTeamUnitInfoByUid(uid);
        _characterDataInfo = info.GetConfigInfo();

        if (_isNpc)
        {
            uint configId = info.GetConfigInfo().ID;
            _npcData = TableManager.Instance.Tables.FightNPCConfig.GetOrDefault((int)configId);
            if (_npcData == null)
            {
                DebugUtil.LogError($"无法获取NPC配置，NPC ID:{configId}");
            }
        }

        _InitHpAndArmor();
    }

    /// <summary>
    /// Splits the background width between the HP and shield bars by each one's share of the
    /// combined maximum. Example: maxHp 300 and maxShield 100 on a 200-wide background give 0.75
    /// and 0.25, so the HP bar becomes 150 wide and the shield bar 50. Only the widths change. Does
    /// nothing when the unit is not a UnitCharacter.
    /// </summary>
    private void _InitHpAndArmor()
    {
        if (_unitCharacter != null)
        {
            int maxHp = _unitCharacter.aliveData.maxHp;
            int maxShield = _unitCharacter.aliveData.maxShield;
            float hpProportion = (float)maxHp / (maxHp + maxShield);
            float shieldProportion = (float)maxShield / (maxHp + maxShield);

            RectTransform hpBg = _imgHpBg.GetComponent<RectTransform>();
            RectTransform hp = _imgHpBar.GetComponent<RectTransform>();
            RectTransform armor = _imgShieldBar.GetComponent<RectTransform>();
            float width = hpBg.rect.width;
            hp.sizeDelta = new Vector2(width * hpProportion, hp.sizeDelta.y);
            armor.sizeDelta = new Vector2(width * shieldProportion, armor.sizeDelta.y);
        }
    }

    /// <summary>
    /// 初始化
    /// </summary>
    private void _OnInit()
    {
        //获取组件：
        _imgHead = _GetComponent<Image>("ButtonCharacterPicRect/Content/ImageCharacterShadow/ImageSkillCDFull/ImageHeadPic");
        _imgNumber = _GetComponent<Image>("ButtonCharacterPicRect/Content/ImageSerialNumber/ImageNumber");

        _imgHpBg = _GetComponent<Image>("ButtonCharacterPicRect/Content/GameObjectHP/ImageCharacteStatusBar");
        _imgHpBar = _GetComponent<Image>("ButtonCharacterPicRect/Content/GameObjectHP/ImageCharacteStatusBar/ImageBattleHp");
        _imgShieldBar = _GetComponent<Image>("ButtonCharacterPicRect/Content/GameObjectHP/ImageCharacteStatusBar/ImageBattleArmor");
        _imgState = _GetComponent<Image>("ButtonCharacterPicRect/Content/ImageCharacterShadow/ImageSkillCDFull/ImageStateRetreat");
        _imgJob = _GetComponent<Image>("ButtonCharacterPicRect/Content/ImageCharacterShadow/ImageSkillCDFull/ImageprofessionSapper/ImageJob");
        _imgMaskEscape = _GetComponent<Image>("ImageInEscape");
        _imgMaskOnVehicle = _GetComponent<Image>("ImageInVehicle");
        _btn = _GetComponent<Button>("ButtonCharacterPicRect");

        _imgDead = _GetComponent<Image>("ImageDead");
        _imgSelect = _GetComponent<Image>("ButtonCharacterPicRect/Content/ImageCharacterShadow/ImageSkillCDFull/ImageSelected");

        _imgEvacuate = _GetComponent<Image>("ImageRetreatBg");
        // The evacuation backdrop starts hidden and only the evacuation event for this card's unit
        // turns it on; nothing in this class hides it again.
        _imgEvacuate.gameObject.SetActiveEx(false);
        _RegisterEvents();
    }

    protected override void OnRelease()
    {
        base.OnRelease();
        _UnregisterEvents();
    }

    #region event

    /// <summary>
    /// 事件注册
    /// </summary>
    private void _RegisterEvents()
    {
        EventManager.Instance.Register<EDMoraleStateChange>(EventManager.EventName.EnterNewMoraleStat, OnActionStatusChange);
        EventManager.Instance.Register<UnitCharacter>(EventManager.EventName.CharacterEvacuate, _OnCharacterEvacuate);
    }

    /// <summary>
    /// 事件取消注册
    /// </summary>
    private void _UnregisterEvents()
    {
        EventManager.Instance.Unregister<EDMoraleStateChange>(EventManager.EventName.EnterNewMoraleStat, OnActionStatusChange);
        EventManager.Instance.Unregister<UnitCharacter>(EventManager.EventName.CharacterEvacuate, _OnCharacterEvacuate);
    }


    private void OnActionStatusChange(EDMoraleStateChange ed)
    {
    }

    private void _OnCharacterEvacuate(UnitCharacter unitCharacter)
    {
        if (unitCharacter != null)
        {
            // The event fires for every evacuating character, so only the one whose ID equals this
            // card's uid shows the backdrop.
            if (unitCharacter.GetID() == uid)
            {
                _imgEvacuate.gameObject.SetActiveEx(true);
            }
        }
    }

    public override void SetSelect(bool isSelect = false)
    {
        _imgSelect.gameObject.SetActiveEx(isSelect);
    }

    public override void ClearClickBind()
    {
        base.ClearClickBind();
        _btn.onClick.RemoveAllListeners();
    }

    /// <summary>
    /// Each call adds one more listener and keeps the earlier ones, so a click runs every bound
    /// action until ClearClickBind removes them all.
    /// </summary>
    public override void AddClick<T>(Action<T> action, T param)
    {
        _btn.onClick.AddListener(() =>
        {
            action?.Invoke(param);
        });
    }

    #endregion

    /// <summary>
    /// 刷新头像
    /// </summary>
    private async void _RefreshIcon()
    {
        string spritePath = "";
        // 此处是 npc or character 头像
        if (_isNpc)
        {
            // An NPC without config keeps whatever sprite the head image already had.
            if (_npcData == null)
                return;
            spritePath = CommonUtils.GetNPCHeadPicPath(_npcData.ConfigId);
        }
        else
        {
            // Character portraits come from the role ID plus the current skin, so a skin change
            // needs another Refresh.
            spritePath = CommonUtils.GetCharacterPicPath(_characterDataInfo.Cfg.RoleID, CommonUtils.ECharacterPicPathType.HeadPic, (int)_characterDataInfo.SkinID);
        }

        // The method is async void: Refresh returns before the sprite arrives, and the sprite is
        // assigned whenever loading finishes.
        _imgHead.sprite = await LoadAssetAsync<Sprite>(spritePath);
    }

    /// <summary>
    /// 刷新编号
    /// </summary>
    private void _RefreshNumber()
    {
        // The sprite is chosen by the unit's UI index and taken from assets that are already
        // preloaded; nothing is loaded here.
        string imgNumberPath = LevelUIManager.GetNumberImgPath(unit.unitUIData.uiIndex);
        _imgNumber.sprite = AssetManager.Instance.GetPreLoadResult<Sprite>(imgNumberPath);
    }

    /// <summary>
    /// 刷新职业
    /// </summary>
    private void _RefreshJob()
    {
        string imgJobPath = "";
        // NPCs turn their configured job enum into a sprite path, while characters pass their
        // config ID. An NPC without config leaves the path empty, and the job image is still
        // switched on below.
        if (_isNpc)
        {
            if (_npcData != null)
            {
                cfg.CharacterCfg.Ejob job = _npcData.Job;
                imgJobPath = JobHelper.GetJobSpritePathFight(job);
            }
        }
        else
        {
            imgJobPath = JobHelper.GetJobSpritePathFight(_characterDataInfo.ID);
        }

        _imgJob.sprite = AssetManager.Instance.GetPreLoadResult<Sprite>(imgJobPath);
        _imgJob.gameObject.SetActiveEx(true);
    }

    private void _RefreshInfo()
    {
        _maxHp = unit.aliveData.maxHp;
        _maxShield = unit.aliveData.maxShield;
    }

    /// <summary>
    /// 更新血条
    /// </summary>
    private void _UpdateBar()
    {
        // Once the unit is dead this branch is skipped, so the bars keep their last values. Fill
        // is current value over maximum; for example, 150 of 300 HP gives 0.5.
        if (unit != null && !unit.statusData.isDead)
        {
            _imgHpBar.fillAmount = (float)unit.aliveData.currentHp / unit.aliveData.maxHp;
            _imgShieldBar.fillAmount = (float)unit.aliveData.currentShield / unit.aliveData.maxShield;
        }
    }

    /// <summary>
    /// 更新状态图标
    /// </summary>
    private void _UpdateState()
    {
        if (unit != null)
        {
            if (!unit.statusData.isDead)
            {
                // Retreat is checked before suppression, so a unit in both states shows the
                // retreat icon.
                if (unit.statusData.isInRetreat)
                {
                    _imgState.sprite = AssetManager.Instance.GetPreLoadResult<Sprite>("Assets/Art_Out/UI/Texture/CommonTextures/CharacterStatus/InHead/UI_Battle_State_Retreat.png");
                    _imgState.gameObject.SetActiveEx(true);
                    return;
                }
                else if (_unitCharacter.runtimeData.isInSuppressed)
                {
                    _imgState.sprite = AssetManager.Instance.GetPreLoadResult<Sprite>("Assets/Art_Out/UI/Texture/CommonTextures/CharacterStatus/InHead/UI_Battle_State_Suppress.png");
                    _imgState.gameObject.SetActiveEx(true);
                    return;
                }
            }
        }

        _imgState.gameObject.SetActiveEx(false);
    }

    /// <summary>
    /// 更新遮罩
    /// </summary>
    private void _UpdateMask()
    {
        if (unit != null)
        {
            // Dead takes priority over every other overlay. A living unit shows the vehicle
            // overlay ahead of the escape overlay, and never both at once.
            if (unit.statusData.isDead)
            {
                _imgMaskEscape.gameObject.SetActiveEx(false);
                _imgMaskOnVehicle.gameObject.SetActiveEx(false);
                _imgDead.gameObject.SetActiveEx(true);
            }
            else
            {
                _imgDead.gameObject.SetActiveEx(false);
                if (unit.statusData.isInVehicle)
                {
                    _imgMaskEscape.gameObject.SetActiveEx(false);
                    _imgMaskOnVehicle.gameObject.SetActiveEx(true);
                }
                else if (_unitCharacter.statusData.isInRetreat)
                {
                    _imgMaskEscape.gameObject.SetActiveEx(true);
                    _imgMaskOnVehicle.gameObject.SetActiveEx(false);
                }
                else
                {
                    _imgMaskEscape.gameObject.SetActiveEx(false);
                    _imgMaskOnVehicle.gameObject.SetActiveEx(false);
                }
            }
        }
    }

    private void _UpdateSkillCD()
    {
    }
}
