/*
 * Describes the five-cell L pattern. The constructor registers four rotations of an L whose two
 * three-cell arms meet at a corner of a 3x3 box. CreatePreCombination registers eight near-miss
 * layouts, each with a base point that its list leaves out. That base point is an L's corner, and
 * one extra cell sits just beyond it in line with an arm, so moving that cell into the base point
 * completes an L. Matching itself is inherited from Line.
 */
using System.Collections.Generic;
using com.nova.core.utils;

namespace com.nova.core.gameEngine.match.combinations.patterns
{
	public class LComb : Line
	{
		/// <summary>
		/// Entries come in pairs, one pair per rotation in constructor order; in each pair the
		/// stray cell lies beyond the corner once along the column and once along the row.
		/// </summary>
		protected override bool CreatePreCombination ()
		{
			List<Point> preComb = new List<Point> ();
			
			// Moving (0,0) into base point (0,1) gives (0,1),(1,1),(2,1),(0,2),(0,3), which is the
			// first constructor L shifted by one row.
			preComb.Add (new Point (0, 0));
			preComb.Add (new Point (1, 1));
			preComb.Add (new Point (2, 1));
			preComb.Add (new Point (0, 2));
			preComb.Add (new Point (0, 3));
			
			AddPreCombinations (preComb, new Point (0, 1));
			
			
			// A fresh list for each entry, so no two entries share one list object.
			preComb = new List<Point> ();
			
			preComb.Add (new Point (0, 0));
			preComb.Add (new Point (2, 0));
			preComb.Add (new Point (3, 0));
			preComb.Add (new Point (1, 1));
			preComb.Add (new Point (1, 2));
			
			AddPreCombinations (preComb, new Point (1, 0));
	
	
	
			preComb = new List<Point> ();
			
			preComb.Add (new Point (0, 0));
			preComb.Add (new Point (1, 0));
			preComb.Add (new Point (3, 0));
			preComb.Add (new Point (2, 1));
			preComb.Add (new Point (2, 2));
			
			AddPreCombinations (preComb, new Point (2, 0));
			
			
			
			preComb = new List<Point> ();
			
			preComb.Add (new Point (0, 1));
			preComb.Add (new Point (1, 1));
			preComb.Add (new Point (2, 0));
			preComb.Add (new Point (2, 2));
			preComb.Add (new Point (2, 3));
			
			AddPreCombinations (preComb, new Point (2, 1));
			
			
			preComb = new List<Point> ();
			
			preComb.Add (new Point (2, 0));
			preComb.Add (new Point (2, 1));
			preComb.Add (new Point (3, 2));
			preComb.Add (new Point (1, 2));
			preComb.Add (new Point (0, 2));
			
			AddPreCombinations (preComb, new Point (2, 2));
			
			
			
			// Same corner as the entry above; only the stray cell differs, (2,3) instead of (3,2).
			preComb = new List<Point> ();
			
			preComb.Add (new Point (2, 0));
			preComb.Add (new Point (2, 1));
			preComb.Add (new Point (2, 3));
			preComb.Add (new Point (1, 2));
			preComb.Add (new Point (0, 2));
			
			AddPreCombinations (preComb, new Point (2, 2));
			
			
			preComb = new List<Point> ();
			
			preComb.Add (new Point (0, 0));
			preComb.Add (new Point (0, 1));
			preComb.Add (new Point (0, 3));
			preComb.Add (new Point (1, 2));
			preComb.Add (new Point (2, 2));
			
			AddPreCombinations (preComb, new Point (0, 2));
			
			
			preComb = new List<Point> ();
			
			preComb.Add (new Point (1, 0));
			preComb.Add (new Point (1, 1));
			preComb.Add (new Point (0, 2));
			preComb.Add (new Point (2, 2));
			preComb.Add (new Point (3, 2));
			
			AddPreCombinations (preComb, new Point (1, 2));
			
			return true;
		}

		public LComb () : 
				base (PatternNames.L)
		{
			List<Point> comb;
			
			// Corner at (0,0); the next three lists put the corner at (2,0), (2,2) and (0,2).
			comb = new List<Point> () {
				new Point (0, 0),
				new Point (1, 0),
				new Point (2, 0),
				new Point (0, 1),
				new Point (0, 2)
			};
			
			
			List<Point> comb2 = new List<Point> () {
				new Point (0, 0),
				new Point (1, 0),
				new Point (2, 0),
				new Point (2, 1),
				new Point (2, 2)
			};
			
			
			List<Point> comb3 = new List<Point> () {
				new Point (2, 0),
				new Point (2, 1),
				new Point (2, 2),
				new Point (1, 2),
				new Point (0, 2)
			};
			
			
			List<Point> comb4 = new List<Point> () {
				new Point (0, 0),
				new Point (0, 1),
				new Point (0, 2),
				new Point (1, 2),
				new Point (2, 2)
			};
			
			this.AddComb (comb);
			this.AddComb (comb2);
			this.AddComb (comb3);
			this.AddComb (comb4);
		}
	}
}
