/*
 * Tracks which game units and scene objects are moved to layer 8 for skill highlighting, and puts
 * them back on their earlier layers when the highlight ends. Each Add call records one pooled
 * entry tagged with a highlight type and an optional skill owner. Several entries may point at the
 * same target, but only the first one captures its layer and changes it. Remove drops entries by
 * type (and by owner for FromSkill), and a target is restored only once no surviving entry still
 * refers to it; Clear restores everything. Units also raise SkillHighLight and
 * CancelSkillHighLight events as they enter and leave the highlighted set.
 */
using System;
using System.Collections.Generic;
using Framework.EventManager;
using Gameplay.Unit;
using PhxhSDK;
using UnityEngine;

namespace Gameplay.Skill
{
    public class SkillHighLightManager
    {
        /// <summary>
        /// One entry per Add call. Duplicates of the same target are allowed and share the oldLayer
        /// captured by the first one.
        /// </summary>
        private List<SkillHighLightData> _highLightDataList = new List<SkillHighLightData>();
        /// <summary>
        /// Distinct units currently on the highlight layer. Remove rebuilds this list from the
        /// surviving entries, so its order is not kept.
        /// </summary>
        public List<GameUnit> highLightUnits = new List<GameUnit>();
        public List<GameObject> highLightObjs = new List<GameObject>();

        /// <summary>
        /// Released entries wait here for reuse by Add; the stack has no size limit.
        /// </summary>
        private Stack<SkillHighLightData> _dataPool = new Stack<SkillHighLightData>();

        /// <summary>
        /// Scratch buffers for _RefreshHighLightLists, cleared at its start and reused across
        /// calls.
        /// </summary>
        private HashSet<GameUnit> _tempUnitSet = new HashSet<GameUnit>();
        private HashSet<GameObject> _tempObjSet = new HashSet<GameObject>();
        private List<GameUnit> _tempUnitsToRestore = new List<GameUnit>();
        private List<GameObject> _tempObjsToRestore = new List<GameObject>();

        /// <summary>
        /// Passed as the extra argument of SetLayerExceptObj whenever a unit's layer is changed or
        /// restored.
        /// </summary>
        private const string POINT_CHARACTER = "Point_character";

        //复用
        private SkillHighLightData _GetDataFromPool()
        {
            if (_dataPool.Count > 0)
            {
                return _dataPool.Pop();
            }
            return new SkillHighLightData();
        }

        /// <summary>
        /// Drops the target and owner references before pooling. highLightType and oldLayer are
        /// left as they are and get overwritten by the next Add.
        /// </summary>
        private void _ReturnDataToPool(SkillHighLightData data)
        {
            data.referUnit = null;
            data.referObj = null;
            data.skillOwner = null;
            _dataPool.Push(data);
        }

        #region 增加
        /// <summary>
        /// The FromSkill check runs before an entry is taken from the pool, so a rejected call
        /// changes nothing. Order matters below: _RefreshAddHighLights must scan the list before
        /// the new entry is appended, or it would match itself and copy an unset layer.
        /// </summary>
        public void Add(GameUnit referUnit, ESkillHighLightType highLightType, GameUnit skillOwner = null)
        {
            DebugUtil.Log($"[SkillHighLightManager: Add] 添加技能高亮单位: {referUnit.GetUnitDesc()}");
            if (highLightType == ESkillHighLightType.FromSkill && skillOwner == null)
            {
                DebugUtil.LogError("FATAL ERROR: 添加技能高亮时，技能拥有者不能为空");
                return;
            }
            var data = _GetDataFromPool();
            data.referUnit = referUnit;
            data.highLightType = highLightType;
            data.skillOwner = skillOwner;
            _RefreshAddHighLights(data);
            _highLightDataList.Add(data);
        }

        public void Add(GameObject referObj, ESkillHighLightType highLightType, GameUnit skillOwner = null)
        {
            DebugUtil.Log($"[SkillHighLightManager: Add] 添加技能高亮对象: {referObj.name}");
            if (highLightType == ESkillHighLightType.FromSkill && skillOwner == null)
            {
                DebugUtil.LogError("FATAL ERROR: 添加技能高亮时，技能拥有者不能为空");
                return;
            }
            var data = _GetDataFromPool();
            data.referObj = referObj;
            data.highLightType = highLightType;
            data.skillOwner = skillOwner;
            _RefreshAddHighLights(data);
            _highLightDataList.Add(data);
        }

        /// <summary>
        /// Looks for an older entry with the same target. Example: unit A on layer 0 is added for
        /// owner X (oldLayer 0, moved to 8), then added again with another type. The second entry
        /// finds the first, copies oldLayer 0 instead of reading the current 8, and returns without
        /// touching the layer. An object target is compared only against referObj, and a unit only
        /// against referUnit.
        /// </summary>
        private void _RefreshAddHighLights(SkillHighLightData highLightData)
        {
            for (int i = 0; i < _highLightDataList.Count; i++)
            {
                SkillHighLightData temp = _highLightDataList[i];
                if (highLightData.referObj != null)
                {
                    if (highLightData.referObj == temp.referObj)
                    {
                        highLightData.oldLayer = temp.oldLayer;
                        return;
                    }
                }
                else if (highLightData.referUnit != null)
                {
                    if (highLightData.referUnit == temp.referUnit)
                    {
                        highLightData.oldLayer = temp.oldLayer;
                        return;
                    }
                }
            }
            // No earlier entry matched, so capture the layer now, before it is overwritten.
            if (highLightData.referObj != null)
            {
                highLightData.oldLayer = highLightData.referObj.layer;
                _AddHighLightObj(highLightData.referObj);
            }
            else if (highLightData.referUnit != null)
            {
                highLightData.oldLayer = highLightData.referUnit.Node.GameObject.layer;
                _AddHighLightUnit(highLightData.referUnit);
            }
        }

        private void _AddHighLightObj(GameObject obj)
        {
            if (!highLightObjs.Contains(obj))
            {
                highLightObjs.Add(obj);
            }
            // The layer is set even when the object was already listed.
            obj.SetLayerEx(8, true);
        }

        private void _AddHighLightUnit(GameUnit unit)
        {
            if (!highLightUnits.Contains(unit))
            {
                highLightUnits.Add(unit);
                // The event fires only when the unit joins the list, not on repeated calls.
                Singlenton<EventManager<EventName>>.Instance.Send(EventName.SkillHighLight, unit);
            }
            unit.Node.GameObject.SetLayerExceptObj(8, true, POINT_CHARACTER);
        }
        #endregion

        #region 移除
        public void Clear()
        {
            DebugUtil.Log("[SkillHighLightManager: Clear] Clear all highlights.");

            for (int i = 0; i < highLightUnits.Count; i++)
            {
                GameUnit unit = highLightUnits[i];
                // Skips units whose node or GameObject is gone (Unity's null test also catches
                // destroyed objects); such units get no cancel event. A lookup result of -1 leaves
                // the layer unchanged but still sends the event.
                if (unit != null && unit.Node != null && unit.Node.GameObject != null)
                {
                    int originalLayer = _FindOriginalLayer(unit, null);
                    if (originalLayer >= 0)
                    {
                        unit.Node.GameObject.SetLayerExceptObj(originalLayer, true, POINT_CHARACTER);
                    }
                    Singlenton<EventManager<EventName>>.Instance.Send(EventName.CancelSkillHighLight, unit);
                }
            }

            for (int i = 0; i < highLightObjs.Count; i++)
            {
                GameObject obj = highLightObjs[i];
                if (obj != null)
                {
                    int originalLayer = _FindOriginalLayer(null, obj);
                    if (originalLayer >= 0)
                    {
                        obj.SetLayerEx(originalLayer, true);
                    }
                }
            }

            // This must come after both restore loops, because pooling nulls the references that
            // _FindOriginalLayer matches on.
            for (int i = 0; i < _highLightDataList.Count; i++)
            {
                _ReturnDataToPool(_highLightDataList[i]);
            }

            _highLightDataList.Clear();
            highLightUnits.Clear();
            highLightObjs.Clear();
        }

        /// <summary>
        /// Only FromSkill filters by owner. For any other type, skillOwner is ignored and every
        /// entry of that type is taken. A FromSkill call without an owner logs an error and removes
        /// nothing.
        /// </summary>
        public void Remove(ESkillHighLightType highLightType, GameUnit skillOwner = null)
        {
            DebugUtil.Log($"[SkillHighLightManager: Remove] 移除技能高亮类型: {highLightType}");
            var readyRemoveDataList = new List<SkillHighLightData>();
            switch (highLightType)
            {
                case ESkillHighLightType.FromSkill:
                    if (skillOwner == null)
                    {
                        DebugUtil.LogError("FATAL ERROR: 移除技能高亮时，技能拥有者不能为空");
                        return;
                    }
                    for (int i = _highLightDataList.Count - 1; i >= 0; i--)
                    {
                        SkillHighLightData temp = _highLightDataList[i];
                        if (temp.highLightType == ESkillHighLightType.FromSkill && temp.skillOwner == skillOwner)
                        {
                            readyRemoveDataList.Add(temp);
                        }
                    }
                    break;
                default:
                    for (int i = _highLightDataList.Count - 1; i >= 0; i--)
                    {
                        SkillHighLightData temp = _highLightDataList[i];
                        if (temp.highLightType == highLightType)
                        {
                            readyRemoveDataList.Add(temp);
                        }
                    }
                    break;
            }
            _RefreshHighLightLists(readyRemoveDataList);
        }

        /// <summary>
        /// Works out which targets lose their last entry. Example: unit A has a FromSkill entry for
        /// owner X and an entry of another type. Removing X leaves the second entry, so A stays in
        /// _tempUnitSet, keeps layer 8 and gets no cancel event.
        /// </summary>
        private void _RefreshHighLightLists(List<SkillHighLightData> readyRemoveDataList)
        {
            _tempUnitSet.Clear();
            _tempObjSet.Clear();
            _tempUnitsToRestore.Clear();
            _tempObjsToRestore.Clear();

            for (int i = 0; i < _highLightDataList.Count; i++)
            {
                SkillHighLightData temp = _highLightDataList[i];
                if (!readyRemoveDataList.Contains(temp))
                {
                    if (temp.referUnit != null)
                    {
                        _tempUnitSet.Add(temp.referUnit);
                    }
                    if (temp.referObj != null)
                    {
                        _tempObjSet.Add(temp.referObj);
                    }
                }
            }

            for (int i = 0; i < highLightUnits.Count; i++)
            {
                GameUnit unit = highLightUnits[i];
                if (!_tempUnitSet.Contains(unit))
                {
                    _tempUnitsToRestore.Add(unit);
                }
            }

            for (int i = 0; i < highLightObjs.Count; i++)
            {
                GameObject obj = highLightObjs[i];
                if (!_tempObjSet.Contains(obj))
                {
                    _tempObjsToRestore.Add(obj);
                }
            }

            // The public lists are rebuilt from the sets, so their order follows HashSet
            // enumeration rather than insertion order.
            highLightUnits.Clear();
            highLightObjs.Clear();

            foreach (var unit in _tempUnitSet)
            {
                highLightUnits.Add(unit);
            }

            foreach (var obj in _tempObjSet)
            {
                highLightObjs.Add(obj);
            }

            // Restoring runs while the entries being removed are still in _highLightDataList, so
            // _FindOriginalLayer can still read their oldLayer. They are removed and pooled only
            // in the last loop.
            for (int i = 0; i < _tempUnitsToRestore.Count; i++)
            {
                GameUnit unit = _tempUnitsToRestore[i];

                if (unit != null && unit.Node != null && unit.Node.GameObject != null)
                {
                    int originalLayer = _FindOriginalLayer(unit, null);
                    if (originalLayer >= 0)
                    {
                        unit.Node.GameObject.SetLayerExceptObj(originalLayer, true, POINT_CHARACTER);
                    }
                    Singlenton<EventManager<EventName>>.Instance.Send(EventName.CancelSkillHighLight, unit);
                }
            }

            for (int i = 0; i < _tempObjsToRestore.Count; i++)
            {
                GameObject obj = _tempObjsToRestore[i];

                if (obj != null)
                {
                    int originalLayer = _FindOriginalLayer(null, obj);
                    if (originalLayer >= 0)
                    {
                        obj.SetLayerEx(originalLayer, true);
                    }
                }
            }

            // Each entry goes back to the pool only after it leaves the list, so a pooled instance
            // is never still referenced by _highLightDataList.
            for (int i = 0; i < readyRemoveDataList.Count; i++)
            {
                SkillHighLightData dataToRemove = readyRemoveDataList[i];
                _highLightDataList.Remove(dataToRemove);
                _ReturnDataToPool(dataToRemove);
            }
        }

        /// <summary>
        /// Returns the oldLayer of the first entry, in list order, whose unit or object matches, or
        /// -1 when none does; callers then leave the layer unchanged. Entries sharing a target
        /// carry the oldLayer copied from the first, so the first match is enough.
        /// </summary>
        private int _FindOriginalLayer(GameUnit unit, GameObject obj)
        {
            for (int i = 0; i < _highLightDataList.Count; i++)
            {
                SkillHighLightData temp = _highLightDataList[i];
                if (unit != null && temp.referUnit == unit)
                {
                    return temp.oldLayer;
                }
                if (obj != null && temp.referObj == obj)
                {
                    return temp.oldLayer;
                }
            }
            return -1;
        }
        #endregion
    }
}
