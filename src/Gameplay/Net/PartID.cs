/*
 * Ordered ids from None at 0. Max is last at 16, which equals the count of members before it.
 */
namespace Gameplay.Net
{
    public enum PartID
    {
        None,
        Base,
        Item,
        Character,
        Logic,
        Level,
        Task,
        Team,
        Mail,
        Raffle,
        PlayerSkill,
        Shop,
        Pvp,
        Purchase,
        Login,
        Activity,
        Max,
    }
}
