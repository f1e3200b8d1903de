/*
 * Defines three in a line. The constructor registers a vertical and a horizontal line of three
 * cells. CreatePreCombination registers sixteen near-miss layouts, eight per direction, each
 * paired with a base point that its list leaves out. Moving the one listed cell next to that base
 * point into it yields a three-cell line, either the registered one or one moved by a row or
 * column. Search is inherited from Line.
 */
using System.Collections.Generic;
using com.nova.core.utils;

namespace com.nova.core.gameEngine.match.combinations.patterns
{
	public class Line3 : Line
	{
		public Line3() : base (PatternNames.LINE_3)
		{
        List<Point> vertical = new List<Point>() { 
            new Point(0,0), 
            new Point(0,1), 
            new Point(0,2)
        };

        List<Point> horisontal = new List<Point>() { 
            new Point(0,0),
            new Point(1,0),
            new Point(2,0)
        };

        this.AddComb(vertical);
        this.AddComb(horisontal);
		}

		protected override bool CreatePreCombination()
		{
      AddPreCombinationVertical();
      AddPreCombinationHorisontal();

			return true;
		}

    /// <summary>
    /// Covers a missing top, middle or bottom cell supplied from either neighbouring column, plus
    /// an in-line gap at Y 1 or Y 2 filled from the end of the column.
    /// </summary>
    private void AddPreCombinationVertical() {
      
      List<Point> list = new List<Point>() { 
        new Point(0,0), 
        new Point(0,2),
        new Point(0,3)
      };

      this.AddPreCombinations(list, new Point(0, 1));

      // Moving (0,0) into base point (1,0) gives (1,0),(1,1),(1,2), the vertical line at X 1.
      list = new List<Point>() { 
        new Point(0,0),
        new Point(1,1),
        new Point(1,2)
      };

      this.AddPreCombinations(list, new Point(1, 0));

      list = new List<Point>() { 
        new Point(1,0), 
        new Point(0,1), 
        new Point(0,2)
      };

      this.AddPreCombinations(list, new Point(0,0));

      list = new List<Point>() { 
        new Point(0,0), 
        new Point(1,1), 
        new Point(0,2)
      };

      this.AddPreCombinations(list, new Point(0,1));

      list = new List<Point>() { 
        new Point(1,0),
        new Point(0,1),
        new Point(1,2)
      };

      this.AddPreCombinations(list, new Point(1,1));

      // The gap is at Y 2, and (0,3) is the cell that can move into it.
      list = new List<Point>() { 
        new Point(0,0),
        new Point(0,1),
        new Point(0,3)
      };

      this.AddPreCombinations(list, new Point(0,2));

      list = new List<Point>() { 
        new Point(0,0),
        new Point(0,1),
        new Point(1,2)
      };

      this.AddPreCombinations(list, new Point(0,2));

      list = new List<Point>() { 
        new Point(1,0),
        new Point(1,1),
        new Point(0,2)
      };

      this.AddPreCombinations(list, new Point(1,2));
    }

    /// <summary>
    /// Mirrors the vertical set along rows: a missing left, middle or right cell supplied from the
    /// neighbouring row, plus in-line gaps at X 1 and X 2 filled from the row's ends.
    /// </summary>
    private void AddPreCombinationHorisontal() {
      List<Point> list = new List<Point>() { 
        new Point(0,0), 
        new Point(2,0),
        new Point(3,0)
      };

      this.AddPreCombinations(list, new Point(1, 0));

      // Moving (0,1) into base point (0,0) completes the row at Y 0.
      list = new List<Point>() { 
        new Point(0,1),
        new Point(1,0),
        new Point(2,0)
      };

      this.AddPreCombinations(list, new Point(0, 0));

      list = new List<Point>() { 
        new Point(0,0),
        new Point(1,1),
        new Point(2,1)
      };

      this.AddPreCombinations(list, new Point(0, 1));

      list = new List<Point>() { 
        new Point(0,0), 
        new Point(1,1), 
        new Point(2,0)
      };

      this.AddPreCombinations(list, new Point(1,0));

      list = new List<Point>() { 
        new Point(0,1),
        new Point(1,0),
        new Point(2,1)
      };

      this.AddPreCombinations(list, new Point(1,1));

      list = new List<Point>() { 
        new Point(0,0),
        new Point(1,0),
        new Point(3,0)
      };

      this.AddPreCombinations(list, new Point(2,0));

      list = new List<Point>() { 
        new Point(0,1),
        new Point(1,1),
        new Point(2,0)
      };

      this.AddPreCombinations(list, new Point(2,1));

      list = new List<Point>() { 
        new Point(0,0),
        new Point(1,0),
        new Point(2,1)
      };

      this.AddPreCombinations(list, new Point(2,0));
    }
	}
}
