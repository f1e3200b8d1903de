/*
 * Wraps one path found by PourSearch: the first point is the cell to fill and the last is the gate
 * it reached. The constructor reads both ends, so it needs a non-empty list.
 */
using System.Collections.Generic;
using com.nova.core.gameEngine.match.types;
using com.nova.core.utils;

namespace com.nova.core.gameEngine.pour
{
    public class PourWay
    {
        private Point _from;
        private Point _gate;
        private List<Point> _way;

        public PourWay(List<Point> fullWay)
        {
            _way = fullWay;
            _from = _way[0];
            _gate = _way[_way.Count - 1];
        }

        public List<Point> FullWay
        {
            get { return _way; }
        }

        public Point From
        {
            get { return _from; }
        }

        public Point Gate
        {
            get { return _gate; }
        }
    }
}
