/*
 * Cheap approximations of square root, sine and cosine. The root reinterprets float bits through
 * one shared static union, and cosine reuses sine shifted by a quarter turn.
 */
using System;
using System.Runtime.InteropServices;

namespace _3DTicTacToe.UI.Components
{
    internal static class Approx
    {
        // From http://blogs.msdn.com/b/devdev/archive/2007/06/27/fast-approximations-to-trig-functions.aspx
        // common internal storage for the fast sqrt implementation.
        [StructLayout(LayoutKind.Explicit)]
        private struct FIUnion
        {
            [FieldOffset(0)] public Int32 i;
            [FieldOffset(0)] public Single d;
        }

        private static FIUnion union;

        public static Double FastSqrt(Double d)
        {
            union.d = (Single)d;
            // Halving the integer view of the float bits roughly halves the exponent, which yields
            // an approximate root.
            union.i = (union.i - (1 << 23)) >> 1;
            union.i += (1 << 29);
            return union.d;
        }

        // http://forum.unity3d.com/threads/17180-Is-Mathf.Sin%28%29-slow-and-is-there-a-faster-way
        public static Double FastSin(Double x)
        {
            // Inputs above π fold down using sin(x) = −sin(x − π).
            if (x > Math.PI) return -FastSin(x - Math.PI);
            Double y = 4 / Math.PI * x - 4 / Math.PI / Math.PI * x * Math.Abs(x);
            // At x = π/2 the parabola gives y = 2 − 1 = 1, and this correction leaves 1 unchanged.
            y = 0.225f * (y * Math.Abs(y) - y) + y;
            return y;
        }

        public static Double FastCos(Double x)
        {
            return FastSin(x + Math.PI / 2);
        }
    }
}
