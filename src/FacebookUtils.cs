using System.Collections.Generic;
using Facebook.MiniJSON;

/// <summary>
/// Reads the Graph answer to the "me" query (id, name, picture and friends).
/// </summary>
public class FacebookUtils
{
    /// <summary>The player's own object: id, name, picture.data.url and friends.</summary>
    public static Dictionary<string, object> DeserializeJSONProfile(string response)
    {
        return (Dictionary<string, object>)Json.Deserialize(response);
    }

    /// <summary>The friends list (friends.data), empty when the answer holds no friends.</summary>
    public static List<object> DeserializeJSONFriends(string response)
    {
        Dictionary<string, object> profile = DeserializeJSONProfile(response);
        object friends;
        if (!profile.TryGetValue("friends", out friends))
        {
            return new List<object>();
        }
        return (List<object>)((Dictionary<string, object>)friends)["data"];
    }
}
