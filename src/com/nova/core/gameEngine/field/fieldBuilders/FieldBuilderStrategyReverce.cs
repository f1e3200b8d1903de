/*
 * Builds the grid from a square map rotated a quarter turn: each pushed line holds one column of
 * the text, starting with the last column. Example: rows "a;b;c", "d;e;f" and "g;h;i" become the
 * lines c f i, b e h and a d g.
 */
using System;
using System.Collections.Generic;

namespace com.nova.core.gameEngine.field.fieldBuilders
{
    class FieldBuilderStrategyReverce: FieldBuilderStrategy
    {
        public FieldBuilderStrategyReverce()
        {
        }

        public override void CreateCells(string data)
        {
            string[] strrow = data.Split(new char[] { '|' });
            int height = strrow.Length;

            List<Cell> rowCells = new List<Cell>();
            int n = 0;
            int m = height - 1;

            // For a fixed column m, n runs over the text rows; after the last row the line is
            // pushed and m moves one column left. Every row needs at least as many cells as there
            // are rows, or the cell index goes out of range.
            while (m > -1)
            {
                string[] strcell = this.GetCellsLine(strrow[n]);
                Cell cell = this.GetCell(strcell[m]);

                rowCells.Add(cell);

                if (n == height - 1)
                {
                    n = -1;
                    m--;
                    this.PushLine(rowCells);
                    rowCells = new List<Cell>();
                }
                n++;
            }
            // Width is set from the row count, so the map is treated as square.
            this.setWidth(height);
            this.setHeight(height);
        }
    }
}
