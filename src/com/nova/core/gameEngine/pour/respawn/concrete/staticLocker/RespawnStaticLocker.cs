/*
 * Connects GenMemory to the IRespawn contract. It keeps the level's settings and passes the step,
 * the requested count and addStatus on to GenMemory. It then adds the level of each returned
 * object to curGen, so later calls owe fewer points.
 */
using System.Collections.Generic;
using com.nova.core.gameEngine.gameObjects;
using com.nova.core.gameEngine.gameObjects.properties;
using com.nova.core.gameEngine.gameObjects.properties.concrete;

namespace com.nova.core.gameEngine.pour.respawn.concrete.staticLocker
{
    class RespawnStaticLocker : IRespawn
    {
        private RespawnSettingsStaticLocker _sls;
        private GenMemory _gm;
        private bool _isInit;

        public RespawnStaticLocker()
        {
            _gm = new GenMemory();
        }
        
        public List<GameObject> GetObjects(int count, int step, int addStatus)
        {
            if (!_isInit)
            {
                return null;
            }

            _sls.curMoves = step - 1; // Так как спаун делается после движения. необходимо сместить счетчик на 1 вниз.

            // count is passed on as the cell limit, so the result size stays within count whenever
            // count is positive.
            List<GameObject> goList = _gm.GenProcess(_sls, count, addStatus);

            GOPLevel gopl;
            for (int i = 0; i < goList.Count; i++)
            {
                gopl = GOPProxy.GetGOPLevel(goList[i]);

                if (gopl == null)
                {
                    continue;
                }

                // curGen counts locker levels, not objects: two objects of level 2 add 4. An
                // object without a GOPLevel adds nothing.
                _sls.curGen += gopl.CurLevel;
            }

            return goList;
        }

        public void AddSettings(RespawnSettings respawnSettings)
        {
            _sls = (RespawnSettingsStaticLocker) respawnSettings;

            _isInit = true;
        }

        public string Name()
        {
            return RespawnSettings.NAME_STATIC_LOCKER;
        }

        public void Clear()
        {
            // After this, GetObjects returns null until AddSettings is called again.
            _isInit = false;
        }
    }
}
