/*
 * Fills a set of target cells with game objects for a refill and can then rearrange them on a copy
 * of the field. Work first stores the field, the target cells and the move count. It then picks
 * one color per cell (GenColor) and fills the pool, using RespawnWork objects first and built
 * colored objects after them (SetItems). When enabled, ProcessSettings places the pool on
 * FieldExp, swaps target cells to break ready combinations and to create a pre-combination, and
 * copies the final objects back into Pool. All steps share the instance fields, so they must run
 * in Work's order, and Instance gives one shared object.
 */
using com.nova.core.gameEngine.@field;
using com.nova.core.gameEngine.commonEngine.combinations;
using com.nova.core.utils;
using System.Collections.Generic;
using com.nova.core.gameEngine.events.field;
using com.nova.core.gameEngine.gameObjects;
using com.nova.core.gameEngine.match.flows;
using com.nova.core.gameEngine.search;
using com.nova.core.gameEngine.gameObjects.properties;
using com.nova.core.debug;

namespace com.nova.core.gameEngine.pour.control.hitch
{
    public class HitchManager
    {
        /// <summary>
        /// Created on first read of Instance; the constructor is also public, so other instances
        /// can exist.
        /// </summary>
        static private HitchManager _instance;

        /// <summary>
        /// _field is only read; every trial swap acts on _fieldExp, which is set from
        /// _field.FieldClone.
        /// </summary>
        private com.nova.core.gameEngine.field.Field _field;         
        private com.nova.core.gameEngine.field.Field _fieldExp;
        /// <summary>
        /// Target cells to fill, either given by the caller or, when null, every cell whose main
        /// element id is "e".
        /// </summary>
        private List<Point>                 _needCells;
        private Dictionary<string, int>     _genColors;
        private List<string>                _generateColors;
        private List<DetectedPattern>       _curPrePattern;
        private List<GameObjectPosition>    _gops;
        private int                         _moves;
        private bool                        _hard;
        private bool                        _noCombinations;

        public HitchManager()
        {
        }

        static public HitchManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new HitchManager();
                }
                return _instance;
            }
        }

        /// <summary>
        /// The first flag is stored in _noCombinations, which decides in Work whether
        /// ProcessSettings runs. The second flag only counts when the first is true.
        /// </summary>
        public void SetParams(bool combs, bool preCombs)
        {
            _noCombinations = combs;
            _hard = preCombs;
            if (!combs)
            {
                _hard = false;
            }
        }

        public void Work(Field field, Dictionary<string, int> genColors, int moves, List<Point> needCells = null)
        {            
            // _hard is cleared on every call, whatever SetParams set.
            _hard = false;

            _field = field;
            _needCells = needCells;
            _moves = moves;
            // GenColor must follow the assignments above, because it reads _needCells and, through
            // CountNeedItems, _field.
            GenColor(genColors);
            SetItems();
            // When the first SetParams flag is false, Work returns here, so Pool stays as SetItems
            // built it and FieldExp is left from the last run.
            if (!_noCombinations)
                return;
            ProcessSettings();
        }

        public void GenColor(Dictionary<string, int> genColors)
        {
            // Builds one color per target cell, in the same order as _needCells.
            _generateColors = new List<string>();
            if (_needCells == null)
            {
                CountNeedItems();
            }
            // Counts are copied into a local dictionary, so the caller's genColors stays as it
            // was.
            Dictionary<string, int> gc = new Dictionary<string, int>();
            foreach(var i in genColors)
            {
                gc.Add(i.Key, i.Value);
            }
            string c;
            for (int i = 0; i < _needCells.Count; i++)
            {
                // After each pick, that color's count in gc goes up by one, so the next
                // GetMinItems call sees the colors already chosen.
                c = calculate.BalanceRandomItems.GetMinItems(gc);
                _generateColors.Add(c);
                gc[c]++;
            }
        }

        /// <summary>
        /// Scans columns, then rows, so cells come out ordered by x, then y. For example, on a 2x2
        /// field with "e" at (1,0) and (0,1), the list is (0,1), (1,0).
        /// </summary>
        private void CountNeedItems()
        {
            _needCells = new List<Point>();
            string id;
            for (int x = 0; x < _field.Width; x++)
            {
                for (int y = 0; y < _field.Height; y++)
                {
                    id = _field.GetCell(x, y).GetMainElement().BaseProperties.Id;                                        
                    if (id == "e")
                    {
                        _needCells.Add(new Point(x, y));
                    }
                }
            }
        }

        private void SetItems()
        {
            _gops = new List<GameObjectPosition>();
            GameObject go;
            Point p;
            string sColor;
            // RespawnWork objects take the first target cells and built objects fill the rest.
            // This assumes it returns no more objects than there are cells.
            List<GameObject> objs = pour.respawn.RespawnWork.Instance.GetObjects(_needCells.Count, _moves, 1);
            for (int i = 0; i < objs.Count; i++)
            {
                _gops.Add(new GameObjectPosition(objs[i], _needCells[i].ClonePoint));
            }
            // Example: with 5 target cells and 2 respawn objects, cells 0 and 1 get those objects,
            // and cells 2 to 4 get "b" plus _generateColors[2..4]; colors 0 and 1 go unused.
            for (int i = objs.Count; i < _needCells.Count; i++)
            {
                p = _needCells[i];
                sColor = "b" + _generateColors[i];
                go = GameEngineManager.Instance.GameObjectBuilder.GetGameObject(sColor);
                _gops.Add(new GameObjectPosition(go, p.ClonePoint));
            }
        }

        private void ProcessSettings()
        {
            FieldExp = _field.FieldClone;
            for (var i = 0; i < _gops.Count; i++)
            {
                // Pool objects are placed first so that the searches below see the field as it
                // will look after the refill.
                FieldExp.GetCell(_gops[i].Point).ChangeMainElement(_gops[i].GameObject);
            }            
            // Runs up to 10 rounds. Each round clears ready combinations and stops once a
            // pre-combination exists; otherwise it swaps target cells at random and tries again.
            for (int i = 0; i < 10; i++)
            {                
                SetNotCombinations();
                if (IsPreCombs())
                {
                    break;
                }
                ProcessNoPreCombs();
            }
            // Runs even when no round found a pre-combination, so Pool holds the last arrangement
            // tried.
            UpdatePool();            
        }

        private void SetNotCombinations()
        {
            // At most 10 passes. Each pass searches FieldExp for ready combinations and, for every
            // one that includes a target cell, swaps that cell with the first target cell outside
            // the pattern.
            for (var i = 0; i < 10; i++)
            {
                FlowGetCombinations fgc = new FlowGetCombinations();
                fgc.Init(FieldExp, true);
                fgc.Start();

                if (fgc.Combinations.Count == 0)
                {                    
                    return;
                }

                Point p1;
                Point p2;
                int count = 0;
                for (int j = 0; j < fgc.Combinations.Count; j++)
                {
                    p1 = GetPointFromPattern(fgc.Combinations[j]);
                    // Combinations made only of fixed cells can't be changed by swapping target
                    // cells, so they are counted and skipped.
                    if (p1 == null)
                    {
                        count++;
                        continue;
                    }

                    // p2 is null when every target cell lies in the pattern; Swap then does
                    // nothing.
                    p2 = GetPointWithoutPattern(fgc.Combinations[j]);
                    Swap(p1, p2);
                }
                // Stops when no combination touches a target cell, since further passes would find
                // the same ones.
                if (count == fgc.Combinations.Count)
                {                    
                    return;
                }
            }
        }

        private bool IsPreCombs()
        {
            FlowSearchPreCombinations fspc = new FlowSearchPreCombinations();
            fspc.Init(FieldExp, true);
            fspc.Start();

            return fspc.DetectedPattern.Count > 0;
        }

        private void ProcessNoPreCombs()
        {
            // A swap needs two distinct target cells.
            if (_needCells.Count < 2)
            {
                return;
            }
            for (int i = 0; i < 10; i++)
            {
                int index = NovaRandom.Instance.Num(0, _needCells.Count - 1);
                Point p1 = _needCells[index];
                index = NovaRandom.Instance.Num(0, _needCells.Count - 1);
                Point p2 = _needCells[index];
                // Equal picks are retried without using up one of the 10 attempts.
                if (Point.Equals(p1, p2))
                {
                    i--;
                    continue;
                }
                Swap(p1, p2);

                // Each swap is kept even if it doesn't help; the loop ends at the first
                // arrangement where IsPreCombs finds a pattern.
                if (IsPreCombs())
                {
                    break;
                }
            }
        }

        private Point GetPointFromPattern(DetectedPattern dp)
        {
            // Returns the first point of the pattern, in SequenceInField order, that is also a
            // target cell, or null if none is.
            for (int i = 0; i < dp.SequenceInField.Count; i++)
            {
                for (int j = 0; j < _needCells.Count; j++)
                {
                    if (Point.Equals(dp.SequenceInField[i], _needCells[j]))
                    {
                        return dp.SequenceInField[i];
                    }
                }
            }
            return null;
        }

        private Point GetPointWithoutPattern(DetectedPattern dp)
        {
            bool isExists;
            // Returns the first target cell, in _needCells order, that is not in the pattern, or
            // null when all of them are.
            for (int i = 0; i < _needCells.Count; i++)
            {
                isExists = false;
                for (int j = 0; j < dp.SequenceInField.Count; j++)
                {
                    if (Point.Equals(_needCells[i], dp.SequenceInField[j]))
                    {
                        isExists = true;
                        break;
                    }
                }
                if (!isExists)
                {
                    return _needCells[i];
                }
            }

            return null;
        }

        /// <summary>
        /// Exchanges the main elements of two FieldExp cells; null or equal points leave the field
        /// unchanged.
        /// </summary>
        private void Swap(Point p1, Point p2)
        {
            if (p1 == null || p2 == null)
            {
                return;
            }

            if (Point.Equals(p1, p2))
            {
                return;
            }
            Cell c1 = FieldExp.GetCell(p1);
            Cell c2 = FieldExp.GetCell(p2);
            GameObject go1 = c1.GetMainElement();
            GameObject go2 = c2.GetMainElement();

            c1.ChangeMainElement(go2);
            c2.ChangeMainElement(go1);
        }

        private void UpdatePool()
        {            
            GameObject go;
            for (int i = 0; i < _gops.Count; i++)
            {                
                // Positions stay fixed; only the object at each position is replaced with what the
                // swaps left there.
                go = FieldExp.GetCell(_gops[i].Point).GetMainElement();
                _gops[i].UpdateGameObject(go);
            }
        }

        public List<GameObjectPosition> Pool
        {
            // Returns the live list, so callers share any later changes to it.
            get { return _gops; }
        }
        public com.nova.core.gameEngine.field.Field FieldExp
        {
            get { return _fieldExp; }
            set { _fieldExp = value; }
        }
    }
}
