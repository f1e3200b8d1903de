/*
 * Pour result with no before or after field. It holds one pour way, where a later AddPourWay
 * replaces any earlier one, plus the base positions.
 */
using com.nova.core.gameEngine.pour;

namespace com.nova.core.gameEngine.events.field.pour
{
    public class ResultPour : Result
    {
        private PourWay _pourWay;

        public ResultPour() : base(null, null){}

        public void AddPourWay(PourWay pourWay)
        {
            _pourWay = pourWay;
        }

        public override string Print()
        {
            // Joins "id: point" for each position with no separator between entries; an empty list
            // gives an empty string.
            var p = string.Empty;
            for (var i = 0; i < GameObjectPositions.Count; i++)
            {
                p += GameObjectPositions[i].GameObject.BaseProperties.Id;
                p += ": ";
                p += GameObjectPositions[i].Point.Print();
            }

            return p;
        }

        public PourWay PourWay
        {
            get{return _pourWay;}
        }
    }
}
