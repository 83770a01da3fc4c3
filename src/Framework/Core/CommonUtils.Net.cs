public partial class CommonUtils
{
    /// <summary>Reports a failed server operation on the console, by its OpResult name, and shows its message (OpResult_&lt;code&gt;) as an error tip.</summary>
    public static void ConsoleOpResultError(uint result)
    {
        DebugUtil.LogError("OpResult error {0} ({1})", (NORSANIX.OpResult)result, result);
        UITipsManager.ShowTips(GetLocalizeText("OpResult_" + result), EShowTipType.Error);
    }
}
