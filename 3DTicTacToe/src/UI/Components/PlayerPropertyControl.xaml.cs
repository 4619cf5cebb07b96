/*
 * Collects a player's name and colour, starting from a randomly chosen available colour. On every
 * text change it raises PlayerPropsChanged with whether the typed name is valid. Player builds a
 * new Player from the current inputs on each read.
 */
using System.Windows.Controls;
using System.Windows.Media;
using TicTacToe.Core;

namespace _3DTicTacToe.UI.Components
{
    internal partial class PlayerPropertyControl : UserControl
    {
        public delegate void BoolDlg(bool valid);

        public event BoolDlg PlayerPropsChanged;

        private bool IsPlayerChosen { get; set; }

        public Player Player
        {
            get { return new Player(nameTBox.Text, colorPicker.SelectedColor); }
        }

        public string PlayerName
        {
            get { return nameTBox.Text; }
        }

        public Color SelectedColor
        {
            set { colorPicker.SelectedColor = value; }
        }

        public PlayerPropertyControl()
        {
            InitializeComponent();
            nameTBox.TextChanged += ValidateName;
            colorPicker.SelectedColor = colorPicker.AvailableColors.Random().Color;
        }

        private void ValidateName(object sender, TextChangedEventArgs e)
        {
            IsPlayerChosen = Player.IsValidName(nameTBox.Text);

            // Copied to a local so that an unsubscribe between the null check and the call cannot
            // leave a null delegate to invoke.
            BoolDlg handler = PlayerPropsChanged;
            if (handler != null)
            {
                handler(IsPlayerChosen);
            }
        }
    }
}
