/*
 * Shows whose turn it is, or the result at the end of a game, as a colored box with a name or
 * message in it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using TicTacToe.Core;

namespace _3DTicTacToe.UI.Components
{
	/// <summary>
	/// Interaction logic for PlayerPanel.xaml
	/// </summary>
	internal partial class PlayerPanel
	{
	   public PlayerPanel()
		{
			InitializeComponent();
		}
        
        public void UpdatePanel(Player nextPlayer)
        {
            playerBorder.Background = nextPlayer.Color.CreateBrush();
            playerControl.Content = nextPlayer.Name;
        }

        public void UpdatePanelForGameOver(Player winner)
        {
            // A null winner means the game ended in a draw, which gets a black box with white
            // text.
            if (winner != null)
            {
                playerBorder.Background = winner.Color.CreateBrush();
                playerControl.Content = winner.Name + " wins!";
            }
            else
            {
                playerBorder.Background = Brushes.Black;
                playerControl.Foreground = Brushes.White;
                playerControl.Content = "Draw! You're all Losers!";
            }
        }
    }
}
