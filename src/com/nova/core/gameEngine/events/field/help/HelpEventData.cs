/*
 * Field event named help with no result, carrying a list of field points supplied by the caller
 * and returned as is.
 */
using System.Collections.Generic;
using com.nova.core.utils;

namespace com.nova.core.gameEngine.events.field.help
{
    public class HelpEventData : FieldEventData
    {
        private List<Point> _points;

        public HelpEventData(List<Point> points) : base("help", null)
        {
            _points = points;
        }

        public List<Point> Points
        {
            get{return _points;}
        }
    }
}
