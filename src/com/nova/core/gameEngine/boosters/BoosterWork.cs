/*
 * Singleton that applies boosters to the current field. InsertBoost swaps a cell's main element
 * for a combo game object chosen by booster type, then dispatches a FieldEvent carrying the old
 * and new positions. UseBoost takes the booster's points, destroys them with DestructionNew,
 * updates target progress, dispatches a BoostEventData, and then starts FlowSearchDestroyPourMatch
 * to balance the field. The booster from the latest UseBoost call is kept in _booster, which
 * DispatchEvent reads.
 */
using System.Collections.Generic;

using com.nova.core.utils;
using com.nova.core.gameEngine.boosters.concrete;
using com.nova.core.gameEngine.@field;
using com.nova.core.gameEngine.@field.destruction;
using com.nova.core.gameEngine.events.@field;
using com.nova.core.gameEngine.events.@field.destruction;
using com.nova.core.gameEngine.events.@field.boost;
using com.nova.core.gameEngine.gameEngineEvents;
using com.nova.core.gameEngine.gameObjects.builder;
using com.nova.core.gameEngine.externalInteraction;
using com.nova.core.gameEngine.@field.targets;
using com.nova.core.gameEngine.gameObjects;
using com.nova.core.gameEngine.match.flows;

namespace com.nova.core.gameEngine.boosters {
	internal class BoosterWork {
		static BoosterWork _instance = null;
		
		BoosterInteraction _booster;
		
		BoosterWork() {
		}
		
		public static BoosterWork Instance {
			get {
				if(_instance == null) {
					_instance = new BoosterWork();
				}
				
				return _instance;
			}
		}

		static Dictionary<string, int> kl;


		public bool InsertBoost(Interaction booster) {
			InsertBooster ib = (InsertBooster)booster;
			
			if(ib == null) {
				return false;
			}

			GameObject goMain = null;
			string goId = null;

			// Colored combos join a prefix with a value NovaRandom picks from the field's
			// ColorInField: if it returns 3, combo4Horizontal asks for h3 and comboT for mt3.
			// comboLine5 always uses m5, and an unknown type leaves goMain null, which makes the
			// method return false below.
			switch(ib.BoosterType){
				case "combo4Horizontal":
					goId = "h" + NovaRandom.Instance.GetNumFromList(Game.Instance.Match3.FieldLevel.ColorInField);
					goMain = GameObjectBuilder.Instance.GetGameObject(goId);
					break;
				case "combo4Vertical":
					goId = "v" + NovaRandom.Instance.GetNumFromList(Game.Instance.Match3.FieldLevel.ColorInField);
					goMain = GameObjectBuilder.Instance.GetGameObject(goId);
					break;
				case "comboL":
					goId = "w" + NovaRandom.Instance.GetNumFromList(Game.Instance.Match3.FieldLevel.ColorInField);
					goMain = GameObjectBuilder.Instance.GetGameObject(goId);
					break;
				case "comboT":
					goId = "mt" + NovaRandom.Instance.GetNumFromList(Game.Instance.Match3.FieldLevel.ColorInField);
					goMain = GameObjectBuilder.Instance.GetGameObject(goId);
					break;
				case "comboLine5":
					goId = "m5";
					goMain = GameObjectBuilder.Instance.GetGameObject(goId);
					break;
				default:
					break;
			}

			// SetPoint runs before the null check, so the point is set even when the call then
			// returns false.
			ib.SetPoint();
			
			if(goMain == null || ib.Point == null) {
				return false;
			}
			
			Cell firstCell = Game.Instance.Match3.FieldLevel.Field.GetCell(ib.Point);
			
			// The old element is captured before ChangeMainElement replaces it, so the event can
			// report both the removed object and the inserted one.
			GameObjectPosition gop = new GameObjectPosition(firstCell.GetMainElement(), ib.Point);
			
			firstCell.ChangeMainElement(goMain);
			
			InsertBoostEventData ibed = new InsertBoostEventData(new Result(null, null));
			
			ibed.Result.AddGameObject(gop);
			ibed.Result.AddGameObject(new GameObjectPosition(goMain, ib.Point));
			
			FieldEvent ievent = new FieldEvent(ibed);
			EventEngine.Instance.Dispatch(ievent);
			return true;
		}
		
		/// <summary>
		/// Использование бустера
		/// </summary>
		/// <param name="booster"></param>
		/// <returns></returns>
		public bool UseBoost(Interaction booster) {
			// Stored in the field before any check so DispatchEvent can read its BoostType later;
			// a rejected booster still replaces the previous one.
			_booster = (BoosterInteraction)booster;
			
			if(_booster == null) {
				return false;
			}
			
			List<Point> lp = null;
			lp = _booster.Points;
			
			// BoosterDestroyPoint returns null for an empty or puzzle cell, which ends the call
			// here with false.
			if(!CheckPoints(lp)) {
				return false;
			}
			
			DestructionNew destructionNew = new DestructionNew();
			List<ResultDestruction> lrd = destructionNew.DestructPoints(Game.Instance.Match3.FieldLevel.Field, lp);
			
			if(lrd == null) {
				return false;
			}
			
			// The order is target progress first, then the boost event carrying
			// FieldLevel.Targets, then balancing of the field.
			SetTargetIndex(lrd);
			DispatchEvent(lrd);
			BalanceField();
			
			return true;
		}
		
		/// <summary>
		/// Диспачим события Применения бустера
		/// </summary>
		/// <param name="lrd"></param>
		void DispatchEvent(List<ResultDestruction> lrd) {
			BoostEventData boostED = new BoostEventData(new Result(null, null), _booster.BoostType, Game.Instance.Match3.FieldLevel.Targets);
			
			for(int i = 0; i < lrd.Count; i++) {
				boostED.AddResult(lrd[i]);
			}
			
			FieldEvent evn = new FieldEvent(boostED);
			EventEngine.Instance.Dispatch(evn);
		}
		
		/// <summary>
		/// Балансируем поле
		/// </summary>
		void BalanceField() {
			// Starts FlowSearchDestroyPourMatch on the current field with mustBalance set and a
			// fresh DestructionParams.
			FSDPMParams fSDPMParams = new FSDPMParams();
			fSDPMParams.dp = new DestructionParams();
			fSDPMParams.mustBalance = true;
			
			FlowSearchDestroyPourMatch.Instance.Start(Game.Instance.Match3.FieldLevel.Field, fSDPMParams);
		}
		
		/// <summary>
		/// Устанавливает прогресс целей по элементам попавших под удаление
		/// </summary>
		/// <param name="rdl"></param>
		/// <returns></returns>
		bool SetTargetIndex(List<ResultDestruction> rdl) {
			FlowSetTargetsElements fste = new FlowSetTargetsElements();
			
			return fste.CheckDestruction(rdl);
		}

		bool CheckPoints(List<Point> points) {
			// A null or empty list means there is nothing to destroy.
			if(points == null || points.Count == 0) {
				return false;
			}
			
			return true;
		}
	}
}
