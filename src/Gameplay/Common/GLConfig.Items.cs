namespace Gameplay.Common
{
    public partial class GLConfig
    {
        public DataConfig data = new DataConfig();

        public class DataConfig
        {
            /// <summary>The item that holds the player's energy points.</summary>
            public int EnergyPointID = 1003;
        }
    }
}
