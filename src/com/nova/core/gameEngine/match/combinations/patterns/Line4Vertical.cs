/*
 * Defines four in a vertical line as one column of four cells. Its four near-miss layouts each
 * move one of the two inner cells into the adjacent column, and the base point is that cell's
 * place in the line.
 */
using System.Collections.Generic;
using com.nova.core.utils;

namespace com.nova.core.gameEngine.match.combinations.patterns
{
	public class Line4Vertical : Line
	{
		public Line4Vertical () : 
				base (PatternNames.LINE_4_V)
		{
        List<Point> vertical4 = new List<Point>() { 
            new Point(0,0), 
            new Point(0,1), 
            new Point(0,2), 
            new Point(0,3)
        };

		this.AddComb (vertical4);
		}

		protected override bool CreatePreCombination()
		{
        // Moving (1,1) into base point (0,1) completes column X 0 from Y 0 to 4 cells long.
        List<Point> list = new List<Point>() { 
            new Point(0,0),
            new Point(1,1),
            new Point(0,2),
            new Point(0,3)
        };

      this.AddPreCombinations(list, new Point(0,1));

      list = new List<Point>() { 
            new Point(0,0),
            new Point(0,1),
            new Point(1,2),
            new Point(0,3)
      };

      this.AddPreCombinations(list, new Point(0, 2));

      // The same two cases again, with the line on column X 1 and the stray cell on column X 0.
      list = new List<Point>() { 
            new Point(1,0),
            new Point(0,1),
            new Point(1,2),
            new Point(1,3)
      };

      this.AddPreCombinations(list, new Point(1, 1));

      list = new List<Point>() { 
            new Point(1,0),
            new Point(1,1),
            new Point(0,2),
            new Point(1,3)
      };

		this.AddPreCombinations (list, new Point (1, 2));

			return true;
		}
	}
}
