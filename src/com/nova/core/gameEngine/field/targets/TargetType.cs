/*
 * Names the target ids the engine recognizes and sorts them into groups. The color ids "b1" to
 * "b6" map to the color strings "1" to "6". The ids "tpd1" to "tpd8" are drop targets and match
 * the ids FlowCreateTargets builds from the "tpd" list. The remaining ids cover line combos,
 * static and moving roots, blockers, the cannon booster and markers. The Is... helpers return
 * false for null or unknown values.
 */
using System;

namespace com.nova.core.gameEngine.field.targets
{
    public class TargetType
    {
        /// <summary>
        /// Returned for a null target or an empty target list; this value is not in TARGETS_ARR.
        /// </summary>
        public const string EMPTY = "em";

        public const string COLOR_BALLS_1 = "b1";
        public const string COLOR_BALLS_2 = "b2";
        public const string COLOR_BALLS_3 = "b3";
        public const string COLOR_BALLS_4 = "b4";
        public const string COLOR_BALLS_5 = "b5";
        public const string COLOR_BALLS_6 = "b6";

        public const string LINE_COMBO = "ts";

        public const string STATIC_ROOT = "tsr";
        public const string MOVE_ROOT = "tsrm";

        public const string CANNON_BOOSTER = "tcb";
        public const string STATIC_BLOCKER = "tc";
        public const string MOVE_BLOCKER = "tl";

        public const string MARKER = "tmb";

        public const string DROP_1 = "tpd1";
        public const string DROP_2 = "tpd2";
        public const string DROP_3 = "tpd3";
        public const string DROP_4 = "tpd4";
        public const string DROP_5 = "tpd5";
        public const string DROP_6 = "tpd6";
        public const string DROP_7 = "tpd7";
        public const string DROP_8 = "tpd8";

        /// <summary>
        /// Lookup table for GetTargetType; an id outside it, such as "g", has no type.
        /// </summary>
        public static readonly string[] TARGETS_ARR = new string[]{
            COLOR_BALLS_1,
            COLOR_BALLS_2,
            COLOR_BALLS_3,
            COLOR_BALLS_4,
            COLOR_BALLS_5,
            COLOR_BALLS_6,
            LINE_COMBO,
            STATIC_ROOT,
            MOVE_ROOT,
            CANNON_BOOSTER,
            STATIC_BLOCKER,
            MOVE_BLOCKER,
            MARKER,
            DROP_1,
            DROP_2,
            DROP_3,
            DROP_4,
            DROP_5,
            DROP_6, 
            DROP_7,
            DROP_8,
        };

        public static string GetTargetType(Target target)
        {
            // A null target gives EMPTY, while a target with an unknown id gives null, so callers
            // can tell the two cases apart.
            if (target == null)
            {
                return EMPTY;
            }

            for(int i=0;i<TARGETS_ARR.Length;i++)
            {
                if (target.IdTarget.Equals(TARGETS_ARR[i]))
                {
                    return TARGETS_ARR[i];
                }
            }

            return null;
        }

        public static bool IsColor(string targetType)
        {
            // A switch on a null string falls to default, so null returns false without an
            // explicit check.
            switch (targetType)
            {
                case COLOR_BALLS_1:
                case COLOR_BALLS_2:
                case COLOR_BALLS_3:
                case COLOR_BALLS_4:
                case COLOR_BALLS_5:
                case COLOR_BALLS_6:

                    return true;

                default:
                    return false;
            }
        }

        public static bool IsPuzzle(string targetType)
        {
            switch (targetType)
            {
                case DROP_1:
                case DROP_2:
                case DROP_3:
                case DROP_4:
                case DROP_5:
                case DROP_6:
                case DROP_7:
                case DROP_8:

                    return true;

                default:
                    return false;
            }
        }

        public static bool IsMarker(string targetType)
        {
            // An explicit null check is needed because Equals is called on targetType itself.
            if (targetType == null) return false;
            return targetType.Equals(MARKER);
        }

        public static bool IsCombo(string targetType)
        {
            if (targetType == null) return false;
            return targetType.Equals(LINE_COMBO);
        }

        public static bool IsRoot(string targetType)
        {
            switch (targetType)
            {
                case STATIC_ROOT:
                case MOVE_ROOT:

                    return true;

                default:
                    return false;
            }
        }

        public static string GetColorByTarget(string targetColor)
        {
            // Example: "b4" gives "4", and any non-color id gives null.
            switch(targetColor)
            {
                case COLOR_BALLS_1:
                    return "1";

                case COLOR_BALLS_2:
                    return "2";

                case COLOR_BALLS_3:
                    return "3";

                case COLOR_BALLS_4:
                    return "4";

                case COLOR_BALLS_5:
                    return "5";

                case COLOR_BALLS_6:
                    return "6";

                default:
                    return null;
            }
        }
    }
}
