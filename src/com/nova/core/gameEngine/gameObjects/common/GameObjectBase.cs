/*
 * Base for named, event-dispatching, cloneable objects; the name is fixed at construction and
 * concrete subclasses supply Clone.
 */
using System;
using com.nova.core.events;

namespace com.nova.core.gameEngine.gameObjects.common
{
    public abstract class GameObjectBase : EventDispatcher, ICloneable
    {
        private string _name;

        public GameObjectBase(string name)
        {
            _name = name;
        }

        public string Name
        {
            get { return _name; }
        }

        public abstract object Clone();
    }
}
