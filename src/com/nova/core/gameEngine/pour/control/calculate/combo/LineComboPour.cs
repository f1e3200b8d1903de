/*
 * Decides on each pour whether to drop a line-combo piece on levels whose target type is a combo.
 * StartLevel must run first for the level: it sets the combo flag from the target type and stores
 * the target count and the parsed move count. PourComboLine returns null unless that flag is on
 * and needCount is non-zero. Otherwise it counts line-4 combos already on the field and works out
 * how much of the first target remains, with adjustments by scenario name. It then generates on a
 * forced road status or by per-move thresholds over the last six moves, building a vertical or
 * horizontal piece in a colour taken from the given list.
 */
using System.Collections.Generic;


using com.nova.core.dataContract.gameEngine.level;
using com.nova.core.gameEngine.match.swap.swapCombo;

using com.nova.core.gameEngine.@field;
using com.nova.core.gameEngine.@field.targets;

using com.nova.core.gameEngine.gameObjects;

using com.nova.core.gameEngine.pour.control.data;
using com.nova.core.gameEngine.pour.control.fun;
using com.nova.core.gameEngine.pour.control.calculate.data;
using com.nova.core.gameEngine.pour.control.calculate.combo;
using com.nova.core.gameEngine.pour.control.calculate;
using com.nova.core.gameEngine.pour.control.scenario;

using com.nova.core.gameEngine.events;

using com.nova.core.utils;
using com.nova.core.debug;

namespace com.nova.core.gameEngine.pour.control.calculate.combo
{
    class LineComboPour
    {
        /// <summary>
        /// Made on the first read of Instance and shared after that, so the level state below
        /// carries over between pours.
        /// </summary>
        static LineComboPour _instance;
        
        /// <summary>
        /// False until StartLevel sees a combo target type; while false, PourComboLine returns
        /// null.
        /// </summary>
        bool _isComboType;
        int _target;
        int _moves;

        public LineComboPour()
        {
        }

        public static LineComboPour Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new LineComboPour();
                }
                return _instance;
            }
        }
      
        public GameObject PourComboLine(Field field, int needCount, int moves,
        List<string> colors, int statusRoad)
        {
            if (_isComboType == false || needCount == 0)
            {
                return null;
            }

            // Counts the line-4 combos on the field, and the count is halved before use.
            int line4 = CountLineComboOnField(field);

            if (line4 != 0)
            {
                // Integer halving: 5 becomes 2 and 1 becomes 0.
                line4 = line4 / 2;
            }

            // Example: CurrentTarget 6, line4 2 and CountTarget 20 give 40, so val is 60. Only the
            // first target is used.
            double currentTargetZeroing = (Game.Instance.Match3.FieldLevel.Targets.Targets[0].CurrentTarget + line4) * 100 /
                Game.Instance.Match3.FieldLevel.Targets.Targets[0].CountTarget;

            double val = 100 - currentTargetZeroing;

            bool isSphynx = false;
            // The LH scenario lowers val by 10 and LS lowers it by 5, which makes generation less
            // likely; val is then clamped at 0.
            if(LevelScenarioWork.Instance.CurLevelScenario.Name == LevelScenarioWork.LH)
            {
                isSphynx = true;
                val = val - 10;
            }


           
            if (LevelScenarioWork.Instance.CurLevelScenario.Name == LevelScenarioWork.LS)
            {
              
                val = val - 5;

            }

            if (val < 0)
                val = 0;

            // WH adds 5 after the clamp, so for WH val is at least 5.
            if (LevelScenarioWork.Instance.CurLevelScenario.Name == LevelScenarioWork.WH)
            {
                val += 5;
                if (val < 0)
                    val = 0;
            }

            bool isGenerate = false;

            // A forced road status wins whenever fewer than 3 halved line combos are on the field;
            // otherwise only moves 1 to 6 can generate, needing val above 20 at 5 and 6 moves,
            // above 15 at 4 moves and above 10 at 1 to 3 moves.
            if (statusRoad == Rating.TASK_STATUS_FORCE && line4 < 3)
            {
                isGenerate = true;
            }
            else if (moves == 6 && val > 20)
            {
                isGenerate = true;
            }
            else if (moves == 5 && val > 20)
            {
                isGenerate = true;
            }
            else if (moves == 4 && val > 15)
            {
                isGenerate = true;
            }
            else if (moves == 3 && val > 10)
            {
                isGenerate = true;
            }
            else if (moves == 2 && val > 10)
            {
                isGenerate = true;
            }
            else if (moves == 1 && val > 10)
            {
                isGenerate = true;
            }

            // Null tells the caller to do normal generation.
            if (isGenerate == false)
            {
                //normal generation
                return null;
            }

            //generate line combo


            string id = NovaRandom.Instance.Num(0, 1) == 0 ? "v" : "h";
            // The id is "v" or "h" followed by one entry from colors.
            id += NovaRandom.Instance.GetNumFromList(colors);

            // The builder turns that id into the piece that is returned.
            return GameEngineManager.Instance.GameObjectBuilder.GetGameObject(id);
        }

        public void StartLevel(Field field, LevelContract lc, LevelTargets lt)
        {
            // Non-combo levels only clear the flag, so _target and _moves keep their values from
            // the last combo level.
            if (TargetType.IsCombo(lt.TypeTarget) == false)
            {
                _isComboType = false;
                return;
            }

            _isComboType = true;
            _target = lt.Targets[0].CountTarget;
            // int.Parse throws if the level's move string is not a whole number.
            _moves = int.Parse(lc.m);
        }

        int CountLineComboOnField(Field field)
        {
            int count = 0;

            for (int i = 0; i < field.Width; i++)
            {
                for (int j = 0; j < field.Height; j++)
                {
                  // Checks the main element of every cell, so each cell counts at most once.
                  if(ComboType.IsLine4(field.GetCell(i, j).GetMainElement().BaseProperties.Name))
                    {
                        count++;
                    }
                   
                }
            }

            return count;    
        }
    }
}
