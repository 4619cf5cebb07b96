/*
 * Picks the computer's move. It copies the game's turns into an AIGameField, sums every rule of
 * its level over each free cell, and plays a random one of the best-scoring cells through
 * MakeTurn.
 */
using System.Linq;
using System.Windows.Media;

namespace TicTacToe.Core.AI
{
    /// <summary>
    /// The computer. It scores every free cell with the rules of its level and plays the best.
    /// </summary>
    public sealed class AIPlayer : Player
    {
        public AIDifficultyLevel Level { get; private set; }

        public AIPlayer(string name, Color color, AIDifficultyLevel level) : base (name, color)
        {
            Level = level;
        }

        internal AIPlayer(string name, Color color, string id, AIDifficultyLevel level) : base (name, color, id)
        {
            Level = level;
        }

        public override void BeginOnTurn(TicTacToeGame game)
        {
            var field = new AIGameField();
            foreach (Turn turn in game.Turns)
            {
                // Cells of PlayerOne read 1 and all other cells read 2, matching the numbering
                // that player is given below.
                field[turn.X1, turn.X2, turn.X3] = turn.Player == game.PlayerOne ? 1 : 2;
            }
            int player = this == game.PlayerOne ? 1 : 2;
            var rules = Conditions.GetNewRuleset (Level).ToArray();

            // Materialized once, since the Random rule gives another score on every evaluation.
            var cells = (from x in Enumerable.Range (0, 4)
                         from y in Enumerable.Range (0, 4)
                         from z in Enumerable.Range (0, 4)
                         where field[x, y, z] == 0
                         select new
                             {
                                 x, y, z,
                                 score = rules.Sum (rule => Conditions.GetScore (rule (field, player, x, y, z)))
                             }).ToArray();

            // Max throws on an empty sequence, so this needs at least one free cell. Ties, such as
            // three cells all scoring 12, go to Random, which picks one of them.
            int best = cells.Max (n => n.score);
            var cell = cells.Where (n => n.score == best).Random();

            game.MakeTurn (new Turn (this, cell.x, cell.y, cell.z));
        }
    }
}
