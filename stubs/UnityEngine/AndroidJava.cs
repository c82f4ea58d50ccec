// Stands in for Unity's Java bridge (AndroidJavaClass, AndroidJavaObject): there is no Java.
// The Settings.Secure "android_id" lookup answers with this machine's id; any other lookup
// answers an object that carries on (or "" / the default value).
using System;
using System.IO;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        protected readonly string name;

        internal AndroidJavaObject(string name)
        {
            this.name = name;
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return Answer<T>(name + "." + methodName, args);
        }

        protected static T Answer<T>(string member, object[] args)
        {
            if (typeof(T) == typeof(string))
            {
                bool androidId = args != null && Array.IndexOf(args, "android_id") >= 0;
                return (T)(object)(androidId ? MachineId() : "");
            }
            if (typeof(T) == typeof(AndroidJavaObject))
            {
                return (T)(object)new AndroidJavaObject(member);
            }
            return default(T);
        }

        private static string MachineId()
        {
            const string path = "/etc/machine-id";
            string id = File.Exists(path) ? File.ReadAllText(path).Trim() : "";
            return id != "" ? id : Environment.MachineName;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }

        public T GetStatic<T>(string fieldName)
        {
            return Answer<T>(name + "." + fieldName, null);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return Answer<T>(name + "." + methodName, args);
        }
    }
}
