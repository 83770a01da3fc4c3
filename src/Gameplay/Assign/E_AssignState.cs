/*
 * Dispatch states from None through Claim, numbered zero to three in declaration order.
 */
namespace GamePlay.Assign
{
    /// <summary>
    /// 派遣状态
    /// </summary>
    public enum E_AssignState
    {
        None = 0,
        Assigning = 1,
        End = 2,
        Claim = 3,
    }
}
