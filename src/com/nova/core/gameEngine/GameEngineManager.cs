using System;
using System.Collections.Generic;
using com.nova.core.gameEngine.gameEngineEvents;
using com.nova.core.gameEngine.commonEngine.level;
using com.nova.core.gameEngine.gameObjects.builder;
using com.nova.core.gameEngine.flows;
using com.nova.core.gameEngine.pour;

namespace com.nova.core.gameEngine {
	/// <summary>
	/// game engine manager.
	/// </summary>
	public class GameEngineManager {
		private GameEngineManager() {
			// GameObjectBuilder.Instance is read once here and kept for the GameObjectBuilder
			// property.
			_levelStorage = new LevelStorage();

			_gameObjectBuilder = GameObjectBuilder.Instance;

			_flowConversion = new FlowConversionNew();
		}
		
		/// <summary>
		/// The instance.
		/// </summary>
		private static GameEngineManager _instance = null;

		/// <summary>
		/// Gets the instance.
		/// </summary>
		/// <value>The instance.</value>
		public static GameEngineManager Instance {
			// Created on first access; the constructor also builds LevelStorage and
			// FlowConversionNew.
			get {
				if(_instance == null) {
					_instance = new GameEngineManager();
				}

				return _instance;
			}
		}


		/// <summary>
		/// Initialize interface callback
		/// </summary>
		/// <param name="saveMethod">Save method.</param>
		public void InitInterfaceSave(Action<string, string> saveMethod) {
			// Replaces any earlier callback; passing null turns SaveData back into a no-op.
			_frontControllerSave = saveMethod;
		}

		/// <summary>
		/// Calling real save data method
		/// </summary>
		/// <param name="key">Key.</param>
		/// <param name="data">Data.</param>
		public void SaveData(string key, string data) {
			// With no callback registered the save is dropped, not queued or retried.
			if(_frontControllerSave == null) {
				return;
			}

			_frontControllerSave(key, data);
		}

		/// <summary>
		/// Init interface call track event method
		/// </summary>
		/// <param name="trackMethod">Track method.</param>
		public void InitInterfaceTrackEvent(Action<string, Dictionary<string, string>> trackMethod) {
			// Replaces any earlier callback; passing null disables tracking.
			_frontControllerTrackEvent = trackMethod;
		}

		/// <summary>
		/// Calling real track event method
		/// </summary>
		/// <param name="eventName">Event name.</param>
		/// <param name="eventParams">Event parameters.</param>
		public void TrackEvent(string eventName, Dictionary<string, string> eventParams) {
			// With no callback registered the event is dropped, not queued.
			if(_frontControllerTrackEvent == null) {
				return;
			}

			_frontControllerTrackEvent(eventName, eventParams);
		}

		/// <summary>
		/// Builds game engine
		/// </summary>
		/// <value>The level builder.</value>
		public GameObjectBuilder GameObjectBuilder {
			get {
				return _gameObjectBuilder;
			}
		}

		/// <summary>
		/// Gets the level storage.
		/// </summary>
		/// <value>The level storage.</value>
		public LevelStorage LevelStorage {
			get {
				return _levelStorage;
			}
		}

		/// <summary>
		/// Хранилище уровней.
		/// </summary>
		LevelStorage _levelStorage;

		/// <summary>
		/// принимает списки из матрица и собираемт уровни (field.Level), также хранит список всех уровней
		/// </summary>
		GameObjectBuilder _gameObjectBuilder;

		/// <summary>
		/// The frontcontroller save.
		/// </summary>
		Action<string, string> _frontControllerSave = null;

		/// <summary>
		/// The frontcontroller track event.
		/// </summary>
		Action<string, Dictionary<string, string>> _frontControllerTrackEvent = null;

		/// <summary>
		/// Flow conversion list from field to tree of gameObjects
		/// </summary>
		FlowConversionNew _flowConversion;
	}
}
