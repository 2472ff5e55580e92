using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.Browser.View
{
    /// <summary>
    /// Represents Tool Button with the Check button and it will be, 
    /// an alternate between the states whenever a user clicks the button. 
    /// It will be Checked and UnChecked state.
    /// </summary>
    public sealed partial class CDtToggleToolButton : UserControl, IDtToolBarButton
    {
        /// <summary>
        /// Holds ToolBar button information.
        /// </summary>
        private CDtToolBarButtonInfo m_toolBarButtonInfo;

        /// <summary>
        /// Field to hold lock ID.
        /// </summary>
        private static object s_initializeComponentLockData = new object();

        /// <summary>
        /// To detect redundant dispose calls.
        /// </summary>
        private bool m_disposed;

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtToggleToolButton" /> class.
        /// </summary>
        /// <param name="i_toolBarButtonInfo">Button information used to initialize tool bar button.</param>
        public CDtToggleToolButton(CDtToolBarButtonInfo i_toolBarButtonInfo)
        {
            // The toggle's mouse filter is attached here in the constructor; the IsChecked binding
            // waits until Loaded.
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());

                lock (s_initializeComponentLockData)
                {
                    this.InitializeComponent();
                }

                m_toolBarButtonInfo = i_toolBarButtonInfo;

                // Initialize button control.
                CDtToolBarButtonInitializer.InitializeToolBarButton(this, i_toolBarButtonInfo);

                // Register for loaded event to show Button description text.
                this.Loaded += toggleToolBarButtonLoadedEventHandler;

                // The preview event arrives before the button's own mouse-up handling, so the
                // filter can stop a press before it toggles.
                m_toggleButton.PreviewMouseLeftButtonUp += previewMouseLeftButtonUpEventHandler;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), "Name={0}", this.ToolBarContent != null ? this.ToolBarContent.Text : string.Empty);
            }
        }

        #region Properties for button

        /// <summary>
        /// Gets Command ID.
        /// </summary>
        /// <value>command ID string</value>
        public string CommandId
        {
            // Only a RoutedCommand carries a Name, so any other ICommand, or no command, gives
            // null.
            get
            {
                string commandId = null;

                var commandRouted = this.ToolBarButtonBase.Command as System.Windows.Input.RoutedCommand;

                if (commandRouted != null)
                {
                    commandId = commandRouted.Name;
                }

                return commandId;
            }
        }

        /// <summary>Gets label for the tool button.</summary>
        /// <value>Text content for the tool button.</value>
        public TextBlock ToolBarContent
        {
            get
            {
                return m_toolBarContent;
            }
        }

        /// <summary>Gets image for the tool bar button.</summary>
        /// <value>Image for tool bar button.</value>
        public Image ToolBarImageData
        {
            get
            {
                return m_imageData;
            }
        }

        /// <summary>
        /// Gets base button control which will be used to initialize tool button.
        /// </summary>
        /// <value>Base button control which will be used to initialize tool button.</value>
        public ButtonBase ToolBarButtonBase
        {
            get
            {
                return m_toggleButton;
            }
        }

        /// <summary>
        /// Gets or sets visibility of text of tool bar.
        /// </summary>
        public System.Windows.Visibility ToolBarTextVisibility
        {
            get
            {
                return m_label.Visibility;
            }

            set
            {
                m_label.Visibility = value;
            }
        }
        #endregion Properties
        
        #region Event Handlers

        /// <summary>
        /// Function called when tool bar button is loaded. Use to remove initialize values.
        /// </summary>
        /// <param name="sender">Object making the call.</param>
        /// <param name="e">Event arguments.</param>
        private void toggleToolBarButtonLoadedEventHandler(object sender, RoutedEventArgs e)
        {
            // Visible with empty or null text collapses the label.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());

                // Visible the element based on the Visibility property value 
                m_label.Visibility = m_toolBarButtonInfo.LabelVisibility;

                // If the Label visiblity is Visibile and the header text
                // is not there the Label visibility will set to collapsed.
                if (Visibility.Visible.Equals(m_toolBarButtonInfo.LabelVisibility)
                    && string.IsNullOrEmpty(this.ToolBarContent.Text))
                {
                    m_label.Visibility = Visibility.Collapsed;
                }
            
                // Without a binding the toggle keeps its own checked state. With one, SetBinding
                // replaces any local IsChecked value.
                if (m_toolBarButtonInfo.IsCheckedBinding != null)
                {
                    m_toggleButton.SetBinding(System.Windows.Controls.Primitives.ToggleButton.IsCheckedProperty, m_toolBarButtonInfo.IsCheckedBinding);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// Function called when tool bar button is pressed. 
        /// Use to block user, if the command is blocked.
        /// </summary>
        /// <param name="sender">Object making the call.</param>
        /// <param name="e">Event arguments.</param>
        private void previewMouseLeftButtonUpEventHandler(object sender, MouseButtonEventArgs e)
        {
            // CanExecute is asked with null rather than CommandParameter. Only the left mouse
            // button is filtered, so keyboard activation is not stopped here.
            var toggleButton = sender as ToggleButton;

            if (toggleButton != null && toggleButton.Command != null
                && !toggleButton.Command.CanExecute(null))
            {
                e.Handled = true;
            }
        }

        #endregion Event Handlers

        #region IDisposable Interface

        /// <summary>
        /// Releases allocated resources.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);

            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Actual logic to release allocated resource.
        /// </summary>
        /// <param name="disposing">To check if managed resource needs to be release.</param>
        private void Dispose(bool disposing)
        {
            if (!m_disposed)
            {
                if (disposing)
                {
                    // Dispose managed resources.
                    this.Loaded -= toggleToolBarButtonLoadedEventHandler;
                    // Both subscriptions made by this class are removed, which leaves the toggle
                    // with no handlers from it.
                    m_toggleButton.PreviewMouseLeftButtonUp -= previewMouseLeftButtonUpEventHandler;
                }

                // There are no unmanaged resources to release, but
                // if we add them, they need to be released here.
            }

            m_disposed = true;
        }
        #endregion IDisposable Interface
    }
}
