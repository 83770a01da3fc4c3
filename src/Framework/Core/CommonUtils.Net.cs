public partial class CommonUtils
{
    /// <summary>Reports a failed server operation on the console, by its OpResult name.</summary>
    public static void ConsoleOpResultError(uint result) =>
        DebugUtil.LogError("OpResult error {0} ({1})", (NORSANIX.OpResult)result, result);
}
