/*
 * Booster whose targets are computed on each read of Points. It scans the whole current field and
 * collects every cell whose main element is a cannon booster, a combo or a color element.
 */
using com.nova.core.gameEngine.gameObjects;
using System.Collections.Generic;
using com.nova.core.gameEngine.@field;
using com.nova.core.utils;

namespace com.nova.core.gameEngine.boosters.concrete
{
    public class BoosterShredder : BoosterInteraction
    {
        public BoosterShredder() : base("boosterShredder")
        {
        }

        public override List<Point> Points
        {
            get
            {
                Field field = Game.Instance.Match3.FieldLevel.Field;
                List<Point> points = new List<Point>();
                for (int i = 0; i < field.Width; i++)
                {
                    for (int j = 0; j < field.Height; j++)
                    {
                        GameObject go = field.GetCell(i, j).GetMainElement();
                        // Points are appended in scan order, column outer and row inner, so (0,0)
                        // and (0,1) come before (1,0).
                        if (GOIdentity.IsCannonBooster(go) || GOIdentity.IsCombo(go) || GOIdentity.IsColor(go))
                        {
                            points.Add(new Point(i, j));
                        }
                    }
                }
                return points;
            }
        }
    }
}
