using UnityEngine;


namespace Gameplay.UI.Login
{
    /// <summary>The device's login record (kept by StorageMgr) and the chosen server.</summary>
    public class LoginManager : Singlenton<LoginManager>
    {
        const string StorageKey = "LoginData";

        /// <summary>The server list index the last login used (saved as ServerIndex by the strategies).</summary>
        public int serverIndex = PlayerPrefs.GetInt("ServerIndex", 0);

        public LoginData GetLoginData() => StorageMgr.Instance.Get<LoginData>(StorageKey);

        /// <summary>Takes what a started login leaves (the strategies clear the password unless it is remembered).</summary>
        public void SaveLoginData(LoginData data)
        {
            StorageMgr.Instance.Set(StorageKey, data);
            StorageMgr.Instance.SyncForce = true;
        }
    }
}
