/*
 * Decides what the next pour should generate and fills the shared SequenceManager's working pool
 * with it. Process picks a plan mode from CalculateParams or from the payment state. It then
 * applies overrides for the last moves, free play and IsHHWWW, and runs normal, hitch or force
 * work. Each of these adds objects to the pool, and normal and force work finish by letting
 * BalanceRandomItems fill what is left. LastGenerate remembers the previous run's move step,
 * payment state and pool, so a second run on the same move does not force-generate again and an
 * identical pool is rebuilt. Init must be called before Process, and UpdateData before each run.
 */
using System.Collections.Generic;
using com.nova.core.debug;
using com.nova.core.gameEngine.events.field;
using com.nova.core.gameEngine.field;
using com.nova.core.gameEngine.gameObjects;
using com.nova.core.gameEngine.gameObjects.properties;
using com.nova.core.gameEngine.pour.control.data;
using com.nova.core.gameEngine.pour.control.fun;
using com.nova.core.gameEngine.pour.control.calculate;
using com.nova.core.gameEngine.pour.control.calculate.force;
using com.nova.core.gameEngine.pour.control.calculate.root;
using com.nova.core.gameEngine.pour.control.calculate.data;
using com.nova.core.gameEngine.pour.control.hitch;
using com.nova.core.gameEngine.pour.control.calculate.marker;
using com.nova.core.gameEngine.pour.control.calculate.puzzleDrop;
using com.nova.core.gameEngine.pour.control.pool;
using com.nova.core.gameEngine.pour.control.scenario;
using com.nova.core.utils;

namespace com.nova.core.gameEngine.pour.control.calculate
{
    class Calculate : IPrint
    {

        private GameData _gameData;
        private CalculateParams _cm;
        private SequenceManager _sequenceManager;

        private LastGenerate _lastGenerate;

        private BalanceRandomItems _balanceRandomItems;

        private string _debugStr;
        public Calculate()
        {
            _balanceRandomItems = new BalanceRandomItems();
            _cm = new CalculateParams();
            
        }

        public void Init(SequenceManager sequenceManager)
        {
            _sequenceManager = sequenceManager;
            _lastGenerate = new LastGenerate();
        }
        
        public void UpdateData(GameData gameData)
        {
            _gameData = gameData;
        }

        public void Process()
        {
            _debugStr = "\n\n*************  Pour  **************************";
            _debugStr+= "\n";

            
            
            // With payment on, the mode is always force, but CheckPlan still runs so that _cm
            // holds fresh values such as percentTarget and IsHelp for the later steps.
            int planMode;
            if (_gameData.isPayOn)
            {
                planMode = Rating.COMMON_STATUS_FORCE;
                CheckPlan();
            }
            else
            {
                planMode = CheckPlan();
            }
            
            
            // Force generation is turned off on a run where the recorded MoveStep is 0. It is also
            // turned off when the move count has not changed since the last run, unless payment
            // was switched on in between.
            bool mustGenerate = true;
            if (_lastGenerate.MoveStep == 0)
            {
                mustGenerate = false;
            }

            if (_lastGenerate.MoveStep == _gameData.movesCurr && !IsNowPay())
            {
                mustGenerate = false;
            }
            

            // A forced puzzle drop, if there is one, enters the pool before any mode work.
            CheckPuzzleDrop();
            bool lastPour = false;


            // With one move left and generation allowed, CheckLastPour fills the pool itself
            // before the mode branches below.
            if (_gameData.movesCurr == 1 && mustGenerate)
            {
                CheckLastPour();
                planMode = 10;
            }
            

            // With two moves left, below 95 percent of the target the mode becomes normal and
            // below 85 it becomes force. Example: 90 gives normal, while 80 passes both checks and
            // ends as force.
            if (_gameData.movesCurr == 2 && _cm.percentTarget < 95)
            {
                planMode = Rating.COMMON_STATUS_NORMAL;
            }

            if (_gameData.movesCurr == 2 && _cm.percentTarget < 85)
            {
                planMode = Rating.COMMON_STATUS_FORCE;
            }

            // Free play and then IsHHWWW override everything above; IsHHWWW is checked last, so it
            // wins.
            if (_gameData.isFreePlayOn == 1)
            {
                planMode = Rating.COMMON_STATUS_NORMAL;
            }

            if (LevelScenarioWork.Instance.IsHHWWW)
            {
                planMode = Rating.COMMON_STATUS_FORCE;
            }
            
            if (planMode == Rating.COMMON_STATUS_NORMAL)
            {
                _debugStr += WorkNormal();
            }
            
            if (planMode == Rating.COMMON_STATUS_HITCH)
            {
                _debugStr += WorkHitch();
            }
            
            // Force mode without mustGenerate falls back to normal work.
            if (planMode == Rating.COMMON_STATUS_FORCE)
            {
                if (mustGenerate)
                {
                    _debugStr += WorkForce(lastPour);
                }
                else
                {
                    _debugStr += WorkNormal();
                }
            }
           
            

            // When the new pool matches the previous generation, it is cleared and rebuilt by
            // BalanceRandomItems with planMode as addStatus.
            _lastGenerate.MoveStep = _gameData.movesCurr;
            _lastGenerate.wasPlayOn = _gameData.isPayOn;
            bool id = _lastGenerate.IsIdenticalLastGenerate(_sequenceManager.PoolWork.PoolList);
            if (id)
            {
                _sequenceManager.PoolWork.Clear();
                _balanceRandomItems.Balance(_gameData._fieldLevel.Field, _sequenceManager, 
                    _gameData.needPoints, _gameData.movesCurr, planMode);
            }
            // Markers are set on the final pool, and only after that is the pool recorded as the
            // latest generation.
            CheckMarker();
            _lastGenerate.AddGen(_sequenceManager.PoolWork.PoolList);
        }

        /// <summary>
        /// True only on the first run after payment switched from off to on.
        /// </summary>
        private bool IsNowPay()
        {
            return !_lastGenerate.wasPlayOn && _gameData.isPayOn;
        }

        private int CheckPlan()
        {
            _cm.Work(_gameData);
            
            return _cm.Mode;
        }

        private void CheckPuzzleDrop()
        {
            GameObjectPosition o =
                PuzzleDropPour.Instance.GetForcePuzzleDrop(_gameData._fieldLevel.Field, _gameData.needPoints,
                    _gameData.movesCurr);

            if (o == null)
            {
                return;
            }
            
            _sequenceManager.AddObjectToPool(o);
        }
        
        /// <summary>
        /// Help is on when CalculateParams asks for it or when payment is on.
        /// </summary>
        private void CheckMarker()
        {
            bool help = _cm.IsHelp;
            if (!help)
            {
                help = _gameData.isPayOn;
            }
            MarkerPour.Instance.SetMarkers(_gameData._fieldLevel.Field, _sequenceManager.PoolWork.PoolList,
                _gameData.CurrMoves, help);
        }

        /// <summary>
        /// Searches the live level field for a potential pre-combination in the current colors.
        /// Without one, every needed point gets a random color. With one, each pattern cell that is
        /// also a needed point gets a "b" object of the pattern color, and Balance with addStatus 0
        /// fills the rest.
        /// </summary>
        private string WorkNormal()
        {
            FlowSearchPotentialPreCombination flow = 
                new FlowSearchPotentialPreCombination(Game.Instance.Match3.FieldLevel.Field);
            flow.Work(_sequenceManager.ColorInField);
            DetectedPotentialPrePattern d = flow.DetectedPotential;
            string debugStr = "Work: normal\n";
            if (d == null)
            {
                HardRandom();
                debugStr += "Type: HardRandom";                
                return debugStr;
            }

            for (int i = 0; i < d.Pattern.SequenceInField.Count; i++)
            {
                if (!Point.Contains(_gameData.needPoints, d.Pattern.SequenceInField[i]))
                {
                    continue;
                }
                
                GameObjectPosition t =
                    new GameObjectPosition(
                        GameEngineManager.Instance.GameObjectBuilder.GetGameObject("b" + d.Color),
                        d.Pattern.SequenceInField[i]
                    );
                _sequenceManager.AddObjectToPool(t);
            }
            
            debugStr += "Type: preCombs\n";
            debugStr += "pattern: " + d.Pattern.Name;

            _balanceRandomItems.Balance(_gameData._fieldLevel.Field, _sequenceManager, 
                _gameData.needPoints, _gameData.movesCurr, 0);
            
            return debugStr;
        }

        /// <summary>
        /// Copies HitchManager's pool into the sequence pool; no balancing step follows, so points
        /// the hitch pool leaves out stay unfilled here.
        /// </summary>
        private string WorkHitch()
        {
            HitchManager.Instance.SetParams(true, true);
            HitchManager.Instance.Work(_gameData._fieldLevel.Field, _sequenceManager.GenerateColors, _gameData.movesCurr);

            for (int i = 0; i < HitchManager.Instance.Pool.Count; i++)
            {
                _sequenceManager.AddObjectToPool(HitchManager.Instance.Pool[i]);
            }

            string debugStr = "Type: hitch";
            
            return debugStr;
        }

        /// <summary>
        /// Adds the objects ForceWork produced, then balances with addStatus -1, which enables the
        /// puzzle and root help steps in BalanceRandomItems.
        /// </summary>
        private string WorkForce(bool mustCombo = false)
        {
            string debugStr = "Type: Force\n";
            ForceWork fp = new ForceWork(mustCombo);
            fp.Work(_gameData);
            if (fp.lgop != null && fp.lgop.Count > 0)
            {
                for (int i = 0; i < fp.lgop.Count; i++)
                {
                    _sequenceManager.AddObjectToPool(fp.lgop[i]);
                }
            }

            debugStr += fp.name;
            debugStr += "\n";

            _balanceRandomItems.Balance(_gameData._fieldLevel.Field, _sequenceManager, 
                _gameData.needPoints, _gameData.movesCurr, -1);

            return debugStr;
        }


        /// <summary>
        /// Each needed point gets an object named "b" plus a color drawn at random from
        /// ColorInField, so the same color can repeat.
        /// </summary>
        private void HardRandom()
        {
            for (int i = 0; i < _gameData.needPoints.Count; i++)
            {
                int c = NovaRandom.Instance.GetNumFromList(_sequenceManager.ColorInField);
                string color = "b" + c;
                GameObject go = GameEngineManager.Instance.GameObjectBuilder.GetGameObject(color);
                    
                GameObjectPosition gameObjectPosition =
                    new GameObjectPosition(go, _gameData.needPoints[i].ClonePoint);
                    
                _sequenceManager.AddObjectToPool(gameObjectPosition);
            }
        }
        
        /// <summary>
        /// Above level 30 the pour is plain force work with a combo requested, and no event is
        /// tracked. Otherwise the outcome depends on percentTarget. The pool is then balanced with
        /// addStatus 1, and a lastPour event records the ball, type, level, scenario and play
        /// count.
        /// </summary>
        private void CheckLastPour()
        {
           
            if (_gameData._fieldLevel.LevelNum > 30)
            {
                WorkForce(true);
                return;
            }


            
            ForceWork fp = new ForceWork(true);
            fp.Work(_gameData);
            GameObjectPosition gameObjectPosition = null;
            GameObject ga;
            
            string sBall = null;
            string sType = null;
            string sLevel = null;
            string sScenario = null;
            string sPlayCount = null;
            
            if (_cm.percentTarget < 80)
            {
                // Below 80 percent, unless ForceWork produced "line5", one "m5" object is tried at
                // each needed point in turn, moving the same position object, until the pool
                // accepts it.
                if (fp == null || fp.name != "line5")
                {
                    ga = GameEngineManager.Instance.GameObjectBuilder.GetGameObject("m5");
                    gameObjectPosition = new GameObjectPosition(ga, null);
                    for (int i = 0; i < _gameData.needPoints.Count; i++)
                    {
                        gameObjectPosition.UpdatePoint(_gameData.needPoints[i]);
                        if (_sequenceManager.AddObjectToPool(gameObjectPosition))
                        {
                            sBall = "m5";
                            sType = "hard";
                            break;
                        }
                    }
                }
                else if (fp != null && fp.name == "line5")
                {
                    
                    for (int i = 0; i < fp.lgop.Count; i++)
                    {
                        _sequenceManager.AddObjectToPool(fp.lgop[i]);
                        sBall = "m5";
                        sType = "gen";
                    }
                }
                
            } 
            else if (_cm.percentTarget < 90)
            {
                // From 80 up to 90 percent, fewer than five force objects lead to a random-color
                // "mt" object placed the same way, and exactly five are taken as they are. More
                // than five add nothing here and leave ball and type null in the event.
                if (fp.lgop == null || fp.lgop.Count < 5)
                {
                    int c = NovaRandom.Instance.GetNumFromList(_sequenceManager.ColorInField);
                    string gN = "mt" + c;
                    ga = GameEngineManager.Instance.GameObjectBuilder.GetGameObject(gN);
                    gameObjectPosition = new GameObjectPosition(ga, null);
                    for (int i = 0; i < _gameData.needPoints.Count; i++)
                    {
                        gameObjectPosition.UpdatePoint(_gameData.needPoints[i]);
                        if (_sequenceManager.AddObjectToPool(gameObjectPosition))
                        {
                            sBall = "mt";
                            sType = "hard";  
                            break;
                        }
                    }
                }
                else if (fp != null && fp.lgop.Count == 5)
                {
                    sBall = fp.name;
                    sType = "gen";
                    for (int i = 0; i < fp.lgop.Count; i++)
                    {
                        _sequenceManager.AddObjectToPool(fp.lgop[i]);
                    }
                }
            }
            else
            {
                // At 90 percent or above, the force objects are used if there are any; otherwise
                // the event reports "ran" and Balance fills every point.
                if (fp.lgop != null && fp.lgop.Count > 0)
                {
                    sBall = fp.name;
                    sType = "gen";
                    for (int i = 0; i < fp.lgop.Count; i++)
                    {
                        _sequenceManager.AddObjectToPool(fp.lgop[i]);
                    }
                }
                else
                {
                    sBall = "ran";
                    sType = "gen";
                }
            }

            sLevel = _gameData._fieldLevel.LevelNum + "";
            sScenario = LevelScenarioWork.Instance.CurLevelScenario.Name;
            sPlayCount = LevelScenarioWork.Instance.CurPlay + "";

            _balanceRandomItems.Balance(_gameData._fieldLevel.Field, _sequenceManager, _gameData.needPoints, 
                _gameData.movesCurr, 1);
            
            Dictionary<string, string> prop = new Dictionary<string, string>();
            prop.Add("ball", sBall);
            prop.Add("type", sType);
            prop.Add("level", sLevel);
            prop.Add("scenario", sScenario);
            prop.Add("playCount", sPlayCount);
            
            GameEngineManager.Instance.TrackEvent("lastPour", prop);
        }

        /// <summary>
        /// Joins the trace from the last Process run with the parameter and sequence printouts.
        /// </summary>
        public string Print()
        {
            string s = _debugStr;
            s += "\n";
            s += _cm.Print();
            s += "\n";
            s += _sequenceManager.Print();
            return s;
        }
    }
}
