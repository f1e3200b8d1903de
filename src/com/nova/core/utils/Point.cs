/*
 * Integer grid point that can be copied and printed. Its static helpers treat lists of points as
 * sets, comparing points by X and Y values rather than by reference. Concat, Contains and
 * HasIdenticalPoints all build on the two-point Equals.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using com.nova.core.debug;

namespace com.nova.core.utils
{
	public class Point:ICloneable,IPrint
	{
		public int X { get; set; }

		public int Y { get; set; }
		
		public Point () {
			Init (0, 0);			
		}
		
		public Point (int x, int y)
		{
			Init (x, y);
		}
		
		private void Init (int x, int y)
		{
			X = x;
			Y = y;
		}
		
		public string Print ()
		{
			// Adding a char to a string concatenates, so Point(3, 4) prints "3,4".
			return X.ToString () + ',' + Y.ToString ();
		}
		
		public static Point Sum (Point p1, Point p2)
		{
			return new Point (p1.X + p2.X, p1.Y + p2.Y);
		}
		
		//	объединить два массива Point
		public static List<Point> Concat (List<Point> arrBase, List<Point> arr)
		{
			// Returns null if either list is null; otherwise it adds to arrBase itself and returns
			// that same list. Each point is checked against the growing list, so duplicates within
			// arr are added once.
			if (arrBase == null || (arr == null)) {
				return null;
			}
			for (int i = 0; i < arr.Count; i++) {
				if (!Contains (arrBase, arr [i])) {
					arrBase.Add (arr [i]);
				}
			}
			return arrBase;
		}
		
		//	скопировать массив точек
		public static List<Point> CloneList (List<Point> arr)
		{
			List<Point> lst = new List<Point> ();
			// Clones each point, so changing the copy leaves the source points untouched.
			for (int j = 0; j < arr.Count; j++) {
				lst.Add ((Point)arr [j].Clone ());
			}
			return lst;
		}
		
		public Point ClonePoint {
			get {
				return (Point)Clone ();
			}
		}
		
		#region ICloneable implementing
		
		public object Clone ()
		{
			return new Point (X, Y);
		}
		#endregion
		
		//	сравниваем точки
		public static bool Equals (Point p1, Point p2)
		{
			if (p1.X != p2.X) {
				return false;
			}
			if (p1.Y != p2.Y) {
				return false;
			}
			return true;
		}
	
		//	сравнение массивов точек
		public static bool Equals (List<Point> arr1, List<Point> arr2)
		{
			if (arr1.Count != arr2.Count) {
				return false;
			}
			// Counts the points of arr1 that have a match in arr2, stopping at the first match.
			// The result is true when every point of arr1 is matched.
			int count = 0;
			for (int i = 0; i < arr1.Count; i++) {
				for (int j = 0; j < arr2.Count; j++) {
					if (Equals (arr1 [i], arr2 [j])) {
						count++;
						break;
					}
				}
			}
			return arr1.Count == count;
		}
		
		//	проверяем есть ли в массиве big, массив small
		public static bool Contains (List<Point> big, List<Point> small)
		{
			// Lists of equal size go to the list Equals. Otherwise the code counts every matching
			// pair: big [(0,0),(1,1),(2,2)] with small [(1,1)] gives 1 match, which equals
			// small.Count, so the result is true.
			if (big.Count == small.Count) {
				return Equals (big, small);
			}			
			int count = 0;
			for (int i = 0; i < big.Count; i++) {
				for (int j = 0; j < small.Count; j++) {
					if (Equals (big [i], small [j])) {
						count++;
					}
				}
			}
			return count == small.Count;
		}
		
		//	проверяем содержится ли точка в массиве точек
		public static bool Contains (List<Point> array, Point point)
		{
			// This linear scan is what Concat uses to skip points already present.
			for (int i = 0; i < array.Count; i++) {
				if (Equals (array [i], point)) {
					return true;
				}
			}
			return false;
		}
		
		//	проверяем содержит ли массив хотябы одну точку из второго
		public static bool HasIdenticalPoints (List<Point> arr1, List<Point> arr2)
		{
			// Returns on the first matching pair, so lists with no common point cost arr1.Count ×
			// arr2.Count comparisons.
			for (int i = 0; i < arr1.Count; i++) {
				for (int j = 0; j < arr2.Count; j++) {
					if (Equals (arr1 [i], arr2 [j])) {
						return true;
					}
				}
			}
			return false;
		}
	}
}
