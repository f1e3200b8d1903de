/*
 * Applies the server's JSON replies to local state. StartGame merges the server's level history
 * into Main.user, keeping the higher score per level. It also rebuilds unlocked episodes from the
 * server's episode number, takes the server's coin balance and saves. AddFriends and AddNotified
 * replace the static serverEntities and messageEntities lists that the lookup methods search. Each
 * of these three raises onStartInitializeSuccess with its own step number (1, 2 or 3), even when
 * the expected field is absent, so listeners hear about every step.
 */
using System.Collections.Generic;
using UnityEngine;

public class ServerData {

	public delegate void Callback(int param);
    /// <summary>
    /// Starting with an empty delegate lets the event be raised without a null check.
    /// </summary>
    public static event Callback onStartInitializeSuccess = delegate { };

	public static List<ServerEntity> serverEntities = new List<ServerEntity>();
	public static List<MessageEntity> messageEntities = new List<MessageEntity>();

	public static void test(JSONObject json)
	{
	}

	public static void StartGame(JSONObject json)
	{
		ServerEntity me = new ServerEntity();

        if (json.HasField("history") == false)
        {
            onStartInitializeSuccess(1);
            return;
        }
        me.levelsHistory = json["history"].list.ConvertAll<ServerEntity.Level>(new System.Converter<JSONObject, ServerEntity.Level>(JSONObjectToLevelHistory));

        // After an account switch, local history is dropped so that only the server's history is
        // used.
        if(ServerAPI.changeUser == true)
        {
            Main.user.levelsHistory = new List<long>();
        }

        // When the server has more levels, overlapping scores are raised first. Extra levels are
        // then appended only if their score is positive and their index is within LEVELS_COUNT,
        // lifted to at least that level's first star threshold (level number i+1). For example, a
        // score of 800 against a threshold of 1000 is stored as 1000.
        if (Main.user.levelsHistory.Count < me.levelsHistory.Count)
		{
			for (int i = 0; i < Main.user.levelsHistory.Count; i++)
			{
				if (Main.user.levelsHistory[i] < me.levelsHistory[i].scores)
					Main.user.levelsHistory[i] = me.levelsHistory[i].scores;
			}

			for (int i = Main.user.levelsHistory.Count; i < me.levelsHistory.Count; i++)
			{
				if (me.levelsHistory[i].scores > 0 && i < GameConfig.LEVELS_COUNT)
				{
					long scores = me.levelsHistory[i].scores;

					scores = scores >= LevelsData.getLevel(i + 1).scoresStars[0] ? scores : LevelsData.getLevel(i + 1).scoresStars[0];

					Main.user.levelsHistory.Add(scores);
				}
			}
		}
		else
		{
			// When local history is as long or longer, only the first server-count entries are
			// raised, and the extra local levels stay as they are.
			for (int i = 0; i < me.levelsHistory.Count; i++)
			{
				if (Main.user.levelsHistory[i] < me.levelsHistory[i].scores)
					Main.user.levelsHistory[i] = me.levelsHistory[i].scores;
			}
		}

        {
            int index = 0;
            // Episode N from the server gives unlocked ids 2 through N, capped at COUNT_LOCKERS
            // entries; for example, episode 4 gives [2, 3, 4].
            while(index < JSONObjectToInt (json ["game"] ["episode"]) - 1)
            {
                if(index >= GameConfig.COUNT_LOCKERS)
                {
                    break;
                }

                me.episodes.Add(index + 2);
                index++;
            }
        }

		// The local list is replaced only when the server list is longer, or always after an
		// account switch.
		if (Main.user.unlockedEpisodes.Count < me.episodes.Count)
			Main.user.unlockedEpisodes = me.episodes;

        if (ServerAPI.changeUser) 
        {
            Main.user.unlockedEpisodes = me.episodes;
        }
        ServerAPI.changeUser = false;
		// The coin balance is always taken from the server, overwriting the local value.
		Main.user.coins = (int)json ["game"] ["currency"].n;

		LocalStorage.Save();

        onStartInitializeSuccess(1);
    }

	public static void AddFriends(JSONObject json)
	{
		serverEntities = new List<ServerEntity>();

        if (json.HasField("friends") == false)
        {
            onStartInitializeSuccess(2);
            return;
        }

        if (json["friends"].Count > 0)
		{
			json = json["friends"];

			// Each key under "friends" is a friend's sid, and its value holds that friend's
			// episodes, petitions, gifts and history.
			for (int i = 0; i < json.keys.Count; i++)
			{
				ServerEntity entity = new ServerEntity();

				entity.sid = json.keys[i];
				entity.episodes = json[i]["episodes"].list.ConvertAll<int>(new System.Converter<JSONObject, int>(JSONObjectToInt));
				
				entity.petition.life = json[i]["petitions"]["life"].b;
				entity.petition.episode = json[i]["petitions"]["episode"].b;

				entity.received.life = json[i]["received"]["life"].b;
				entity.received.boosters = json[i]["received"]["boosters"].list.ConvertAll<int>(new System.Converter<JSONObject, int>(JSONObjectToInt));

				entity.sended.life = json[i]["sended"]["life"].b;
				entity.sended.boosters = json[i]["sended"]["boosters"].list.ConvertAll<int>(new System.Converter<JSONObject, int>(JSONObjectToInt));

				entity.levelsHistory = json[i]["history"].list.ConvertAll<ServerEntity.Level>(new System.Converter<JSONObject, ServerEntity.Level>(JSONObjectToLevelHistory));

				serverEntities.Add(entity);

                foreach(int epi in entity.episodes)
                {
                    // Episode ids start at 2, so id epi maps to Map.Instance.episodes[epi - 2];
                    // each sid is added to an episode only once.
                    if(Map.Instance.episodes[epi-2].sids.Contains(entity.sid) == false)
                    {
                        Map.Instance.episodes[epi - 2].sids.Add(entity.sid);
                    }
                }
			}

			
		}
        
        onStartInitializeSuccess(2);
    }

	public static bool BuyItemRespond(JSONObject json)
	{
		// Returns true only when "success" is present and true, and only then takes the coin
		// balance from the reply.
		if (json.HasField("success") && json["success"].b)
		{
			Main.user.coins = (int)json["game"]["currency"].n;
			return true;
		}

		return false;
	}

	public static void AddNotified(JSONObject json)
	{
        if (json["notifications"] == null)
        {
            onStartInitializeSuccess(3);
            return;
        }

        json = json["notifications"];

		messageEntities = new List<MessageEntity>();

		for (int i = 0; i < json.Count; i++)
		{
			MessageEntity entity = new MessageEntity();
			entity.id = JSONObjectToInt(json[i]["id"]);
			entity.sid = JSONObjectToString(json[i]["sid"]);
			entity.item = JSONObjectToInt(json[i]["item"]);
			entity.type = JSONObjectToInt(json[i]["type"]);

            // Notifications for Booster.ITEM_3_EXTRA_MOVES are skipped, so they are neither stored
            // nor counted in messages.
            if(entity.item == Booster.ITEM_3_EXTRA_MOVES)
            {
                continue;
            }

            messageEntities.Add(entity);

            // Types 11 and 10 are logged and sent as analytics events, with the event names as
            // written.
            if (entity.type == 11)
            {
                Debug.LogError("Ask_life_reсeived");
                EventAnalysis.SimpleEvent("Ask_life_reсeived");
            }

            if (entity.type == 10)
            {
                Debug.LogError("Ask_unlock_reсeived");
                EventAnalysis.SimpleEvent("Ask_unlock_reсeived");
            }
        }

		// The message count reflects the list after filtering.
		Main.user.messages = messageEntities.Count;
        
        onStartInitializeSuccess(3);
    }

	private static string JSONObjectToString(JSONObject input)
	{
		// Drops the first and last characters of the serialized value, such as the quotes around a
		// string, so "abc" with quotes becomes abc.
		string temp = input.ToString().Remove(0, 1);
		return temp.Remove(temp.Length - 1, 1);
	}

	private static int JSONObjectToInt(JSONObject input)
	{
		return (int)input.n;
	}

	private static long JSONObjectToLong(JSONObject input)
	{
		return (long)input.n;
	}

	private static ServerEntity.Level JSONObjectToLevelHistory(JSONObject input)
	{
		ServerEntity.Level level = new ServerEntity.Level();

		level.scores = JSONObjectToLong(input["scores"]);
		level.stars = JSONObjectToInt(input["stars"]);

		return level;
	}

	public static List<ServerEntity> GetEntitiesByLevelOver(int level)
	{
		// Returns friends whose history has more than level entries; GetEntityByLevel returns the
		// first friend with exactly that many, or null if none has.
		return serverEntities.FindAll(x => x.levelsHistory.Count > level);
	}

	public static ServerEntity GetEntityByLevel(int level)
	{
		return serverEntities.Find(x => x.levelsHistory.Count == level);
	}

	public static ServerEntity GetEntityById(string id)
	{
		return serverEntities.Find(x => x.sid == id);
	}
}
