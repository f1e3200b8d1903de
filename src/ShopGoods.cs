/*
 * Holds the shop catalogue parsed from server JSON in static tables. Initialize must run before
 * any lookup; it fills a dictionary of item packages keyed by numeric id, plus flat arrays of
 * items and groups. Price and item lookups read only the package dictionary.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class ShopGoods{
	
	public static GoodsEntity[] items;
	public static GoodsGroupEntity[] groups;

	public static Dictionary<int, GoodsEntity> itemsPackages = new Dictionary<int, GoodsEntity>();

    
	
	public static void Initialize(JSONObject json){
        // Keys are strings in the JSON and become int keys here; a key that is not a whole number
        // makes int.Parse throw and stops the load. A repeated id overwrites the earlier entry.
        foreach (var item in json["items_package"].keys)
        {
            JSONObject packageItem = json["items_package"][item];
            itemsPackages[int.Parse(item)] = new GoodsEntity(json["items_package"][item]);
        }
        
		// Replaces the arrays on each call, while the package dictionary above keeps older entries
		// whose ids are absent from the new JSON.
		items = Array.ConvertAll<JSONObject, GoodsEntity>( json["items"].list.ToArray(), delegate(JSONObject item) {
			return new GoodsEntity(item);
		});
		groups = Array.ConvertAll<JSONObject, GoodsGroupEntity>( json["groups"].list.ToArray(), delegate(JSONObject group) {
			return new GoodsGroupEntity(group);
		});
	}
	
	public static GoodsEntity GetItemById(int id) {
        // Uses the Dictionary indexer, so an unknown id throws KeyNotFoundException rather than
        // returning null.
        return itemsPackages[id];
	}

	public static int GetItemPrice(int id) {
		return GetItemById(id).cost;
	}

}

public class GoodsEntity {
    public int id;
    public int cost;
    public int relation_lvl;
    public string desc;
    public int count;
    public int count_free;
    public int type;
    public int ads_show;
    public int discount;
    public int currency;

	public GoodsEntity(JSONObject json) {

        // Numeric fields arrive as floats and the cast truncates toward zero, so 2.9 becomes 2.
        id = (int)json["id"].n;
		cost = (int)json["cost"].n;
		desc = json["desc"].str;
		count = (int)json["count"].n;
		count_free = (int)json["count_free"].n;
		type = (int)json["type"].n;
		discount = (int)json["discount"].n;
		ads_show = (int)json["ads_show"].n;
        currency = (int)json["currency"].n;
	}


}


public class GoodsGroupEntity {
	public int id;
	public int groupId;
	public int visible;
	public int count;
	public int[] items;
	public int cost;
	public int discount;
	public int currency;
	
	public GoodsGroupEntity(JSONObject json) {
		id = (int)json["id"].n;
		visible = (int)json["visible"].n;
		count = (int)json["count"].n;
        // "items" is a comma-separated string, so "3,7,12" becomes [3, 7, 12]. An empty string
        // splits to one empty entry and int.Parse throws, as does a space-padded or non-numeric
        // entry.
        items = Array.ConvertAll<string, int>(json["items"].str.Split(new char[] { ',' }), (string s) => int.Parse(s.ToString()));
		cost = (int)json["cost"].n;
		discount = (int)json["discount"].n;
        currency = (int)json["currency"].n;
	}
	
	
}
