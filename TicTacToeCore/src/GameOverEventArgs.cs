/*
 * Carries the outcome of a finished game to OnGameOver handlers. It holds either the winner, the
 * loser and the four winning cells as twelve coordinates, or a draw with no players and no
 * coordinates.
 */
using System;

namespace TicTacToe.Core
{
    public sealed class GameOverEventArgs : EventArgs
    {
        private readonly int[] mWinningCoords;

        public Player WinningPlayer { get; private set; }
        public Player LosingPlayer { get; private set; }
        public int[] GetWinningCoordinates()
        {
            return mWinningCoords;
        }

        public bool IsDraw { get; private set; }

        public GameOverEventArgs(Player winningPlayer, Player losingPlayer, params int[] winningCoords)
        {
            // Four cells of three coordinates each give twelve values, stored as x1, x2, x3 for
            // each cell in turn.
            if (winningCoords.Length != 12)
            {
                throw new ArgumentException("Length of winningCoords must be 12", "winningCoords");
            }

            IsDraw = false;
            WinningPlayer = winningPlayer;
            LosingPlayer = losingPlayer;
            mWinningCoords = winningCoords;
        }

        /// <summary>
        /// The draw constructor leaves WinningPlayer, LosingPlayer and the coordinate array null.
        /// </summary>
        public GameOverEventArgs()
        {
            IsDraw = true;
        }
    }
}
