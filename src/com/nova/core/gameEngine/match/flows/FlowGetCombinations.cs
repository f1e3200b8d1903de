/*
 * Finds every pattern currently matched on a field. FlowSearch supplies raw combinations, and
 * Match3.Combinations turns each one into named patterns. The patterns are sorted by rank, those
 * made only of cannon boosters are dropped, and overlapping patterns are merged into the
 * highest-ranked one. Each survivor then gets an activation point from HistoryStorage. Init must
 * run before each Start because it sets the field and clears the previous results.
 */
using System;
using System.Collections.Generic;

using com.nova.core.flow;
using com.nova.core.gameEngine.@field;
using com.nova.core.gameEngine.commonEngine.combinations;
using com.nova.core.utils;
using com.nova.core.gameEngine.match;
using com.nova.core.gameEngine.search;
using com.nova.core.gameEngine.history;
using com.nova.core.gameEngine.gameObjects;

namespace com.nova.core.gameEngine.match.flows
{
	public class FlowGetCombinations : Flow
	{
		private List<DetectedPattern> _combinations;
		private FlowSearch fs;
		private Field _field;

		private bool _checkOnly;

		public FlowGetCombinations()
		{
			fs = new FlowSearch ();
			_combinations = new List<DetectedPattern> ();
		}

		public void Init(Field field, bool checkOnly = false)
		{
			_field = field;
			_combinations.Clear ();
			_checkOnly = checkOnly;
		}

		public override bool Start ()
		{
			FoundCombinations ();
			return true;
		}

		private void FoundCombinations()
		{
			fs.Start (_field);
			List<DetectedPattern> listDP;
			for (int j = 0; j < fs.Combinations.Count; j++) {
				listDP = Game.Instance.Match3.Combinations.FoundPatternsByCombination (fs.Combinations [j]);
				for (int k = 0; k < listDP.Count; k++) {
					_combinations.Add (listDP [k]);
					// In check-only mode the first pattern that is not all cannon boosters ends
					// the search at once, leaving the list unsorted and unmerged. The caller then
					// only needs to know whether anything was found.
					if (_checkOnly) {
						if (!IsCannonBooster (listDP [k])) {
							return;
						}
					}
				}
			}

			SortCombination (_combinations);
			CheckValidPatterns ();
			AnalyseIdenticalPoints ();
		}

		/// <summary>
		/// Sorts larger patterns first; equal sizes fall back to CheckPatterns. For example, five
		/// cells rank before three, and a five-cell L_comb ranks before a five-cell T_comb.
		/// </summary>
		public static void SortCombination(List<DetectedPattern> combinationsSort)
		{
			combinationsSort.Sort((DetectedPattern dp1, DetectedPattern dp2) => {
				if (dp1.SequenceInField.Count > dp2.SequenceInField.Count) {
					return -1;
				} else 	if (dp1.SequenceInField.Count < dp2.SequenceInField.Count) {
					return 1;
				}
				return CheckPatterns (dp1, dp2);
			});
		}

		/// <summary>
		/// Within equal sizes, "line5" ranks first and L_comb ranks before T_comb; every other pair
		/// compares equal.
		/// </summary>
		public static int CheckPatterns(DetectedPattern dp1, DetectedPattern dp2)
		{
			if (dp1.Name == "line5" && dp2.Name == "line5") {
				return 0;
			}
			if (dp1.Name == "line5") {
				return -1;
			}
			if (dp2.Name == "line5") {
				return 1;
			}
			if (dp1.Name == "L_comb" && dp2.Name == "T_comb") {
				return -1;
			}
			if (dp1.Name == "T_comb" && dp2.Name == "L_comb") {
				return 1;
			}
			return 0;
		}

		private void CheckValidPatterns()
		{
			for (int i = 0; i < _combinations.Count; i++) {
				if (IsCannonBooster (_combinations [i])) {
					_combinations.RemoveAt (i);
					// Stepping the index back keeps the element that shifted into slot i from
					// being skipped.
					i--;
				}
			}
		}

		/// <summary>
		/// Counts cells whose main element has the cannon-booster type and returns true only when
		/// all cells match. An empty sequence therefore also yields true.
		/// </summary>
		private bool IsCannonBooster(DetectedPattern dp)
		{
			int countValid = 0;
			Point p;
			for (int j = 0; j < dp.SequenceInField.Count; j++) {
				p = dp.SequenceInField [j];
				if (_field.GetCell(p).GetMainElement().BaseProperties.Type == "сannonBooster") {
					countValid++;
				}
			}
			if (dp.SequenceInField.Count == countValid) {
				return true;
			}
			return false;
		}

		/// <summary>
		/// Because the list is sorted, a later pattern overlapping an earlier one is removed, and
		/// the earlier higher-ranked pattern survives. A removed pattern is kept for merging unless
		/// Point.Contains reports its cells already lie within the survivor.
		/// </summary>
		private void AnalyseIdenticalPoints()
		{
			List<DetectedPattern> addList = new List<DetectedPattern>();

			for (int i = 0; i < _combinations.Count - 1; i++) {
				for (int j = i + 1; j < _combinations.Count; j++) {
					if (Point.HasIdenticalPoints (_combinations [i].SequenceInField, _combinations [j].SequenceInField)) {
						if (!Point.Contains (_combinations [i].SequenceInField, _combinations [j].SequenceInField)) {
							addList.Add (_combinations [j]);
						}
						_combinations.RemoveRange (j, 1);
						j--;
					}
				}
			}

			// If nothing survives, activation points and merging are skipped.
			if (_combinations.Count == 0) {
				return;
			}

			SetActivatePoint ();
			SearchAddPoits(addList);
		}

		private void SetActivatePoint()
		{
			Point cp;
			for (int i = 0; i < _combinations.Count; i++) {
				cp = HistoryStorage.Instance.GetFirstEntry (_combinations [i].SequenceInField);
				_combinations [i].ActivateDetected (cp);
			}
		}

		/// <summary>
		/// A removed pattern's cells are added to every survivor it overlaps, not only to the one
		/// that removed it.
		/// </summary>
		private void SearchAddPoits(List<DetectedPattern> addList)
		{
			for (int i = 0; i < _combinations.Count; i++) {
				for (int j = 0; j < addList.Count; j++) {
					if (Point.HasIdenticalPoints (_combinations [i].SequenceInField, addList [j].SequenceInField)) {
						AddAdditionallyPointsToCombination (_combinations [i], addList [j]);
					}
				}
			}
		}

		private void AddAdditionallyPointsToCombination (DetectedPattern main, DetectedPattern addit)
		{
			for (int i = 0; i < addit.SequenceInField.Count; i++) {
				// Only cells not already present are appended, so a merge never duplicates a cell.
				if (!Point.Contains (main.SequenceInField, addit.SequenceInField [i])) {
					main.SequenceInField.Add (addit.SequenceInField [i]);
				}
			}
		}

		public List<DetectedPattern> Combinations {
			get {
				return _combinations;
			}
		}
	}
}
