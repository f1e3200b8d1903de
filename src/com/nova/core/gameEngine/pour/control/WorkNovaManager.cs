/*
 * Binds a SequenceManager to a Calculate that shares it. Work then refreshes the colors, clears
 * the working pool, passes in the game data and runs the calculation, after which GetNextObject
 * reads the filled pool point by point.
 */
using System.Collections.Generic;
using com.nova.core.debug;
using com.nova.core.gameEngine.events.field;
using com.nova.core.gameEngine.pour.control.calculate;
using com.nova.core.gameEngine.pour.control.data;
using com.nova.core.gameEngine.pour.control.pool;
using com.nova.core.utils;
using UnityEngine;

namespace com.nova.core.gameEngine.pour.control
{
    class WorkNovaManager : IPrint
    {
        private SequenceManager _sequenceManager;
        private Calculate _calculate;
        public WorkNovaManager()
        {
            _sequenceManager = new SequenceManager();
            _calculate = new Calculate();
            _calculate.Init(_sequenceManager);
        }
        
        public void Work(GameData gameData, List<string> colors)
        {
            _sequenceManager.UpdateColors(colors);
            _sequenceManager.ClearPoolWork();
            _calculate.UpdateData(gameData);
            _calculate.Process();
        }

        /// <summary>
        /// Returns null when nothing is held for the point; an object that has no point yet takes
        /// the requested one.
        /// </summary>
        public GameObjectPosition GetNextObject(Point point)
        {
            GameObjectPosition r =_sequenceManager.GetGameObject(point);
            if (r != null)
            {
                if (r.Point == null)
                {
                    r.UpdatePoint(point);
                }
                return r;    
            }

            return null;
        }
        
        public void AddSequence(string strSequence)
        {
            _sequenceManager.AddSequence(strSequence);
        }

        public string Print()
        {
            return _calculate.Print();
        }
    }
}
