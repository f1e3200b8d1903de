/*
 * Reads six numeric fields of one JSON object into integers; each number is truncated toward zero
 * by the int cast, so 2.7 becomes 2.
 */
using Facebook.MiniJSON;


public class ProgressivEntity
{
    public int number;
    public int cost;
    public int id_booster;
    public int count_booster;
    public int count_moves;
    public int count_second;

    public ProgressivEntity(JSONObject json)
    {
        number = (int)json["number"].n;
        cost = (int)json["cost"].n;
        id_booster = (int)json["id_booster"].n;
        count_booster = (int)json["count_booster"].n;
        count_moves = (int)json["count_moves"].n;
        count_second = (int)json["count_second"].n;
    }

}
