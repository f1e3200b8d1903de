/*
 * Loads entries from JSON into a public static list and looks them up by number, falling back to
 * the last entry.
 */
using System.Collections.Generic;
using UnityEngine;

public class ProgressivGoods
{
    public static List<ProgressivEntity> groups = new List<ProgressivEntity>();
    public static void Initialize(JSONObject json)
    {
        foreach (var key in json.keys)
        {
            JSONObject entry = json[key];
            ProgressivEntity par = new ProgressivEntity(entry);
            groups.Add(par);
        }
    }
    public static ProgressivEntity GetItemById(int id)
    {
        ProgressivEntity et = groups.Find(element => element.number == id);

        if(et != null)
            return et;

        // On an empty list this index is -1 and the access throws.
        return groups[groups.Count - 1];
    }
}
