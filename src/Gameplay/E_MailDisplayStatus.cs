/*
 * Mail display states that combine read status with whether items exist or were claimed.
 */
namespace Gameplay
{
    /// <summary>
    /// 邮件显示状态
    /// </summary>
    public enum E_MailDisplayStatus
    {
        NoReadAndNoItem = 0,
        NoReadAndHaveItem = 1,
        ReadAndNotClaim = 2,
        ReadAndClaim = 3,
    }
}
