/*
 * Adds random selection, shuffling, bounded lookup and chaining helpers to lists, using Unity's
 * random generator. The integer Random.Range used here excludes its upper bound, so
 * Random.Range(0, Count) gives a valid index for a non-empty list. The predicate pickers give up
 * after 100 tries and then return an unchecked random element. The multi-pick helpers draw without
 * replacement from a working copy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;

namespace RalriNex.Extensions
{
    public static class ListExtensions
    {
        /// <summary>
        /// Fisher–Yates shuffle in place: each position i swaps with a random position from i to
        /// the end, which gives every order an equal chance.
        /// </summary>
        public static void Shuffle<T>(this IList<T> ts)
        {
            var count = ts.Count;
            var last = count - 1;
            // Stops before the last slot, which has nothing left to swap with. Lists of zero or
            // one element are left unchanged.
            for (var i = 0; i < last; ++i)
            {
                var r = Random.Range(i, count);
                var tmp = ts[i];
                ts[i] = ts[r];
                ts[r] = tmp;
            }
        }

        /// <summary>
        /// Compares with == on object, which is reference equality, so boxed numbers or structs
        /// match by identity and not by value. Returns -1 when there is no match.
        /// </summary>
        public static int IndexOf(this IList ts, object o)
        {
            for (int i = 0; i < ts.Count; i++)
            {
                if (ts[i] == o)
                    return i;
            }

            return -1;
        }
        public static T GetRandomElement<T>(this IList<T> ts, Predicate<T> predicate = null)
        {
            T randomElement = default(T);
            int iterationCount = 0;
            // With a predicate, up to 100 random picks are tested. If none passes, the element
            // returned below is not checked against the predicate.
            if (predicate != null)
                while (iterationCount < 100)
                {
                    randomElement = ts[Random.Range(0, ts.Count)];

                    if (predicate(randomElement))
                        return randomElement;

                    iterationCount++;
                }

            // Without a predicate this is a single uniform pick.
            return ts[Random.Range(0, ts.Count)];
        }

        /// <summary>
        /// Picks only from indices startIndex to endIndex - 1, since the upper bound is exclusive:
        /// for 2 and 5 the picks come from 2, 3 or 4.
        /// </summary>
        public static T GetRandomElement<T>(this IList<T> ts, int startIndex, int endIndex, Predicate<T> predicate = null)
        {
            T randomElement = default(T);
            int iterationCount = 0;
            if (predicate != null)
                while (iterationCount < 100)
                {
                    randomElement = ts[Random.Range(startIndex, endIndex)];

                    if (predicate(randomElement))
                        return randomElement;

                    iterationCount++;
                }

            return ts[Random.Range(startIndex, endIndex)];
        }

        public static IList<T> GetRandomElements<T>(this IList<T> source, int count)
        {
            // Works on a copy so picks can be removed without touching the source, and removing a
            // pick keeps the same slot from being chosen twice.
            List<T> tempList = new List<T>(source);
            List<T> resultList = new List<T>();

            // Caps the picks at the list size, so asking for 10 from 4 returns all 4 in random
            // order. Zero or negative counts return an empty list.
            int min = Mathf.Min(count, tempList.Count);
            while (resultList.Count < min)
            {
                int rnd = Random.Range(0, tempList.Count);
                resultList.Add(tempList[rnd]);
                tempList.RemoveAt(rnd);
            }

            return resultList;
        }

        public static IList<(int index, T value)> GetIndexedRandomElements<T>(this IList<T> source, int count)
        {
            // Draws positions instead of values so each result keeps its index in the source list.
            List<int> tempList = Enumerable.Range(0, source.Count).ToList();
            List<(int index, T value)> resultList = new List<(int index, T value)>();

            int min = Mathf.Min(count, tempList.Count);
            while (resultList.Count < min)
            {
                int rnd = Random.Range(0, tempList.Count);
                // tempList[rnd] is the original index, used both as the reported index and to read
                // the value.
                resultList.Add((tempList[rnd], source[tempList[rnd]]));
                tempList.RemoveAt(rnd);
            }

            return resultList;
        }

        /// <summary>
        /// Copies count elements starting at startIndex into a new list. There is no bounds check,
        /// so the range must lie inside the list.
        /// </summary>
        public static IList<T> Subset<T>(this IList<T> ts, int startIndex, int count)
        {
            var subList = new List<T>();
            for (var i = startIndex; i < startIndex + count; i++)
            {
                subList.Add(ts[i]);
            }

            return subList;
        }

        /// <summary>
        /// Returns false with default(T) for any index outside 0 to Count - 1 instead of indexing.
        /// </summary>
        public static bool TryGetValue<T>(this IList<T> ts, int index, out T value)
        {
            if (index >= ts.Count || index < 0)
            {
                value = default(T);
                return false;
            }
            else
            {
                value = ts[index];
                return true;
            }
        }

        /// <summary>
        /// Runs the action on each element in order and returns the same list so calls can be
        /// chained.
        /// </summary>
        public static IList<T> Invoke<T>(this IList<T> list, Action<T> invoker)
        {
            foreach (var item in list)
            {
                invoker(item);
            }

            return list;
        }
    }
}
