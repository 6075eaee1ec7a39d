// Stand-in for UnityEngine.AndroidJavaClass/AndroidJavaObject (the Java bridge): no Java here; static calls are recorded in AndroidJavaObject.calls.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        public class JavaCall
        {
            public string className, methodName;
            public object[] args;
            public override string ToString() { return className + "." + methodName + "(" + string.Join(", ", args ?? new object[0]) + ")"; }
        }

        /// <summary>Every static Java call made, in order (e.g. the share intent).</summary>
        public static readonly List<JavaCall> calls = new List<JavaCall>();

        public readonly string className;

        internal AndroidJavaObject(string className) { this.className = className; }

        public override string ToString() { return className; }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }

        public void CallStatic(string methodName, params object[] args)
        {
            calls.Add(new JavaCall { className = className, methodName = methodName, args = args });
        }

        /// <summary>A Java object stands for the static field (e.g. UnityPlayer.currentActivity); other types read as default.</summary>
        public T GetStatic<T>(string fieldName)
        {
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(className + "." + fieldName);
            return default(T);
        }
    }
}
