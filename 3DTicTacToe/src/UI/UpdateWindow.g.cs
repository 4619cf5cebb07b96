namespace _3DTicTacToe.UI {
    using System.Windows;

    internal partial class UpdateWindow : Window {
        
        private readonly Updater.Update _update;

        public UpdateWindow() {
            this.InitializeComponent();
        }

        public UpdateWindow(Updater.Update latestUpdate) : this() {
            // ReSharper disable LocalizableElement
            this.localVersionLabel.Content = "2.1.6";
            this.latestVersionLabel.Content = latestUpdate.Version.ToString();
            this.whatsNewTextBox.Text = latestUpdate.WhatsNew;
            this._update = latestUpdate;
            // ReSharper restore LocalizableElement
        }

        private void Button_Click(object sender, RoutedEventArgs e) {
            this.DialogResult = false;
            this.Close();
        }

        private void StartUpdate(object sender, RoutedEventArgs e) {
            this.DialogResult = true;
            this.Close();
        }
    }
}
