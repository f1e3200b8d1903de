/*
 * Three double ratios that DebugSettings returns through RatioRoad, RatioLevelType and RatioDiff.
 */
namespace com.nova.core.dataContract.gameEngine.debug {
	public class CDebugRatio {
		public CDebugRatio() {
			
		}

		public double ratioRoad { get; set; }

		public double ratioLevelType { get; set; }

		public double ratioDiff { get; set; }
	}
}
