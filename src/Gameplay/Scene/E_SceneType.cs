using Gameplay.UI;
using Obfuz;

namespace Gameplay.Scene
{
    /// <summary>
    /// 场景类型
    /// </summary>
    [Obfuz.ObfuzIgnore(Obfuz.ObfuzScope.All)]
    public enum E_SceneType
    {
        /// <summary>
        /// Values are explicit and grouped by tens: 10s for main-scene features, 20 for camp, 30s
        /// for events, 40 for PVP. Excluded from Obfuz, so names are kept.
        /// </summary>
        None,
        /// <summary>
        /// 游戏主场景
        /// </summary>
        MainScene = 10,
        /// <summary>
        /// 招募场景
        /// </summary>
        GacyaScene = 11,
        /// <summary>
        /// 商店场景
        /// </summary>
        ShopScene = 12,
        /// <summary>
        /// 载具场景
        /// </summary>
        VehicleScene = 13,
        /// <summary>
        /// 章节关卡选择场景
        /// </summary>
        LevelSelectScene = 14,

        /// <summary>
        /// Sits between LevelSelectScene 14 and CampScene 20, so values up to 19 are still free in
        /// this group.
        /// </summary>
        LevelSelect_2_Scene = 15,

        /// <summary>
        /// 营地场景
        /// </summary>
        CampScene = 20,
        /// <summary>
        /// 活动主场景
        /// </summary>
        EventMainScene = 30,
        /// <summary>
        /// 活动中的选关场景
        /// </summary>
        EventLevelSelect = 31,
        /// <summary>
        /// 载具展示
        /// </summary>
        VehicleDisplayScene = 32,
        /// <summary>
        /// PVP胜利场景
        /// </summary>
        PVPWinSceneLocal = 40,
    }
}
