/// <summary>Short messages to the player.</summary>
public partial class CommonUtils
{
    /// <summary>Shows the text as an error tip.</summary>
    public static void ShowMessageTips(string message) => UITipsManager.ShowTips(message, EShowTipType.Error);
}
