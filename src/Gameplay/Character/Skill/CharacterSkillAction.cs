/*
 * Each action is driven by its skill: Prepare clears the fired flag before a use, then LogicUpdate
 * gets the skill's elapsed time each tick and runs _OnTrigger on the first tick at or past
 * triggerTime. _OnTrigger takes the caster from the skill and the place from the owner's
 * skillCellIndex, then acts through the area, table, audio, effect and level managers; the two
 * ending actions only set flags on the skill.
 */
using Gameplay.Area;
using Gameplay.Effect;
using Gameplay.Fight.ExtLogic.Impl;
using Gameplay.Level;
using Gameplay.Skill;
using Gameplay.Unit;
using Gameplay.Vehicle.Impl;
using PhxhSDK;
using RenterelSDK;
using UnityEngine;

namespace Gameplay.Character.Skill
{
    /// <summary>
    /// One timed action of a skill in use: it fires once when the skill's time reaches its trigger
    /// time. Ending actions end the skill (SKILL_END) or its pause (PAUSE_END); the emitting ones
    /// send their bullet (EmitBullet table) at the skill's targets; the others play audio or an
    /// effect, hide or show the weapon or the body, move the caster, or mark a boarding.
    /// </summary>
    public class CharacterSkillAction
    {
        public SkillLogicActionData actionData;
        public ISkillState skill;
        /// <summary>
        /// Seconds into the skill at which the action fires; a PAUSE_END's value is copied from the
        /// action its id names (see ResetCSA_Pause).
        /// </summary>
        public float triggerTime;
        public bool isTriggered { get; private set; }

        public virtual void Prepare() => isTriggered = false;

        public void LogicUpdate(float passTime)
        {
            // Fires once per use: with triggerTime 0.5, ticks at 0.3 and 0.6 fire at 0.6, and
            // every later tick returns early until Prepare runs again.
            if (isTriggered || passTime < triggerTime) return;
            isTriggered = true;
            _OnTrigger();
        }

        protected virtual void _OnTrigger()
        {
            var owner = skill.GetOwner();
            // The same cell serves every case below and is read when the action fires.
            int cell = owner.controlData.skillCellIndex;
            var tables = TableManager.Instance.Tables;
            switch (actionData.actionType)
            {
                case ESkillActionType.SKILL_END: skill.readySkillEnd = true; break;
                case ESkillActionType.PAUSE_END: skill.readyPauseEnd = true; break;
                case ESkillActionType.EMIT_BULLET:
                case ESkillActionType.EMIT_BULLET_SELECT:
                    // When the skill's action id is not 2, one bullet goes to the cell with no
                    // unit target; otherwise each trigger takes the next cached enemy.
                    if (skill.GetSkillActionId() != 2) { SkillBulletHelper.Emit(owner, actionData.id, null, cell); break; }
                    var enemies = skill.GetCacheEnemyUnits();
                    // cacheIndex belongs to the skill, so successive emit actions walk the cached
                    // enemies in order; once the cache is used up, nothing is emitted.
                    if (skill.cacheIndex < enemies.Count) SkillBulletHelper.Emit(owner, actionData.id, enemies[skill.cacheIndex++], cell);
                    break;
                case ESkillActionType.EMIT_SUB_BULLET: SkillBulletHelper.Emit(owner, actionData.id, null, cell); break;
                case ESkillActionType.EMIT_BULLET_TO_SELF:
                case ESkillActionType.SPECIAL_EMIT_BULLET_1: SkillBulletHelper.Emit(owner, actionData.id, owner, cell); break;
                case ESkillActionType.EMIT_BULLET_TO_ATTACK_AREA:
                    // Every enemy on each attack cell gets its own bullet aimed at that cell;
                    // copying the cell's list with ToArray keeps the loop working even if emitting
                    // changes the cell.
                    foreach (int attackCell in owner.GetAttackCells())
                        foreach (var unit in AreaManager.instance.GetUnitsByCellIndex(attackCell).ToArray())
                            if (Level.Level.IsEnemy(owner, unit)) SkillBulletHelper.Emit(owner, actionData.id, unit, attackCell);
                    break;
                case ESkillActionType.PLAY_AUDIO:
                    var audio = tables.PlayAudio.GetOrDefault(actionData.id);
                    if (audio != null) AudioManager.Instance.PlayAudio(audio.audioPath, EAudioType.Se, owner.Node.GameObject);
                    break;
                case ESkillActionType.PLAY_EFFECT:
                    var effect = tables.PlayEffect.GetOrDefault(actionData.id);
                    if (effect != null) EffectManager.instance.PlayEffect(effect.effectPath, AreaManager.instance.GetWorldPosByIndex(cell), Quaternion.identity, null, actionData.floatParam1);
                    break;
                case ESkillActionType.HIDE_WEAPON: (owner as UnitCharacter)?.weapon.Hide(); break;
                case ESkillActionType.SHOW_WEAPON: (owner as UnitCharacter)?.weapon.Show(); break;
                case ESkillActionType.HIDE_RENDER: owner.Node.GameObject.SetActive(false); break;
                case ESkillActionType.SHOW_RENDER: owner.Node.GameObject.SetActive(true); break;
                case ESkillActionType.CHANGE_POS:
                    // The caster moves only onto an empty cell that the grid lets units cross;
                    // otherwise it stays where it is.
                    if (AreaManager.instance.GetUnitsByCellIndex(cell).Count == 0 && AreaManager.instance.tgs.CellGetCanCross(cell))
                        owner.transData.pos = AreaManager.instance.GetWorldPosByIndex(cell);
                    break;
                case ESkillActionType.MARK_UP_VEHICLE:
                    var vehicle = AreaManager.instance.GetUnitsByCellIndex(cell).Find(u => u is NormalVehicle) as NormalVehicle;
                    // Boarding is not done here: a level ext logic holding the skill handle, the
                    // vehicle and the action id is queued, and nothing is queued for a
                    // non-character caster or a cell without a vehicle.
                    if (vehicle != null && owner is UnitCharacter)
                        Singlenton<LevelManager>.Instance.CurrentLevel.extLogics.Add(new ExtLogicSkillUpVehicle(skill.GetSkillHandle(), vehicle) { emitBulletId = actionData.id });
                    break;
                default: owner.Log($"skill action {SkillLogicActionData.GetActionName(actionData.actionType)} {actionData.id}"); break;
            }
        }
    }
}
