/*
 * Destruction entry for an object that has levels. At construction it captures the current level
 * index and the names of the current and next lower levels. It awards points only when the object
 * is at level 0.
 */
using com.nova.core.gameEngine.events.@field;
using com.nova.core.gameEngine.gameObjects;
using com.nova.core.utils;
using com.nova.core.gameEngine.gameObjects.properties;
using com.nova.core.gameEngine.gameObjects.properties.concrete;
using com.nova.core.gameEngine.gameObjects.behavior.concrete.destroy;

namespace com.nova.core.gameEngine.events.@field.destruction
{
    public class GameObjectPositionLevel : GameObjectDestruction
    {
        private string _oldLevel;
        private string _newLevel;
        private int _curLevel;

        public GameObjectPositionLevel(GameObject gameObject, Point point) :base(gameObject, point)
        {
            InitLevel(gameObject);
        }
        public GameObjectPositionLevel(GameObjectPosition gop) : base(gop.GameObject, gop.Point)
        {
            InitLevel(gop.GameObject);
        }

        /// <summary>
        /// Expects a "level" property of type GOPLevel; a missing property or a different type
        /// throws. For current level 2, the old name is Levels[2] and the new one is Levels[1]. At
        /// level 0, the new name is empty. An index outside Levels throws.
        /// </summary>
        private void InitLevel(GameObject go)
        {
            GOPLevel level = (GOPLevel)go.GetProperty("level");
            _curLevel = level.CurLevel;
            _oldLevel = level.Levels[CurLevel];
            if (CurLevel == 0)
            {
                _newLevel = string.Empty;
                return;
            }
            _newLevel = level.Levels[CurLevel - 1];
        }

        /// <summary>
        /// A hit that only lowers the level scores 0.
        /// </summary>
        public override int Points
        {
            get
            {
                if (!IsDestruct)
                {
                    return 0;
                }
                return base.Points;
            }
        }

        public string OldLevel
        {
            get { return _oldLevel; }
        }
        public string NewLevel
        {
            get { return _newLevel; }
        }
        public int CurLevel
        {
            get { return _curLevel; }
        }
        public bool IsDestruct
        {
            get
            {
                return CurLevel == 0;
            }
        }
    }
}
