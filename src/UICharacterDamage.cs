/*
 * Shows floating damage numbers for one unit, using up to ten slot indices. Injured picks a random
 * slot that is not being shown. The first time a slot is used, it takes a text object for it from
 * TeamManager. It then fills in the damage or the block label and gives the slot two seconds and a
 * random offset. UpdateLogic is called by the owner each frame: it counts those timers down,
 * places each live object at its slot's offset and hides it when time runs out. Outside battle it
 * drops all timers at once. UpdateLogic reads _character, which only Injured sets, so Injured has
 * to run first.
 */
using TMPro;
using UnityEngine;
using RenterelSDK;
using System.Collections.Generic;
using cfg.SkillCfg;
using Gameplay;
using Gameplay.Character;
using Gameplay.Unit;
using Gameplay.Level;

/// <summary>
/// 角色伤害UI
/// </summary>
public class UICharacterDamage : MonoBehaviour
{
    /// <summary>
    /// 最大同时飘出字的个数
    /// </summary>
    const int MAX = 10;
    /// <summary>
    /// 飘字显示时长
    /// </summary>
    private const float MAX_EXIT = 2;
    GameObject _goTempNormal;
    GameObject _goTempCritical;
    /// <summary>
    /// Parent that every shown damage object is moved under, so the objects share this component's
    /// layout and scale.
    /// </summary>
    Transform _content;
    /// <summary>
    /// Unit last passed to Injured; while it is dead, UpdateLogic neither counts down nor moves
    /// anything.
    /// </summary>
    GameUnit _character;
    /// <summary>
    /// GetOffset draws the horizontal offset between offsetMinX and offsetMaxX.
    /// </summary>
    public float offsetMinX = -120f;
    public float offsetMaxX = 120f;

    //所有字的下标
    List<int> _damageL = new List<int>();
    //显示中的飘字（下标，剩余显示时间）
    Dictionary<int, float> _displayMap = new Dictionary<int, float>();
    /// <summary>
    /// Maps a slot index to its pooled text object. Entries are added on first use and kept until
    /// OnDestroy, so a slot reuses the same object later.
    /// </summary>
    Dictionary<int, GameObject> _goMap = new Dictionary<int, GameObject>();
    /// <summary>
    /// Maps a slot index to the offset rolled in Injured; the entry is removed when the slot's time
    /// runs out.
    /// </summary>
    Dictionary<int, Vector2> _posOffsetMap = new Dictionary<int, Vector2>();

    /// <summary>
    /// 初始化
    /// </summary>
    private void Awake()
    {
        _goTempNormal = transform.Find("Content/TxtDamage").gameObject;
        _content = transform.Find("Content");
    }

    /// <summary>
    /// 销毁
    /// </summary>
    void OnDestroy()
    {
        // Only the references are dropped here; the objects were registered with TeamManager under
        // this component's instance ID.
        _goMap.Clear();
    }

    /// <summary>
    /// 更新逻辑
    /// </summary>
    public void UpdateLogic()
    {
        if (_character.statusData.isDead) return;
        // Outside battle, each tracked slot's timer is dropped and the list is emptied, so the
        // next Injured call re-adds its slot from scratch.
        if (!Singlenton<LevelManager>.Instance.CurrentLevel.IsInBattle())
        {
            for (int i = 0; i < _damageL.Count; i++)
            {
                int key = _damageL[i];
                if (_displayMap.ContainsKey(key))
                {
                    _displayMap.Remove(key);
                    if (_goMap[key])
                    {
                    }
                }
            }
            _damageL.Clear();
        }
        else
        {
            for (int i = 0; i < _damageL.Count; i++)
            {
                var key = _damageL[i];
                if (_displayMap.ContainsKey(key))
                {
                    //显示时间
                    var time = _displayMap[key];
                    // A slot given 2 seconds loses Time.deltaTime each frame, so it lasts about
                    // 120 frames at 60 fps.
                    if (time > 0)
                    {
                        //显示时间减去帧间隔
                        _displayMap[key] -= Time.deltaTime;
                        Vector2 pos = GetDispPos(key);
                        // The stored offset is written directly as anchoredPosition, so the object
                        // sits relative to its anchors inside _content.
                        _goMap[key].GetComponent<RectTransform>().anchoredPosition = pos;
                        _goMap[key].gameObject.SetActiveEx(true);
                    }
                    else
                    {
                        //时间到,移除这个
                        _displayMap.Remove(key);
                        // The Unity bool check skips a destroyed object. The slot stays in
                        // _damageL and _goMap for reuse.
                        if (_goMap[key])
                        {
                            _goMap[key].SetActiveEx( false);
                            _posOffsetMap.Remove(key);
                        }
                    }
                }
            }
            //放缩
            CommonUtils.SetScaleWithCameraOrgSize(gameObject);
        }
    }

    /// <summary>
    /// 受伤
    /// </summary>
    /// <param name="damageData">伤害数据</param>
    /// <param name="curCharacter">角色表</param>
    public void Injured(EventDataGetDamaged damageData, GameUnit curCharacter, bool isSkillPutting = false)
    {
        int injuredValue = damageData.damage; //伤害值
        // A slot from 0 to 9, preferring one not on screen. When all ten are shown, it may return
        // a busy slot, whose text is then overwritten.
        int index = GetIndex();  //飘字下标

        _character = curCharacter;
        GameObject go;
        // A slot's first use takes an object from TeamManager and registers it under this
        // component's instance ID; later uses reuse it.
        if (_goMap.TryGetValue(index, out var g))
        {
            go = _goMap[index];
        }
        else
        {
            go = TeamManager.GetDamageTxtObj();
            TeamManager.AddShowTxtObj(gameObject.GetInstanceID(), go);
            _goMap.Add(index, go);
        }
        
        // Unity null check: if no object was obtained, or it was destroyed, nothing is shown.
        if (!go) return;

        TMP_Text text = go.transform.Find("TextDamage").GetComponent<TMP_Text>();
        TMP_Text textCri = go.transform.Find("TextCritDamage").GetComponent<TMP_Text>();
        TMP_Text textBlock = go.transform.Find("TextBlockDamage").GetComponent<TMP_Text>();
        //如果是暴击
        if (damageData.hitType == Gameplay.Bullet.EBulletHitType.Critical)
        {
            //暴击
            text = go.transform.Find("TextCritDamage").GetComponent<TMP_Text>();
            // After the swap, text is the crit label and textCri the normal one, so the code below
            // treats both hit types the same way.
            textCri = go.transform.Find("TextDamage").GetComponent<TMP_Text>();
        }
        //受格挡
        if (damageData.isBlocked)
        {
            //显示
            go.SetActiveEx(true);
            // Hits during a skill cast use font size 88; other hits use 33.
            textBlock.fontSize = isSkillPutting ? 88 : 33;
            textBlock.gameObject.SetActiveEx( true);
            text.gameObject.SetActiveEx( false);
            textCri.gameObject.SetActiveEx( false);
            // Reparenting under _content and resetting the scale to 1 fits the pooled object into
            // this unit's layout.
            go.transform.SetParent(_content);
            go.transform.localScale = new Vector3(1, 1, 1);
        }
        else
        {
            //设置显示伤害值
            text.text = "-" + injuredValue.ToString();
        }

        //如果该下标正在显示，刷新显示时间
        if (_displayMap.ContainsKey(index))
        {
            _goMap[index] = go;
            if (_goMap[index])
            {
                _goMap[index].gameObject.SetActiveEx(true);
            }
            // A hit on a slot that is already shown restarts its 2-second timer instead of adding
            // a second entry.
            _displayMap[index] = MAX_EXIT;
        }
        //否则加入显示
        else
        {
            _goMap[index].gameObject.SetActiveEx(true);
            _displayMap.Add(index, MAX_EXIT);
        }
        //如果列表中没有就加入
        int i = _damageL.IndexOf(index);
        if (i < 0)
        {
            // A count above MAX only logs an error; the index is added anyway.
            if (_damageL.Count > MAX)
            {
                //超过最大数量
                DebugUtil.LogError("==== 伤害飘字数量随机错误！！！ ====");
            }
            _damageL.Add(index);  
        } 
        else
        {
            _damageL[i] = index;
        }
        // A new offset is rolled on every hit, so a refreshed slot jumps to a new place.
        _posOffsetMap[index] = GetOffset();
        
        // Blocked hits were fully set up above; the rest configures only the damage text.
        if (damageData.isBlocked) return;

        //显示
        go.SetActiveEx(true);
        text.fontSize = isSkillPutting ? 88 : 33;
        text.gameObject.SetActiveEx(true);
        textCri.gameObject.SetActiveEx(false);
        textBlock.gameObject.SetActiveEx(false);
        go.transform.SetParent(_content);
        go.transform.localScale = new Vector3(1, 1, 1);
    }

    #region private

    /// <summary>
    /// 获取指定显示位置
    /// </summary>
    /// <param name="charc">要飘字的角色</param>
    /// <param name="idx"></param>
    /// <returns></returns>
    Vector3 GetDispPos(GameUnit charc, int idx)
    {
        // Adds the slot offset to the unit's world x and y, keeps its z, and converts the point to
        // UI screen coordinates using the main camera and the UI size.
        Vector3 pos = charc.transData.pos;
        Vector3 target;
        var offset = _posOffsetMap[idx];
        target.x = pos.x + offset.x;
        target.y = pos.y + offset.y;
        target.z = pos.z;
        Vector2 screenPos = UIUtils.WorldToUIScreen(target, Singlenton<CameraManager>.Instance.MainCamera, Singlenton<UIManager>.Instance.Size);
        return screenPos;
    }

    Vector2 GetDispPos(int idx)
    {
        // This overload returns the stored offset itself, with no world-to-screen conversion.
        Vector2 pos = _posOffsetMap[idx];
        return pos;
    }

    int GetIndex()
    {
        int index = GetRandom();
        return index;
    }

    /// <summary>
    /// 获取随机
    /// </summary>
    /// <returns></returns>
    int GetRandom()
    {
        // Integer Random.Range excludes MAX, so the draw is 0 to 9.
        int random = Random.Range(0, MAX);
        //如果已经没有可用的了,随机
        if (_displayMap.Count >= MAX)
            return random;

        //如果是否有随机数的下表已经在展示中,就再找一个随机数
        if (_displayMap.ContainsKey(random))
        {
            // Redraws until a free slot comes up. At least one slot is free here, so each try can
            // stop; with 9 of 10 shown, each try has a 1 in 10 chance.
            return GetRandom();
        }
        return random;
    }

    /// <summary>
    /// 获取随机偏移
    /// </summary>
    /// <returns></returns>
    Vector2 GetOffset()
    {
        float[] xPos = new float[2];
        xPos[0] = Random.Range(offsetMinX, -100);
        xPos[1] = Random.Range(100, offsetMaxX);

        //向量的偏移是向量的随机数
        Vector2 dir = new Vector2(Random.Range(offsetMinX, offsetMaxX),Random.Range(-20f, 40f));
        // The result has x between offsetMinX and offsetMaxX and y between -20 and 40, for example
        // (-35, 12).
        return dir;
    }
    #endregion
}
