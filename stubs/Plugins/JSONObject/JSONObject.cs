// Stand-in for the JSONObject library: a JSON tree (text parsed by Newtonsoft.Json) with the members the scripts use.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class JSONObject
{
    public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

    Type type = Type.NULL;
    public List<JSONObject> list = new List<JSONObject>();
    public List<string> keys = new List<string>();
    public string str;
    public float n;
    long l;
    bool integer, b;

    public JSONObject() { }
    public JSONObject(Type t) { type = t; }

    // Empty text gives a NULL node; text that is not JSON gives a NULL node and a log line.
    public JSONObject(string json)
    {
        if (string.IsNullOrWhiteSpace(json)) return;
        try
        {
            var reader = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None };
            Load(JToken.ReadFrom(reader));
        }
        catch (JsonException e) { UnityEngine.Debug.Log("JSONObject: improper JSON: " + e.Message); }
    }

    void Load(JToken t)
    {
        switch (t.Type)
        {
            case JTokenType.Object:
                type = Type.OBJECT;
                foreach (var p in (JObject)t) { keys.Add(p.Key); list.Add(From(p.Value)); }
                break;
            case JTokenType.Array:
                type = Type.ARRAY;
                foreach (var e in (JArray)t) list.Add(From(e));
                break;
            case JTokenType.Integer: SetNumber((long)t); break;
            case JTokenType.Float: type = Type.NUMBER; n = (float)(double)t; l = (long)n; break;
            case JTokenType.Boolean: type = Type.BOOL; b = (bool)t; break;
            case JTokenType.Null: case JTokenType.Undefined: break;
            default: type = Type.STRING; str = (string)t; break;
        }
    }

    static JSONObject From(JToken t) { var o = new JSONObject(); o.Load(t); return o; }
    static JSONObject Number(long v) { var o = new JSONObject(); o.SetNumber(v); return o; }
    void SetNumber(long v) { type = Type.NUMBER; integer = true; l = v; n = v; }

    public JSONObject this[string key] { get { int k = type == Type.OBJECT ? keys.IndexOf(key) : -1; return k < 0 ? null : list[k]; } }
    public JSONObject this[int index] { get { return index >= 0 && index < list.Count ? list[index] : null; } }
    public int Count { get { return list.Count; } }
    public JSONObject GetField(string name) { return this[name]; }

    /// <summary>
    /// The library turns a NULL or array node into an object when a field is added, but this method
    /// leaves the type as it is. So fields added to a node made with new JSONObject() print as
    /// null, and the string indexer returns null for them.
    /// </summary>
    public void AddField(string name, JSONObject obj) { keys.Add(name); list.Add(obj); }
    public void AddField(string name, string val) { AddField(name, val == null ? new JSONObject() : new JSONObject { type = Type.STRING, str = val }); }
    public void AddField(string name, int val) { AddField(name, Number(val)); }
    public void AddField(string name, long val) { AddField(name, Number(val)); }
    public void AddField(string name, float val) { AddField(name, new JSONObject { type = Type.NUMBER, n = val, l = (long)val }); }
    public void AddField(string name, bool val) { AddField(name, new JSONObject { type = Type.BOOL, b = val }); }
    /// <summary>
    /// Add does not turn the node into an array either, as the library does, so the value shows
    /// only on a node already typed ARRAY.
    /// </summary>
    public void Add(int val) { list.Add(Number(val)); }

    public static implicit operator bool(JSONObject o) { return (object)o != null; }

    public string Print(bool pretty = false)
    {
        var sb = new StringBuilder();
        Write(sb, pretty, 0);
        return sb.ToString();
    }

    public override string ToString() { return Print(false); }

    void Write(StringBuilder sb, bool pretty, int depth)
    {
        switch (type)
        {
            case Type.STRING: sb.Append(JsonConvert.ToString(str)); return;
            case Type.BOOL: sb.Append(b ? "true" : "false"); return;
            case Type.NULL: sb.Append("null"); return;
            case Type.NUMBER:
                // Whole numbers print without a fraction, like JSON integers.
                if (integer) sb.Append(l.ToString(CultureInfo.InvariantCulture));
                else if (n == System.Math.Floor(n) && System.Math.Abs(n) < 1e15) sb.Append(((long)n).ToString(CultureInfo.InvariantCulture));
                else sb.Append(n.ToString("R", CultureInfo.InvariantCulture));
                return;
        }
        bool obj = type == Type.OBJECT;
        sb.Append(obj ? '{' : '[');
        for (int k = 0; k < list.Count; k++)
        {
            if (k > 0) sb.Append(',');
            if (pretty) sb.Append('\n').Append('\t', depth + 1);
            if (obj) sb.Append(JsonConvert.ToString(keys[k])).Append(pretty ? ": " : ":");
            list[k].Write(sb, pretty, depth + 1);
        }
        if (pretty && list.Count > 0) sb.Append('\n').Append('\t', depth);
        sb.Append(obj ? '}' : ']');
    }
}
