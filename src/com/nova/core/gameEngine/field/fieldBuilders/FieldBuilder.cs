/*
 * Builds a grid of cells from a level's text map in LevelStruct.M, looking the level up by id in
 * the engine's LevelStorage. Rows are separated by '|', cells by ';' and the objects within a cell
 * by ','. Each object token is turned into a game object by GameObjectBuilder and added to its
 * cell.
 */
using System;
using System.Collections.Generic;
using com.nova.core.gameEngine.commonEngine.level;

namespace com.nova.core.gameEngine.field.fieldBuilders
{
    class FieldBuilder
    {
        private LevelStorage _ls; 

        private int _width = 0;
        private int _height = 0;
        /// <summary>
        /// The outer list is indexed by row, and each inner list holds that row's cells; rows may
        /// differ in length.
        /// </summary>
        public List<List<Cell>> _cells;

		public FieldBuilder()
		{
            this._ls = GameEngineManager.Instance.LevelStorage;   
		}

        /// <summary>
        /// Returns false when the id is unknown, and the cells and sizes then keep their earlier
        /// values.
        /// </summary>
        public bool Create( string idLevel ) {
            Level l = this._ls.GetLevelById( idLevel );
            if ( l == null ) {
                return false;
            }
            return this.CreateCells( l.LevelStruct.M );
        }
        private bool CreateCells(string data) {
            Cell cell = null;
            List<List<Cell>> colCells = new List<List<Cell>>();
			List<Cell> rowCells;
			string o;
			
			string[] rows = data.Split( new char[]{ '|' } );
            // Height is the row count and width is the longest row. Example: "a,b;c|d" gives
            // height 2 and width 2, with two cells in the first row and one in the second.
            this._height = rows.Length;
            this._width = 0;
            
			for ( int i = 0; i < rows.Length; i ++ ) {
				rowCells = new List<Cell>();
				string[] arrCells = rows[i].Split( new char[] {';'} );


                if (arrCells.Length > this._width)
                {
                    this._width = arrCells.Length;
                }

				for ( int j = 0; j < arrCells.Length; j ++ ) {
					string[] arrObjs = arrCells[j].Split( new char[] {','} );
					cell = new Cell();
					for ( int n = 0; n < arrObjs.Length; n ++ ) {
                        o = arrObjs[n];
                        cell.AddElement(GameEngineManager.Instance.GameObjectBuilder.GetGameObject(o));
                    }
					rowCells.Add( cell );
				}
				colCells.Add( rowCells );
			}

			this._cells = colCells;
            return true;
        }


        public int Width {
            get { return this._width; }
        }
        public int Height {
            get { return this._height; }

        }        
        public List<List<Cell>> Cell {
            get { return this._cells; }
        }
	}
}
