/*
 * Ranks pre-combination patterns over a field for several colors. Per color, Work collects cells
 * whose main element id is "e" and asks the game's Match3Combination for pre-combination patterns
 * over them. Each result is bucketed by how many of its cells already carry that color. Buckets
 * accumulate across colors and are re-sorted after each color, so DetectedPotential and
 * GetDetectedByColor read the merged ranking.
 */
using System;
using System.Collections.Generic;
using com.nova.core.gameEngine.commonEngine.combinations;
using com.nova.core.gameEngine.field;
using com.nova.core.gameEngine.gameObjects;
using com.nova.core.gameEngine.gameObjects.properties;
using com.nova.core.gameEngine.gameObjects.properties.concrete;
using com.nova.core.gameEngine.match.combinations;
using com.nova.core.utils;

namespace com.nova.core.gameEngine.pour.control.fun
{
	public class FlowSearchPotentialPreCombination
	{
		List<DetectedPotentialPrePattern> _listPatternsWithColor;
		List<DetectedPotentialPrePattern> _listPatternsDefault;
		List<DetectedPotentialPrePattern> _listLine5;

		Field _field;

		public FlowSearchPotentialPreCombination (Field field)
		{
			_listPatternsWithColor = new List<DetectedPotentialPrePattern>();
			_listPatternsDefault = new List<DetectedPotentialPrePattern>();
			_listLine5 = new List<DetectedPotentialPrePattern>();
			_field = field;
		}

		public void Work(List<string> colors)
		{
			for (int i = 0; i < colors.Count; i++) 
			{
				List<Point> lPoints = SearchItems(colors[i]);
				 
				PreCombs(lPoints, colors[i]);
				
			}
		}

		private List<Point> SearchItems (string color)
		{
			List<Point> lResult = new List<Point>();
			GameObject go;
			Point p;
			for (int i = 0; i < _field.Width; i++) 
			{
				for (int j = 0; j < _field.Height; j++) 
				{
					p = new Point(i, j);
					go = _field.GetCell(p).GetMainElement();
					if (go.BaseProperties.Id == "e")
					{
						lResult.Add(p);
					}
				}
			}
			
			return lResult;
		}

		private void PreCombs(List<Point> lPoints, string color)
		{

			if (lPoints == null || lPoints.Count == 0)
			{
				return;
			}

			// The cast throws InvalidCastException if the game's combinations object is not a
			// Match3Combination.
			List<DetectedPattern> ldPatterns =
                ((Match3Combination)Game.Instance.Match3.Combinations).FoundPatternsPreCombByCombination(lPoints);
			
			InitMostColorField(ldPatterns, color);
			
			Sort(_listPatternsWithColor);
			Sort(_listPatternsDefault);
			Sort(_listLine5);
		}
		
		/// <summary>
		/// "line5" patterns go to their own list whatever their count; the rest split on whether
		/// any cell matches. Example: two of four cells in the color give CountColor 2 and the
		/// colored list.
		/// </summary>
		private void InitMostColorField(List<DetectedPattern> lPatterns, string color)
		{
			DetectedPotentialPrePattern p;
			GameObject go;
			int count;
			string val = string.Empty;
			for (int i = 0; i < lPatterns.Count; i++) 
			{
				count = 0;
				for (int j = 0; j < lPatterns[i].SequenceInField.Count; j++) 
				{
					go = _field.GetCell(lPatterns[i].SequenceInField[j]).GetMainElement();
					val = GOPProxy.GetColorByObject(go);

					if (val == color)
					{
						count++;
					}
				}
				p = new DetectedPotentialPrePattern(lPatterns[i], count, color);

				if (lPatterns[i].Name == "line5")
				{
					_listLine5.Add(p);
				}
				else if (count > 0)
				{
					_listPatternsWithColor.Add(p);
				}
				else 
				{
					_listPatternsDefault.Add(p);
				}
			}
		}
		
		/// <summary>
		/// Most color matches first, then longest field sequence, then CheckPatterns; List.Sort is
		/// unstable, so remaining ties have no set order.
		/// </summary>
		private void Sort(List<DetectedPotentialPrePattern> list)
		{
			list.Sort(delegate(DetectedPotentialPrePattern dp1, DetectedPotentialPrePattern dp2) 
			          {
				if (dp1.CountColor > dp2.CountColor)
				{
					return -1;
				}
				else if (dp1.CountColor < dp2.CountColor)
				{
					return 1;
				}
				
				if (dp1.Pattern.SequenceInField.Count > dp2.Pattern.SequenceInField.Count)
				{
					return -1;
				}
				else if (dp1.Pattern.SequenceInField.Count < dp2.Pattern.SequenceInField.Count)
				{
					return 1;
				}
				return CheckPatterns(dp1, dp2);
			}
			);
		}
		
		/// <summary>
		/// Puts "T_comb" before "L_comb" and treats every other pairing as equal.
		/// </summary>
		public static int CheckPatterns(DetectedPotentialPrePattern dp1, DetectedPotentialPrePattern dp2)
		{
			if (dp1.Pattern.Name == "L_comb" && dp2.Pattern.Name == "T_comb")
			{
				return 1;
			}
			else if (dp1.Pattern.Name == "T_comb" && dp2.Pattern.Name == "L_comb")
			{
				return -1;
			}
			return 0;
		}

		/// <summary>
		/// Best colored entry for the color, else the best uncolored one; "line5" entries are never
		/// returned.
		/// </summary>
		public DetectedPotentialPrePattern GetDetectedByColor(string color)
		{
			for (int i = 0; i < _listPatternsWithColor.Count; i++) 
			{
				if (_listPatternsWithColor[ i ].Color.Equals(color))
				{
					return _listPatternsWithColor[ i ];
				}
			}
			
			for (int i = 0; i < _listPatternsDefault.Count; i++) 
			{
				if (_listPatternsDefault[ i ].Color.Equals(color))
				{
					return _listPatternsDefault[ i ];
				}
			}

			return null;
		}
		
		/// <summary>
		/// Top colored entry, else the middle uncolored one at Count / 2, else null; "line5"
		/// entries are ignored.
		/// </summary>
		public DetectedPotentialPrePattern DetectedPotential
		{
			get 
			{
				if (_listPatternsWithColor.Count != 0)
				{
					return _listPatternsWithColor[0];
				}
				else if (_listPatternsDefault.Count == 0) 
				{
					return null;
				}
				int mid = _listPatternsDefault.Count / 2;
				return _listPatternsDefault[ mid ];
			}
		}
	}
}
