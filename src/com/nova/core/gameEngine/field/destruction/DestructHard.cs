/*
 * Removes one object from a board cell. It first reads the object at the given layer so its entry
 * can be dropped from MoveTactStorage, then destroys that layer on the cell and returns the cell's
 * result.
 */
using System.Collections.Generic;

using com.nova.core.gameEngine.gameObjects;
using com.nova.core.gameEngine.gameObjects.properties.concrete;
using com.nova.core.gameEngine.events;
using com.nova.core.gameEngine.events.@field;
using com.nova.core.gameEngine.match;
using com.nova.core.utils;
using com.nova.core.gameEngine.gameObjects.individuals.tact;

namespace com.nova.core.gameEngine.field.destruction
{
    class DestructHard
    {
        public DestructHard()
        {
        }

        public static bool RemoveItemFromField(Field field, Point point, int layer)
        {
            GameObject go = field.GetCell(point).GetObjectByLayer(layer);
            MoveTactStorage.Instance.Remove(new GameObjectPosition(go, point), layer);
            // The storage removal uses the object read before this call, because destroying the
            // layer comes last.
            return field.GetCell(point.X, point.Y).DestructElement(layer);
        }
    }
}
