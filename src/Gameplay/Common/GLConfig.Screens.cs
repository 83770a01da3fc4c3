namespace Gameplay.Common
{
    public partial class GLConfig
    {
        public partial class DataConfig
        {
            /// <summary>How many defeat tips there are (battle_failed_tips_1..N).</summary>
            public int BattleFailedTipsNumber = 3;
        }
    }
}
