using System.Collections.Generic;

/// <summary>
/// Server half of the connection: once the Facebook profile and friends are loaded, the game
/// server gets the player's progress and answers with the saved game, the friends who play and
/// the player's messages. Each answer reports its step to Success through ServerData.
/// </summary>
public partial class FacebookController {

	private void CallServer() {
		// Friends with a numeric id (isOnServer) are asked for; sidsPlaying lists them, comma separated.
		List<string> sids = new List<string>();
		foreach (FacebookEntity friend in FacebookInterface.Instance.friends) {
			if (isOnServer.IsMatch(friend.Id)) {
				sids.Add(friend.Id);
			}
		}
		sidsPlaying = string.Join(",", sids.ToArray());
		scores = string.Join(",", Main.user.levelsHistory.ConvertAll<string>(score => score.ToString()).ToArray());

		ServerData.onStartInitializeSuccess -= Success;
		ServerData.onStartInitializeSuccess += Success;

		ServerAPI.StartGame(ServerData.StartGame, mobile, scores);
		ServerAPI.GetFriends(ServerData.AddFriends, sidsPlaying, Main.user.levelsHistory.Count, "all");
		ServerAPI.GetNotified(ServerData.AddNotified);
	}
}
