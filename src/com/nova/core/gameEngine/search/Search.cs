/*
 * Finds groups of connected cells on a field that can be matched together. Search is only a holder
 * for a SearchMatch3Field, which Init can replace. GetCombinations starts from every cell, row by
 * row, and collects the neighbours Diff accepts into a group. It keeps every group of three or
 * more cells, sorts them largest first and filters them through Point.Contains against the groups
 * already kept. A callback set through Init(callBack, true) can stop the scan early. Each call
 * overwrites _field, _comb and _curPoints.
 */
using System;
using System.Collections.Generic;
using com.nova.core.utils;
using com.nova.core.gameEngine.gameObjects;
using com.nova.core.gameEngine.@field;
using com.nova.core.gameEngine.match.destruction;
using com.nova.core.gameEngine.gameObjects.properties;
using com.nova.core.gameEngine.gameObjects.properties.concrete;
using com.nova.core.debug;

namespace com.nova.core.gameEngine.search
{
    public class Search
    {
        #region Private variables
        private SearchMatch3Field _search;
        #endregion

        public Search()
        {
            // The default scanner, which Init replaces.
            _search = new SearchMatch3Field();
        }

        public void Init(SearchMatch3Field search)
        {
            _search = search;
        }

        #region Public methods
        public SearchMatch3Field SearchField
        {
            get { return _search; }
        }
        #endregion
    }
    public class SearchMatch3Field
    {
        #region protected variables
        private Field        _field;
        protected List<List<Point>> _comb;
        protected List<Point>       _curPoints;

        /// <summary>
        /// These default to false and null. The callback is called only when _checkOnly is true.
        /// </summary>
        bool _checkOnly;
        private Func <List<Point>, bool> _callBack;

        #endregion
        public SearchMatch3Field()
        {
        }

        public void Init(Func<List <Point>, bool> callBack, bool checkOnly)
        {
            _checkOnly = checkOnly;
            _callBack = callBack;
        }

        #region Public methods
        public List <List<Point>> GetCombinations (Field field)
        {
            _field = field;
            // A new list is made for each call, so results handed out earlier are not changed.
            _comb = new List<List<Point>>();

            ScanField();

            CheckEqual();

            return _comb;
        }
        #endregion

        #region Private methods

        private void ScanField()
        {
            for (int y = 0; y < _field.Height; y++)
            {
                for (int x = 0; x < _field.Width; x++)
                {
                    Point p = new Point(x, y);
                    // Each start cell gets a fresh group, so groups found from different start
                    // cells can overlap, and CheckEqual filters them afterwards.
                    _curPoints = new List<Point>();

                    searchFromNode(p);

                    // Only groups of three or more cells are kept. Example: a horizontal run of
                    // three equal balls started at its left end gives one group of 3.
                    if (_curPoints.Count > 2)
                    {
                        _comb.Add(_curPoints);
                        if (_checkOnly)
                        {
                            // A true result from the callback ends the scan at once, but
                            // GetCombinations still runs CheckEqual on the groups found so far.
                            if (_callBack.Invoke(_curPoints))
                            {
                                return;
                            }
                        }
                    }
                }
            }
           
        }

        // Проверка, есть ли такая точка в существующих комбинациях.
        protected virtual bool IsPointInCombination(Point p)
        {
            for (int i = 0; i < _comb.Count; i++)
            {
                for (int j = 0; j < _comb[i].Count; j++)
                {
                    if (Point.Equals (_comb[i][j], p))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        protected virtual void searchFromNode(Point p)
        {
            // Recursion from here moves only right or down, so it always ends at the field edge. A
            // point that is already in the group is not added a second time.
            AddToCurPoints(p);

            Point newPoint = new Point(p.X + 1, p.Y);

            if (CanCheckNextNode(p, newPoint))
            {
                searchFromNode(newPoint);
            }

            newPoint = new Point(p.X, p.Y + 1);

            if (CanCheckNextNode(p, newPoint))
            {
                searchFromNode(newPoint);
            }

            // After the right and down branches, a straight walk to the left adds matching
            // neighbours of p without searching right or down from them.
            SearchToLeft(p);
        }

        private bool SearchToLeft(Point p)
        {
            Point newPoint = new Point(p.X - 1, p.Y);

            if (CanCheckNextNode(p, newPoint))
            {
                AddToCurPoints(newPoint);

                SearchToLeft(newPoint);
            }

            // Always true, so the result carries no information.
            return true;
        }

        // Проверка, на соседство двух точек и на их равенство
        protected bool CanCheckNextNode (Point curPoint, Point newPoint)
        {
            // проверка на выход за границы поля
            if (CurField.Width <= newPoint.X || newPoint.X < 0)
            {
                return false;
            }

            if (CurField.Height <= newPoint.Y || newPoint.Y < 0)
            {
                return false;
            }

            // Bounds are checked only for newPoint, and curPoint must already be inside the field.
            Cell cell1 = CurField.GetCell(curPoint.X, curPoint.Y);
            Cell cell2 = CurField.GetCell(newPoint.X, newPoint.Y);

            // A true result from Diff means the two cells can join the same group.
            bool diff = Diff(cell1, cell2);

            return diff;
        }


        // Проверка, есть ли такая точка уже в выборке.
        bool AddToCurPoints(Point p)
        {
            for (int i = 0; i < _curPoints.Count; i++)
            {
                if (Point.Equals(_curPoints[i], p))
                {
                    return false;
                }
            }

            _curPoints.Add(p);

            return true;
        }

        // Проверка, есть ли такая точка уже в выборке.
        protected bool HasPoint(Point p)
        {
            for (int i = 0; i < _curPoints.Count; i++)
            {
                if (Point.Equals(_curPoints[i], p))
                {
                    return true;
                }
            }

            return false;
        }

        protected virtual void CheckEqual()
        {
            List<List<Point>> result = new List<List<Point>>();


            // Sorting largest first means each group is compared only with kept groups that are at
            // least as large.
            _comb.Sort((List<Point> lp1, List<Point> lp2) => {
                return lp2.Count.CompareTo(lp1.Count);
            });
            bool isContains = false;
            for (int i = 0; i < _comb.Count; i++)
            {
                isContains = false;

                for (int j = 0; j < result.Count; j++)
                {
                    // The loop goes on after a hit, and only whether any kept group matched
                    // decides the outcome.
                    if (Point.Contains(result[j], _comb[i]))
                    {
                        isContains = true;
                    }
                }

                if (!isContains)
                {
                    result.Add(_comb[i]);
                }
            }

            _comb = result;
        }

        protected virtual bool Diff(Cell cell1, Cell cell2)
        {
            if (cell1.GetMainElement().BaseProperties.Id == "H")
            {
                return false;
            }
            if (cell1.GetMainElement().BaseProperties.Id == "I")
            {
                return false;
            }

            // Empty or destruct-empty source cells stop the search. So do main elements with no
            // in-combination property.
            if (cell1.IsDestructEmpty || cell1.IsEmpty)
            {
                return false;
            }

            if (GOPProxy.GetGOPInCombination(cell1.GetMainElement()) == null)
            {
                return false;
            }

            // Особая проверка на особую бомбу.
            if (cell1.GetMainElement().BaseProperties.Id == "m5" || cell2.GetMainElement().BaseProperties.Id == "m5")
            {
                return false;
            }


            // An element that FlowDestructionSquare is processing, on either side, blocks the
            // join.
            if (FlowDestructionSquare.IsInProcess(cell1.GetMainElement()))
            {
                return false;
            }

            if (FlowDestructionSquare.IsInProcess(cell2.GetMainElement()))
            {
                return false;
            }



            // Equal ids join. Otherwise both elements need a color property with the same Color,
            // so different ids with the same colour still join.
            if (cell1.GetMainElement().BaseProperties.Id == cell2.GetMainElement().BaseProperties.Id)
            {
                return true;
            }

            // The GetProperty result is cast to GOPColor, and a null on either side means no join.
            GOPColor propertyColor1 = (GOPColor) cell1.GetMainElement().GetProperty("color");
            GOPColor propertyColor2 = (GOPColor) cell2.GetMainElement().GetProperty("color");
            if (propertyColor1 != null && propertyColor2 != null)
            {
                if (propertyColor1.Color == propertyColor2.Color)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }

            return false;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gives subclasses the field of the current scan, which GetCombinations sets.
        /// </summary>
        protected Field CurField
        {
            get { return _field; }
        }
        #endregion
    }
}
