namespace _3DTicTacToe.UI {
    using _3DTicTacToe._3D;
    using _3DTicTacToe.Net;
    using _3DTicTacToe.UI.Components;
    using Microsoft.WindowsAPICodePack.Shell;
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Markup;
    using System.Windows.Media;
    using TicTacToe.Core;
    using TicTacToe.Core.Persistance;
    
    
    /// <summary>
    /// GameWindow
    /// </summary>
    [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
    internal class GameWindow : Microsoft.WindowsAPICodePack.Shell.GlassWindow, System.Windows.Markup.IComponentConnector {
        
        private readonly TicTacToeGame _game;

        private readonly bool _isNetGame;

        private bool _chatWindowOpened;

        private bool _turnWindowOpened;

        private NetChatWindow _chatWindow;

        private TurnListWindow _turnWindow;

        internal MenuItem gameMenu;

        internal MenuItem saveGameMenuItem;

        internal MenuItem restartGameMenuItem;

        internal MenuItem startNewGameMenuItem;

        internal MenuItem returnToStartMenuItem;

        internal MenuItem toggleChatMenuItem;

        internal MenuItem toggleGlassMenuItem;

        internal PlayerPanel playerPanel;

        internal GameView2D gameView2D;

        internal GameView3D gameView3D;

        private bool _contentLoaded;

        public GameWindow(SavedGame game) {
            this.InitializeComponent();
            _game = GameManager.LoadGame(game);

            foreach (var turn in _game.Turns) {
                this.Game_OnTurn(this, new TurnEventArgs(turn));
            }

            this.SetupCommon();
            this.UpdateTitle(true);
        }

        public GameWindow(TicTacToeGame game) {
            this.InitializeComponent();
            _game = game;
            this.SetupCommon();
            this.UpdateTitle(true);
        }

        public GameWindow(NetGame game) {
            this.InitializeComponent();
            _game = game;
            this.SetupCommon();
            this._isNetGame = true;
            this.restartGameMenuItem.IsEnabled = false;
            this.startNewGameMenuItem.IsEnabled = false;
            this.saveGameMenuItem.IsEnabled = false;
            this.toggleChatMenuItem.IsEnabled = true;
            this.gameView2D.SetLock((game.NextPlayer != game.LocalPlayer));
            game.OnTurn += delegate { this.gameView2D.SetLock((game.NextPlayer != game.LocalPlayer)); };
            game.OnChatMessageReceived += delegate (string message){
                                              var act = new Action(
                                                  delegate {
                                                      if (!this._chatWindowOpened) {
                                                          this.ToggleChatWindow(null, null);
                                                          this._chatWindow.ChatMessageReceived(message);
                                                      }
                                                  });
                                              this.Dispatcher.Invoke(act);
                                          };
            game.OnGameOver += delegate { game.Shutdown(); };
            this.Closing += delegate {
                                if (!game.IsOver) {
                                    game.Shutdown();
                                }
                            };
            this.UpdateTitle(true);
        }

        private GameWindow() {
            this.InitializeComponent();
        }

        /// <summary>
        /// SetupCommon Method
        /// </summary>
        private void SetupCommon() {
            this.gameView2D.OnPreviewUpdate += this.UpdatePreview;
            this.gameView2D.OnClearPreview += this.ClearPreview;
            this.gameView2D.OnNewTurn += this.NewTurn;
            this._game.OnGameOver += this.OnGameOver;
            this._game.OnTurn += this.Game_OnTurn;
            this.Closing += this.WindowClosing;
            this.playerPanel.UpdatePanel(this._game.NextPlayer);
        }

        /// <summary>
        /// UpdateTitle Method
        /// </summary>
        private void UpdateTitle(bool firstRun) {
            if (this._isNetGame) {
                this.Title = "3DTicTacToe - " +
                             ((this._game.NextPlayer == ((NetGame) this._game).LocalPlayer)
                                  ? "Your turn"
                                  : "Waiting for " + ((NetGame) this._game).RemotePlayer.Name + "'s turn");
                if (!firstRun) {
                    NativeMethods.Flash(Extensions.GetHandle(this));
                }
            } else {
                this.Title = "3DTicTacToe - " +
                             ((this._game.NextPlayer == this._game.PlayerOne)
                                  ? this._game.PlayerOne.Name
                                  : this._game.PlayerTwo.Name) + "'s turn";
            }
        }

        /// <summary>
        /// OnGameOver Method
        /// </summary>
        private void OnGameOver(object sender, GameOverEventArgs e) {
            var act = new Action(
                delegate {
                    this.gameView2D.SetLock(true);
                    this.gameMenu.IsEnabled = false;
                    this.playerPanel.UpdatePanelForGameOver(e.WinningPlayer);
                    var gameOverWindow = new GameOverWindow(e, this._game, this._isNetGame) {
                                                                                              Owner = this,
                                                                                              Topmost = true
                                                                                          };
                    gameOverWindow.Show();
                });
            this.Dispatcher.Invoke(act);
        }

        /// <summary>
        /// NewTurn Method
        /// </summary>
        private void NewTurn(object sender, PointEventArgs e) {
            this._game.MakeTurn(new Turn(this._game.NextPlayer, new[] { e.Point.Item1, e.Point.Item2, e.Point.Item3 }));
        }

        /// <summary>
        /// Game_OnTurn Method
        /// </summary>
        private void Game_OnTurn(object sender, TurnEventArgs e) {
            var point = new Triple(e.Turn.X1, e.Turn.X2, e.Turn.X3);
            var col = e.Turn.Player.Color;
            var isPlayerOne = e.Turn.Player == this._game.PlayerOne;
            var act = new Action(
                delegate {
                    this.gameView2D.UpdateGameView(point, col, isPlayerOne);
                    this.gameView3D.UpdateGameView(point, col, isPlayerOne);
                    this.playerPanel.UpdatePanel(this._game.NextPlayer);
                    this.UpdateTitle(false);
                });
            this.Dispatcher.Invoke(act);
        }

        /// <summary>
        /// UpdatePreview Method
        /// </summary>
        private void UpdatePreview(object sender, PointEventArgs e) {
            if (!this._game.IsValidTurn(e.Point.Item1, e.Point.Item2, e.Point.Item3)) {
                this.ClearPreview(null, null);
                return;
            }
            var c = this._game.NextPlayer.Color;
            var isPlayerOne = this._game.PlayerOne == this._game.NextPlayer;
            this.gameView2D.UpdatePreview(e.Point, c, isPlayerOne);
            this.gameView3D.UpdatePreview(e.Point, c, isPlayerOne);
        }

        /// <summary>
        /// ClearPreview Method
        /// </summary>
        private void ClearPreview(object sender, EventArgs args) {
            this.gameView2D.ClearPreview();
            this.gameView3D.ClearPreview();
        }

        /// <summary>
        /// ExitProgramItemHandler Method
        /// </summary>
        private void ExitProgramItemHandler(object sender, RoutedEventArgs e) {
            var mbr = MessageBox.Show("Exit Program?", "Exit 3DTicTacToe", MessageBoxButton.YesNo, MessageBoxImage.Question);
            if (mbr == MessageBoxResult.Yes) {
                Application.Current.Shutdown();
            }
        }

        /// <summary>
        /// RestartGameItemHandler Method
        /// </summary>
        private void RestartGameItemHandler(object sender, RoutedEventArgs e) {
            var mbr = MessageBox.Show("Restart Game?", "Restart Game", MessageBoxButton.YesNo, MessageBoxImage.Question);

            if (mbr == MessageBoxResult.Yes) {
                var newGame = new TicTacToeGame(this._game.PlayerOne, this._game.PlayerTwo);
                new GameWindow(newGame).Show();
                this.Close();
            }
        }

        /// <summary>
        /// StartNewGameItemHandler Method
        /// </summary>
        private void StartNewGameItemHandler(object sender, RoutedEventArgs e) {
            var mbr = MessageBox.Show("Start New Game?", "Start New Game", MessageBoxButton.YesNo, MessageBoxImage.Question);

            if (mbr == MessageBoxResult.Yes) {
                new NewGameDialog().Show();
                this.Close();
            }
        }

        /// <summary>
        /// ReturnMenuItemHandler Method
        /// </summary>
        private void ReturnMenuItemHandler(object sender, RoutedEventArgs e) {
            var mbr = MessageBox.Show("Abort current game and return to Start Window?", "Abort current game?", MessageBoxButton.YesNo, MessageBoxImage.Question);

            if (mbr == MessageBoxResult.Yes) {
                new StartWindow().Show();
                this.Close();
            }
        }

        private void TurnWindowClosing(object sender, CancelEventArgs e) {
            this._game.OnTurn -= this._turnWindow.TurnHandler;
            this._turnWindowOpened = false;
        }

        private void ChatWindowClosing(object sender, CancelEventArgs e) {
            this._chatWindow.MessageReady -= ((NetGame) this._game).SendChatMessage;
            ((NetGame) this._game).OnChatMessageReceived -= this._chatWindow.ChatMessageReceived;
            this._chatWindowOpened = false;
        }

        /// <summary>
        /// ToggleTurnWindow Method
        /// </summary>
        private void ToggleTurnWindow(object sender, RoutedEventArgs e) {
            if (this._turnWindowOpened) {
                this._turnWindow.Close();
                return;
            }
            this._turnWindow = new TurnListWindow(this._game.Turns);
            this._turnWindow.Closing += this.TurnWindowClosing;
            this._game.OnTurn += this._turnWindow.TurnHandler;
            this._turnWindow.Show();
            this._turnWindowOpened = true;
        }

        /// <summary>
        /// ToggleChatWindow Method
        /// </summary>
        private void ToggleChatWindow(object sender, RoutedEventArgs e) {
            if (!this._isNetGame) {
                throw new InvalidOperationException("Can't chat in local game");
            }
            if (this._chatWindowOpened) {
                this._chatWindow.Close();
                return;
            }
            this._chatWindow = new NetChatWindow(((NetGame) this._game).LocalPlayer,
                                                 ((NetGame) this._game).RemotePlayer);
            this._chatWindow.MessageReady += ((NetGame) this._game).SendChatMessage;
            this._chatWindow.Closing += this.ChatWindowClosing;
            ((NetGame) this._game).OnChatMessageReceived += this._chatWindow.ChatMessageReceived;
            this._chatWindow.Show();
            this._chatWindowOpened = true;
        }

        /// <summary>
        /// WindowClosing Method
        /// </summary>
        private void WindowClosing(object sender, CancelEventArgs e) {
            if (this._chatWindowOpened) {
                this._chatWindow.Close();
            }
            if (this._turnWindowOpened) {
                this._turnWindow.Close();
            }
        }

        /// <summary>
        /// ResetRotation Method
        /// </summary>
        private void ResetRotation(object sender, RoutedEventArgs e) {
            this.gameView3D.ResetCameraRotation();
        }

        /// <summary>
        /// ResetZoom Method
        /// </summary>
        private void ResetZoom(object sender, RoutedEventArgs e) {
            this.gameView3D.ResetCameraZoom();
        }

        /// <summary>
        /// GlassWindow_Loaded Method
        /// </summary>
        private void GlassWindow_Loaded(object sender, RoutedEventArgs e) {
            if (GlassWindow.AeroGlassCompositionEnabled && (Environment.OSVersion.Version.Major >= 6)) {
                this.SetAeroGlassTransparency();
                this.toggleGlassMenuItem.IsChecked = true;
                return;
            }
            if (Environment.OSVersion.Version.Major < 6) {
                this.toggleGlassMenuItem.IsEnabled = false;
            }
        }

        /// <summary>
        /// ToggleAeroGlass Method
        /// </summary>
        private void ToggleAeroGlass(object sender, RoutedEventArgs e) {
            if ((this.toggleGlassMenuItem.IsChecked) && GlassWindow.AeroGlassCompositionEnabled) {
                this.SetAeroGlassTransparency();
                return;
            }
            this.Background = Brushes.White;
        }

        private void saveGameMenuItem_Click(object sender, RoutedEventArgs e) {
            GameManager.SaveGame(_game);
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
            var resourceLocater = new Uri("/3DTicTacToe;component/ui/gamewindow.xaml", UriKind.Relative);
            Application.LoadComponent(this, resourceLocater);
        }

        /// <summary>
        /// _CreateDelegate Method
        /// </summary>
        [DebuggerNonUserCode()]
        internal Delegate _CreateDelegate(Type delegateType, string handler) {
            return Delegate.CreateDelegate(delegateType, this, handler);
        }

        [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerNonUserCode()]
        void IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId) {
                case 1:
                    ((GameWindow) (target)).Loaded += this.GlassWindow_Loaded;
                    break;
                case 2:
                    this.gameMenu = ((MenuItem) (target));
                    break;
                case 3:
                    this.saveGameMenuItem = ((MenuItem) (target));
                    this.saveGameMenuItem.Click += this.saveGameMenuItem_Click;
                    break;
                case 4:
                    this.restartGameMenuItem = ((MenuItem) (target));
                    this.restartGameMenuItem.Click += this.RestartGameItemHandler;
                    break;
                case 5:
                    this.startNewGameMenuItem = ((MenuItem) (target));
                    this.startNewGameMenuItem.Click += this.StartNewGameItemHandler;
                    break;
                case 6:
                    this.returnToStartMenuItem = ((MenuItem) (target));
                    this.returnToStartMenuItem.Click += this.ReturnMenuItemHandler;
                    break;
                case 7:
                    ((MenuItem) (target)).Click += this.ExitProgramItemHandler;
                    break;
                case 8:
                    ((MenuItem) (target)).Click += this.ResetRotation;
                    break;
                case 9:
                    ((MenuItem) (target)).Click += this.ResetZoom;
                    break;
                case 10:
                    this.toggleChatMenuItem = ((MenuItem) (target));
                    this.toggleChatMenuItem.Click += this.ToggleChatWindow;
                    break;
                case 11:
                    ((MenuItem) (target)).Click += this.ToggleTurnWindow;
                    break;
                case 12:
                    this.toggleGlassMenuItem = ((MenuItem) (target));
                    this.toggleGlassMenuItem.Click += this.ToggleAeroGlass;
                    break;
                case 13:
                    this.playerPanel = ((PlayerPanel) (target));
                    break;
                case 14:
                    this.gameView2D = ((GameView2D) (target));
                    break;
                case 15:
                    this.gameView3D = ((GameView3D) (target));
                    break;
                default:
                    this._contentLoaded = true;
                    break;
            }
        }
    }
}
