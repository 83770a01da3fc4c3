namespace Gameplay.Common
{
    /// <summary>
    /// Unknown is last, so default(EAvatarType) is Human, not Unknown.
    /// </summary>
    public enum EAvatarType
    {
        //人形
        Human,

        //载具（车）
        Vehicle,

        //建筑
        Building,

        //未知
        Unknown
    }
}
