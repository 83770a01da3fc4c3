/// <summary>
/// Sign-up activity holding a total count and a current count, set by constructor or setters with
/// no range checks.
/// </summary>
public class SignActivityBase: ISignUpActivity
{
    protected int totalTimes;

    protected int curTimes;

    public int TotalTimes => totalTimes;

    public int CurTimes => curTimes;

    public void SetTotalTimes(int totalTimes)
    {
        this.totalTimes = totalTimes;
    }

    public void SetCurTimes(int curTimes)
    {
        this.curTimes = curTimes;
    }

    public SignActivityBase(int total, int cur)
    {
        totalTimes = total;
        curTimes = cur;
    }

    public SignActivityBase()
    {
        
    }
    
    /// <summary>
    /// 获取当前是签到第几天
    /// </summary>
    public virtual int GetCurSignDay()
    {
        // Base answer is always 0; a subclass must override to report a real day.
        return 0;
    }
    
}
