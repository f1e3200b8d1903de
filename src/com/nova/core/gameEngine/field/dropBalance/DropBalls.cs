/*
 * Computes how elements fall into free cells and moves them on the field, recording each move as a
 * ResultDrop. Search sweeps the grid column by column from the right, bottom row upward, and
 * repeats whole sweeps until one makes no move. Because y grows downward, sources are looked for
 * at smaller y: first straight up the column, then along up, up-right and up-left steps. The
 * shared _oneWay list collects the path of the current move. ProcessDrop then chains records that
 * continue each other and sorts paths and records bottom-first.
 */
using System;
using System.Collections.Generic;
using com.nova.core.utils;
using com.nova.core.gameEngine.gameObjects;
using com.nova.core.gameEngine.match.types;
using com.nova.core.gameEngine.field.targets;

using com.nova.core.gameEngine.events.field.drop;

namespace com.nova.core.gameEngine.field.dropBalance {
	class DropBalls {

		private Field _field;

		private List< ResultDrop > _dropComplete;

		/// <summary>
		/// Path of the drop being built. GetPoint, GotoUpOnly, GetUpCell, CheckDropInCenterWay and
		/// AddToWay all change it, and Search hands this same list to the ResultDrop before
		/// starting a new one.
		/// </summary>
		private List< Point > _oneWay;
		/// <summary>
		/// Set by GotoUpOnly when its walk passes the top row. It tells GetPoint that the column
		/// has no source and that no diagonal search should follow.
		/// </summary>
		private bool _touch;

		
		public DropBalls() {
			_dropComplete = new List<ResultDrop>();
		}
		
		/// <summary>
		/// Always returns false; callers read the results from DropResult.
		/// </summary>
		public bool BalanceField( Field field ) {

			_field = field;

			// The list is cleared in place, so a reference taken earlier from DropResult now sees
			// this call's results.
			_dropComplete.Clear();
			Search();
			return false;
		}

		private void Search() {

			Cell cell;
			Point gotoPoint;
			ResultDrop rd;

			bool b;

			bool touch;
			
			
			// b is set when the second pass swaps an element or records an in-place drop; the loop
			// ends after a sweep that does neither.
			do {

				b = false;

				touch = false;
				// First pass: elements already standing on an r object are recorded as drops that
				// start and end in the same cell, and their layer-5 item is removed before any
				// element moves.
				for ( int n = _field.Width - 1; n >= 0 ; n -- ) {
					for ( int i = _field.Height - 1; i >= 0; i -- ) {

						cell = _field.GetCell( n, i );

						if (IsDropComplete(cell))
                        {
							_oneWay = new List<Point>();
							AddToWay(new Point(n, i));
							_oneWay.Add( new Point( n, i ) );
							rd = new ResultDrop( cell.GetMainElement(), new Point( n, i ), new Point( n, i ), _oneWay );
							this.CheckTargetDrop( rd );
							com.nova.core.gameEngine.field.destruction.DestructHard.RemoveItemFromField( this._field, new Point( n, i ), 5 );
							_dropComplete.Add( rd );
						}

					}
				}


				for (int n = _field.Width - 1; n >= 0; n--) {
					for (int i = _field.Height - 1; i >= 0; i--) {
						
						cell = _field.GetCell( n, i );

						if ( CellType.CanDropOrPourToCell( cell ) ) {

							_oneWay = new List<Point>();

							// gotoPoint is the source for this receiving cell. Null means no
							// source was found, and the cell is then handled further only if it
							// already holds a finished drop.
							gotoPoint = this.GetPoint(n, i);
							if ( gotoPoint == null ) {
								touch = IsDropComplete(cell);
								if ( !touch ) {
									continue;
								}
							}
							// true means the path crosses a cell holding an r object. The path has
							// then been cut after that cell, and no swap is made.
							touch = this.CheckDropInCenterWay(gotoPoint);
							
							if ( !touch ) {

								// Swap exchanges main elements and stashes, so the receiving cell
								// now holds the element from gotoPoint, and cell.GetMainElement()
								// below returns that element.
								this.Swap( new Point( n , i ), gotoPoint );
							}

							// The receiving and source cells are added after the search steps;
							// ProcessDrop later orders the whole path by y.
							AddToWay(new Point(n, i));
							AddToWay(gotoPoint);

							rd = new ResultDrop( cell.GetMainElement(), gotoPoint, new Point( n, i ), _oneWay );

							if ( IsDropComplete(cell) ) {
								this.CheckTargetDrop( rd );
								com.nova.core.gameEngine.field.destruction.DestructHard.RemoveItemFromField( this._field, new Point( n, i ), 5 );
							}

							_dropComplete.Add( rd );							
							
							// A move that swapped forces another sweep.
							if ( !touch ) {
								b = true;
							}
						}
                        else
                        if (IsDropComplete(cell))
                        {
							// A cell that cannot receive a drop but holds a finished drop is
							// recorded in place, and it forces another sweep.
							_oneWay = new List<Point>();
							AddToWay(new Point(n, i));
							_oneWay.Add( new Point( n, i ) );							
							rd = new ResultDrop(cell.GetMainElement(), new Point(n, i), new Point(n, i), _oneWay);
							this.CheckTargetDrop( rd );
							com.nova.core.gameEngine.field.destruction.DestructHard.RemoveItemFromField(this._field, new Point(n, i), 5);
							_dropComplete.Add(rd);
							b = true;
						}
					}
				}

			}
			while ( b );
			// Runs once, after the sweeps have settled.
			this.ProcessDrop();
		}
		private void ProcessDrop() {

			
			// Record i is joined with a later record j whose OldPoint equals i's current position.
			// Record i takes j's path, moves to j's position and adopts j's target index if its
			// own is 0; j is then removed. The j-- keeps the record that moved into slot j from
			// being skipped.
			for ( int i = 0; i < _dropComplete.Count - 1; i ++ ) {
				for ( int j = i + 1; j < _dropComplete.Count; j ++ ) {
					if ( Point.Equals( _dropComplete[i].GameObjectPosition.Point, _dropComplete[j].OldPoint ) ) {
						
						Point.Concat( _dropComplete[i].OneWay, _dropComplete[j].OneWay );

						_dropComplete[i].GameObjectPosition.UpdatePoint( _dropComplete[j].GameObjectPosition.Point );
						
						_dropComplete[i].OneWay.Add( _dropComplete[j].GameObjectPosition.Point );

						if ( _dropComplete[i].GameObjectPosition.GetTargetIndex() == 0 ) {
							_dropComplete[i].GameObjectPosition.SetTargetIndex( _dropComplete[j].GameObjectPosition.GetTargetIndex() );
                        }

						_dropComplete.RemoveAt( j );
						
						j -- ;
					}
				}
			}

			for ( int i = 0; i < _dropComplete.Count; i ++ ) {
				if ( _dropComplete[i].OneWay == null ) {
					continue;
				}
				// Path points are sorted by y descending, so the lowest row comes first. List.Sort
				// is not stable, so points in the same row keep no defined order.
				_dropComplete[i].OneWay.Sort(delegate( Point p1, Point p2 ){
					
					if ( p1.Y < p2.Y ) {
						return 1;
					} else if ( p1.Y > p2.Y ) {
						return -1;
					}
					return 0;
				} );
			}
			
			
			// Records are ordered by final y descending, then by OldPoint y descending, then by
			// final x descending. Example: positions (1,5) and (3,5) with equal OldPoint y put
			// (3,5) first.
			_dropComplete.Sort(delegate( ResultDrop rd1, ResultDrop rd2 ) {
				if ( rd1.GameObjectPosition.Point.Y < rd2.GameObjectPosition.Point.Y ) {
					return 1;
				} else if ( rd1.GameObjectPosition.Point.Y > rd2.GameObjectPosition.Point.Y ) {
					return -1;
                  }

                if (rd1.OldPoint.Y < rd2.OldPoint.Y)
                {
                    return 1;
                }
                else if (rd1.OldPoint.Y > rd2.OldPoint.Y)
                {
                    return -1;
                }

                if (rd1.GameObjectPosition.Point.X < rd2.GameObjectPosition.Point.X)
                {
                    return 1;
                }
                else if (rd1.GameObjectPosition.Point.X > rd2.GameObjectPosition.Point.X)
                {
                    return -1;
                }

                return 0;
			} );
		}

        /// <summary>
        /// A finished drop is a puzzle main element in a cell that also holds an object with id r.
        /// </summary>
        private bool IsDropComplete(Cell cell)
        {
            //Если это не элемент, то false;
            if (!GOIdentity.IsPuzzle(cell.GetMainElement()))
            {
                return false;
            }

            if ( cell.GetObjectById("r") == null )
            {
                return false;

            }
            
            return true;
        }

		private void CheckTargetDrop( ResultDrop rd ) {
			FlowSetTargetsElements fste = new FlowSetTargetsElements();
			// Only the record's first game object position is checked against the targets.
			fste.CheckFromTargets(rd.GameObjectPositions[0]);
		}

		
		/// <summary>
		/// Example: for target (2,4) with (2,3) empty and an element at (2,2), GotoUpOnly returns
		/// (2,2) and the path holds (2,3) and (2,2). Search then adds (2,4), and ProcessDrop sorts
		/// the path from (2,4) down to (2,2).
		/// </summary>
		private Point GetPoint(int x, int y)
        {

			// Reset so that a flag left by an earlier cell does not end this search.
			_touch = false;

			Point p = this.GotoUpOnly(x, y);
			if ( p != null ) {
                this.AddToWay(p);
				return p;
			}
			// The walk passed the top row, so the column has no source and no diagonal search is
			// tried.
			if ( _touch ) {
				return null;
			}
			// The walk stopped at a lock column, so the straight path is discarded and GetUpCell
			// searches again with diagonal steps allowed.
			_oneWay.Clear();
			p = this.GetUpCell( x, y );
            AddToWay(p);
			return p;
		}
		
		/// <summary>
		/// Returns false when the source is not a puzzle element, so Search swaps it. Otherwise it
		/// finds the first path point whose cell holds an r object, cuts the path after that point
		/// and returns true, so no swap is made. Example: path (2,3),(2,2),(2,1) with r at (2,2)
		/// becomes (2,3),(2,2).
		/// </summary>
		private bool CheckDropInCenterWay( Point p ) {
			Cell cell = _field.GetCell( p );

            if (!GOIdentity.IsPuzzle(cell.GetMainElement()))
            {
                return false;
            }

			for ( int i = 0; i < _oneWay.Count; i ++ ) {
				cell = _field.GetCell( _oneWay[i] );
                
                
				if ( cell.GetObjectById("r") != null ) {
					
					int index = i + 1 < _oneWay.Count ? i + 1: -1;
					if ( index != -1 ) {
						_oneWay.RemoveRange( index, _oneWay.Count - index );
                    }
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Walks up one column starting at (x,y) itself. Empty cells are added to the path and
		/// passed over, and the first non-empty cell is returned. A lock column stops the walk with
		/// null, and stepping above y = 0 returns null with _touch set.
		/// </summary>
		private Point GotoUpOnly( int x, int y ) {

			if ( y == -1 ) {
				_touch = true;
				return null;
			}

			Cell cell = _field.GetCell( x, y );
			Point p = null;

            //Дно мира
            if (CellType.IsLockColumn( cell ) )
            {
				return null;
			}

			if ( CheckStopDownCells( cell ) )
            {
				if ( CellType.IsEmptyCell(cell) )
                {
					//Взять верхний объект столбца
					
					p = new Point(x, y - 1);
					AddToWay(p);
					return GotoUpOnly(x, y - 1);
					
				} else {
					p = new Point(x, y);
                    AddToWay(p.ClonePoint);
                    return p;
				}
			}
			//Если можно упасть сама ячейка
			if ( CellType.CanDropDownMainObject( cell ) ) {
				if ( !CellType.IsEmptyCell(cell) ) {
					p = new Point( x, y );
                    AddToWay(p.ClonePoint);
                    return p;
                }
			}
			p = new Point(x, y - 1);
            AddToWay(p);
			return GotoUpOnly(x, y - 1);
		}
		/// <summary>
		/// Returns the cell itself if it is not empty. Otherwise it tries up, then up-right, then
		/// up-left, recursing into each in-field neighbour until one leads to a non-empty cell. It
		/// returns null for a lock column, for a main element that GOType.IsEmptyWithoutE reports,
		/// or when no direction succeeds. Recursion adds deeper points before outer steps, so the
		/// path stays unordered until ProcessDrop sorts it.
		/// </summary>
		private Point GetUpCell(int x, int y) {

			Point p = null;
			Cell cell = _field.GetCell(x, y);

			if ( CellType.IsLockColumn( cell ) ) {
				return null;
			}
			if ( GOType.IsEmptyWithoutE( cell.GetMainElement() ) ) {
				return null;
			}

			if ( CheckStopDownCells(cell) ) {
				if ( !CellType.IsEmptyCell(cell) ) {
                    AddToWay(new Point(x, y));

                    return new Point(x, y);
				}
			}
			if ( CellType.CanDropDownMainObject( cell ) ) {
				if ( !CellType.IsEmptyCell(cell) ) {
                    AddToWay(new Point(x, y));
                    return new Point(x, y);
				}
			}

			
			Point tempPoint = new Point(x, y - 1);
			if ( _field.CheckCoord( tempPoint ) ) {
				p = this.GetUpCell( tempPoint.X, tempPoint.Y );
				if ( p != null ) {
                    AddToWay(tempPoint);
					AddToWay( p );
					return p;
				}
			}

			
			tempPoint = new Point(x+1, y - 1);
			if ( _field.CheckCoord( tempPoint ) ) {
				p = this.GetUpCell( tempPoint.X, tempPoint.Y );
				if ( p != null ) {
                    AddToWay(tempPoint);
                    AddToWay(p);
                    return p;
				}
			}

			
			tempPoint = new Point(x-1, y - 1);
			if ( _field.CheckCoord( tempPoint ) ) {
				p = this.GetUpCell( tempPoint.X, tempPoint.Y );
				if ( p != null ) {
                    AddToWay(tempPoint);
                    AddToWay(p);
					return p;
				}
			}
			return null;
		}

		
        /// <summary>
        /// Null points, and points that Point.Contains already finds in the path, are skipped.
        /// </summary>
        private void AddToWay( Point p ) {
            if ( p == null || Point.Contains( this._oneWay, p ) ) {
				return;
			}
			this._oneWay.Add( p );
		}
		
		/// <summary>
		/// True for every cell that is not a lock column.
		/// </summary>
		private bool CheckStopDownCells( Cell cell ) {

            if (CellType.IsLockColumn(cell))
            {
				return false;
			}
			
			return true;
		}
		
		/// <summary>
		/// Exchanges both the main elements and the stash contents of the two cells. The return
		/// value is always true.
		/// </summary>
		private bool Swap( Point p1, Point p2 ) {
			
			Cell cell1 = _field.GetCell(p1.X, p1.Y);
			Cell cell2 = _field.GetCell(p2.X, p2.Y);

			GameObject element1 = cell1.GetMainElement();
			GameObject element2 = cell2.GetMainElement();

			cell1.ChangeMainElement(element2);
			cell2.ChangeMainElement(element1);

			GameObject stash1 = cell1.Stash;
			GameObject stash2 = cell2.Stash;

			cell1.StashClear();
			cell2.StashClear();


			cell1.AddToStash( stash2 );
			cell2.AddToStash( stash1 );
			return true;
		}
		
        
		/// <summary>
		/// The same list object is reused and cleared by each BalanceField call.
		/// </summary>
		public List<ResultDrop> DropResult {
			get{ return _dropComplete; }
		}

        
	}
}
