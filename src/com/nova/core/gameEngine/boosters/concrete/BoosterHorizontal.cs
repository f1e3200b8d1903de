using System.Collections.Generic;

using com.nova.core.utils;

using com.nova.core.gameEngine.boosters;
using com.nova.core.gameEngine.gameObjects;
using com.nova.core.gameEngine.@field;
using com.nova.core.gameEngine;

namespace com.nova.core.gameEngine.boosters.concrete {
	public class BoosterHorizontal: BoosterInteraction {
		public BoosterHorizontal(int line) : base(BoosterType.BOOSTER_HORIZONTAL) {
			_line = line;
		}

		public override List<Point> Points {
			get {
				Field field = Game.Instance.Match3.FieldLevel.Field;
				
				List<Point> lp = new List<Point>();
				
				for(int i = 0; i < field.Width; i++) {
					lp.Add(new Point(i, _line));
				}

				return lp;
			}
		}

		int _line;
	}
}
