/*
 * In-memory list of levels, filled through AddLevel and searched by id with a linear scan.
 * GetLevelInfo builds the level's field with a field builder to obtain its targets, then pairs
 * them with the stored scores.
 */
using System.Collections.Generic;

using com.nova.core.dataContract.gameEngine.level;
using com.nova.core.gameEngine.@field.fieldBuilders;

namespace com.nova.core.gameEngine.commonEngine.level
{
    public class LevelStorage
    {
        List<Level> _levels;
        public LevelStorage()
        {
            _levels = new List<Level>();
        }

        /// <summary>
        /// Always succeeds, and repeated ids are accepted; GetLevelById then returns the first
        /// level added with that id.
        /// </summary>
        public bool AddLevel(LevelContract lc)
        {
            Level level = new Level(lc);
            _levels.Add(level);
            return true;
        }

        public Level GetLevelById(string id)
        {
            for (int i = 0; i < _levels.Count; i++)
            {
                if (_levels[i].Id.Equals(id))
                {
                    return _levels[i];
                }
            }
            return null;
        }

        public LevelInfoStart GetLevelInfo(string levelId)
        {
            // A null, empty or unknown id gives null before any field is built.
            if (levelId == null || levelId == string.Empty)
            {
                return null;
            }

            Level level = GetLevelById(levelId);
            if (level == null)
            {
                return null;
            }

            FieldBuilderContex builder = new FieldBuilderContex();
            builder.CreateField(levelId);
            return new LevelInfoStart(builder.FieldBuilderStrategy.LevelTargets, level.LevelStruct.s);
        }
    }
}
