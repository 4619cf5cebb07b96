namespace TicTacToe.Core.AI
{
    /// <summary>
    /// The board as the computer's rules read it: 0 for a free cell, else the number of the
    /// player who holds it (1 for PlayerOne, 2 for PlayerTwo). A coordinate outside 0..3 reads 0,
    /// since the rules look one cell past the border.
    /// </summary>
    internal sealed class AIGameField
    {
        private readonly int[,,] mField = new int[4, 4, 4];

        public int this[int x, int y, int z]
        {
            get { return IsOnBoard (x) && IsOnBoard (y) && IsOnBoard (z) ? mField[x, y, z] : 0; }
            set { mField[x, y, z] = value; }
        }

        private static bool IsOnBoard(int coordinate)
        {
            return coordinate >= 0 && coordinate < 4;
        }
    }
}
