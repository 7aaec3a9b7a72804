/*
 * Shuffles arrays and lists in place with one Fisher–Yates pass over UnityEngine.Random, and
 * formats a string array as a bracketed, comma-separated list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace EduUtils.Common
{
    public static class ArrayUtils
    {
        public static void randomize<T>(ref T[] array) => Shuffle(array);

        public static void randomizeList<T>(ref List<T> list) => Shuffle(list);

        public static string ArrayToString(string[] array) => "[" + string.Join(", ", array) + "]";

        private static void Shuffle<T>(IList<T> items)
        {
            for (int i = items.Count - 1; i > 0; i--)
            {
                // The int upper bound of Random.Range is exclusive, so j runs from 0 to i and an
                // item may stay put.
                int j = Random.Range(0, i + 1);
                (items[i], items[j]) = (items[j], items[i]);
            }
        }
    }
}
