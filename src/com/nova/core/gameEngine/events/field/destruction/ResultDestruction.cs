/*
 * Collects the game objects destroyed in one field change. Each added position becomes a
 * GameObjectDestruction, which is stored in this class's own list and also passed on to the base
 * Result. PointsSum then totals their points.
 */
using System.Collections.Generic;
using com.nova.core.gameEngine.field;

namespace com.nova.core.gameEngine.events.field.destruction
{
    public class ResultDestruction : Result
    {
        private List<GameObjectDestruction> _gameObjectDestruction;

        public ResultDestruction(Field before, Field after) : base(before, after)
        {
            _gameObjectDestruction = new List<GameObjectDestruction>();
        }
        public override void AddGameObject(GameObjectPosition gameObjectPositions)
        {
            // An existing GameObjectDestruction is reused as is; any other position is wrapped,
            // and the same wrapper goes to both the local list and the base.
            GameObjectDestruction destuct = null;
            if (gameObjectPositions is GameObjectDestruction)
                destuct = (GameObjectDestruction)gameObjectPositions;
            else
                destuct = new GameObjectDestruction(gameObjectPositions);

            _gameObjectDestruction.Add(destuct);
            base.AddGameObject(destuct);
        }

        public List<GameObjectDestruction> GameObjectDestruction
        {
            get {return _gameObjectDestruction;}
        }

        public virtual int PointsSum
        {
            get
            {
                // Adds Points over every recorded destruction, so a result with no destructions
                // gives 0.
                var sum = 0;
                for (var i = 0; i < GameObjectDestruction.Count; i++)
                    sum += GameObjectDestruction[i].Points;

                return sum;
            }
        }
    }
}
