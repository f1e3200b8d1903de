/*
 * String constants for end-of-game types; "continue" is the value FlowEndGame stores in
 * ContinueGame.
 */
namespace com.nova.core.gameEngine.flows.endGame
{
  public class EndGameType
  {
    public const string MOVES_END = "movesEnd";
    public const string CONTINUE = "continue";
    public const string WIN = "win";
  }
}
