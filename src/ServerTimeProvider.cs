/*
 * Gives IServerTimeProvider callers the server time read from NetManager's ServerTimeMS.
 */
using Framework.BI;
using RenterelSDK;
using UnityEngine;

public class ServerTimeProvider : IServerTimeProvider
{
    
    public ulong GetServerTime()
    { 
        return Singlenton<Gameplay.Net.NetManager>.Instance.ServerTimeMS;
    }
}
