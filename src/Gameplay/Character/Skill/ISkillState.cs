/*
 * Exposes a skill-casting state's skill handle, action id, cached enemy list and owner. It also
 * exposes a settable cacheIndex and the readyPauseEnd and readySkillEnd flags.
 */
using System.Collections.Generic;
using Gameplay.Skill;
using Gameplay.Unit;

namespace Gameplay.Character.Skill
{
    public interface ISkillState
    {
        public SkillHandle GetSkillHandle();
        public int GetSkillActionId();
        public List<GameUnit> GetCacheEnemyUnits();
        
         public int cacheIndex { set; get; }
        public bool readyPauseEnd { set; get; }
        public bool readySkillEnd { set; get; }
        public GameUnit GetOwner();

    }
}
