// Stand-in for Unity's PlayerPrefs (a JSON file) and JsonUtility (public and [SerializeField] fields, via System.Text.Json).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    // File: {"ints":{...},"floats":{...},"strings":{...}} at PLAYERPREFS_FILE, else ./playerprefs.json; written on each change.
    public static class PlayerPrefs
    {
        static readonly object gate = new object();
        static Dictionary<string, object> data;
        static string path;

        public static void Reload()
        {
            lock (gate)
            {
                string env = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");
                path = string.IsNullOrEmpty(env) ? "playerprefs.json" : env;
                data = new Dictionary<string, object>();
                if (!File.Exists(path)) return;
                string text = File.ReadAllText(path);
                if (string.IsNullOrWhiteSpace(text)) return;
                using (JsonDocument doc = JsonDocument.Parse(text))
                {
                    JsonElement root = doc.RootElement;
                    if (root.TryGetProperty("ints", out JsonElement ints)) foreach (JsonProperty p in ints.EnumerateObject()) data[p.Name] = p.Value.GetInt32();
                    if (root.TryGetProperty("floats", out JsonElement fl)) foreach (JsonProperty p in fl.EnumerateObject()) data[p.Name] = p.Value.GetSingle();
                    if (root.TryGetProperty("strings", out JsonElement st)) foreach (JsonProperty p in st.EnumerateObject()) data[p.Name] = p.Value.GetString();
                }
            }
        }

        static T Get<T>(string key, T def)
        {
            lock (gate)
            {
                if (data == null) Reload();
                return data.TryGetValue(key, out object v) && v is T t ? t : def;
            }
        }

        static void Set(string key, object value)
        {
            lock (gate)
            {
                if (data == null) Reload();
                if (data.TryGetValue(key, out object old) && Equals(old, value)) return;
                data[key] = value;
                Write();
            }
        }

        static void Write()
        {
            var ms = new MemoryStream();
            using (var w = new Utf8JsonWriter(ms, new JsonWriterOptions { Indented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
            {
                w.WriteStartObject();
                w.WriteStartObject("ints");
                foreach (var p in data.Where(p => p.Value is int)) w.WriteNumber(p.Key, (int)p.Value);
                w.WriteEndObject();
                w.WriteStartObject("floats");
                foreach (var p in data.Where(p => p.Value is float)) w.WriteNumber(p.Key, (float)p.Value);
                w.WriteEndObject();
                w.WriteStartObject("strings");
                foreach (var p in data.Where(p => p.Value is string)) w.WriteString(p.Key, (string)p.Value);
                w.WriteEndObject();
                w.WriteEndObject();
            }
            string dir = Path.GetDirectoryName(Path.GetFullPath(path));
            if (!Directory.Exists(dir)) Directory.CreateDirectory(dir);
            File.WriteAllBytes(path, ms.ToArray());
        }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }
        public static int GetInt(string key, int defaultValue) => Get(key, defaultValue);
        public static float GetFloat(string key, float defaultValue) => Get(key, defaultValue);
        public static string GetString(string key, string defaultValue) => Get(key, defaultValue);
        public static void DeleteAll() { lock (gate) { if (data == null) Reload(); data.Clear(); Write(); } }
    }

    public static class JsonUtility
    {
        static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();

        static List<FieldInfo> Fields(Type type)
        {
            lock (fieldCache)
            {
                if (fieldCache.TryGetValue(type, out List<FieldInfo> list)) return list;
                var types = new List<Type>();
                for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType) && t != typeof(Object) && t != typeof(Component)
                     && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType) types.Insert(0, t);
                list = types.SelectMany(t => t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    .Where(f => Engine.Serialized(f) && Serializable(f.FieldType)).ToList();
                return fieldCache[type] = list;
            }
        }

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal) || typeof(Object).IsAssignableFrom(t)) return true;
            // Nested collections such as int[][] or List<List<int>> pass this check and are
            // written and read here, whereas Unity's serializer skips them.
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            return t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(t);
        }

        static Type ElementType(Type t) => t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;

        public static string ToJson(object obj) => ToJson(obj, false);
        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            var ms = new MemoryStream();
            using (var w = new Utf8JsonWriter(ms, new JsonWriterOptions { Indented = prettyPrint, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
                WriteObject(w, obj);
            return Encoding.UTF8.GetString(ms.ToArray());
        }

        static void WriteObject(Utf8JsonWriter w, object obj)
        {
            w.WriteStartObject();
            foreach (FieldInfo f in Fields(obj.GetType()))
            {
                w.WritePropertyName(f.Name);
                WriteValue(w, f.GetValue(obj), f.FieldType);
            }
            w.WriteEndObject();
        }

        static void WriteValue(Utf8JsonWriter w, object v, Type t)
        {
            if (t == typeof(string)) w.WriteStringValue((string)v ?? "");
            else if (t == typeof(bool)) w.WriteBooleanValue((bool)v);
            else if (t.IsEnum) w.WriteNumberValue(Convert.ToInt64(v));
            else if (t == typeof(float)) { float f = (float)v; w.WriteNumberValue(float.IsNaN(f) || float.IsInfinity(f) ? 0f : f); }
            else if (t == typeof(double)) { double d = (double)v; w.WriteNumberValue(double.IsNaN(d) || double.IsInfinity(d) ? 0d : d); }
            else if (t == typeof(ulong)) w.WriteNumberValue((ulong)v);
            else if (t.IsPrimitive || t == typeof(decimal)) w.WriteNumberValue(Convert.ToDecimal(v, CultureInfo.InvariantCulture));
            else if (typeof(Object).IsAssignableFrom(t))
            {
                w.WriteStartObject();
                w.WriteNumber("instanceID", v is Object o && o != null ? o.GetInstanceID() : 0);
                w.WriteEndObject();
            }
            else if (ElementType(t) != null)
            {
                w.WriteStartArray();
                if (v != null) foreach (object e in (IEnumerable)v) WriteValue(w, e, ElementType(t));
                w.WriteEndArray();
            }
            else WriteObject(w, v ?? Engine.NewObject(t));
        }

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return type.IsValueType ? Activator.CreateInstance(type) : null;
            object obj = Engine.NewObject(type);
            FromJsonOverwrite(json, obj);
            return obj;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            using (JsonDocument doc = JsonDocument.Parse(json)) ReadInto(objectToOverwrite, doc.RootElement);
        }

        static void ReadInto(object obj, JsonElement e)
        {
            if (e.ValueKind != JsonValueKind.Object) return;
            foreach (FieldInfo f in Fields(obj.GetType()))
                if (e.TryGetProperty(f.Name, out JsonElement v)) f.SetValue(obj, ReadValue(v, f.FieldType, f.GetValue(obj)));
        }

        static object ReadValue(JsonElement v, Type t, object existing)
        {
            JsonValueKind k = v.ValueKind;
            if (t == typeof(string)) return k == JsonValueKind.String ? v.GetString() : k == JsonValueKind.Null ? existing : v.GetRawText();
            if (t == typeof(bool)) return k == JsonValueKind.True || (k == JsonValueKind.Number && v.GetDouble() != 0) || (k == JsonValueKind.String && v.GetString().ToLowerInvariant() == "true");
            if (t.IsEnum)
            {
                if (k == JsonValueKind.Number) return Enum.ToObject(t, v.TryGetInt64(out long l) ? l : (long)v.GetDouble());
                return k == JsonValueKind.String && Enum.TryParse(t, v.GetString(), true, out object ev) ? ev : existing;
            }
            if (t.IsPrimitive || t == typeof(decimal))
            {
                if (k == JsonValueKind.Number)
                {
                    if (t == typeof(float) || t == typeof(double) || t == typeof(decimal)) return Convert.ChangeType(v.GetDouble(), t, CultureInfo.InvariantCulture);
                    if (t == typeof(ulong)) return v.TryGetUInt64(out ulong u) ? u : (ulong)v.GetDouble();
                    return Convert.ChangeType(v.TryGetInt64(out long l) ? l : (long)v.GetDouble(), t, CultureInfo.InvariantCulture);
                }
                if (k == JsonValueKind.String && double.TryParse(v.GetString(), NumberStyles.Float, CultureInfo.InvariantCulture, out double d))
                    return Convert.ChangeType(t == typeof(float) || t == typeof(double) ? d : Math.Truncate(d), t, CultureInfo.InvariantCulture);
                return existing;
            }
            if (typeof(Object).IsAssignableFrom(t)) return existing;
            Type et = ElementType(t);
            if (et != null)
            {
                if (k != JsonValueKind.Array) return existing;
                var items = v.EnumerateArray().Select(x => ReadValue(x, et, null)).ToList();
                if (t.IsArray)
                {
                    Array a = Array.CreateInstance(et, items.Count);
                    for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
                    return a;
                }
                var list = (IList)Activator.CreateInstance(t);
                foreach (object x in items) list.Add(x);
                return list;
            }
            if (k != JsonValueKind.Object) return k == JsonValueKind.Null && !t.IsValueType ? null : existing;
            object obj = existing ?? Engine.NewObject(t);
            ReadInto(obj, v);
            return obj;
        }
    }
}
