namespace Gameplay.Level
{
    public partial class LevelManager
    {
        /// <summary>The level's number as shown, chapter-stage: level id 100203 is "2-3".</summary>
        public string LevelIDToNum(int levelId) => $"{levelId / 100 % 1000}-{levelId % 100}";

        public string LevelIDToName(int levelId) => TryGetLevelInfoByID(levelId, out var info) ? CommonUtils.GetLocalizeText(info.Cfg.Name) : "";

        /// <summary>A level can be entered when the Level table has it.</summary>
        public bool CheckLevelUnlock(int levelId) => TryGetLevelInfoByID(levelId, out _);
    }
}
