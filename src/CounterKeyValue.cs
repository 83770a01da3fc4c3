/// <summary>
/// Logic counters read by key. First is the novice-guide progress: zero until the first login has
/// saved step 1 (LoginController.OnLoginOK saves it under LogicID.NoviceProcessId).
/// </summary>
public enum CounterKeyValue
{
    First = NORSANIX.LogicID.NoviceProcessId,
}
