/*
 * Turns matched patterns on the field into destruction results and announces them as one field
 * event. A caller may first call Init; the points it supplies are passed to DestructionNew as last
 * points. Either Destruction overload then stores the field, clears the previous results and runs
 * the patterns through DestructionNew.DestructPatterns. The point-combination overload first looks
 * up the patterns for each combination and handles each combination separately. Every non-empty
 * result goes through FlowSetTargetsElements and is dispatched through EventEngine as a FieldEvent
 * carrying DestructEventData.
 */
using System.Collections.Generic;
using com.nova.core.flow;
using com.nova.core.gameEngine.match.flows;
using com.nova.core.gameEngine.commonEngine.combinations;
using com.nova.core.gameEngine.events.field.destruction;
using com.nova.core.gameEngine.events.field;

using com.nova.core.utils;

using com.nova.core.gameEngine.gameEngineEvents;

namespace com.nova.core.gameEngine.field.destruction {
	public class FlowDestructionConversion : Flow {

		/// <summary>
		/// Each pattern run replaces this list rather than refilling it. After the combination
		/// overload it therefore holds only the last combination's results, even when an earlier
		/// combination destroyed something and Destruction returned true.
		/// </summary>
		List<ResultDestruction> _destructionResult;
        DestructionParams _dp;
        Field _field;

		public FlowDestructionConversion() {

			this._destructionResult = new List<ResultDestruction>();

		}

        /// <summary>
        /// dp may be null, and then GetLastPoints yields an empty list. The value is kept for every
        /// later Destruction call until Init is called again.
        /// </summary>
        public void Init(DestructionParams dp = null) {
            this._dp = dp;
        }

		public bool Destruction( List<DetectedPattern> ldp, Field field ) {
            _field = field;
            this._destructionResult.Clear();        
            return this.ProcessDetectedPatterns(ldp);
        }

        public bool Destruction(List<List<Point>> combinations, Field field)
        {
            _field = field;
            this._destructionResult.Clear();
            return this.Process(combinations);
        }

        private bool Process(List<List<Point>> combinations)
        {
            bool result = false;
            bool r;

            // An empty combinations list returns false and dispatches no event.
            for (int i = 0; i < combinations.Count; i++)
            {
                List<DetectedPattern> foundPatterns = Game.Instance.Match3.Combinations.FoundPatternsByCombination(combinations[i]);

                r = this.ProcessDetectedPatterns(foundPatterns);
                // Once any combination has destroyed something, result stays true; a later
                // combination that destroys nothing does not reset it.
                if (!result && r) {
                    result = r;
                }


            }
            return result;

        }

        private bool ProcessDetectedPatterns(List<DetectedPattern> detectedPatterns)
        {
            List<Point> lastPoints = this.GetLastPoints();

            DestructionNew destruction = new DestructionNew();
            this._destructionResult = destruction.DestructPatterns(this._field, detectedPatterns, lastPoints);
            // When nothing is destroyed, no event is dispatched.
            if (this._destructionResult.Count == 0)
            {
                return false;
            }

            DispatchEventDestruction(this._destructionResult, lastPoints);

            return true;
        }

      

        private List<Point> GetLastPoints() {
            List<Point> lastPoints = new List<Point>();
            if (this._dp != null) {
                if (this._dp.p1 != null) {
                    lastPoints.Add( this._dp.p1 );
                }
                if (this._dp.p2 != null)
                {
                    lastPoints.Add(this._dp.p2);
                }
                
            }
            return lastPoints;
        }

        
        /// <summary>
        /// Each last point becomes a position-only entry, with no game object, in the event's
        /// Result. The method is static, so it can be called with results built elsewhere.
        /// </summary>
        public static void DispatchEventDestruction(List<ResultDestruction> rdl, List<Point> lastPoints = null) {

            Result r = new Result(null, null);
            if (lastPoints != null) {

                for (int n = 0; n < lastPoints.Count; n++) {
                    r.AddGameObject(new GameObjectPosition(null, lastPoints[n]));
                }

            }

            // The target check runs over the results before they are copied into the event data,
            // so whatever it does to them is already in place when listeners receive the event.
            bool isInit = SetTargetIndex(rdl);

            // The event also carries the level's Targets, taken from
            // Game.Instance.Match3.FieldLevel.
            DestructEventData destructEventData = new DestructEventData(r, Game.Instance.Match3.FieldLevel.Targets);
            for (int j = 0; j < rdl.Count; j++) {
                destructEventData.AddResult(rdl[j]);
            }
            FieldEvent fe = new FieldEvent(destructEventData, null);
            EventEngine.Instance.Dispatch(fe);
        }

        static bool SetTargetIndex(List<ResultDestruction> rdl) {
            com.nova.core.gameEngine.field.targets.FlowSetTargetsElements fste = new com.nova.core.gameEngine.field.targets.FlowSetTargetsElements();
            return fste.CheckDestruction(rdl);
            
        }

        
        public List<ResultDestruction> DestructionResult {
			get { return _destructionResult; }
		}

	  
	}
	 
}
