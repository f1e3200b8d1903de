// Stand-in for the Facebook SDK for Unity (6.x-style): the Facebook namespace types the client names, and Facebook.MiniJSON handed on to Newtonsoft.Json.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Facebook
{
    public delegate void FacebookDelegate(FBResult result);
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isGameShown);

    public enum HttpMethod { GET }

    public sealed class OGActionType
    {
        OGActionType() { }
    }
}

namespace Facebook.MiniJSON
{
    // Objects become Dictionary<string, object>, arrays List<object>, numbers long or double; text that is not JSON gives null.
    public static class Json
    {
        public static object Deserialize(string json)
        {
            try
            {
                return Plain(JToken.ReadFrom(new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None }));
            }
            catch (JsonReaderException)
            {
                return null;
            }
        }

        static object Plain(JToken token)
        {
            if (token is JObject o) return o.Properties().ToDictionary(p => p.Name, p => Plain(p.Value));
            if (token is JArray a) return a.Select(Plain).ToList();
            return ((JValue)token).Value;
        }
    }
}
