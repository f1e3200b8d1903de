/*
 * One scenario stage: integers num, combo and step, plus a double targets value.
 */
namespace com.nova.core.dataContract.gameEngine.scenario {
	public class CScenarioStage {
		public CScenarioStage() {

		}

		public int num { get; set; }

		public double targets { get; set; }

		public int combo { get; set; }

		public int step { get; set; }
	}
}
