/// <summary>
/// Sign-in activity adding a public SignDay value to the inherited counters.
/// </summary>
public class SevenDaySign: SignActivityBase
{
    public int SignDay;
}
