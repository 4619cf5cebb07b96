namespace _3DTicTacToe.UI {
    using _3DTicTacToe.Net;
    using _3DTicTacToe.UI.Components;
    using Microsoft.WindowsAPICodePack.Taskbar;
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Markup;
    
    
    /// <summary>
    /// NetJoinPropertiesWindow
    /// </summary>
    [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
    internal class NetJoinPropertiesWindow : Window, IComponentConnector {
        
        private bool _showStartWindow = true;

        internal PlayerPropertyControl playerControl;

        internal TextBox hostTextBox;

        internal TextBox portTextBox;

        internal Button connectButton;

        private bool _contentLoaded;

        public NetJoinPropertiesWindow() {
            this.InitializeComponent();
            this.playerControl.PlayerPropsChanged += this.playerControl_PlayerPropsChanged;
        }

        private void playerControl_PlayerPropsChanged(bool valid) {
            this.connectButton.IsEnabled = valid;
        }

        /// <summary>
        /// cancelButton_Click Method
        /// </summary>
        private void cancelButton_Click(object sender, RoutedEventArgs e) {
            this.Close();
        }

        /// <summary>
        /// connectButton_Click Method
        /// </summary>
        private void connectButton_Click(object sender, RoutedEventArgs e) {
            ushort port;
            if (!ushort.TryParse(this.portTextBox.Text, out port)) {
                MessageBox.Show("The port must be a number from 0 to 65535.", "Invalid port", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            _showStartWindow = false;
            var conn = Connection.CreateClient();
            conn.Connect(this.hostTextBox.Text, port);
            new ClientConnectingWindow(conn, this.playerControl.Player, this.hostTextBox.Text + ":" + this.portTextBox.Text).Show();
            if (TaskbarManager.IsPlatformSupported) {
                TaskbarManager.Instance.SetProgressState(TaskbarProgressBarState.Indeterminate);
            }
            this.Close();
        }

        /// <summary>
        /// Window_Closing Method
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e) {
            if (_showStartWindow) {
                new StartWindow().Show();
            }
        }

        /// <summary>
        /// InitializeComponent Method
        /// </summary>
        [DebuggerNonUserCode()]
        public void InitializeComponent() {
            if (this._contentLoaded) {
                return;
            }
            this._contentLoaded = true;
            var resourceLocater = new Uri("/3DTicTacToe;component/ui/netjoinpropertieswindow.xaml", UriKind.Relative);
            Application.LoadComponent(this, resourceLocater);
        }

        [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerNonUserCode()]
        void IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId) {
                case 1:
                    ((NetJoinPropertiesWindow) (target)).Closing += this.Window_Closing;
                    break;
                case 2:
                    this.playerControl = ((PlayerPropertyControl) (target));
                    break;
                case 3:
                    this.hostTextBox = ((TextBox) (target));
                    break;
                case 4:
                    this.portTextBox = ((TextBox) (target));
                    break;
                case 5:
                    ((Button) (target)).Click += this.cancelButton_Click;
                    break;
                case 6:
                    this.connectButton = ((Button) (target));
                    this.connectButton.Click += this.connectButton_Click;
                    break;
                default:
                    this._contentLoaded = true;
                    break;
            }
        }
    }
}
