// Replacement for the Lidgren.Network library (not served by any registry here): one TCP
// connection between two peers. Each message travels as its length and its bytes.
using System;
using System.IO;
using System.Net.Sockets;

namespace Lidgren.Network
{
    public sealed class NetConnection
    {
        private readonly TcpClient mClient;
        private readonly NetworkStream mStream;
        private readonly object mWriteLock = new object();

        public NetConnectionStatus Status { get; private set; }

        internal NetConnection(TcpClient client)
        {
            mClient = client;
            mStream = client.GetStream();
            Status = NetConnectionStatus.Connected;
        }

        /// <summary>
        /// One message at a time, so messages sent from several threads never interleave.
        /// </summary>
        internal void Send(byte[] data)
        {
            lock (mWriteLock)
            {
                mStream.Write(BitConverter.GetBytes(data.Length), 0, 4);
                mStream.Write(data, 0, data.Length);
            }
        }

        /// <summary>
        /// Blocks until a whole message has arrived; null once the connection is closed.
        /// </summary>
        internal byte[] Receive()
        {
            byte[] length = ReadExactly(4);
            return length == null ? null : ReadExactly(BitConverter.ToInt32(length, 0));
        }

        internal void Close()
        {
            Status = NetConnectionStatus.Disconnected;
            mClient.Close();
        }

        private byte[] ReadExactly(int count)
        {
            var buffer = new byte[count];
            int read = 0;
            try
            {
                while (read < count)
                {
                    int n = mStream.Read(buffer, read, count - read);
                    if (n == 0)
                    {
                        return null;
                    }
                    read += n;
                }
            }
            catch (IOException)
            {
                return null;
            }
            catch (ObjectDisposedException)
            {
                return null;
            }
            return buffer;
        }
    }
}
