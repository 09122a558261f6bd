// Stand-in for Unity's Android Java bridge (used by the local-notification plugin): records and logs each call.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        public class CallRecord
        {
            public string ClassName;
            public string Method;
            public object[] Args;
        }

        public static List<CallRecord> calls = new List<CallRecord>();

        private readonly string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
        }

        public void Call(string methodName, params object[] args)
        {
            args = args ?? new object[0];
            calls.Add(new CallRecord { ClassName = className, Method = methodName, Args = args });
            Debug.Log("Android " + className + "." + methodName + "(" + string.Join(", ", args.Select(a => a ?? "null")) + ")");
        }

        /// <summary>
        /// Returns default(T) in this stub, unlike Unity, which returns the result of the Java
        /// method.
        /// </summary>
        public T Call<T>(string methodName, params object[] args)
        {
            Call(methodName, args);
            return default(T);
        }
    }
}
