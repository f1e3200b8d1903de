// Stand-in for the Facebook SDK for Unity (6.x-style FB API): a local sign-in service whose user and friends are the settings FB_USER_ID, FB_USER_NAME and FB_FRIENDS ("id:name,id:name").
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Facebook;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class FBResult
{
    public FBResult(string text, string error = null)
    {
        Text = text;
        Error = error;
    }

    public string Text { get; private set; }
    public string Error { get; private set; }
}

public static class FB
{
    static string userName;
    static List<string[]> friends;

    public static bool IsLoggedIn { get; private set; }
    public static string UserId { get; private set; } = string.Empty;

    static int requests;

    /// <summary>
    /// onInitComplete runs at once inside Init and onHideUnity is never called here; the real SDK
    /// calls back when initialization finishes, and calls onHideUnity when the game is hidden or
    /// shown.
    /// </summary>
    public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
    {
        onInitComplete();
    }

    // Signs in the user the settings name (read at each login).
    public static void Login(string scope, FacebookDelegate callback)
    {
        // scope is ignored and login never fails or is cancelled here; the real SDK asks for the
        // scope's permissions, and the player may refuse.
        UserId = Setting("FB_USER_ID", "10001");
        userName = Setting("FB_USER_NAME", "Local Player");
        friends = Setting("FB_FRIENDS", string.Empty).Split(',', StringSplitOptions.RemoveEmptyEntries)
            .Select(f => f.Split(':', 2)).ToList();
        IsLoggedIn = true;
        callback(new FBResult(new JObject { ["user_id"] = UserId, ["is_logged_in"] = true }.ToString(Formatting.None)));
    }

    public static void Logout()
    {
        IsLoggedIn = false;
        UserId = string.Empty;
    }

    // There are no app analytics on this machine: activations and app events go nowhere.
    public static void ActivateApp() { }

    // Answers the Graph query /me?fields=... for the signed-in user.
    public static void API(string query, HttpMethod method, FacebookDelegate callback)
    {
        Match me = Regex.Match(query, @"^(/v[\d.]+)?/me(\?fields=(.*))?$");
        if (!IsLoggedIn || !me.Success)
        {
            callback(new FBResult(string.Empty, IsLoggedIn ? "Unsupported request: " + query : "Not logged in"));
            return;
        }
        string fields = me.Groups[3].Success ? me.Groups[3].Value : "id,name";
        callback(new FBResult(Node(UserId, userName, fields, friends).ToString(Formatting.None)));
    }

    /// <summary>
    /// No dialog is shown and message, actionType, objectId, data and title are ignored, so every
    /// call succeeds with request ids counted from "1"; the real SDK shows a request dialog and
    /// returns the id Facebook issues.
    /// </summary>
    public static void AppRequest(string message, OGActionType actionType, string objectId, string[] to, string data, string title, FacebookDelegate callback)
    {
        callback(new FBResult(new JObject { ["request"] = (++requests).ToString(), ["to"] = new JArray(to) }.ToString(Formatting.None)));
    }

    public static class AppEvents
    {
        public static void LogEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null) { }
    }

    static string Setting(string name, string otherwise)
    {
        string value = Environment.GetEnvironmentVariable(name);
        return string.IsNullOrEmpty(value) ? otherwise : value;
    }

    // A Graph node with the fields asked for: id, name, picture (data.url) and friends (data, limit(n), fields(...)).
    static JObject Node(string id, string name, string fields, List<string[]> friendList)
    {
        JObject node = new JObject();
        foreach (string field in TopLevel(fields))
        {
            string key = Regex.Match(field, @"^\w+").Value;
            if (key == "id") node["id"] = id;
            else if (key == "name") node["name"] = name;
            else if (key == "picture")
            {
                string size = string.Concat(Regex.Matches(field, @"\.(width|height)\((\d+)\)").Select(m => "&" + m.Groups[1].Value + "=" + m.Groups[2].Value));
                node["picture"] = new JObject { ["data"] = new JObject { ["url"] = "https://graph.facebook.example/" + id + "/picture?type=square" + size } };
            }
            else if (key == "friends" && friendList != null)
            {
                Match limit = Regex.Match(field, @"\.limit\((\d+)\)");
                Match sub = Regex.Match(field, @"\.fields\((.*)\)");
                IEnumerable<JObject> data = friendList.Take(limit.Success ? int.Parse(limit.Groups[1].Value) : friendList.Count)
                    .Select(f => Node(f[0], f.Length > 1 ? f[1] : string.Empty, sub.Success ? sub.Groups[1].Value : "id,name", null));
                node["friends"] = new JObject { ["data"] = new JArray(data) };
            }
        }
        return node;
    }

    // Splits "a,b.fields(c,d)" at the commas outside parentheses.
    static IEnumerable<string> TopLevel(string fields)
    {
        int depth = 0, start = 0;
        for (int i = 0; i <= fields.Length; i++)
        {
            if (i == fields.Length || (fields[i] == ',' && depth == 0))
            {
                yield return fields.Substring(start, i - start);
                start = i + 1;
            }
            else if (fields[i] == '(') depth++;
            else if (fields[i] == ')') depth--;
        }
    }
}
