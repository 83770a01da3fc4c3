/*
 * Draws a friendly character's overhead status bar: health, shield and morale fills, profession
 * and order icons, buff icons, a protected marker, a retreat button and a circular weapon-progress
 * ring. SetUid must be called before the bar shows anything useful. It runs Init to find child
 * images, looks the unit up by uid and lays out the HP and armor widths from config. Update then
 * polls the unit's alive data every frame during battle. The HP and morale fills are rewritten
 * only when they differ from cached values, which start at -1 so the first frame always draws.
 * AddState and RemoveState keep a buff-to-icon dictionary and an icon list in step, while
 * UpdateCircle is driven from outside with the unit whose weapon timing to show.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using Framework;
using FrameWork;
using Gameplay;
using GamePlay.Fight.Core;
using Gameplay.Level;
using Gameplay.Building;
using PhxhSDK;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Gameplay.Character;
using MagicaCloth2;
using Gameplay.Buff;
using Gameplay.Unit;
using GamePlay.Fight.BlackBoard;
using Main;
using Main.BlackBoard;
 

public class UICharacterStateBar : UIUnitStateBar
{
    public Image Image_HP;
    public Image Image_Armor;
    public Image Image_Morale;
    public Image Image_Profession;
    public TMP_Text Text_Order;
    public GameObject BuffRoot;
    public GameObject BuffTemp;
    public Image Image_Order;
    public GameObject Arrow;
    public GameObject Flag;
    public Image Image_Hp_BG;
    public GameObject ShowRoot;
    /// <summary>
    /// Unit id set by SetUid. Update, the retreat button and the protected marker look the unit up
    /// by it, and Update does nothing while it is invalid.
    /// </summary>
    private uint uid = 0;
    /// <summary>
    /// Maps each displayed buff to its icon object, so a buff is drawn once and its icon can be
    /// destroyed on removal. _buffObjList holds the same objects in insertion order.
    /// </summary>
    private Dictionary<BaseBuff, GameObject> _dicBuffObjs = new ();
    private List<GameObject> _buffObjList = new ();
    private float _lastFill = -1;	
    private int m_totalHP = 0;
    /// <summary>
    /// Morale denominator for both the fill and the danger threshold. It comes from config in
    /// SetUid, or from the live maxMorale on the first Update if it is still zero, and is not
    /// refreshed afterwards.
    /// </summary>
    private int m_totalMorale = 0;
    /// <summary>
    /// Records which morale sprite is current, so the sprite is swapped only when morale crosses
    /// the 30 percent line.
    /// </summary>
    private bool m_isInDanger = false;
    private Button _btnRetreat;
    private GameObject _goProtected;
    /// <summary>
    /// Values cached from the last draw. Real data never equals -1, so the first Update writes
    /// every fill.
    /// </summary>
    private int _curHp = -1;
    private int _curShield = -1;
    private int _curMorale = -1;
    private int _maxMorale = -1;
    private int _maxShield = -1;
    private int _maxHp = -1;
    /// <summary>
    /// Last progress values written to the ring images. UpdateCircle compares against them to skip
    /// changes of 0.05 or less.
    /// </summary>
    private float _attackEndProgress = -1;
    private float _reloadProgress = -1;
    private float _raiseWeaponProgress = -1;
    private GameUnit _unit;
    /// <summary>
    /// Buff whose name popup is showing, and the popup object itself; RemoveShowBuff clears both.
    /// </summary>
    private BaseBuff _cacheShowBuff;
    private GameObject _goShowBuff;
    private float _bulletFill = -1;
    /// <summary>
    /// Milliseconds, as UniTask.Delay takes them, so the name popup lasts 1.25 seconds.
    /// </summary>
    private const int SHOW_BUFF_TIME = 1250;
    private Image image_Shield;
    private Image _imgBullet;
    /// <summary>
    /// Finds the ring, retreat button, protected marker, popup root, bullet and shield images,
    /// which Init does not look up, and binds the retreat click. Awake runs before any SetUid call,
    /// so these references are in place for Update.
    /// </summary>
    void Awake()
    {
        Image_CircleBg = _GetComponent<Image>("Mask/Image_CircleBg");
        Image_AttackInterval = _GetComponent<Image>("Mask/Image_CircleBg/Image_AttackInterval");
        Image_Reloading = _GetComponent<Image>("Mask/Image_CircleBg/Image_Reloading");
        Image_RasingWeapon = _GetComponent<Image>("Mask/Image_CircleBg/Image_RasingWeapon");
        _btnRetreat = _GetComponent<Button>("Mask/Button_Retreat");
        _goProtected = _FindObj("Mask/Image_UI_CharacterStateBar_BG/Image_Target");
        ShowRoot = _FindObj("Mask/Image_UI_CharacterStateBar_BG/BuffAndJob/ShowRoot");
        _imgBullet = _GetComponent<Image>("Mask/Image_Mask/Image_Bullet");
        image_Shield = _GetComponent<Image>("Mask/Image_Mask/Image_Shield");
        _imgBullet.color = Color.green;
        BindButton(_btnRetreat, _OnClickRetreat);
    }

    void Update()
    {
        // Each guard returns before the unit is touched: UI logic disabled, not in battle, no
        // valid uid, hidden object, or no unit found when SetUid ran.
        if (UIManager.Instance.disableUILogic)  return;
        if(!LevelManager.Instance.CurrentLevel.IsInBattle()) return;
        if(!ValueValidator.IsIdValid(uid)) return;
        if(!gameObject.activeSelf) return;
        if (_unit == null) return;
        // Falls back to the live maximum when SetUid left no total, for example for a unit that is
        // not a UnitCharacter.
        if (m_totalMorale <= 0)m_totalMorale  = _unit.aliveData.maxMorale;
        int hp = _unit.aliveData.currentHp;
        int shield = _unit.aliveData.currentShield;
        int morale = _unit.aliveData.currentMorale;
        int maxShield = _unit.aliveData.maxShield;
        int maxHp = _unit.aliveData.maxHp;
        int maxMorale = _unit.aliveData.maxMorale;
        // A shield above its maximum extends the total. With maxHp 100 and maxShield 50, a shield
        // of 70 gives 170 and a shield of 30 gives 150.
        if (shield > maxShield)
        {
            m_totalHP = maxHp + shield;
        }
        else//到这里的话，minShield一定不会 > maxShield, 
        {
            m_totalHP = maxHp + maxShield;
        }
        // The widths are laid out again only when a maximum changes. _InitHpAndArmor stores the
        // new maxima, so the hp check below uses a flag taken before the call.
        bool maxChanged = maxShield != _maxShield || maxHp != _maxHp;
        if(maxChanged) _InitHpAndArmor(maxHp,maxShield);
        if (shield > maxShield)
        {
            m_totalHP = maxHp + shield;
        }
        else//到这里的话，minShield一定不会 > maxShield, 
        {
            m_totalHP = maxHp + maxShield;
        }
        // maxChanged forces a redraw even when hp is unchanged, because the ratio shifts with the
        // maximum.
        if (_curHp != hp || maxChanged)
        {
            if (maxHp > 0)
            {
                // The bullet image fills from 0.5 to 0.75 with health. For example, hp 60 of 100
                // gives 0.6 on the bar and 0.5 + 0.6 * 0.25 = 0.65 on the bullet.
                Image_HP.fillAmount = ((float)hp) / maxHp;
                _imgBullet.fillAmount = 0.5f + Image_HP.fillAmount * 0.25f;
            }
            else
            {
                // A zero maximum would divide by zero, so the bar is emptied and the bullet sits
                // at its 0.5 base.
                Image_HP.fillAmount = 0;
                 _imgBullet.fillAmount = 0.5f;
            }
            _curHp = hp;
            _maxHp = maxHp;
        }
        
        if (_curShield != shield ||maxShield == _maxShield )
        {
            if (maxShield > 0)
            {
                Image_Armor.fillAmount = ((float)shield) / maxShield;
                // The shield image covers a quarter of a turn. Shield 25 of 50 gives 0.5 on the
                // armor bar and 0.125 here.
                image_Shield.fillAmount = Image_Armor.fillAmount * 0.25f;
            }
            else 
            {
                Image_Armor.fillAmount = 0;
                image_Shield.fillAmount = 0f;
            }
            _curShield = shield;
            _maxShield = maxShield;
        }
        
        if (maxMorale != _maxMorale || morale != _curMorale)
        {
            if (m_totalMorale > 0)
            {
                    // Divides by m_totalMorale rather than the live maxMorale, so morale 30
                    // against a total of 100 fills 0.3.
                    Image_Morale.fillAmount = (float)morale / (float)(m_totalMorale);
            }
            else
            {
                Image_Morale.fillAmount = 0;
            }
            _maxMorale = maxMorale;
            _curMorale = morale;
        }
        
        // Danger starts at or below 30 percent of m_totalMorale and ends above it. With a total of
        // 100, morale 30 switches to the danger sprite and 31 switches back. The sprites come from
        // preloaded assets, so the swap happens in the same frame.
        if (!m_isInDanger)
        {
            if ((float)morale <= (float)(m_totalMorale) * 0.3)
            {
                m_isInDanger = true;
                Image_Morale.sprite = Singlenton<AssetManager>.Instance.GetPreLoadResult<Sprite>(LevelUIManager.GetMoralePic(m_isInDanger));
            }
        }
        else
        {
            if ((float)morale > (float)(m_totalMorale) * 0.3)
            {
                m_isInDanger = false;
                Image_Morale.sprite = Singlenton<AssetManager>.Instance.GetPreLoadResult<Sprite>(LevelUIManager.GetMoralePic(m_isInDanger));
            }
        }
        _UpdateBullet();
        _UpdateRetreat();
    }

    private void OnDestroy()
    {
        ReleaseAssets();
    }


    /// <summary>
    /// Async void, so callers do not wait for it. On a null sprite it logs the path and leaves the
    /// image's current sprite in place.
    /// </summary>
    async private void _AsyncSet(Image img,string iconPath)
    {
        Sprite sprite = await GetAssetAsync<Sprite>(iconPath);
        if (sprite == null)
        { 
            DebugUtil.LogError("无法获取到BuffIcon，图片路径:" + iconPath);
            return;
        }
        img.sprite = sprite;
     
    }

    /// <summary>
    /// An empty path or an already tracked buff adds nothing. Otherwise the template is cloned
    /// under BuffRoot and shown at once, and _AsyncSet fills in its sprite later.
    /// </summary>
    void _AddStateObj(BaseBuff buff,string iconPath)
    {
        if(iconPath == "") return;
        if(_dicBuffObjs.ContainsKey(buff)) return;
        GameObject go = GameObject.Instantiate(BuffTemp, BuffRoot.transform);
        go.SetActiveEx(true);
        Image img = go.GetComponent<Image>();
        _AsyncSet(img,iconPath);
        
        // A buff that is already tracked returns above, so each buff has a single icon object.
        _dicBuffObjs.TryAdd(buff, go);//防止位移buff导致的重复添加
        _buffObjList.Add(go);
    }

    /// <summary>
    /// Unknown buffs are ignored. A tracked icon is dropped from both collections and destroyed
    /// immediately, so it is gone within the same frame.
    /// </summary>
    void _RemoveStateObj(BaseBuff buff)
    {
        if(_dicBuffObjs.TryGetValue(buff,out var BuffGO))
        {
            _buffObjList.Remove(BuffGO);
            GameObject.DestroyImmediate(BuffGO);
            _dicBuffObjs.Remove(buff);
        }
    }
  

    /// <summary>
    /// 展示具有名称的buff，
    /// </summary>
    /// <param name="buff"></param>
    async void ShowBuff(BaseBuff buff)
    {
        // Buffs with an empty description get no popup. The popup prefab comes from preloaded
        // assets and its name image is loaded by description. After SHOW_BUFF_TIME, RemoveShowBuff
        // destroys whichever popup is current at that moment.
        if (buff.configData.BuffDesc == "") return;
        if (_cacheShowBuff != null)
        {
            RemoveShowBuff();
            _cacheShowBuff = buff;
        }
        // A popup already on screen is reused, so a second call during the delay skips creation
        // and only waits and removes.
        if (_goShowBuff == null)
        {
            var prefab = Singlenton<AssetManager>.Instance.GetPreLoadResult<GameObject>("Assets/Art_Out/UI/GFX/UI_GFX_Ground_att.prefab");
            GameObject go = GameObject.Instantiate(prefab, ShowRoot.transform);
            go.transform.localScale = new Vector3(1,1,1);
            go.transform.localPosition = new Vector3(0,0,0);
            Image img = CommonUtils.GetComponent<Image>(go, "2D/Image");
            Sprite sprite = await GetAssetAsync<Sprite>($"Assets/Art_Out/UI/Texture/UI_Pic_Level/BuffNamePic/{buff.configData.BuffDesc}.png");
            img.sprite = sprite;
            go.SetActiveEx(true);
            _goShowBuff = go;
        }
        await UniTask.Delay(SHOW_BUFF_TIME);
        RemoveShowBuff();

    }

    /// <summary>
    /// With nothing showing, this only resets the two fields.
    /// </summary>
    void RemoveShowBuff()
    {
        _cacheShowBuff = null;
        if(_goShowBuff) GameObject.DestroyImmediate(_goShowBuff);
        _goShowBuff = null;
    }

    /// <summary>
    /// Hides the retreat button whenever the unit is still among the in-fight units. When the unit
    /// is not found, the button keeps its current state.
    /// </summary>
    void _UpdateRetreat()
    {
        if (!_btnRetreat) return;
        var unit = GameUnitManager.instance.infightUnits.Search(uid);
        if (unit != null)
        {
            _btnRetreat.gameObject.SetActiveEx(false);
            return;
        }
    }

    /// <summary>
    /// Sends EV_REMOVE_UNIT_CLICK with the unit found by uid, which is null if the unit has left
    /// the in-fight units.
    /// </summary>
    void _OnClickRetreat()
    {
        var unit = GameUnitManager.instance.infightUnits.Search(uid);
        Singlenton<EventManager<EventManager.EventName>>.Instance.Send(EventManager.EventName.EV_REMOVE_UNIT_CLICK, unit);
    }

    /// <summary>
    /// Shows the marker only for a unit of the Self troop that cannot be controlled. No level, no
    /// unit, or any other unit hides it.
    /// </summary>
    void _SetIsProtected()
    {
        if(!_goProtected) return;
        var level = LevelManager.Instance.CurrentLevel;
        if (level != null)
        {
            var unit = GameUnitManager.instance.infightUnits.Search(uid);
            if (unit != null)
            {
              
                if (unit.commonData.troopId == ETroopsId.Self&&!unit.commonData.canControl)//士兵buff回复阵地保卫
                {
                    _goProtected.SetActiveEx(true);
                    return;
                } 
              
            }
        }
        _goProtected.SetActiveEx(false);

    }

    void _UpdateBullet()
    {
    }

    /// <summary>
    /// Stores the maxima before any early return, so Update's change check sees them even when
    /// layout is skipped.
    /// </summary>
    void _InitHpAndArmor(int maxHp,int maxArmor)
    {
        _maxShield = maxArmor;
        _maxHp = maxHp;

        // 优先分配护盾与生命值宽度
        if (!Image_Hp_BG) return;
        {
            // Returns before the division, so a zero total leaves the widths untouched.
            if (maxHp + maxArmor == 0)
            {
               
                return;
            }

          
            // Splits the background width by each part's share of the combined maximum. Width 200
            // with maxHp 150 and maxArmor 50 gives 150 to HP and 50 to armor.
            float percentHp = (float)maxHp /(maxHp + maxArmor);
            float percentArmor = (float)maxArmor /(maxHp + maxArmor);
            RectTransform rectBg = Image_Hp_BG.GetComponent<RectTransform>();
            RectTransform rectHp = Image_HP.GetComponent<RectTransform>();
            RectTransform rectArmor = Image_Armor.GetComponent<RectTransform>();
            
            float width = rectBg.rect.width;
            rectHp.sizeDelta = new Vector2(width*percentHp,rectHp.sizeDelta.y);
            rectArmor.sizeDelta = new Vector2(width*percentArmor,rectArmor.sizeDelta.y);
        }
    }

  
    /// <summary>
    /// Finds the bars, icons, buff root and template, flag and HP background by child path. SetUid
    /// calls it first, so these fields are set before anything else reads them.
    /// </summary>
    public override void Init()
    {
        Image_HP = _GetComponent<Image>("Mask/Image_UI_CharacterStateBar_BG/Image_UI_EnemyStateBar_BG/Image_UI_EnemyStateBar_HP");
        Image_Armor = _GetComponent<Image>("Mask/Image_UI_CharacterStateBar_BG/Image_UI_EnemyStateBar_BG/Image_UI_EnemyStateBar_Armor");
        Image_Morale = _GetComponent<Image>("Mask/Image_UI_CharacterStateBar_BG/Image_UI_EnemyStateBar_Morale");
        Image_Profession = _GetComponent<Image>("Mask/Image_UI_CharacterStateBar_BG/BuffAndJob/Image_JobBg/Image_Job");
        BuffRoot = _FindObj("Mask/Image_UI_CharacterStateBar_BG/BuffAndJob/Buff");
        BuffTemp = _FindObj("Mask/Image_UI_CharacterStateBar_BG/BuffAndJob/State");
        Image_Order = _GetComponent<Image>("Mask/Image_UI_CharacterStateBar_BG/BuffAndJob/Image_SerialNumber");
        Flag = _FindObj("Mask/Image_UI_CharacterStateBar_BG/Image_Taget");
        Image_Hp_BG = _GetComponent<Image>("Mask/Image_UI_CharacterStateBar_BG/Image_UI_EnemyStateBar_BG");
         
    }
    /// <summary>
    /// Only a UnitCharacter gets config totals, profession and order icons, a buff reset, the
    /// protected marker and the width layout. Any other unit is just stored for Update.
    /// </summary>
    public override void SetUid(uint inputUid)
    {
        Init();
        uid = inputUid;
        _unit = GameUnitManager.instance.infightUnits.Search(uid);

        UnitCharacter cha = _unit as UnitCharacter;
        if (cha != null)
        { 
            m_totalHP = cha.runtimeData.configData.maxHp + cha.runtimeData.configData.maxShield;
            m_totalMorale = cha.runtimeData.configData.maxMorale;
            var jobCfg = cha.commonData.job;
            var jobIconPath = JobHelper.GetJobSpritePathFight(jobCfg);
            Image_Profession.sprite = Singlenton<AssetManager>.Instance.GetPreLoadResult<Sprite>(jobIconPath);
            var team = TeamManager.Instance.GetCharacterDataInfo(inputUid);
            if (team != null)
            {
                // The order icon is set only when the character has team data and a non-negative
                // uiIndex; otherwise the previous sprite stays.
                int index = cha.unitUIData.uiIndex;
                if (index >= 0)
                    Image_Order.sprite = Singlenton<AssetManager>.Instance.GetPreLoadResult<Sprite>(LevelUIManager.GetNumberImgPath(index));
            }
          
            _dicBuffObjs.Clear();
            _buffObjList.Clear();
            _SetIsProtected();
            _InitHpAndArmor(cha.runtimeData.configData.maxHp, cha.runtimeData.configData.maxShield);
        }
    }

    /// <summary>
    /// Turns the buff's display icon into a path and hands off to _AddStateObj, which drops
    /// duplicates and empty paths.
    /// </summary>
    public override void AddState(BaseBuff buff)
    {
        var cfg = buff.configData;
        string path = CommonUtils.GetBuffIconPath(cfg.BuffDisplayIcon,1);
        _AddStateObj(buff,path);
    }

    public override void RemoveState(BaseBuff buff)
    {
        _RemoveStateObj(buff);
    }

    public void ShowFlag(bool isShow)
    {
        if (Flag)
        {
            Flag.SetActiveEx(isShow);
        }
    }

    /// <summary>
    /// Called with the unit whose weapon timing to show. It returns without changes when the unit
    /// is missing or dead, or when any ring image is gone.
    /// </summary>
    public override void UpdateCircle(GameUnit curUnit)
    {
        GameUnit brightnessUnit = curUnit;
        if (brightnessUnit == null) return;
        if (gameObject == null) return;
        if (brightnessUnit.statusData.isDead) return;
        if (!Image_CircleBg?.gameObject) return;
        if (!Image_AttackInterval?.gameObject) return;
        if (!Image_Reloading?.gameObject) return;
        if (!Image_RasingWeapon?.gameObject) return;
        
        // 操控可攻击的机关时，显示机关武器的进度
        if (brightnessUnit.statusData.isInBuild)
        {
            // While the unit is inside a building whose weapon will attack and needs an operator,
            // the building's weapon data drives the ring instead of the character's.
            UnitBuild unitBuild = brightnessUnit.commonData.belongBuild;
            if (unitBuild.buildWeapon.willAttack && unitBuild.buildWeapon.needHandleUnit)
            {
                brightnessUnit = unitBuild;
            }
        }
        
        var weaponData = brightnessUnit.fightData.mainWeaponData;
            
        // Phases are checked in order: attack end, reload, then weapon raise. Each counts only
        // while its progress is strictly between 0 and 1. Otherwise the ring background is hidden
        // and the child images keep their last state.
        if(weaponData!=null && weaponData.isInAttackEnd && weaponData.attackEndProgress<1 && weaponData.attackEndProgress > 0)
        {
            Image_CircleBg.gameObject.SetActiveEx(true);
            Image_AttackInterval.gameObject.SetActiveEx(true);
            Image_Reloading.gameObject.SetActiveEx(false);
            Image_RasingWeapon.gameObject.SetActiveEx(false);
            // A fill is written only when it changes by more than 0.05. With 0.30 last written,
            // 0.34 is skipped and 0.36 is written.
            if (Mathf.Abs(_attackEndProgress - weaponData.attackEndProgress) > 0.05f)
            {
                Image_AttackInterval.fillAmount = weaponData.attackEndProgress;
                _attackEndProgress = weaponData.attackEndProgress;
            }
        }
        else if (weaponData!=null && weaponData.isInReloading && weaponData.reloadProgress < 1 && weaponData.reloadProgress > 0)
        {
            Image_CircleBg.gameObject.SetActiveEx(true);
            Image_Reloading.gameObject.SetActiveEx(true);
            Image_AttackInterval.gameObject.SetActiveEx(false);
            Image_RasingWeapon.gameObject.SetActiveEx(false);
            if (Mathf.Abs(_reloadProgress - weaponData.reloadProgress) > 0.05f)
            {
                Image_Reloading.fillAmount = weaponData.reloadProgress;
                _reloadProgress = weaponData.reloadProgress;
            }
        }
        else if (weaponData!=null && weaponData.isInRaisingWeapon && weaponData.raiseWeaponProgress < 1 && weaponData.raiseWeaponProgress > 0)
        {
            Image_CircleBg.gameObject.SetActiveEx(true);
            Image_Reloading.gameObject.SetActiveEx(false);
            Image_AttackInterval.gameObject.SetActiveEx(false);
            Image_RasingWeapon.gameObject.SetActiveEx(true);
            if (Mathf.Abs(_raiseWeaponProgress - weaponData.raiseWeaponProgress) > 0.05f)
            {
                Image_RasingWeapon.fillAmount = weaponData.raiseWeaponProgress;
                _raiseWeaponProgress = weaponData.raiseWeaponProgress;
            }
        }
        else
        {
            Image_CircleBg.gameObject.SetActiveEx(false);
        }
    }

    
}
