/// <summary>The spinner's call with its display options (the wait itself is what is kept).</summary>
public static class LoadingSpinnerExtensions
{
    public static void StartWaitingFor(this WaitingForServer spinner, WaitingForServer.EventName name, float minDuration, bool blockUserInput, float failsafeTimeout) =>
        spinner.EventWaiting(name);
}
