/*
 * Process-wide singleton that tracks whether the engine is waiting, processing a tact or finished.
 * InProgress moves the status to process, and Free moves it back to wait and also dispatches a
 * free event to listeners. EndGame sets endGame, and Init returns the status to wait without
 * sending any event.
 */
using com.nova.core.events;
using com.nova.core.gameEngine.field;
using com.nova.core.utils;

namespace com.nova.core.gameEngine.externalInteraction
{
    public class TactManager : EventDispatcher
    {
        public const string STATUS_WAIT = "wait";
        public const string STATUS_PROCESS = "process";
        public const string STATUS_END_GAME = "endGame";

        public const string EVENT_FREE = "free";
        public const string EVENT_START = "start";
        public const string EVENT_END_GAME = "endGame";

        private static TactManager _tactManager;
        private string _status;
        
        private TactManager()
        {
            _status = STATUS_WAIT;
        }

        public static TactManager Instance
        {
            get
            {
                // Created lazily on first access; every later access returns the same instance.
                if (_tactManager == null)
                {
                    _tactManager = new TactManager();
                }
                return _tactManager;
            }
        }

        public void Init()
        {
            _status = STATUS_WAIT;
        }

        public void InProgress()
        {
            _status = STATUS_PROCESS;
        }

        public void Free()
        {
            _status = STATUS_WAIT;
            DispatchEvent(new Event(EVENT_FREE, null, null));
        }

        public void EndGame()
        {
            _status = STATUS_END_GAME;
        }

        public bool GamePlay
        {
            // Becomes false only after EndGame, and true again once Init, Free or InProgress sets
            // another status.
            get{return _status != STATUS_END_GAME;}
        }

        public string Status
        {
            get { return _status; }
        }
    }
}
