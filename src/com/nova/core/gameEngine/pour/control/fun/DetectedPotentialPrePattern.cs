/*
 * Read-only pairing of a detected pattern with a color and the number of its field cells already
 * in that color, built and ranked by FlowSearchPotentialPreCombination.
 */
using com.nova.core.gameEngine.commonEngine.combinations;

namespace com.nova.core.gameEngine.pour.control.fun
{
	public class DetectedPotentialPrePattern
	{
		DetectedPattern _detectedPattern;
		int _countColor;
		string _color;
		
		public DetectedPotentialPrePattern(DetectedPattern detectedPattern, int count, string color)
		{
			_detectedPattern = detectedPattern;
			_countColor = count;
			_color = color;
		}
		
		public DetectedPattern Pattern
		{
			get 
			{
				return _detectedPattern;
			}
		}

		public int CountColor
		{
			get 
			{
				return _countColor;
			}
		}
		
		public string Color
		{
			get 
			{
				return _color;
			}
		}
	}
}
