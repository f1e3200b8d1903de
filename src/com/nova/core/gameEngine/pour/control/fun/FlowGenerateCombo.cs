/*
 * Finds a combination worth creating for given colors and wanted field points. Work clears three
 * buckets and runs a SearchPotentialCombo per color, with CheckOnePattern as the callback that
 * fills the buckets. It then sorts each bucket and returns what Pattern selects. Pattern's choice
 * depends on whether "line5" patterns were requested.
 */
using System.Collections.Generic;
using com.nova.core.gameEngine.commonEngine.combinations;
using com.nova.core.gameEngine.field;
using com.nova.core.gameEngine.match.combinations;
using com.nova.core.utils;
using com.nova.core.gameEngine;

namespace com.nova.core.gameEngine.pour.control.fun
{
	class FlowGenerateCombo
	{
		List<DetectedPatternPotential> _patternsColor;
		List<DetectedPatternPotential> _patternsWithoutColor;
		List<DetectedPatternPotential> _patterns5Line;

		List<string> _comboColor;
		List<Point> _needPoints;
		/// <summary>
		/// Fixed by the constructor; makes Pattern favour "line5" patterns and colored patterns of
		/// at least four cells.
		/// </summary>
		bool _5Line;
		string _curSearchColor;
		
		public FlowGenerateCombo(bool fiveLine)
		{
			_5Line = fiveLine;
		}
		
		public DetectedPatternPotential Work(Field field, List<string> color, List<Point> needPoints)
		{
			_patternsColor = new List<DetectedPatternPotential>();
			_patternsWithoutColor = new List<DetectedPatternPotential>();
			_patterns5Line = new List<DetectedPatternPotential>();
			
			_comboColor = color;
			_needPoints = needPoints;
			
			SearchPatterns(field);
			Sort(_patternsColor);
			Sort(_patternsWithoutColor);
			Sort(_patterns5Line);
			return Pattern;
		}

		public void SearchPatterns(Field field)
		{
			SearchPotentialCombo spc = new SearchPotentialCombo();
			Match3Combination m3c = new Match3Combination();
			// The color loop ends early once more than ten patterns touch the wanted points.
			spc.Init(CheckOnePattern, true);

			List<List<Point>> onePattern;
			for (int i = 0; i < _comboColor.Count; i++) 
			{								
				spc.SetMainColor(_comboColor[ i ]);
				_curSearchColor = _comboColor[ i ];
				onePattern = spc.GetCombinations(field);
				if (_patternsColor.Count > 10)
				{
					return;
				}
			}
		}
		
		/// <summary>
		/// Each pattern Match3Combination finds is tagged with the current color and filed into a
		/// bucket. "line5" is filed by name; the rest by whether any wanted point is hit. Returns
		/// true once the colored bucket exceeds ten.
		/// </summary>
		bool CheckOnePattern (List<Point> lp)
		{
			List<DetectedPattern> ld;
			DetectedPatternPotential dp;
			Match3Combination m3c = new Match3Combination();
			for (int i = 0; i < lp.Count; i++) 
			{
				ld = m3c.FoundPatternsByCombination (lp);

				for (int j = 0; j < ld.Count; j++) 
				{
					dp = new DetectedPatternPotential (ld [j]);
					dp.SetColor (_curSearchColor);
					CountPointsInField (dp);

					if (dp.Name == "line5")
					{
						_patterns5Line.Add(dp);
					}
					else if (dp.CountInField > 0)
					{
						_patternsColor.Add(dp);
					}
					else
					{
						_patternsWithoutColor.Add(dp);
					}

					if (_patternsColor.Count > 10)
					{
						return true;
					}
				}
			}
			return false;
		}

		void CountPointsInField(DetectedPatternPotential dpp)
		{
			int count = 0;
			for (int i = 0; i < dpp.SequenceInField.Count; i++) 
			{
				if (Point.Contains(_needPoints, dpp.SequenceInField[i]))
				{
					count++;
				}
			}
			dpp.CountInField = count;
		}

		/// <summary>
		/// More wanted points first, then longer field sequence; List.Sort is unstable, so ties
		/// have no guaranteed order.
		/// </summary>
		void Sort(List<DetectedPatternPotential> list)
		{
			list.Sort(delegate(DetectedPatternPotential dp1, DetectedPatternPotential dp2) 
			          {
				if (dp1.CountInField > dp2.CountInField)
				{
					return -1;
				}
				else if (dp1.CountInField < dp2.CountInField)
				{
					return 1;
				}
				
				if (dp1.SequenceInField.Count > dp2.SequenceInField.Count)
				{
					return -1;
				}
				else if (dp1.SequenceInField.Count < dp2.SequenceInField.Count)
				{
					return 1;
				}
				
				return 0;
			}
			);
		}

		/// <summary>
		/// With fiveLine, selection runs: "line5", then the best colored pattern only if it spans
		/// four or more field cells, then the best uncolored one. Without fiveLine, the best
		/// colored pattern wins, else the middle uncolored one at Count / 2, e.g. index 2 of 5.
		/// Null when no bucket qualifies.
		/// </summary>
		public DetectedPatternPotential Pattern
		{
			get 
			{
				if (_5Line && _patterns5Line.Count > 0)
				{
					return _patterns5Line[0];
				}

				if (_patternsColor.Count != 0) 
				{
					if (!_5Line)
					{
						return _patternsColor[0];
					}
					
					if (_patternsColor[0].SequenceInField.Count >= 4)
					{
						return _patternsColor[0];
					}
				}

				if (_patternsWithoutColor.Count == 0)
				{
					return null;
				}

				if (_5Line)
				{
					return _patternsWithoutColor[0];
				}

				int mid = _patternsWithoutColor.Count / 2;
				return _patternsWithoutColor[ mid ];
			}
		}
	}
}
