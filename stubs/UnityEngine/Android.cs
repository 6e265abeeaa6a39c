// Stand-in for Unity's UnityEngine (not the real engine): Android Java bridge that records and prints the calls.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        /// <summary>Stand-in only: one entry "method(arg1,arg2)" per Call / Call&lt;T&gt;.</summary>
        public static readonly List<string> CallLog = new List<string>();
        /// <summary>Stand-in only: what the is…Loaded ad queries answer (the host's `ads` command).</summary>
        public static bool AdsLoaded;
        readonly string className;

        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        static void Record(string methodName, object[] args)
        {
            string call = methodName + "(" + string.Join(",", (args ?? new object[0]).Select(a => a?.ToString() ?? "null")) + ")";
            CallLog.Add(call);
            Debug.Log("Android: " + call);
        }

        public void Call(string methodName, params object[] args) => Record(methodName, args);
        /// <summary>Answers AdsLoaded to is…Loaded, else default(T) ("" for string).</summary>
        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            Record(methodName, args);
            if (methodName.StartsWith("is") && methodName.EndsWith("Loaded")) return (ReturnType)(object)AdsLoaded;
            return typeof(ReturnType) == typeof(string) ? (ReturnType)(object)"" : default;
        }
        /// <summary>A new recording object for AndroidJavaObject fields; default otherwise.</summary>
        public FieldType GetStatic<FieldType>(string fieldName) =>
            typeof(FieldType) == typeof(AndroidJavaObject) ? (FieldType)(object)new AndroidJavaObject(className + "." + fieldName) : default;
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
