#pragma warning disable 1591

namespace _3DTicTacToe {
    using _3DTicTacToe.UI;
    using _3DTicTacToe.UI.Components;
    using System;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Automation;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Markup;
    using System.Windows.Media.Animation;
    using System.Windows.Media.Effects;
    using System.Windows.Media.Media3D;
    
    
    /// <summary>
    /// App
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
    internal partial class App : System.Windows.Application {
        
        private bool _contentLoaded;
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            this.Startup += new System.Windows.StartupEventHandler(this.Application_Startup);
            this.Exit += new System.Windows.ExitEventHandler(this.Application_Exit);
            
            #line 4 "..\..\App.xaml"
            System.Uri resourceLocater = new System.Uri("/3DTicTacToe;component/app.xaml", System.UriKind.Relative);
            
            #line default
            #line hidden
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }
        
        /// <summary>
        /// Application Entry Point.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [global::System.STAThreadAttribute()]
        public static void Main() {
            _3DTicTacToe.App app = new _3DTicTacToe.App();
            app.InitializeComponent();
            app.Run();
        }
    }
}

#pragma warning restore 1591
