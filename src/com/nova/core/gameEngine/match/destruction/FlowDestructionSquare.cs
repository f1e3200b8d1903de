/*
 * Destroys a square object that can span several cells and can also sit in a cell's stash. Process
 * runs its destroy behavior, then waits for the tact manager's "free" event. On that event every
 * cell holding the object as main element or in its stash is turned into destruction results and
 * dispatched. A full search-destroy-pour cascade is then run over the level field.
 */
using System;
using System.Collections.Generic;

using com.nova.core.debug;
using com.nova.core.events;
using com.nova.core.gameEngine.externalInteraction;
using com.nova.core.gameEngine.events.field;
using com.nova.core.utils;
using com.nova.core.gameEngine.events.field.conversion;
using com.nova.core.gameEngine.@field.destruction;
using com.nova.core.gameEngine.@field;
using com.nova.core.gameEngine.@field.dropBalance;
using com.nova.core.gameEngine.pour;
using com.nova.core.gameEngine.match.flows;
using com.nova.core.gameEngine.gameObjects.behavior.concrete.destroy;
using com.nova.core.gameEngine.gameObjects;

namespace com.nova.core.gameEngine.match.destruction
{
    class FlowDestructionSquare
    {
		private GameObject _gameObject;
        private DestroySquare _destruct;

        public FlowDestructionSquare(GameObject gameObject)
        {
			_gameObject = gameObject;
            // The cast throws for any object whose destroy behavior is not a DestroySquare, so
            // only such objects may be passed in.
            _destruct = (DestroySquare)gameObject.Destroy();
        }

		/// <summary>
		/// True only when the object's destroy behavior is a DestroySquare whose Layer is 1; any
		/// other behavior or layer gives false.
		/// </summary>
		public static bool IsInProcess(GameObject go)
		{
			if (!(go.Destroy() is DestroySquare)) {
				return false;
			}
			DestroySquare ds = (DestroySquare)go.Destroy ();
			if (ds == null) {
				return false;
			}
			if (ds.Layer == 1) {
				return true;
			}
			return false;
		}

		public bool CanDestroy()
		{
			return _destruct.Layer == 1;
		}

        public void Process()
        {
            _destruct.Destroy();
			// The handler is attached after Destroy runs, so the cell scan happens on the next
			// "free" event rather than immediately.
			TactManager.Instance.AddEvenListener ("free", DestructSquare);
        }

        private void DestructSquare(Event action)
        {
			// Detaching first makes each Process call trigger at most one scan, even though "free"
			// fires again later.
			TactManager.Instance.RemoveEventListeners ("free", DestructSquare);
			Field field = Game.Instance.Match3.FieldLevel.Field;
			GameObject go;
			// The object can occupy many cells, so every cell is checked instead of stopping at
			// the first hit.
			for (int w = 0; w < field.Width; w++) {
				for (int h = 0; h < field.Height; h++) {
					go = field.GetCell (w, h).GetMainElement ();
					if (_gameObject.Equals (go)) {
						RemoveSquare (new Point (w, h), field);
						// Clearing the stash here stops the same cell from producing a second
						// result in the stash check just below.
						field.GetCell(w, h).StashClear();
					}
					go = field.GetCell(w, h).Stash;
					if(go != null && _gameObject.Equals(go)){
						RemoveSquare (new Point (w, h), field, true);
						field.GetCell(w, h).StashClear();
					}
				}
			}
			// DestructionParams is left with no swap points, and mustBalance makes the cascade
			// drop and pour before its first search so the emptied cells are refilled.
			FSDPMParams fsdpm = new FSDPMParams ();
			fsdpm.dp = new DestructionParams ();
			fsdpm.mustBalance = true;
			FlowSearchDestroyPourMatch.Instance.Start (field, fsdpm);
        }

        /// <summary>
        /// With stash set, the object is read from the cell's stash instead of its main element. A
        /// ResultStash naming the position as both initiator and object is then appended to the
        /// results.
        /// </summary>
        private void RemoveSquare(Point p, Field field, bool stash = false)
        {
            DestructionNew destruction = new DestructionNew();
			GameObject go;
			if (!stash) {
				go = field.GetCell (p).GetMainElement ();
			} else {
				go = field.GetCell (p).Stash;
			}
            DestroySquare destrpry = (DestroySquare)go.Destroy();
            GameObjectPosition gameObjectDestruct = new GameObjectPosition(go, p);
            List<com.nova.core.gameEngine.events.field.destruction.ResultDestruction> listResult = destruction.DestructionSquare(field, gameObjectDestruct, _destruct);

			if (stash) {
				com.nova.core.gameEngine.events.field.destruction.ResultStash rs = new com.nova.core.gameEngine.events.field.destruction.ResultStash (null, null);
				rs.AddInitiator (gameObjectDestruct);
				rs.AddGameObject (gameObjectDestruct);
				listResult.Add (rs);
			}

			DispatchEventDestruction(listResult);
        }

		public void DispatchEventDestruction(List<com.nova.core.gameEngine.events.field.destruction.ResultDestruction> rdl)
		{
			// Passes an empty point list, so no extra positions accompany these results.
			com.nova.core.gameEngine.@field.destruction.FlowDestructionConversion.DispatchEventDestruction (rdl, new List<Point> ());
		}
			
        public int GetLayer { get { return _destruct.Layer; } }

    }
}
