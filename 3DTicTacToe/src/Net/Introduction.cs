using System;
using System.Threading;
using System.Xml.Linq;
using Newtonsoft.Json.Linq;
using TicTacToe.Core;

namespace _3DTicTacToe.Net
{
    /// <summary>
    /// Exchanges the players of both sides. Each side sends its player as "player-info" and
    /// answers the other's with "ack-player-info". Messages are dropped until the connection is
    /// up, so the player-info is sent again and again until it is acknowledged.
    /// </summary>
    internal sealed class Introduction
    {
        private const int ResendInterval = 500;

        private readonly Connection _connection;
        private readonly Player _localPlayer;
        private readonly object _lock = new object();
        private Timer _resendTimer;
        private Player _remotePlayer;
        private bool _acknowledged;
        private bool _done;

        /// <summary>
        /// Raised once, with the remote player, when both players are known to both sides.
        /// </summary>
        public event Action<Player> OnIntroductonComplete;

        public Introduction(Connection connection, Player localPlayer)
        {
            _connection = connection;
            _localPlayer = localPlayer;
        }

        public void Introduce()
        {
            _connection.OnPlayerInfoReceived += PlayerInfoReceived;
            _connection.OnPlayerInfoAckReceived += PlayerInfoAckReceived;
            _resendTimer = new Timer(SendPlayerInfo, null, 0, ResendInterval);
        }

        public void Abort()
        {
            lock (_lock)
            {
                Stop();
            }
        }

        private void SendPlayerInfo(object state)
        {
            _connection.SendMessage(new NetMessage("player-info", new XElement("player", _localPlayer.Serialize().ToString())));
        }

        private void PlayerInfoReceived(object sender, NetMessageEventArgs e)
        {
            var remotePlayer = Serialization.DeserializePlayer(JObject.Parse(e.Message.Content.Value));
            _connection.SendMessage(new NetMessage("ack-player-info", new XElement("ack")));

            lock (_lock)
            {
                _remotePlayer = remotePlayer;
            }
            CompleteIfDone();
        }

        private void PlayerInfoAckReceived(object sender, EventArgs e)
        {
            lock (_lock)
            {
                _acknowledged = true;
            }
            CompleteIfDone();
        }

        /// <summary>
        /// The event is raised outside the lock: its handlers wait for the UI thread, which may be
        /// waiting in Abort.
        /// </summary>
        private void CompleteIfDone()
        {
            lock (_lock)
            {
                if (_done || !_acknowledged || _remotePlayer == null)
                    return;

                Stop();
            }

            var handler = OnIntroductonComplete;
            if (handler != null)
                handler(_remotePlayer);
        }

        private void Stop()
        {
            _done = true;
            if (_resendTimer != null)
                _resendTimer.Dispose();
            _connection.OnPlayerInfoReceived -= PlayerInfoReceived;
            _connection.OnPlayerInfoAckReceived -= PlayerInfoAckReceived;
        }
    }
}
