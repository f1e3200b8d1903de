/*
 * Chooses what to drop into empty cells near puzzle pieces and when to drop queued puzzle pieces.
 * StartLevel must run before GetForcePuzzleDrop. It fills the shared PuzzleDropSettings with three
 * things: the still-missing puzzle ids, a paired list of move thresholds, and spawn points in row
 * 0. GetForcePuzzleDrop then takes the queue head through GenObj. GetHelpObject separately builds
 * a random "v" or "h" object for a cell in or beside a puzzle column. Both return null when
 * nothing should drop.
 */
using System.Collections.Generic;

using com.nova.core.gameEngine.events.field;
using com.nova.core.gameEngine.field;
using com.nova.core.utils;
using com.nova.core.gameEngine;
using com.nova.core.gameEngine.gameObjects;
using com.nova.core.gameEngine.gameObjects.builder;
using com.nova.core.gameEngine.pour.control.scenario;
using com.nova.core.dataContract.gameEngine.level;
using com.nova.core.gameEngine.field.targets;

namespace com.nova.core.gameEngine.pour.control.calculate.puzzleDrop
{
	class PuzzleDropPour
	{
		/// <summary>
		/// Created lazily by Instance; every caller shares it and therefore the settings below.
		/// </summary>
		private static PuzzleDropPour _instance;

		private PuzzleDropSettings _pds;

		/// <summary>
		/// Puzzle count at or below which GetForcePuzzleDrop drops early, before the head threshold
		/// is reached; StartLevel sets 2 for WH and WS and 0 otherwise.
		/// </summary>
		private int _countInField;

		private PuzzleDropPour()
		{
			_pds = new PuzzleDropSettings();
		}

		public static PuzzleDropPour Instance
		{
			get 
			{
				if (_instance == null) 
				{
					_instance = new PuzzleDropPour();
				}
				return _instance;
			}
		}

		/// <summary>
		/// Returns null when there are no empty cells, in the LH scenario, in LS outside moves 8 to
		/// 15, or when more than three combos are on the field.
		/// </summary>
		public GameObjectPosition GetHelpObject(Field field, List<Point> emptyCells, List<string> colors, int move)
		{
			if (emptyCells.Count == 0)
			{
				return null;
			}
			
			if (LevelScenarioWork.Instance.CurLevelScenario.Name == LevelScenarioWork.LH)
			{
				return null;
			}
			
			if (LevelScenarioWork.Instance.CurLevelScenario.Name == LevelScenarioWork.LS)
			{
				if (move > 15 || move < 8)
				{
					return null;
				}
			}

            // One entry per puzzle cell, so a column holding two puzzle pieces appears twice;
            // combos are counted in the same pass.
            List<int> xFixed = new List<int>();
            int countComboInField = 0;
            {
                int i = 0;
                int j = 0;
                for (i = 0; i < field.Width; ++i)
                {
                    for (j = 0; j < field.Height; ++j)
                    {
                        if (GOIdentity.IsPuzzle(field.GetCell(i, j).GetMainElement())) {
                            xFixed.Add(i);
                        }
                        else if (GOIdentity.IsCombo(field.GetCell(i, j).GetMainElement())){
                            countComboInField++;
                        }
                    }
                }
            }

            if (countComboInField > 3)
            {
                return null;
            }


			// An exact column match wins and stops the search; otherwise the last empty cell one
			// column away from a puzzle is kept. Example: puzzle in column 4, empty cells listed
			// at X 3 then X 5, so the X 5 cell is returned.
			Point resultPoint = null;
            bool findFirstPath = false;
			{
                int i = 0;
				int j = 0;
                for (i = 0; i < emptyCells.Count; ++i)
                {
                    for (j = 0; j < xFixed.Count; ++j)
                    {
                        if (emptyCells[i].X == xFixed[j])
                        {
                            resultPoint = emptyCells[i];
                            findFirstPath = true;
                            break;
                        }
                        else if (System.Math.Abs(emptyCells[i].X - xFixed[j]) == 1)
                        {
                            resultPoint = emptyCells[i];
                        }
                    }
                    if (findFirstPath)
                    {
                        break;
                    }
                }
			}
            if (resultPoint == null)
            {
                return null;
            }

            // The prefix depends on whether NovaRandom.Num(0, 100) is below 80; a color picked
            // from colors completes the builder id.
            string goId = NovaRandom.Instance.Num(0, 100) < 80 ? "v" : "h";
            goId += NovaRandom.Instance.GetNumFromList(colors);

            var go = GameEngineManager.Instance.GameObjectBuilder.GetGameObject(goId);
            return new GameObjectPosition(go, resultPoint);
		}

		/// <summary>
		/// Only levels StartLevel marked as puzzle get forced drops; no free spawn point or an
		/// exhausted threshold list yields null.
		/// </summary>
		public GameObjectPosition GetForcePuzzleDrop(Field field, List<Point> emptyCells, int move)
		{
			if (!_pds.isLevelPuzzle)
			{
				return null;	
			}

			move -= 1;

            Point point = GetPointForItem(emptyCells);
            if (point == null)
            {
                return null;
            }

			if (_pds.pointsMap.Count == 0)
			{
				return null;				
			}

			// The test uses move minus one, so move 11 meets a head threshold of 10; SetMap builds
			// pointsMap non-increasing, so only the head matters.
			if (move <= _pds.pointsMap[ 0])
			{
				return GenObj(point);
			}

			int countPuzzleDrop = GetCountPuzzleDrop(field);
			if (countPuzzleDrop <= _countInField)
			{
				return GenObj(point);
			}
			return null;
		}

		/// <summary>
		/// Removes the heads of objects and pointsMap together, keeping ids and thresholds paired;
		/// both lists must be non-empty.
		/// </summary>
		private GameObjectPosition GenObj(Point p)
		{
			GameObjectPosition gop = new GameObjectPosition(GameObjectBuilder.Instance.GetGameObject(_pds.objects[0]), p.ClonePoint);
			_pds.objects.RemoveAt(0);
			_pds.pointsMap.RemoveAt(0);
			return gop;
		}

		/// <summary>
		/// Non-puzzle targets only clear the flag and leave the rest of the settings as they were.
		/// </summary>
		public void StartLevel(Field field, LevelContract lc, LevelTargets lt)
        {
			if (!TargetType.IsPuzzle(lt.TypeTarget))
			{
				_pds.isLevelPuzzle = false;
				return;
			}
			
			_pds.isLevelPuzzle = true;
			List<string> ids = new List<string>();
			for (int i = 0; i < field.Width; i++) 
			{
				for (int j = 0; j < field.Height; j++) 
				{
					if (GOIdentity.IsPuzzle(field.GetCell(i, j).GetMainElement()))
					{
						ids.Add(field.GetCell(i, j).GetMainElement().BaseProperties.Id);
					}
				}
			}

			// The queue starts as all target ids and loses one matching entry per puzzle already
			// on the field. Example: targets A, B, C with B placed leave A and C.
			_pds.objects.Clear();
			_pds.objects = lt.GetTargetObjectsIds();

			for (int i = 0; i < ids.Count; i++) 
			{
				for (int j = 0; j < _pds.objects.Count; j++) 
				{
					if (ids[i].Equals(_pds.objects[j]))
					{
						_pds.objects.RemoveAt(j);
						break;
					}
				}
			}
            			
			// int.Parse throws on non-numeric lc.m; lc.c supplies the spawn columns.
			SetMap(int.Parse(lc.m), _pds.objects.Count);
			SetGener(field, lc.c);


			if (LevelScenarioWork.Instance.CurLevelScenario.Name == LevelScenarioWork.WH)
            {
				_countInField = 2;
            }
			else if (LevelScenarioWork.Instance.CurLevelScenario.Name == LevelScenarioWork.WS)
            {
				_countInField = 2;
            }
			else
            {
				_countInField = 0;
            }
        }

		/// <summary>
		/// One threshold per queued piece, stepping down from moves in equal integer steps. Each is
		/// clamped to a floor of 10 for WH, 7 for WS and 3 always, and a clamped value seeds the
		/// next step. Example: 20 moves and 4 pieces give 15, 10, 5, 3, or 15, 10, 10, 10 under WH.
		/// Zero pieces leave the map empty and avoid dividing by zero.
		/// </summary>
		private void SetMap(int moves, int countGen)
		{
			_pds.pointsMap.Clear();
			if (countGen == 0)
			{
				return;
			}
			
			int stepGenMap = moves / countGen;

			for (int i = 0; i < countGen; i++) 
			{
				moves -= stepGenMap;
				if ((LevelScenarioWork.Instance.CurLevelScenario.Name == LevelScenarioWork.WH) && (moves < 10))
                {
                    moves = 10;
                }
                else if ((LevelScenarioWork.Instance.CurLevelScenario.Name == LevelScenarioWork.WS) && (moves < 7))
                {
                    moves = 7;
                }
				
				if (moves < 3)
				{
					moves = 3;
				}
				_pds.pointsMap.Add(moves);
			}
		}

        /// <summary>
        /// Each character whose numeric value is 3 becomes a spawn point at (index, 0); non-digits
        /// give -1 and are skipped. Example: "0330" gives (1,0) and (2,0).
        /// </summary>
        private void SetGener(Field field, string str)
		{
			_pds.pointsStart.Clear();

			int i = 0;

			int num = 0;

			for (i = 0; i < str.Length; i++) 
			{
				num = (int)char.GetNumericValue(str[ i ]);

				if (num == 3)
				{
					_pds.pointsStart.Add(new Point(i, 0));
				}
			}
		}

		private int GetCountPuzzleDrop(Field field)
		{
			int result = 0;
			for (int i = 0; i < field.Width; i++) 
			{
				for (int j = 0; j < field.Height; j++) 
				{
					if (GOIdentity.IsPuzzle(field.GetCell(i, j).GetMainElement()))
					{
						result++;
					}
				}
			}
			
			return result;
		}
		
		/// <summary>
		/// The default is the first spawn point present in emptyCells, or null. Under WH and WS,
		/// column 4 is preferred, then the last free point in column 3 or 5, then the last in
		/// column 2 or 6.
		/// </summary>
		private Point GetPointForItem(List<Point> emptyCells)
		{
			Point result = null;
			for (int i = 0; i < _pds.pointsStart.Count; i++) 
			{
                if (Point.Contains(emptyCells, _pds.pointsStart[i]))
				{
					result = _pds.pointsStart[i];
					break;
				}
			}

            if (result == null)
            {
                return null;
            }


			if ((LevelScenarioWork.Instance.CurLevelScenario.Name == LevelScenarioWork.WH) ||
                (LevelScenarioWork.Instance.CurLevelScenario.Name == LevelScenarioWork.WS))
            {
                Point best = null;
                Point normal = null;
                Point worst = null;
				for (int i = 0; i < _pds.pointsStart.Count; i++) 
				{
	                if (Point.Contains(emptyCells, _pds.pointsStart[i]))
					{
						if (_pds.pointsStart[i].X == 4)
						{
							best = _pds.pointsStart[i];
							break;
						}
                        else if (_pds.pointsStart[i].X == 3 || _pds.pointsStart[i].X == 5)
						{
							normal = _pds.pointsStart[i];
						}
                        else if (_pds.pointsStart[i].X == 2 || _pds.pointsStart[i].X == 6)
                        {
                            worst = _pds.pointsStart[i];
						}
					}
				}

                if (best != null)
                {
                    result = best;
                }
                else if (normal != null)
                {
                    result = normal;
                }
                else if (worst != null)
                {
                    result = worst;
                }

            }

			return result;
		}

		public bool IsPuzzle
		{
			get 
			{
				return _pds.isLevelPuzzle;	
			}
		}
	}
}
