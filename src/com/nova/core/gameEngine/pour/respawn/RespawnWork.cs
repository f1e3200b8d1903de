/*
 * Keeps one shared pool of respawn generators, sets them up for each level and asks them in turn
 * for new game objects. StartLevel builds the settings list from the field, the level contract and
 * the colours present, and UpdateSettings gives each entry to the generator whose Name matches it.
 * GetObjects then asks the pool in insertion order, so the static-locker generator is asked before
 * the cannon-boost one. The count still owed gets smaller by the number each generator returns,
 * and the loop stops once nothing more is owed.
 */
using System;
using System.Collections.Generic;
using com.nova.core.debug;
using com.nova.core.dataContract.gameEngine.level;
using com.nova.core.gameEngine.@field;
using com.nova.core.gameEngine.gameObjects;
using com.nova.core.gameEngine.pour.respawn.concrete;
using com.nova.core.gameEngine.pour.respawn.concrete.staticLocker;
using com.nova.core.gameEngine.pour.respawn.concrete.cannonBoost;
using com.nova.core.gameEngine.gameObjects.builder;
using com.nova.core.gameEngine.gameObjects.properties;
using com.nova.core.gameEngine.gameObjects.properties.concrete;

namespace com.nova.core.gameEngine.pour.respawn
{
    class RespawnWork
    {
        /// <summary>
        /// Created lazily by the Instance getter on first access, with no locking.
        /// </summary>
        private static RespawnWork _instance;

        #region Private variables
        private List <IRespawn> _respawnsPool;
        private FlowCreateRespawnSettings _fcrs;
        #endregion

        private RespawnWork()
        {
            _respawnsPool = new List<IRespawn>();
            _fcrs = new FlowCreateRespawnSettings();

            // Pool order is the order of priority in GetObjects: an earlier generator gets the
            // first claim on the requested count.
            _respawnsPool.Add(new RespawnStaticLocker());
            _respawnsPool.Add(new RespawnCannonBoost());
        }

        public static RespawnWork Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new RespawnWork();
                }

                return _instance;
            }
        }

        public void StartLevel(Field field, LevelContract lc, List<string> colorsInField)
        {
            List<RespawnSettings> rSettings = _fcrs.CreateSettings(field, lc, colorsInField);
            UpdateSettings(rSettings);
        }

        #region Public methods
        public void UpdateSettings(List<RespawnSettings> rSettings)
        {
            // Clearing first means any generator that gets no entry from the new list stays
            // uninitialised, and its GetObjects returns null.
            Clear();

            for (int i = 0; i < rSettings.Count; i++)
            {
                for (int j = 0; j < _respawnsPool.Count; j++)
                {
                    // Only the first generator with the same name gets the entry. A later entry
                    // with that name replaces the earlier one, because both generators overwrite
                    // their settings in AddSettings.
                    if (rSettings[i].Name.Equals(_respawnsPool[j].Name()))
                    {
                        _respawnsPool[j].AddSettings(rSettings[i]);
                        break;
                    }                    
                }
            }
        }        

        private void Clear()
        {
            for (int i = 0; i < _respawnsPool.Count; i++)
            {
                _respawnsPool[i].Clear();
            }
        }

        public List<GameObject> GetObjects(int count, int step, int addStatus)
        {
            List<GameObject> goListcur = null;
            List<GameObject> goListAll = new List<GameObject>();

            // A zero count returns an empty list, not null, without asking any generator.
            if (count == 0)
            {
                return goListAll;
            }

            for (int i = 0; i < _respawnsPool.Count; i++)
            {
                goListcur = _respawnsPool[i].GetObjects(count, step, addStatus);

                if (goListcur == null)
                {
                    continue;
                }

                for (int j = 0; j < goListcur.Count; j++)
                {
                    goListAll.Add(goListcur[j]);
                }

                // Example: count 3, the first generator returns 2, so the next one is asked for 1.
                // A null result is skipped and leaves count unchanged.
                count -= goListcur.Count;

                if (count <= 0)
                {
                    break;
                }
            }            

            return goListAll;
        }

        #endregion
    }
}
