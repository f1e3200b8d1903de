/*
 * Builds the cell grid in the same order as the map text. Each '|' line becomes one row of cells,
 * height is the line count and width is the longest line, so ragged lines give rows of different
 * lengths.
 */
using System.Collections.Generic;

namespace com.nova.core.gameEngine.field.fieldBuilders
{
    class FieldBuilderStrategyDirectly : FieldBuilderStrategy
    {
        public FieldBuilderStrategyDirectly()
        {
            
        }

        public override void CreateCells(string data)
        {
            string[] strrow = this.GetLines(data);
            int height = strrow.Length;

            List<Cell> rowCells;

            int width = 0;
            for (int i = 0; i < strrow.Length; i++)
            {
                rowCells = new List<Cell>();
                string[] strcell = this.GetCellsLine(strrow[i]);


                if (strcell.Length > width)
                {
                    width = strcell.Length;
                }

                for (int j = 0; j < strcell.Length; j++)
                {
                    // The base class GetCell adds an e element to any cell that has no layer-5
                    // object.
                    Cell cell = this.GetCell(strcell[j]);

                    
                    rowCells.Add(cell);

                }
                this.PushLine(rowCells);
            }
            this.setWidth(width);
            this.setHeight(height);
        }

    }
}
