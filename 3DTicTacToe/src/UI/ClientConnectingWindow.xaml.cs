/*
 * Shown while the local player is introduced over a client connection. It then moves on either to
 * the network lobby or back to the start window. The constructor starts a ten-second timeout and
 * the introduction together, and whichever finishes first closes the window through the
 * Dispatcher. The _starting flag tells Window_Closing whether the connection has been handed to
 * the lobby or must be torn down.
 */
using System;
using System.ComponentModel;
using System.Timers;
using System.Windows;
using Microsoft.WindowsAPICodePack.Taskbar;
using TicTacToe.Core;
using _3DTicTacToe.Net;

namespace _3DTicTacToe.UI
{
    internal partial class ClientConnectingWindow : Window
    {
        private readonly Connection _connection;
        private readonly Player _localPlayer;
        private readonly string _host;
        private readonly Introduction _introduction;
        private readonly Timer _timeoutTimer;
        private bool _starting;

        public ClientConnectingWindow(Connection connection, Player localPlayer, string host)
            : this()
        {
            _connection = connection;
            _localPlayer = localPlayer;
            _host = host;

            // Appends the host to whatever text the label's markup already gives it.
            hostLabel.Content += _host;

            _introduction = new Introduction(connection, localPlayer);

            // 10000 ms is ten seconds. No SynchronizingObject is set, so Elapsed fires on a pool
            // thread. AutoReset stays at its default, so the handler stops the timer itself.
            _timeoutTimer = new Timer(10000);
            _timeoutTimer.Elapsed += OnTimeout;
            _timeoutTimer.Start();

            // Subscribed before Introduce is called, so a completion raised during that call is
            // still handled.
            _introduction.OnIntroductonComplete += OnIntroductionComplete;
            _introduction.Introduce();
        }

        public ClientConnectingWindow()
        {
            InitializeComponent();
        }

        private void OnIntroductionComplete(Player remotePlayer)
        {
            Dispatcher.Invoke(new Action(() =>
            {
                new NetLobbyWindow(_connection, _localPlayer, remotePlayer).Show();
                // Set before Close so that Window_Closing leaves the connection open for the lobby
                // window.
                _starting = true;
                Close();
            }));
        }

        private void OnTimeout(object sender, ElapsedEventArgs e)
        {
            Dispatcher.Invoke(new Action(() =>
            {
                _timeoutTimer.Stop();
                if (TaskbarManager.IsPlatformSupported)
                {
                    TaskbarManager.Instance.SetProgressState(TaskbarProgressBarState.Error);
                    TaskbarManager.Instance.SetProgressValue(1, 1);
                }
                MessageBox.Show(string.Format("Unable to connect to {0}", _host), "Unable to connect!", MessageBoxButton.OK, MessageBoxImage.Error);
                Close();
            }));
        }

        private void cancelButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            _timeoutTimer.Stop();
            _timeoutTimer.Dispose();

            if (TaskbarManager.IsPlatformSupported)
            {
                TaskbarManager.Instance.SetProgressState(TaskbarProgressBarState.NoProgress);
            }

            // Cancel, timeout and any other close all land here without _starting. In that case
            // the introduction is aborted, the connection is shut down, and the start window is
            // shown again.
            if (_starting)
            {
                return;
            }

            _introduction.Abort();
            _connection.Shutdown();
            new StartWindow().Show();
        }
    }
}
