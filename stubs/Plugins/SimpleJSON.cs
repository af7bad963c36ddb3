// Stand-in for SimpleJSON: JSON.Parse gives a read-only JSONNode over System.Text.Json; a missing key or index reads as empty.
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string aJSON) { return new JSONNode(JsonNode.Parse(aJSON)); }
    }

    public class JSONNode
    {
        readonly JsonNode node;   // null for JSON null or a missing entry

        public JSONNode(JsonNode node) { this.node = node; }

        public JSONNode this[string aKey]
        {
            get { var o = node as JsonObject; return new JSONNode(o != null && o.TryGetPropertyValue(aKey, out var v) ? v : null); }
        }

        public JSONNode this[int aIndex]
        {
            get { var a = node as JsonArray; return new JSONNode(a != null && aIndex >= 0 && aIndex < a.Count ? a[aIndex] : null); }
        }

        public int Count { get { return node is JsonArray a ? a.Count : node is JsonObject o ? o.Count : 0; } }

        // Strings unquoted, numbers and bools as written; objects, arrays and missing entries "".
        public string Value
        {
            get
            {
                if (!(node is JsonValue v)) return "";
                return v.GetValueKind() == JsonValueKind.String ? v.GetValue<string>() : v.ToJsonString();
            }
        }

        public double AsDouble { get { double d; return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : 0.0; } }
        public int AsInt { get { return (int)AsDouble; } }
    }
}
