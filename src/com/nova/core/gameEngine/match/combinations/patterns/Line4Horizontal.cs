/*
 * Defines four in a horizontal line as one row of four cells. Its four near-miss layouts each move
 * one of the two inner cells into the adjacent row, and the base point is that cell's place in the
 * line.
 */
using System.Collections.Generic;
using com.nova.core.utils;

namespace com.nova.core.gameEngine.match.combinations.patterns
{
	public class Line4Horizontal : Line
	{
		public Line4Horizontal () : 
				base (PatternNames.LINE_4_H)
		{
        List<Point> horisontal4 = new List<Point>() { 
            new Point(0,0), 
            new Point(1,0), 
            new Point(2,0), 
            new Point(3,0)
        };

		this.AddComb (horisontal4);
		}

		protected override bool CreatePreCombination()
		{
        // Moving (1,1) into base point (1,0) completes row Y 0 from X 0 to 3.
        List<Point> list = new List<Point>() { 
            new Point(0,0),
            new Point(1,1),
            new Point(2,0),
            new Point(3,0)
        };

		this.AddPreCombinations (list, new Point (1, 0));

        list = new List<Point>() { 
            new Point(0,0),
            new Point(1,0),
            new Point(2,1),
            new Point(3,0)
        };

		this.AddPreCombinations (list, new Point (2, 0));

        // The same two cases again, with the line on row Y 1 and the stray cell on row Y 0.
        list = new List<Point>() { 
            new Point(0,1),
            new Point(1,0),
            new Point(2,1),
            new Point(3,1)
        };

		this.AddPreCombinations (list, new Point (1, 1));

        list = new List<Point>() { 
            new Point(0,1),
            new Point(1,1),
            new Point(2,0),
            new Point(3,1)
        };

		this.AddPreCombinations (list, new Point (2, 1));

			return true;
		}
	}
}
