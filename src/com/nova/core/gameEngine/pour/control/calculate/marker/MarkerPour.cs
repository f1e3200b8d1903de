/*
 * Decides how many balls in each pour get a marker property on levels whose target type is a
 * marker. StartLevel must run first: it turns the feature on or off, sets genMust to the target
 * count minus markers already on the field, stores the parsed move count, resets genCur and reads
 * the marker columns from the level's column string. SetMarkers works out a count from a
 * spread-out schedule and then adjusts it. The count is topped up when 4 or fewer markers remain
 * on the field, set to 1 in help scenarios late in the level and set to 1 to obstruct when target
 * progress is high near the end. It then adds a GOPMarker to simple balls in the marker columns
 * until the count runs out. genCur grows only through AddMarker.
 */
using System.Collections.Generic;

using com.nova.core.gameEngine.match.swap.swapCombo;
using com.nova.core.gameEngine.@field;
using com.nova.core.gameEngine.@field.targets;
using com.nova.core.gameEngine.gameObjects;

using com.nova.core.gameEngine.gameObjects.properties;
using com.nova.core.gameEngine.gameObjects.properties.concrete;
using com.nova.core.gameEngine.pour.control.data;
using com.nova.core.gameEngine.pour.control.fun;
using com.nova.core.gameEngine.pour.control.calculate.data;
using com.nova.core.gameEngine.pour.control.calculate.combo;
using com.nova.core.gameEngine.pour.control.calculate;
using com.nova.core.gameEngine.pour.control.scenario;


using com.nova.core.gameEngine.events;
using com.nova.core.gameEngine.events.@field;


using com.nova.core.dataContract.gameEngine.level;
using com.nova.core.utils;
using com.nova.core.dataContract.gameEngine;

namespace com.nova.core.gameEngine.pour.control.calculate.marker
{
    class MarkerPour
    {
        /// <summary>
        /// Made on the first read of Instance, so the settings last for the whole level.
        /// </summary>
        static MarkerPour _instance;
        MarkerSettings _ms;
        MarkerPour()
        {
            _ms = new MarkerSettings();
        }
        public static MarkerPour Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new MarkerPour();
                }
                return _instance;
            }
        }


         
        public void SetMarkers(Field field,List<GameObjectPosition> lGop,int moves,bool isHelp)
        {
         

            if (!_ms.isMarker)
            {
                return;
            }
           
            int count = GetCountGen(moves);            
            int cm = GetCountMarkerOnField(field);
            

            // With 4 or fewer markers on the field, the top-up count replaces the scheduled count
            // instead of adding to it.
            if (cm <= MarkerSettings.MIN_COUNT_IN_FIELD)
            {
                count = GetMarkersForMin(cm);
            }

           

            if (count < 0)
            {
                count = 0;
            }
            // In help scenarios, one marker is still given when fewer than 8 moves remain.
            if(count==0 && isHelp && moves<MarkerSettings.MOVES_HELP)
            {
                count = 1;
            }
            // The "lh" scenario never gets the obstruction marker below.
            if (count == 0 && LevelScenarioWork.Instance.CurLevelScenario.Name== "lh")
            {
                return;
            }

            if (count==0)
            {
                //obstruct
                double p = Game.Instance.Match3.FieldLevel.Targets.Percent;

                bool isObstruct = false;
                // p is the targets' Percent, and the thresholds are 20 at 5 and 6 moves, 15 at 4
                // moves and 10 at 1 to 3 moves.
                if (moves == 6 && p > 20)
                {
                    isObstruct = true;
                }
                else if (moves == 5 && p > 20)
                {
                    isObstruct = true;
                }
                else if (moves == 4 && p > 15)
                {
                    isObstruct = true;
                }
                else if (moves == 3 && p > 10)
                {
                    isObstruct = true;
                }
                else if (moves == 2 && p > 10)
                {
                    isObstruct = true;
                }
                else if (moves == 1 && p > 10)
                {
                    isObstruct = true;
                }

                if (isObstruct)
                {
                    count = 1;
                }
            }


            if (count == 0)
            {
                return;
            }

            // Each position gets at most one marker; if there are fewer simple balls in marker
            // columns than count, the rest of count is dropped.
            for (int i = 0; i < lGop.Count; i++)
            {
                for (int j = 0; j < _ms.cols.Count; j++)
                {
                    if (lGop[i].Point.X != _ms.cols[j])
                    {
                        continue;//нет подходящей колонки
                    }
                        
                    if (!GOIdentity.IsSimpleBall(lGop[i].GameObject))
                    {
                        continue;//это не простой шарик
                    }
                   
                    //добавляем маркер                                      
                    lGop[i].GameObject.AddProperty(new GOPMarker());                       
                    count--;
                    if (count == 0)
                    {
                        return;
                    }
                                        
                   
                }
            }
           
            
        }
        /// <summary>
        /// The only place genCur grows, so GetCountGen and GetMarkersForMin see generated markers
        /// only through this call.
        /// </summary>
        public void AddMarker()
        {
            _ms.genCur++;
        }
        public void StartLevel(Field field, LevelContract lc, LevelTargets lt)
        {          
            if (!TargetType.IsMarker(lt.TypeTarget))
            {
                _ms.isMarker = false;
                return;
            }

            _ms.isMarker = true;

            


            int cm = GetCountMarkerOnField(field);
            // Example: CountTarget 10 with 3 markers already on the field gives 7.
            _ms.genMust = lt.Targets[0].CountTarget - cm;

            // int.Parse throws if the level's move string is not a whole number.
            _ms.moves = int.Parse(lc.m);
           _ms.genCur = 0;

           // Always runs on marker levels, so columns from a previous level are replaced.
           SetGenerate(lc.c);

            
            if (_ms.genMust == 0)
            {
                return;
            }
          
                   
        }
        void SetGenerate(string str)
        {
            _ms.cols.Clear();

            if (str == null)
                return;
            
            int f;
            for (int i = 0; i < str.Length; i++)
            {
                // char.GetNumericValue returns -1 for non-digits, so only '5' marks a column:
                // "05050" gives columns 1 and 3.
                f = (int)char.GetNumericValue(str[i]);
                if(f!=5)
                {
                    continue;
                }

                _ms.cols.Add(i);
            }


        }        

        int GetCountMarkerOnField(Field field)
        {
            int count = 0;

            for (int i = 0; i < field.Width; i++)
            {
                for (int j = 0; j < field.Height; j++)
                {                  
                    if(GOPProxy.IsObjWithMarker(field.GetCell(i, j).GetMainElement()))
                    {
                        count++;
                    }
                }
            }

            return count;
        }


        /// <summary>
        /// Example: 1 marker on the field needs 3 more; with genMust 7 and genCur 5 only 2 remain,
        /// so the result is 2, and it is never negative.
        /// </summary>
        int GetMarkersForMin(int countInField)
        {
            countInField = MarkerSettings.MIN_COUNT_IN_FIELD - countInField;
            
            int overall = _ms.genMust - _ms.genCur;

            if (countInField > overall)
            {
                countInField = overall;
            }

            if (countInField < 0)
            {
                countInField = 0;
            }

            return countInField;

        }
        int GetCountGen(int curMoves)
        {
            // LAST_MOVE keeps the divisor above zero: moves 20 gives 24, and curMoves 12 gives per
            // 50.
            int per = 100 * curMoves / (_ms.moves + MarkerSettings.LAST_MOVE);

            // Continuing the example: genMust 7 gives gen 3 and ost 4, and with genCur 1 the count
            // is 3; a smaller curMoves raises ost.
            int gen = _ms.genMust * per / 100;
            int ost = _ms.genMust - gen;

            int count = ost - _ms.genCur;

            if (count < 0)
            {
                count = 0;
            }
            return count;

        }


    }


    /// <summary>
    /// Per-level marker state that MarkerPour holds, together with its fixed thresholds.
    /// </summary>
    class MarkerSettings
    {
        public const int MIN_COUNT_IN_FIELD = 4;
        public const int LAST_MOVE = 4;
        public const int MOVES_HELP = 8;
        public int countObjects;
        /// <summary>
        /// Column indexes where SetMarkers may place markers, filled by SetGenerate.
        /// </summary>
        public List<int> cols = new List<int>();
        public List<int> pointsMap = new List<int>();
        public bool isMarker;
        /// <summary>
        /// Markers still to generate at level start, which is the target count minus markers
        /// already present.
        /// </summary>
        public int genMust; 
        /// <summary>
        /// Markers generated so far this level, counted by AddMarker.
        /// </summary>
        public int genCur;
        public int moves;

    }

   
}
