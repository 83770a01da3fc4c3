using System;
using UnityEngine;

namespace PhxhSDK
{
    /// <summary>
    /// One instance per type, created on first use. The spellings RenterelSDK.Singlenton and the
    /// unqualified Singlenton derive from this class, so they all share this one store.
    /// </summary>
    public class Singlenton<T> where T : class
    {
        static T _instance;
        static readonly object _lock = new object();

        public static T Instance
        {
            get
            {
                if (_instance != null) return _instance;
                lock (_lock) return _instance ??= (T)Activator.CreateInstance(typeof(T), true);
            }
        }

        public static T GetSingleton() => Instance;
    }

    /// <summary>A component singleton: the first live instance in the scene, else a new object holding one.</summary>
    public class SingletonMono<T> : MonoBehaviour where T : MonoBehaviour
    {
        static T _instance;
        public static T Instance
        {
            get
            {
                if (_instance == null) _instance = FindObjectOfType<T>() ?? new GameObject(typeof(T).Name).AddComponent<T>();
                return _instance;
            }
        }
    }

    /// <summary>A manager that the game manager creates and initialises at start and releases at quit.</summary>
    public interface IInitable
    {
        void Init();
        void Release();
    }

    /// <summary>A manager that the game manager updates each frame.</summary>
    public interface IUpdatable
    {
        void Update(float deltaTime);
    }
}

namespace RenterelSDK
{
    public class Singlenton<T> : PhxhSDK.Singlenton<T> where T : class { }
}

public class Singlenton<T> : PhxhSDK.Singlenton<T> where T : class { }
public class SingletonMono<T> : PhxhSDK.SingletonMono<T> where T : MonoBehaviour { }
public interface IInitable : PhxhSDK.IInitable { }
public interface IUpdatable : PhxhSDK.IUpdatable { }

/// <summary>Logging to the engine's console; LogG and LogP add a tag.</summary>
public static class DebugUtil
{
    public static bool LogEnable = true;
    static string Format(string message, object[] args) => args == null || args.Length == 0 ? message : string.Format(message, args);
    public static void Log(string message, params object[] args) { if (LogEnable) Debug.Log(Format(message, args)); }
    public static void LogWarning(string message, params object[] args) { if (LogEnable) Debug.LogWarning(Format(message, args)); }
    public static void LogError(string message, params object[] args) => Debug.LogError(Format(message, args));
    public static void LogError(object message) => Debug.LogError(message?.ToString());
    public static void LogG(string message, string tag = null) { if (LogEnable) Debug.Log($"[{tag}] {message}"); }
    public static void LogP(string message, string tag = null) => LogG(message, tag);
}

public static class TimeUtils
{
    public static ulong GetTimestampMilliseconds() => (ulong)DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
    public static long GetTimestampSeconds() => DateTimeOffset.UtcNow.ToUnixTimeSeconds();
}
