/*
 * Destruction result for a combo swap that extends the effect result with a second initiator and a
 * settable effect point.
 */
using com.nova.core.utils;
using com.nova.core.gameEngine.field;

namespace com.nova.core.gameEngine.events.field.destruction
{
    public class ResultDestructionComboSwap : ResultDestructionEffect
    {
        private Point _pointEffect;
        private GameObjectPosition _initiator2;

        public ResultDestructionComboSwap(Field before, Field after) : base(before, after){}

        public void AddInitiator2(GameObjectPosition gameObject)
        {
            // The first non-null second initiator wins and later calls change nothing; a null
            // argument leaves the slot open for a later call.
            if (_initiator2 != null)
                return;

            _initiator2 = gameObject;
        }

        public Point PointEffect
        {
            get { return _pointEffect; }
            set { _pointEffect = value; }
        }

        public GameObjectPosition Initiator2
        {
            get {return _initiator2;}
        }
    }
}
