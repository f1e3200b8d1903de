/*
 * Tracks which entry of an ordered list of level names an object is at. The position is a 1-based
 * index that starts at the last entry and counts down through RemoveLevel.
 */
using System.Collections.Generic;
using com.nova.core.gameEngine.commonEngine;
using System;

namespace com.nova.core.gameEngine.gameObjects.properties.concrete
{
	public class GOPLevel : GOProperty
	{
		private List<string> _levels;
		private int _curLevel;
		public GOPLevel(List<string> levels): base(GOPNames.LEVEL)
		{
			this._levels = levels;
			this._curLevel = this.Levels.Count;

		}

		/// <summary>
		/// Sets the index to the first matching position plus one. An unknown name leaves the index
		/// unchanged.
		/// </summary>
		public void SetCurLevel(string level)
		{
			for (int i = 0; i < this.Levels.Count; i++) 
			{
				if (this.Levels [i].Equals (level)) 
				{
					this._curLevel = i+1;
					return;
				}	
			}
		}

		public bool HasLevel(string num)
		{
			for (int i = 0; i < this.Levels.Count; i++) 
			{
				if (this.Levels [i].Equals (num)) 
				{
					return true;
				}	
			}
			return false;
		}

		public void RemoveLevel ()
		{
			this._curLevel--;
		}
		#region Getters_Setters
		public List<string> Levels
		{ 
			get 
			{
				return this._levels;
			}
		} 

		public int CurLevel
		{ 
			get 
			{
				return this._curLevel;
			}
		}
        #endregion
        #region Override_METHODS_OR PROPERTIES

        public override object Clone ()
		{
			// Copies the index by looking up its name, so with duplicate names the clone lands on
			// the first match. For example, levels a,b,c at index 2 give a clone set through "b"
			// to 2. The Levels list instance is shared.
			GOPLevel gopl = new GOPLevel(this.Levels);
			if (CurLevel == 0) {
				gopl._curLevel = 0;
			}
			else{
				gopl.SetCurLevel(this.Levels[this.CurLevel - 1]);
			}

			return gopl;
		}

		public override string Print()
		{
			// Returns the current level's name, so index 3 over a,b,c gives "c".
			return Levels[this.CurLevel - 1];
		}

		#endregion
	}
}
