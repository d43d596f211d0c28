// Stand-in for the SimpleJSON library (JSON, JSONNode, JSONArray, JSONObject): a thin wrapper over System.Text.Json.Nodes.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string aJSON)
        {
            var options = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };
            return JSONNode.Wrap(JsonNode.Parse(aJSON, null, options));
        }
    }

    public class JSONNode : IEnumerable<KeyValuePair<string, JSONNode>>
    {
        internal readonly JsonNode node;
        internal JSONNode(JsonNode node) { this.node = node; }

        // A JSON null (or a missing node) is a null reference, so it converts to a null string.
        internal static JSONNode Wrap(JsonNode n)
        {
            if (n == null) return null;
            if (n is JsonObject) return new JSONObject(n);
            if (n is JsonArray) return new JSONArray(n);
            return new JSONNode(n);
        }

        public JSONNode this[string key]
        {
            // A missing key gives null here, so indexing that result again throws
            // NullReferenceException. SimpleJSON instead returns a placeholder node that compares
            // equal to null and can be indexed further.
            get { return node is JsonObject o && o.TryGetPropertyValue(key, out var v) ? Wrap(v) : null; }
        }

        public JSONNode this[int index]
        {
            get
            {
                if (node is JsonArray a) return index >= 0 && index < a.Count ? Wrap(a[index]) : null;
                if (node is JsonObject o) return index >= 0 && index < o.Count ? Wrap(o.GetAt(index).Value) : null;
                return null;
            }
        }

        public int Count
        {
            get { return node is JsonArray a ? a.Count : node is JsonObject o ? o.Count : 0; }
        }

        public string Value
        {
            get
            {
                if (node is JsonValue v)
                    return v.GetValueKind() == JsonValueKind.String ? v.GetValue<string>() : v.ToJsonString();
                return "";
            }
        }

        public JSONArray AsArray { get { return this as JSONArray; } }
        public JSONObject AsObject { get { return this as JSONObject; } }
        public double AsDouble { get { return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out var d) ? d : 0.0; } }
        public float AsFloat { get { return (float)AsDouble; } }
        public int AsInt { get { return (int)AsDouble; } }
        /// <summary>
        /// Text that is not true or false falls back to a number test here, so "yes" gives false;
        /// SimpleJSON returns true for any non-empty value.
        /// </summary>
        public bool AsBool { get { return bool.TryParse(Value, out var b) ? b : AsDouble != 0; } }

        public IEnumerator<KeyValuePair<string, JSONNode>> GetEnumerator()
        {
            if (node is JsonObject o)
                foreach (var kv in o) yield return new KeyValuePair<string, JSONNode>(kv.Key, Wrap(kv.Value));
            else if (node is JsonArray a)
                foreach (var item in a) yield return new KeyValuePair<string, JSONNode>(string.Empty, Wrap(item));
        }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

        public override string ToString() { return node.ToJsonString(); }

        public static implicit operator string(JSONNode d) { return d is null ? null : d.Value; }
        public static implicit operator double(JSONNode d) { return d is null ? 0 : d.AsDouble; }
        public static implicit operator float(JSONNode d) { return d is null ? 0 : d.AsFloat; }
        public static implicit operator int(JSONNode d) { return d is null ? 0 : d.AsInt; }
        public static implicit operator bool(JSONNode d) { return d is not null && d.AsBool; }
    }

    public class JSONArray : JSONNode
    {
        internal JSONArray(JsonNode node) : base(node) { }
    }

    public class JSONObject : JSONNode
    {
        internal JSONObject(JsonNode node) : base(node) { }
    }
}
