/*
 * Pairs two GameUnit references, fromUnit and unit, in a value-type struct.
 */
using Gameplay.Unit;

namespace Gameplay.Common
{
    public struct EDExitUnitContainer
    {
        public GameUnit fromUnit;
        public GameUnit unit;
    }
}
