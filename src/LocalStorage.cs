/*
 * Saves the shared Main.user state and the booster counts to PlayerPrefs as one JSON string under
 * the "save" key, and restores that state at startup. Save writes the scalar fields first, then
 * the levels history, tutorial, unlocked episodes and one count per Booster.list entry as arrays.
 * Load reads the same field names back into the existing Main.user object, so Save's key names and
 * array orders must stay in step with Load. When no "save" key exists, Load applies first-run
 * defaults instead. The current level position is also written under its own int key.
 */
using UnityEngine;

internal class LocalStorage
{
    /// <summary>
    /// Int PlayerPrefs key for GetCurrentLevelInHistory; Save writes it apart from the JSON
    /// snapshot, and Load does not read it.
    /// </summary>
    public const string LEVEL_HISTORY_PLAYER_PREFS = "levelHistory";

	/// <summary>
	/// Overwrites the whole "save" string on every call, so any field left out of this list is gone
	/// after the next Save.
	/// </summary>
	public static void Save()
	{
        AppUser appUser = Main.user;

        JSONObject jsonObject = new JSONObject();



        jsonObject.AddField("soundSettings", appUser.SoundSettings);
        jsonObject.AddField("musicSettings", appUser.MusicSettings);
        jsonObject.AddField("hasActiveSession", appUser.hasActiveSession);
        jsonObject.AddField("lives", appUser.lives);
        jsonObject.AddField("coins", appUser.coins);
        jsonObject.AddField("pays", appUser.Pays);
        jsonObject.AddField("UnlockLocationTime", appUser.UnlockLocationTime);
        jsonObject.AddField("dateInstall", appUser.DayInstall);
        jsonObject.AddField("date_Install", appUser.DateInstall);
        jsonObject.AddField("lastLogin", appUser.LastLogin);
        jsonObject.AddField("lastEnterGame", appUser.LastEnterGame);
        jsonObject.AddField("numberDaySendHelp", appUser.numberDaySendHelp);
        // These three values are stored as strings, and Load turns them back into ints with
        // int.Parse, so their ToString form must stay a plain integer.
        jsonObject.AddField("lastLivesAdd", appUser.lastLifeAddedTime.ToString());
        jsonObject.AddField("lastBonusAddedTime", appUser.lastBonusAddedTime.ToString());
        jsonObject.AddField("lastLoginTime", appUser.lastLoginTime.ToString());
        jsonObject.AddField("firstConnect", appUser.firstConnect);
        jsonObject.AddField("lastLoginId", appUser.lastLoginId);

        JSONObject levelsHistory = new JSONObject(JSONObject.Type.ARRAY);

		for(int i = 0; i < appUser.levelsHistory.Count; i++)
		{
            // JSONObject holds numbers as float, and Load casts them back to long; a float keeps
            // integers exact only up to 16,777,216.
            levelsHistory.Add((float)appUser.levelsHistory[i]);
		}

		jsonObject.AddField("levelsHistory", levelsHistory);

        JSONObject tutorial = new JSONObject(JSONObject.Type.ARRAY);

		for(int i = 0; i < appUser.tutorial.Count; i++)
		{
			tutorial.Add(appUser.tutorial[i]);
		}

		jsonObject.AddField("tutorial", tutorial);

        JSONObject unlockedEpisodes = new JSONObject(JSONObject.Type.ARRAY);

		for(int i = 0; i < appUser.unlockedEpisodes.Count; i++)
		{
            // Writes at most GameConfig.COUNT_LOCKERS entries, the same cap Load applies; with 10
            // lockers and 12 entries, only the first 10 are written.
            if(i >= GameConfig.COUNT_LOCKERS)
            {
                break;
            }

            unlockedEpisodes.Add (appUser.unlockedEpisodes[i]);
		}

		jsonObject.AddField("unlockedEpisodes", unlockedEpisodes);

        JSONObject boostersData = new JSONObject(JSONObject.Type.ARRAY);

        // Counts are stored by index, and Load maps them back by index, so changing the order of
        // Booster.list moves counts between boosters.
        for (int i = 0; i < Booster.list.Length; i++)
        {
            boostersData.Add(Booster.list[i].count);
        }
        jsonObject.AddField("boostersData", boostersData);

        PlayerPrefs.SetString("save", jsonObject.ToString());
        PlayerPrefs.SetInt(LEVEL_HISTORY_PLAYER_PREFS, appUser.GetCurrentLevelInHistory);
    }

	/// <summary>
	/// Fills the existing Main.user in place. A field that is missing from the save leaves its
	/// current value, except levelsHistory and boostersData, which are read without a HasField
	/// check.
	/// </summary>
	public static void Load()
	{
		AppUser appUser = Main.user;

		string text = PlayerPrefs.GetString("save");

		if(PlayerPrefs.HasKey("save"))
		{
            JSONObject json = new JSONObject(text, -2, false, false);

            if (json.HasField("soundSettings")) appUser.SoundSettings = json["soundSettings"].b;
            if (json.HasField("musicSettings")) appUser.MusicSettings = json["musicSettings"].b;
            if (json.HasField("pays")) appUser.Pays = json["pays"].b;
            if (json.HasField("lastLivesAdd")) appUser.lastLifeAddedTime = int.Parse(json["lastLivesAdd"].str);
            if (json.HasField("lastBonusAddedTime")) appUser.lastBonusAddedTime = int.Parse(json["lastBonusAddedTime"].str);
            if (json.HasField("lastLoginTime")) appUser.lastLoginTime = int.Parse(json["lastLoginTime"].str);
            if (json.HasField("date_Install")) appUser.DateInstall = json["date_Install"].str;
            // Lives are set through setLivesFromLocalStorage rather than by writing the field
            // directly.
            if (json.HasField("lives")) appUser.setLivesFromLocalStorage((int)json["lives"].n);
            if (json.HasField("coins")) appUser.coins = (int)json["coins"].n;
            if (json.HasField("UnlockLocationTime")) appUser.UnlockLocationTime = (int)json["UnlockLocationTime"].n;
            if (json.HasField("dateInstall")) appUser.DayInstall = (int)json["dateInstall"].n;
            if (json.HasField("lastLogin")) appUser.LastLogin = (int)json["lastLogin"].n;
            if (json.HasField("lastEnterGame")) appUser.LastEnterGame = (int)json["lastEnterGame"].n;
            if (json.HasField("numberDaySendHelp")) appUser.numberDaySendHelp = (int)json["numberDaySendHelp"].n;
            if (json.HasField("lastLoginId")) appUser.lastLoginId = json["lastLoginId"].str;

            // Each array element goes through JSONObjectToLong and is then trimmed to
            // LEVELS_COUNT; for example, 105 entries with LEVELS_COUNT 100 lose the 5 entries from
            // index 100 onward.
            appUser.levelsHistory = json["levelsHistory"].list.ConvertAll<long>(new System.Converter<JSONObject, long>(JSONObjectToLong));

            if (appUser.levelsHistory.Count > GameConfig.LEVELS_COUNT)
            {
                appUser.levelsHistory.RemoveRange(GameConfig.LEVELS_COUNT, appUser.levelsHistory.Count - GameConfig.LEVELS_COUNT);
            }

            appUser.boostersData = json["boostersData"].list.ConvertAll<int>(new System.Converter<JSONObject, int>(JSONObjectToInt));
                
            if (json.HasField("unlockedEpisodes"))
            {
                appUser.unlockedEpisodes = json["unlockedEpisodes"].list.ConvertAll<int>(new System.Converter<JSONObject, int>(JSONObjectToInt));

                if (appUser.unlockedEpisodes.Count > GameConfig.COUNT_LOCKERS)
                {
                    appUser.unlockedEpisodes.RemoveRange(GameConfig.COUNT_LOCKERS, appUser.unlockedEpisodes.Count - GameConfig.COUNT_LOCKERS);
                }
            }
            

            if (json.HasField("tutorial"))
            {
                appUser.tutorial = json["tutorial"].list.ConvertAll<int>(new System.Converter<JSONObject, int>(JSONObjectToInt));
            }

            if (json.HasField("hasActiveSession")) appUser.hasActiveSession = json["hasActiveSession"].b;
            if (json.HasField("firstConnect")) appUser.firstConnect = json["firstConnect"].b;

            // Restores counts only for indices present in the saved array, so boosters beyond a
            // shorter array keep their current counts.
            for (int i = 0; i < Booster.list.Length; i++)
            {

                if (appUser.boostersData.Count > i)
                    Booster.list[i].count = appUser.boostersData[i];
            }

            // Restores the profile id from lastLoginId, so ServerAPI.StartGame sees matching ids
            // unless a different account has since signed in.
            FacebookInterface.Instance.myself.Id = Main.user.lastLoginId;



        }
		else
		{
            // No save exists yet: an install event is reported, sound and music are turned on and
            // lives are filled to maxLives. Nothing is written here; the next Save creates the
            // key.
            MeltaviaTrackingController.SendInstall();

            appUser.SoundSettings = true;
			appUser.MusicSettings = true;

			appUser.lives = appUser.maxLives;
		}
	}

	private static int JSONObjectToInt(JSONObject input)
	{
		// The cast truncates toward zero, so 3.9 becomes 3.
		return (int)input.n;
	}

	private static long JSONObjectToLong(JSONObject input)
	{
		return (long)input.n;
	}

    public static void TestSave(int count)
    {
        // Replaces the whole "save" value with the bare number, and TestLoad returns that raw
        // string.
        PlayerPrefs.SetString("save", count.ToString());
    }

    public static string TestLoad()
    {
        return PlayerPrefs.GetString("save");
    }
}
