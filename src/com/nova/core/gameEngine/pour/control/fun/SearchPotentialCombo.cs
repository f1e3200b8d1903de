/*
 * Narrows the base match-3 field search to one main color, "1" until SetMainColor changes it.
 * After the base check fills _comb, CheckEqual drops combinations holding a colored element of
 * another color. Diff adds color lookups to the base cell comparison.
 */
using com.nova.core.gameEngine.field;
using com.nova.core.gameEngine.gameObjects;
using com.nova.core.gameEngine.gameObjects.properties;
using com.nova.core.gameEngine.gameObjects.properties.concrete;
using com.nova.core.gameEngine.search;
using com.nova.core.utils;

namespace com.nova.core.gameEngine.pour.control.fun
{
	public class SearchPotentialCombo : SearchMatch3Field
	{
		string _mainColor;
		
		public SearchPotentialCombo() : base() 
		{
			_mainColor = "1";
		}

		public void SetMainColor(string mainColor)
		{
			_mainColor = mainColor;
		}
		
		protected override void CheckEqual()
		{
			base.CheckEqual();
			GOPColor gopc = null;
			GameObject go = null;
			Point p = null;

			// Elements with id "e" or no color component never cause removal; decrementing i after
			// RemoveAt keeps the next combination from being skipped.
			for (int i = 0; i < _comb.Count; i++) 
			{
				bool isRemove = false;
				for (int j = 0; j < _comb[i].Count; j++) 
				{
					p = _comb[i][j];

					go = CurField.GetCell(p).GetMainElement();
					
					if (go.BaseProperties.Id == "e")
					{
						continue;
					}
					
					gopc = GOPProxy.GetGOPColor(go);

					if (gopc == null)
					{
						continue;
					}

					if (gopc.Color != _mainColor)
					{
						isRemove = true;
						break;
					}
				}
				if (isRemove)
				{
					_comb.RemoveAt(i);
					i--;
					continue;
				}
			}

		}
		
		/// <summary>
		/// A true base result or an "e" element in cell2 returns true at once. The reference color
		/// comes from the first element of the current run that is not "e" and has a color
		/// component. A colorless cell2 returns false.
		/// </summary>
		protected override bool Diff(Cell cell1, Cell cell2)
		{
			bool isDiff = base.Diff(cell1, cell2);
			
			if (isDiff)
			{
				return true;
			}
			
			GameObject go = cell2.GetMainElement();
			
			if (go.BaseProperties.Id == "e")
			{
				return true;
			}

			GOPColor gopCurr = null;
			
			for (int i = 0; i < _curPoints.Count; i++) 
			{
				go = CurField.GetCell(_curPoints[i]).GetMainElement();
				
				if (go.BaseProperties.Id == "e")
				{
					continue;
				}
				
				gopCurr = GOPProxy.GetGOPColor(go);
				
				if (gopCurr == null)
				{
					continue;
				}
				break;
			}

			go = cell2.GetMainElement();

			GOPColor gopNext = GOPProxy.GetGOPColor(go);

			if (gopNext == null)
			{
				return false;
			}
			
			if (gopCurr != null)
			{
				return gopCurr.Color == gopNext.Color;
			}
			else 
			{
				return gopNext.Color == _mainColor;
			}
		}
	}
}
