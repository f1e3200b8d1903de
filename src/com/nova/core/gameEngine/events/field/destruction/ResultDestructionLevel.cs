/*
 * Destruction result that records only objects with a level property. Each one is wrapped as a
 * GameObjectPositionLevel before it is handed to the destruction base.
 */
using com.nova.core.gameEngine.gameObjects.properties;
using System.Collections.Generic;
using com.nova.core.gameEngine.gameObjects.properties.concrete;
using com.nova.core.gameEngine.field;
using com.nova.core.utils;

namespace com.nova.core.gameEngine.events.field.destruction
{
    public class ResultDestructionLevel : ResultDestructionEffect
    {
        public ResultDestructionLevel(Field before, Field after) : base(before, after){}

        public override void AddListObjects(List<GameObjectPosition> objs)
        {
            for (var i = 0; i < objs.Count; i++)
                AddGameObject(objs[i]);

            return;
        }

        public override void AddGameObject(GameObjectPosition gameObjectPositions)
        {
            // Objects for which GOPProxy finds no level are skipped without notice, so
            // AddListObjects can record fewer entries than it was given.
            if (GOPProxy.GetGOPLevel(gameObjectPositions.GameObject) == null)
                return;

            var level = new GameObjectPositionLevel(gameObjectPositions);
            base.AddGameObject(level);
        }
    }
}
