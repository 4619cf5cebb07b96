/*
 * The main menu. Each navigation button opens its next window and then closes this menu. About is
 * the exception: it opens as a modal dialog owned by the menu. Statistics is also an exception: it
 * opens as a separate window while the menu stays open.
 */
using System.Windows;
using System.Windows.Controls;
using _3DTicTacToe.UI.Statistics;

namespace _3DTicTacToe.UI
{
    internal partial class StartWindow
    {
        public StartWindow()
        {
            InitializeComponent();
        }

        private void aboutButton_Click(object sender, RoutedEventArgs routedEventArgs)
        {
            // ShowDialog blocks until the About window closes. Owner keeps it above the menu.
            new AboutWindow {Owner = this}.ShowDialog();
        }

        private void NewGameButton_Click(object sender, RoutedEventArgs routedEventArgs)
        {
            var window = new NewGameDialog();
            window.Show();

            Close();
        }

        private void joinButton_Click(object sender, RoutedEventArgs e)
        {
            var window = new NetJoinPropertiesWindow();
            window.Show();

            Close();
        }

        private void hostButton_Click(object sender, RoutedEventArgs e)
        {
            var window = new NetHostPropertiesWindow();
            window.Show();

            Close();
        }

        private void statisticsButton_Click(object sender, RoutedEventArgs e)
        {
            // There is no Close here, so the menu stays usable while the statistics are shown.
            var window = new StatisticsWindow();
            window.Show();
        }

        private void loadButton_Click(object sender, RoutedEventArgs e)
        {
            var window = new LoadGameWindow();
            window.Show();

            Close();
        }
    }
}
