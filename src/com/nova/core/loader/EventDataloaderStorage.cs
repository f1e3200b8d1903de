/*
 * Event payload that collects the loaded items of one NovaLoader.load call in the order they were
 * added, with lookup by name.
 */
using System.Collections.Generic;
using com.nova.core.events;

namespace com.nova.core.loader
{
    public class EventDataloaderStorage : EventData
    {
        #region Private variables
        private List<EventDataLoader> _edl;
        #endregion

        public EventDataloaderStorage()
        {
            _edl = new List<EventDataLoader>();
        }

        #region Public methods

        public bool AddDataLoader(EventDataLoader edl)
        {
            // A null item is refused with false, and duplicate names are not checked.
            if (edl == null) {
                return false;
            }

            _edl.Add(edl);
            return true;
        }

        public EventDataLoader GetByName(string name)
        {
            // Linear scan. With repeated names the item added first wins, and an unknown name
            // gives null.
            for (int i = 0; i < _edl.Count; i++)
            {
                if(_edl[i].Name == name){
                    return _edl[i];
                }
            }
            return null;
        }

        #endregion

        #region Properties

        public List<EventDataLoader> Data
        {
            get { return _edl; }
        }
        #endregion
    }
}
