/*
 * Small extension helpers that add a sequence to any collection one item at a time, parse strings
 * to byte or int, and pick a random element from a sequence.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TicTacToe.Core
{
    internal static class Extensions
    {
        /// <summary>
        /// Adds the specified elements to a collection
        /// </summary>
        public static void AddRange<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            foreach (T t in items)
            {
                collection.Add (t);
            }
        }

        /// <summary>
        /// Byte.Parse throws if the string is not a whole number from 0 to 255.
        /// </summary>
        public static Byte ToByte(this string str)
        {
            return Byte.Parse (str);
        }

        public static Int32 ToInt(this string str)
        {
            return Int32.Parse (str);
        }

        /// <summary>
        /// A new Random is created on every call. On an empty sequence, Next(0, 0) returns 0 and
        /// indexing the empty array throws.
        /// </summary>
        public static T Random<T>(this IEnumerable<T> e)
        {
            var random = new Random();
            T[] array = e.ToArray();
            return array[random.Next (0, array.Length)];
        }
    }
}
