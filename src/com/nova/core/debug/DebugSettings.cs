/*
 * Lazily created singleton that parses debug settings JSON into a CDebugSettings and exposes its
 * ratios, stages and target map. FlowLoadStart feeds it the loaded debugSettings.json text.
 */
using System.Collections.Generic;

using com.nova.core.dataContract.gameEngine.debug;
using com.nova.core.utils.JSON;

namespace com.nova.core.debug {
	public class DebugSettings {
		private static DebugSettings _instance = null;

		private CDebugSettings _cDebugSettings;

		private DebugSettings() {
		}

		public static DebugSettings Instance {
			get {
				if(_instance == null) {
					_instance = new DebugSettings();
				}
				return _instance;
			}
		}

		/// <summary>
		/// Each call replaces the settings parsed by the previous call.
		/// </summary>
		public void InitSettings(string str) {
			_cDebugSettings = (CDebugSettings)JSON.GetContractObject(typeof(CDebugSettings), str);
		}

		/// <summary>
		/// InitSettings must run first: before that the field is null, and these getters throw a
		/// NullReferenceException.
		/// </summary>
		public double RatioRoad {
			get {
				return _cDebugSettings.ratio.ratioRoad;
			}
		}

		public double RatioLevelType {
			get {
				return _cDebugSettings.ratio.ratioLevelType;
			}
		}

		public double RatioDiff {
			get {
				return _cDebugSettings.ratio.ratioDiff;
			}
		}

		public CStages Stages {
			get {
				return _cDebugSettings.stages;
			}
		}

		public Dictionary<string, int> Targets {
			get {
				return _cDebugSettings.targets;
			}
		}
	}
}
