using System.ComponentModel;
using System.Windows;
using TicTacToe.Core;
using TicTacToe.Core.AI;

namespace _3DTicTacToe.UI
{
    /// <summary>
    /// Asks for the two players of a local game; player two may be the computer.
    /// </summary>
    internal partial class NewGameDialog
    {
        private bool _playerOneValid;
        private bool _playerTwoValid;
        /// <summary>
        /// Set before Close when the game starts, so Window_Closing does not reopen the start
        /// window.
        /// </summary>
        private bool _starting;

        public NewGameDialog()
        {
            InitializeComponent();
            playerOneControl.PlayerPropsChanged += valid => { _playerOneValid = valid; UpdateStartButton(); };
            playerTwoControl.PlayerPropsChanged += valid => { _playerTwoValid = valid; UpdateStartButton(); };
        }

        /// <summary>
        /// Start is enabled only while both names are valid.
        /// </summary>
        private void UpdateStartButton()
        {
            startButton.IsEnabled = _playerOneValid && _playerTwoValid;
        }

        private void startButton_Click(object sender, RoutedEventArgs e)
        {
            Player playerOne = playerOneControl.Player;
            Player playerTwo = playerTwoControl.Player;
            if (computerCheckBox.IsChecked == true)
            {
                playerTwo = new AIPlayer(playerTwo.Name, playerTwo.Color, (AIDifficultyLevel) levelComboBox.SelectedItem);
            }

            new GameWindow(new TicTacToeGame(playerOne, playerTwo)).Show();
            _starting = true;
            Close();
        }

        private void cancelButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            if (!_starting)
            {
                new StartWindow().Show();
            }
        }
    }
}
