/*
 * Shows the end of a finished game: either the draw panel, or the winner and loser names in their
 * colours plus the four winning cells. The window closes its owning window whenever it leaves. The
 * main-menu and rematch buttons set _closed before closing, so that Window_Closing does not open a
 * second StartWindow. Any other close, such as from the title bar, still brings back the start
 * menu.
 */
#region

using System.ComponentModel;
using System.Windows;
using System.Windows.Media;

using TicTacToe.Core;
using TicTacToe.Core.AI;
using TicTacToe.Core.Statistics;

#endregion

namespace _3DTicTacToe.UI
{
    internal partial class GameOverWindow
    {
        private readonly TicTacToeGame _game;
        private bool _closed;

        public GameOverWindow()
        {
            InitializeComponent();
        }

        public GameOverWindow(GameOverEventArgs args, TicTacToeGame game, bool isNetGame)
        {
            InitializeComponent();

            _game = game;

            // A rematch is offered only for a local game between two non-AI players, so the button
            // is both hidden and disabled for network and AI games.
            if (isNetGame || game.PlayerTwo is AIPlayer)
            {
                rematchButton.Visibility = Visibility.Hidden;
                rematchButton.IsEnabled = false;
            }

            if (args.IsDraw)
            {
                drawGrid.Visibility = Visibility.Visible;
            }
            else
            {
                winGrid.Visibility = Visibility.Visible;

                winningPlayerNameRun.Foreground = new SolidColorBrush(args.WinningPlayer.Color);
                losingPlayerNameRun.Foreground = new SolidColorBrush(args.LosingPlayer.Color);

                winningPlayerNameRun.Text = args.WinningPlayer.Name + " ";
                losingPlayerNameRun.Text = args.LosingPlayer.Name + " ";

                // The array holds three coordinates per cell in order, so indexes 0 to 11 give
                // exactly four cells. A shorter array would throw here.
                var results = args.GetWinningCoordinates();

                firstCP.Content = string.Format("({0} {1} {2})",
                    results[0], results[1], results[2]);
                secondCP.Content = string.Format("({0} {1} {2})",
                    results[3], results[4], results[5]);
                thirdCP.Content = string.Format("({0} {1} {2})",
                    results[6], results[7], results[8]);
                fourthCP.Content = string.Format("({0} {1} {2})",
                    results[9], results[10], results[11]);
            }

            // The save is started on every game end, whether draw or win, and is not awaited
            // before the window shows.
            DatabaseManager.Instance.SaveAsync();
        }

        private void mainMenuButton_Click(object sender, RoutedEventArgs e)
        {
            // Set before closing so that Window_Closing returns early and opens no StartWindow of
            // its own.
            _closed = true;
            var window = new StartWindow();
            window.Show();
            Owner.Close();
            Close();
        }

        private void rematchButton_Click(object sender, RoutedEventArgs e)
        {
            _closed = true;
            // The new game swaps the players, so the previous second player moves first in the
            // rematch.
            var window = new GameWindow(new TicTacToeGame(_game.PlayerTwo, _game.PlayerOne));

            window.Show();
            Owner.Close();
            Close();
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Reached when the close came from mainMenuButton_Click or rematchButton_Click, which
            // already opened the next window.
            if (_closed)
                return;

            var window = new StartWindow();
            window.Show();

            Owner.Close();
        }
    }
}
