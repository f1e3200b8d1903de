/*
 * Registry of combination patterns, kept sorted from longest to shortest so that searches meet
 * bigger shapes first. The same list object is handed to the FoundPattern at construction, so
 * patterns added later are seen by its searches. FoundPatternsByCombination delegates to it.
 */
using System;
using System.Collections.Generic;
using com.nova.core.utils;
using com.nova.core.events;
using com.nova.core.debug;

namespace com.nova.core.gameEngine.commonEngine.combinations
{
    public class Combinations : IDisposable
    {
        private List<CombinationPattern> _patterns;
        protected FoundPattern _found;
        public Combinations(FoundPattern found)
        {
            _patterns = new List<CombinationPattern>();
            _found = found;
            _found.Init(_patterns);
        }

        public virtual List<DetectedPattern> FoundPatternsByCombination(List<Point> comb)
        {
            return _found.Found(comb);
        }

       
        /// <summary>
        /// Patterns are unique by name; AddPattern refuses a second pattern whose name already
        /// exists.
        /// </summary>
        protected bool IsPattern(CombinationPattern pattern)
        {
            for (int i = 0; i < _patterns.Count; i++)
            {
                if (_patterns[i].Name.Equals(pattern.Name))
                {
                    return true;
                }
            }
            return false;
        }

        public bool AddPattern(CombinationPattern pattern)
        {
            if (IsPattern(pattern))
            {
                return false;
            }

            AddAndSort(pattern);
            return true;
        }

        private bool AddAndSort(CombinationPattern pattern)
        {
            _patterns.Add(pattern);
            // Sorts descending by Length: comparing p2 to p1 puts a 5-point pattern before a
            // 3-point one. List.Sort is not stable, so patterns of equal length may swap places.
            _patterns.Sort(delegate(CombinationPattern p1, CombinationPattern p2)
            {
                return p2.Length.CompareTo(p1.Length);
            });
            return true;
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposing releases only the FoundPattern's working lists.
        /// </summary>
        protected virtual void Dispose(bool val)
        {
            if (val)
            {
                _found.Dispose();
            }
        }

        #endregion

        public List<CombinationPattern> Patterns
        {
            get 
            {
                return _patterns;
            }
        }
    }
}
