/*
 * A chat window that shows lines as "name> text" and hands outgoing text to subscribers of
 * MessageReady. The history is kept in a static field, so a new chat window starts with the text
 * of earlier ones. Incoming messages go through ChatMessageReceived, which moves the work onto the
 * window's dispatcher thread before touching the text box.
 */
#region

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using TicTacToe.Core;

#endregion

namespace _3DTicTacToe.UI
{
    internal partial class NetChatWindow
    {
        public delegate void MessageDelegate(string message);

        /// <summary>
        /// Shared by every NetChatWindow and replaced after each written line, so it always holds
        /// the full text of the last window written to.
        /// </summary>
        private static string _history;

        private readonly Player _remotePlayer;
        private readonly Player _localPlayer;

        public event MessageDelegate MessageReady;

        /// <summary>
        /// Writes a message to the chat window's chat history.
        /// </summary>
        /// <param name="sender">Sender of the message.</param>
        /// <param name="message">Message.</param>
        public void WriteMessage(Player sender, string message)
        {
            historyTextBox.AppendText(sender.Name + "> " + message + Environment.NewLine);

            // Store the history for later use.
            _history = historyTextBox.Text;

            historyTextBox.ScrollToEnd();
        }

        public NetChatWindow(Player localPlayer, Player remotePlayer)
        {
            InitializeComponent();

            // A null history on first use leaves the text box empty.
            historyTextBox.Text = _history;

            _remotePlayer = remotePlayer;
            _localPlayer = localPlayer;
        }

        public void ChatMessageReceived(string message)
        {
            // Invoke blocks until WriteMessage has run on the UI thread, so the caller may be on a
            // network thread.
            Dispatcher.Invoke(new Action<Player, string>(WriteMessage),
                _remotePlayer,
                message);
        }

        private void sendButton_Click(object sender, RoutedEventArgs e)
        {
            // The line is echoed locally before subscribers are notified, and the box is cleared
            // only after they have read its text.
            WriteMessage(_localPlayer, chatTextBox.Text);

            if (MessageReady != null)
                MessageReady(chatTextBox.Text);

            chatTextBox.Text = string.Empty;
        }

        private void chatTextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // sendButton_Click ignores its arguments, so passing nulls sends exactly as a button
            // click would.
            if (e.Key == Key.Return)
                sendButton_Click(null, null);
        }
    }
}
