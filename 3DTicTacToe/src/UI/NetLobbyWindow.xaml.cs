#region

using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml.Linq;
using System.Threading;

using TicTacToe.Core;

using _3DTicTacToe.Net;

#endregion

namespace _3DTicTacToe.UI
{
    internal partial class NetLobbyWindow
    {
        /// <summary>
        /// Chosen by the constructor used: true on the host, false on the client.
        /// </summary>
        private readonly bool _host;

        private readonly Connection _connection;
        private readonly Introduction _introduction;
        private readonly Player _localPlayer;
        private Player _remotePlayer;
        /// <summary>
        /// Set just before Close when moving into the game, so the Closing handler keeps the
        /// connection open and skips reopening the start menu.
        /// </summary>
        private bool _starting;

        public NetLobbyWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Creates an host-side <see cref="NetLobbyWindow"/>.
        /// </summary>
        /// <param name="connection">Connection associated with the host.</param>
        /// <param name="localPlayer">The local <see cref="Player"/>.</param>
        public NetLobbyWindow(Connection connection, Player localPlayer) : this()
        {
            _host = true;

            _connection = connection;
            _localPlayer = localPlayer;

            // Set up introduction.
            _introduction = new Introduction(_connection, _localPlayer);
            // Subscribed before Introduce is called below, so the completion is handled whenever
            // it arrives.
            _introduction.OnIntroductonComplete += IntroductionComplete;
            // Register our chat-handling method.
            _connection.OnChatMessageReceived += ChatMessageReceived;

            Closing += NetLobbyWindow_Closing;

            SetHostInfo(_localPlayer);
            // Wait for the client to introduce himself.
            _introduction.Introduce();
        }

        /// <summary>
        /// Creates a client-side <see cref="NetLobbyWindow"/>.
        /// </summary>
        /// <param name="connection">Connection associated with the client.</param>
        /// <param name="localPlayer">The local <see cref="Player"/>.</param>
        /// <param name="remotePlayer">The remote <see cref="Player"/>(host).</param>
        public NetLobbyWindow(Connection connection, Player localPlayer, Player remotePlayer) : this()
        {
            _host = false;

            _connection = connection;

            _localPlayer = localPlayer;
            _remotePlayer = remotePlayer;

            SetClientInfo(_localPlayer);
            SetHostInfo(_remotePlayer);

            // Remove the start button and replace with waiting-for-host label.
            startButton.Visibility = Visibility.Hidden;

            var label = new Label
            {
                Content = "Waiting for host to start the game",
                VerticalAlignment = VerticalAlignment.Bottom,
                HorizontalAlignment = HorizontalAlignment.Center
            };
            Grid.SetRow(label, 2);
            windowGrid.Children.Add(label);

            _connection.OnGameStarts += ConnectionOnGameStarts;
            _connection.OnChatMessageReceived += ChatMessageReceived;

            Closing += NetLobbyWindow_Closing;
        }

        /// <summary>
        /// The UI changes are marshalled through the Dispatcher because the connection can raise
        /// this from another thread.
        /// </summary>
        private void IntroductionComplete(Player remotePlayer)
        {
            Action<Player> action = player =>
            {
                _remotePlayer = remotePlayer;
                if (_host)
                {
                    SetClientInfo(_remotePlayer);
                    // Start is enabled only once the client is known, so Start on the host always
                    // has a remote player to pass to NetGame.
                    startButton.IsEnabled = true;
                }
                else
                    SetHostInfo(_remotePlayer);
            };

            Dispatcher.Invoke(action, remotePlayer);
        }

        /// <summary>
        /// The host is always passed to NetGame first, so both sides build the game with the same
        /// player order.
        /// </summary>
        private void Start()
        {
            NetGame game;

            if (_host)
                game = new NetGame(_localPlayer, _remotePlayer, _connection);
            else
                game = new NetGame(_remotePlayer, _localPlayer, _connection);

            var window = new GameWindow(game);
            window.Show();

            // Must be set before Close, or the Closing handler would shut the connection down
            // under the new game window.
            _starting = true;
            Close();
        }

        private void ConnectionOnGameStarts(object sender, EventArgs e)
        {
            // Start creates and closes windows, so it has to run on the UI thread.
            Dispatcher.Invoke(new Action(Start), null);
        }

        /// <summary>
        /// The closed lobby stops listening to the connection. A close without starting a game
        /// counts as leaving the lobby: the connection is shut down and the start menu comes back.
        /// </summary>
        private void NetLobbyWindow_Closing(object sender, CancelEventArgs e)
        {
            _connection.OnChatMessageReceived -= ChatMessageReceived;
            _connection.OnGameStarts -= ConnectionOnGameStarts;
            if (_starting)
                return;

            _connection.Shutdown();

            var window = new StartWindow();
            window.Show();
        }

        #region Chat

        /// <summary>
        /// Writes the chat message.
        /// </summary>
        /// <param name="sender">Sender of the call.</param>
        /// <param name="e">Message.</param>
        private void ChatMessageReceived(object sender, NetMessageEventArgs e)
        {
            // The message body is the "message" element built by sendButton_Click, so its Value is
            // the chat text.
            var element = e.Message.Content;

            var message = element.Value;

            // The remote name is used, so chat that arrives before the remote player is set has no
            // name to show.
            Dispatcher.Invoke(new Action<string, string>(AddChatMessage),
                _remotePlayer.Name,
                message);
        }

        private void AddChatMessage(string playerName, string message)
        {
            historyTextBox.AppendText(playerName + "> " + message + Environment.NewLine);
            historyTextBox.ScrollToEnd();
        }

        #endregion

        private void SetClientInfo(Player player)
        {
            clientBorder.Background = player.Color.CreateBrush();
            clientContentControl.Content = player.Name;
        }

        private void SetHostInfo(Player player)
        {
            hostBorder.Background = player.Color.CreateBrush();
            hostContentControl.Content = player.Name;
        }

        /// <summary>
        /// The text is shown locally at once and then sent; empty text is sent too.
        /// </summary>
        private void sendButton_Click(object sender, RoutedEventArgs e)
        {
            var message = chatMessageTextBox.Text;
            AddChatMessage(_localPlayer.Name, message);
            chatMessageTextBox.Text = string.Empty;

            var xml = new NetMessage("chat", new XElement("message", message));

            _connection.SendMessage(xml);
        }

        private void startButton_Click(object sender, RoutedEventArgs e)
        {
            startButton.IsEnabled = false;
            startButton.Content = "Starting";

            // Apart from its "game-starting" type, this message carries only a bare element.
            var message = new NetMessage("game-starting", new XElement("a"));

            _connection.SendMessage(message);

            // We need to wait long enough for the client game window to be instantiated and 
            // the connection message filter to be set.
            Thread.Sleep(50);

            // The host opens its own game window only after the start message has gone out.
            Start();
        }

        private void chatMessageTextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Return)
                return;

            // Enter sends the same way as the Send button; sendButton_Click never reads its
            // arguments.
            sendButton_Click(null, null);
        }
    }
}
