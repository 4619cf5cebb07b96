/*
 * Event data that hands one NetMessage to handlers; Message is set by the constructor and cannot
 * be changed from outside.
 */
using System;

namespace _3DTicTacToe.Net
{
    internal class NetMessageEventArgs : EventArgs
    {
        public NetMessage Message { get; private set; }

        public NetMessageEventArgs(NetMessage message)
        {
            Message = message;
        }
    }
}
