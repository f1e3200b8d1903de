/*
 * A named shape that a match can take, held as a list of point sets that all share one length.
 * AddComb refuses a set already present and fixes the length from the first set it accepts.
 * IsCombination and CompareCombination test for the same points in any order. EntryCombination
 * finds which stored sets fit entirely inside a given group of points and returns clones of the
 * matching points.
 */
using System;
using System.Collections.Generic;
using com.nova.core.events;
using com.nova.core.utils;
using com.nova.core.debug;

namespace com.nova.core.gameEngine.commonEngine.combinations
{
    public class CombinationPattern
    {
        private string _name;
        private int _length;
        private List<List<Point>> _combs;

        public CombinationPattern(string name)
        {
            _name = name;
            _combs = new List<List<Point>>();
        }

        /// <summary>
        /// Only stored sets of the same size are compared, so when neither list repeats a point,
        /// the containment check in CompareCombination amounts to set equality.
        /// </summary>
        public bool IsCombination(List<Point> comb)
        {
            bool ret = false;
            for (int i = 0; i < _combs.Count; i++)
            {
               
                if (_combs[i].Count == comb.Count)
                {
 
                    if (CompareCombination(_combs[i], comb))
                    {
                        ret = true;
                        break;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Checks that every point of comb1 occurs somewhere in comb2, in any order; an empty comb1
        /// gives true.
        /// </summary>
        public bool CompareCombination(List<Point> comb1, List<Point> comb2)
        {

            for (int i = 0; i < comb1.Count; i++)
            {
                bool isPoint = false;
                for (int j = 0; j < comb2.Count; j++)
                {
  
                    if (Point.Equals(comb1[i], comb2[j]))
                    {    
                        isPoint = true;
                        break;
                    }
                }
                if (isPoint == false)
                {
                    return false;
                }
            }
            return true;
        }

        public virtual List<List<Point>> EntryCombination(List<Point> combination)
        {
            return EntryCombinationInside(_combs, combination);
        }

        /// <summary>
        /// For each stored set, collects the points of combination that match its points. A set
        /// counts as found only when Length points matched. For example, the set
        /// {(0,0),(1,0),(2,0)} checked against a combination holding those three plus (3,0) yields
        /// clones of those three.
        /// </summary>
        protected List<List<Point>> EntryCombinationInside(List<List<Point>> combInside, List<Point> combination)
        {
            List<List<Point>> combsFoundes = new List<List<Point>>();
            List<Point> combFound = new List<Point>();
            for (int i = 0; i < combInside.Count; i++)
            {
                combFound = new List<Point>();
                for (int j = 0; j < combInside[i].Count; j++)//points of field
                {
                    for (int k = 0; k < combination.Count; k++)
                    {
                        if (Point.Equals(combInside[i][j], combination[k]))
                        {
                            combFound.Add((Point)combination[k].Clone());
                            break;
                        }
                    }
                }

                if (combFound.Count == Length)
                {
                    combsFoundes.Add(combFound);
                }
            }
            return combsFoundes;
        }

        /// <summary>
        /// Returns false for a set already stored. A set whose size differs from the first accepted
        /// one is logged and throws.
        /// </summary>
        protected virtual bool AddComb(List<Point> combination)
        {
            if (IsCombination(combination))
            {
                return false;
            }
            if (_combs.Count == 0)
            {
                _length = combination.Count;
            }
            else
            {
                if (_length != combination.Count)
                {
                    Log.ErrorMsg("CombinationPattern", "_length != combination.Count");
                    throw new Exception("CombinationPattern -- _length != combination.Count");
                }
            }
            _combs.Add(combination);
            return true;
        }

        public int Length
        {
            get { return _length;}
        }
        public string Name
        {
            get { return _name; }
        }
        public List<List<Point>> Combinations
        {
            get { return _combs; }
        }
    }
}
