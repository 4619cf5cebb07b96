/*
 * Keeps tic-tac-toe statistics (players, games, turns and winners) in memory and stores them as
 * gzip-compressed XML in the local application data folder. Load reads that file through the
 * XDocument constructor and falls back to an empty instance when the file is missing or cannot be
 * read. Save rebuilds the whole document from the four collections and overwrites the file. Game
 * events come in through the Report methods, which chain their work on tasks so it applies in call
 * order. Each step holds the static lock that also guards saving and loading.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.IO;
using System.Collections.ObjectModel;
using Ionic.Zlib;
using System.Threading.Tasks;

namespace TicTacToe.Core.Statistics
{
    public class Database
    {
        private readonly Collection<PlayerID> mPlayers;
        private readonly Collection<TurnID> mTurns;
        private readonly Collection<GameID> mGames;
        /// <summary>
        /// Maps each finished game to its winner; a game appears here at most once, since
        /// Dictionary.Add rejects a repeated key.
        /// </summary>
        private readonly Dictionary<GameID, PlayerID> mWinners;

        /// <summary>
        /// SingleOrDefault gives null when no player has this Guid and throws when more than one
        /// does.
        /// </summary>
        public PlayerID GetPlayerById(Guid id)
        {
            return mPlayers.SingleOrDefault(n => n.Id == id);
        }

        public PlayerID GetPlayerByName(String name)
        {
            return mPlayers.SingleOrDefault(n => n.Name == name);
        }

        public GameID GetGameById(Guid id)
        {
            return mGames.SingleOrDefault(n => n.Id == id);
        }

        /// <summary>
        /// Each turn's Game is cast to Guid and compared with the given id, so the result is
        /// filtered lazily each time it is enumerated.
        /// </summary>
        public IEnumerable<TurnID> GetTurnsForGame(Guid id)
        {
            return mTurns.Where(n => (Guid)n.Game == id);
        }

        /// <summary>
        /// Returns the live collection itself, so a caller enumerating it sees later additions and
        /// Wipe.
        /// </summary>
        public IEnumerable<GameID> GetGames()
        {
            return mGames;
        }

        public IEnumerable<PlayerID> GetPlayers()
        {
            return mPlayers;
        }

        public IEnumerable<TurnID> GetTurns()
        {
            return mTurns;
        }

        public IEnumerable<KeyValuePair<GameID, PlayerID>> GetGameWinners()
        {
            return mWinners;
        }

        /// <summary>
        /// Winners are written as winner-id elements inside games, next to the game-id elements.
        /// Each game carries two player-ref children in player-one, player-two order. The
        /// constructor reads the file back with this same layout.
        /// </summary>
        private XDocument CreateDatabaseDocument()
        {
            return new XDocument(new XDeclaration("1.0", "utf-8", null), 
                        new XElement("statistics",
                            new XElement("players",
                                from player in mPlayers
                                select new XElement("player-id",
                                    new XElement("id", player.Id),
                                    new XElement("name", player.Name)
                                )
                            ),
                            new XElement("games",
                                from game in mGames
                                select new XElement("game-id",
                                    new XElement("id", game.Id),
                                    new XElement("player-ref", game.Player1.Id),
                                    new XElement("player-ref", game.Player2.Id),
                                    new XElement("starttime", game.StartTime)
                                ),
                                from winner in mWinners
                                select new XElement("winner-id",
                                    new XElement("game-ref", winner.Key.Id),
                                    new XElement("player-ref", winner.Value.Id)
                                )
                            ),
                            new XElement("turns",
                                from turn in mTurns
                                select new XElement("turn-id",
                                    new XElement("id", turn.Id),
                                    new XElement("game-ref", turn.Game.Id),
                                    new XElement("player-ref", turn.Player.Id),
                                    new XElement("time", turn.Time),
                                    new XElement("index", turn.Index),
                                    new XElement("coordinates",
                                        new XElement("x1", turn.X1),
                                        new XElement("x2", turn.X2),
                                        new XElement("x3", turn.X3)
                                    )
                                )
                            )
                        )
                    );
        }

        /// <summary>
        /// Starts Save on the thread pool and returns at once, giving the caller no task to wait
        /// on.
        /// </summary>
        public void SaveAsync()
        {
            Task.Factory.StartNew(Save);
        }

        /// <summary>
        /// The file name is fixed and shared by every instance.
        /// </summary>
        private static readonly string DatabaseFilename =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                "3DTicTacToe",
                "database.xml.gz");

        /// <summary>
        /// Static, so one lock covers the file and the collection changes made by report work
        /// across all instances.
        /// </summary>
        private static readonly object LockObj = new object();

        internal Database()
        {
            mPlayers = new Collection<PlayerID>();
            mTurns = new Collection<TurnID>();
            mGames = new Collection<GameID>();
            mWinners = new Dictionary<GameID, PlayerID>();
        }

        /// <summary>
        /// The sections are read in order: players, games, winners, turns. Games, winners and turns
        /// resolve their references with GetPlayerById and GetGameById against collections already
        /// filled, so this order must stay. A reference to an unknown Guid becomes null. A missing
        /// element or an unparsable value throws, and Load turns that into an empty database.
        /// </summary>
        internal Database(XDocument document) : this()
        {
            if (document.Root.Name != "statistics")
            {
                throw new ArgumentException("Invalid XML passed to constructor");
            }

            var root = document.Root;

            // Get players
            var players = from e in root.Element("players").Elements("player-id")
                          select new PlayerID
                              (
                                  Guid.Parse(e.Element("id").Value),
                                  e.Element("name").Value
                              );

            mPlayers.AddRange(players);

            // Get games
            var games = from e in root.Element("games").Elements("game-id")
                        let prefs = from n in e.Elements("player-ref")
                                    select Guid.Parse(n.Value)
                        let playerOne = GetPlayerById(prefs.First())
                        let playerTwo = GetPlayerById(prefs.Last())
                        let id = Guid.Parse(e.Element("id").Value)
                        let starttime = DateTime.Parse(e.Element("starttime").Value)
                        select new GameID
                            (
                                id,
                                playerOne,
                                playerTwo,
                                starttime
                            );

            mGames.AddRange(games);

            // Get winners
            var winners = from e in root.Element("games").Elements("winner-id")
                          let gameId = GetGameById(Guid.Parse(e.Element("game-ref").Value))
                          let playerId = GetPlayerById(Guid.Parse(e.Element("player-ref").Value))
                          select new KeyValuePair<GameID, PlayerID>(gameId, playerId);

            mWinners.AddRange(winners);

            // Get turns
            var turns = from e in root.Element("turns").Elements("turn-id")
                        let id = Guid.Parse(e.Element("id").Value)
                        let gameId = GetGameById(Guid.Parse(e.Element("game-ref").Value))
                        let playerId = GetPlayerById(Guid.Parse(e.Element("player-ref").Value))
                        let time = DateTime.Parse(e.Element("time").Value)
                        let index = Int32.Parse(e.Element("index").Value)
                        let x1 = Int32.Parse(e.Element("coordinates").Element("x1").Value)
                        let x2 = Int32.Parse(e.Element("coordinates").Element("x2").Value)
                        let x3 = Int32.Parse(e.Element("coordinates").Element("x3").Value)
                        select new TurnID
                            (
                                id,
                                gameId,
                                playerId,
                                time,
                                index,
                                new[]
                                {
                                    x1,
                                    x2,
                                    x3,
                                }
                            );

            mTurns.AddRange(turns);
        }

        /// <summary>
        /// Writes the current in-memory data to disk first, so the length returned is the
        /// compressed file size in bytes for the present contents.
        /// </summary>
        public long DatabaseSize
        {
            get
            {
                Save();

                var fileInfo = new FileInfo(DatabaseFilename);
                return fileInfo.Length;
            }
        }

        /// <summary>
        /// Clears memory only; the file keeps the old data until the next Save overwrites it.
        /// </summary>
        public void Wipe()
        {
            mPlayers.Clear();
            mTurns.Clear();
            mGames.Clear();
            mWinners.Clear();
        }
        
        public void Save()
        {
            // The same static lock as Load and the report work, so the collections cannot change
            // while the document is built and written.
            lock(LockObj)
            {
                var fileMode = FileMode.CreateNew;

                // An existing file is truncated and rewritten whole. Otherwise the folder is
                // created if needed, because the first save finds neither the file nor the
                // directory.
                if (File.Exists(DatabaseFilename))
                {
                    fileMode = FileMode.Truncate;
                }
                else
                {
                    var directoryName = Path.GetDirectoryName(DatabaseFilename);
                    fileMode = FileMode.CreateNew;
                    if (!Directory.Exists(directoryName))
                    {
                        Directory.CreateDirectory(directoryName);
                    }
                }

                using (var file = new FileStream(DatabaseFilename, fileMode, FileAccess.Write, FileShare.None))
                {
                    // The inner using closes the gzip stream before the file stream, which
                    // completes the compressed data before the file is closed.
                    using (var gzipFile = new GZipStream(file, CompressionMode.Compress, CompressionLevel.BestCompression))
                    {
                        var doc = CreateDatabaseDocument();
                        doc.Save(gzipFile);
                    }
                }
            }
        }

        internal static Database Load()
        {
            // If the file is missing, a new empty database is returned.
            lock (LockObj)
            {
                if (File.Exists(DatabaseFilename))
                {
                    using (var file = File.OpenRead(DatabaseFilename))
                    {
                        using (var gzipFile = new GZipStream(file, CompressionMode.Decompress))
                        {
                            // The try covers decompression, XML parsing and the constructor. Any
                            // failure in these yields an empty database while the unreadable file
                            // stays on disk until a Save replaces it.
                            try
                            {
                                var doc = XDocument.Load(gzipFile);
                                return new Database(doc);
                            }
                            catch (Exception)
                            {
                                // Wipe a corrupt database.
                                return new Database();
                            }
                        }
                    }
                }
                else
                {
                    // Create a new database
                    return new Database();
                }
            }
        }
        
        /// <summary>
        /// Players are matched by name, not Guid, so two Player objects with the same name share
        /// one PlayerID. An unseen name gets a new PlayerID added to mPlayers. Single throws if two
        /// stored players share the name. Callers hold LockObj.
        /// </summary>
        private PlayerID GetPlayerId(Player player)
        {
            var existingPlayer = mPlayers.Where(n => n.Name == player.Name);
            if (existingPlayer.Any())
            {
                return existingPlayer.Single();
            }

            var playerId = new PlayerID(player.Name);
            mPlayers.Add(playerId);
            return playerId;
        }
        
        private readonly object mReportLock = new object();
        /// <summary>
        /// Starts as an already completed task, so the first report can run immediately.
        /// </summary>
        private Task mLastReport = Task.FromResult(0);

        /// <summary>
        /// Runs each report on the thread pool after the one before it, so reports are recorded
        /// in the order they were made: a game before its turns, its turns before its winner.
        /// </summary>
        private void Report(Action report)
        {
            lock (mReportLock)
            {
                // ContinueWith with default options runs even when the previous report threw, so
                // one failure does not stop later reports; the exception stays inside that task.
                mLastReport = mLastReport.ContinueWith(previous => report());
            }
        }

        /// <summary>
        /// When data collection is off, the call does nothing and no work is queued.
        /// </summary>
        internal void ReportNewGame(TicTacToeGame game)
        {
            if (!DatabaseManager.EnableDataCollection)
            {
                return;
            }

            Report(() =>
            {
                lock (LockObj)
                {
                    var playerOneId = GetPlayerId(game.PlayerOne);
                    var playerTwoId = GetPlayerId(game.PlayerTwo);

                    // Both players are resolved or created by name before the game is stored,
                    // which lets later turn and winner reports find them with Single.
                    var gameId = new GameID(playerOneId, playerTwoId);
                    mGames.Add(gameId);
                }
            });
        }

        internal void ReportGameOver(Player winner)
        {
            if (!DatabaseManager.EnableDataCollection)
            {
                return;
            }

            Report(() =>
            {
                lock (LockObj)
                {
                    // The game with the latest StartTime is taken as the one that ended. First
                    // throws if no game has been recorded. Add throws if that game already has a
                    // winner.
                    var gameId = mGames.OrderByDescending(n => n.StartTime).First();
                    // The winner is found by name with Single, which needs the player to have been
                    // added by an earlier ReportNewGame. The task chain makes sure that earlier
                    // report has already run.
                    var winnerId = mPlayers.Single(n => n.Name == winner.Name);

                    mWinners.Add(gameId, winnerId);
                }
            });
        }

        internal void ReportTurn(TicTacToeGame game, Turn turn)
        {
            if (!DatabaseManager.EnableDataCollection)
            {
                return;
            }

            // The time and the index are the turn's own, taken now rather than when the report runs.
            var time = DateTime.Now;
            var index = game.CountTurns;
            Report((() =>
            {
                lock (LockObj)
                {
                    // As in ReportGameOver, the turn is assigned to the game with the latest
                    // StartTime, not to the game object passed in.
                    var gameId = mGames.OrderByDescending(n => n.StartTime).First();
                    var playerId = mPlayers.Single(n => n.Name == turn.Player.Name);

                    // The time and index captured before queuing are stored. The coordinates come
                    // from turn.ToArray() when the report runs; the constructor reads them back as
                    // x1, x2 and x3.
                    var turnId = new TurnID(gameId, playerId, time,
                        index, turn.ToArray());
                    mTurns.Add(turnId);
                }
            }));
        }
    }
}
