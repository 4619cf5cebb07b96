using System;
using System.ComponentModel;
using System.Windows;
using _3DTicTacToe.Net;

namespace _3DTicTacToe.UI
{
    /// <summary>
    /// Interaction logic for NetHostPropertiesWindow.xaml
    /// </summary>
    internal partial class NetHostPropertiesWindow
    {
        /// <summary>
        /// Stays true unless Continue was clicked, so both Cancel and closing the window go back to
        /// the start window.
        /// </summary>
        private bool _showStartWindow = true;
        public NetHostPropertiesWindow()
        {
            InitializeComponent();
            playerControl.PlayerPropsChanged += PlayerChanged;
        }

        /// <summary>
        /// Continue is enabled only while the player properties are valid.
        /// </summary>
        private void PlayerChanged(bool valid)
        {
            continueButton.IsEnabled = valid;
        }

        private void cancelButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void continueButton_Click(object sender, RoutedEventArgs e)
        {
            // Cleared before Close so that Window_Closing does not open the start window over the
            // lobby.
            _showStartWindow = false;
            // Int32.Parse throws on a non-numeric or empty port, before any server is created.
            var conn = Connection.CreateServer(Int32.Parse(portTextBox.Text));
            conn.Start();
            new NetLobbyWindow(conn, playerControl.Player).Show();
            Close();
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            if(_showStartWindow)
                new StartWindow().Show();
        }
    }
}
