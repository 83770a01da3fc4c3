/// <summary>The player's game settings.</summary>
public class GameSettingManager : Singlenton<GameSettingManager>
{
    public class Data
    {
        /// <summary>Scouts' sight is outlined on the battle map.</summary>
        public bool IsOpenInvestigateScoutJob = true;
        /// <summary>Other characters' sight is outlined too.</summary>
        public bool IsOpenInvestigateOtherJob = true;
        public int hpBarStyle = 1;
    }

    public Data SettingData { get; } = new Data();
}
