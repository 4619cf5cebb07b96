/*
 * Turns players and turns into XML elements and back for saved games. A turn embeds its whole
 * player element, so reading a turn rebuilds its player too. The ID is kept, so the rebuilt player
 * compares equal to the game's own player. The optional level element decides whether a Player or
 * an AIPlayer comes back.
 */
using System;
using System.Windows.Media;
using System.Xml.Linq;
using TicTacToe.Core.AI;

namespace TicTacToe.Core.Persistance
{
    /// <summary>
    /// The XML form of players and turns in a saved game. A computer player keeps its level, so a
    /// loaded game goes on against the computer.
    /// </summary>
    internal static class Serialization
    {
        public static XElement Serialize(Player player)
        {
            // Each colour channel is stored as its own byte element, and they are read back in the
            // a, r, g, b order that Color.FromArgb takes.
            var element = new XElement ("player",
                                        new XElement ("name", player.Name),
                                        new XElement ("color",
                                                      new XElement ("a", player.Color.A),
                                                      new XElement ("r", player.Color.R),
                                                      new XElement ("g", player.Color.G),
                                                      new XElement ("b", player.Color.B)),
                                        new XElement ("id", player.ID));

            var aiPlayer = player as AIPlayer;
            if (aiPlayer != null)
            {
                // The enum is written by its name, which Enum.Parse turns back into the level on
                // load.
                element.Add (new XElement ("level", aiPlayer.Level));
            }
            return element;
        }

        public static XElement Serialize(Turn turn)
        {
            return new XElement ("turn",
                                 Serialize (turn.Player),
                                 new XElement ("x1", turn.X1),
                                 new XElement ("x2", turn.X2),
                                 new XElement ("x3", turn.X3));
        }

        public static Player DeserializeToPlayer(XElement element)
        {
            string name = element.Element ("name").Value;
            string id = element.Element ("id").Value;
            XElement colorElement = element.Element ("color");
            // A missing name, id or colour child makes Element return null, so reading its Value
            // throws NullReferenceException.
            var color = Color.FromArgb (colorElement.Element ("a").Value.ToByte(),
                                        colorElement.Element ("r").Value.ToByte(),
                                        colorElement.Element ("g").Value.ToByte(),
                                        colorElement.Element ("b").Value.ToByte());

            // No level element means a human player, and the element's presence alone makes this
            // an AIPlayer.
            XElement levelElement = element.Element ("level");
            if (levelElement != null)
            {
                var level = (AIDifficultyLevel) Enum.Parse (typeof (AIDifficultyLevel), levelElement.Value);
                return new AIPlayer (name, color, id, level);
            }
            return new Player (name, color, id);
        }

        public static Turn DeserializeToTurn(XElement element)
        {
            return new Turn (DeserializeToPlayer (element.Element ("player")),
                             element.Element ("x1").Value.ToInt(),
                             element.Element ("x2").Value.ToInt(),
                             element.Element ("x3").Value.ToInt());
        }
    }
}
