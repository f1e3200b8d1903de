/*
 * Tracks one level goal: an id, a required count, the progress so far, and the object ids that
 * count toward it. Progress only grows, through AddTarget or AddComposite, and may exceed the
 * requirement. Complete compares the raw value, while CurrentTargetZeroing caps it for display and
 * percentages. InitCollection must run before IsCollection or GetCollectionIds is used.
 */
using System;
using System.Collections.Generic;
using com.nova.core.gameEngine.gameObjects;
using com.nova.core.debug;

namespace com.nova.core.gameEngine.field.targets
{
    public class Target : ICloneable, IPrint
    {
        /// <summary>
        /// Position among the level's targets; it stays 0 until UpdateIndex is called and is
        /// written onto credited objects.
        /// </summary>
        private int _index;

        private string _idTarget;
        private int _countTarget;   //общее 
        private int _currentTarget; //выполнено
        private List<string> _collection;   //какие id картинок, могут принадлежать данному таргету

        //для композитов
        private List<string> _compositeItems;  //для контроля композитов
       

        public Target(string idTarget, int countTarget)
        {            
            _idTarget = idTarget;
            _countTarget = countTarget;
            _currentTarget = 0;

            _compositeItems = new List<string>();
           
        }

        public bool AddTarget(int count)
        {
            // No cap is applied here: a count of 5 can reach 7, and Complete stays true.
            _currentTarget += count;
            return Complete;
        }

        public void UpdateIndex(int index)
        {
            _index = index;   
        }

        internal void InitCollection(List<string> collection)
        {
            // The list is stored, not copied; FlowCreateTargets passes in a fresh copy from
            // TargetConfig.
            _collection = collection;
        }

        internal bool IsCollection(string idObject)
        {
            for (int i = 0; i < _collection.Count;i++ )
            {
                if (_collection[i].Equals(idObject))
                {
                    return true;
                }
            }
            return false;
        }

        public int Percent
        {
            get
            {
                // Integer math giving the share left. Example: 1 of 3 gives 33, so 67 is returned.
                // A CountTarget of 0 makes this division throw DivideByZeroException.
                int v = CurrentTargetZeroing * 100 / CountTarget;
                v = 100 - v;

                return v;
            }
        }

        //--------для композитов
        internal bool AddComposite(string compositeId)
        {
            for(int i=0;i<_compositeItems.Count;i++)
            {
                // Returns false and adds no progress when the head was already counted.
                if (_compositeItems[i] == compositeId) return false;
            }
            _compositeItems.Add(compositeId);
            AddTarget(1);
            return true;
        }

        //---------
        internal List<string> GetCollectionIds()
        {
            // Returns a copy, so callers can change it without affecting the target.
            List<string> ids = new List<string>();
            for (int i = 0; i < _collection.Count; i++)
            {
                ids.Add(_collection[i]);
            }

            return ids;
        }

        //---------
        public object Clone()
        {
            // Progress and index are copied, but the collection and composite ids are not, so
            // IsCollection on a clone has no list to search.
            Target target = new Target(IdTarget, CountTarget);
            target.UpdateIndex(Index);
            target._currentTarget = this._currentTarget;
            return target;
        }

        public Target CloneTarget
        {
            get
            {
                return (Target)Clone();
            }
        }

        public bool Complete
        {
            get
            {
                return CurrentTarget >= CountTarget;
            }
        }

        public string IdTarget
        {
            get
            {
                return _idTarget;
            }
        }
      
        public int CountTarget
        {
            get
            {
                return _countTarget;
            }
        }

        public int CurrentTarget
        {
            get
            {
                return _currentTarget;
            }
        }

        public int CurrentTargetZeroing
        {
            get
            {
                // Caps progress at CountTarget; for example, 7 of 5 reads as 5.
                return CurrentTarget > CountTarget?CountTarget:CurrentTarget;
            }
        }

        public int Index
        {
            get
            {
                return _index;
            }
        }

        public string Print()
        {
            // Produces a line such as "name: 5/5  0%", where the percent is the share remaining.
            string name = GOIdentity.GetNameById(IdTarget);

            string s = name + ": " + CurrentTargetZeroing + "/" + CountTarget;

            s += "  " + Percent + "%";

            return s;
        }
        
     
    }
}
