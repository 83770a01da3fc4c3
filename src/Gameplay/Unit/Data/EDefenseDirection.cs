/*
 * Six directions, with Max at 6, which equals the count of directions before it.
 */
namespace Gameplay.Unit.Data
{
    public enum EDefenseDirection
    {
        Front,
        Right,
        Left,
        Back,
        Up,
        Down,
        Max
    }
}
