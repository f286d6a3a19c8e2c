// Stand-in for Unity's Java bridge (AndroidJavaClass, AndroidJavaObject) and the Android pay
// activities behind it: GetInstance(name) gives a pay activity, and its pay answers unpaid by
// sending Toast("1") to the GameObject of that name, as the native side does. Only a test may set
// `payResult`.
using UnityEngine;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        /// <summary>The pay activities' answer: "1" unpaid, unless a test sets it.</summary>
        public static string payResult = "1";

        readonly string gameObjectName;

        internal AndroidJavaObject(string gameObjectName) { this.gameObjectName = gameObjectName; }

        protected AndroidJavaObject() { }

        public void Call(string methodName, params object[] args)
        {
            if (methodName != "pay") return;
            string name = gameObjectName;
            Debug.Log("pay activity: order " + args[0]);
            Engine.RunOnMainThread(() => GameObject.Find(name)?.SendMessage("Toast", payResult));
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { }

        public T CallStatic<T>(string methodName, params object[] args) where T : AndroidJavaObject
        {
            return methodName == "GetInstance" ? (T)new AndroidJavaObject((string)args[0]) : null;
        }
    }
}
