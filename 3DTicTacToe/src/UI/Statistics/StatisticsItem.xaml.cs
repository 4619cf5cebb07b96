/*
 * One statistics row: a name label paired with a value. The two-argument constructor fills both
 * labels after the XAML loads.
 */
#region

using System.Windows.Controls;

#endregion

namespace _3DTicTacToe.UI.Statistics
{
    internal partial class StatisticsItem
    {
        public StatisticsItem() 
        {
            InitializeComponent();
        }

        public StatisticsItem(string label, object content)
        {
            InitializeComponent();

            nameLabel.Content = label;
            contentLabel.Content = content;
        }
    }
}
