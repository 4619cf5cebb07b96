/*
 * Event data that hands one Triple point to handlers; Point is set by the constructor and is
 * read-only to other classes.
 */
using System;
using _3DTicTacToe._3D;

namespace _3DTicTacToe.UI.Components
{
    internal class PointEventArgs : EventArgs
    {
        public Triple Point { get; private set; }

        public PointEventArgs(Triple point)
        {
            Point = point;
        }
    }
}
