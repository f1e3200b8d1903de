/*
 * Mutable state for PuzzleDropPour: row-0 spawn points, thresholds paired by index with queued
 * piece ids, and the puzzle-level flag.
 */
using System.Collections.Generic;
using com.nova.core.utils;

namespace com.nova.core.gameEngine.pour.control.calculate.puzzleDrop
{
	class PuzzleDropSettings
	{
		public List<Point> pointsStart = new List<Point>();
		public List<int> pointsMap = new List<int>();
		public List<string> objects = new List<string>();

		public bool isLevelPuzzle;
		public int genMust;
		public int genCur;
		public int moves;
	}
}
