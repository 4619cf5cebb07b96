/*
 * Runs a game of 3D tic-tac-toe on a 4x4x4 board between two players. Each accepted move is
 * appended to a turn list and marked in a jagged board array, as 1 for PlayerOne or 2 for the
 * other player. The list decides whose move is next, and the array is used for win detection.
 * MakeTurn validates a move, records it, reports it to statistics, raises OnTurn, checks for a win
 * or draw, and then hands control to the next player. Every constructor reports a new game to
 * DatabaseManager.Instance, so DatabaseManager.Initialize must run before any game is created.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TicTacToe.Core.Statistics;

namespace TicTacToe.Core
{
    public class TicTacToeGame
    {
        /// <summary>
        /// The board has 4 x 4 x 4 cells, so after 64 moves it is full and an undecided game is a
        /// draw.
        /// </summary>
        private static int MaxTurnCount
        {
            get { return 64; }
        }


        /// <summary>
        /// Set to true by a win or a full board, after which MakeTurn throws for any further move.
        /// </summary>
        public bool IsOver { get; private set; }

        public Player PlayerOne { get; private set; }
        public Player PlayerTwo { get; private set; }

        /// <summary>
        /// Der aktuelle Spieler, der dran ist.
        /// </summary>
        public Player NextPlayer
        {
            get
            {
                // Alternates from the player of the last move, and PlayerOne starts an empty game.
                // Example: if PlayerTwo moved last, PlayerOne is next.
                if (mGameTurns.Any())
                {
                    return mGameTurns.Last().Player == PlayerOne ? PlayerTwo : PlayerOne;
                }
                return PlayerOne;
            }
        }

        public int CountTurns
        {
            get { return mGameTurns.Count; }
        }

        public IEnumerable<Turn> Turns
        {
            // Returns a copy, so callers cannot change the game's own list.
            get { return mGameTurns.ToArray(); }
        }


        public event EventHandler<TurnEventArgs> OnTurn;
        public event EventHandler<GameOverEventArgs> OnGameOver;

        public bool IsValidTurn(Turn turn)
        {
            return IsValidTurn (turn.X1, turn.X2, turn.X3);
        }

        /// <summary>
        /// A move is valid only if every coordinate is from 0 to 3 and the cell is not taken yet.
        /// </summary>
        public bool IsValidTurn(int x1, int x2, int x3)
        {
            var xValues = new[] {x1, x2, x3};

            // Example: (1, 4, 0) fails this range check, so the occupancy result is not used.
            bool correctValues = xValues.All (n => n >= 0 && n < 4);
            // Occupancy is read from the turn list rather than the board array, comparing all
            // three coordinates of each stored turn.
            bool unplayedField = !mGameTurns.Select (n => new {n.X1, n.X2, n.X3})
                .Any (n => x1 == n.X1 && x2 == n.X2 && x3 == n.X3);

            if (correctValues)
            {
                return unplayedField;
            }
            return false;
        }

        /// <summary>
        /// winningPlayerNumber is the board marker of the winning line: 1 means PlayerOne won and 2
        /// means PlayerTwo won.
        /// </summary>
        private void TriggerGameOver(int winningPlayerNumber, params int[] coords)
        {
            // IsOver is set before anything else, so handlers and MakeTurn see a finished game.
            // The win goes to statistics before the handlers run.
            IsOver = true;
            Player winner = winningPlayerNumber == 1 ? PlayerOne : PlayerTwo;
            Player loser = winningPlayerNumber == 2 ? PlayerOne : PlayerTwo;
            var goea = new GameOverEventArgs (winner, loser, coords);

            DatabaseManager.Instance.ReportGameOver (winner);

            if (OnGameOver != null)
            {
                OnGameOver (this, goea);
            }
        }

        /// <summary>
        /// Tests every four-in-a-row line of the cube and ends the game on the first one found. For
        /// each line it takes the first cell, skips the line if that cell is empty (0), and
        /// otherwise requires the other three cells to hold the same marker. If no line is found
        /// and all 64 cells are filled, the game is declared a draw.
        /// </summary>
        private void UpdateGameState()
        {
            // A player needs four marks to win, and with alternating moves PlayerOne's fourth mark
            // is the seventh move overall, so boards with fewer moves cannot contain a win.
            if (CountTurns < 7)
            {
                return;
            }

            // checks for wins
            for (int x1 = 0; x1 < 4; x1++)
            {
                for (int x2 = 0; x2 < 4; x2++)
                {
                    // Straight line along the third index with the first two fixed. Example: x1=1,
                    // x2=2 checks (1,2,0) through (1,2,3).
                    int first = mTm[x1][x2][0];
                    //verticals
                    if ((first != 0) && (first == mTm[x1][x2][1]) &&
                        (first == mTm[x1][x2][2]) && (first == mTm[x1][x2][3]))
                    {
                        TriggerGameOver (first, new[] {x1, x2, 0,
                                                       x1, x2, 1,
                                                       x1, x2, 2,
                                                       x1, x2, 3});
                        return;
                    }
                    // Straight line along the second index, with x2 reused as the third
                    // coordinate.
                    int second = mTm[x1][0][x2];
                    //vertical zweite Ebene
                    if ((second != 0) && (second == mTm[x1][1][x2]) &&
                        (second == mTm[x1][2][x2]) && (second == mTm[x1][3][x2]))
                    {
                        TriggerGameOver (second, new[] {x1, 0, x2,
                                                        x1, 1, x2,
                                                        x1, 2, x2,
                                                        x1, 3, x2});
                        return;
                    }
                    // Straight line along the first index, with x1 and x2 as the second and third
                    // coordinates.
                    int third = mTm[0][x1][x2];
                    //vorn nach hinten Gerade senkrecht Ebene 
                    if ((third != 0) && (third == mTm[1][x1][x2]) &&
                        (third == mTm[2][x1][x2]) && (third == mTm[3][x1][x2]))
                    {
                        TriggerGameOver (third, new[] {0, x1, x2,
                                                       1, x1, x2,
                                                       2, x1, x2,
                                                       3, x1, x2});
                        return;
                    }
                }

                //diagonals

                //ebene 1
                int senkrechtDiagonal1 = mTm[0][0][x1];
                // Diagonal in the plane whose third coordinate is x1, with the first and second
                // coordinates rising together.
                if ((senkrechtDiagonal1 != 0) &&
                    (senkrechtDiagonal1 == mTm[1][1][x1]) &&
                    (senkrechtDiagonal1 == mTm[2][2][x1]) &&
                    (senkrechtDiagonal1 == mTm[3][3][x1]))
                {
                    TriggerGameOver (senkrechtDiagonal1, new[] {0, 0, x1,
                                                                1, 1, x1,
                                                                2, 2, x1,
                                                                3, 3, x1});
                    return;
                }

                //ebene 2

                int senkrechtDiagonal2 = mTm[3][0][x1];
                // Opposite diagonal in the same plane. The reported coordinates list the same four
                // cells as the check, starting from the other end.
                if ((senkrechtDiagonal2 != 0) &&
                    (senkrechtDiagonal2 == mTm[2][1][x1]) &&
                    (senkrechtDiagonal2 == mTm[1][2][x1]) &&
                    (senkrechtDiagonal2 == mTm[0][3][x1]))
                {
                    TriggerGameOver (senkrechtDiagonal2, new[] {0, 3, x1,
                                                                1, 2, x1,
                                                                2, 1, x1,
                                                                3, 0, x1});
                    return;
                }


                //flach liegend

                //ebene 1

                int flachDiagonal1 = mTm[x1][0][0];
                // Diagonals in the plane whose first coordinate is x1.
                if ((flachDiagonal1 != 0) &&
                    (flachDiagonal1 == mTm[x1][1][1]) &&
                    (flachDiagonal1 == mTm[x1][2][2]) &&
                    (flachDiagonal1 == mTm[x1][3][3]))
                {
                    TriggerGameOver (flachDiagonal1, new[] {x1, 0, 0,
                                                            x1, 1, 1,
                                                            x1, 2, 2,
                                                            x1, 3, 3});
                    return;
                }

                //ebene 2

                int flachDiagonal2 = mTm[x1][3][0];
                if ((flachDiagonal2 != 0) &&
                    (flachDiagonal2 == mTm[x1][2][1]) &&
                    (flachDiagonal2 == mTm[x1][1][2]) &&
                    (flachDiagonal2 == mTm[x1][0][3]))
                {
                    TriggerGameOver (flachDiagonal2, new[] {x1, 0, 3,
                                                            x1, 1, 2,
                                                            x1, 2, 1,
                                                            x1, 3, 0});
                    return;
                }


                //diag querliegende

                //ebene 1

                int querDiagonal1 = mTm[0][x1][0];
                // Diagonals in the plane whose second coordinate is x1.
                if ((querDiagonal1 != 0) &&
                    (querDiagonal1 == mTm[1][x1][1]) &&
                    (querDiagonal1 == mTm[2][x1][2]) &&
                    (querDiagonal1 == mTm[3][x1][3]))
                {
                    TriggerGameOver (querDiagonal1, new[] {0, x1, 0,
                                                           1, x1, 1,
                                                           2, x1, 2,
                                                           3, x1, 3});
                    return;
                }

                //ebene 2

                int querDiagonal2 = mTm[3][x1][0];
                if ((querDiagonal2 != 0) &&
                    (querDiagonal2 == mTm[2][x1][1]) &&
                    (querDiagonal2 == mTm[1][x1][2]) &&
                    (querDiagonal2 == mTm[0][x1][3]))
                {
                    TriggerGameOver (querDiagonal2, new[] {0, x1, 3,
                                                           1, x1, 2,
                                                           2, x1, 1,
                                                           3, x1, 0});
                    return;
                }
            }

            //sonderDiagonalen

            int sonderDiagonal1 = mTm[0][0][0];
            // The four space diagonals run from corner to opposite corner through the inside of
            // the cube, so they are checked once, outside the loops.
            if ((sonderDiagonal1 != 0) && (sonderDiagonal1 == mTm[1][1][1]) &&
                (sonderDiagonal1 == mTm[2][2][2]) &&
                (sonderDiagonal1 == mTm[3][3][3]))
            {
                TriggerGameOver (sonderDiagonal1, new[] {0, 0, 0,
                                                         1, 1, 1,
                                                         2, 2, 2,
                                                         3, 3, 3});
                return;
            }

            int sonderDiagonal2 = mTm[3][0][0];
            // The reported coordinates name the same four cells as the check, listed from the
            // opposite corner.
            if ((sonderDiagonal2 != 0) && (sonderDiagonal2 == mTm[2][1][1]) &&
                (sonderDiagonal2 == mTm[1][2][2]) &&
                (sonderDiagonal2 == mTm[0][3][3]))
            {
                TriggerGameOver (sonderDiagonal2, new[] {0, 3, 3,
                                                         1, 2, 2,
                                                         2, 1, 1,
                                                         3, 0, 0});
                return;
            }

            int sonderDiagonal3 = mTm[0][3][0];
            if ((sonderDiagonal3 != 0) && (sonderDiagonal3 == mTm[1][2][1]) &&
                (sonderDiagonal3 == mTm[2][1][2]) &&
                (sonderDiagonal3 == mTm[3][0][3]))
            {
                TriggerGameOver (sonderDiagonal3, new[] {0, 3, 0,
                                                         1, 2, 1,
                                                         2, 1, 2,
                                                         3, 0, 3});
                return;
            }

            int sonderDiagonal4 = mTm[3][3][0];
            if ((sonderDiagonal4 != 0) && (sonderDiagonal4 == mTm[2][2][1]) &&
                (sonderDiagonal4 == mTm[1][1][2]) &&
                (sonderDiagonal4 == mTm[0][0][3]))
            {
                TriggerGameOver (sonderDiagonal4, new[] {3, 3, 0,
                                                         2, 2, 1,
                                                         1, 1, 2,
                                                         0, 0, 3});
                return;
            }


            //unentschieden
            if (CountTurns == MaxTurnCount)
            {
                // A full board with no complete line is a draw. No winner is reported to
                // statistics in this case.
                IsOver = true;
                if (OnGameOver != null)
                {
                    OnGameOver (this, new GameOverEventArgs());
                }
            }
        }




        /// <summary>
        /// The turn is stored and marked before the statistics report and OnTurn, so both see the
        /// new move. The game state is updated before the next player is prompted, so no one is
        /// prompted once the game has ended.
        /// </summary>
        public void MakeTurn(Turn turn)
        {
            // The finished-game and turn-order checks run only once a move exists, so the first
            // move is accepted from either player.
            if (mGameTurns.Count != 0)
            {
                if (IsOver)
                {
                    throw new InvalidOperationException();
                }
                if (NextPlayer != turn.Player)
                {
                    throw new InvalidOperationException();
                }
            }

            if (!IsValidTurn (turn))
            {
                // Out-of-range coordinates are ignored without change or error, while an occupied
                // cell throws. Example: (0, 0, 5) returns quietly, but playing an already taken
                // (0, 0, 0) throws.
                int[] xValues = turn.ToArray();
                if (xValues.Any (n => n < 0 || n > 3))
                {
                    return;
                }
                throw new InvalidOperationException();
            }

            mGameTurns.Add (turn);
            // A cell stays 0 while free, and the win scan treats 0 as empty.
            mTm[turn.X1][turn.X2][turn.X3] = (turn.Player == PlayerOne) ? 1 : 2;

            DatabaseManager.Instance.ReportTurn (this, turn);

            if (OnTurn != null)
            {
                OnTurn (this, new TurnEventArgs (turn));
            }
            UpdateGameState();

            if (!IsOver)
            {
                // Hands control to the player whose move it now is.
                NextPlayer.BeginOnTurn (this);
            }
        }

        #region das Board

        /// <summary>
        /// Moves in play order. This list drives NextPlayer, CountTurns and the occupancy checks.
        /// </summary>
        private readonly List<Turn> mGameTurns = new List<Turn>();


        /// <summary>
        /// Board indexed as [x1][x2][x3]. Each cell is 0 when empty, 1 for PlayerOne and 2 for
        /// PlayerTwo.
        /// </summary>
        private readonly int[][][] mTm = new int[4][][] {
                new[] {new int[4], new int[4], new int[4], new int[4]},
                new[] {new int[4], new int[4], new int[4], new int[4]},
                new[] {new int[4], new int[4], new int[4], new int[4]},
                new[] {new int[4], new int[4], new int[4], new int[4]}
            };

        #endregion

        #region Konstruktoren

        /// <summary>
        /// Rebuilds a game from stored turns without going through MakeTurn, so no validation,
        /// events, per-turn statistics or win check happen, and IsOver stays false even if the
        /// turns contain a win. Turns must arrive in play order because NextPlayer reads the last
        /// one. The constructor still reports a new game to statistics.
        /// </summary>
        internal static TicTacToeGame CreateWithTurns(Player playerOne, Player playerTwo, IEnumerable<Turn> turns)
        {
            var game = new TicTacToeGame (playerOne, playerTwo);
            game.mGameTurns.AddRange (turns);

            foreach (Turn turn in turns)
            {
                game.mTm[turn.X1][turn.X2][turn.X3] = (turn.Player == playerOne) ? 1 : 2;
            }

            return game;
        }

        /// <summary>
        /// Reports the new game to DatabaseManager.Instance, which must already be initialized.
        /// </summary>
        public TicTacToeGame(Player playerOne, Player playerTwo)
        {
            PlayerOne = playerOne;
            PlayerTwo = playerTwo;
            IsOver = false;

            DatabaseManager.Instance.ReportNewGame (this);
        }

        #endregion
    }
}
