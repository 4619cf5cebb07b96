/*
 * Lists the turns of a game in a list box, starting with those already played and adding each new
 * one as its handler is called.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using TicTacToe.Core;

namespace _3DTicTacToe.UI
{
	/// <summary>
	/// Interaction logic for TurnListWindow.xaml
	/// </summary>
	internal partial class TurnListWindow
	{
        private readonly Stack<Turn> _turns;

        public TurnListWindow(IEnumerable<Turn> turns)
	    {
	        InitializeComponent();

            _turns = new Stack<Turn>();
            foreach (var turn in turns)
                TurnHandler(null, new TurnEventArgs(turn));
	    }

	    public void TurnHandler(object sender, TurnEventArgs e)
        {
            // The work is sent to the window's dispatcher, so the handler can be called from a
            // thread other than the UI thread.
            var action = new System.Action<Turn>(t =>
                {
                    _turns.Push(t);
                    // Index is the count after the push, so the first turn shows as 1.
                    var turnWrapper = new TWrapper {turn = t, Index = _turns.Count};
                    turnListBox.Items.Add(turnWrapper);
                    turnListBox.ScrollIntoView(turnWrapper);
                });
            this.Dispatcher.Invoke(action, e.Turn);
	    }

        /// <summary>
        /// Gives the list box a turn's number, player color, player name and position text as
        /// properties.
        /// </summary>
        private struct TWrapper
        {
            public Turn turn;

            public int Index { get; set; }

            public Brush PlayerColor
            {
                get { return turn.Player.Color.CreateBrush(); }
                set { }
            }

            public string PlayerName
            {
                get { return turn.Player.Name; }
                set { }
            }

            public string TurnPosition
            {
                get { return turn.ToString(); }
                set { }
            }
        }
	}
}
