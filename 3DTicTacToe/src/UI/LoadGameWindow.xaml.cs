/*
 * Shows the saved games in a list box, lets the user delete one or all of them, and opens the
 * chosen game in a GameWindow. Saves are fetched on a background task and added to the list one at
 * a time through the Dispatcher, newest first. Each list entry is an SGWrapper, which exposes the
 * saved game's players, turn count and save time as properties. The _starting flag is set just
 * before a game window is opened, so that closing this window goes back to the StartWindow only
 * when no game was loaded.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using TicTacToe.Core.Persistance;

namespace _3DTicTacToe.UI
{
    internal partial class LoadGameWindow
    {        
        /// <summary>
        /// Set only by loadGameButton_Click before it calls Close, so Window_Closing can tell a
        /// game launch from a plain close.
        /// </summary>
        private bool _starting;

        private void LoadSaveGames()
        {
            System.Threading.Tasks.Task.Factory.StartNew(() => GameManager.GetAllGames())
            .ContinueWith(task =>
            {                
                // The continuation runs on a worker thread, so the error box is shown through the
                // Dispatcher; returning here keeps task.Result from being read on a faulted task,
                // which would throw.
                if (task.IsFaulted)
                {
                    Dispatcher.Invoke(new Action(() => MessageBox.Show("Error loading saved games" + Environment.NewLine + Environment.NewLine + task.Exception.InnerException.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error)));
                    return;
                }
                Action<SGWrapper> d = sgw =>
                {
                    savesListBox.Items.Add(sgw);
                };
                
                // Sorted by SaveTime descending, so the newest save comes first; each entry is
                // sent to the UI thread in its own Invoke.
                foreach (var game in task.Result.OrderByDescending(n => n.SaveTime))
                {
                    Dispatcher.Invoke(d, new SGWrapper(game));
                }
            });            
        }

        public LoadGameWindow()
        {
            this.InitializeComponent();

            this.LoadSaveGames();
        }

        private void deleteSelectedButton_Click(object sender, RoutedEventArgs e)
        {
            var game = savesListBox.SelectedItem as SGWrapper;
            if (game != null)
            {
                GameManager.DeleteSavedGame(game.Game);

                savesListBox.Items.Remove(game);
            }
        }

        private void deleteAllButton_Click(object sender, RoutedEventArgs e)
        {
            MessageBoxResult result = MessageBox.Show("Are you sure? This will irrevocably delete all saved games.",
                                                      "Delete all saved games?", MessageBoxButton.YesNo,
                                                      MessageBoxImage.Warning);
            if (result == MessageBoxResult.No)
            {
                return;
            }

            // The loop only reads the list and deletes each save through GameManager; the items
            // are cleared afterwards, since removing them inside the loop would change the
            // collection while it is being enumerated.
            foreach (SGWrapper game in savesListBox.Items.Cast<SGWrapper>())
            {
                GameManager.DeleteSavedGame(game.Game);
            }

            savesListBox.Items.Clear();
        }

        private void loadGameButton_Click(object sender, RoutedEventArgs e)
        {
            var game = savesListBox.SelectedItem as SGWrapper;
            if (game == null)
            {
                MessageBox.Show("No game selected. Select a saved game and try again.");
                return;
            }

            this._starting = true;
            new GameWindow(game.Game).Show();
            this.Close();
        }

        /// <summary>
        /// Runs for every close, including the one from loadGameButton_Click, so the flag decides
        /// whether the start window comes back.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            if (!this._starting)
            {
                new StartWindow().Show();    
            }
        }

        /// <summary>
        /// Read-only view of a SavedGame for the list box; every setter throws away its value, so a
        /// write from the UI changes nothing.
        /// </summary>
        private sealed class SGWrapper
        {
            public readonly SavedGame Game;

            public SGWrapper(SavedGame game)
            {
                Game = game;
            }

            public Brush Player1Color
            {
                get
                {
                    return Game.Player1.Color.CreateBrush();
                }
                set { /* DoNothing */ }
            }

            public Brush Player2Color
            {
                get
                {
                    return Game.Player2.Color.CreateBrush();
                }
                set { /* DoNothing */ }
            }

            public string Player1Name
            {
                get { return Game.Player1.Name; }
                set { /* DoNothing */ }
            }

            public string Player2Name
            {
                get { return Game.Player2.Name; }

                set { /* DoNothing */ }
            }

            public int TurnCount
            {
                // Counts the turns again on each read.
                get { return Game.Turns.Count(); }

                set { /* DoNothing */ }
            }

            public DateTime SaveTime
            {
                get { return Game.SaveTime; }

                set { /* DoNothing */ }
            }
        }
    }
}
