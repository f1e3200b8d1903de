/*
 * Pairs a near-miss point list with its base point, and exposes both through read-only properties.
 */
using System.Collections.Generic;
using com.nova.core.utils;

namespace com.nova.core.gameEngine.match.combinations.patterns
{
	public class PatternPreComb
	{
		private List<Point> _preCombs;
		private Point _basePoint;
	
		public PatternPreComb (List<Point> preCombs, Point basePoint)
		{
			// Keeps the list reference as given, so later changes the caller makes to it show
			// through PreCombs.
			_preCombs = preCombs;
			_basePoint = basePoint;
		}
		
		public List<Point> PreCombs {
			get {
				return _preCombs;
			}
		}		
		
		public Point BasePoint {
			get {
				return _basePoint;
			}
		}
	}
}
