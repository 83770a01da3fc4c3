/*
 * Orders the first-time flow as sequential values from NewCreate at 0 through EndVideo at 12.
 */
namespace Gameplay.FirstTimeFlow
{
    public enum E_FirstTimeFlow
    {
        NewCreate,
        OldCreate,

        StarVideo,

        StoryLevel_1,

        FightLevel_1,

        FightLevel_2,

        StoryLevel_2,

        FightLevel_3,

        FightLevel_4,
        
        StoryLevel_3,

        FightLevel_5,
        
        StoryLevel_4,

        // 第一次战斗 ED
        EndVideo,

        EndFirstTimeFlow = 999,

        /// <summary>
        /// Declared after 999, these take 1000, 1001 and 1002, so they sort numerically after
        /// EndFirstTimeFlow.
        /// </summary>
        FightLevel_2_EditTeam, FightLevel_3_EditTeam, FightLevel_4_EditTeam
    }
}
