/*
 * Defines five in a line, vertical and horizontal. Its four near-miss layouts each move only the
 * middle cell, index 2, sideways, and the base point is that middle place in the line.
 */
using System.Collections.Generic;
using com.nova.core.utils;

namespace com.nova.core.gameEngine.match.combinations.patterns
{
	public class Line5 : Line
	{
		public Line5() : base(PatternNames.LINE_5)
		{
      List<Point> vertical5 = new List<Point>() { 
        new Point(0,0), 
        new Point(0,1), 
        new Point(0,2), 
        new Point(0,3), 
        new Point(0,4)
      };

      List<Point> horisontal5 = new List<Point>() { 
        new Point(0,0),
        new Point(1,0),
        new Point(2,0),
        new Point(3,0),
        new Point(4,0)
      };

      this.AddComb(vertical5);
      this.AddComb(horisontal5);
		}

    protected override bool CreatePreCombination()
    {
      // Column X 0 with (1,2) beside its middle; moving (1,2) into (0,2) completes all five cells.
      List<Point> list = new List<Point>() { 
        new Point(0,0), 
        new Point(0,1), 
        new Point(1,2), 
        new Point(0,3),
        new Point(0,4) 
      };

      AddPreCombinations(list, new Point(0, 2));

      // The mirror case: the line is on column X 1 and the stray cell on column X 0.
      list = new List<Point>() { 
        new Point(1,0),
        new Point(1,1),
        new Point(0,2),
        new Point(1,3),
        new Point(1,4)
      };

      AddPreCombinations(list, new Point(1, 2));

      // The same two cases along rows, with the stray cell at X 2 on the adjacent row.
      list = new List<Point>() { 
        new Point(0,0),
        new Point(1,0),
        new Point(2,1),
        new Point(3,0),
        new Point(4,0)
      };

      AddPreCombinations(list, new Point(2, 0));

      list = new List<Point>() { 
        new Point(0,1),
        new Point(1,1),
        new Point(2,0),
        new Point(3,1),
        new Point(4,1)
      };

      AddPreCombinations(list, new Point(2, 1));

      return true;
    }
	}
}
