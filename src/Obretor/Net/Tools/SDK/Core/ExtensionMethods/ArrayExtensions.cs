/*
 * Extension helpers for arrays: one keeps only the strings for which IsNullOrWhitespaces is false,
 * and two copy a contiguous run of elements into a new array. Each builds its result in a List and
 * returns a fresh array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
namespace Obretor.Net.Tools.SDK.Core.ExtensionMethods
{
    public static class ArrayExtensions
    {
        public static string[] RemoveNullOrWhitespaces(this string[] v)
        {
            // A null array is handed back as null instead of throwing.
            if (v == null) return v;
            List<String> items = new List<string>();
            // GetUpperBound(0) is Length - 1, so every element is visited, and an empty array
            // yields an empty result.
            for (int i = 0; i <= v.GetUpperBound(0); i++)
            {
                if (!v[i].IsNullOrWhitespaces())
                {
                    items.Add(v[i]);
                }
            }

            return items.ToArray();
        }   
        
        public static T[] SubArray<T>(this T[] v, int length)
        {
        // Slices from index zero, e.g. {a, b, c} with length 2 gives {a, b}.
        return    SubArray(v, 0, length);    
        }    
        
          public static T[] SubArray<T>(this T[] v, int startIndex, int length)
        {            if (v == null)
            {
                // An empty array also throws at the next check, because its upper bound is -1.
                throw new ArgumentException("L'array di input non può essere vuoto");
            }            if (startIndex > v.GetUpperBound(0))
            {
                throw new ArgumentException("L'indice iniziale non può eccedere la lunghezza dell'array");
            }            if (startIndex + length > v.Length)
            {
                throw new ArgumentException("La lunghezza dell'estrazione non può eccedere la lunghezza dell'array");
            }
            List<T> items = new List<T>();
            // For a three-element array with startIndex 1 and length 2, the checks pass (1 + 2 =
            // 3) and elements 1 and 2 are copied.
            for (int i = startIndex; i < startIndex + length; i++)
            {
                items.Add(v[i]);
            }
            return items.ToArray();
        }
    }
}
