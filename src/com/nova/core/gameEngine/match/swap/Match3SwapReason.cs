/*
 * String status codes that a refused swap reports, for a single point or for the whole swap.
 */
namespace com.nova.core.gameEngine.match.swap
{
	public class Match3SwapReason
	{
		public const string NOT_MOVE = "notMove";
		public const string BLOCKED = "blocked";//заблокировано
		public const string NOT_COMBINATION = "notCombination";//нет комбинаций
		public const string INCORRECT_COORD = "incorrectCoord";//некорректные координаты смены

	}
}
