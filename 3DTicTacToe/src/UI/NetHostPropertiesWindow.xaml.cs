/*
 * Collects the host's player settings and a port, starts a server on that port and opens the lobby
 * with it. Closing the window goes back to the start window unless a server was started.
 */
using System;
using System.ComponentModel;
using System.Net.Sockets;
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
        /// Read in Window_Closing to decide whether to reopen the start window; it stays true when
        /// the user cancels or closes the window.
        /// </summary>
        private bool _showStartWindow = true;
        public NetHostPropertiesWindow()
        {
            InitializeComponent();
            playerControl.PlayerPropsChanged += PlayerChanged;
        }

        private void PlayerChanged(bool valid)
        {
            // Continue stays disabled until the player control reports valid settings.
            continueButton.IsEnabled = valid;
        }

        private void cancelButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void continueButton_Click(object sender, RoutedEventArgs e)
        {
            // A port that is not a number from 0 to 65535 is refused, and the window stays open.
            ushort port;
            if (!UInt16.TryParse(portTextBox.Text, out port))
            {
                MessageBox.Show("The port must be a number from 0 to 65535.", "Invalid port", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            // Cleared before starting so the Close after a successful start opens only the lobby,
            // not the start window too.
            _showStartWindow = false;
            var conn = Connection.CreateServer(port);
            try
            {
                conn.Start();
            }
            catch (SocketException error)
            {
                // The port is taken, for example by another game hosted on it.
                conn.Shutdown();
                // Restored so the start window still returns if the user gives up after this
                // error.
                _showStartWindow = true;
                MessageBox.Show("Unable to host on port " + port + Environment.NewLine + Environment.NewLine + error.Message, "Unable to host!", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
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
