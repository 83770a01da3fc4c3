namespace Gameplay.Skill
{
    /// <summary>
    /// Always is 0, the default.
    /// </summary>
    public enum ESkillHighLightType
    {
        /// <summary>
        /// 战斗单位上常驻
        /// </summary>
        Always,

        /// <summary>
        /// 选择技能时
        /// </summary>
        FromSkill,

        /// <summary>
        /// 选择单位时
        /// </summary>
        FormSelect,

        /// <summary>
        /// 选择预览时
        /// </summary>
        FromPreview,

        /// <summary>
        /// 立即下车时
        /// </summary>
        FromDownVehicle
    }
}
