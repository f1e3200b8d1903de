/*
 * Converts one detected match into a special piece on the board. After Init, Start checks whether
 * the pattern name is one of the five convertible kinds. It then chooses the target cell and the
 * new item id, clears the pattern through Destruction.Remove, and puts the new item in the chosen
 * cell.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using com.nova.core.flow;
using com.nova.core.gameEngine.commonEngine.combinations;
using com.nova.core.gameEngine.events;
using com.nova.core.gameEngine.gameObjects;
using com.nova.core.gameEngine.gameObjects.properties.concrete;
using com.nova.core.utils;

using Log = com.nova.core.debug.Log;

namespace com.nova.core.gameEngine.field.destruction
{
    public class FlowConversion : Flow
    {
        #region variables

        private Field _field;

        private Field _fieldStart;

        private DetectedPattern _detectedPatterns;

        List<Point> _lastUsingPoints;

        #endregion
        #region constructors

        public FlowConversion()
        {
            
        }

        #endregion

        #region public methods

        public void Init(Field field, DetectedPattern detectedPatterns, List<Point>lastUsingPoints)
        {
            _field = field;
            // _field is the live board that gets changed, and a separate copy is stored in
            // _fieldStart.
            _fieldStart = (Field)field.Clone();
            _detectedPatterns = detectedPatterns;
            _lastUsingPoints = lastUsingPoints;
        }

        /// <summary>
        /// Returns false, with the board unchanged, for any pattern name outside the convertible
        /// set.
        /// </summary>
        public override bool Start()
        {
            if (!CheckPatternConversion())
            {
                return false;
            }

            return CreateConversion();
        }

        private bool CreateConversion()
        {
            // The point and item id are worked out before removal, because GetItemId reads the
            // colours from the pattern's cells.
            Point p = GetPoint();
            string itemId = GetItemId();
            Destruction d = new Destruction();
            d.Remove(_field, _detectedPatterns);
            Cell cell = _field.GetCell(p.X, p.Y);
            // The new item replaces the main element of the chosen cell, which was just cleared
            // with the rest of the pattern.
            cell.ChangeMainElement(itemId);
            
            DispatchEvent(p, itemId);

            return true;
        }

        private void DispatchEvent(Point basePoint, string itemId)
        {
        }

        /// <summary>
        /// The first entry of _lastUsingPoints that lies inside the pattern is returned as is. This
        /// is usually the cell the player moved.
        /// </summary>
        private Point GetPoint()
        {
            for (int i = 0; i < _lastUsingPoints.Count; i++)
            {
                if (Point.Contains(_detectedPatterns.SequenceInField, _lastUsingPoints[i]))
                {
                    return _lastUsingPoints[i];
                }
            }
            // выбираем самую правую точку 
            Point basePoint = _detectedPatterns.SequenceInField[0];
            // With no such point, the cell with the largest X is used, and the first one found
            // wins a tie. For example, (2,4),(3,4),(4,4),(5,4) gives (5,4).
            for (int i = 0; i < _detectedPatterns.SequenceInField.Count; i++)
            {
                if (_detectedPatterns.SequenceInField[i].X > basePoint.X)
                {
                    basePoint = _detectedPatterns.SequenceInField[i];
                }
            }
            return (Point)basePoint.Clone();
        }

        private string GetItemId()
        {
            GOPColor color =null;

            // Each pass overwrites color, so the colour of the last cell in the sequence is the
            // one used.
            foreach (Point p in _detectedPatterns.SequenceInField)
            {
                GameObject go = _field.GetCell(p.X, p.Y).GetMainElement();
                color = (GOPColor)go.GetProperty("color");
            }

            string result = color.Color;

            // The prefix depends on the pattern. For a colour value c, "line4Horizontal" gives
            // "v"+c, "L_comb" gives "w"+c, and "line5" gives "m5" whatever the colour.
            switch (_detectedPatterns.Name)
            {
                case "line4Horizontal":
                    result = "v" + result;
                    break;
                case "line4Vertical":
                    result = "h" + result;
                    break;
                case "L_comb":
                    result = "w" + result;
                    break;
                case "T_comb":
                    result = "mt" + result;
                    break;
                case "line5":
                    result = "m5";
                    break;
            }

            return result;
        }

        /// <summary>
        /// Проверяем задействованные комбинации
        /// Возможны конвертации только по определенным видам комбинаций
        /// </summary>
        /// <returns></returns>
        private bool CheckPatternConversion()
        {
            // The names listed here must match the cases in GetItemId. A name that passes here but
            // has no case there would leave the bare colour as the item id.
            switch (_detectedPatterns.Name)
            {
                case "line4Horizontal":
                case "line4Vertical":
                case "line5":
                case "L_comb":
                case "T_comb":
                    return true;
            }
            return false;
        }
        
        #endregion
    }
}
