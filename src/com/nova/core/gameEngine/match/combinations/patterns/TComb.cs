/*
 * Declares the "T_comb" pattern, a five-cell T shape in a 3x3 box, registered in all four
 * orientations, plus four near-miss layouts used to spot moves that would complete a T. The name
 * given to the base is the one FlowGetCombinations.CheckPatterns compares against when ordering
 * patterns of equal size.
 */
using System.Collections.Generic;
using com.nova.core.flow;
using com.nova.core.gameEngine.commonEngine.combinations;
using com.nova.core.gameEngine.events.field;
using com.nova.core.gameEngine.@field.destruction;
using com.nova.core.gameEngine.@field.dropBalance;
using com.nova.core.gameEngine.pour;
using com.nova.core.gameEngine.@field;
using com.nova.core.gameEngine.gameObjects;
using com.nova.core.utils;

namespace com.nova.core.gameEngine.match.combinations.patterns
{
	public class TComb : Line
	{
		public TComb () : base ("T_comb")
		{
			// Each shape is a bar of three cells along one axis with a two-cell stem from the
			// bar's middle, e.g. T_left is (0..2,0) plus (1,1),(1,2).
			List<Point> T_left, T_top, T_right, T_bottom;

			T_left = new List<Point>(){
				new Point (0,0),
				new Point (1,0),
				new Point (2,0),
				new Point (1,1),
				new Point (1,2)
			};
			T_top = new List<Point>(){
				new Point (2,0),
				new Point (2,1),
				new Point (2,2),
				new Point (0,1),
				new Point (1,1)
			};
			T_right = new List<Point>(){
				new Point (0,2),
				new Point (1,2),
				new Point (2,2),
				new Point (1,0),
				new Point (1,1)
			};
			T_bottom = new List<Point>(){
				new Point (0,0),
				new Point (0,1),
				new Point (0,2),
				new Point (1,1),
				new Point (2,1)
			};

			AddComb (T_left);
			AddComb (T_top);
			AddComb (T_right);
			AddComb (T_bottom);
		}


		/// <summary>
		/// Each near-miss list has five cells in a 4x3 or 3x4 box and is paired with a point
		/// missing from the list that touches exactly four listed cells. In the first, (1,1)
		/// touches (1,0),(0,1),(2,1) and (1,2).
		/// </summary>
		protected override bool CreatePreCombination ()
		{
			List<Point> tLeft = new List<Point> ();

			tLeft = new List<Point> () {
				new Point (1, 0),
				new Point (0, 1),
				new Point (2, 1),
				new Point (1, 2),
				new Point (1,3)
			};

			AddPreCombinations (tLeft, new Point (1, 1));

			tLeft = new List<Point> () {
				new Point (2, 0),
				new Point (3, 1),
				new Point (2, 2),
				new Point (0, 1),
				new Point (1,1)
			};
			AddPreCombinations (tLeft, new Point (2, 1));

			tLeft = new List<Point> () {
				new Point (0, 2),
				new Point (1, 3),
				new Point (2, 2),
				new Point (1, 0),
				new Point (1,1)
			};
			AddPreCombinations (tLeft, new Point (1, 2));

			tLeft = new List<Point> () {
				new Point (1, 0),
				new Point (0, 1),
				new Point (1, 2),
				new Point (2, 1),
				new Point (3,1)
			};
			AddPreCombinations (tLeft, new Point (1, 1));

			// Reports success unconditionally once the four layouts are registered.
			return true;
		}
	}
}
