/*
 * Answers questions about a cell by looking only at its main element, mostly by handing that
 * element to GOType.
 */
using com.nova.core.gameEngine.@field;
using com.nova.core.gameEngine.gameObjects;

namespace com.nova.core.gameEngine.match.types
{
    internal static class CellType
    {
        public static bool IsStaticCell(Cell cell)
        {
            GameObject go = cell.GetMainElement();
            return GOType.IsStaticGameObject(go);
        }

        /// <summary>
        /// True only when the main element lacks the single property and its Id is e.
        /// </summary>
        public static bool CanDropOrPourToCell(Cell cell)
        {
            if (!CanAddToCell(cell)) return false;

            GameObject go = cell.GetMainElement();

            switch (go.BaseProperties.Id)
            {
                case "e":
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// True when the main element lacks the single property.
        /// </summary>
        public static bool CanAddToCell(Cell cell)
        {
            GameObject go = cell.GetMainElement();
            bool isSingle = GOType.IsObjectSingle(go);

            return !isSingle;
        }

        public static bool IsEmptyCellGoNext(Cell cell)
        {
            GameObject go = cell.GetMainElement();

            switch (go.BaseProperties.Id)
            {
                case "I":
                case "e":
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Gives the opposite answer to IsStaticCell.
        /// </summary>
        public static bool CanDropDownMainObject(Cell cell)
        {
            GameObject go = cell.GetMainElement();

            return !GOType.IsStaticGameObject(go);
        }

        public static bool IsLockColumn(Cell cell)
        {
            GameObject go = cell.GetMainElement();
            return GOType.IsLockColumn(go);
        }


        public static bool IsEmptyCell(Cell cell)
        {
            GameObject go = cell.GetMainElement();
            return GOType.IsEmptyObject(go);
        }
    }
}
