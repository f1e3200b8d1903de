/*
 * Request to build a game field, tagged with the action getCombinations, which Interaction also
 * uses for GENERATE_FIELD. The defaults are a 9 by 9 field, no field string, no reshuffle,
 * combination search on, 30 moves, and empty target and color-percent tables. Callers adjust these
 * with the Add and Do methods before passing the object on.
 */
using System.Collections.Generic;

namespace com.nova.core.gameEngine.externalInteraction
{
    public class GenerateField : Interaction
    {
        private int _width;
        private int _height;
        private string _field;
        private bool _startReshuffle;
        private Dictionary<string, int> _targets;
        private bool _searchCombinations;
        private Dictionary<string, int> _percentRandom;

        private int _countMoves;

        public GenerateField(int width = 9, int height = 9, string field=null) : base("getCombinations")
        {
            _width = width;
            _height = height;
            _field = field;
            _startReshuffle = false;
            _searchCombinations = true;
            _targets = new Dictionary<string, int>();
            _percentRandom = new Dictionary<string, int>();
            _countMoves = 30;
        }

        public void AddTarget(string targetName, int count)
        {
            // Dictionary.Add throws ArgumentException on a repeated target name, so each name may
            // be added only once.
            _targets.Add(targetName, count);
        }

        public void AddPercents(string color, int count)
        {
            // As with targets, adding the same color twice throws, so each color may be added only
            // once.
            _percentRandom.Add(color, count);
        }

        public void DoReshuffle()
        {
            _startReshuffle = true;
        }

        public void DoNotSearchCombinations()
        {
            _searchCombinations = false;
        }

        public void AddSteps(int movesCount)
        {
            // Replaces the move count rather than adding to it: AddSteps(20) after the default of
            // 30 gives 20, not 50.
            _countMoves = movesCount;
        }

        public void AddField(string field)
        {
            _field = field;
        }

        public bool HasField
        {
            // True whenever a non-null field string was supplied, either by the constructor or by
            // AddField.
            get { return _field != null; }
        }

        public string Field
        {
            get { return _field; }
        }

        public int Width
        {
            get { return _width; }
        }

        public int Height
        {
            get { return _height; }
        }

        public bool StartReshuffle
        {
            get { return _startReshuffle; }
        }

        public Dictionary<string, int> Targets
        {
            get { return _targets; }
        }

        public Dictionary<string, int> Percents
        {
            get { return _percentRandom; }
        }

        public bool SearchCombinations
        {
            get { return _searchCombinations; }
        }

        public int MovesCount
        {
            get { return _countMoves; }
        }
    }
}
