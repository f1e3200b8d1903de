/*
 * Booster aimed at one cell. Points is recomputed on every read from the current field: it checks
 * the main element at the stored point and returns null for an empty or puzzle element, which
 * UseBoost rejects. Otherwise it returns a one-item list holding Point.ClonePoint.
 */
using System.Collections.Generic;

using com.nova.core.utils;

using com.nova.core.gameEngine.boosters;
using com.nova.core.gameEngine.gameObjects;
using com.nova.core.gameEngine.@field;
using com.nova.core.gameEngine;

namespace com.nova.core.gameEngine.boosters.concrete {
	public class BoosterDestroyPoint : BoosterInteraction {
		public BoosterDestroyPoint(Point point): base(BoosterType.BOOSTER_POINT) {
			_point = point;
		}
		
		public override List<Point> Points {
			get {
				Field field = Game.Instance.Match3.FieldLevel.Field;
				
				List<Point> lp = new List<Point>();
				
				GameObject go = field.GetCell(Point.X, Point.Y).GetMainElement();
				
				if(GOIdentity.IsEmpty(go) || GOIdentity.IsPuzzle(go)) {
					return null;
				}

				List<Point> lip = new List<Point>();
				lip.Add(Point.ClonePoint);
 				
				return lip;
			}
		}
		
		public Point Point {
			get {
				return _point;
			}
		}

		Point _point;
	}
}
