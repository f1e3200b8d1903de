/*
 * Searches a group of field points for every registered pattern shape. Init must be called first
 * with the shared pattern list. Each Found call clears the previous results, works on cloned
 * points, and tries the patterns in list order. It adds one DetectedPattern per matching point
 * set, with a null original combination and a null field sequence.
 */
using System;
using com.nova.core.utils;
using System.Collections.Generic;
using com.nova.core.events;
using ValviVik;
using com.nova.core.debug;

namespace com.nova.core.gameEngine.commonEngine.combinations
{
    public class FoundPattern : IDisposable
    {
        protected List<DetectedPattern> _detectedPatterns;
        protected List<CombinationPattern> _patterns;
        protected List<Point> _combination;

        public FoundPattern()
        {
        }

        public void Init(List<CombinationPattern> patterns)
        {
            _patterns = patterns;
        }

        public List<DetectedPattern> Found(List<Point> combination)
        {
            // Drops the previous detections before building a new list, so each call reports only
            // its own input.
            Dispose(true);
            _detectedPatterns = new List<DetectedPattern>();
            ClonableCombination(combination);
            FoundCustomPatterns();
            FoundAllPatterns();
            return _detectedPatterns;
        }
        protected void FoundCustomPatterns()
        {
        }
        protected void FoundAllPatterns()
        {
            for (int i = 0; i < _patterns.Count; i++)
            {
                FoundInOnePattenr(_patterns[i]);
            }
        }

        protected void FoundInOnePattenr(CombinationPattern pattern)
        {
            List<List<Point>> combFounds = pattern.EntryCombination(_combination);
            if (combFounds == null)
            {
                return;
            }
            for (int i = 0; i < combFounds.Count; i++)
            {
                // Each accepted set is recorded under its pattern's name, and overlapping sets
                // from different patterns are all kept.
                if (Point.Contains(_combination, combFounds[i]))
                {
                    AddDetectedPatterns(pattern.Name, combFounds[i], null, null);
                }
            }
        }
        protected void AddDetectedPatterns(string name, List<Point> sequence, List<Point> originalCombination, List<Point> sequenceInField)
        {
            _detectedPatterns.Add(new DetectedPattern(name, sequence, originalCombination, sequenceInField));
        }

        /// <summary>
        /// Fills the working list with Clone results of each point rather than the caller's point
        /// objects.
        /// </summary>
        protected void ClonableCombination(List<Point> combination)
        {
            _combination = new List<Point>();
            for (int i = 0; i < combination.Count; i++)
            {
                _combination.Add((Point)combination[i].Clone());
            }
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the working lists are dropped; the shared pattern list is kept for later searches.
        /// </summary>
        protected virtual void Dispose(bool val)
        {
            if (val)
            {
                _detectedPatterns = null;
                _combination = null;
            }
        }

        #endregion
    }
}
