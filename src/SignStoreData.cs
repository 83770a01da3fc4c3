/// <summary>
/// Stored sign data holding one flag for the accumulate window.
/// </summary>
public class SignStoreData
{
    public bool IsShowAccumulateWindow;
}
