/*
 * Position entry for a cell whose object turns into another. The object before is stored through
 * GameObjectPosition, and the object after is kept separately. Clone, inherited from the base
 * class, returns a plain GameObjectPosition holding only the before object.
 */
using com.nova.core.gameEngine.gameObjects;
using com.nova.core.utils;
using com.nova.core.gameEngine.@field;
using com.nova.core.gameEngine.events.@field;
using com.nova.core.gameEngine.events.@field.destruction;
using com.nova.core.gameEngine.gameObjects.properties.concrete;

namespace com.nova.core.gameEngine.events.@field.conversion
{
    public class GameObjectConversion : GameObjectPosition
    {
        private GameObject _gameObjectAfter;
        public GameObjectConversion(GameObject gameObjectBefore, GameObject gameObjectAfter, Point point) : base(gameObjectBefore, point)
        {
            _gameObjectAfter = gameObjectAfter;
        }

        public GameObject GameObjectBefore
        {
            get { return GameObject; }
        }
        public GameObject GameObjectAfter
        {
            get { return _gameObjectAfter; }
        }
    }
}
