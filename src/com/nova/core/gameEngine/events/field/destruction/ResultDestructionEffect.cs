/*
 * Destruction result caused by an effect. It keeps the first initiator it is given and adds lists
 * of positions one at a time through the virtual AddGameObject, so a subclass override is applied
 * to every item.
 */
using System.Collections.Generic;
using com.nova.core.gameEngine.field;
using com.nova.core.utils;

namespace com.nova.core.gameEngine.events.field.destruction
{
    public class ResultDestructionEffect : ResultDestruction
    {
        private GameObjectPosition _initiator;

        public ResultDestructionEffect(Field before, Field after):base(before, after)
        {
            _initiator = null;
        }

        public void AddInitiator(GameObjectPosition gameObject)
        {
            // The first non-null initiator wins; later calls return with no change.
            if (_initiator != null)
                return;

            _initiator = gameObject;
        }

        public virtual void AddListObjects(List<GameObjectPosition> objs)
        {
            for (var i = 0; i < objs.Count; i++)
                AddGameObject(objs[i]);

            return;
        }

        public GameObjectPosition Initiator
        {
            get{return _initiator;}
        }

        /// <summary>
        /// Returns the base GameObjectPositions list, not the GameObjectDestruction list kept by
        /// ResultDestruction.
        /// </summary>
        public List<GameObjectPosition> DestroyObjects
        {
            get
            {
                return GameObjectPositions;
            }
        }
    }
}
