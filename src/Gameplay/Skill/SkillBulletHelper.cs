using System.Collections.Generic;
using Gameplay.Area;
using Gameplay.Buff;
using Gameplay.Unit;
using UnityEngine;

namespace Gameplay.Skill
{
    /// <summary>
    /// Skill bullets as they land: an emit (EmitBullet table) names a bullet (Bullet table), which
    /// hits its target unit, or the units around it (or around the cell when there is no target)
    /// within its HitArea. A bullet with damage hits enemies of the sender; one without reaches
    /// the sender's side. Each unit hit takes the damage, scaled by the sender's and its own
    /// scales, and the bullet's buff.
    /// </summary>
    public static class SkillBulletHelper
    {
        public static void Emit(GameUnit sender, int emitId, GameUnit target, int cellIndex)
        {
            var tables = TableManager.Instance.Tables;
            var emit = tables.EmitBullet.GetOrDefault(emitId);
            var bullet = emit == null ? null : tables.Bullet.GetOrDefault(emit.bulletId);
            if (bullet == null) { DebugUtil.LogError("skill emit {0}: no bullet", emitId); return; }
            int centre = target != null ? target.transData.cellIndex : cellIndex;
            var hits = new List<GameUnit>();
            if (target != null && bullet.HitArea == 0) hits.Add(target);
            else if (centre >= 0)
                foreach (int cell in AreaManager.instance.GetCellIndexs(centre, bullet.HitArea))
                    hits.AddRange(AreaManager.instance.GetUnitsByCellIndex(cell));
            foreach (var unit in hits.ToArray())
            {
                if (unit.statusData.isDead || Level.Level.IsEnemy(sender, unit) != bullet.Damage > 0) continue;
                sender.Log($"skill bullet {bullet.ID} hits {unit.GetDescString()}");
                if (bullet.Damage > 0)
                    unit.TakeDamage(sender, Mathf.RoundToInt(bullet.Damage * sender.fightData.mainWeaponData.finalDamageScale * unit.fightData.beDamageScale), bullet.MoraleDamage);
                if (bullet.BuffId != 0)
                {
                    var buff = BuffManager.instance.CreateBuffById(sender.fightData.mainWeaponData, bullet.BuffId);
                    if (buff != null) unit.buffManager.AddBuff(buff);
                }
            }
        }
    }
}
