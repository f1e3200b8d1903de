/*
 * Reports whether a cell that GOIdentity calls a combo has a suitable neighbour. GetVariants scans
 * the field column by column. It succeeds for a combo cell when a left, right, up or down
 * neighbour is also a combo, or, when that cell is also a multi, when such a neighbour is a simple
 * ball. The field is kept in a static member for the helper methods, and each GetVariants call
 * overwrites it.
 */
using com.nova.core.gameEngine.@field;
using com.nova.core.gameEngine.gameObjects;

namespace com.nova.core.gameEngine.search
{
	class SearchSpecialVariants
	{
		/// <summary>
		/// Shared by all the static helpers and replaced by each GetVariants call.
		/// </summary>
		static Field field;
		public SearchSpecialVariants()
		{
		}

		public static bool GetVariants ( Field fieldCur)
		{
			field = fieldCur;
			for (int x = 0; x < field.Width; x++)
			{
				for (int y = 0; y < field.Height; y++)
				{
					// Only combo cells start a check, and the first success ends the whole scan.
					if ( GOIdentity.IsCombo(field.GetCell(x, y).GetMainElement()))
					{
						if (CheckCombo(x, y))
						{
							return true;
						}
					}
				}
			}

			return false;
		}

		static bool CheckCombo (int x, int y)
		{
			GameObject go = field.GetCell(x, y).GetMainElement ();

			if (CheckComboNearly(x, y)) {
				return true;
			}

			// The multi test runs only after the combo-neighbour test fails, and only for cells
			// that are combos too.
			if (GOIdentity.IsMulti(go))
			{
				return CheckMulti(x, y);
			}

			return false;
		}

		static bool CheckComboNearly(int x, int y)
		{
			// CheckCoord guards each neighbour, so edge cells test only the neighbours inside the
			// field.
			if (field.CheckCoord(x - 1, y))
			{
				if (IsCombo(x - 1, y))
				{
					return true;
				}
			}
			if (field.CheckCoord(x + 1, y))
			{
				if (IsCombo(x + 1, y))
				{
					return true;
				}
			}
			if (field.CheckCoord(x, y - 1))
			{
				if (IsCombo(x, y - 1))
				{
					return true;
				}
			}
			if (field.CheckCoord(x, y + 1))
			{
				if (IsCombo(x, y + 1))
				{
					return true;
				}
			}

			return false;
		}

		static bool IsCombo (int x, int y)
		{
			GameObject go = field.GetCell(x, y).GetMainElement();
			if ( GOIdentity.IsCombo(go))
			{
				return true;
			}

			return false;
		}

		static bool CheckMulti(int x, int y)
		{
			if (field.CheckCoord(x - 1, y))
			{
				if (IsNearlyForMulti(x - 1, y))
				{
					return true;
				}
			}
			if (field.CheckCoord(x + 1, y))
			{
				if (IsNearlyForMulti(x + 1, y))
				{
					return true;
				}
			}
			if (field.CheckCoord(x, y - 1))
			{
				if (IsNearlyForMulti(x, y - 1))
				{
					return true;
				}
			}
			if (field.CheckCoord(x, y + 1))
			{
				if (IsNearlyForMulti(x, y + 1))
				{
					return true;
				}
			}


			return false;
		}

		static bool IsNearlyForMulti(int x, int y)
		{
			GameObject go = field.GetCell(x, y).GetMainElement();
			if ( GOIdentity.IsSimpleBall(go))
			{
				return true;
			}

			return false;
		}
	}
}
