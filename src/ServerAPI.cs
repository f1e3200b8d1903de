/*
 * Sends requests to the game server through Http.Instance.AsynchronousPost as string dictionaries,
 * and hands the server's JSON reply to the caller's callback. Progress and coin calls share
 * _generationData, which posts a "MobileSync" request carrying the comma-joined levels history and
 * a coin value. StartGame needs the current profile id to be set. It handles an account switch by
 * resetting Main.user, then sends one sync per process, guarded by startGameCalled. The static
 * changeUser flag is shared with ServerData.StartGame.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class ServerAPI
{
    /// <summary>
    /// Set when a different account signs in; cleared by the next _generationData call and by
    /// ServerData.StartGame.
    /// </summary>
    public static bool changeUser = false;
    public static bool startGameCalled;
	public static void StartGame(Action<JSONObject> callback, int mobile, object Params, string Event = "", string group = "")
	{
        Debug.LogError("StartGame");
        string tempLastLoginId = string.Empty;

        // Counts as a switch only when an id was stored before and it differs from the current
        // one. The fresh AppUser is saved at once, so the previous player's data is not reloaded.
        if (FacebookInterface.Instance.myself.Id != Main.user.lastLoginId && Main.user.lastLoginId != string.Empty)
        {  
            tempLastLoginId = string.Empty;
            changeUser = true;
            Main.user = new AppUser();

            LocalStorage.Save();
            GameEvents.OnChangeUser();
        }

        bool first = false;
        if (Main.user.lastLoginId == string.Empty) first = true;

        Main.user.lastLoginId = FacebookInterface.Instance.myself.Id;
        
        Http.Instance.SetTemplate();

        // Only the first call in a process sends a sync; later calls just update lastLoginId and
        // save.
        if (!startGameCalled)
        {
            startGameCalled = true;
            // The first sync for each login id on this device sends the current coins with
            // fSync=1; after that the coin value is -1.
            if (PlayerPrefs.GetInt("installCoin_"+Main.user.lastLoginId, 0) == 0)
            {
                _generationData(callback, Main.user.coins, 1);
                PlayerPrefs.SetInt("installCoin_"+Main.user.lastLoginId, 1);
            }
            else
            {
                _generationData(callback, -1);
            }
        }

        LocalStorage.Save();
    }

	public static void SaveLevelProgress(Action<JSONObject> callback, int mobile, object Params, string Event = "", string group = "")
	{
        Debug.LogError("SaveLevelProgress");

        _generationData(callback, -1);
    }

	public static void SaveBalance(Action<JSONObject> callback, int balance)
    { 
        Debug.LogError("SaveBalance");

        Debug.Log("AsynchronousPost + balance = " + balance);
        
        // Sends the new total; for example, balance 50 with 200 coins sends coin=250.
        _generationData(callback, balance + Main.user.coins);
    }

    public static void SyncCoin(Action<JSONObject> callback)
    {
        _generationData(callback, -1);
    }

    static void _generationData(Action<JSONObject> callback, int balance = 0, int fs = 0)
    {
        // Joins the history into a comma list, so [1200, 3400] becomes "1200,3400".
        var levels = string.Join(",", Array.ConvertAll<long, string> (Main.user.levelsHistory.ToArray(), delegate (long lvl)
        {
            return lvl.ToString();
        }));
        int coins = balance;
        
        // After an account switch, only the next sync sends an empty scores string, and it clears
        // the flag.
        if(changeUser == true)
        {
            levels = string.Empty;
            changeUser = false;
            
        }
        
        var param = new Dictionary<string, string>
        {
            {"method", "MobileSync"},
            {"android",  UnityMeltaviaSDK.Instance().mac_adress},
            {"scores", levels },
            {"coin", coins.ToString()}
        };
        
        // fSync is added only when fs is nonzero, which here means only from StartGame's first
        // sync for a login id.
        if(fs != 0)
        {
            param.Add("fSync", fs.ToString());
        }
        
        Http.Instance.AsynchronousPost(param, callback);
    }

	public static void GetFriends(Action<JSONObject> callback, string sids, int level, string type)
	{
        Debug.LogError("GetFriends");

        Http.Instance.AsynchronousPost(new Dictionary<string, string>
        {
            {"method", "GetFriends"},
            {"sids", sids},
            {"level", level.ToString()},
            {"type", type},
        }, callback);
    }

	public static void SendNotified(Action<JSONObject> callback, string fids, int type, int item, string message, int id = 0, string sids = "")
	{
        Debug.LogError("SendNotified");

        Http.Instance.AsynchronousPost(new Dictionary<string, string>
        {
            {"method", "SendNotified"},
            {"fids", fids},
            {"type", type.ToString()},
            {"item", item.ToString()},
            {"message", message},
            {"sids", sids},
            {"id", id.ToString()}
        }, callback);
    }

	public static void BuyItems(Action<JSONObject> callback, int id)
	{
        Debug.LogError("BuyItems");

        _generationData(callback, Main.user.coins);
    }

	public static void GetNotified(Action<JSONObject> callback)
	{
        Http.Instance.AsynchronousPost(new Dictionary<string, string>
        {
            {"method", "GetNotified"}
        }, callback);
    }

	public static void AcceptGift(Action<JSONObject> callback, int id)
	{
        Http.Instance.AsynchronousPost(new Dictionary<string, string>
        {
            {"method", "AcceptGift"},
            {"id", id.ToString()}
        }, callback);
    }
}
