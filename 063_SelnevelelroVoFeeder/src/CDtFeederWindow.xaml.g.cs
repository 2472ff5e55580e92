namespace Selnevel.elroVo.Feeder {
    using System;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Automation;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Ink;
    using System.Windows.Markup;
    using System.Windows.Media.Animation;
    
    
    /// <summary>
    /// CDtFeederWindow
    /// </summary>
    public partial class CDtFeederWindow : System.Windows.Window, System.Windows.Markup.IComponentConnector {
        
        internal Selnevel.elroVo.Feeder.CDtFeederWindow FeederWindow;
        
        internal System.Windows.Controls.Grid InfoGrid;
        
        internal System.Windows.Controls.ListView FeederListView;
        
        internal System.Windows.Controls.TextBox DescriptionTextBox;
        
        internal System.Windows.Controls.Button OpenButton;
        
        internal System.Windows.Controls.StackPanel OpenButtonStackPanel;
        
        internal System.Windows.Controls.Image OpenImage;
        
        internal System.Windows.Controls.Primitives.StatusBarItem m_loadingControl;
        
        internal System.Windows.Controls.Primitives.StatusBarItem m_loadingTextStatusBarItem;

        private bool _contentLoaded;

        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/elroVo.Feeder;component/view/feederwindow.xaml", System.UriKind.Relative);
            
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        internal System.Delegate _CreateDelegate(System.Type delegateType, string handler) {
            return System.Delegate.CreateDelegate(delegateType, this, handler);
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.FeederWindow = ((Selnevel.elroVo.Feeder.CDtFeederWindow)(target));
            
            this.FeederWindow.ContentRendered += new System.EventHandler(this.windowContentRenderedEventHandler);
            
            this.FeederWindow.SourceInitialized += new System.EventHandler(this.windowSourceInitializedEventHandler);
            return;
            case 2:
            this.InfoGrid = ((System.Windows.Controls.Grid)(target));
            return;
            case 3:
            this.FeederListView = ((System.Windows.Controls.ListView)(target));
            
            this.FeederListView.LayoutUpdated += new System.EventHandler(this.listViewLayoutUpdatedEventHandler);
            
            this.FeederListView.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.listViewSelectionChangedEventHandler);
            return;
            case 4:
            this.DescriptionTextBox = ((System.Windows.Controls.TextBox)(target));
            return;
            case 5:
            this.OpenButton = ((System.Windows.Controls.Button)(target));
            return;
            case 6:
            this.OpenButtonStackPanel = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 7:
            this.OpenImage = ((System.Windows.Controls.Image)(target));
            return;
            case 8:
            this.m_loadingControl = ((System.Windows.Controls.Primitives.StatusBarItem)(target));
            return;
            case 9:
            this.m_loadingTextStatusBarItem = ((System.Windows.Controls.Primitives.StatusBarItem)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}
