/*
 * Carries the move just made to handlers of TicTacToeGame.OnTurn.
 */
using System;

namespace TicTacToe.Core
{
    public sealed class TurnEventArgs : EventArgs
    {
        public Turn Turn { get; private set; }

        public TurnEventArgs(Turn turn)
        {
            Turn = turn;
        }
    }
}
