/*
 * Immutable player identity for statistics that pairs a Guid with a name. One constructor
 * generates a new Guid, the other restores a stored one, and the type converts implicitly to its
 * Guid.
 */
using System;

namespace TicTacToe.Core.Statistics
{
    public sealed class PlayerID
    {
        private readonly Guid mId;
        private readonly string mName;

        public Guid Id
        {
            get { return mId; }
        }

        public string Name
        {
            get { return mName; }
        }

        public static implicit operator Guid(PlayerID pid)
        {
            return pid.Id;
        }

        internal PlayerID(string name)
        {
            mId = Guid.NewGuid();
            mName = name;
        }

        internal PlayerID(Guid id, string name)
        {
            mId = id;
            mName = name;
        }
    }
}
