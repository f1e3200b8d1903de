/*
 * Event payload for one load item. It holds the name and url given at construction, and after
 * initData it holds either the loaded bytes or the exception from a failed load, as NovaLoader
 * fills it in.
 */
using com.nova.core.events;

namespace com.nova.core.loader {
    public class EventDataLoader : EventData{
        #region Private vaiables
        private string _name;
        private string _url;
        private object _data;
        #endregion

        public EventDataLoader(string name, string url) {
            _name = name;
            _url = url;
        }

        #region Public methods

        /// <summary>
        /// Always returns true. The object is stored whatever its type.
        /// </summary>
        public bool initData(object loadData) {
            _data = loadData;
            return true;
        }
        #endregion

        #region Properties
        public string Name {
            get { return _name; }
        }

        public string Url {
            get { return _url; }
        }

        public object Data {
            get { return _data; }
        }

        #endregion
    }
}
