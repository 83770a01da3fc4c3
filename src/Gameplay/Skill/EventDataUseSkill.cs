/*
 * Event payload carrying the unit that used a skill and a cell index.
 */
using Gameplay.Unit;

namespace Gameplay.Skill
{
    public class EventDataUseSkill
    {
        public GameUnit sender;

        public int pointCellIndex;
    }
}
