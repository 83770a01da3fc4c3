/*
 * String event names for story playback. Each value is upper-case text that mostly repeats its
 * constant's name.
 */
namespace Gameplay.Story.Cmp.Data
{
    /// <summary>
    /// Events match by string value, and OPEN_SELECE_HERO holds OPEN_SELECT_HERO, so the field name
    /// and its text differ. START_ and END_ pairs bracket a black or white transition.
    /// </summary>
    public static class EStoryEventDefine
    {
        // 打开起名panel
        public const string OPEN_NAME_PANEL = "OPEN_NAME_PANEL";
        
        // 开启选角
        public const string OPEN_SELECE_HERO = "OPEN_SELECT_HERO";
        
        // 禁止点击
        public const string DISABLE_CLICK = "DISABLE_CLICK";
        
        // 开启点击
        public const string ENABLE_CLICK = "ENABLE_CLICK";

        // 开始黑白过渡
        public const string START_BLACK="START_BLACK";
        
        // 结束黑白过渡
        public const string END_BLACK="END_BLACK";
        
        /// <summary>
        /// 开始开场黑白过渡
        /// </summary>
        public const string START_WHITE="START_WHITE";
        
        /// <summary>
        /// 结束开场黑白过渡
        /// </summary>
        public const string END_WHITE="END_WHITE";
        
        /// <summary>
        /// 播放视频
        /// </summary>
        public const string PLAY_VIDEO = "PLAY_VIDEO";
    }
}
