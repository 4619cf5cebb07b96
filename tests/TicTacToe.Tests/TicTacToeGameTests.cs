using TicTacToe.Core;
using TicTacToe.Core.Statistics;
using Xunit;

namespace TicTacToe.Tests
{
    /// <summary>
    /// Player doesn't load under the test runner, so the game is built without players.
    /// </summary>
    [Collection("statistics")]
    public class TicTacToeGameTests
    {
        [Fact]
        public void OnlyCellsOnTheBoardAreValidTurns()
        {
            DatabaseManager.Initialize();
            DatabaseManager.EnableDataCollection = false;
            var game = new TicTacToeGame(null, null);

            Assert.True(game.IsValidTurn(0, 3, 0));
            Assert.False(game.IsValidTurn(4, 0, 0));
            Assert.False(game.IsValidTurn(0, -1, 0));
        }
    }
}
