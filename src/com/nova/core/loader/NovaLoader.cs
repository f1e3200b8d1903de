/*
 * Queues named sources and loads them all in one synchronous pass, reporting the results through
 * events. AddToLoadWebUrl rejects empty or repeated names and urls, and AddToLoadLocalUrl adds an
 * entry without those checks. load reads the queue in order: absolute http or https urls go
 * through the WebClient, and anything else is read as a file path. Each failure sends LOAD_ERROR
 * at once, with the exception as its data. The successes are gathered into one
 * EventDataloaderStorage, which is sent with LOAD_COMPLETE after the queue has been cleared.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.IO;
using com.nova.core.events;
using com.nova.core.debug;

namespace com.nova.core.loader {
    public class NovaLoader : EventDispatcher, IDisposable {

        #region Public static variables
        public static readonly string LOAD_COMPLETE = "loadComplete";
        public static readonly string LOAD_COMPLETE_ITEM = "loadCompleteItem";
        public static readonly string LOAD_ERROR = "loadError";
        #endregion

        #region Private variables
        private List<EventDataLoader> _urls;
        private WebClient _webClient;
        #endregion

        public NovaLoader() {
            _urls = new List<EventDataLoader>();
            // One WebClient serves every download, and Dispose releases it.
            _webClient = new WebClient();
        }

        #region Public methods

        public static bool IsCorrectURI(string url) {
            Uri uriResult;
            // Only absolute http and https urls count. Relative paths and other schemes go to the
            // file branch of load.
            bool result = Uri.TryCreate(url, UriKind.Absolute, out uriResult)
                && (uriResult.Scheme == Uri.UriSchemeHttp || uriResult.Scheme == Uri.UriSchemeHttps);
            return result;
        }

        public bool AddToLoadWebUrl(string name, string url) {

            // Checks run in this order: empty url or name, repeated url, repeated name. A failure
            // is logged and returns false, and nothing is queued.
            if (String.IsNullOrEmpty(url) || String.IsNullOrEmpty(name)) {
                Log.ErrorMsg("Loader", "url or name is invalid: " + url + ", " + name);
                return false;
            }

            if (ContainsUrl(url)) {
                Log.ErrorMsg("Loader", "url is exists: " + url);
                return false;
            }

            if (ContainsName(name)) {
                Log.ErrorMsg("Loader", "name is exists: " + name);
                return false;
            }

            urls.Add(new EventDataLoader(name, url));
            return true;
        }

        public bool AddToLoadLocalUrl(string name, string url) {
            // No empty or duplicate checks are made here. A repeated name can therefore be queued,
            // and GetByName on the result then returns the first one loaded.
            urls.Add(new EventDataLoader(name, url));
            return true;
        }

        public bool load() {
            EventDataloaderStorage response = new EventDataloaderStorage();
            EventDataLoader curER;
            byte[] curData = new byte[1];

            for (int i = 0; i < urls.Count; i++) {

                if(IsCorrectURI(urls[i].Url)){
                    try {
                        curData = _webClient.DownloadData(urls[i].Url); 
                    } catch (WebException ex) {
                        curER = new EventDataLoader(urls[i].Name, urls[i].Url);
                        curER.initData(ex);
                       
                        DispatchEvent(new Event(LOAD_ERROR, curER, new EventInitiators()));
                        continue;
                    }
                } 
                else {
                    try {
                        curData = File.ReadAllBytes(urls[i].Url);
                    } catch (Exception ex) {
                        curER = new EventDataLoader(urls[i].Name, urls[i].Url);
                        curER.initData(ex);
                        DispatchEvent(new Event(LOAD_ERROR, curER, new EventInitiators()));
                        continue;
                    }
                }

                // A new item is made for the successful result, so the queued entries never carry
                // data.
                curER = new EventDataLoader (urls[i].Name, urls[i].Url);
                curER.initData(curData);
                response.AddDataLoader(curER);
            }
            // The queue is cleared before LOAD_COMPLETE, so handlers see CountAddedUrls as 0.
            urls.Clear();
            DispatchEvent(new Event(LOAD_COMPLETE, response, new EventInitiators()));

            // Returns true even when every item failed. Failures show only in LOAD_ERROR events.
            return true;
        }

        // Проверка, есть ли такой url в выборке.
        public bool ContainsUrl(string url) {
            for (int i = 0; i < urls.Count; i++) {
                if (urls[i].Url == url) {
                    return true;
                }
            }
            return false;
        }

        // Проверка, есть ли такой name в выборке.
        public bool ContainsName(string name)
        {
            for (int i = 0; i < urls.Count; i++)
            {
                if (urls[i].Name == name)
                {
                    return true;
                }
            }
            return false;
        }


        #region Dispose

        /// <summary>
        /// The usual dispose pattern: it releases the WebClient and stops finalization.
        /// </summary>
        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool val) {
            if (val) {
                _webClient.Dispose();
            }
        }

        #endregion

        #endregion

        #region Properties
        public int CountAddedUrls {
            get { return _urls.Count; }
        }

        private List<EventDataLoader> urls {
            get { return _urls; }
            set { _urls = value; }
        }

        #endregion
    }
}
