/*
 * Turns a matched pattern into a special piece on the field. Conversion accepts only the five
 * combo patterns, picks a base cell, and derives the new element id from the pattern and the
 * matched pieces' color. It then replaces that cell's main element and returns a copy of the
 * result. Init must supply the last used points before Conversion is called without a base point.
 */
using System.Collections.Generic;
using com.nova.core.gameEngine.events.field.destruction;
using com.nova.core.gameEngine.gameObjects;
using com.nova.core.gameEngine.gameObjects.properties.concrete;
using com.nova.core.gameEngine.events.field;
using com.nova.core.gameEngine.field;
using com.nova.core.utils;

namespace com.nova.core.gameEngine.flows
{
    public class FlowConversionNewNew
    {
        /// <summary>
        /// Cells the player last acted on; a pattern cell found among them becomes the base.
        /// </summary>
        private List<Point> _lastUsingPoints;
        private List<ResultDestructionPattern> _rdl;

        public FlowConversionNewNew()
        {

        }

        public void Init(List<ResultDestructionPattern> rdl, List<Point> lastUsingPoints)
        {
            _lastUsingPoints = lastUsingPoints;
            _rdl = rdl;
        }

        public ResultConversion Conversion(Field field,ResultDestructionPattern rd, Point basePoint=null)
        {
            // Non-combo patterns produce nothing and leave the field unchanged.
            if (!IsPatternCombo(rd.PatternName)) return null;

            if (basePoint == null)
            {
                basePoint = GetPoint(rd.GameObjectPositions);
            }

            string id = GetItemId(field, rd);
            // If no piece in the pattern has a color there is no id, and the cell is left as it
            // was.
            if (id == null) return null;

            Cell cell = field.GetCell(basePoint.X, basePoint.Y);
            GameObject go = cell.GetMainElement();
            // When an L pattern lands on an element whose id contains "w", that element is stashed
            // in the cell before being replaced.
            if(rd.PatternName == "L_comb" && go!=null && go.BaseProperties.Id.IndexOf("w")!=-1)
            {
                cell.AddToStash(go);
            }

            cell.ChangeMainElement(id); 

            // The element and point are cloned, so later changes on the field do not alter the
            // returned result.
            return new ResultConversion(rd, new GameObjectPosition((GameObject)cell.GetMainElement().Clone(), (Point)basePoint.Clone()));
            
        }

        private string GetItemId(Field field,ResultDestructionPattern rd)
        {
            GOPColor col = null;
            for(int i=0;i<rd.GameObjectPositions.Count;i++)
            {
                GameObject go = rd.GameObjectPositions[i].GameObject;
                // The first piece that has a color property decides the color.
                col = (GOPColor)go.GetProperty("color");
                if (col != null) break;
            }

            if (col == null) return null;

            string id = col.Color;

            // Example with color "3": a horizontal four gives "v3", a vertical four "h3", an L
            // "w3" and a T "mt3"; a five line gives "m5" whatever the color.
            switch(rd.PatternName)
            {
                case "line4Horizontal":
                    id = "v" + id;
                break;

                case "line4Vertical":
                    id = "h" + id;
                    break;

                case "L_comb":
                    id = "w" + id;
                    break;

                case "T_comb":
                    id = "mt" + id;
                    break;

                //добавил недостающуюю бомбу на 5
                case "line5":
                    id = "m5";
                    break;

                default: break;
            }

            return id;
        }

        private Point GetPoint(List<GameObjectPosition> points)
        {
            // Earlier points in _lastUsingPoints take priority, and the matching stored point
            // itself is returned, not a copy.
            for(int i=0;i<_lastUsingPoints.Count;i++)
            {
                for (int j = 0; j < points.Count;j++ )
                {
                    if (Point.Equals(points[j].Point,_lastUsingPoints[i]))
                    {
                        return _lastUsingPoints[i];
                    }
                }
            }

            // Fallback: the rightmost pattern cell. On equal X the earliest one in the list is
            // kept, because the comparison is strict.
            Point p = points[0].Point;
            for(int i=0;i<points.Count;i++)
            {
                if (points[i].Point.X > p.X) p = points[i].Point;
            }
            return (Point)p.Clone();
        }

        private bool IsPatternCombo(string name)
        {
            switch(name)
            {
                case "line4Horizontal":
                case "line4Vertical":
                case "line5":
                case "L_comb":
                case "T_comb":
                    return true;

                default:    return false;
            }
        }

    }
}
