/*
 * Lists the tags an object may combine with, such as any, selfColor or combo. HasWithComb answers
 * membership by exact string comparison.
 */
using System.Collections.Generic;
using com.nova.core.gameEngine.commonEngine;

namespace com.nova.core.gameEngine.gameObjects.properties.concrete
{
	public class GOPInCombination : GOProperty
	{
		public static readonly string WITH_ANY = "any";
		public static readonly string WITH_SELF_COLOR = "selfColor";
		public static readonly string WITH_COMPBO = "combo";
		private List<string> _with;

		public GOPInCombination(List<string> with): base(GOPNames.IN_COMBINATION)
		{
			this._with = with;
		}


		public bool HasWithComb( string withIn )
		{
			for (int i = 0; i < this.CombWith.Count; i++) 
			{
				if (this.CombWith [i] == withIn) {
					return true;		
				}
			}	
			return false;
		}

		public override object Clone ()
		{
			// The clone shares the same list instance, so changing CombWith through either copy
			// changes both.
			return new GOPInCombination( this.CombWith);
		}

		public List<string> CombWith
		{
			get
			{
				return this._with;
			}
		}
	}
}
