namespace Gameplay.Net
{
    /// <summary>Logic counters (Actor.Logic) under the names the sign-in reads.</summary>
    public enum PropertyID : uint
    {
        /// <summary>The sign-in round and its days: round * 10000 + days signed.</summary>
        SevenDaySignCount = NORSANIX.LogicID.SignCount,
    }
}
