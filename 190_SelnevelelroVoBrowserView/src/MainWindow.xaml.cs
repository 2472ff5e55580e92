using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Ribbon;
using System.Windows.Input;
using System.Windows.Media;
using System.Media;
using Selnevel.elroVo.CommonUI.Controls.Common;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Resource;

namespace Selnevel.elroVo.Browser.View
{
    /// <summary>
    /// CDtMainWindow
    /// Handling of Main Window
    /// </summary>
    public sealed partial class CDtMainWindow : RibbonWindow, IDtBrowserWindow, IDisposable
    {
        /// <summary>
        /// window state before change by window changed event
        /// </summary>
        private WindowState m_beforeWindowState;

        /// <summary>
        /// manager for window size
        /// </summary>
        private CDtWindowSizeManager m_windowSizeManager;

        /// <summary>
        /// edit box for current focus item
        /// </summary>
        private UserControl m_editBox;

        /// <summary>
        /// splash window displayed when launch iW DT Browser
        /// </summary>
        private SplashScreen m_splashScreen;

        /// <summary>
        /// Gets the reference to the Ribbon CDtRibbonControl.
        /// </summary>
        /// <value>The reference to the Ribbon CDtRibbonControl</value>
        public CDtRibbon Ribbon
        {
            get
            {
                return m_ribbon;
            }
        }

        /// <summary>
        /// CDtMainWindow.FileListViewPane for selected tree
        /// </summary>
        internal CDtFileListViewPane FileListViewPane
        {
            get
            {
                return this.m_fileListViewPane;
            }
        }

        /// <summary>
        /// CDtMainWindow.PropertyPane
        /// </summary>
        public CDtPropertyPane PropertyPane
        {
            get
            {
                return m_propertyPane;
            }
        }

        /// <summary>
        /// Gets the OutputBarControl.
        /// </summary>
        public CDtOutputBar OutputBar
        {
            get
            {
                return m_outputBar;
            }
        }

        /// <summary>
        /// Gets the reference of UserControl that returns the Preview Control.
        /// </summary>
        public UserControl PreviewPaneControl
        {
            get
            {
                return m_previewPane;
            }
        }

        /// <summary>
        /// Gets the reference of UserControl that returns the Search Control.
        /// </summary>
        /// <remarks>
        /// [Info] This dose not implement. It returns null.
        /// </remarks>
        public UserControl SearchPaneControl
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Gets the reference of UserControl that returns the FileListView Control.
        /// </summary>
        public UserControl FileListViewPaneControl
        {
            get
            {
                return m_fileListViewPane;
            }
        }

        /// <summary>
        /// Gets the reference of UserControl that returns the Property Control.
        /// </summary>
        public UserControl PropertyPaneControl
        {
            get
            {
                return m_propertyPane;
            }
        }

        /// <summary>
        /// Gets or sets the reference of EditBox.
        /// </summary>
        public UserControl EditBoxControl
        {
            get
            {
                return m_editBox;
            }
            set
            {
                m_editBox = value;
                CDtDefines.Logger.LogComment(
                    1u, "CDtMainWindow.EditBox setted [{0}].", m_editBox);
            }
        }

        /// <summary>
        /// set current edit box
        /// </summary>
        public void SetCurrentEditBox()
        {
            // The file list and preview panes take precedence over the navigation pane. If no pane
            // has a focused edit box, the previous m_editBox is kept, not cleared.
            var ret = CDtViewGetUtility.GetFocusedItemEditBox(this.m_fileListViewPane, this.m_previewPane);
            if (ret != null)
            {
                this.m_editBox = ret;
                return;
            }

            ret = CDtViewGetUtility.GetFocusedItemEditBox(this.m_navigationPane);
            if (ret != null)
            {
                this.m_editBox = ret;
                return;
            }

            return;
        }

        #region IDtBrowserWindow

        /// <summary>
        /// Gets the type of this browser.
        /// </summary>
        public DtBrowserType Type
        {
            get
            {
                return DtBrowserType.MainBrowser;
            }
        }

        /// <summary>
        /// Gets or sets the reference SplashScreen.
        /// </summary>
        public SplashScreen SplashScreen
        {
            get
            {
                return m_splashScreen;
            }
            set
            {
                m_splashScreen = value;
            }
        }

        #endregion Interface IDtBrowserWindow

        /// <summary>
        /// Resource dictionaries and the DataContext are set before InitializeComponent so that
        /// resource lookups and bindings in the XAML resolve while it loads. Named elements such as
        /// m_previewPane and m_propertyPane stay null until InitializeComponent runs, so every call
        /// that uses them must stay after it.
        /// </summary>
        public CDtMainWindow(object i_mainWindowViewModel)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());

                #region Set Shared Resources

                // Add color to Application's MergedDictionaries
                Application.Current.Resources.MergedDictionaries.Add(CDtSharedDictionaryManager.SharedColorDictionary);
                CDtSharedDictionaryManager.UpdateIconWithColor();

                // Add Style.Base to Application's MergedDictionaries
                Uri dString = new Uri("/elroVo.CommonUI.Style;component/StyleBase.xaml", UriKind.Relative);
                ResourceDictionary baseDictionary = (ResourceDictionary)Application.LoadComponent(dString);
                baseDictionary.Source = dString;
                Application.Current.Resources.MergedDictionaries.Add(baseDictionary);

                // Add the SharedRibbonDictionary and SharedRibbonDefaultDictionary to Application's MergedDictionaries for the Ribbon Style menu
                Application.Current.Resources.MergedDictionaries.Add(CDtSharedDictionaryManager.SharedRibbonDictionary);
                Application.Current.Resources.MergedDictionaries.Add(CDtSharedDictionaryManager.SharedRibbonDefaultDictionary);

                #endregion Set Shared Resources

                m_windowSizeManager = new CDtWindowSizeManager();


                // Set DataContext's (the DataContext is CDtMainWindowViewModel) data for this window
                DataContext = i_mainWindowViewModel;

                // Event -- Window.Closing
                Closing += new System.ComponentModel.CancelEventHandler(mainWindowClosingEventHandler);

                // Required to initialize variables
                InitializeComponent();

                // The view model must implement IDtHasCommandBindings, since the as-cast yields
                // null and this line throws otherwise.
                CommandBindings.AddRange((i_mainWindowViewModel as IDtHasCommandBindings).CommandBindings);

                // Update the IconImage for Browser
                Icon = CDtBrowserImageUtility.GetBrowserIcon();

                ContentRendered += new EventHandler(mainWindowContentRenderedEventHandler);

                PreviewQueryContinueDrag += new QueryContinueDragEventHandler(this.mainWindowPreviewQueryContinueDragEventHandler);

                MouseEnter += new MouseEventHandler(this.mainWindowMouseEnterEventHanlder);

                PreviewMouseRightButtonUp += new MouseButtonEventHandler(mainWindowPreviewMouseRightButtonUpEventHandler);

                m_previewPane.Initialize(this);

                m_propertyPane.Regist();

                SourceInitialized += new EventHandler(windowSourceInitialized);

                // Class bindings apply to every CDtMainWindow. Close is routed to a static handler
                // that closes whichever window raised it.
                CommandManager.RegisterClassCommandBinding(typeof(CDtMainWindow), 
                    new CommandBinding(ApplicationCommands.Close, new ExecutedRoutedEventHandler(closeApplicationExecuted)));

            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());
            }
        }

        ~CDtMainWindow()
        {
            Dispose();
        }

        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Event Handler PreviewMouseDown
        /// </summary>
        /// <param name="e">MouseButtonEventArgs</param>
        protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
        {
            // While the check reports true, the mouse event is marked handled so no child element
            // receives it. A null argument falls through to base.
            if (CDtViewCheckUtility.CheckIsHandledPreviewMouseEvent(this) && e != null)
            {
                e.Handled = true;
            }
            else
            {
                base.OnPreviewMouseDown(e);
            }
        }

        /// <summary>
        /// Event Handler PreviewMouseUp
        /// </summary>
        /// <param name="e">MouseButtonEventArgs</param>
        protected override void OnPreviewMouseUp(MouseButtonEventArgs e)
        {
            if (CDtViewCheckUtility.CheckIsHandledPreviewMouseEvent(this) && e != null)
            {
                e.Handled = true;
            }
            else
            {
                base.OnPreviewMouseUp(e);
            }
        }

        /// <summary>
        /// Event Handler PreviewMouseLeftButtonUp
        /// </summary>
        /// <param name="e">MouseButtonEventArgs</param>
        protected override void OnPreviewMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonUp(e);
        }

        /// <summary>
        /// Event Handler PreviewKeyDown
        /// </summary>
        /// <param name="e">KeyEventArgs</param>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (e == null)
            {
                return;
            }

            // While the check reports true, every key is swallowed and neither the shortcut tips
            // nor rename are processed.
            if (CDtViewCheckUtility.CheckIsHandledPreviewKeyEvent(this))
            {
                e.Handled = true;
                return;
            }

            if (e.IsDown)
            {
                var controlPress = CDtBrowserUtility.IsCtrlPress();
                var shiftPress = CDtBrowserUtility.IsShiftPress();
                var isPressControlPress = CDtBrowserUtility.IsCtrlArgs(e);
                var isPressShiftPress = CDtBrowserUtility.IsShiftArgs(e);


                // Opens the shortcut-key tips only when both Ctrl and Shift are held and the key
                // of this event is one of them. Key repeat raises it again while they stay down.
                // Rename handling below still runs afterwards.
                if ((controlPress && shiftPress && isPressControlPress) || (controlPress && shiftPress && isPressShiftPress))
                {
                    switchBrowserPopup(true);
                }
            }

            // Checked before base so a key consumed by rename is marked handled and never reaches
            // the base handlers.
            if (CDtViewUtility.ExecuteRename(this, e.Key))
            {
                e.Handled = true;
                return;
            }

            base.OnPreviewKeyDown(e);
        }

        /// <summary>
        /// Event Handler PreviewKeyUp
        /// </summary>
        /// <param name="e">KeyEventArgs</param>
        protected override void OnPreviewKeyUp(KeyEventArgs e)
        {
            if (e != null && e.IsUp)
            {
                var controlPress = CDtBrowserUtility.IsCtrlPress();
                var shiftPress = CDtBrowserUtility.IsShiftPress();
                var isPressControlPress = CDtBrowserUtility.IsCtrlArgs(e);
                var isPressShiftPress = CDtBrowserUtility.IsShiftArgs(e);


                // Closes the tips when a Ctrl or Shift key is released and the two are no longer
                // both held.
                if ((isPressControlPress || isPressShiftPress) && !(controlPress && shiftPress))
                {
                    switchBrowserPopup(false);
                }
            }

            base.OnPreviewKeyUp(e);
        }

        /// <summary>
        /// Event Handler PreviewDragEnter
        /// </summary>
        /// <param name="e">DragEventArgs</param>
        protected override void OnPreviewDragEnter(DragEventArgs e)
        {
            // Effects None makes the drag show the no-drop cursor over the whole window while the
            // check holds.
            if (CDtViewCheckUtility.CheckIsHandledPreviewDragEvent(this) && e != null)
            {
                e.Effects = DragDropEffects.None;
                e.Handled = true;
            }
            else
            {
                base.OnPreviewDragEnter(e);
            }
        }

        /// <summary>
        /// Event Handler PreviewDragOver
        /// </summary>
        /// <param name="e">DragEventArgs</param>
        protected override void OnPreviewDragOver(DragEventArgs e)
        {
            if (CDtViewCheckUtility.CheckIsHandledPreviewDragEvent(this) && e != null)
            {
                e.Effects = DragDropEffects.None;
                e.Handled = true;
            }
            else
            {
                base.OnPreviewDragOver(e);
            }
        }

        /// <summary>
        /// manager of PreviewDragOver over outside CDtListView
        /// </summary>
        /// <param name="e">DragEventArgs</param>
        protected override void OnPreviewDragLeave(DragEventArgs e)
        {
            // DragLeave also arrives when the pointer crosses between child elements. A hit test
            // inside this window means the pointer has not left, so the list view's drop target
            // recomputes the effects for the new position.
            var dropTarget = CDtDropTargetBehavior.GetDropTarget(this.FileListViewPane.m_listView);

            if (dropTarget != null && e != null)
            {
                Point point = e.GetPosition(this);
                var hitResult = VisualTreeHelper.HitTest(this, point);
                if (hitResult != null && hitResult.VisualHit != null)
                {
                    // Hit Outside CDtListView(such as NavigationTree or Splitter)
                    dropTarget.GetDropEffects(this.DataContext, e);
                }
            }

            base.OnPreviewDragLeave(e);
        }

        /// <summary>
        /// Handles changes to the System.Windows.Window.WindowState property.
        /// </summary>
        /// <param name="e">The System.EventArgs containing data to this event.</param>
        protected override void OnStateChanged(EventArgs e)
        {
            // The preview pane learns the new state before base raises StateChanged.
            m_previewPane.OnWindowStateChanged(this.WindowState);
            base.OnStateChanged(e);
        }

        /// <summary>
        /// switch visibility of browser popup
        /// </summary>
        /// <param name="i_isOpen"></param>
        private void switchBrowserPopup(bool i_isOpen)
        {
            // The output bar tips and the ribbon popup are always switched together.
            if (i_isOpen)
                m_outputBar.OpenShortcutKeyTip();
            else
                m_outputBar.CloseShortcutKeyTip();

            Ribbon.SwitchOutputPopup(i_isOpen);
        }

        /// <summary>
        /// Event handler when the window source is initialized.
        /// </summary>
        /// <param name="sender">source object of sender.</param>
        /// <param name="e">event arguments.</param>
        void windowSourceInitialized(object sender, EventArgs e)
        {
            // Guards against a size manager that was never created.
            if (m_windowSizeManager != null)
            {
                this.m_windowSizeManager.WindowInitialized(this);
            }
        }

        /// <summary>
        /// Closes the window.
        /// </summary>
        /// <param name="sender">Source of the Command.</param>
        /// <param name="e">EventArgs of the Command.</param>
        private static void closeApplicationExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            RibbonWindow window = sender as RibbonWindow;
            if (window != null)
            {
                // Marked handled so the Close command stops routing here.
                e.Handled = true;
                window.Close();
            }
        }

        /// <summary>
        /// Event Closing
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">System.ComponentModel.CancelEventArgs</param>
        private void mainWindowClosingEventHandler(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Runs on every close request. The close is never cancelled here.
            m_propertyPane.MoveFocusForEdit();
        }

        /// <summary>
        /// This method is a function for 'MainWindow_SizeChanged'
        /// </summary>
        /// <param name="i_sender"></param>
        /// <param name="i_e"></param>
        public void MainWindowSizeChangedEventHandler(object i_sender, SizeChangedEventArgs i_e)
        {
            if (i_e == null)
            {
                return;
            }

            // Sizes below the window minimum are only logged. No grid row is adjusted and the tips
            // stay as they are.
            if (i_e.NewSize.Height < this.MinHeight || i_e.NewSize.Width < this.MinWidth)
            {
                CDtDefines.Logger.LogComment(15u, "MainWindow NewSize is smaller than MinWidth or MinHeight: NewSize=({0}) < MinSize=({1},{2})", i_e.NewSize, this.MinWidth, this.MinHeight);
                return;
            }

            if (i_e.HeightChanged)
            {
                // Caps the file list row at the center grid height so the row cannot grow past the
                // visible area.
                m_centerGrid.RowDefinitions[1].MaxHeight = m_centerGrid.ActualHeight;

                // A top row of the center grid at most 4 pixels high counts as collapsed. The file
                // list row then takes all height left in the root grid. For example, a root of
                // 800, ribbon 140, address 30 and status 24 gives 606.
                if (m_centerGrid.RowDefinitions[0].ActualHeight <= 4)
                {
                    double fileListVewHeight = m_mainWindowRootGrid.ActualHeight - m_ribbon.ActualHeight - m_addressGrid.ActualHeight - m_statusBar.ActualHeight;
                    m_centerGrid.RowDefinitions[1].Height = new GridLength(fileListVewHeight);
                }
            }
            if (i_e.HeightChanged || i_e.WidthChanged)
            {
                // When the window returns from Maximized to Normal with the top row collapsed, the
                // file list row gets half the remaining height: 606 becomes 303.
                // m_beforeWindowState starts as Normal, the enum default, and is refreshed on
                // every size event, so this compares against the previous event's state.
                if (m_beforeWindowState == WindowState.Maximized && this.WindowState == WindowState.Normal)
                {
                    double fileListVewHeight = m_mainWindowRootGrid.ActualHeight - m_ribbon.ActualHeight - m_addressGrid.ActualHeight - m_statusBar.ActualHeight;
                    if (m_centerGrid.RowDefinitions[0].ActualHeight <= 4)
                    {
                        m_centerGrid.RowDefinitions[1].Height = new GridLength(fileListVewHeight / 2);
                    }
                }
                m_beforeWindowState = this.WindowState;
            }

            // Any accepted resize closes the shortcut-key tips, as moving or deactivating the
            // window does.
            switchBrowserPopup(false);
        }

        /// <summary>
        /// This method is a function for 'fileListViewPane_SizeChanged'
        /// </summary>
        /// <param name="i_sender"></param>
        /// <param name="i_e"></param>
        public void FileListViewPaneSizeChangedEventHandler(object i_sender, SizeChangedEventArgs i_e)
        {
            if (i_e != null && i_e.HeightChanged)
            {
                m_centerGrid.RowDefinitions[1].MaxHeight = m_centerGrid.ActualHeight;
            }
        }

        /// <summary>
        /// This method is a function for 'FilelistViewPane_SizeChanged' and 'addressGrid_SizeChanged'
        /// </summary>
        /// <param name="i_sender"></param>
        /// <param name="i_e"></param>
        public void RibbonSizeChangedEventHandler(object i_sender, SizeChangedEventArgs i_e)
        {
            if (i_e != null && i_e.HeightChanged)
            {
                if (m_previewPane.IsEditorProcessPreviewing)
                {
                    // Assigned only while an editor process is previewing.
                    CDtUserSettings.PreviewCustomizeXmlDocument.SizeChangedDelayTimerInterval = -1;
                }

                m_centerGrid.RowDefinitions[1].MaxHeight = m_centerGrid.ActualHeight;
                // Row 1 is declared as "*", so Height.Value reads 1 until a pixel height has been
                // assigned here or in ContentRendered. If the current height reaches the new cap,
                // it is reset to half the cap: a cap of 600 with a height of 650 gives 300.
                if (m_centerGrid.RowDefinitions[1].MaxHeight <= m_centerGrid.RowDefinitions[1].Height.Value)
                {
                    m_centerGrid.RowDefinitions[1].Height = new GridLength(m_centerGrid.RowDefinitions[1].MaxHeight / 2);
                }
            }
        }

        /// <summary>
        /// This method is a function for 'Window.LocationChanged'
        /// </summary>
        /// <param name="sender">Event target object</param>
        /// <param name="e">Event arguments</param>
        public void MainWindowLocationChangedEventHandler(object sender, EventArgs e)
        {
            switchBrowserPopup(false);
        }

        /// <summary>
        /// This method is a function for 'Window.Deactivated'
        /// </summary>
        /// <param name="sender">Event target object</param>
        /// <param name="e">Event arguments</param>
        public void MainWindowDeactivatedEventHandler(object sender, EventArgs e)
        {
            switchBrowserPopup(false);

            // close temporary name
            CDtViewUtility.ExecuteRename(this);
        }

        /// <summary>
        /// The event handler of 'ContentRendered'
        /// </summary>
        /// <param name="i_sender">Event target object</param>
        /// <param name="i_e">Event arguments</param>
        private void mainWindowContentRenderedEventHandler(object i_sender, EventArgs i_e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());

                // close splashScreen;
                if (this.SplashScreen != null)
                {
                    // The splash screen closes without fading on first render. Clearing the
                    // reference means later renders skip this.
                    SplashScreen.Close(TimeSpan.Zero);
                    SplashScreen = null;
                }

                m_centerGrid.RowDefinitions[1].MaxHeight = m_centerGrid.ActualHeight;

                if (m_centerGrid.RowDefinitions[0].ActualHeight <= 4)
                {
                    double fileListVewHeight = m_mainWindowRootGrid.ActualHeight - m_ribbon.ActualHeight - m_addressGrid.ActualHeight - m_statusBar.ActualHeight;
                    m_centerGrid.RowDefinitions[1].Height = new GridLength(fileListVewHeight);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// The event handler for dragging cancel action.
        /// </summary>
        /// <param name="sender">event sender.</param>
        /// <param name="e">event arguments.</param>
        private void mainWindowPreviewQueryContinueDragEventHandler(object sender, QueryContinueDragEventArgs e)
        {
            // check set cancel dragging flag to true
            if (CDtDragDropManager.GetInstance().IsDragCancel)
            {
                // QueryContinueDrag fires repeatedly during a drag. The cancel takes effect only
                // while the window shows the AppStarting cursor.
                if (Cursors.AppStarting.Equals(this.Cursor))
                {
                    // set cancel
                    CDtDefines.Logger.LogComment((uint)Selnevel.elroVo.Common.UtilityInfo.LogLevel.COMMENT_15,
                        "Drag Canceled at {0}", this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("mainWindowPreviewQueryContinueDragEventHandler"));
                    e.Action = DragAction.Cancel;
                    e.Handled = true;

                    // The cancel flag is cleared only once no drag-drop is in progress. Otherwise
                    // it stays set so later queries keep cancelling.
                    if (!CDtDragDropManager.GetInstance().IsDoingDragDrop)
                    {
                        CDtDragDropManager.GetInstance().IsDragCancel = false;
                    }
                }
            }
        }

        /// <summary>
        /// The event handler for Cursor Enter and Focus.
        /// </summary>
        /// <param name="sender">Target object.</param>
        /// <param name="e">event arguments.</param>
        private void mainWindowMouseEnterEventHanlder(object sender, MouseEventArgs e)
        {
            // Focus moves to the window only while it is active, an editor process is previewing,
            // and its zoom popup is not open. BeginInvoke defers this until the current mouse
            // input has been processed.
            if (this.IsActive && !this.IsKeyboardFocusWithin && m_previewPane.IsEditorProcessPreviewing && this.m_previewPane.ControlData.EditorProcessManager != null
                && !this.m_previewPane.ControlData.EditorProcessManager.IsOpenPopupZoomLabel(DtPreviewWindow.MainWindow))
            {
                Action setWindowFocus = delegate()
                {
                    CDtViewUtility.SetWindowFocus(this);
                };
                this.Dispatcher.BeginInvoke(setWindowFocus);
            }
        }

        /// <summary>
        /// control N/A menu for context menu
        /// </summary>
        /// <param name="i_sender">sender object</param>
        /// <param name="i_e">MouseButtonEventArgs</param>
        private void mainWindowPreviewMouseRightButtonUpEventHandler(object i_sender, System.Windows.Input.MouseButtonEventArgs i_e)
        {
            // While the window is inactive, the right-button release is marked handled so nothing
            // inside the window acts on it.
            if (!this.IsActive)
            {
                i_e.Handled = true;
            }
        }
    }
}
