/*
 * Writes a game's players, turns and save time to a gzip-compressed XML file and reads one back.
 * SaveGame snapshots a live game and writes it at once through Save. LoadGame decompresses a file,
 * reads the same element layout Serialize builds, and keeps the path so a later Save overwrites
 * that file. New files are named from SaveTime's ticks under GameManager.SaveFilePath.
 */
using System;
using System.IO;
using System.Xml.Linq;
using Ionic.Zlib;
using System.Collections.Generic;
using System.Linq;

namespace TicTacToe.Core.Persistance
{
    public sealed class SavedGame
    {
        public Player Player1 { get; private set; }
        public Player Player2 { get; private set; }

        public IEnumerable<Turn> Turns { get; private set; }

        public DateTime SaveTime { get; private set; }

        public string Filename { get; private set; }

        private SavedGame()
        {
        }

        private XElement Serialize(string rootName)
        {
            // Turns are sorted by Timestamp again here, so the file's order does not depend on how
            // Turns was built; LoadGame's DateTime.Parse reads back the savetime text.
            return new XElement(
                rootName,
                new XElement("savetime", SaveTime),
                new XElement("player1", Serialization.Serialize(Player1)),
                new XElement("player2", Serialization.Serialize(Player2)),
                new XElement("turns", (from t in (from n in Turns
                                                  orderby n.Timestamp
                                                  select n)
                                       select Serialization.Serialize(t))));
        }

        internal static SavedGame SaveGame(TicTacToeGame game)
        {
            // Turns stays a deferred LINQ query over game.Turns, so each enumeration rereads the
            // game's current turns; Filename stays null so Save derives a name.
            SavedGame result = new SavedGame()
            {
                SaveTime = DateTime.Now,
                Player1 = game.PlayerOne,
                Player2 = game.PlayerTwo,
                Turns = from n in game.Turns
                        orderby n.Timestamp
                        select n,
            };

            result.Save();

            return result;
        }

        internal static SavedGame LoadGame(string fromFile)
        {
            XElement gameElement;

            using (FileStream fileToDecompress = File.OpenRead(fromFile))
            {
                using (Stream decompressionStream = new GZipStream(fileToDecompress, CompressionMode.Decompress))
                {
                    gameElement = XElement.Load(decompressionStream);
                }
            }

            // A file missing savetime, player1/player, player2/player or turns makes Element
            // return null and throws NullReferenceException; Turns deserializes again on each
            // enumeration.
            return new SavedGame()
            {
                SaveTime = DateTime.Parse(gameElement.Element("savetime").Value),
                Player1 = Serialization.DeserializeToPlayer(gameElement.Element("player1").Element("player")),
                Player2 = Serialization.DeserializeToPlayer(gameElement.Element("player2").Element("player")),
                Turns = from n in (from t in gameElement.Element("turns").Elements()
                                   select Serialization.DeserializeToTurn(t))
                        orderby n.Timestamp
                        select n,
                Filename = fromFile,
            };
        }

        internal void Save()
        {
            if (string.IsNullOrEmpty(this.Filename))
            {
                // For example, SaveTime.Ticks 638000000000000000 gives
                // "638000000000000000.xml.gz".
                this.Filename = Path.Combine(GameManager.SaveFilePath, SaveTime.Ticks + ".xml.gz");
            }

            if (!Directory.Exists(GameManager.SaveFilePath))
            {
                Directory.CreateDirectory(GameManager.SaveFilePath);
            }

            // Truncate empties an existing file so a shorter archive leaves none of the old bytes
            // behind.
            FileStream fsout = File.Exists(Filename) ? new FileStream(Filename, FileMode.Truncate, FileAccess.Write) : new FileStream(Filename, FileMode.CreateNew, FileAccess.Write);

            // Disposing the compression stream flushes the final compressed data before fsout is
            // released.
            using (Stream writeStream = new GZipStream(fsout, CompressionMode.Compress, CompressionLevel.BestCompression))
            {
                Serialize("savedgame").Save(writeStream);
            }

            fsout.Dispose();
        }
    }
}
