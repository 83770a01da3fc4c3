namespace Gameplay.Skill
{
    /// <summary>
    /// Action type ids stored as ints. 0 is None; used values run from 1 to 17 with no gaps.
    /// </summary>
    public static class ESkillActionType
    {
        /// <summary>
        /// Action ids are plain ints, so any int compiles; only the listed values are defined.
        /// </summary>
        public const int None = 0;

        /// <summary>
        /// 发射子弹  此时子弹不能带位移 有ForecastHit值
        /// </summary>
        public const int EMIT_BULLET = 1;

        /// <summary>
        /// 播放音频
        /// </summary>
        public const int PLAY_AUDIO = 2;

        /// <summary>
        /// 播放特效
        /// </summary>
        public const int PLAY_EFFECT = 3;

        /// <summary>
        /// 技能结束
        /// </summary>
        public const int SKILL_END = 4;

        /// <summary>
        /// 技能暂停结束
        /// </summary>
        public const int PAUSE_END = 5;
        
        /// <summary>
        /// 召唤物
        /// </summary>
        public const int CREATE_SUMMON = 6;

        /// <summary>
        /// 武器隐藏
        /// </summary>
        public const int HIDE_WEAPON = 7;

        /// <summary>
        /// 武器显示
        /// </summary>
        public const int SHOW_WEAPON = 8;

        /// <summary>
        /// 视为自带发射子弹  此时子弹可以带位移
        /// </summary>
        public const int EMIT_BULLET_TO_SELF = 9;

        /// <summary>
        /// 瞬移
        /// </summary>
        public const int CHANGE_POS = 10;

        /// <summary>
        /// 隐藏渲染
        /// </summary>
        public const int HIDE_RENDER = 11;

        /// <summary>
        /// 隐藏渲染完成
        /// </summary>
        public const int SHOW_RENDER = 12;

        /// <summary>
        /// 发射子弹 分解成2类型  此时子弹不能带位移 主动配置复制份数 跟enter方向作为发射方向
        /// </summary>
        public const int EMIT_BULLET_SELECT = 13;

        /// <summary>
        /// 标记子弹击中时主动上车
        /// </summary>
        public const int MARK_UP_VEHICLE = 14;

        /// <summary>
        /// 发射子弹  此时子弹不能带位移 有ForecastHit值
        /// </summary>
        public const int EMIT_BULLET_TO_ATTACK_AREA = 15;

        /// <summary>
        /// 对单位自身施加技能
        /// </summary>
        public const int SPECIAL_EMIT_BULLET_1 = 16;
        
        /// <summary>
        /// 更据ForecastHit的内容 发射子弹 此时子弹不能带位移
        /// </summary>
        public const int EMIT_SUB_BULLET = 17;
    }
}
