/*
 * Fills the points of a pour that the working pool does not cover yet. Balance returns at once
 * when the pool already holds as many entries as there are points. Otherwise Work builds the list
 * of uncovered points and runs a fixed series of generators: respawn objects, a combo line, a
 * puzzle help object, a root help object, a multi object and finally plain colored objects. Each
 * generator may place objects and remove the points it used, so later steps see only the points
 * earlier steps left. The addStatus argument switches some steps on or off.
 */
using System.Collections.Generic;
using com.nova.core.gameEngine.events.field;
using com.nova.core.gameEngine.field;
using com.nova.core.gameEngine.gameObjects;
using com.nova.core.gameEngine.gameObjects.properties;
using com.nova.core.gameEngine.pour.control.calculate.combo;
using com.nova.core.gameEngine.pour.control.calculate.puzzleDrop;
using com.nova.core.gameEngine.pour.control.calculate.root;
using com.nova.core.gameEngine.pour.control.pool;
using com.nova.core.gameEngine.pour.respawn;
using com.nova.core.gameEngine.pour.control.scenario;
using com.nova.core.utils;

namespace com.nova.core.gameEngine.pour.control.calculate
{
    class BalanceRandomItems
    {
        private SequenceManager _sequenceManager;
        private Field _field;
        private List<string> _colors;
        private List<Point> _points;
        private List<Point> _needPoins;
        private int _moves;
        private int _addStatus;
		
        public BalanceRandomItems()
        {
				
        }
        
        /// <summary>
        /// Calculate passes addStatus as -1 from force work, 0 from normal work, 1 from the last
        /// pour and the plan mode after a repeated generation; only -1 enables the puzzle and root
        /// steps.
        /// </summary>
        public void Balance(Field field, SequenceManager sequenceManager, List<Point> poins, int moves, int addStatus)
        {
            if (sequenceManager.PoolWork.PoolList.Count == poins.Count)
            {
                return;;
            }
            
            _field = field;
            _sequenceManager = sequenceManager;
            _colors = _sequenceManager.ColorInField;
            _points = poins;
            _moves = moves;
            
            _addStatus = addStatus;
            Work();
        }

        private void Work()
        {
            Dictionary<string, int> dictColors = SetColors();
            CountNeedColors();
            GenerateRespawn();
            GenerateTargetComboLine();
            GenerateComboLineForPuzzle();
            CheckRoot();
            CheckMulti();
            GenerateRandomColorItems();
        }

        private Dictionary<string, int> SetColors()
        {
            Dictionary<string, int> dictColors = new Dictionary<string, int>();

            for (int i = 0; i < _colors.Count; i++)
            {
                dictColors.Add(_colors[i], 0);
            }

            GameObject g;
            for (int i = 0; i < _sequenceManager.PoolWork.PoolList.Count; i++)
            {
                g = _sequenceManager.PoolWork.PoolList[i].GameObject;
                    string color = GOPProxy.GetColorByObject(g);
                    if (color != null)
                    {
                        dictColors[color]++;
                    }
            }

            return dictColors;
        }

        /// <summary>
        /// Keeps only the points that no pool entry already occupies.
        /// </summary>
        private void CountNeedColors()
        {
            _needPoins = new List<Point>();
            bool isOutPool;
            for (int i = 0; i < _points.Count; i++)
            {
                isOutPool = false;
                for (int j = 0; j < _sequenceManager.PoolWork.PoolList.Count; j++)
                {
                    if (Point.Equals(_points[i], _sequenceManager.PoolWork.PoolList[j].Point))
                    {
                        isOutPool = true;
                        break;
                    }
                }
                if (!isOutPool)
                {
                    _needPoins.Add(_points[i].ClonePoint);    
                }
            }
        }

        /// <summary>
        /// Each respawn object takes the first remaining point, which is then removed, so the
        /// objects fill the points in list order.
        /// </summary>
        private void GenerateRespawn()
        {
            List<GameObject> r = RespawnWork.Instance.GetObjects(_needPoins.Count, _moves, _addStatus);
            for (int i = 0; i < r.Count; i++)
            {
                _sequenceManager.AddObjectToPool(new GameObjectPosition(r[i], _needPoins[0].ClonePoint));
                _needPoins.RemoveAt(0);
            }
        }

        /// <summary>
        /// Skipped when the current scenario is named WS unless IsHHWWW is set. At most one
        /// combo-line object is placed, at the first remaining point.
        /// </summary>
        private void GenerateTargetComboLine()
        {
            if (LevelScenarioWork.Instance.CurLevelScenario.Name == LevelScenarioWork.WS
                && !LevelScenarioWork.Instance.IsHHWWW)
            {
                return;
            }
            
            GameObject g = LineComboPour.Instance.PourComboLine(
                _field, _needPoins.Count, _moves, _colors, _addStatus);
            if (g == null)
            {
                return;
            }

            _sequenceManager.AddObjectToPool(new GameObjectPosition(g, _needPoins[0].ClonePoint));
            _needPoins.RemoveAt(0);
            
        }

        /// <summary>
        /// Runs only on puzzle levels with addStatus -1. The help object carries its own point, so
        /// that point is looked up and removed rather than the first one.
        /// </summary>
        private void GenerateComboLineForPuzzle()
        {
            if (!PuzzleDropPour.Instance.IsPuzzle)
            {
                return;
            }
            
            if (_addStatus != -1)
            {
                return;
            }

            GameObjectPosition helpObject =
                PuzzleDropPour.Instance.GetHelpObject(_field, _needPoins, _colors, _moves);

            if (helpObject == null)
            {
                return;
            }

            for (int i = 0; i < _needPoins.Count; i++)
            {
                if (Point.Equals(helpObject.Point, _needPoins[i]))
                {
                    _needPoins.RemoveAt(i);
                    break;
                }
            }
            _sequenceManager.AddObjectToPool(helpObject);
        }

        /// <summary>
        /// Skipped when IsHHWWW is set and for any addStatus other than -1. Like the puzzle step,
        /// it removes whichever point the root help object chose.
        /// </summary>
        private void CheckRoot()
        {
            if (LevelScenarioWork.Instance.IsHHWWW)
            {
                return;
            }
            if (_addStatus != -1)
            {
                return;
            }
            GameObjectPosition g = RootElementPour.Instance.GetHelpObject(_field, _needPoins, _colors, _moves);

            if (g == null)
            {
                return;
            }

            for (int i = 0; i < _needPoins.Count; i++)
            {
                if (Point.Equals(g.Point, _needPoins[i]))
                {
                    _needPoins.RemoveAt(i);
                    break;
                }
            }
            _sequenceManager.AddObjectToPool(g);

        }

        /// <summary>
        /// Runs only when IsHHWWW is set and points are left. The move limit shrinks as combos are
        /// given: with CountCombo 0 moves must be below 20, then below 15, 10 and 5; at CountCombo
        /// 4 or more nothing is added. Example: 12 moves with CountCombo 1 adds an object, but 12
        /// moves with CountCombo 2 does not.
        /// </summary>
        private void CheckMulti()
        {
            if (!LevelScenarioWork.Instance.IsHHWWW)
            {
                return;
            }

            if (_needPoins.Count == 0)
            {
                return;
            }

            bool l = false;
            if (_moves < 20 && LevelScenarioWork.Instance.CountCombo == 0)
            {
                l = true;
            }
            else if (_moves < 15 && LevelScenarioWork.Instance.CountCombo == 1)
            {
                l = true;
            } 
            else if (_moves < 10 && LevelScenarioWork.Instance.CountCombo == 2)
            {
                l = true;
            }
            else if (_moves < 5 && LevelScenarioWork.Instance.CountCombo == 3)
            {
                l = true;
            }

            if (!l)
            {
                return;
            }
            
            bool isOut;
            // Places a single "m5" object at the first needed point not already in the pool,
            // counts it as a combo and stops.
            for (int i = 0; i < _needPoins.Count; i++)
            {
                isOut = false;
                for (int j = 0; j < _sequenceManager.PoolWork.PoolList.Count; j++)
                {
                    if (Point.Equals(_needPoins[i], _sequenceManager.PoolWork.PoolList[j].Point))
                    {
                        isOut = true;
                        break;
                    }
                }

                if (isOut)
                {
                    continue;
                }
                GameObject g = GameEngineManager.Instance.GameObjectBuilder.GetGameObject("m5");
                _sequenceManager.AddObjectToPool(new GameObjectPosition(g, _needPoins[i]));
                LevelScenarioWork.Instance.CountCombo++;
                
                return;
            }
            
        }

        /// <summary>
        /// Every needed point still free gets a "b" object whose color comes from GetMinItems over
        /// the sequence manager's GenerateColors counts.
        /// </summary>
        private void GenerateRandomColorItems()
        {
            bool isOutPool;
            for (int i = 0; i < _needPoins.Count; i++)
            {
                isOutPool = false;
                for (int j = 0; j < _sequenceManager.PoolWork.PoolList.Count; j++)
                {
                    if (Point.Equals(_needPoins[i], _sequenceManager.PoolWork.PoolList[j].Point))
                    {
                        isOutPool = true;
                        break;
                    }
                }
                if (isOutPool)
                {
                    continue;    
                }
                
                string color =
                    GetMinItems(_sequenceManager.GenerateColors);
                GameObject g =  GameEngineManager.Instance.GameObjectBuilder.GetGameObject("b" + color);
                _sequenceManager.AddObjectToPool(new GameObjectPosition(g, _needPoins[i]));
            }
        }

        /// <summary>
        /// Finds the lowest count, gathers every key with that count and picks one of them through
        /// NovaRandom, so ties are broken at random. Example: {x:2, y:1, z:1} has minimum 1 and
        /// returns y or z.
        /// </summary>
        public static string GetMinItems(Dictionary<string, int> dict)
        {
            int min = int.MaxValue;
            string result = null;

            foreach (var pair in dict)
            {
                if (pair.Value < min)
                {
                    min = pair.Value;
                    result = pair.Key;
                }
            }

            List<string> outS = new List<string>();
            
            foreach (var pair in dict)
            {
                if (pair.Value == min)
                {
                    outS.Add(pair.Key);
                }
            }

            if (outS.Count == 0)
            {
                result = outS[0];
            }
            else
            {
                result = NovaRandom.Instance.GetNumFromList(outS) + "";
            }
            
            
            return result;
        }
    }
}
