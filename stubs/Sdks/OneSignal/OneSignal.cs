// Stand-in for the OneSignal push SDK: keeps the tags it is sent.
using System.Collections.Generic;

public class OneSignal
{
    public static readonly Dictionary<string, string> Tags = new Dictionary<string, string>();

    public static void SendTag(string key, string value) { Tags[key] = value; }
}
