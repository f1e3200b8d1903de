/*
 * Flags for Match3Swap: CheckOnly validates without moving anything, and Cheat relaxes the checks.
 */
namespace com.nova.core.gameEngine.match.swap
{
	public class SwapParams
	{
		public bool CheckOnly;
		/// <summary>
		/// Cheat mode skips the adjacency check and the combo-with-combo rule, and it skips the
		/// trial combination unless a puzzle piece is involved.
		/// </summary>
		public bool Cheat;
	}
}
