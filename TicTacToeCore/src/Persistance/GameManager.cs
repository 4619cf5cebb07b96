/*
 * Keeps an in-memory list of saved games that is backed by files in a folder under the user's
 * local application data. Listing the games rereads every file in that folder, so the list
 * reflects what is on disk at that call. Saving adds whatever SavedGame.SaveGame returns. Deleting
 * removes both the list entry and its file. Loading rebuilds a playable game from the stored
 * players and turns.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace TicTacToe.Core.Persistance
{
    public static class GameManager
    {
        internal static readonly string SaveFilePath =
            Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.LocalApplicationData), "3DTicTacToe",
                          "saved games");

        private static readonly System.Collections.ObjectModel.Collection<SavedGame> SavedGames = new System.Collections.ObjectModel.Collection<SavedGame>();

        #region Public methods

        public static void DeleteSavedGame(SavedGame savedGame)
        {
            SavedGames.Remove (savedGame);
            File.Delete (savedGame.Filename);
        }

        /// <summary>
        /// Turns are sorted by Timestamp because CreateWithTurns keeps them in the given order, and
        /// the rebuilt game's NextPlayer is read from the last turn in that list.
        /// </summary>
        public static TicTacToeGame LoadGame(SavedGame savedGame)
        {
            return TicTacToeGame.CreateWithTurns (savedGame.Player1, savedGame.Player2,
                                                  savedGame.Turns.OrderBy (n => n.Timestamp));
        }

        public static void SaveGame(TicTacToeGame game)
        {
            SavedGames.Add (SavedGame.SaveGame (game));
        }

        public static IEnumerable<SavedGame> GetAllGames()
        {
            RefreshSavedGames();

            return SavedGames;
        }

        #endregion

        #region Private methods

        private static void RefreshSavedGames()
        {
            // The list is cleared first, so files deleted from disk drop out and nothing is listed
            // twice.
            SavedGames.Clear();
            // If the folder does not exist yet, there are no saved games and the list stays empty.
            if (Directory.Exists (SaveFilePath))
            {
                foreach (string s in Directory.GetFiles (SaveFilePath))
                {
                    SavedGames.Add (SavedGame.LoadGame (s));
                }
            }
        }

        #endregion
    }
}
