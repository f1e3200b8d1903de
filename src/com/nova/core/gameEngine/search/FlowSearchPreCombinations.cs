/*
 * Collects the patterns that Match3Combination reports for the groups SearchMatch3PreComb finds on
 * the field. Init sets the field and the mode. Start scans, passes every group to the pattern
 * finder, and keeps the valid patterns that are not duplicates, sorted largest first. In
 * check-only mode the scan itself stops at the first group that has an accepted pattern.
 * SearchPatterns then runs the check again over the groups collected so far, and patterns already
 * stored are rejected as duplicates. CountPreCombinations reports how many patterns are stored, or
 * falls back to SearchSpecialVariants when there are none.
 */
using System;
using System.Collections.Generic;
using com.nova.core.flow;
using com.nova.core.debug;
using com.nova.core.utils;
using com.nova.core.gameEngine.match.combinations;
using com.nova.core.gameEngine.@field;
using com.nova.core.gameEngine.commonEngine.combinations;
using com.nova.core.gameEngine.gameObjects;
using com.nova.core.gameEngine.gameObjects.properties;

namespace com.nova.core.gameEngine.search
{
    public class FlowSearchPreCombinations : Flow
    {
        #region Private variables
        private Field _field;
        private List<DetectedPattern> _detectedPatterns;
        private bool _checkOnly;
        #endregion

        public FlowSearchPreCombinations()
        {
        }

        /// <summary>
        /// Must be called before Start. It also resets the detected list, so a reused instance
        /// starts empty.
        /// </summary>
        public void Init(Field field, bool checkOnly = false)
        {
            _field = field;
            _detectedPatterns = new List<DetectedPattern>();
            _checkOnly = checkOnly;
        }

        #region Flow
        public override bool Start()
        {
            List<List<Point>> list = SearchAll();
            SearchPatterns(list);

            return base.Start();
        }
        #endregion

        #region Private methods
        private List<List<Point>> SearchAll()
        {
            Search search = new Search();
            search.Init(new SearchMatch3PreComb());

            if (_checkOnly)
            {
                // In check-only mode the scanner calls CheckOnePattern as each group is found and
                // ends the scan as soon as it returns true.
                search.SearchField.Init (CheckOnePattern, true);
            }

            return search.SearchField.GetCombinations(_field);
        }

        private void SearchPatterns(List<List<Point>> lp)
        {
            for (int i = 0; i < lp.Count; i++)
            {
                // The result is not needed here, because an accepted pattern is recorded in
                // _detectedPatterns as a side effect.
                bool isContinue = CheckOnePattern(lp[i]);
            }
        }

        private bool CheckOnePattern (List<Point> lp)
        {
            List<DetectedPattern> dp;
            bool isFind = false;

            // The pattern finder is reached through the Game singleton, so Game.Instance.Match3
            // must already be set up.
            dp = ((Match3Combination) Game.Instance.Match3.Combinations).FoundPatternsPreCombByCombination(lp);

            for (int j = 0; j < dp.Count; j++)
            {
                if (!CheckAndAdd(dp[j]))
                {
                    continue;
                }
                // Поиск закончен.
                if (_checkOnly)
                {
                    return true;
                }

                // In normal mode every pattern of the group is tried, and the result tells whether
                // any of them was newly stored.
                isFind = true;
            }

            return isFind;
        }

        private bool CheckAndAdd(DetectedPattern dp)
        {
            bool isContains = false;

            // A pattern is stored only if it is not made entirely of cannon-type cells, its base
            // point holds an allowed element, and no equal pattern is already stored.
            if (!CheckValidPatterns(dp))
            {
                return false;
            }

            if (!CheckBasePoint(dp))
            {
                return false;
            }


            for (int w = 0; w < _detectedPatterns.Count; w++)
            {
                if (_detectedPatterns[w].Equal(dp))
                {
                    isContains = true;
                    break;
                }
            }

            if (!isContains)
            {
                _detectedPatterns.Add(dp);
                // Sorting again after each insertion keeps the list ordered by SequenceInField
                // size, largest first. List.Sort is unstable, so patterns of equal size may change
                // order.
                _detectedPatterns.Sort((DetectedPattern dp1, DetectedPattern dp2) =>
                {
                    return dp2.SequenceInField.Count.CompareTo(dp1.SequenceInField.Count);
                });
            }

            // True only for a newly added pattern. Duplicates and rejected patterns give false.
            return !isContains;
        }

        private bool CheckBasePoint(DetectedPattern dp)
        {
            // A null base point rejects the pattern.
            Point basePoint = ((Match3Combination) Game.Instance.Match3.Combinations).GetBasePointByPreComb(dp.Sequence);
            if (basePoint == null)
            {
                return false;
            }

            Point realBasePoint = Bal(basePoint, dp);
            GameObject GO = null;
            // Any exception from the cell lookup is swallowed, and GO stays null, so the pattern
            // is rejected.
            try
            {
                GO = _field.GetCell(realBasePoint).GetMainElement();
            }
            catch (System.Exception)
            {
            }

            if (GO == null)
            {
                return false;
            }

            // A pattern whose base cell holds one of these ids is rejected, and every other id
            // passes.
            switch (GO.BaseProperties.Id)
            {
                case "e":
                case "H":
                case "I":
                case "S":
                case "sb":
                case "r":
                    {
                        return false;
                    }
                default:
                    {
                        return true;
                    }
            }

        }

        private Point Bal(Point p, DetectedPattern dp)
        {
            // Moves the relative base point by the smallest X and the smallest Y in
            // SequenceInField, taken separately. Example: cells (4,2), (5,3) and (6,2) with base
            // (1,0) give (5,2).
            int xMin = Int32.MaxValue;
            int yMin = Int32.MaxValue;
            for (int i = 0; i < dp.SequenceInField.Count; i++)
            {
                if (dp.SequenceInField[i].X < xMin)
                {
                    xMin = dp.SequenceInField[i].X;
                }
                if (dp.SequenceInField[i].Y < yMin)
                {
                    yMin = dp.SequenceInField[i].Y;
                }
            }

            GameObject GO = null;
            Point realP = new Point(p.X + xMin, p.Y + yMin);
            try
            {
                 GO = _field.GetCell(realP).GetMainElement();
            }
            catch (System.Exception)
            {
            }

            return realP;
        }

        private bool CheckValidPatterns (DetectedPattern dp)
        {
            // Counts the cells whose main element has the cannon type. If every cell has it, the
            // pattern is rejected, and one other cell is enough to keep it.
            int countCannons = 0;
            for (int i = 0; i < dp.SequenceInField.Count; i++)
            {
                Point p = dp.SequenceInField[i];
                if (_field.GetCell(p).GetMainElement().BaseProperties.Type == "сannonBooster")
                {
                    countCannons++;
                }
            }

            if (dp.SequenceInField.Count == countCannons)
            {
                return false;
            }

            return true;
        }
        #endregion

        #region Public methods
        public List<DetectedPattern> DetectedPattern
        {
            get { return _detectedPatterns; }
        }
        /// <summary>
        /// With stored patterns, the result is how many there are. Otherwise any special pairing
        /// that SearchSpecialVariants finds counts as 1.
        /// </summary>
        public int CountPreCombinations
        {
            get {
				if (DetectedPattern.Count > 0) {
					return DetectedPattern.Count;
				}
				bool img = SearchSpecialVariants.GetVariants (_field);
				return img ? 1 : 0;
            }
        }
        #endregion
    }
}
