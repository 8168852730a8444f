// Stand-in for the engine (UnityEngine): the Android bridge, answered by small C# stand-ins of the Java side.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        internal readonly string className;

        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        // The stand-in Java side holds no references to release.
        public void Dispose() { }

        public T Call<T>(string methodName, params object[] args)
        {
            // The activity that UnityPlayer hands out answers its test method.
            if (className == JavaSide.Activity && methodName == "test") return (T)(object)"activity: test ok";
            throw JavaSide.Missing("method", className, methodName);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }

        public void CallStatic(string methodName, params object[] args)
        {
            // The ad helper is known by its methods, whatever its package.
            if (methodName == "showBannerAd") Console.WriteLine("[Android] banner ad shown");
            else if (methodName == "hideBannerAd") Console.WriteLine("[Android] banner ad hidden");
            else throw JavaSide.Missing("static method", className, methodName);
        }

        public T GetStatic<T>(string fieldName)
        {
            if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity")
                return (T)(object)new AndroidJavaObject(JavaSide.Activity);
            throw JavaSide.Missing("static field", className, fieldName);
        }
    }

    static class JavaSide
    {
        internal const string Activity = "com.unity3d.player.UnityPlayerActivity";

        internal static Exception Missing(string kind, string className, string name) =>
            new Exception($"java.lang.NoSuchMethodError: no {kind} with name='{name}' in class {className}");
    }
}
