/*
 * Extends a combination pattern with pre-combinations, each a point shape paired with a base
 * point. They are searched for like ordinary combinations, and GetBasePoint maps a found shape
 * back to its base point.
 */
using System;
using System.Collections.Generic;
using com.nova.core.utils;
using com.nova.core.gameEngine.match.combinations;
using com.nova.core.gameEngine.commonEngine.combinations;

namespace com.nova.core.gameEngine.match.combinations.patterns
{
    public class CombinationPatternMatch3 : CombinationPattern
    {
        /// <summary>
        /// Filled only through AddPreCombinations.
        /// </summary>
        private List<PatternPreComb> _preCombinations;
        public CombinationPatternMatch3( string name ) : base( name )
        {
            _preCombinations = new List<PatternPreComb>();
        }
        public virtual List<List<Point>> EntryPreCombination( List<Point> combination )
        {
            return EntryCombinationInside( PreCombinations, combination );
        }

        /// <summary>
        /// Hides the base AddComb rather than overriding it. Returns false if the base add fails.
        /// Otherwise it returns true when pre-combinations already exist, and else whatever
        /// CreatePreCombination gives, which by default is false.
        /// </summary>
        protected new bool AddComb( List<Point> combination )
        {
            if( !base.AddComb( combination ) )
            {
                return false;
            }
            return _preCombinations.Count > 0 || CreatePreCombination();
        }
        
        protected virtual bool CreatePreCombination()
        {
            return false;
        }

        protected bool AddPreCombinations( List<Point> combination, Point basePoint )
        {
            _preCombinations.Add( new PatternPreComb( combination, basePoint ) );
            return false;
        }

        public List<List<Point>> PreCombinations
        {
            get
            {
                // A new outer list is built on each read. The inner lists are the stored PreCombs.
                List< List< Point > > ll = new List<List<Point>>();
                for( int i = 0; i < _preCombinations.Count; ++i )
                {
                    ll.Add( _preCombinations[ i ].PreCombs );
                }
                return ll;
            }
        }
        public Point GetBasePoint( List<Point> lp )
        {
            // Linear search for the first pre-combination equal to lp under Point.Equals. Returns
            // null if none matches.
            for( int i = 0; i < _preCombinations.Count; ++i )
            {
                if( Point.Equals( _preCombinations[ i ].PreCombs, lp ) )
                {
                    return _preCombinations[ i ].BasePoint;
                }
            }
            return null;
        }
    }
}
