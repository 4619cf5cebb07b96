/*
 * Wraps a Lidgren peer that talks to at most one other player, either hosting on a port or
 * connecting out. Incoming data arrives through the registered callback, which reads a message,
 * turns its text into a NetMessage and raises the event chosen by its header. Outgoing messages
 * are chained on one task so they leave in call order, and Shutdown waits for that chain before
 * closing the peer. A disconnect from the other side raises OnDisconnected and then shuts the peer
 * down.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Lidgren.Network;

namespace _3DTicTacToe.Net
{
    internal sealed class Connection
    {
        public bool IsHost { get; private set; }
        public event EventHandler<NetMessageEventArgs> OnMessageReceived;
        public event EventHandler<NetMessageEventArgs> OnChatMessageReceived;
        public event EventHandler<NetMessageEventArgs> OnPlayerInfoReceived;
        public event EventHandler<NetMessageEventArgs> OnGameTurnReceived;
        public event EventHandler OnPlayerInfoAckReceived;
        public event EventHandler OnGameStarts;
        public event EventHandler OnDisconnected;

        private readonly NetPeer _peer;

        /// <summary>
        /// Routes by header, and any header not listed here goes to OnMessageReceived so it still
        /// reaches a handler. Each event is checked for null because it may have no subscribers.
        /// </summary>
        private void HandleIncomingMsg(string data)
        {
            var msg = NetMessage.Deserialize(data);
            switch (msg.Header)
            {
                case "chat":
                    if (OnChatMessageReceived != null)
                        OnChatMessageReceived(this, new NetMessageEventArgs(msg));
                    break;

                case "player-info":
                    if (OnPlayerInfoReceived != null)
                        OnPlayerInfoReceived(this, new NetMessageEventArgs(msg));
                    break;

                case "turn":
                    if (OnGameTurnReceived != null)
                        OnGameTurnReceived(this, new NetMessageEventArgs(msg));
                    break;

                case "ack-player-info":
                    if (OnPlayerInfoAckReceived != null)
                        OnPlayerInfoAckReceived(this, new EventArgs());
                    break;

                case "game-starting":
                    if (OnGameStarts != null)
                        OnGameStarts(this, new EventArgs());
                    break;

                default:
                    if (OnMessageReceived != null)
                        OnMessageReceived(this, new NetMessageEventArgs(msg));
                    break;
            }
        }

        /// <summary>
        /// Only Disconnected is acted on, and other status changes are ignored. Subscribers are
        /// told before the peer shuts down.
        /// </summary>
        private void HandleStatusChange(NetConnectionStatus status)
        {
            switch (status)
            {
                case NetConnectionStatus.Disconnected:
                    if (OnDisconnected != null)
                        OnDisconnected(this, new EventArgs());

                    Shutdown();
                    break;
            }
        }

        /// <summary>
        /// Runs each time the peer signals a new message, and one call reads at most one message;
        /// types other than status changes and data are passed over. Recycle hands the message back
        /// to the library for reuse once it is handled.
        /// </summary>
        private void ReadNextMessage(object peer)
        {
            NetIncomingMessage netMsg = _peer.ReadMessage();
            if (netMsg != null)
            {
                switch (netMsg.MessageType)
                {
                    case NetIncomingMessageType.StatusChanged:
                        HandleStatusChange(netMsg.SenderConnection.Status);
                        break;

                    case NetIncomingMessageType.Data:
                        HandleIncomingMsg(netMsg.ReadString());
                        break;
                }

                _peer.Recycle(netMsg);
            }
        }

        private Connection()
        {
            IsHost = false;
            // MaximumConnections of 1 lets only one peer connect, which SendMessage relies on when
            // it takes the single connection. No fixed port is set for the client side. The
            // application name must match the host's for the peers to connect.
            var config = new NetPeerConfiguration("3dtictactoe") { MaximumConnections = 1 };
            _peer = new NetPeer(config);
            _peer.RegisterReceivedCallback(ReadNextMessage);
        }

        private Connection(int port)
        {
            IsHost = true;
            // The host listens on the given port, and Start must be called before a client can
            // reach it.
            var config = new NetPeerConfiguration("3dtictactoe") { MaximumConnections = 1, Port = port };
            _peer = new NetPeer(config);
            _peer.RegisterReceivedCallback(ReadNextMessage);
        }

        public void Start()
        {
            _peer.Start();
        }

        public void Connect(string host, int port)
        {
            // The peer is started here before Connect, so a client needs no separate Start call.
            _peer.Start();
            _peer.Connect(host, port);
        }
        
        private bool _shutdownDone;
        /// <summary>
        /// Guarded so the disconnect handler and an explicit call do not shut the peer down twice.
        /// Messages already passed to SendMessage go out first.
        /// </summary>
        public void Shutdown()
        {
            if(_shutdownDone)
                return;

            // WaitAny, unlike Wait, doesn't throw when the last send failed.
            Task.WaitAny(_lastSend);
            _peer.Shutdown("123");
            _shutdownDone = true;
        }

        private Task _lastSend = Task.FromResult(0);
        public void SendMessage(NetMessage msg)
        {
            // check for existing connections
            if (!_peer.Connections.Any())
                return;
            
            // Sending runs on a task, so the caller does not wait. Each task follows the one
            // before it, so the messages go out, and with ReliableOrdered arrive, in the order of
            // the calls.
            lock (_peer)
                _lastSend = _lastSend.ContinueWith(previous =>
                                      {
                                          // The connection may have dropped after the check in
                                          // SendMessage, in which case the message is skipped.
                                          var connection = _peer.Connections.SingleOrDefault();
                                          if (connection == null)
                                              return;
                                          var serialized = msg.Serialize();
                                          var dataMsg = _peer.CreateMessage(serialized.Length);
                                          dataMsg.Write(serialized);

                                          _peer.SendMessage(dataMsg, connection,
                                                            NetDeliveryMethod.ReliableOrdered);
                                      }, TaskContinuationOptions.PreferFairness);

        }

        public static Connection CreateServer(int port)
        {
            return new Connection(port);
        }

        public static Connection CreateClient()
        {
            return new Connection();
        }
    }
}
