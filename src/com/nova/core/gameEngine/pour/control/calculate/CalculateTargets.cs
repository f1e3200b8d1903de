/*
 * Compares how much of the level's targets remain with how far the player is through the level,
 * and classifies the next generation as normal, forced or obstructed using the Rating constants.
 * CalculateTargets keeps the GameData passed to UpdateTargets, and SetCommonPriority turns a
 * remaining-target percentage and a scaled road percentage into one COMMON_STATUS value, which
 * CommonPriority exposes. Its Print hands over to the CalculateParams made in the constructor.
 * Ticket pairs an id with a priority and a percent, and prints the id as a fixed-width label.
 */
using UnityEngine;
using com.nova.core.gameEngine.pour.control.calculate.data;
using com.nova.core.gameEngine.pour.control.data;
using com.nova.core.gameEngine.pour.control.scenario;
using com.nova.core.gameEngine.@field.targets;
using com.nova.core.debug;



namespace com.nova.core.gameEngine.pour.control.calculate
{
    /// <summary>
    /// Rating coefficients
    /// </summary>
    class Rating
    {
        /// <summary>
        /// do not interrupt generation 
        /// </summary>
        public const int COMMON_STATUS_NORMAL = 0;
        /// <summary>
        /// do generate forced
        /// </summary>
        public const int COMMON_STATUS_FORCE = -1;
        /// <summary>
        /// do obstruct generation 
        /// </summary>
        public const int COMMON_STATUS_HITCH = 1;



        /// <summary>
        /// do not interrupt generation 
        /// </summary>
        public const int TASK_STATUS_NORMAL = 0;
        /// <summary>
        /// do generate: the shot must be forced by the player making the desired combo
        /// </summary>
        public const int TASK_STATUS_FORCE = -1;
        /// <summary>
        /// do obstruct generation 
        /// </summary>
        public const int TASK_STATUS_HITCH = 1;


        /// <summary>
        /// Percentage of tasks at which generation is performed without interruption
        /// </summary>
        public const int DIFF_NORMAL_PERCENT = 1;

        /// <summary>
        /// ProcessTarget compares a target's CountTarget with this threshold, so counts of 5 or
        /// less fall into that branch.
        /// </summary>
        public const int COUNT_MIN_VALUE = 5;

    }

    /// <summary>
    ///calculate targets and level type. Tune it to the game's interesting
    /// </summary>
    class CalculateTargets:IPrint
    {      
        LevelTargets _levelTargets;
        /// <summary>
        /// Road percent that SetCommonPriority scales by three DebugSettings ratios before
        /// comparing it with the remaining-target percent.
        /// </summary>
        int _roadPercent;
        /// <summary>
        /// Reset to 0 at the start of each SetCommonPriority and then set to one COMMON_STATUS
        /// value.
        /// </summary>
        int _commomPriority;
        GameData _gameData;
        CalculateParams _cParams;

        /// <summary>
        /// Text built up by SetCommonPriority, one line for each value it derives.
        /// </summary>
        string _debug;

        /// <summary>
        /// Read-only, and 0 (COMMON_STATUS_NORMAL) until SetCommonPriority has run.
        /// </summary>
        public int CommonPriority
        {
            get { return _commomPriority; }
            
        }


        public CalculateTargets()
        {         
            // Print depends on this instance, so it is made here rather than on first use.
            _cParams = new CalculateParams();
        }

        public void UpdateTargets(GameData gd)
        {           
            // Only the reference is kept, so ProcessTarget sees later changes to the same
            // GameData; it must be called before ProcessTarget reads RoadPercent.
            _gameData = gd;
        }

        public void Counting(GameData gd)
        {
        }


        /// <summary>
        /// Classifies one target by how far its Percent is from the stored GameData's RoadPercent.
        /// </summary>
        void ProcessTarget(Target target)
        {
            if (target.CountTarget <= Rating.COUNT_MIN_VALUE)
            {
            }

            // With DIFF_NORMAL_PERCENT 1, the normal band is -1 to 1: Percent 40 with RoadPercent
            // 38 gives 2, which is forced; 37 with 40 gives -3, which is obstructed.
            int dif = target.Percent - _gameData.RoadPercent;
            int status;

            if (dif < -Rating.DIFF_NORMAL_PERCENT)
            {
                status = Rating.TASK_STATUS_HITCH;
                return;
            }
            else if (dif > Rating.DIFF_NORMAL_PERCENT)
            {
                status= Rating.TASK_STATUS_FORCE;
                return;
            }
            else
            {
                status= Rating.TASK_STATUS_NORMAL;                
                return;
            }
            
        }


        void SetCommonPriority()
        {           
            _debug = string.Empty;
            _commomPriority = 0;

            _debug += CheckStage();

            int currentTargetZeroing = 0;
            int countTarget = 0;
            // Totals are summed over every target, so the result is one percentage for the whole
            // level rather than one per target.
            for (int i = 0; i < _levelTargets.Targets.Count; i++)
            {
                currentTargetZeroing += _levelTargets.Targets[i].CurrentTargetZeroing;
                countTarget += _levelTargets.Targets[i].CountTarget;
            }


            // The numerator is a double, so a countTarget of 0 gives an infinite or NaN value
            // instead of throwing.
            double percentTarget = (currentTargetZeroing * 100d) / countTarget;

            _debug = "trg: " +currentTargetZeroing + "/"+ countTarget;
            _debug += "\n";
            // Complement of the ratio: 3 of 10 gives 30, which becomes 70.
            percentTarget = 100 - percentTarget;
            _debug += ("trg: " + percentTarget) + "%";

            _debug += "\n";

            double diff = 1 * DebugSettings.Instance.RatioDiff;
            _debug += "diff: " + diff;

            _debug += "\n";

            // The road percent is multiplied by the road ratio and the level-type ratio, so both
            // settings move the comparison point.
            double roadFake = _roadPercent * DebugSettings.Instance.RatioRoad * DebugSettings.Instance.RatioLevelType;

            _debug += "road fake: " + roadFake + "%";

            _debug += "\n";

            // Example: roadFake 50, percentTarget 70 and diff 1 give -20, below -1, so the
            // generation is forced; a result within plus or minus diff stays normal.
            double status = roadFake - percentTarget;
            if (status < (-diff))
            {
                _commomPriority = Rating.COMMON_STATUS_FORCE;
            }
            else if (status > diff)
            {
                _commomPriority = Rating.COMMON_STATUS_HITCH;

            }
            else
            {
                _commomPriority = Rating.COMMON_STATUS_NORMAL;

            }

        }

        string CheckStage()
        {
            return string.Empty;
        }

        #region IPrint
        public string Print()
        {

            // Returns the CalculateParams text, not the _debug text built here.
            return _cParams.Print();
        }
        #endregion
    }

    /// <summary>
    /// Value type whose Print turns the id into a label padded to a fixed width, followed by the
    /// percent.
    /// </summary>
    public struct Ticket : IPrint
    {
        public string id;
        public int priority;
        public int percent;

        #region PRINT
        /// <summary>
        /// An id outside "b1" to "b6" falls to the default branch and is printed as "unknown ".
        /// </summary>
        public string Print()
        {
            string str = string.Empty;
            switch (id)
            {
                case "b1":
                    str += "green "; break;
                case "b2":
                    str += "blue  "; break;
                case "b3":
                    str += "yellow"; break;
                case "b4":
                    str += "red   "; break;
                case "b5":
                    str += "X3    "; break;
                case "b6":
                    str += "X3_1  "; break;
                default:
                    str = "unknown "; break;
            }

            // Example: id "b2" with percent 40 gives "blue  : 40%".
            str += ": " + percent.ToString() + "%";
            return str;
        }
        #endregion
    }
}
