// Plain stand-in for the Android host behind Unity's AndroidJavaClass and AndroidJavaObject (the Java bridge):
// each object records the calls made on it; an Intent keeps its action, type and extras; the activity's
// startActivity prints the intent that reaches it, as no Android is here to show a share sheet.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        public readonly string ClassName;
        public readonly List<string> Calls = new List<string>();
        string action, type;
        readonly Dictionary<string, object> extras = new Dictionary<string, object>();

        public AndroidJavaObject(string className, params object[] args)
        {
            ClassName = className;
        }

        // Intent's setters return the intent itself.
        public T Call<T>(string methodName, params object[] args)
        {
            Call(methodName, args);
            return (T)(object)this;
        }

        public void Call(string methodName, params object[] args)
        {
            Calls.Add(methodName + "(" + string.Join(", ", args) + ")");
            if (methodName == "setAction")
                action = (string)args[0];
            else if (methodName == "setType")
                type = (string)args[0];
            else if (methodName == "putExtra")
                extras[(string)args[0]] = args[1];
            else if (methodName == "startActivity")
                Console.WriteLine("startActivity: " + ((AndroidJavaObject)args[0]).Describe());
        }

        // Intent.ACTION_X and EXTRA_X name "android.intent.action.X" and "android.intent.extra.X"; UnityPlayer.currentActivity is the activity.
        public T GetStatic<T>(string fieldName)
        {
            Calls.Add(fieldName);
            if (fieldName == "currentActivity")
                return (T)(object)new AndroidJavaObject("android.app.Activity");
            string[] parts = fieldName.Split(new char[] { '_' }, 2);
            return (T)(object)("android.intent." + parts[0].ToLowerInvariant() + "." + parts[1]);
        }

        // Intent.createChooser(target, title): a chooser intent that carries the target.
        public T CallStatic<T>(string methodName, params object[] args)
        {
            Calls.Add(methodName + "(" + string.Join(", ", args) + ")");
            AndroidJavaObject chooser = new AndroidJavaObject(ClassName);
            chooser.action = "android.intent.action.CHOOSER";
            chooser.extras["android.intent.extra.INTENT"] = args[0];
            chooser.extras["android.intent.extra.TITLE"] = args[1];
            return (T)(object)chooser;
        }

        string Describe()
        {
            return "{action=" + action + ", type=" + type + ", extras={" + string.Join(", ", extras.Select(e => e.Key + "=" + Describe(e.Value))) + "}}";
        }

        static string Describe(object extra)
        {
            AndroidJavaObject intent = extra as AndroidJavaObject;
            return intent == null ? extra.ToString() : intent.Describe();
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
