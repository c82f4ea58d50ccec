// Stand-in for Unity's static services (Application, Time, Debug, Screen, Input, PlayerPrefs,
// JsonUtility): the platform is set by the player, page scripts go to the Kongregate page
// stand-in, PlayerPrefs live in a JSON file and JsonUtility reads and writes plain fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public enum RuntimePlatform { LinuxPlayer = 13, IPhonePlayer = 8, Android = 11, WebGLPlayer = 17 }

    public static class Application
    {
        /// <summary>Set by the player (default the Kongregate build, WebGL).</summary>
        public static RuntimePlatform platform = RuntimePlatform.WebGLPlayer;
        public static int targetFrameRate = -1;

        public static void ExternalEval(string script) { Kongregate.KongregatePage.Eval(script); }
        public static void ExternalCall(string functionName, params object[] args) { Kongregate.KongregatePage.Call(functionName, args); }
        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
        public static void Quit() { Engine.Quit(); }
    }

    public static class Time
    {
        public static float deltaTime = 1f / 30f;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        public static int sleepTimeout = -2;
    }

    public enum KeyCode { Escape = 27 }

    public static class Input
    {
        public static Vector3 mousePosition;

        /// <summary>No keyboard is attached: no key goes down.</summary>
        public static bool GetKeyDown(KeyCode key) { return false; }
    }

    public static class PlayerPrefs
    {
        private static string path = "playerprefs.json";
        private static Dictionary<string, string> values;

        /// <summary>Where the values are kept (the working folder by default; tests point it elsewhere).</summary>
        public static string FilePath { get { return path; } set { path = value; values = null; } }

        private static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
                }
                return values;
            }
        }

        public static string GetString(string key, string defaultValue)
        {
            string value;
            return Values.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetString(string key, string value) { Values[key] = value; }

        public static void Save() { File.WriteAllText(path, JsonSerializer.Serialize(Values)); }
    }

    public static class JsonUtility
    {
        /// <summary>The public fields of plain types (numbers, bools, strings and their lists); object references and [NonSerialized] fields are left out.</summary>
        public static string ToJson(object obj)
        {
            JsonObject json = new JsonObject();
            foreach (FieldInfo f in Fields(obj))
            {
                object value = f.GetValue(obj);
                if (value is IList && !(value is string))
                {
                    JsonArray array = new JsonArray();
                    foreach (object item in (IList)value) { array.Add(JsonValue.Create(item)); }
                    json[f.Name] = array;
                }
                else
                {
                    json[f.Name] = JsonValue.Create(value is Enum ? Convert.ToInt32(value) : value);
                }
            }
            return json.ToJsonString();
        }

        /// <summary>Sets only the fields the JSON holds; an empty string changes nothing.</summary>
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (string.IsNullOrWhiteSpace(json)) { return; }
            JsonObject data = JsonNode.Parse(json).AsObject();
            foreach (FieldInfo f in Fields(objectToOverwrite))
            {
                JsonNode node;
                if (!data.TryGetPropertyValue(f.Name, out node)) { continue; }
                f.SetValue(objectToOverwrite, node == null ? null : JsonSerializer.Deserialize(node.ToJsonString(), f.FieldType));
            }
        }

        private static IEnumerable<FieldInfo> Fields(object obj)
        {
            foreach (FieldInfo f in obj.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (f.IsNotSerialized || f.IsInitOnly) { continue; }
                Type t = f.FieldType.IsArray ? f.FieldType.GetElementType() : (f.FieldType.IsGenericType ? f.FieldType.GetGenericArguments()[0] : f.FieldType);
                if (t.IsPrimitive || t == typeof(string) || t.IsEnum || t == typeof(decimal)) { yield return f; }
            }
        }
    }
}
