// Stand-in for Unity's Android bridge (AndroidJavaClass, AndroidJavaObject). This build runs on
// no Android device and has no Java VM: making a Java object fails, so Java plugins (WeChat pay
// ...) count as absent.
using System;

namespace UnityEngine
{
    public class AndroidJavaException : Exception { public AndroidJavaException(string message) : base(message) { } }

    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args) => throw new AndroidJavaException($"no Java VM: {className}");
        public void Call(string methodName, params object[] args) => throw new AndroidJavaException("no Java VM");
        public T Call<T>(string methodName, params object[] args) => throw new AndroidJavaException("no Java VM");
        public T GetStatic<T>(string fieldName) => throw new AndroidJavaException("no Java VM");
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
