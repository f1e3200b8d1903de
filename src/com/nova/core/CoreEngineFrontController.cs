/*
 * Static entry points the host calls to drive the core. Each method forwards straight to a shared
 * instance: Game.Instance.Match3 for play, GameEngineManager.Instance for the save and tracking
 * callbacks, LevelScenarioWork.Instance for play history and scenarios, and Log for debug output.
 * The class keeps no state of its own.
 */
using System;
using System.Collections.Generic;
using com.nova.core.events;
using com.nova.core.debug;
using com.nova.core.gameEngine.commonEngine.level;
using com.nova.core.gameEngine.match;
using com.nova.core.gameEngine.gameEngineEvents;
using com.nova.core.gameEngine;
using com.nova.core.gameEngine.externalInteraction;
using com.nova.core.gameEngine.pour.control.scenario;

namespace com.nova.core{

	/// <summary>
	/// Core engine frontController.
	/// </summary>
	public class CoreEngineFrontController {
		public CoreEngineFrontController() {
		}

		/// <summary>
		/// Инициализируем ядро
		/// </summary>
		public static bool Init() {
			// Game.Instance creates the Match3Engine on first access, so this call also builds the
			// engine.
			Game.Instance.Match3.Init();

			return false;
		}

		/// <summary>
		/// Добавляем калбэк
		/// </summary>
		/// <returns><c>true</c>, if callback was added, <c>false</c> otherwise.</returns>
		/// <param name="frontController">Front controller.</param>
		public static bool AddCallback(Action<Event> frontController) {
			return Game.Instance.Match3.AddFrontController(frontController);
		}

		public static void AddCallbackSave(Action<string, string> callbackSave) {
			// Until this is set, GameEngineManager.SaveData returns without doing anything, and a
			// second call replaces the first callback.
			GameEngineManager.Instance.InitInterfaceSave(callbackSave);
		}

		public static void AddCallbackTrackEvent(Action<string, Dictionary<string, string>> trackMethod) {
			// As with saving, GameEngineManager.TrackEvent does nothing until a method is
			// registered here.
			GameEngineManager.Instance.InitInterfaceTrackEvent(trackMethod);
		}

		/// <summary>
		/// Скидываем дебаг сообщения
		/// </summary>
		/// <param name="debugLogs">Debug logs.</param>
		public static void Logs(Action<string> debugLogs) {
			// Log keeps a single sink, so a later call replaces the earlier one.
			Log.AddLogPrint(debugLogs);
		}
		
		/// <summary>
		/// Старт уровня
		/// </summary>
		/// <param name="levelId">Уровень Id.</param>
		public static bool StartLevel(string levelId){
			return Game.Instance.Match3.Start(levelId);
		}

		public static bool ExternalInteraction(Interaction interaction) {
			return Game.Instance.Match3.ExternalInteraction(interaction);
		}

		public static LevelInfoStart GetStartLevelInfo(string levelId){
			return Game.Instance.Match3.LevelStorage.GetLevelInfo(levelId);
		}

		public static int GetCountPlay(int level) {
			return LevelScenarioWork.Instance.GetCountPlay(level);
		}

		public static string GetScenarioName(int level, int countPlay) {
			return LevelScenarioWork.Instance.GetScenarioName(level, countPlay);
		}

		public static void InitSaveData(string key, string data) {
			LevelScenarioWork.Instance.InitLevelHistory(data);
		}
	}
}
