/*
 * Small extension helpers for WPF colors, window handles, rounding and picking a random item from
 * a collection.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using TicTacToe.Core;

namespace _3DTicTacToe
{
	internal static class Extensions
	{

		public static SolidColorBrush CreateBrush(this Color color) { return new SolidColorBrush(color); }

        public static IntPtr GetHandle(this Visual visual) { return ((HwndSource) PresentationSource.FromVisual(visual)).Handle; }

		/// <summary>
		/// Rounds to two decimal places, so 3.14159 becomes 3.14.
		/// </summary>
		public static double Round(this double d) { return Math.Round(d, 2); }

		private static readonly Random rng = new Random();
		public static T Random<T>(this Collection<T> collection)
		{
            if (collection.Count == 0)
                throw new InvalidOperationException("Cannot return a radnom item from an empty collection");

		    // Next(Count) returns 0 to Count - 1, so any index is valid, and one shared Random
		    // serves every call.
		    return collection[rng.Next(collection.Count)];
		}
    }
}
