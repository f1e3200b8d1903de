/*
 * Wraps one string-to-string dictionary, map, which is null until assigned.
 */
using System.Collections.Generic;

namespace com.nova.core.dataContract.gameEngine.scenario {
	public class CMap {
		public CMap() {
			
		}

		public Dictionary<string, string> map { get; set; }
	}
}
