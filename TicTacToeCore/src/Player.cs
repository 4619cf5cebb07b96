using System;
using System.Windows.Media;

namespace TicTacToe.Core
{
    /// <summary>
    /// A participant of a game with a name and a colour. Two players with the same ID are the
    /// same player, so players rebuilt from a saved game or a network message compare equal.
    /// </summary>
    public class Player
    {
        public string Name { get; private set; }
        public Color Color { get; private set; }
        public string ID { get; private set; }

        /// <summary>
        /// A name needs at least one character that is not white space.
        /// </summary>
        public static bool IsValidName(string name)
        {
            return !String.IsNullOrWhiteSpace (name);
        }

        /// <summary>
        /// Called by the game when this player is next; a human player moves through the UI, so
        /// nothing happens here.
        /// </summary>
        public virtual void BeginOnTurn(TicTacToeGame game)
        {
        }

        public static bool operator ==(Player p1, Player p2)
        {
            if (ReferenceEquals (p1, p2))
            {
                return true;
            }
            if (ReferenceEquals (p1, null) || ReferenceEquals (p2, null))
            {
                return false;
            }
            return p1.ID == p2.ID;
        }

        public static bool operator !=(Player p1, Player p2)
        {
            return !(p1 == p2);
        }

        public override bool Equals(object obj)
        {
            return this == (obj as Player);
        }

        public override int GetHashCode()
        {
            return ID.GetHashCode();
        }

        public Player(string name, Color color) : this (name, color, Guid.NewGuid().ToString())
        {
        }

        public Player(string name, Color color, string id)
        {
            Name = name;
            Color = color;
            ID = id;
        }
    }
}
