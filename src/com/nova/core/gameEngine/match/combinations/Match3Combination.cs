/*
 * Finds match-3 patterns in a set of field points. It shifts the points so their smallest X and Y
 * become zero, runs the pattern search on that normalised shape, then adds the offset back to each
 * result. The constructor registers six patterns with a FoundPatternMatch3 searcher. _diffX,
 * _diffY and _combination are shared between BalanceCombination and UnBalance. Each balance must
 * therefore be followed by its matching unbalance before another combination is balanced.
 */
using System;
using System.Collections.Generic;
using com.nova.core.gameEngine.events.@field;
using com.nova.core.utils;
using com.nova.core.gameEngine.commonEngine.combinations;
using com.nova.core.gameEngine.commonEngine;
using com.nova.core.gameEngine.match.combinations.patterns;
using com.nova.core.gameEngine.gameObjects.individuals;
using com.nova.core.gameEngine.gameObjects.individuals.tact;
using com.nova.core.gameEngine.gameObjects.properties.concrete;
using com.nova.core.gameEngine.match.combinations;
using com.nova.core.gameEngine.gameObjects.properties;

namespace com.nova.core.gameEngine.match.combinations
{
    public class Match3Combination : Combinations
    {
        /// <summary>
        /// The caller's original points. UnBalance attaches them to every detected pattern.
        /// </summary>
        private List<Point> _combination;

        /// <summary>
        /// Offset subtracted by GetDiffComb and added back by UnBalance.
        /// </summary>
        private int _diffX;
        private int _diffY;

        public Match3Combination()
            :base( new FoundPatternMatch3() )
        {
            // Patterns are registered in this order, which is also the order in which
            // GetBasePointByPreComb asks them.
            AddPattern(new Line5());
            AddPattern(new LComb());
            AddPattern(new TComb());
            AddPattern(new Line4Horizontal());
            AddPattern(new Line4Vertical());
            AddPattern(new Line3());
        }

        public override List<DetectedPattern> FoundPatternsByCombination(List<Point> comb)
        {
            _combination = comb;
            List<Point> combL = BalanceCombination( comb );
            List<DetectedPattern> dpl = base.FoundPatternsByCombination( combL );
            dpl = UnBalance( dpl );
            return dpl;
        }

        public List<DetectedPattern> FoundPatternsPreCombByCombination(List<Point> comb)
        {
            _combination = comb;
            List<Point> combL = BalanceCombination( comb );
            // Relies on _found being the FoundPatternMatch3 passed to the base constructor.
            List<DetectedPattern> dpl = (_found as FoundPatternMatch3).FoundPreCombination( combL );
            return UnBalance( dpl );
        }

        /// <summary>
        /// Min X and min Y are found separately, so the offset need not be a point of the
        /// combination. For example, (5,8),(6,7),(7,7) give offset (5,7) and shape
        /// (0,1),(1,0),(2,0). At least one point is required, because comb[0] seeds the minimums.
        /// </summary>
        public List<Point> BalanceCombination(List<Point> comb)
        {
            int minX = comb[ 0 ].X;
            int minY = comb[ 0 ].Y;
            for (int i = 0; i < comb.Count; ++i )
            {
                if( comb[ i ].X < minX )
                {
                    minX = comb[ i ].X;
                }
                if( comb[ i ].Y < minY )
                {
                    minY = comb[ i ].Y;
                }
            }
            _diffX = minX;
            _diffY = minY;
            return GetDiffComb ( comb );
        }

        private List<Point> GetDiffComb( List<Point> comb )
        {
            List<Point> list = new List<Point>();
            Point point;
            for( int i = 0; i < comb.Count; ++i )
            {
                point = new Point();
                point.X = comb[ i ].X - _diffX;
                point.Y = comb[ i ].Y - _diffY;
                list.Add( point );
            }
            return list;
        }

        private List<DetectedPattern> UnBalance(List<DetectedPattern> dp)
        {
            List<Point> list;
            Point point = new Point();
            for( int j = 0; j < dp.Count; ++j )
            {
                list = new List<Point>();
                for( int i = 0; i < dp[ j ].Sequence.Count; ++i )
                {
                    // Only SequenceInField receives field coordinates, while Sequence keeps the
                    // normalised ones. For example, (1,0) with offset (5,7) becomes (6,7). The
                    // same DetectedPattern objects are modified and returned.
                    point = new Point( dp[ j ].Sequence[ i ].X + _diffX, dp[ j ].Sequence[ i ].Y + _diffY );
                    list.Add( point );
                }
                dp[ j ].UpdateOriginalCombination( _combination );
                dp[ j ].UpdateSequenceInField( list );
            }
            return dp;
        }

        private List<DetectedPattern> CheckEqual(List<DetectedPattern> dp)
        {
            List<DetectedPattern> finDp = new List<DetectedPattern>();
            dp.Sort(
                delegate ( DetectedPattern dp1, DetectedPattern dp2)
                {
                    return dp2.Sequence.Count.CompareTo( dp1.Sequence.Count );
                }
            );
            bool flag = false;
            for( int i = 0; i < dp.Count; ++i )
            {
                flag = false;
                for( int j = 0; j < finDp.Count; ++j )
                {
                    if( Point.Contains( finDp[ j ].SequenceInField, dp[ i ].SequenceInField ) )
                    {
                        flag = true;
                    }
                }
                if( !flag )
                {
                    finDp.Add( dp[ i ] );
                }
            }
            return finDp;
        }
        /// <summary>
        /// Asks the patterns in registration order and returns the first base point whose
        /// pre-combination equals lps exactly. Returns null when none does.
        /// </summary>
        public Point GetBasePointByPreComb( List<Point> lps )
        {
            for( int i = 0; i < Patterns.Count; ++i )
            {
                CombinationPatternMatch3 cpm = (CombinationPatternMatch3)Patterns[ i ];
                Point p = cpm.GetBasePoint( lps );
                if( p != null )
                {
                    return p;
                }
            }
            return null;
        }
    }
}
