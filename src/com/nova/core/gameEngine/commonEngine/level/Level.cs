/*
 * Wraps a level contract and exposes its id and move count. Moves parses the m string on every
 * read and throws if it is not an integer.
 */
using System;

using com.nova.core.dataContract.gameEngine.level;

namespace com.nova.core.gameEngine.commonEngine.level
{
    public class Level
    {
        LevelContract _lc;
        public Level(LevelContract lc)
        {
            _lc = lc;
        }

        public string Id
        {
            get { return _lc.id; }
        }
        public LevelContract LevelStruct
        {
            get { return _lc; }
        }
        public int Moves
        {
            get { return Int32.Parse(_lc.m); }
        }
    }
}
