/*
 * Finds, for each fillable cell, a path that climbs toward a gate point, and keeps one PourWay for
 * each cell that reaches one. Start scans columns right to left and rows bottom to top. For each
 * cell it resets the shared _gateFind flag and calls the recursive SearchFromNode.
 * IsFindGenerationGate sets that flag, which makes every level of the recursion return the path
 * found instead of trying more steps. Init must be called before Start, since it supplies the
 * field and gates and clears the previous ways.
 */
using System.Collections.Generic;
using com.nova.core.gameEngine.field;
using com.nova.core.gameEngine.gameObjects;
using com.nova.core.gameEngine.match.types;
using com.nova.core.utils;

namespace com.nova.core.gameEngine.pour
{
    class PourSearch
    {
        private Field _field;

        private List<Point> _generationGate;

        private List<PourWay> _pourWay;

        private bool _gateFind;
        
        /// <summary>
        /// When true, the end of a path matches the gate directly above it (Y minus one); when
        /// false, the end cell itself must be a gate.
        /// </summary>
        public bool MustDoMinus = true;
        

        public PourSearch()
        {
            _pourWay = new List<PourWay>();
        }
        
        public void Init(Field field, List<Point> generationGate)
        {
            _field = field;
            _generationGate = generationGate;
            _pourWay.Clear();
        }

        public void Start()
        {
            for (int x = _field.Width - 1; x >= 0; x--)
            {
                for (int y = _field.Height - 1; y >= 0; y--)
                {
                    Cell c = _field.GetCell(x, y);

                    if (!CellType.CanDropOrPourToCell(c))
                    {
                        continue;
                    }

                    _gateFind = false;
                    List<Point> r = SearchFromNode(new Point(x, y), new List<Point>());
                    if (_gateFind)
                    {
                        _pourWay.Add(new PourWay(r));
                    }
                }
            }
        }

        /// <summary>
        /// Searches depth-first: straight up, then up-right, then up-left, returning the first path
        /// that ends at a gate, or null if none does. Example: from (1,2) with open cells above,
        /// the path grows to (1,2),(1,1),(1,0); at (1,0) the point (1,-1) is a gate, so it is
        /// appended and the path is returned.
        /// </summary>
        public List<Point> SearchFromNode(Point pSearch, List<Point> arr)
        {
            arr.Add(pSearch);
            
            List<Point> r = null;
            Point np = null;

            // The start cell is tested too, so a cell directly below a gate gets a two-point path.
            if (IsFindGenerationGate(arr))
            {
                return arr;
            }

            np = new Point(pSearch.X, pSearch.Y - 1);
            if (CanDoNextStep(np))
            {
                r = SearchFromNode(np, Point.CloneList(arr));
            }

            if (_gateFind) {return r;}

            np = new Point(pSearch.X + 1, pSearch.Y - 1);
            // Diagonal steps also need the target cell to be non-static.
            if (CanDoNextStep(np) && CanDoNextSideLeftRight(np))
            {
                r = SearchFromNode(np, Point.CloneList(arr));
            }

            if (_gateFind) {return r;}

            np = new Point(pSearch.X - 1, pSearch.Y - 1);
            if (CanDoNextStep(np) && CanDoNextSideLeftRight(np))
            {
                r = SearchFromNode(np, Point.CloneList(arr));
            }

            if (_gateFind) {return r;}

            return null;
        }
        
        /// <summary>
        /// Rejects points outside the field, cells in a locked column and cells whose main element
        /// Name is "b".
        /// </summary>
        private bool CanDoNextStep(Point p)
        {
            if (_field.Width <= p.X || p.X < 0)
            {
                return false;
            }

            if (_field.Height <= p.Y || p.Y < 0)
            {
                return false;
            }

            Cell c = _field.GetCell(p);

            if (CellType.IsLockColumn(c))
            {
                return false;
            }

            GameObject g = c.GetMainElement();
            
            if (g.BaseProperties.Name == "b")
            {
                return false;
            }

            return true;
        }

        private bool CanDoNextSideLeftRight(Point p)
        {
            Cell c = _field.GetCell(p);

            if (CellType.IsStaticCell(c))
            {
                return false;
            }

            return true;
        }

        private bool IsFindGenerationGate(List<Point> way)
        {
            if (way == null)
            {
                return false;
            }
            
            if (way.Count == 0)
            {
                return false;
            }
            
            
            // On a match the shifted point is appended, so every successful way ends with the gate
            // it reached.
            Point pl = (Point)way[way.Count - 1].Clone();
            
            if (MustDoMinus)
            {
                pl.Y--;
            }

            for (int i = 0; i < _generationGate.Count; i++)
            {
                if (Point.Equals(_generationGate[i], pl))
                {
                    _gateFind = true;
                    way.Add(pl);
                    return true;
                }
            }



            return false;
        }

        public List<PourWay> PourWay
        {
            get { return _pourWay; }
        }
    }
}
