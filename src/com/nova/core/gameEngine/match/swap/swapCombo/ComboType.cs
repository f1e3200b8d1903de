/*
 * Names combination shapes by short string codes and answers questions about which group a code
 * belongs to. IsCombo accepts five of the six codes and leaves out LINE_FOUR. IsLine4 accepts only
 * the horizontal and vertical codes.
 */
using System.Collections.Generic;

namespace com.nova.core.gameEngine.match.swap.swapCombo
{
	public class ComboType
	{
		public const string VERTICAL = "v";
		public const string HORIZONTAL = "h";
		public const string LINE_FOUR = "lineFour";
		public const string L_COMBINATION = "w";
		public const string T_COMBINATION = "mt";
		public const string LINE_FIVE = "m5";

		/// <summary>
		/// The weights are 1 for the line shapes, 2 for the L shape, 3 for the T shape and 5 for a
		/// line of five.
		/// </summary>
		private static Dictionary<string, int> _level = new Dictionary<string, int>()
		{
			{HORIZONTAL, 1},
			{VERTICAL, 1},
			{LINE_FOUR, 1},
			{L_COMBINATION, 2},
			{T_COMBINATION, 3},
			{LINE_FIVE, 5},
		};

		private static Dictionary<string, int> _swapComboDestructions;

		/// <summary>
		/// The comparison is exact and case-sensitive, so LINE_FOUR itself returns false.
		/// </summary>
		public static bool IsLine4(string comboName)
		{
			switch (comboName)
			{
				case HORIZONTAL:
				case VERTICAL:
					return true;
				default:
					return false;
			}
		}

		public static bool IsCombo(string typeName)
		{
			switch (typeName)
			{
				case HORIZONTAL:
				case VERTICAL:
				case L_COMBINATION:
				case T_COMBINATION:
				case LINE_FIVE:
					return true;
				default:
					return false;
			}
		}
	}
}
