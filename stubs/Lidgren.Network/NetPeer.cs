// Replacement for the Lidgren.Network library (not served by any registry here): a peer that
// does the real work over TCP. A peer whose configuration has a Port listens on it at Start;
// Connect opens a connection to another peer. Data and status changes are queued, and the
// registered callback is called once per queued message on the peer's own thread.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading;

namespace Lidgren.Network
{
    public class NetPeer
    {
        private readonly NetPeerConfiguration mConfiguration;
        private readonly object mLock = new object();
        private readonly List<NetConnection> mConnections = new List<NetConnection>();
        private readonly ConcurrentQueue<NetIncomingMessage> mReceived = new ConcurrentQueue<NetIncomingMessage>();
        /// <summary>
        /// One entry per queued message, each one call of the callback.
        /// </summary>
        private readonly BlockingCollection<bool> mPendingCallbacks = new BlockingCollection<bool>();
        private SendOrPostCallback mReceivedCallback;
        private TcpListener mListener;
        private bool mShutdown;

        public NetPeer(NetPeerConfiguration config)
        {
            mConfiguration = config;
        }

        /// <summary>
        /// The established connections only, as a copy.
        /// </summary>
        public List<NetConnection> Connections
        {
            get
            {
                lock (mLock)
                {
                    return new List<NetConnection>(mConnections);
                }
            }
        }

        public void RegisterReceivedCallback(SendOrPostCallback callback)
        {
            mReceivedCallback = callback;
        }

        public void Start()
        {
            StartThread(DeliverMessages);
            if (mConfiguration.Port != 0)
            {
                mListener = TcpListener.Create(mConfiguration.Port);
                mListener.Start();
                StartThread(AcceptConnections);
            }
        }

        /// <summary>
        /// Connects in the background; a peer that can't be reached gives no connection.
        /// </summary>
        public void Connect(string host, int port)
        {
            StartThread(() =>
            {
                var client = new TcpClient();
                try
                {
                    client.Connect(host, port);
                }
                catch (SocketException)
                {
                    client.Close();
                    return;
                }
                AddConnection(client);
            });
        }

        /// <summary>
        /// Closes the listener and every connection; the other side sees its connection close.
        /// </summary>
        public void Shutdown(string bye)
        {
            List<NetConnection> connections;
            lock (mLock)
            {
                mShutdown = true;
                connections = new List<NetConnection>(mConnections);
                mConnections.Clear();
                mPendingCallbacks.CompleteAdding();
            }
            if (mListener != null)
            {
                mListener.Stop();
            }
            foreach (NetConnection connection in connections)
            {
                connection.Close();
            }
        }

        public NetOutgoingMessage CreateMessage(int initialCapacity)
        {
            return new NetOutgoingMessage(initialCapacity);
        }

        /// <summary>
        /// A connection that has dropped is reported by its reader, so a failed write is let go.
        /// </summary>
        public void SendMessage(NetOutgoingMessage msg, NetConnection recipient, NetDeliveryMethod method)
        {
            try
            {
                recipient.Send(msg.ToArray());
            }
            catch (IOException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
        }

        /// <summary>
        /// The next queued message, or null when nothing is queued.
        /// </summary>
        public NetIncomingMessage ReadMessage()
        {
            NetIncomingMessage message;
            return mReceived.TryDequeue(out message) ? message : null;
        }

        /// <summary>
        /// Messages are not pooled here, so a read message is simply let go.
        /// </summary>
        public void Recycle(NetIncomingMessage msg)
        {
        }

        private static void StartThread(ThreadStart start)
        {
            new Thread(start) { IsBackground = true }.Start();
        }

        private void DeliverMessages()
        {
            foreach (bool pending in mPendingCallbacks.GetConsumingEnumerable())
            {
                SendOrPostCallback callback = mReceivedCallback;
                if (callback != null)
                {
                    callback(this);
                }
            }
        }

        private void AcceptConnections()
        {
            try
            {
                while (true)
                {
                    AddConnection(mListener.AcceptTcpClient());
                }
            }
            catch (SocketException)
            {
                // The listener was stopped by Shutdown.
            }
            catch (ObjectDisposedException)
            {
            }
        }

        private void AddConnection(TcpClient client)
        {
            var connection = new NetConnection(client);
            lock (mLock)
            {
                if (mShutdown || mConnections.Count >= mConfiguration.MaximumConnections)
                {
                    connection.Close();
                    return;
                }
                mConnections.Add(connection);
            }
            Enqueue(new NetIncomingMessage(NetIncomingMessageType.StatusChanged, connection, null));
            StartThread(() => ReceiveMessages(connection));
        }

        private void ReceiveMessages(NetConnection connection)
        {
            byte[] data;
            while ((data = connection.Receive()) != null)
            {
                Enqueue(new NetIncomingMessage(NetIncomingMessageType.Data, connection, data));
            }

            connection.Close();
            bool wasOpen;
            lock (mLock)
            {
                wasOpen = mConnections.Remove(connection);
            }
            if (wasOpen)
            {
                Enqueue(new NetIncomingMessage(NetIncomingMessageType.StatusChanged, connection, null));
            }
        }

        private void Enqueue(NetIncomingMessage message)
        {
            lock (mLock)
            {
                if (mShutdown)
                {
                    return;
                }
                mReceived.Enqueue(message);
                mPendingCallbacks.Add(true);
            }
        }
    }
}
