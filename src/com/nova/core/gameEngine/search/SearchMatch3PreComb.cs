/*
 * Widens the base scan. Besides the steps right, down and left, a node also joins its diagonal
 * neighbours below it and the cells two steps right or down. CheckEqual is left empty and
 * IsPointInCombination always returns false. So every group of three or more cells, from any start
 * cell, goes back to the caller with no filtering.
 */
using com.nova.core.utils;
using com.nova.core.gameEngine.@field;

namespace com.nova.core.gameEngine.search
{
    public class SearchMatch3PreComb : SearchMatch3Field
    {
        public SearchMatch3PreComb() : base()
        {

        }
        protected override void searchFromNode(Point p)
        {
            // The base call runs first. Its right and down steps are virtual calls, so those
            // neighbours run this override as well. A node reached by a diagonal or jump step is
            // expanded only by the base method, so it takes no diagonal or jump steps of its own.
            base.searchFromNode(p);

            Point newPoint;
            bool diagFinded = false;
            newPoint = new Point (p.X + 1, p.Y + 1);
            // The diagonal steps use the same bounds and Diff rules as straight steps. Both go to
            // a higher row, so the recursion still ends.
            if (CanCheckNextNode(p, newPoint))
            {
                base.searchFromNode(newPoint);
                diagFinded = true;
            }
            newPoint = new Point (p.X - 1, p.Y + 1);
            if (CanCheckNextNode(p, newPoint))
            {
                base.searchFromNode(newPoint);
                diagFinded = true;
            }

            Jump(p);
        }

        protected void searchFromNode(Point p, bool diag)
        {
            base.searchFromNode(p);

            Point newPoint;
            bool diagFinded = false;
            newPoint = new Point(p.X + 1, p.Y + 1);
            if (CanCheckNextNode(p, newPoint))
            {
                searchFromNode(newPoint);
                diagFinded = true;
            }

            newPoint = new Point(p.X - 1, p.Y + 1);
            if (CanCheckNextNode(p, newPoint))
            {
                searchFromNode(newPoint);
                diagFinded = true;
            }
        }

        protected override bool IsPointInCombination(Point p)
        {
            return false;
        }

        /// <summary>
        /// Left empty, so overlapping and repeated groups all reach the caller. There,
        /// CheckAndAdd's Equal test drops duplicate patterns.
        /// </summary>
        protected override void CheckEqual()
        {
            
        }

        private void Jump (Point p)
        {
            // Jumps two cells down or right. CanCheckNextNode compares only the two end cells, so
            // the cell between them can hold anything.
            Point newPoint = new Point(p.X, p.Y + 2);

            if (CanCheckNextNode(p, newPoint))
            {
                base.searchFromNode(newPoint);
            }

            newPoint = new Point(p.X + 2, p.Y);

            if (CanCheckNextNode(p, newPoint))
            {
                base.searchFromNode(newPoint);
            }
        }
    }
}
