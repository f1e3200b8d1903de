// Stand-in for JSONObject, the JSON tree class the client reads and writes (global namespace); parsing and printing are Newtonsoft.Json's.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class JSONObject
{
    public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

    public Type type = Type.NULL;
    // Array items, or an object's values in the order of keys.
    public List<JSONObject> list = new List<JSONObject>();
    public List<string> keys = new List<string>();
    public string str;
    public float n;
    public bool b;

    public JSONObject() { }

    public JSONObject(Type t) { type = t; }

    // Text that is not JSON gives a NULL object. The depth and strictness arguments are not used.
    public JSONObject(string str, int maxDepth = -2, bool storeExcessLevels = false, bool strict = false)
    {
        try
        {
            Read(JToken.ReadFrom(new JsonTextReader(new StringReader(str)) { DateParseHandling = DateParseHandling.None }));
        }
        catch (JsonReaderException) { }
    }

    public int Count { get { return list.Count; } }

    public bool IsNull { get { return type == Type.NULL; } }

    /// <summary>
    /// An index past the end throws ArgumentOutOfRangeException here; the real JSONObject returns
    /// null for it.
    /// </summary>
    public JSONObject this[int index] { get { return list[index]; } }

    // A missing key gives null.
    public JSONObject this[string key]
    {
        get
        {
            int i = keys.IndexOf(key);
            return i < 0 ? null : list[i];
        }
    }

    public bool HasField(string key) { return keys.Contains(key); }

    public void AddField(string name, bool val) { AddField(name, new JSONObject(Type.BOOL) { b = val }); }

    public void AddField(string name, int val) { AddField(name, new JSONObject(Type.NUMBER) { n = val }); }

    public void AddField(string name, string val) { AddField(name, new JSONObject(Type.STRING) { str = val }); }

    public void AddField(string name, JSONObject obj)
    {
        type = Type.OBJECT;
        keys.Add(name);
        list.Add(obj);
    }

    public void Add(float val) { Add(new JSONObject(Type.NUMBER) { n = val }); }

    public void Add(int val) { Add((float)val); }

    /// <summary>
    /// Private here, so callers can append only numbers; the real JSONObject has a public
    /// Add(JSONObject).
    /// </summary>
    void Add(JSONObject obj)
    {
        type = Type.ARRAY;
        list.Add(obj);
    }

    public override string ToString() { return ToToken().ToString(Formatting.None); }

    void Read(JToken token)
    {
        switch (token.Type)
        {
            case JTokenType.Object:
                type = Type.OBJECT;
                foreach (JProperty p in ((JObject)token).Properties())
                {
                    keys.Add(p.Name);
                    list.Add(From(p.Value));
                }
                break;
            case JTokenType.Array:
                type = Type.ARRAY;
                foreach (JToken item in token) list.Add(From(item));
                break;
            case JTokenType.String: type = Type.STRING; str = (string)token; break;
            case JTokenType.Integer:
            case JTokenType.Float: type = Type.NUMBER; n = (float)token; break;
            case JTokenType.Boolean: type = Type.BOOL; b = (bool)token; break;
        }
    }

    static JSONObject From(JToken token)
    {
        JSONObject obj = new JSONObject();
        obj.Read(token);
        return obj;
    }

    JToken ToToken()
    {
        switch (type)
        {
            case Type.OBJECT:
                JObject o = new JObject();
                for (int i = 0; i < keys.Count; i++) o[keys[i]] = list[i].ToToken();
                return o;
            case Type.ARRAY: return new JArray(list.ConvertAll(item => item.ToToken()));
            case Type.STRING: return new JValue(str);
            // Whole numbers print without a fraction ("20", not "20.0").
            case Type.NUMBER: return n % 1 == 0 ? new JValue((long)n) : new JValue((double)(decimal)n);
            case Type.BOOL: return new JValue(b);
            default: return JValue.CreateNull();
        }
    }
}
