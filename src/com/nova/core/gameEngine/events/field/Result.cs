/*
 * Records one field change: the field before, the field after, and a list of affected object
 * positions. Either field can be set later. Subclasses override Print and may override
 * AddGameObject.
 */
using System.Collections.Generic;
using com.nova.core.utils;
using com.nova.core.gameEngine.gameObjects;
using com.nova.core.gameEngine.@field;
using com.nova.core.debug;

namespace com.nova.core.gameEngine.events.@field
{
    public class Result : IPrint
    {
        private Field _fieldBefore;
        private Field _fieldAfter;
        private List<GameObjectPosition> _gameObjects;
        public Result(Field before, Field after)
        {
            _fieldBefore = before;
            _fieldAfter = after;
            _gameObjects = new List<GameObjectPosition>();
        }

        /// <summary>
        /// Positions are appended in call order, and no duplicate check is made.
        /// </summary>
        public virtual void AddGameObject(GameObjectPosition gameObjectPositions)
        {
            _gameObjects.Add(gameObjectPositions);
        }
        public void AddFieldAfter(Field fieldAfter)
        {
            _fieldAfter = fieldAfter;
        }
        public void AddFieldBefore(Field fieldBefore)
        {
            _fieldBefore = fieldBefore;
        }

        /// <summary>
        /// The base class prints nothing, so FieldEventDataGroup.Print adds only a space for a
        /// plain Result.
        /// </summary>
        public virtual string Print()
        {
            return string.Empty;
        }

        public Field FieldBefore
        {
            get { return _fieldBefore; }
        }
        public Field FieldAfter
        {
            get { return _fieldAfter; }
        }
        public List<GameObjectPosition> GameObjectPositions
        {
            get 
            {
                return _gameObjects;
            }
        }
    }
}
