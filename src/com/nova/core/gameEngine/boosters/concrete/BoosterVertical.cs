/*
 * Booster that targets one whole column. On each read, Points builds one point per row of the
 * current field at the column given to the constructor.
 */
using com.nova.core.gameEngine.@field;
using com.nova.core.utils;
using System.Collections.Generic;

namespace com.nova.core.gameEngine.boosters.concrete
{
    public class BoosterVertical : BoosterInteraction
    {
        private int _col;

        public BoosterVertical(int col) : base("boosterVertical")
        {
            _col = col;
        }

        public override List<Point> Points
        {
            get 
            {
                Field field = Game.Instance.Match3.FieldLevel.Field;
                List<Point> points = new List<Point>();

                // For a field of height 9 and column 3, the list runs from (3,0) through (3,8).
                for (int j = 0; j < field.Height; j++)
                {
                    points.Add(new Point(_col, j));
                }
                return points;
            }
        }
    }
}
