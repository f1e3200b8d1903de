/*
 * Lazily created singleton that builds the single Match3Engine in its private constructor; the
 * front controller and boosters reach the engine through Instance.
 */
using com.nova.core.gameEngine.match;

namespace com.nova.core.gameEngine{
	public class Game{
		private Game(){
			_match3Engine = new Match3Engine();
		}

		private static Game _instance = null;
		public static Game Instance {
			get {
				if(_instance == null) {
					_instance = new Game();
				}

				return _instance;
			}
		}

		public Match3Engine Match3 {
			get {
				return _match3Engine;
			}
		}

		Match3Engine _match3Engine;
	}
}
