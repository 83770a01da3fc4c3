using System.Collections.Generic;

/// <summary>
/// The wait mask shown while a request (a payment, a code request) is running: the events
/// waited for. One store behind both spellings (WaitingForServer, LoadingSpinnerManager).
/// </summary>
public class WaitingForServer : Singlenton<WaitingForServer>
{
    public enum EventName { Pay, PhoneCodeRequest, Login }

    static readonly HashSet<EventName> _waiting = new HashSet<EventName>();

    public bool IsWaiting(EventName name) => _waiting.Contains(name);

    public void EventWaiting(EventName name) => _waiting.Add(name);
    public void EventDone(EventName name) => _waiting.Remove(name);
    public void CompleteWaiting(EventName name) => EventDone(name);
    /// <summary>delay: seconds before the mask would show (nothing is drawn here).</summary>
    public void StartWaitingFor(EventName name, float delay = 0f) => EventWaiting(name);
}

public class LoadingSpinnerManager : WaitingForServer { }
