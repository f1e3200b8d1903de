/*
 * Settable properties for one level definition: an id, several strings, an integer list,
 * string-to-int maps, a map of strings to integer lists, a buildStrategy flag and an untyped S.
 * Nothing is filled in here, so references start null, g starts at 0 and buildStrategy starts
 * false.
 */
using System.Collections.Generic;

namespace com.nova.core.dataContract.gameEngine.level {
	public class LevelContract {
		public LevelContract() {
		}

		public string id { get; set; }
		public string T { get; set; }
		public string t { get; set; }
		public string M { get; set; }
		public string m { get; set; }
		public List<int> s { get; set; }
		public string l { get; set; }
		public string c { get; set; }
		public Dictionary<string, int> levelTargets { get; set; }
		public Dictionary<string, int> lC { get; set; }
		public Dictionary<string, int> lockerConditions { get; set; }
		public Dictionary<string, int> cM { get; set; }
		public int g { get; set; }
		public Dictionary<string, List<int>> lE { get; set; }
		public string msq { get; set; }
		public bool buildStrategy { get; set; }
		public Dictionary<string, int> spi { get; set; }
		public List<string> cif { get; set; }
		public object S { get; set; }
		public Dictionary<string, int> rml { get; set; }
		public Dictionary<string, int> rcb { get; set; }
	}
}
