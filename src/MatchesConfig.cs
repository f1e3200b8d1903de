/*
 * Reads threshold entries from JSON, counts losses per level in PlayerPrefs, and returns 0 once
 * any entry's loss count and level limits are met, else 100.
 */
using System.Collections.Generic;
using UnityEngine;

public class MatchesConfig
{
    private static List<MatchesEntity> groups = new List<MatchesEntity>();
    public static void Initialize(JSONObject json)
    {
        foreach (var key in json.keys)
        {
            JSONObject entry = json[key];
            MatchesEntity par = new MatchesEntity(entry);
            groups.Add(par);
        }
    }
    public static void SetLose(int level)
    {
        int count = PlayerPrefs.GetInt("count_Lose_" + level, 0);
        count++;
        PlayerPrefs.SetInt("count_Lose_" + level, count);
    }

    public static int ProcentMatch(int level)
    {
        int count = PlayerPrefs.GetInt("count_Lose_" + level, 0);
        foreach(MatchesEntity e in groups)
        {
            // Example: level 3 after 2 losses returns 0 against an entry with count 2 and level 5.
            if(count >= e.count && level <= e.level)
            {
                return 0;
            }
        }
        return 100;
    }

}
