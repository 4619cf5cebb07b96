/*
 * Runs a host and a client Connection against each other over loopback TCP and checks that chat,
 * game-starting and disconnect events reach the other side. It also checks that 200 messages keep
 * their order, and that a serialized message without content is rejected when deserialized. Event
 * handlers complete TaskCompletionSource objects, which the tests await. Every wait is bounded by
 * Timeout, so a lost message fails the test instead of hanging it. Both ends are shut down in
 * finally blocks.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using System.Xml.Linq;
using _3DTicTacToe.Net;
using Xunit;

namespace TicTacToe.Tests
{
    public class ConnectionTests
    {
        private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(10);

        /// <summary>
        /// Binding port 0 lets the operating system choose a free port. The port is read from the
        /// listener and then released for the server to use.
        /// </summary>
        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint) listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// Messages are dropped until the connection is up, so the message is sent again until it
        /// has arrived, as the program's Introduction does.
        /// </summary>
        private static async Task SendUntilReceived(Connection sender, NetMessage message, Task received)
        {
            DateTime end = DateTime.Now + Timeout;
            // Resends every 100 ms until received completes or Timeout passes, so the message may
            // arrive more than once.
            while (await Task.WhenAny(received, Task.Delay(100)) != received && DateTime.Now < end)
            {
                sender.SendMessage(message);
            }
            // The loop also ends when the deadline passes, so this assert turns a timeout into a
            // test failure.
            Assert.True(received.IsCompleted, "the message did not arrive");
        }

        private static async Task<bool> Arrives(Task task)
        {
            // Returns false on timeout instead of throwing, so the caller can assert with its own
            // message.
            return await Task.WhenAny(task, Task.Delay(Timeout)) == task;
        }

        [Fact]
        public async Task ChatGameStartAndShutdownReachTheOtherSide()
        {
            int port = FreePort();
            var host = Connection.CreateServer(port);
            var client = Connection.CreateClient();
            var chat = new TaskCompletionSource<string>();
            var gameStarts = new TaskCompletionSource<bool>();
            var disconnected = new TaskCompletionSource<bool>();
            // Holds the latest chat text. It is read after shutdown to see whether "bye" got
            // through.
            string lastChat = null;
            host.OnChatMessageReceived += (s, e) =>
            {
                lastChat = e.Message.Content.Value;
                // TrySetResult ignores later calls, so the repeated sends from SendUntilReceived
                // do no harm.
                chat.TrySetResult(lastChat);
            };
            host.OnDisconnected += (s, e) => disconnected.TrySetResult(true);
            client.OnGameStarts += (s, e) => gameStarts.TrySetResult(true);
            try
            {
                // The host listens before the client connects.
                host.Start();
                client.Connect("127.0.0.1", port);

                await SendUntilReceived(client, new NetMessage("chat", new XElement("message", "hello")), chat.Task);
                Assert.Equal("hello", await chat.Task);

                // By now a chat message has arrived, so the connection is up and one send is
                // enough.
                host.SendMessage(new NetMessage("game-starting", new XElement("a")));
                Assert.True(await Arrives(gameStarts.Task), "game-starting did not arrive");

                // A message sent just before the shutdown, as the winning turn is, still goes out.
                client.SendMessage(new NetMessage("chat", new XElement("message", "bye")));
                client.Shutdown();
                // Shutdown must still deliver the message sent just before it, and then the host
                // must report the disconnect.
                Assert.True(await Arrives(disconnected.Task), "the host saw no disconnect");
                Assert.Equal("bye", lastChat);
            }
            finally
            {
                // Runs even when an assert fails, so both ends are stopped. The client's Shutdown
                // is called a second time after the test's own call.
                client.Shutdown();
                host.Shutdown();
            }
        }

        [Fact]
        public async Task MessagesArriveInTheOrderTheyWereSent()
        {
            int port = FreePort();
            var host = Connection.CreateServer(port);
            var client = Connection.CreateClient();
            var first = new TaskCompletionSource<bool>();
            var all = new TaskCompletionSource<bool>();
            var received = new List<string>();
            host.OnChatMessageReceived += (s, e) =>
            {
                // The handshake message may arrive several times, so it is kept out of the count.
                if (e.Message.Content.Value == "first")
                {
                    first.TrySetResult(true);
                    return;
                }
                received.Add(e.Message.Content.Value);
                // The task completes once exactly 200 numbered messages have been collected.
                if (received.Count == 200)
                    all.TrySetResult(true);
            };
            try
            {
                host.Start();
                client.Connect("127.0.0.1", port);
                await SendUntilReceived(client, new NetMessage("chat", new XElement("message", "first")), first.Task);

                // Sent back to back without waiting, so the check at 383 catches any reordering.
                for (int i = 0; i < 200; i++)
                    client.SendMessage(new NetMessage("chat", new XElement("message", i.ToString())));

                Assert.True(await Arrives(all.Task), "not every message arrived");
                for (int i = 0; i < 200; i++)
                    Assert.Equal(i.ToString(), received[i]);
            }
            finally
            {
                client.Shutdown();
                host.Shutdown();
            }
        }

        [Fact]
        public void MessageWithoutContentElementIsRejected()
        {
            // A NetMessage with null content is serialized and then fed back to Deserialize.
            string data = new NetMessage("chat", null).Serialize();

            Assert.Throws<InvalidOperationException>(() => NetMessage.Deserialize(data));
        }
    }
}
