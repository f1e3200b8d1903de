/*
 * Searches a combination for the pre-combinations of the match-3 patterns held by the base
 * searcher and returns them as detected patterns. FoundPreCombination resets the result list and
 * hands the combination to ClonableCombination. It then scans each CombinationPatternMatch3 and
 * adds one detected pattern for every pre-combination entry found.
 */
using System.Collections.Generic;
using com.nova.core.gameEngine.commonEngine.combinations;
using com.nova.core.gameEngine.gameObjects;
using com.nova.core.utils;
using com.nova.core.gameEngine.match.combinations;
using com.nova.core.gameEngine.match.combinations.patterns;
using com.nova.core.gameEngine.gameObjects.individuals;

namespace com.nova.core.gameEngine.match.combinations.patterns
{
    public class FoundPatternMatch3 : FoundPattern
    {
        public FoundPatternMatch3()
            : base()
        {
        }

        public void FoundPreMatch()
        {
        }

        public List<DetectedPattern> FoundPreCombination( List<Point> combination )
        {
            return this.FoundPreComb( combination );
        }

        private List<DetectedPattern> FoundPreComb( List<Point> combination )
        {
            this.Dispose(true);
            // A new result list is created on every call, so an earlier search's results are not
            // returned again. ClonableCombination runs before the scan because
            // FoundInOnePattenrPreComb reads this._combination.
            this._detectedPatterns = new List<DetectedPattern>();
            this.ClonableCombination( combination );

            this.FoundCustomPatternsPreComb();
            this.FoundAllPatternsPreComb();

            return this._detectedPatterns;
        }

        private void FoundCustomPatternsPreComb()
        {
        }

        private void FoundAllPatternsPreComb()
        {
            for( int i = 0; i < this._patterns.Count; ++i )
            {
                // Only CombinationPatternMatch3 instances carry pre-combinations, so other pattern
                // types are skipped.
                if( !( this._patterns[ i ] is CombinationPatternMatch3 ) )
                {
                    continue;
                }
                CombinationPatternMatch3 cp = this._patterns[ i ] as CombinationPatternMatch3;
                if( cp == null )
                {
                    continue;
                }
                FoundInOnePattenrPreComb( cp );
            }
        }

        private void FoundInOnePattenrPreComb( CombinationPatternMatch3 pattern )
        {
            // A null result adds nothing. Each entry becomes a detected pattern under the
            // pattern's name, with the last two arguments null.
            List<List<Point>> pl = pattern.EntryPreCombination( this._combination );
            if( pl == null )
            {
                return;
            }
            for( int i = 0; i < pl.Count; ++i )
            {
                this.AddDetectedPatterns(pattern.Name, pl[ i ], null, null);
            }
        }
    }
}
