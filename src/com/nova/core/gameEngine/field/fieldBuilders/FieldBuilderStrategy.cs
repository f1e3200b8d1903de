/*
 * Base for strategies that turn a level into cells, grid size, a move count and targets. Create
 * stores the level contract, calls the overridable CreateCells, which does nothing here, then
 * reads the moves and builds LevelTargets through FlowCreateTargets. Subclasses parse the map with
 * GetLines, GetCellsLine and GetCell and report their results through PushLine, setWidth and
 * setHeight. Colour lists come from the contract's cif entries.
 */
using System;
using System.Collections.Generic;
using com.nova.core.utils;
using com.nova.core.gameEngine.gameObjects;
using com.nova.core.gameEngine.gameObjects.properties;
using com.nova.core.gameEngine.commonEngine.level;
using com.nova.core.gameEngine.field.targets;


namespace com.nova.core.gameEngine.field.fieldBuilders
{
    class FieldBuilderStrategy
    {
        private com.nova.core.dataContract.gameEngine.level.LevelContract _levelContract;

        private LevelTargets _targets;

        private List<List<Cell>> _cells;
        private int _width;
        private int _height;
        private int _movesCount;

        protected FieldBuilderStrategy()
        {
            this._cells = new List<List<Cell>>();
        }

        
		/// <summary>
		/// _levelContract is set before CreateCells runs, so an override may read it.
		/// </summary>
		virtual public bool Create(Level level)
        {
            this._levelContract = level.LevelStruct;

            this.CreateCells(level.LevelStruct.M);
            this._movesCount = level.Moves;

            this.CreateTargets(level.LevelStruct);

            return true;
        }

        private void CreateTargets(com.nova.core.dataContract.gameEngine.level.LevelContract levelContract) {
            FlowCreateTargets f = new FlowCreateTargets(levelContract);
            this._targets = f.Create();
        }

        /// <summary>
        /// Needs Create to have run first, because it passes the stored contract's cif to
        /// FlowCreateRandomItems.
        /// </summary>
        public void CreateStartRandomItems(Field field, Dictionary<string, int> percents) {

            FlowCreateRandomItems fcri = new FlowCreateRandomItems(field, percents, this._levelContract.cif);
            fcri.Start();
        }

        /// <summary>
        /// Returns ids as strings sorted by numeric value; without cif, the ids 1 to 6 are used.
        /// Example: cif ["10","2"] yields ["2","10"], whereas plain string order would put "10"
        /// first. A non-numeric id makes Int32.Parse throw.
        /// </summary>
        public List<string> ColorInField(Field field)
        {
            List<string> l;
            if (this._levelContract.cif == null)
            {
                l = new List<string> { "1", "2", "3", "4", "5", "6" };
            }
            else
            {

                // Sorting is done on a copy, so the contract's cif list keeps its own order.
                l = new List<string>();
                for (int i = 0; i < this._levelContract.cif.Count; i++)
                {
                    l.Add(this._levelContract.cif[i]);
                }
            }
            l.Sort(delegate(string str1, string str2)
            {
                int i1 = Int32.Parse(str1);
                int i2 = Int32.Parse(str2);
                if (i1 > i2)
                {
                    return 1;
                }
                else if (i1 < i2)
                {
                    return -1;
                }
                return 0;
            });


            return l;
        }

        /// <summary>
        /// Collects the distinct colours of main elements in first-seen order, scanning column by
        /// column. Elements without a colour, or reported as random, are skipped.
        /// </summary>
        private List<string> CountingColorInField(Field field) {
            string color;
            bool b;


            List<string> list = new List<string>();

            for ( int i = 0; i < field.Width; i ++ ) {
                for ( int j = 0; j < field.Height; j ++ ) {
                    
                    
                    color = GOPProxy.GetColorByObject( field.GetCell(i,j).GetMainElement() );
                    if ( color == null ) {
                        continue;
                    }
                    if (GOPProxy.IsRandom(field.GetCell(i, j).GetMainElement()))
                    {
                        continue;
                    }
                    
                    b = false;
                    for ( int n = 0; n < list.Count; n ++ ) {
                        if ( list[n].Equals( color ) ) {
                            b = true;
                            break;
                        }
                    }
                    if ( !b ) {
                        list.Add(color);
                    }
                }
            }
			return list;
		}

        virtual public void CreateCells( string data ) {
			
		}
		
		virtual protected string[] GetLines(string data) {
			return data.Split( new char[]{ '|' } );
		}
		virtual protected string[] GetCellsLine( string data ) {
			return data.Split( new char[] {';'} );
		}
		/// <summary>
		/// Each ',' token is added to the cell through Cell.AddElement. When the cell has no
		/// layer-5 object after the tokens, an e element is added.
		/// </summary>
		virtual protected Cell GetCell( string dataCell ) {
			Cell cell = new Cell();
			string[] gos = dataCell.Split( new char[] {','} );
			for ( int n = 0; n < gos.Length; n ++ ) {
				cell.AddElement( gos[n] );
			}
            
            if (!cell.HasLayerInCell(5)) {
				cell.AddElement( "e" );
			}
			return cell;
		}

		/// <summary>
		/// Appends to the list that has been filling since construction. Nothing here clears it, so
		/// another CreateCells on the same instance adds rows after the earlier ones.
		/// </summary>
		protected bool PushLine( List<Cell> cellLine ) {
			this._cells.Add( cellLine );
			return true;
        }

        protected void setWidth(int w)
        {
            this._width = w;
        }
        protected void setHeight(int h)
        {
            this._height = h;
        }
        public int Width
        {
            get { return this._width; }
        }
        public int Height
        {
            get { return this._height; }

        }
        public List<List<Cell>> Cells
        {
            get { return this._cells; }
        }
        public int Moves
        {
            get { return this._movesCount; }
        }

        public LevelTargets LevelTargets
        {
            get { return this._targets; }
        }

        public com.nova.core.dataContract.gameEngine.level.LevelContract LevelContract
        {
            get { return this._levelContract; }
        }
    }
}
