/*
 * Swap request between two field points, built either from coordinates or from Point objects. Both
 * constructors go through Init, which logs and throws when either point is null. The flags then
 * default to a real swap with event dispatch, and UseCheckOnly or WithoutDispatchEvent switch them
 * after construction.
 */
using com.nova.core.debug;
using com.nova.core.utils;

namespace com.nova.core.gameEngine.externalInteraction
{
    public class SwapUser : Interaction
    {
        private Point _p1;
        private Point _p2;
        private bool _checkOnly;
        private bool _cheat;
        private bool _withDispatchEvent;

        public SwapUser(int x1, int y1, int x2, int y2, bool cheat=false) : base(INTERACT_SWAP)
        {
            // The coordinate form always builds new Points, so it never trips the null check.
            Init(new Point(x1,y1), new Point(x2,y2), cheat);
        }

        public SwapUser(Point p1, Point p2, bool cheat=false) : base(INTERACT_SWAP)
        {
            Init(p1, p2, cheat);
        }

        private void Init(Point p1, Point p2, bool cheat)
        {
            if (p1 == null || p2 == null)
            {
                Log.ErrorMsg("SwapUser", "point is invalid.");
                throw new System.Exception("point is invalid.");
            }

            _p1 = p1;
            _p2 = p2;
            // Init resets the flags, so the mode setters only take effect when called after
            // construction.
            _checkOnly = false;
            _cheat = cheat;
            _withDispatchEvent = true;
        }

        public void UseCheckOnly()
        {
            _checkOnly = true;
        }

        public void WithoutDispatchEvent()
        {
            _withDispatchEvent = false;
        }

        public bool CheckOnly
        {
            get{return _checkOnly;}
        }

        public Point P1
        {
            get {return _p1;}
        }

        public Point P2
        {
            get {return _p2;}
        }

        public bool Cheat
        {
            get {return _cheat;}
        }

        public bool withDispatchEvent
        {
            get {return _withDispatchEvent;}
        }
    }
}
