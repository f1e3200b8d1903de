/*
 * Proposes a random "v" or "h" object for an empty cell, only on root-target levels in the WS
 * scenario. GetHelpObject gates on Check and scans the field once, counting combos and finding
 * marked cells. It gives up when more than five combos are present. It picks the first marked cell
 * that is empty, else an empty cell in a marked column.
 */
using System;
using System.Collections.Generic;

using com.nova.core.gameEngine.events.field;
using com.nova.core.gameEngine.field;
using com.nova.core.gameEngine;
using com.nova.core.gameEngine.gameObjects;
using com.nova.core.utils;
using com.nova.core.gameEngine.field.targets;
using com.nova.core.gameEngine.match.combinations;

using com.nova.core.gameEngine.pour.control.scenario;

namespace com.nova.core.gameEngine.pour.control.calculate.root
{
	class RootElementPour
	{
		private static RootElementPour _instance;
		
		private RootElementPour()
		{
		}
		
		public static RootElementPour Instance
		{
			get 
			{
				if (_instance == null) 
				{
					_instance = new RootElementPour();
				}
				return _instance;
			}
		}

        public GameObjectPosition GetHelpObject(Field field, List<Point> emptyCells, List<string> colors, int move)
		{
			if (!Check(emptyCells, move))
			{
				return null;
			}

			List<int> xFixed = new List<int>();
			int countComboInField = 0;
			Point pointPrev = null;
			Point pointCur = null;
			GameObject goPrev = null;
			GameObject goCurr = null;
			{
				for (int i = 0; i < field.Width; ++i)
				{
					for (int j = 0; j < field.Height; ++j)
					{

						if (GOIdentity.IsCombo(field.GetCell(i, j).GetMainElement()))
						{
							countComboInField++;
						}

						// A cell is marked only when it has objects on layers 4 and 2 and the
						// layer-4 id is "ss" or "sp". Its column is recorded whether or not it is
						// empty, and pointPrev keeps the first marked cell that is also empty.
						goCurr = field.GetCell(i, j).GetObjectByLayer(4);
						if (goCurr == null)
                        {
							continue;
                        }

						goPrev = field.GetCell(i, j).GetObjectByLayer(2);
						if (goPrev == null)
						{
							continue;
						}
						
						if (goCurr.BaseProperties.Id.Equals("ss") || goCurr.BaseProperties.Id.Equals("sp"))
						{
							xFixed.Add(i);
							pointCur = new Point(i, j);
							if (pointPrev == null && Point.Contains(emptyCells, pointCur)) 
							{
								pointPrev = pointCur;
							}
						}
					}
				}
			}

			if (countComboInField > 5)
			{
				return null;
			}
            
			// goCurr is reused for the new object; the prefix depends on whether NovaRandom.Num(0,
			// 100) is below 50.
			string goId = NovaRandom.Instance.Num(0, 100) < 50 ? "v" : "h";
			goId += NovaRandom.Instance.GetNumFromList(colors);

			goCurr = GameEngineManager.Instance.GameObjectBuilder.GetGameObject(goId);


			// The break only ends the column scan, so the last empty cell in a marked column wins;
			// with none, the first empty cell is used.
			if (pointPrev == null)
			{
				pointPrev = emptyCells[0].ClonePoint;
				for (int i = 0; i < emptyCells.Count; ++i)
                {
					for (int j = 0; j < xFixed.Count; ++j)
					{
						if (emptyCells[i].X == xFixed[j])
						{
							pointPrev = emptyCells[i].ClonePoint;
							break;
						}
					}
				}
			}

			return new GameObjectPosition(goCurr, pointPrev);
		}

		private bool Check(List<Point> emptyCells, int moves) 
		{
			if (!TargetType.IsRoot(Game.Instance.Match3.FieldLevel.Targets.TypeTarget))
			{
				return false;
			}
			
			if (emptyCells.Count == 0)
			{
				return false;
			}
			
			if (LevelScenarioWork.Instance.CurLevelScenario.Name != LevelScenarioWork.WS)
			{
				return false;
			}
			
			return true;
		}
	}
}
