using System;
using System.Xml.Linq;
using Newtonsoft.Json.Linq;
using TicTacToe.Core;

namespace _3DTicTacToe.Net
{
    /// <summary>
    /// A game over the network. The local player's turns are sent to the other side, and the
    /// other side's turns are played here as they arrive.
    /// </summary>
    internal sealed class NetGame : TicTacToeGame
    {
        private readonly Connection _connection;

        /// <summary>
        /// The host plays player one, the client player two.
        /// </summary>
        public Player LocalPlayer { get; private set; }
        public Player RemotePlayer { get; private set; }

        public event Action<string> OnChatMessageReceived;

        public NetGame(Player hostPlayer, Player clientPlayer, Connection connection)
            : base(hostPlayer, clientPlayer)
        {
            _connection = connection;
            LocalPlayer = connection.IsHost ? hostPlayer : clientPlayer;
            RemotePlayer = connection.IsHost ? clientPlayer : hostPlayer;

            OnTurn += SendLocalTurn;
            _connection.OnGameTurnReceived += GameTurnReceived;
            _connection.OnChatMessageReceived += ChatMessageReceived;
        }

        public void SendChatMessage(string message)
        {
            _connection.SendMessage(new NetMessage("chat", new XElement("message", message)));
        }

        public void Shutdown()
        {
            _connection.Shutdown();
        }

        private void SendLocalTurn(object sender, TurnEventArgs e)
        {
            if (e.Turn.Player != LocalPlayer)
                return;

            _connection.SendMessage(new NetMessage("turn", new XElement("turn", e.Turn.Serialize().ToString())));
        }

        private void GameTurnReceived(object sender, NetMessageEventArgs e)
        {
            MakeTurn(Serialization.DeserializeTurn(JObject.Parse(e.Message.Content.Value)));
        }

        private void ChatMessageReceived(object sender, NetMessageEventArgs e)
        {
            var handler = OnChatMessageReceived;
            if (handler != null)
                handler(e.Message.Content.Value);
        }
    }
}
