using System.Collections.Generic;

//Group AI 数据
public class AIGroupData
{
    //是否是群控中心
    public bool IsHosting = false;
    
    //群控ID
    public int GroupID = 0;

    /// <summary>
    /// Starts empty rather than null, so it can be iterated without a check.
    /// </summary>
    public List<int> Targets = new List<int>();
}
