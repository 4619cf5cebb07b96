using System;
using System.Linq;
using System.Xml.Linq;

namespace _3DTicTacToe.Net
{
    /// <summary>
    /// Used to encapsulate data transmitted to and from the local user via <see cref="Connection"/>. 
    /// </summary>
    sealed class NetMessage
    {
        /// <summary>
        /// Instantiates a new NetMessage. This constructor is private and should NOT be used.
        /// </summary>
        /// <param name="header"></param>
        /// <param name="timestamp"></param>
        /// <param name="content"></param>
        private NetMessage(string header, DateTime timestamp, XElement content)
        {
            // Keeps the sender's timestamp, not the time the message was received.
            this.Header = header;
            this.Timestamp = timestamp;
            this.Content = content;
        }

        /// <summary>
        /// Instantiates a new NetMessage. Usually shouldn't be called outside of Connection.
        /// </summary>
        /// <param name="header"></param>
        /// <param name="content"></param>
        public NetMessage(string header, XElement content)
        {
            this.Header = header;
            // Stamped with local time when the message is built, not when it is serialized.
            this.Timestamp = DateTime.Now;
            this.Content = content;
        }

        /// <summary>
        /// The message's timestamp.
        /// </summary>
        public readonly DateTime Timestamp;

        /// <summary>
        /// A value indicating the message's header (usually corresponding to a request).
        /// </summary>
        public readonly string Header;

        /// <summary>
        /// The message itself.
        /// </summary>
        public readonly XElement Content;

        /// <summary>
        /// Serializes this netmessage into XML format.
        /// </summary>
        /// <returns></returns>
        public string Serialize()
        {
            // Content becomes the only child of content. A null Content writes an empty content
            // element, which Deserialize then rejects.
            var element = new XElement("netmessage",
                                       new XElement("timestamp", this.Timestamp),
                                       new XElement("header", this.Header),
                                       new XElement("content", this.Content));

            return element.ToString();
        }

        /// <summary>
        /// Deserializes a netmessage from XML into an instance of NetMessage. 
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static NetMessage Deserialize(string data)
        {
            var element = XElement.Parse(data);

            var header = element.Element("header").Value;
            // The timestamp was written by XElement in XML date format, which DateTime.Parse reads
            // back.
            var timestamp = DateTime.Parse(element.Element("timestamp").Value);
            // content must hold exactly one child element. Single throws if there are none or
            // several. A missing header, timestamp or content element throws on .Value or
            // .Elements().
            var content = element.Element("content").Elements().Single();

            return new NetMessage(header, timestamp, content);
        }

        public override string ToString()
        {
            return Serialize();
        }
    }
}
