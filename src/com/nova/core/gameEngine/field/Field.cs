/*
 * A rectangular grid of cells stored row by row, so the cell at column x and row y is Cells[y][x].
 * Coordinate lookups return null or false outside 0..Width-1 and 0..Height-1 instead of throwing.
 * At construction the field sums the levels of covered cells into countStartSubstrate. Several
 * text dumps serve debugging and views, and Clone deep-copies every cell into a new Field of the
 * same size, which counts again.
 */
using System.Collections.Generic;
using com.nova.core.events;
using com.nova.core.debug;
using com.nova.core.utils;
using com.nova.core.gameEngine.gameObjects;
using com.nova.core.gameEngine.gameObjects.properties.concrete;

namespace com.nova.core.gameEngine.field
{
    public class Field : EventDispatcher, System.ICloneable, IPrint
    {
        public const string FIELD_CREATED = "fieldCreated";

        private int _width;
        private int _height;
        private List<List<Cell>> _cells;
        /// <summary>
        /// Set once from CountRootTargets at construction; it is public and nothing here refreshes
        /// it afterwards.
        /// </summary>
        public int countStartSubstrate;

        public Field(List<List<Cell>> cells, int width, int height)
        {
            _cells = cells;
            _width = width;
            _height = height;

            // Width and height must match the cell lists, because counting visits every coordinate
            // through GetCell and uses each returned cell.
            countStartSubstrate = CountRootTargets();
        }

        public Cell GetCell(Point point)
        {
            return GetCell(point.X, point.Y);
        }

        public Cell GetCell(int x, int y)
        {
            if (x < 0 || x >= Width)
                return null;

            if (y < 0 || y >= Height)
                return null;
            // Row first: y selects the inner list and x the cell within it.
            return Cells[y][x];
        }

        public string GetPrint
        {
            get { return Print(); }
        }

        public bool CheckCoord(Point point)
        {
            return CheckCoord(point.X, point.Y);
        }

        public bool CheckCoord(int x, int y)
        {
            if (x < 0 || x >= Width)
                return false;

            if (y < 0 || y >= Height)
                return false;

            return true;
        }

        public int CountRootTargets()
        {
            var count = 0;
            for (var i = 0; i < Width; i++)
            {
                for (var j = 0; j < Height; j++)
                {
                    var cell = GetCell(i, j);
                    // Counts only cells holding an object with covered whose layer 4 is also
                    // occupied; that object's level property is cast to GOPLevel. For example, two
                    // such cells at levels 1 and 2 give 3.
                    var go = cell.GetObjectByProperty("covered");
                    if (go == null)
                        continue;

                    go = cell.GetObjectByLayer(4);
                    if (go == null)
                        continue;

                    var gopLevel = (GOPLevel)go.GetProperty("level");
                    count += gopLevel.CurLevel;
                }
            }

            return count;
        }

        public string Print()
        {
            var str = string.Empty;
            for (var i = 0; i < Cells.Count; i++)
            {
                for (var j = 0; j < Cells[i].Count; j++)
                {
                    // Cells in a row are separated by "; " and each row ends with a newline.
                    str+=Cells[i][j].Print();
                    if (j < Cells[i].Count - 1)
                        str += "; ";
                }
                str += "\n";
            }
            return str;
        }

        public string GetFieldForView()
        {
            var str = "___";
            var title = 1;
            
            // The header is 36 characters long, with digits 1 to 9 at every fourth position and
            // underscores between them, so it is fixed at nine columns whatever Width is.
            for (var i = 0; i < 9*4; i++)
            {
                if (i % 4 == 0)
                    str += title++;
                else
                    str += "_";
            }
            str += "\n";

            for (var i = 0; i < Cells.Count; i++)
            {
                str += (i + 1) + "|";
                for (var j = 0; j < Cells[i].Count; j++)
                {
                    str += Cells[i][j].Print();
                    str += " ";
                }
                str += "| \n";
            }
            // Closes the view with a rule of 40 dashes.
            for (int j = 0; j < 40; j++)
            {
                str += "-";
            }
            return str;
        }

        public string GetFieldStrDebug()
        {
            var str = string.Empty;
            for (var i = 0; i < Cells.Count; i++)
            {
                for (var j = 0; j < Cells[i].Count; j++)
                {
                    str += Cells[i][j].Print();
                    if (j < Cells[i].Count - 1)
                        str += ";";
                }
                if (i < Cells.Count - 1)
                    str += "|";
            }

            // Strips every space, including spaces inside cell prints, to give one compact line
            // with cells split by ";" and rows by "|".
            str = str.Replace(" ", string.Empty);
            return str;
        }

        public object Clone()
        {
            var newCls = new List<List<Cell>>();

            for (var i = 0; i < Cells.Count; i++)
            {
                var newline = new List<Cell>();
                for (var j = 0; j < Cells[i].Count; j++)
                {
                    newline.Add((Cell)Cells[i][j].Clone());
                }
                newCls.Add(newline);
            }

            // The new Field recomputes countStartSubstrate from the copied cells rather than
            // copying the old value.
            return new Field(newCls, Width, Height);
        }

        public int Width
        {
            get { return _width; }
        }

        public int Height
        {
            get { return _height; }
        }

        private List<List<Cell>> Cells
        {
            get { return _cells; }
        }

        public Field FieldClone
        {
            // Each read builds a fresh deep copy.
            get { return (Field)Clone(); }
        }
    }
}
