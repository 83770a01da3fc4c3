namespace Gameplay.Net
{
    /// <summary>One draw of the raffle history (G_Clt_RaffleLog): the item, when, and its number.</summary>
    public sealed class RaffleLogData
    {
        public uint itemId;
        public uint time;
        public uint no;
    }
}
