/*
 * Classifies a game object either by whether it carries a named property or by its Id.
 */
using com.nova.core.gameEngine.gameObjects;
using com.nova.core.gameEngine.gameObjects.properties.concrete;

namespace com.nova.core.gameEngine.match.types
{
    internal static class GOType
    {
        /// <summary>
        /// True when the object has a staticItem property; the cast result is only compared with
        /// null, as in the next two methods.
        /// </summary>
        public static bool IsStaticGameObject(GameObject gameObject)
        {
            GOPStatic goPS = (GOPStatic) gameObject.GetProperty("staticItem");
            if (goPS == null) return false;
            return true;
        }

        public static bool IsObjectSingle(GameObject gameObject)
        {
            GOPSingle goPS = (GOPSingle) gameObject.GetProperty("single");
            if (goPS == null) return false;
            return true;
        }

        public static bool IsLockColumn(GameObject gameObject)
        {
            GOPLockWay goP = (GOPLockWay) gameObject.GetProperty("lockWay");
            if (goP == null) return false;
            return true;
        }

        /// <summary>
        /// Ids S, I, e and H count as empty.
        /// </summary>
        public static bool IsEmptyObject(GameObject gameObject)
        {
            switch (gameObject.BaseProperties.Id)
            {
                case "S":
                case "I":
                case "e":
                case "H":
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Uses the same set as IsEmptyObject but without e.
        /// </summary>
        public static bool IsEmptyWithoutE(GameObject gameObject)
        {
            switch (gameObject.BaseProperties.Id)
            {
                case "S":
                case "I":
                case "H":
                    return true;
            }
            return false;
        }
    }
}
