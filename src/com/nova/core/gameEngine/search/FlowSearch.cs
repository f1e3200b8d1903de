/*
 * Flow step that finds the match-3 groups on a field with a fresh SearchMatch3Field and keeps them
 * for the Combinations property.
 */
using System.Collections.Generic;
using com.nova.core.flow;
using com.nova.core.events;
using com.nova.core.debug;
using com.nova.core.utils;
using com.nova.core.gameEngine.@field;
using com.nova.core.gameEngine.match.combinations;

namespace com.nova.core.gameEngine.search
{
    public class FlowSearch : Flow
    {
        #region Private variables
        private List<List<Point>> _combinations;
        #endregion

        public FlowSearch()
        {
        }

        public bool Start(Field field)
        {
            Search search = new Search();

            search.Init(new SearchMatch3Field());

            _combinations = search.SearchField.GetCombinations(field);

            // GetCombinations returns a new list on every call, so this is true even when no group
            // was found. An empty result shows only in Combinations.Count.
            return _combinations == null ? false : true;
        }

        public List<List<Point>> Combinations
        {
            get { return _combinations; }
        }
    }
}
