/*
 * An immutable triple of ints, compared by value. Two triples are equal when all three items
 * match.
 */
using System;

namespace _3DTicTacToe._3D
{
    internal sealed class Triple : Tuple<int, int, int>
    {
        public Triple(int item1, int item2, int item3) : base(item1, item2, item3)
        {}

        public static bool operator ==(Triple t1, Triple t2)
        {
            // Both operands are dereferenced directly.
            return t1.Item1 == t2.Item1
                && t1.Item2 == t2.Item2
                && t1.Item3 == t2.Item3;
        }

        public static bool operator !=(Triple t1, Triple t2)
        {
            return !(t1 == t2);
        }

        #region Overrides

        public override bool Equals(object obj)
        {
            if (obj is Triple)
                return this == (Triple) obj;

            // For a non-Triple argument, Tuple's own comparison decides the result.
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            // An int's hash is the int itself, so (1,2,3) hashes to 1^2^3 = 0, the same as
            // (3,2,1).
            return Item1.GetHashCode()
                   ^ Item2.GetHashCode()
                   ^ Item3.GetHashCode();
        }

        #endregion
    }
}
