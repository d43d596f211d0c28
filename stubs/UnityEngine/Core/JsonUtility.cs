// Stand-in for UnityEngine's JsonUtility and ISerializationCallbackReceiver, with Unity's field rules (public
// or [SerializeField] fields, [Serializable] nested types, arrays and List<T>, enums as numbers; no properties,
// no dictionaries), on System.Text.Json.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }

    public static class JsonUtility
    {
        public static string ToJson(object obj) => ToJson(obj, false);
        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj is null) return "";
            using var ms = new MemoryStream();
            using (var w = new Utf8JsonWriter(ms, new JsonWriterOptions { Indented = prettyPrint }))
                WriteObject(w, obj, 0);
            return Encoding.UTF8.GetString(ms.ToArray());
        }

        static void WriteObject(Utf8JsonWriter w, object obj, int depth)
        {
            (obj as ISerializationCallbackReceiver)?.OnBeforeSerialize();
            w.WriteStartObject();
            foreach (var f in Serialization.Fields(obj.GetType(), Serialization.Mode.Json))
            {
                // Fields of Object type are left out of the JSON entirely, whereas Unity writes
                // such a reference as an object holding its instance ID.
                if (typeof(Object).IsAssignableFrom(f.FieldType)) continue;
                w.WritePropertyName(f.Name);
                WriteValue(w, f.FieldType, f.GetValue(obj), depth);
            }
            w.WriteEndObject();
        }

        static void WriteValue(Utf8JsonWriter w, Type t, object v, int depth)
        {
            if (t == typeof(string)) w.WriteStringValue((string)v ?? "");
            else if (t == typeof(bool)) w.WriteBooleanValue((bool)v);
            else if (t.IsEnum) w.WriteNumberValue(Convert.ToInt64(v));
            else if (t == typeof(float)) w.WriteRawValue(((float)v).ToString("R", CultureInfo.InvariantCulture));
            else if (t == typeof(double)) w.WriteRawValue(((double)v).ToString("R", CultureInfo.InvariantCulture));
            else if (t == typeof(char)) w.WriteNumberValue((char)v);
            else if (t.IsPrimitive) w.WriteRawValue(Convert.ToString(v, CultureInfo.InvariantCulture));
            else if (t.IsArray || Serialization.ListElement(t) != null)
            {
                var elem = t.IsArray ? t.GetElementType() : Serialization.ListElement(t);
                w.WriteStartArray();
                if (v != null) foreach (var x in (IList)v) WriteValue(w, elem, x, depth + 1);
                w.WriteEndArray();
            }
            else if (depth < 10) WriteObject(w, v ?? Activator.CreateInstance(t, true), depth + 1);
            else w.WriteNullValue();
        }

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            // Any type is created here, including those derived from Object. Unity's FromJson
            // refuses MonoBehaviour and ScriptableObject types with an ArgumentException and
            // leaves them to FromJsonOverwrite.
            var obj = Activator.CreateInstance(type, true);
            FromJsonOverwrite(json, obj);
            return obj;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (!(JsonNode.Parse(json) is JsonObject o)) throw new ArgumentException("JSON must represent an object type.");
            ReadObject(o, objectToOverwrite);
        }

        static object ReadObject(JsonObject o, object target)
        {
            foreach (var f in Serialization.Fields(target.GetType(), Serialization.Mode.Json))
                if (o.TryGetPropertyValue(f.Name, out var node) && !typeof(Object).IsAssignableFrom(f.FieldType))
                    f.SetValue(target, ReadValue(node, f.FieldType, f.GetValue(target)));
            (target as ISerializationCallbackReceiver)?.OnAfterDeserialize();
            return target;
        }

        static object ReadValue(JsonNode n, Type t, object current)
        {
            if (n is null) return current;
            if (t == typeof(string)) return n is JsonValue sv && sv.TryGetValue(out string s) ? s : "";
            if (t.IsEnum) return Enum.ToObject(t, n.GetValue<long>());
            if (t == typeof(bool)) return n.GetValue<bool>();
            if (t.IsPrimitive) return Convert.ChangeType(n.GetValue<double>(), t, CultureInfo.InvariantCulture);
            var elem = t.IsArray ? t.GetElementType() : Serialization.ListElement(t);
            if (elem != null)
            {
                var items = n as JsonArray ?? new JsonArray();
                IList list = t.IsArray ? Array.CreateInstance(elem, items.Count) : (IList)Activator.CreateInstance(t);
                for (int i = 0; i < items.Count; i++)
                {
                    var x = ReadValue(items[i], elem, null);
                    if (t.IsArray) list[i] = x; else list.Add(x);
                }
                return list;
            }
            return n is JsonObject o ? ReadObject(o, current ?? Activator.CreateInstance(t, true)) : current;
        }
    }
}
