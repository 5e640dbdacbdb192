/*
 * Shuffles any IList in place as an extension method, using Fisher–Yates swaps.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FENBENOR {
    /// <summary>
    /// List extension only. Shuffles a list in place. 
    /// </summary>
    public static class MathUtils {
        public static void Shuffle<T>(this IList<T> list) {
            int n = list.Count;
            System.Random rnd = new System.Random();
            // For a 3-item list, k in 0..2 swaps into slot 2, then k in 0..1 swaps into slot 1;
            // lists of 0 or 1 items stay unchanged.
            while (n > 1) {
                int k = rnd.Next(0, n);
                n--;
                T temp = list[k];
                list[k] = list[n];
                list[n] = temp;
            }
        }
    }
}
