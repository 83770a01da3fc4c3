using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Gameplay.Area;
using Gameplay.Unit;

namespace Gameplay.Skill
{
    /// <summary>
    /// The skill members the AI's cast tasks read, on top of what the skill layer has: a unit's
    /// skills by id, whether a skill may be cast now, and the AI unit that is casting. Members of
    /// the skill classes with the same names take precedence over these.
    /// </summary>
    public static class SkillAIExtensions
    {
        static GameUnit _inSkillingUnitAI;

        extension(SkillManager manager)
        {
            /// <summary>The NPC whose cast the AI started last (cleared by the AI once its cast is over).</summary>
            public GameUnit inSkillingUnitAI { get => _inSkillingUnitAI; set => _inSkillingUnitAI = value; }
        }

        extension(UnitSkillManager manager)
        {
            /// <summary>The unit's skills by their config id.</summary>
            public Dictionary<int, SkillHandle> handleDict
            {
                get
                {
                    var dict = new Dictionary<int, SkillHandle>();
                    if (manager.positiveSkill != null) dict[manager.positiveSkill.runtimeData.configData.ID] = manager.positiveSkill;
                    return dict;
                }
            }
        }

        extension(SkillHandle handle)
        {
            /// <summary>Cooled down, and the owner is free to act (alive, not stunned, retreating, boarded or casting).</summary>
            public bool canRelease => handle.runtimeData.remainCDTime <= 0 && handle.owner.statusData.CheckCanAttackOther();
        }
    }
}

namespace Gameplay.Unit
{
    /// <summary>The unit members the AI calls beside the battle core's.</summary>
    public static class UnitAIExtensions
    {
        static readonly ConditionalWeakTable<UnitPathData, List<int>> _paths = new ConditionalWeakTable<UnitPathData, List<int>>();

        /// <summary>Orders a move; a move to the unit's own cell with stopNow ends its walk at once.</summary>
        public static void MoveTo(this GameUnit unit, int cellIndex, bool stopNow)
        {
            if (stopNow && cellIndex == unit.transData.cellIndex) unit.StopToCurrentCell();
            else unit.MoveTo(cellIndex);
        }

        /// <summary>Searches the path to the cell (kept as the unit's last searched path) and returns it.</summary>
        public static List<int> FindOrCache(this UnitPathData pathData, int cellIndex)
        {
            var path = _paths.GetOrCreateValue(pathData);
            pathData.GetPath(path, cellIndex);
            return path;
        }

        /// <summary>Whether the attacker's main weapon may take this unit as its target.</summary>
        public static bool CheckCanBeTarget(this UnitStatusData status, GameUnit attacker) =>
            status.CheckCanBeTarget(attacker.fightData.mainWeaponData, 0);
    }
}
