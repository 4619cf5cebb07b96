namespace _3DTicTacToe.UI {
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Markup;
    using System.Windows.Media.Animation;
    
    
    /// <summary>
    /// AboutWindow
    /// </summary>
    [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
    internal class AboutWindow : Window, IComponentConnector {
        
        private readonly Duration _animationDuration = new Duration(new TimeSpan(0, 0, 0, 0, 650));

        private bool _expanderState;

        internal ContentControl headerControl;

        internal TextBlock textBlock;

        internal Grid expGrid;

        private bool _contentLoaded;

        public AboutWindow() {
            this.InitializeComponent();
            this.expGrid.Opacity = 0;
            this.headerControl.Content += " v2.3.3";
        }

        /// <summary>
        /// closeButton_Click Method
        /// </summary>
        private void closeButton_Click(object sender, RoutedEventArgs e) {
            this.Close();
        }

        /// <summary>
        /// howToPlayButton_Click Method
        /// </summary>
        private void howToPlayButton_Click(object sender, RoutedEventArgs e) {
            this._expanderState = !this._expanderState;

            if (this._expanderState) {
                var da = new DoubleAnimation { To = ((double) this.GetAnimationBaseValue(HeightProperty) + 300),
                                               AccelerationRatio = 0.25,
                                               DecelerationRatio = 0.25,
                                               Duration = this._animationDuration };
                var da2 = new DoubleAnimation { To = 1,
                                                Duration = this._animationDuration };
                this.BeginAnimation(HeightProperty, da, HandoffBehavior.Compose);
                this.expGrid.BeginAnimation(OpacityProperty, da2);
            } else {
                var da = new DoubleAnimation { To = ((double) this.GetAnimationBaseValue(HeightProperty)),
                                               AccelerationRatio = 0.25,
                                               DecelerationRatio = 0.25,
                                               Duration = this._animationDuration };
                var da2 = new DoubleAnimation { To = 0,
                                                Duration = this._animationDuration };
                this.BeginAnimation(HeightProperty, da, HandoffBehavior.Compose);
                this.expGrid.BeginAnimation(OpacityProperty, da2);
            }
        }

        /// <summary>
        /// Hyperlink_Click Method
        /// </summary>
        private void Hyperlink_Click(object sender, RoutedEventArgs e) {
            Process.Start((sender as Hyperlink).NavigateUri.ToString());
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
            var resourceLocater = new Uri("/3DTicTacToe;component/ui/aboutwindow.xaml", UriKind.Relative);
            Application.LoadComponent(this, resourceLocater);
        }

        [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerNonUserCode()]
        void IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId) {
                case 1:
                    this.headerControl = ((ContentControl) (target));
                    break;
                case 2:
                    this.textBlock = ((TextBlock) (target));
                    break;
                case 3:
                    ((Hyperlink) (target)).Click += this.Hyperlink_Click;
                    break;
                case 4:
                    ((Button) (target)).Click += this.closeButton_Click;
                    break;
                case 5:
                    ((Button) (target)).Click += this.howToPlayButton_Click;
                    break;
                case 6:
                    this.expGrid = ((Grid) (target));
                    break;
                default:
                    this._contentLoaded = true;
                    break;
            }
        }
    }
}
