/*
 * Immutable identity of one recorded game: a Guid, both players' PlayerIDs and a start time, and
 * it converts implicitly to its Guid. The two-argument constructor creates a fresh identity with a
 * new Guid and the current local time. The four-argument constructor restores a stored identity
 * exactly as given.
 */
using System;

namespace TicTacToe.Core.Statistics
{
    public sealed class GameID
    {
        private readonly Guid mId;
        private readonly PlayerID mPlayer1;
        private readonly PlayerID mPlayer2;
        private readonly DateTime mStartTime;

        public Guid Id
        {
            get { return mId; }
        }

        public PlayerID Player1
        {
            get { return mPlayer1; }
        }

        public PlayerID Player2
        {
            get { return mPlayer2; }
        }

        public DateTime StartTime
        {
            get { return mStartTime; }
        }

        /// <summary>
        /// Reads gid.Id directly, so converting a null GameID throws NullReferenceException.
        /// </summary>
        public static implicit operator Guid(GameID gid)
        {
            return gid.Id;
        }

        internal GameID(PlayerID player1, PlayerID player2)
        {
            mId = Guid.NewGuid();
            mPlayer1 = player1;
            mPlayer2 = player2;
            mStartTime = DateTime.Now;
        }

        internal GameID(Guid id, PlayerID player1, PlayerID player2, DateTime starttime)
        {
            mId = id;
            mPlayer1 = player1;
            mPlayer2 = player2;
            mStartTime = starttime;
        }
    }
}
