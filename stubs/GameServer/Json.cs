// Stand-in for the game's server: small JSON helpers (names looked up case-insensitively, numbers read leniently).
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace GameServer
{
    static class J
    {
        static readonly JsonSerializerOptions Opts = new() { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        public static string Text(JsonNode n) => n == null ? "null" : n.ToJsonString(Opts);

        public static JsonNode Parse(string text)
        {
            try { return JsonNode.Parse(text); }
            catch (JsonException) { return null; }
        }

        /// <summary>The member `key` of an object, matched exactly first, then ignoring case.</summary>
        public static JsonNode Get(JsonNode n, string key)
        {
            if (n is not JsonObject o) return null;
            if (o.TryGetPropertyValue(key, out var v)) return v;
            foreach (var kv in o)
                if (string.Equals(kv.Key, key, StringComparison.OrdinalIgnoreCase)) return kv.Value;
            return null;
        }

        public static string Str(JsonNode n, string key)
        {
            if (Get(n, key) is not JsonValue v) return null;
            return v.TryGetValue(out string s) ? s : v.ToJsonString();
        }

        public static long Num(JsonNode n)
        {
            if (n is not JsonValue v) return 0;
            if (v.TryGetValue(out long l)) return l;
            if (v.TryGetValue(out double d)) return (long)d;
            if (v.TryGetValue(out string s) && long.TryParse(s, out l)) return l;
            return 0;
        }

        public static long Long(JsonNode n, string key) => Num(Get(n, key));
        public static int Int(JsonNode n, string key) => (int)Math.Clamp(Long(n, key), int.MinValue, int.MaxValue);
        public static JsonArray Arr(JsonNode n, string key) => Get(n, key) as JsonArray;
        public static JsonObject Obj(JsonNode n, string key) => Get(n, key) as JsonObject;
    }
}
