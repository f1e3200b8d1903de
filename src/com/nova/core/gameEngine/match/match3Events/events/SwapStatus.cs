/*
 * String constants for swap outcomes. COMPLETE and INCORRECT are the default statuses of the
 * ResultSwap types, and NORMAL is the per-point status of a rejected swap.
 */
namespace com.nova.core.gameEngine.match.match3Events.events
{
	public class SwapStatus
	{
		public const string STATUS_COMPLETE = "statusComplete";
		public const string STATUS_IMPOSSIBLE = "statusImpossible";


		public const string COMPLETE = "complete";
		public const string INCORRECT = "incorrect";
		public const string NOT_MOVE = "notMove";
		public const string BLOCKED = "blocked";
		public const string NOT_COMBINATION = "notCombination";
		public const string INCORRECT_COORD = "incorrectCoord";

		public const string NORMAL = "normal";
	}
}
