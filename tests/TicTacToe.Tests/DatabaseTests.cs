/*
 * Saves a hand-built statistics document through Database, reloads it with
 * DatabaseManager.Initialize, and checks that players, games, winners and turns come back with
 * their references resolved. It then writes plain text over the database file and checks that a
 * new Initialize yields an empty database. Tests in the xUnit collection "statistics" do not run
 * in parallel with each other. This keeps them from initializing the shared DatabaseManager at the
 * same time.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using TicTacToe.Core.Statistics;
using Xunit;

namespace TicTacToe.Tests
{
    [Collection("statistics")]
    public class DatabaseTests
    {
        /// <summary>
        /// The file that Initialize reads, and the file the test overwrites at the end.
        /// </summary>
        private static readonly string DatabaseFile =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "3DTicTacToe", "database.xml.gz");

        /// <summary>
        /// The turn's time is 3:04:05 plus index seconds. For example, index 2 gives 3:04:07, which
        /// is checked at 459.
        /// </summary>
        private static XElement Turn(Guid game, Guid player, int index, int x1, int x2, int x3)
        {
            return new XElement("turn-id",
                new XElement("id", Guid.NewGuid()),
                new XElement("game-ref", game),
                new XElement("player-ref", player),
                new XElement("time", new DateTime(2026, 1, 2, 3, 4, 5 + index)),
                new XElement("index", index),
                new XElement("coordinates", new XElement("x1", x1), new XElement("x2", x2), new XElement("x3", x3)));
        }

        [Fact]
        public void SavedDatabaseComesBackWholeAndUnreadableFileLoadsEmpty()
        {
            Guid anna = Guid.NewGuid(), ben = Guid.NewGuid(), game = Guid.NewGuid();
            // Games and winners refer to players by id, and turns refer to both a game and a
            // player, so the load must resolve each reference.
            var document = new XDocument(new XElement("statistics",
                new XElement("players",
                    new XElement("player-id", new XElement("id", anna), new XElement("name", "Anna")),
                    new XElement("player-id", new XElement("id", ben), new XElement("name", "Ben"))),
                new XElement("games",
                    new XElement("game-id", new XElement("id", game), new XElement("player-ref", anna),
                        new XElement("player-ref", ben), new XElement("starttime", new DateTime(2026, 1, 2, 3, 4, 0))),
                    new XElement("winner-id", new XElement("game-ref", game), new XElement("player-ref", ben))),
                new XElement("turns", Turn(game, anna, 1, 0, 1, 2), Turn(game, ben, 2, 3, 2, 1))));

            // The document is saved through Database, and then DatabaseManager reads it back, so
            // the test covers both the writing and the reading.
            new Database(document).Save();
            DatabaseManager.Initialize();
            var db = DatabaseManager.Instance;

            Assert.Equal(new[] { "Anna", "Ben" }, db.GetPlayers().Select(p => p.Name));
            var loadedGame = db.GetGames().Single();
            Assert.Equal(game, loadedGame.Id);
            Assert.Equal("Anna", loadedGame.Player1.Name);
            Assert.Equal("Ben", loadedGame.Player2.Name);
            Assert.Equal(new DateTime(2026, 1, 2, 3, 4, 0), loadedGame.StartTime);
            var winner = db.GetGameWinners().Single();
            // The winner's key must be the same Game instance that GetGames returns, not an equal
            // copy.
            Assert.Same(loadedGame, winner.Key);
            Assert.Equal(ben, winner.Value.Id);
            // The turns are sorted by Index, because GetTurnsForGame's order is not asserted.
            var turns = db.GetTurnsForGame(game).OrderBy(t => t.Index).ToList();
            Assert.Equal(new[] { "Anna", "Ben" }, turns.Select(t => t.Player.Name));
            // Ben's turn was built with coordinates 3, 2, 1.
            Assert.Equal(new[] { 3, 2, 1 }, new[] { turns[1].X1, turns[1].X2, turns[1].X3 });
            Assert.Equal(new DateTime(2026, 1, 2, 3, 4, 7), turns[1].Time);

            // Text that is not valid compressed XML stands for a corrupt file.
            File.WriteAllText(DatabaseFile, "not a database");
            DatabaseManager.Initialize();

            // A file that cannot be read loads as an empty database instead of raising an error.
            Assert.Empty(DatabaseManager.Instance.GetPlayers());
            Assert.Empty(DatabaseManager.Instance.GetGames());
        }
    }
}
