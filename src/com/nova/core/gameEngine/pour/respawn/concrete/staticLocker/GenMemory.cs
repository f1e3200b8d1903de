/*
 * Works out how many locker points the static-locker generator owes at the current move and turns
 * them into random locker objects. GenProcess gets the owed points from the settings counters and
 * shifts them by addStatus. GetObjects then draws levels with NovaRandom.Num(1, maxLockerLevel)
 * and takes each level off the points. Each object also uses up one cell, and drawing stops when
 * either the points or the cells run out.
 */
using System.Collections.Generic;
using com.nova.core.gameEngine.pour.respawn.concrete;
using com.nova.core.debug;
using com.nova.core.gameEngine.gameObjects;
using com.nova.core.gameEngine.gameObjects.builder;
using com.nova.core.gameEngine.gameObjects.properties;
using com.nova.core.gameEngine.gameObjects.properties.concrete;
using com.nova.core.dataContract.gameEngine.level;
using com.nova.core.utils;

namespace com.nova.core.gameEngine.pour.respawn.concrete.staticLocker
{
    class GenMemory
    {
        public GenMemory()
        {
        }

        public List<GameObject> GenProcess(RespawnSettingsStaticLocker sls, int countCells, int addStatus)
        {
            int countMyGen = GetCountGen(sls);

            // addStatus -1 lowers the owed points by one. addStatus 1 raises them by one and lifts
            // any result of zero or less to 1, so a forced request always gives at least one
            // object.
            if (addStatus == -1)
            {
                countMyGen--;
            }
            else if (addStatus == 1)
            {
                countMyGen++;
                                
                if (countMyGen <= 0)
                {
                    countMyGen = 1;
                }
            }

            return GetObjects(sls, countMyGen, countCells);
        }

        private int GetCountGen(RespawnSettingsStaticLocker sls)
        {
            // Example: mustGenerateCount 6, countMoves 30, curMoves 10 gives p7 = 33, m = 1 and m2
            // = 5. With curGen 2 the result is 3.
            int p7 = 100 * sls.curMoves / sls.countMoves;
            int m = sls.mustGenerateCount * p7 / 100;
            int m2 = sls.mustGenerateCount - m;

            int countMyGen = m2 - sls.curGen;

            return countMyGen;
        }

        private List<GameObject> GetObjects(RespawnSettingsStaticLocker sls, int points, int countCells)
        {
            List<GameObject> goList = new List<GameObject>();

            if (points <= 0)
            {
                return goList;
            }

            GameObject go;
            int countLockerPoints = 0;
            // The loop body runs at least once, so it produces one object even when countCells is
            // already zero. A drawn level larger than the points left still counts in full.
            while(true)
            {
                countLockerPoints = NovaRandom.Instance.Num(1, sls.maxLockerLevel);
                points -= countLockerPoints;
                countCells--;

                go = GetObj(countLockerPoints);

                goList.Add(go);
                if (points <= 0 || countCells <= 0)
                    break;
            }
                                    
            return goList;
        }

        private GameObject GetObj(int level)
        {
            string name = null;
            // Levels 1, 2 and 3 map to the ids k, km and kh. Any other level goes to the default
            // branch.
            switch (level)
            {
                case 1:
                    name = "k";
                    break;
                case 2:
                    name = "km";
                    break;
                case 3:
                    name = "kh";
                    break;
                default:
                    name = string.Empty;
                    break;
            }
            return GameObjectBuilder.Instance.GetGameObject(name);
        }
    }
}
