/*
 * Runs one refill pass over a field. DoPour stores the field and calls Start, which runs Pour and
 * then logs the work manager's printout. Pour collects the gate points and lets PourSearch find a
 * path from each fillable cell up to a gate. It then hands those start points and the level data
 * to WorkNovaManager to fill its pool. Finally it takes one object per path from that pool, writes
 * it into the cell and records a ResultPour. The search and work manager persist across calls,
 * while the field and result list are replaced on each pass.
 */
using System.Collections.Generic;
using com.nova.core.debug;
using com.nova.core.gameEngine.events.field;
using com.nova.core.gameEngine.events.field.pour;
using com.nova.core.gameEngine.pour.control;
using com.nova.core.gameEngine.gameObjects.properties;
using com.nova.core.gameEngine.gameObjects;
using com.nova.core.gameEngine.match.types;
using com.nova.core.gameEngine.pour.control.data;
using com.nova.core.gameEngine.pour.control.scenario;
using com.nova.core.gameEngine.pour.control.calculate.marker;
using com.nova.core.gameEngine.field;
using com.nova.core.utils;

namespace com.nova.core.gameEngine.pour
{
    public class PourManager : IPrint
    {
        private Field _field;

        private List<ResultPour> _pourResults;

        private WorkNovaManager _workNovaManager;
        private PourSearch _ps;
        private PourManager()
        {
            _workNovaManager = new WorkNovaManager();
            _ps = new PourSearch();
        }

        /// <summary>
        /// Created lazily on first access and reused afterwards, so the work manager and any
        /// sequences added to it carry over between pours.
        /// </summary>
        private static PourManager _instance = null;

        public static PourManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new PourManager();
                }

                return _instance;
            }
        }

        /// <summary>
        /// Returns false whatever happens; callers read the outcome through PourResult instead.
        /// </summary>
        public bool DoPour(Field field)
        {
            _field = field;
               
            Start();
            return false;
        }
        
        private bool Start()
        {
            Pour();
            Log.PrintMsg(_workNovaManager.Print());

            return true;
        }

        private void Pour()
        {
            // The search has to run before GameData is built, because needItems and needPoints
            // come from the ways it found.
            _ps.Init(_field, GetGates);
            _ps.Start();
            _pourResults = new List<ResultPour>();
            GameData gameData = new GameData();
            gameData.movesCurr = Game.Instance.Match3.FieldLevel.Moves;
            gameData.movesStart = Game.Instance.Match3.FieldLevel.MovesStart;
            gameData._fieldLevel = Game.Instance.Match3.FieldLevel;
            gameData.finishType = 0;
            gameData.needItems = _ps.PourWay.Count;
            gameData.isPayOn = Game.Instance.Match3.FieldLevel.isPayOn;
            gameData.isFreePlayOn = Game.Instance.Match3.FieldLevel.isFreePlayOn;
            gameData.needPoints = new List<Point>();
            // needPoints lists each way's start cell in the same order as PourWay, and the
            // placement loop below walks the ways in that same order.
            for (int i = 0; i < _ps.PourWay.Count; i++)
            {
                gameData.needPoints.Add(_ps.PourWay[i].From.ClonePoint);
            }
            
            // Work fills the pool for these points and GetNextObject below only reads from it, so
            // this call must come first and must supply an object for each start point.
            _workNovaManager.Work(gameData, Game.Instance.Match3.FieldLevel.ColorInField);
            
            Cell c = null;
            ResultPour rp;
            GameObject go;
            for (int i = 0; i < _ps.PourWay.Count; i++)
            {
                rp = new ResultPour();
                GameObjectPosition gop = _workNovaManager.GetNextObject(_ps.PourWay[i].From);
                go = gop.GameObject;
                // An object that carries a marker increases the marker count as it is placed.
                if (GOPProxy.IsObjWithMarker(gop.GameObject))
                {
                    MarkerPour.Instance.AddMarker();
                }
                c = _field.GetCell(_ps.PourWay[i].From);
                c.ChangeMainElement(go);
                rp.AddFieldAfter(null);
                // The result keeps a clone of the placed object together with its start point and
                // the full way.
                rp.AddGameObject(new GameObjectPosition((GameObject)go.Clone(), _ps.PourWay[i].From));
                rp.AddPourWay(_ps.PourWay[i]);
                _pourResults.Add(rp);
            }
        }

        public void AddSequence(string strSequence)
        {
            _workNovaManager.AddSequence(strSequence);
        }

        public string Print()
        {
            return _workNovaManager.Print();
        }

        /// <summary>
        /// Top-edge gates sit one row above the field at y = -1, one per column; for a width of 3
        /// they are (0,-1), (1,-1) and (2,-1). Every cell whose main element Id is "S" is added as
        /// a gate as well.
        /// </summary>
        private List<Point> GetGates
        {
            get
            {
                List<Point> r = new List<Point>();
    
                for (int w = 0; w < _field.Width; w++)
                {
                    r.Add(new Point(w, -1));
                }
                for (int x = 0; x < _field.Width; x++)
                {
                    for (int y = 0; y < _field.Height; y++)
                    {
                        if (_field.GetCell(x, y).GetMainElement().BaseProperties.Id == "S")
                        {
                            r.Add(new Point(x, y));
                        }
                    }
                }
                
                return r;
            }
        }

        /// <summary>
        /// Null until the first DoPour, and replaced by a new list on every pour.
        /// </summary>
        public List<ResultPour> PourResult
        {
            get { return _pourResults; }
        }
    }
}
