/*
 * Startup load of the project. Start queues nine config files and thirty-seven level files,
 * subscribes EProjectConfigComplete and starts the loader. On completion the handler decodes each
 * result as UTF-8 text and routes it by position: game objects to GameObjectBuilder, targets to
 * FlowReadTargetConfig, debug settings to DebugSettings, scenario files and the map to
 * FlowInitScenario, and every later entry to BuilderLevelsConfigs.
 */
using System;
using com.nova.core.gameEngine;
using com.nova.core.loader;
using com.nova.core.events;
using com.nova.core.gameEngine.@field;
using com.nova.core.gameEngine.@field.targets;
using com.nova.core.debug;
using com.nova.core.gameEngine.pour.control.scenario;
using com.nova.core.gameEngine.commonEngine.level;

namespace com.nova.core.flowStartLoad.coreLoadFlow{
	class FlowLoadStart: FlowLoad{
		public FlowLoadStart(): base() {
		}
		
		public override bool Start(){
			bool path3 = false;

			string projectConfigName = "configs/gameObjects.json";
			string projectTargets = "configs/targets.json";
			string projectDebug = "configs/debugSettings.json";
			string projectWin = "configs/win.json";
			string projectWinStep = "configs/winStep.json";
			string projectLoss = "configs/loss.json";
			string projectLossStep = "configs/lossStep.json";
			string projectDF = "configs/df.json";
			string projectMap = "configs/map.json";
			string projectLevel = "levels/";

			// Setting path3 prefixes every path, the levels folder included, with three
			// parent-directory steps.
			if(path3) {
				projectConfigName = "../../../" + projectConfigName;
				projectTargets = "../../../" + projectTargets;
				
				projectDebug = "../../../" + projectDebug;

				projectWin = "../../../" + projectWin;
				projectWinStep = "../../../" + projectWinStep;
				projectLoss = "../../../" + projectLoss;
				projectLossStep = "../../../" + projectLossStep;
				
				projectDF = "../../../" + projectDF;
				projectMap = "../../../" + projectMap;

				projectLevel = "../../../" + projectLevel;
			}


			Add("gameObject", projectConfigName);//0
			Add("targets", projectTargets);//1
			Add("debugSettings", projectDebug);//2
			Add("win", projectWin);//3
			Add("winStep", projectWinStep);//4
			Add("loss", projectLoss);//5
			Add("lossStep", projectLossStep);//6
			Add("df", projectDF);//7
			Add("map", projectMap);//8

			//9~45
			string levelName;
			int projectNum;
			// Names get a zero pad: i = 0 gives projectNum 1, then "level_001" and
			// "levels/level_001.json", while i = 36 gives "level_037", since two-digit numbers get
			// a single zero.
			for(int i = 0; i < 37;i++) {
				projectNum = i + 1;
				levelName = projectNum < 10 ? "00" + projectNum.ToString() : "0" + projectNum.ToString();
				levelName = "level_" + levelName;
				Add(levelName, projectLevel + levelName + ".json");
			}

			// Subscribed before base.Start begins loading; the handler unsubscribes itself after
			// it runs.
			Loader.AddEvenListener(NovaLoader.LOAD_COMPLETE, EProjectConfigComplete);

			return base.Start();
		}
		
		/// <summary>
		/// Обработчик события окончания загрузки конфигурации проекта
		/// </summary>
		/// <param name="data">Data.</param>
		public virtual void EProjectConfigComplete(Event data){
			try{
				EventDataloaderStorage eventMessageData = (EventDataloaderStorage)data.EventData;

				// Indexes follow the Add order in Start: 0 game objects, 1 targets, 2 debug
				// settings, 3 to 7 win through df, 8 map, and 9 onward levels.
				object configMess = eventMessageData.Data[0].Data;
				string message = System.Text.Encoding.UTF8.GetString((byte[])configMess);

				GameEngineManager.Instance.GameObjectBuilder.AddConfig(message);

				configMess = eventMessageData.Data[1].Data;
				message = System.Text.Encoding.UTF8.GetString((byte[])configMess);

				new FlowReadTargetConfig(message);
				
				configMess = eventMessageData.Data[2].Data;
				message = System.Text.Encoding.UTF8.GetString((byte[])configMess);
				
				DebugSettings.Instance.InitSettings(message);
				
				EventDataloaderStorage eds = (EventDataloaderStorage)data.EventData;

				//Инициализация сценария
				FlowInitScenario FlowInits = new FlowInitScenario();

				// Five files go to AddScenario in this order: win, winStep, loss, lossStep and df.
				for(int i=3; i < 8; i++) {
					configMess = eds.Data[i].Data;
					message = System.Text.Encoding.UTF8.GetString((byte[])configMess);

					FlowInits.AddScenario(message);
				}
				
				configMess = eventMessageData.Data[8].Data;
				message = System.Text.Encoding.UTF8.GetString((byte[])configMess);
				
				FlowInits.AddMap(message);

				// Every entry from index 9 to the end is treated as a level config, so the level
				// loop follows however many levels Start queued.
				BuilderLevelsConfigs buildLevels = new BuilderLevelsConfigs();

				//Остальные конфиги уровней
				for(int i = 9; i < eds.Data.Count; i++) {
					configMess = eds.Data[i].Data;
					message = System.Text.Encoding.UTF8.GetString((byte[])configMess);
					
					buildLevels.AddConfig(message);
				}
			}catch(Exception e){
				// Any failure, such as a bad cast or a missing index, is logged, and the configs
				// after it are skipped.
				Log.ErrorMsg("FlowLoadStart", "project config processing failed: " + e);
			}
			// Placed after the catch so the handler unsubscribes even when processing failed.
			this.Loader.RemoveEventListeners(NovaLoader.LOAD_COMPLETE, EProjectConfigComplete);
		}
		
		/// <summary>
		/// Event complete flow
		/// </summary>
		/// <param name="data">Data.</param>
		public virtual void ECompleteFlow(Event data){
		}
	}
}
