// Stand-in for SimpleJSON: JSON.Parse over System.Text.Json, with the node's indexer, AsInt and the string conversion.
using System.Globalization;
using System.Text.Json;

namespace SimpleJSON
{
    public class JSONNode
    {
        readonly JsonElement element;
        readonly bool exists;
        internal JSONNode(JsonElement element, bool exists) { this.element = element; this.exists = exists; }

        public JSONNode this[string key]
        {
            get
            {
                if (exists && element.ValueKind == JsonValueKind.Object && element.TryGetProperty(key, out var v)) return new JSONNode(v, true);
                return new JSONNode(default(JsonElement), false);
            }
        }
        public JSONNode this[int index]
        {
            get
            {
                if (exists && element.ValueKind == JsonValueKind.Array && index >= 0 && index < element.GetArrayLength()) return new JSONNode(element[index], true);
                return new JSONNode(default(JsonElement), false);
            }
        }
        public string Value
        {
            get
            {
                if (!exists) return "";
                switch (element.ValueKind)
                {
                    case JsonValueKind.String: return element.GetString();
                    case JsonValueKind.Null: return "null";
                    case JsonValueKind.True: return "true";
                    case JsonValueKind.False: return "false";
                    default: return element.GetRawText();
                }
            }
        }
        public int AsInt { get { return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out double d) ? (int)d : 0; } }
        public float AsFloat { get { return float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : 0f; } }
        public bool AsBool { get { return bool.TryParse(Value, out bool b) ? b : AsInt != 0; } }
        /// <summary>
        /// A missing key converts to an empty string in this stub, because the absent node does not
        /// equal null. In SimpleJSON the node for a missing key compares equal to null, so the same
        /// conversion gives null.
        /// </summary>
        public static implicit operator string(JSONNode node) { return node == null ? null : node.Value; }
        public override string ToString() { return exists ? element.GetRawText() : ""; }
    }

    public static class JSON
    {
        public static JSONNode Parse(string aJSON)
        {
            using (var doc = JsonDocument.Parse(aJSON)) return new JSONNode(doc.RootElement.Clone(), true);
        }
    }
}
