/*
 * Start and finish values, each with Diff and Road variants; DebugSettings.Stages hands out this
 * whole object.
 */
namespace com.nova.core.dataContract.gameEngine.debug {
	public class CStages {
		public CStages() {
		}

		public double start { get; set; }
		public double startDiff { get; set; }
		public double startRoad { get; set; }

		public double finish { get; set; }
		public double finishDiff { get; set; }
		public double finishRoad { get; set; }
	}
}
