/*
 * Widens the base matcher's search by shifting the point set. Each public override first runs the
 * base matcher on the given set. It then runs it again on clones moved one step toward zero, keeps
 * only points that stay non-negative, and shifts every result back into the caller's coordinates.
 * Full combinations are searched along Y, X and the diagonal, recursing while more than Length
 * points remain; pre-combinations get one Y step and one X step only. The private helpers share
 * one result list by ref, and each UnOffset call undoes exactly one level of shift.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.nova.core.utils;

namespace com.nova.core.gameEngine.match.combinations.patterns
{
	public class Line : CombinationPatternMatch3
	{
		public Line (string name) : 
				base (name)
		{
		}

		/// <summary>
		/// Results are ordered with the base matches on the unshifted set first, then the
		/// Y-shifted, X-shifted and diagonal ones from OffsetWithXY.
		/// </summary>
		public override List<List<Point>> EntryCombination (List<Point> combination)
		{
			List<List<Point>> list = new List<List<Point>> ();
			
			List<List<Point>> subList = base.EntryCombination (combination);
			
			
			// A delegate made from base.EntryCombination calls CombinationPatternMatch3's
			// implementation, not this override, so the callback cannot recurse back into Line.
			list = OffsetWithXY (combination, base.EntryCombination);
			
			for (int i = 0; i < list.Count; i++) {
				subList.Add (list [i]);
			}
			
			return subList;
		}

		public override List<List<Point>> EntryPreCombination (List<Point> combination)
		{
			List<List<Point>> list = base.EntryPreCombination (combination);
			List<List<Point>> subList = new List<List<Point>> ();
			
			// depth false stops after one shift per axis, and no diagonal shift is tried here.
			subList = this.Offset (combination, base.EntryPreCombination, false);
			
			for (int i = 0; i < subList.Count; i++) {
				list.Add (subList [i]);
			}
			
			return list;
		}

		/// <summary>
		/// Y results are appended before X results; the point sets the helpers return are not used.
		/// </summary>
		private List<List<Point>> Offset (List<Point> combination, Func<List<Point>,List<List<Point>>> callback, bool depth = true)
		{
			List<List<Point>> list = new List<List<Point>> ();
			List<List<Point>> subList = new List<List<Point>> ();
			List<Point> temp = new List<Point> ();
			
			OffsetY (combination, callback, ref list, depth);
			OffsetX (combination, callback, ref list, depth);
			
			return list;
		}

		private List<List<Point>> OffsetWithXY (List<Point> combination, Func<List<Point>,List<List<Point>>> callback)
		{
			List<List<Point>> list = new List<List<Point>> ();
			list = Offset (combination, callback);

			OffsetXY (combination, callback, ref list);
			
			return list;
		}

		/// <summary>
		/// Results reach the caller only through list; the returned value is the shifted set.
		/// </summary>
		private List<Point> OffsetY (List<Point> combination, Func<List<Point>,List<List<Point>>> callback, ref List<List<Point>> list, bool depth = true)
		{
			List<Point> temp = new List<Point> ();
			List<List<Point>> subList = new List<List<Point>> ();
			List<List<Point>> subList2 = new List<List<Point>> ();

			foreach (Point p in combination) {
				Point tempP = (Point) p.Clone ();
				tempP.Y--;

				// A point on row 0 would go to -1 and is dropped, so the set can shrink.
				if (tempP.Y < 0) {
					continue;
				}

				temp.Add (tempP);
			}

			// Too few points remain for the pattern, so nothing is searched or added.
			if (temp.Count < this.Length) {
				return temp;
			}
			
			// Every step lowers all Y values and drops negatives, so the count eventually reaches
			// Length or less and recursion ends. With Length 3, a column at Y 0 to 4 becomes Y 0
			// to 3 and recurses to Y 0 to 2, which stops because 3 is not above 3.
			if (depth && temp.Count > this.Length) {
				OffsetY (temp, callback, ref subList, true);
				// Deeper results are in temp's coordinates; one UnOffsetY returns them to the
				// caller's.
				subList = UnOffsetY (subList);
			}

			subList2 = callback (temp);
			subList2 = UnOffsetY (subList2);
			
			// Deeper results go in before this level's; OffsetX uses the opposite order.
			for (int i = 0; i < subList.Count; i++) {
				list.Add (subList [i]);
			}
			
			for (int i = 0; i < subList2.Count; i++) {
				list.Add (subList2 [i]);
			}
			
			return temp;
		}

		/// <summary>
		/// Adds 1 to Y on a clone of every point, undoing one OffsetY step for each result list.
		/// </summary>
		private List<List<Point>> UnOffsetY (List<List<Point>> combination)
		{
			List<List<Point>> list = new List<List<Point>> ();

			foreach (List<Point> c in combination) {
				List<Point> temp = new List<Point> ();
				
				for (int i = 0; i < c.Count; i++) {
					Point p = (Point) c [i].Clone ();
					p.Y++;
					temp.Add (p);
				}
				
				list.Add (temp);
			}
			
			return list;
		}

		/// <summary>
		/// Mirrors OffsetY along X, but here subList holds this level's results and subList2 the
		/// deeper ones, so this level is appended first.
		/// </summary>
		private List<Point> OffsetX (List<Point> combination, Func<List<Point>, List<List<Point>>> callback, ref List<List<Point>> list, bool depth = true)
		{
			List<Point> temp = new List<Point> ();
			List<List<Point>> subList = new List<List<Point>> ();
			List<List<Point>> subList2 = new List<List<Point>> ();

			foreach (Point p in combination) {
				Point tempP = (Point) p.Clone ();
				tempP.X--;

				if (tempP.X < 0) {
					continue;
				}

				temp.Add (tempP);
			}
			
			if (temp.Count < this.Length) {
				return temp;
			}
			
			if (depth && temp.Count > this.Length) {
				OffsetX (temp, callback, ref subList2, true);
				subList2 = UnOffsetX (subList2);
			}

			subList = callback (temp);
			subList = UnOffsetX (subList);
			
			for (int i = 0; i < subList.Count; i++) {
				list.Add (subList [i]);
			}
			
			for (int i = 0; i < subList2.Count; i++) {
				list.Add (subList2 [i]);
			}
			
			return temp;
		}

		private List<List<Point>> UnOffsetX (List<List<Point>> combination)
		{
			List<List<Point>> list = new List<List<Point>> ();
			
			foreach (List<Point> c in combination) {
				List<Point> temp = new List<Point> ();
				
				for (int i = 0; i < c.Count; i++) {
					Point p = (Point)c [i].Clone ();
					p.X++;
					temp.Add(p);
				}
				
				list.Add (temp);
			}
			
			return list;
		}

		/// <summary>
		/// Moves every point one step on both axes, dropping any that would leave row 0 or column
		/// 0.
		/// </summary>
		private List<Point> OffsetXY (List<Point> combination, Func<List<Point>, List<List<Point>>> callback, ref List<List<Point>> list)
		{
			List<Point> temp = new List<Point> ();
			List<List<Point>> subList = new List<List<Point>> ();
			List<List<Point>> subList2 = new List<List<Point>> ();
			List<List<Point>> subList3 = new List<List<Point>> ();

			foreach (Point p in combination) {
				Point tempP = (Point)p.Clone ();
        tempP.X--;
				tempP.Y--;

				if (tempP.X < 0 || tempP.Y < 0) {
					continue;
				}

				temp.Add (tempP);
			}

			if (temp.Count < this.Length) {
				return temp;
			}

      // This recursion ignores depth and runs whenever more than Length points remain.
      if (temp.Count > this.Length) {
          OffsetXY(temp, callback, ref subList2);
          // Diagonal results are one level deep in temp, so both axes must be undone.
          subList2 = UnOffsetY(subList2);
          subList2 = UnOffsetX(subList2);

          // Straight X and Y searches from the diagonal set both land in subList3 in temp
          // coordinates, so the whole list is then undone on both axes.
          OffsetX(temp, callback, ref subList3, true);

          OffsetY(temp, callback, ref subList3, true);
          subList3 = UnOffsetX(subList3);          
          subList3 = UnOffsetY(subList3); 
        }

			subList = callback (temp);
			subList = UnOffsetX (subList);
			subList = UnOffsetY (subList);
			
			// Order of results: this level, then diagonal recursion, then the straight searches.
			for (int i = 0; i < subList.Count; i++) {
				list.Add (subList [i]);
			}
			
			for (int i = 0; i < subList2.Count; i++) {
				list.Add (subList2 [i]);
			}

      for (int i = 0; i < subList3.Count; i++) {
        list.Add(subList3[i]);
      }

			return temp;
		}
	}
}
