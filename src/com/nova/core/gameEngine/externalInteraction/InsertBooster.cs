/*
 * Chooses where a booster of a given combo type goes on the current level's field, which is
 * captured from the Game singleton at construction. SetPoint first tries ten random cells looking
 * for a simple ball, then scans the whole field, and stores the chosen cell in Point.
 * CheckValidInsertBoost grades each cell's main element: 0 for unusable, 1 for empty or ml/sb, 2
 * for a simple ball, and 3 for a marker or cannon booster.
 */
using com.nova.core.gameEngine.gameObjects;
using com.nova.core.utils;
using com.nova.core.gameEngine.field;

namespace com.nova.core.gameEngine.externalInteraction
{
    public class InsertBooster : Interaction
    {
        public const string COMBO_4v = "combo4Vertical";
        public const string COMBO_4h = "combo4Horizontal";
        public const string COMBO_L = "comboL";
        public const string COMBO_T = "comboT";
        public const string COMBO_LINE_5 = "comboLine5";

        private Point _point;
        private Field _field;
        private string _boosterType;

        public InsertBooster(string boostType) : base("insertBooster")
        {
            _boosterType = boostType;
            // The field reference is taken here, so SetPoint always works on this Field object
            // even if the level later holds a different one.
            _field = Game.Instance.Match3.FieldLevel.Field;
        }

        internal void SetPoint()
        {
            #region fields
            Point p1 = null;
            Point p2 = null;
            #endregion

            #region get random cell
            // Makes up to ten random tries, with Width - 1 and Height - 1 as the upper arguments
            // to Num; the first cell graded 2 is taken at once.
            for (var i = 0; i < 10; i++)
            {
                var x = NovaRandom.Instance.Num(0, _field.Width - 1);
                var y = NovaRandom.Instance.Num(0, _field.Height - 1);
                if (CheckValidInsertBoost(x,y) == 2)
                {
                    _point = new Point(x,y);
                    return;
                }
            }
            #endregion

            // Fallback scan backwards from the bottom-right corner. The first simple ball found
            // wins immediately; otherwise the first grade-1 cell reached is kept in p1, and p2
            // ends up as the last grade-3 cell reached.
            for (int x = _field.Width - 1; x >= 0; x--)
            {
                for (int y = _field.Height - 1; y >= 0; y--)
                {
                    if (CheckValidInsertBoost(x, y) == 0)
                        continue;

                    if (CheckValidInsertBoost(x, y) == 1 && p1==null)
                        p1 = new Point(x, y);

                    if (CheckValidInsertBoost(x, y) == 2)
                    {
                        _point = new Point(x, y);
                        return;
                    }

                    if (CheckValidInsertBoost(x, y) == 3)
                        p2 = new Point(x, y);
                }
            }

            // Grade-1 cells beat grade-3 cells. For example, with no simple balls, an empty cell
            // at (2,3) and a marker at (0,0), Point becomes (2,3); if neither kind exists, Point
            // stays null.
            _point = p1;
            if (_point == null)
                _point = p2;
        }

        private int CheckValidInsertBoost(int x, int y)
        {
            // Expects every in-range cell to have a main element on layer 5, because its
            // properties are read straight away.
            var go = _field.GetCell(x,y).GetMainElement();
            if (go.BaseProperties.Id == "H" || go.BaseProperties.Id == "I")
                return 0;

            if (GOIdentity.IsPuzzle(go))
                return 0;
            if (GOIdentity.IsMarker(go) || GOIdentity.IsCannonBooster(go))
                return 3;
            if (GOIdentity.IsEmpty(go))
                return 1;
            if (go.BaseProperties.Id.Equals("ml") || go.BaseProperties.Id.Equals("sb"))
                return 1;
            if (GOIdentity.IsSimpleBall(go))
                return 2;

            return 0;
        }

        public string BoosterType
        {
            get { return _boosterType; }
        }

        public Point Point
        {
            get { return _point; }
        }
    }
}
