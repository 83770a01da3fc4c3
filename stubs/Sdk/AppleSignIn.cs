// Stand-in for Sign in with Apple (the native plugin AppleLoginManager's login is fed by): an
// outside sign-in service that is not reachable here, so every sign-in is refused.
using System;

namespace SDK
{
    public static class AppleSignIn
    {
        /// <summary>Asks Apple for the user's identity token and Apple id: refused.</summary>
        public static void Login(Action<string, string> onSuccess, Action<string> onFailed)
        {
            UnityEngine.Debug.Log("Apple sign-in refused (no service)");
            onFailed?.Invoke("Apple sign-in refused: no service");
        }
    }
}
