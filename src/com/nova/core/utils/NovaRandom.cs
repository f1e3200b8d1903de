/*
 * Supplies random integers through a lazily created shared instance backed by one System.Random.
 * Num gives an inclusive range. GetNumFromList picks a value that appears in a given list by
 * drawing within its range and accepting a hit. A list of strings is parsed to ints first and then
 * takes the same path.
 */
using System;
using System.Collections.Generic;

namespace com.nova.core.utils
{
    public class NovaRandom
    {
        /// <summary>
        /// Created on the first Instance read; the public constructor still allows separate
        /// instances.
        /// </summary>
        private static NovaRandom _instance = null;
        public static NovaRandom Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new NovaRandom();
                }
                return _instance;
            }
        }

        /// <summary>
        /// The seed is the current millisecond, so only 1000 distinct seeds are possible.
        /// </summary>
        private System.Random _random = new System.Random(DateTime.Now.Millisecond);

        public NovaRandom()
        {

        }

        public int Num(int from, int toInclude)
        {
            // Random.Next excludes its upper bound, so adding 1 includes toInclude; Num(1, 3)
            // returns 1, 2 or 3.
            return _random.Next(from, toInclude + 1);
        }

        public int GetNumFromList(List<string> lNumsStr)
        {
            List<int> lNums = new List<int>();

            for (int i = 0; i < lNumsStr.Count; i++)
            {
                // int.Parse throws FormatException on any non-numeric entry, before any draw is
                // made.
                lNums.Add(int.Parse(lNumsStr[i]));
            }
            return GetNumFromList(lNums);
        }

        public int GetNumFromList(List<int> lNums)
        {
            // Sorts the caller's list in place in ascending order, so the first and last entries
            // are the minimum and maximum bounds for Num. An empty list makes lNums[0] throw.
            lNums.Sort(
                (a, b) =>
                {
                    if (a > b)
                    {
                        return 1;
                    }
                    else if (a < b)
                    {
                        return -1;
                    }
                    return 0;
                }
            );
            int numRandom = 0;
            //  За 10 попыток определяешь число.
            for (int i = 0; i < 10; i++)
            {
                // Every integer in the range is equally likely, so gaps lower the hit rate. For
                // [5, 1, 3], sorted to [1, 3, 5], a draw of 2 or 4 misses and is retried.
                numRandom = Num(lNums[0], lNums[lNums.Count - 1]);
                //  Вот тут убедишься что выбранное число есть в списке чисел. и если есть вернешь его. Нет - завершится цикл 
                for (int j = 0; j < lNums.Count; j++)
                {
                    if (numRandom == lNums[j])
                    {
                        return numRandom;
                    }
                }

            }
            //  если никак, то вернешь первое.
            numRandom = lNums[0];
            // After ten misses this is the smallest value, since the list was sorted.
            return numRandom;
        }
    }
}
