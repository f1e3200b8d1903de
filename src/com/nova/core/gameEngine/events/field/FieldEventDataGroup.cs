/*
 * Field event data that also gathers any number of extra results. The result given to the
 * constructor goes only to the base Result property, not into Results.
 */
using System.Collections.Generic;

namespace com.nova.core.gameEngine.events.@field
{
    public class FieldEventDataGroup : FieldEventData
    {
        private List<Result> _results;
        public FieldEventDataGroup(string eventName, Result result) : base(eventName, result)
        {
            _results = new List<Result>();
        }

        /// <summary>
        /// Joins each collected result's Print output with a trailing space; with no results, it
        /// returns an empty string.
        /// </summary>
        public override string Print()
        {
            string s = string.Empty;
            for (int i = 0; i < Results.Count; i++)
            {
                s += Results[i].Print();
                s += " ";
            }
            return s;
        }

        public void AddResult(List<Result> result)
        {
            for (int i = 0; i < result.Count; i++)
            {
                AddResult(result[i]);
            }
        }
        public void AddResult(Result result)
        {
            _results.Add(result);
        }

        public List<Result> Results
        {
            get
            {
                return _results;
            }
        }
    }
}
