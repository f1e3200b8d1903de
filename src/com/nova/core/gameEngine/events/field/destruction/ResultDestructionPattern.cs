/*
 * Destruction result for a matched pattern. It carries the pattern name and an optional color, and
 * prints as the name followed by each position's point.
 */
using com.nova.core.gameEngine.field;

namespace com.nova.core.gameEngine.events.field.destruction
{
    public class ResultDestructionPattern : ResultDestruction
    {
        private string _patternName;
        private string _color;

        public ResultDestructionPattern(Field before, Field after, string patternName) : base(before, after)
        {
            _patternName = patternName;
        }

        public override string Print()
        {
            // For example, a pattern with two positions prints as "name; p1 p2 " with a trailing
            // space, and one with no positions prints as "name; ".
            var p = PatternName + "; ";

            for (var i = 0; i < GameObjectPositions.Count; i++)
            {
                p += GameObjectPositions[i].Point.Print();
                p += " ";
            }

            return p;
        }

        public string Color
        {
            set{_color = value;}
            get{return _color;}
        }

        public string PatternName
        {
            get{return _patternName;}
        }
    }
}
