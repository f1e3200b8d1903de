/*
 * Keeps the most recent generated layout so a new one can be checked against it. AddGen replaces
 * the stored snapshot with each entry's CloneGameObjectPosition, and IsIdenticalLastGenerate
 * counts how many new positions match a stored one by point and object id. IsLastGenerate reports
 * whether a pattern or a move step has been recorded.
 */
using System;
using System.Collections.Generic;

using com.nova.core.gameEngine.gameObjects;
using com.nova.core.gameEngine.pour.control.fun;
using com.nova.core.gameEngine.events.@field;
using com.nova.core.utils;




namespace com.nova.core.gameEngine.pour.control.calculate.data
{
    class LastGenerate
    {
       
        DetectedPatternPotential _dpp;
        /// <summary>
        /// Gets each object passed to AddObject.
        /// </summary>
        List<GameObject> _poolObjects = new List<GameObject>();
        /// <summary>
        /// -1 means that no move step has been recorded, and IsLastGenerate depends on that.
        /// </summary>
        int _moveStep= -1;
        public bool wasPlayOn;
       
         /// <summary>
         /// Null until the first AddGen.
         /// </summary>
         List<GameObjectPosition> _lastGen;

        public void AddObject(GameObject gameObject)
        {
            _poolObjects.Add(gameObject); 
        }

        public DetectedPatternPotential DPP
        {
            get { return _dpp; }
        }


        public int MoveStep
        {
            get { return _moveStep; }
            set { _moveStep = value; }
           
        }

        public bool IsIdenticalLastGenerate(List<GameObjectPosition> gen)
        {
            // Without a snapshot, or with an empty input, the result is never a match.
            if (_lastGen == null || gen.Count==0)
            {
                return false;
            }

            int count = 0;
            for (int i = 0; i < gen.Count; i++)
            {
                for (int j = 0; j < _lastGen.Count; j++)
                {
                    // A pair matches only when both the point and BP.Id are equal; duplicates in
                    // the snapshot can count one new entry more than once.
                    if (Point.Equals(gen[i].Point, _lastGen[j].Point) && gen[i].BP.Id == _lastGen[j].BP.Id)
                    {
                        count++;             
                    }

                }
            }

            // One mismatch is allowed: 2 matches out of 3 count as identical, and so does a single
            // entry with no match.
            if (count >= gen.Count-1)
            {
                return true;
            }

            return false;

        }
        public void AddGen(List<GameObjectPosition> gen)
        {
            // The existing list is cleared and reused, so the snapshot holds only the latest
            // layout.
            if (_lastGen != null)
            {
                _lastGen.Clear();
            }
            else
            {
                _lastGen = new List<GameObjectPosition>();
            }

            for (int i = 0; i < gen.Count; i++)
            {              
                // Stores each entry's CloneGameObjectPosition rather than the caller's entry.
                _lastGen.Add(gen[i].CloneGameObjectPosition);
            }
            
        }
        public bool IsLastGenerate
        {
            get
            {
                // False only when no pattern is set and MoveStep is still -1.
                if (DPP == null && MoveStep==-1)
                {
                    return false;
                }

                return true;
            }
        }

    }
}
