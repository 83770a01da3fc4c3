/*
 * Drives an enemy building's overhead bar: an HP fill, buff icons and a weapon-progress ring, kept
 * hidden for buildings whose config says they cannot be destroyed. SetUid finds the child objects,
 * binds the unit and starts with the bar hidden. Update shows the bar, scaled to the camera, only
 * while SetShow(true) is in effect and no more than SHOW_TIME seconds have passed since the
 * building's HP last changed. A paused level stops that timer. UpdateCircle is called from outside
 * and hides the ring for buildings that will not attack or that need an operating unit.
 */
using System;
using System.Collections.Generic;
using Framework;
using GamePlay.Fight.Core;
using GamePlay.Fight.Weapon;
using Gameplay;
using Gameplay.Level;
using Gameplay.Building;
using PhxhSDK;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;
using UnityEngine.Experimental.GlobalIllumination;
 
using TMPro;
using Gameplay.Character;
using Gameplay.Buff;
using Gameplay.Unit;
 

public class UIEnemyBuildingStateBar : UIUnitStateBar
{

    /// <summary>
    /// Seconds, compared against showTimer, which sums Time.deltaTime.
    /// </summary>
    private const float SHOW_TIME = 3f;
    private uint uid = 0;
    public Image Image_HP;
    public Image Image_Armor;
    public GameObject BuffRoot;
    public GameObject BuffTemp;
    public TMP_Text Text_Order;
    private Dictionary<BaseBuff, GameObject> _dicBuffObjs = new Dictionary<BaseBuff, GameObject>();
    private List<GameObject> _buffObjList = new List<GameObject>();

    private GameUnit _unit;
    private UnitBuild unitBuild;
    private int _curHp = -1;
    private int m_totalHP = 0;
    public GameObject AttackedArrow;
    /// <summary>
    /// Seconds since HP last changed. It resets to zero on any change and holds still while the
    /// level is paused.
    /// </summary>
    private float showTimer;
    private int lastHp;
    private bool isShow;

    private void Update()
    {
        // These checks run before the battle and UI checks, so an unbound or indestructible
        // building stays hidden even outside battle.
        if (unitBuild == null)
        {
            gameObject.IsScaleShow(false);
            return;
        }
        if (!unitBuild.configData.rawConfig.CanBeDestroy) {
            gameObject.IsScaleShow(false);
            return;
        }
        
        if (UIManager.Instance.disableUILogic) return;

        Level level = LevelManager.Instance.CurrentLevel;
        if (level == null) return;
        if(!LevelManager.Instance.CurrentLevel.IsInBattle()) return;
        if(ValueValidator.IsIdValid(uid)==false) return;
        if(!gameObject||!gameObject.activeSelf) return;
        if(_unit == null) return;
        if (level.GetSpeed() <= 0) return; //如果是暂停则不执行逻辑
        
        // 第一步，累计未受伤害的时间，用于自动隐藏血条
        showTimer += Time.deltaTime;
        
        if (m_totalHP <= 0) m_totalHP = _unit.aliveData.maxHp + _unit.aliveData.maxShield;
        
        int hp = _unit.aliveData.currentHp;
        // Any HP change, damage or healing, restarts the visibility window.
        if (lastHp != hp)
        {
            lastHp = hp;
            showTimer = 0f; //如果播放受影响则重置为0，也就是如果这个单位没受影响，在stateTime秒之后将隐藏
        }
        
        if (_curHp != hp)
        {
            // Divides by the live maxHp, so hp 40 of 80 fills 0.5.
            Image_HP.fillAmount = ((float)hp) / (_unit.aliveData.maxHp);
            _curHp = hp;
        }

        // 第二步：根据显示状态显示或隐藏
        if (isShow && showTimer <= SHOW_TIME)
        {
            gameObject.IsScaleShow(true);
            CommonUtils.SetScaleWithCameraOrgSize(gameObject);
        }
        else //否则自动隐藏
        {
            gameObject.IsScaleShow(false);
        }
    }


    private void OnDestroy()
    {
        ReleaseAssets();
    }
    
    /// <summary>
    /// Unlike the character bar, there is no empty-path check here; duplicate buffs are still
    /// skipped.
    /// </summary>
    void _AddStateObj(Gameplay.Buff.BaseBuff buff,string iconPath)
    {
        if (_dicBuffObjs.ContainsKey(buff)) return;
        GameObject go = GameObject.Instantiate(BuffTemp, BuffRoot.transform);
       
        go.SetActiveEx(true);
        Image img = go.GetComponent<Image>();
      
        _AsyncSet(img);
        // Local function that captures iconPath. After loading, it sizes the image to the sprite's
        // native size. On a null sprite it logs and leaves the image as it is.
        async void _AsyncSet(Image  img)
        {
            Sprite sprite = await GetAssetAsync<Sprite>(iconPath);
            if (sprite == null)
            {
            
                DebugUtil.LogError("无法获取到BuffIcon，图片路径:" + iconPath);
                return;
            }
            img.sprite = sprite;
            img.SetNativeSize();
        }

        _dicBuffObjs.TryAdd(buff,go);//防止位移buff导致的重复添加
        _buffObjList.Add(go);

    }

    void _RemoveStateObj(Gameplay.Buff.BaseBuff buff)
    {
        if(_dicBuffObjs.TryGetValue(buff,out GameObject BuffGO))
        {
            _buffObjList.Remove(BuffGO);
            GameObject.DestroyImmediate(BuffGO);
            _dicBuffObjs.Remove(buff);
        }
    }



    void _Init()
    {
        Image_HP = _GetComponent<Image>("Image_UI_CharacterStateBar_BG/Image_UI_EnemyStateBar_HP");
        Image_Armor = _GetComponent<Image>("Image_UI_CharacterStateBar_BG/Image_UI_EnemyStateBar_HP");
        BuffRoot = _FindObj("Image_UI_CharacterStateBar_BG/BuffAndJob/Buff");
        BuffTemp = _FindObj("Image_UI_CharacterStateBar_BG/BuffAndJob/State");
        Image_CircleBg = _GetComponent<Image>("Image_CircleBg");
        Image_AttackInterval = _GetComponent<Image>("Image_CircleBg/Image_AttackInterval");
        Image_Reloading = _GetComponent<Image>("Image_CircleBg/Image_Reloading");
        Image_RasingWeapon = _GetComponent<Image>("Image_CircleBg/Image_RasingWeapon");
        AttackedArrow = _FindObj("Image_AttackTarget");
    }

    /// <summary>
    /// Shows the arrow only when a unit is selected and that unit's target enemy is this building.
    /// </summary>
    void _UpdateAttackTarget()
    {
        var selectUnit = LevelManager.Instance.CurrentLevel.selectUnit;
        if (selectUnit == null)
        {
            AttackedArrow.SetActiveEx(false);
            return;
        }
        var unit = GameUnitManager.instance.infightUnits.Search(uid);
        if (unit != null && selectUnit.controlData.targetEnemy == unit)
            AttackedArrow.SetActiveEx(true);
        else
            AttackedArrow.SetActiveEx(false);
    }
    
    public void SetShow(bool isShow)
    {
        this.isShow = isShow;
    }


    public override void SetUid(uint inputUid)
    {
        uid = inputUid;
        _Init();
        // With no unit found, only the uid and the child lookups are kept.
        _unit = GameUnitManager.instance.infightUnits.Search(inputUid);
        if (_unit == null) return;
        unitBuild = (UnitBuild)_unit;
        if (unitBuild == null) return;
        m_totalHP = unitBuild.aliveData.maxHp + unitBuild.aliveData.maxShield;
        _dicBuffObjs.Clear();
        _buffObjList.Clear();
        // Seeding lastHp with the current HP stops the first Update from counting it as a change.
        // A showTimer of 3 equals SHOW_TIME, so the first deltaTime pushes it past the limit and
        // the bar starts hidden.
        lastHp = _unit.aliveData.currentHp;
        showTimer = 3f;
        isShow = false;
    }
    
    public override void AddState(BaseBuff buff)
    {
        var cfg = buff.configData;
        var path = CommonUtils.GetBuffIconPath(cfg.BuffDisplayIcon, 2);
        _AddStateObj(buff,path);
    }

    public override void RemoveState(BaseBuff buff)
    {
        _RemoveStateObj(buff);
    }

    public override void SetAttackedArrow(bool isShow)
    {
    }


    /// <summary>
    /// Fills are written on every qualifying call, without the 0.05 threshold that the character
    /// bar uses.
    /// </summary>
    public override void UpdateCircle(GameUnit unit)
    {
        if (unit == null) return;
        if (gameObject == null) return;
        if (unit.statusData.isDead) return;
        if (!Image_CircleBg?.gameObject) return;
        if (!Image_AttackInterval?.gameObject) return;
        if (!Image_Reloading?.gameObject) return;
        if (!Image_RasingWeapon?.gameObject) return;
        
        // 如果是建筑，有攻击力没才显示攻击进度条
        var unitBuild = unit as UnitBuild;
        // A building that will not attack has no ring. A building that needs an operating unit has
        // its progress shown on the operator's character bar instead.
        if (unitBuild != null)
        {
            if(!unitBuild.buildWeapon.willAttack)
            {
                Image_CircleBg.gameObject.SetActiveEx(false);
                return;
            }

            if (unitBuild.buildWeapon.needHandleUnit)
            {
                Image_CircleBg.gameObject.SetActiveEx(false);
                return;
            }
        }
        
        var weaponData = unit.fightData.mainWeaponData;
            
        // Phases are tried in order: attack end, reload, then raise. Each applies only while its
        // progress is strictly between 0 and 1, and anything else hides the ring background.
        if(weaponData!=null && weaponData.isInAttackEnd && weaponData.attackEndProgress<1 && weaponData.attackEndProgress > 0)
        {
            Image_CircleBg.gameObject.SetActiveEx(true);
            Image_AttackInterval.gameObject.SetActiveEx(true);
            Image_Reloading.gameObject.SetActiveEx(false);
            Image_RasingWeapon.gameObject.SetActiveEx(false);
            Image_AttackInterval.fillAmount = weaponData.attackEndProgress;
        }
        else if (weaponData!=null && weaponData.isInReloading && weaponData.reloadProgress < 1 && weaponData.reloadProgress > 0)
        {
            Image_CircleBg.gameObject.SetActiveEx(true);
            Image_Reloading.gameObject.SetActiveEx(true);
            Image_AttackInterval.gameObject.SetActiveEx(false);
            Image_RasingWeapon.gameObject.SetActiveEx(false);
            Image_Reloading.fillAmount = weaponData.reloadProgress;
        }
        else if (weaponData!=null && weaponData.isInRaisingWeapon && weaponData.raiseWeaponProgress < 1 && weaponData.raiseWeaponProgress > 0)
        {
            Image_CircleBg.gameObject.SetActiveEx(true);
            Image_Reloading.gameObject.SetActiveEx(false);
            Image_AttackInterval.gameObject.SetActiveEx(false);
            Image_RasingWeapon.gameObject.SetActiveEx(true);
            Image_RasingWeapon.fillAmount = weaponData.raiseWeaponProgress;
        }
        else
        {
            Image_CircleBg.gameObject.SetActiveEx(false);
        }
    }
}
