/*
 * Immutable statistics record of one move: its own Guid, the game and player it belongs to, when
 * it happened, its index and the three cell coordinates. The first constructor creates a new
 * record with a fresh Guid. The second restores a record under a known Guid. Both constructors
 * reject anything other than exactly three coordinates, each from 0 to 3.
 */
using System;
using System.Linq;

namespace TicTacToe.Core.Statistics
{
    public sealed class TurnID
    {
        private readonly Guid mId;
        private readonly GameID mGame;
        private readonly PlayerID mPlayer;
        private readonly DateTime mTime;
        /// <summary>
        /// The index is stored as given, with no range check.
        /// </summary>
        private readonly int mIndex;

        private readonly int mX1;
        private readonly int mX2;
        private readonly int mX3;

        public Guid Id
        {
            get { return mId; }
        }

        public GameID Game
        {
            get { return mGame; }
        }

        public PlayerID Player
        {
            get { return mPlayer; }
        }

        public DateTime Time
        {
            get { return mTime; }
        }

        public int Index
        {
            get { return mIndex; }
        }

        public int X1
        {
            get { return mX1; }
        }

        public int X2
        {
            get { return mX2; }
        }

        public int X3
        {
            get { return mX3; }
        }

        public static implicit operator Guid(TurnID tid)
        {
            return tid.Id;
        }

        internal TurnID(GameID game, PlayerID player, DateTime time, int index, params int[] coordinates)
        {
            mId = Guid.NewGuid();
            mGame = game;
            mPlayer = player;
            mTime = time;
            mIndex = index;

            // Example: (1, 4, 0) throws because 4 is above 3, while (0, 3, 2) passes. The earlier
            // fields are already assigned, but a throw discards the object anyway.
            if (coordinates.Length != 3 || coordinates.Any (n => 0 > n || n > 3))
            {
                throw new ArgumentException();
            }
            mX1 = coordinates[0];
            mX2 = coordinates[1];
            mX3 = coordinates[2];
        }

        internal TurnID(Guid id, GameID game, PlayerID player, DateTime time, int index, params int[] coordinates)
        {
            mId = id;
            mGame = game;
            mPlayer = player;
            mTime = time;
            mIndex = index;

            // This is the same check as for new records, so stored data with an out-of-range or
            // missing coordinate cannot be rebuilt into a TurnID.
            if (coordinates.Length != 3 || coordinates.Any (n => 0 > n || n > 3))
            {
                throw new ArgumentException();
            }
            mX1 = coordinates[0];
            mX2 = coordinates[1];
            mX3 = coordinates[2];
        }
    }
}
