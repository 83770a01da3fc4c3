namespace Gameplay.Scene
{
    /// <summary>
    /// MainScene is pinned to 1, so CampScene is 2 and FlareActivityScene is 3.
    /// </summary>
    public enum E_RootSceneType
    {
        None,

        /// <summary>
        /// 主场景
        /// </summary>
        MainScene = 1,

        /// <summary>
        /// 营地场景
        /// </summary>
        CampScene,
        
        /// 泳装活动场景
        FlareActivityScene,
    }
}
