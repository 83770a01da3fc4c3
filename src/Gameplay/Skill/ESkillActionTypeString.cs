/*
 * Maps integer skill action type codes, 0 through 17, to readable labels. Each label is a string
 * constant, and DATA_MAP keys those constants by code. SkillLogicActionData.GetActionName reads
 * labels from this map and builds its own fallback text for any code that is missing.
 */
using System.Collections.Generic;

namespace Gameplay.Skill
{
    public static class ESkillActionTypeString
    {
        /// <summary>
        /// Label for code 0 in DATA_MAP.
        /// </summary>
        public const string None = "未定义类型";

        public const string EMIT_BULLET = "发射子弹";

        public const string PLAY_AUDIO = "播放音效";

        public const string PLAY_EFFECT = "播放特效";

        public const string SKILL_END = "技能结束";

        public const string PAUSE_END = "暂停结束";

        public const string CREATE_SUMMON = "创建召唤物";

        public const string HIDE_WEAPON = "隐藏武器";

        public const string SHOW_WEAPON = "显示武器";

        public const string EMIT_BULLET_TO_SELF = "发射子弹到自己";

        public const string CHANGE_POS = "改变位置";

        public const string HIDE_RENDER = "隐藏渲染";

        public const string SHOW_RENDER = "显示渲染";

        public const string EMIT_BULLET_SELECT = "发射子弹选择";

        public const string MARK_UP_VEHICLE = "标记上车";

        public const string EMIT_BULLET_TO_ATTACK_AREA = "发射子弹到攻击范围内的所有目标";

        public const string SPECIAL_EMIT_BULLET_1 = "特殊逻辑1 - 针对94";

        public const string EMIT_SUB_BULLET = "发射两段飞行导弹";

        /// <summary>
        /// Keys are the actionType values stored in SkillLogicActionData. A new action type needs
        /// both a constant and an entry here, or GetActionName returns its fallback label. The
        /// readonly modifier only fixes the dictionary reference; entries can still be changed at
        /// runtime.
        /// </summary>
        public static readonly Dictionary<int, string> DATA_MAP = new Dictionary<int, string>()
        {
            {0, None},
            {1, EMIT_BULLET},
            {2, PLAY_AUDIO},
            {3, PLAY_EFFECT},
            {4, SKILL_END},
            {5, PAUSE_END},
            {6, CREATE_SUMMON},
            {7, HIDE_WEAPON},
            {8, SHOW_WEAPON},
            {9, EMIT_BULLET_TO_SELF},
            {10, CHANGE_POS},
            {11, HIDE_RENDER},
            {12, SHOW_RENDER},
            {13, EMIT_BULLET_SELECT},
            {14, MARK_UP_VEHICLE},
            {15, EMIT_BULLET_TO_ATTACK_AREA},
            {16, SPECIAL_EMIT_BULLET_1},
            {17, EMIT_SUB_BULLET}
        };
    }
}
