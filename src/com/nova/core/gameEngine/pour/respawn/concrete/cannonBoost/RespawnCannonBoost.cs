/*
 * Generates cannon-boost objects on a schedule that is spread over the level's moves. The settings
 * given through AddSettings supply objs, a list of names used up from its end, together with the
 * counters must, countMoves and curGen. GetObjects sets curMoves from the step and works out how
 * many objects are due. It caps that number, builds the objects through GameObjectBuilder and adds
 * their count to curGen.
 */
using System;
using System.Collections.Generic;
using com.nova.core.gameEngine.gameObjects;
using com.nova.core.gameEngine.gameObjects.builder;

namespace com.nova.core.gameEngine.pour.respawn.concrete.cannonBoost
{
    class RespawnCannonBoost : IRespawn
    {
        /// <summary>
        /// The most objects one call can produce. addStatus 1 raises the number to this value, but
        /// count and the objects left can still lower it.
        /// </summary>
        private const int COUNT_GEN_LIMIT = 2;

        private RespawnSettingsCannonBoost rscb;
        bool _isInit;

        public RespawnCannonBoost()
        {
        }

        #region IRespawn
        public  void AddSettings(RespawnSettings respawnSettings)
        {
            rscb = (RespawnSettingsCannonBoost) respawnSettings;
            _isInit = true;
        }

        public  void Clear()
        {
            rscb = null;
            _isInit = false;
        }

        public  List<GameObject> GetObjects(int count, int step, int addStatus)
        {
            if (!_isInit)
            {
                return null;
            }

            if (count == 0)
            {
                return null;
            }

            // curMoves takes the step as it is here, while the static locker uses step - 1.
            rscb.curMoves = step;

            int countGen = GetCountGen(rscb);

            if (countGen <= 0)
            {
                return null;
            }

            if (countGen > COUNT_GEN_LIMIT)
            {
				countGen = COUNT_GEN_LIMIT;
            }

            // This is reached only when the schedule already owes at least one object. So
            // addStatus 1 can raise a due count of 1 to 2, but it cannot create one when none is
            // owed.
            if (addStatus == 1)
            {
                countGen = COUNT_GEN_LIMIT;
            }

            if (rscb.objs.Count == 0)
            {
                return null;
            }
                
            if (count < countGen)
            {
                countGen = count;
            }

            if (countGen > rscb.objs.Count)
            {
                countGen = rscb.objs.Count;
            }

            List<GameObject> goList = new List<GameObject>();
            for (int i = 0; i < countGen; i++)
            {
                // Takes the last name in objs and removes it. Objects therefore come out in
                // reverse list order, and the shared settings list shrinks for later calls.
                goList.Add(GameObjectBuilder.Instance.GetGameObject(rscb.objs[rscb.objs.Count - 1]));
                rscb.objs.RemoveAt(rscb.objs.Count -1);
            }

            rscb.curGen += countGen;

            return goList;
        }
        #endregion

        private int GetCountGen(RespawnSettingsCannonBoost sls)
        {
            // Example: must 4, countMoves 20, curMoves 5 gives p7 = 25, m = 1 and mustGen = 3.
            // With curGen 1 the result is 2. Both divisions are integer divisions and truncate.
            int p7 = 100 * sls.curMoves / sls.countMoves;
            int m = sls.must * p7 / 100;
            int mustGen = sls.must - m;

            int countGen = mustGen - sls.curGen;

            return countGen;
        }

        public string Name()
        {
            return RespawnSettings.NAME_CANNON;
        }
    }
}
