// Replacement for the Lidgren.Network library (not served by any registry here): the message
// types that Net/Connection.cs uses, carried over TCP by NetPeer.
using System.IO;

namespace Lidgren.Network
{
    public enum NetIncomingMessageType
    {
        StatusChanged,
        Data
    }

    public enum NetConnectionStatus
    {
        Connected,
        Disconnected
    }

    public enum NetDeliveryMethod
    {
        /// <summary>
        /// TCP delivers every message once, whole and in order, so this is the only method.
        /// </summary>
        ReliableOrdered
    }

    public sealed class NetPeerConfiguration
    {
        /// <summary>
        /// How many peers a listening peer accepts at once.
        /// </summary>
        public int MaximumConnections { get; set; }

        /// <summary>
        /// The port a peer listens on at Start; 0 (the default) listens on none.
        /// </summary>
        public int Port { get; set; }

        /// <summary>
        /// The identifier is not checked: both sides of a game are this program.
        /// </summary>
        public NetPeerConfiguration(string appIdentifier)
        {
        }
    }

    public sealed class NetOutgoingMessage
    {
        private readonly MemoryStream mData;
        private readonly BinaryWriter mWriter;

        internal NetOutgoingMessage(int initialCapacity)
        {
            mData = new MemoryStream(initialCapacity);
            mWriter = new BinaryWriter(mData);
        }

        public void Write(string source)
        {
            mWriter.Write(source);
        }

        internal byte[] ToArray()
        {
            mWriter.Flush();
            return mData.ToArray();
        }
    }

    public sealed class NetIncomingMessage
    {
        private readonly BinaryReader mReader;

        public NetIncomingMessageType MessageType { get; private set; }

        public NetConnection SenderConnection { get; private set; }

        internal NetIncomingMessage(NetIncomingMessageType type, NetConnection sender, byte[] data)
        {
            MessageType = type;
            SenderConnection = sender;
            mReader = new BinaryReader(new MemoryStream(data ?? new byte[0]));
        }

        public string ReadString()
        {
            return mReader.ReadString();
        }
    }
}
