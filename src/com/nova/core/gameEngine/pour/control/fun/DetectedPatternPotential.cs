/*
 * Extends a detected pattern with two things: the color it was searched for, and how many of its
 * field cells hit the caller's wanted points. FlowGenerateCombo sets both values and ranks
 * patterns by that count.
 */
using System.Collections.Generic;
using com.nova.core.gameEngine.commonEngine.combinations;
using com.nova.core.utils;

namespace com.nova.core.gameEngine.pour.control.fun
{
	class DetectedPatternPotential : DetectedPattern
	{
		private string _itemId;
		private int _countColor;
		private string _color;
		
		public DetectedPatternPotential(DetectedPattern detectedPattern) 
			: base(detectedPattern.Name, detectedPattern.Sequence, detectedPattern.OriginCombination, detectedPattern.SequenceInField)
		{
		}

		public DetectedPatternPotential(string name, List<Point> sequence, List<Point> originalCombination, List<Point> sequenceInField)
			: base(name , sequence , originalCombination , sequenceInField)
		{
			
		}

		/// <summary>
		/// ItemId is "b" followed by the color, so it stays null until this runs.
		/// </summary>
		public void SetColor(string color)
		{
			_color = color;
			_itemId = "b" + color;
		}

		public string Color
		{
			get 
			{
				return _color;
			}
		}

		public int CountInField 
		{
			get
			{
				return _countColor;
			}
			set
			{
				_countColor = value;
			}
		}

		public string ItemId
		{
			get 
			{
				return _itemId;
			}
		}
	}
}
