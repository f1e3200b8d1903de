/*
 * Holds a level and count read from the JSON fields "lvl" and "count".
 */
using Facebook.MiniJSON;



public class MatchesEntity
{
    public int level;
    public int count;

    public MatchesEntity(JSONObject json)
    {
        level = (int)json["lvl"].n;
        count = (int)json["count"].n;
    }

}
