/// <summary>
/// Names three game contexts: the map, in-game play and pre-game.
/// </summary>
public enum GameType {
	
	Map,
	InGame,
	PreGame
	
}
