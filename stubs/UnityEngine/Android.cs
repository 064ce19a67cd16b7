// Stand-in for Unity's Android bridge and for the Java side behind it (activity, channel SDKs): each call prints; pay answers unpaid.
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        // what the Java side answers to pay: unpaid, unless a test's own call sets a paid answer ("0|order")
        public static string payAnswer = "1";
        internal static AndroidJavaObject activity;
        readonly string className;
        string callbackObject = "TJSDK", callbackMethod = "OnPayResult";
        AndroidJavaProxy unityCallback;

        public AndroidJavaObject(string className, params object[] args) : this(className)
        {
            Console.WriteLine("[java] new " + className + "(" + Format(args) + ")");
        }

        protected AndroidJavaObject(string className)
        {
            this.className = className;
        }

        internal static void Reset()
        {
            activity = null;
            payAnswer = "1";
        }

        /// <summary>
        /// Any field name yields one shared object, created under the first name asked for and cast
        /// to T, whereas Unity reads the named static field of the Java class.
        /// </summary>
        public T GetStatic<T>(string fieldName)
        {
            activity = activity ?? new AndroidJavaObject(fieldName);
            return (T) (object) activity;
        }

        public void Call(string methodName, params object[] args)
        {
            Console.WriteLine("[java] " + className + "." + methodName + "(" + Format(args) + ")");
            if (methodName == "setCallBack")
            {
                callbackObject = (string) args[0];
                callbackMethod = (string) args[1];
            }
            else if (methodName == "setUnityCallBack")
            {
                unityCallback = (AndroidJavaProxy) args[0];
            }
            else if (methodName == "pay")
            {
                var answer = payAnswer;
                Host.Post(() => Answer(answer));
            }
        }

        void Answer(string result)
        {
            Console.WriteLine("[java] " + className + " answers " + result);
            if (unityCallback != null)
            {
                unityCallback.Invoke("OnCallback", new object[] { result });
            }
            else
            {
                GameObject.Find(callbackObject).SendMessage(callbackMethod, result);
            }
        }

        static string Format(object[] args)
        {
            return string.Join(", ", args.Select(a => a is string s ? "\"" + s + "\"" : a is AndroidJavaProxy p ? p.javaInterface : a));
        }

        /// <summary>
        /// Empty here, while Unity's Dispose releases the underlying Java reference.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }

    public class AndroidJavaProxy
    {
        public readonly string javaInterface;

        public AndroidJavaProxy(string javaInterface)
        {
            this.javaInterface = javaInterface;
        }

        // the Java side calls the interface's method: the C# method of that name
        public virtual object Invoke(string methodName, object[] args)
        {
            return GetType().GetMethod(methodName).Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }
}
