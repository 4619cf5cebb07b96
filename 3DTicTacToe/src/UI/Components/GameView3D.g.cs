#pragma warning disable 1591

namespace _3DTicTacToe.UI.Components {
    using System;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Automation;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Ink;
    using System.Windows.Input;
    using System.Windows.Markup;
    using System.Windows.Media.Animation;
    using System.Windows.Media.Effects;
    using System.Windows.Media.Media3D;
    using System.Windows.Shell;
    
    
    /// <summary>
    /// GameView3D
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
    internal partial class GameView3D : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {
        
        
        #line 21 "..\..\..\Ui\Components\GameView3D.xaml"
        internal System.Windows.Controls.Grid backgroundGrid;
        
        #line default
        #line hidden
        
        
        #line 22 "..\..\..\Ui\Components\GameView3D.xaml"
        internal System.Windows.Controls.Viewport3D viewport;
        
        #line default
        #line hidden
        
        
        #line 23 "..\..\..\Ui\Components\GameView3D.xaml"
        internal System.Windows.Media.Media3D.PerspectiveCamera camera;
        
        #line default
        #line hidden
        
        
        #line 32 "..\..\..\Ui\Components\GameView3D.xaml"
        internal System.Windows.Media.Media3D.ModelVisual3D model;
        
        #line default
        #line hidden
        
        private bool _contentLoaded;
        
        /// <summary>
        /// InitializeComponent
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/3DTicTacToe;component/ui/components/gameview3d.xaml", System.UriKind.Relative);
            
            #line 1 "..\..\..\Ui\Components\GameView3D.xaml"
            System.Windows.Application.LoadComponent(this, resourceLocater);
            
            #line default
            #line hidden
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            
            #line 10 "..\..\..\Ui\Components\GameView3D.xaml"
            ((_3DTicTacToe.UI.Components.GameView3D)(target)).MouseDown += new System.Windows.Input.MouseButtonEventHandler(this.UserControl_MouseDown);
            
            #line default
            #line hidden
            
            #line 11 "..\..\..\Ui\Components\GameView3D.xaml"
            ((_3DTicTacToe.UI.Components.GameView3D)(target)).MouseUp += new System.Windows.Input.MouseButtonEventHandler(this.UserControl_MouseUp);
            
            #line default
            #line hidden
            
            #line 12 "..\..\..\Ui\Components\GameView3D.xaml"
            ((_3DTicTacToe.UI.Components.GameView3D)(target)).MouseLeave += new System.Windows.Input.MouseEventHandler(this.UserControl_MouseLeave);
            
            #line default
            #line hidden
            
            #line 13 "..\..\..\Ui\Components\GameView3D.xaml"
            ((_3DTicTacToe.UI.Components.GameView3D)(target)).MouseMove += new System.Windows.Input.MouseEventHandler(this.UserControl_MouseMove);
            
            #line default
            #line hidden
            
            #line 14 "..\..\..\Ui\Components\GameView3D.xaml"
            ((_3DTicTacToe.UI.Components.GameView3D)(target)).MouseWheel += new System.Windows.Input.MouseWheelEventHandler(this.UserControl_MouseWheel);
            
            #line default
            #line hidden
            return;
            case 2:
            this.backgroundGrid = ((System.Windows.Controls.Grid)(target));
            return;
            case 3:
            this.viewport = ((System.Windows.Controls.Viewport3D)(target));
            return;
            case 4:
            this.camera = ((System.Windows.Media.Media3D.PerspectiveCamera)(target));
            return;
            case 5:
            this.model = ((System.Windows.Media.Media3D.ModelVisual3D)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}

#pragma warning restore 1591
