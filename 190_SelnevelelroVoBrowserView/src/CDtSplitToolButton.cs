using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.Browser.View
{
    /// <summary>
    /// Represents Tool Button with Split menu which will appear as drop down,
    /// when user clicks on drop down button.
    /// </summary>
    public sealed partial class CDtSplitToolButton : UserControl, IDtToolBarButton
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
        /// Initializes a new instance of the <see cref="CDtSplitToolButton" /> class.
        /// </summary>
        /// <param name="i_toolBarButtonInfo">Button information used to initialize tool bar button.</param>
        public CDtSplitToolButton(CDtToolBarButtonInfo i_toolBarButtonInfo)
        {
            // Same pattern as the normal button: a per-class lock around InitializeComponent, with
            // all menu setup put off until Loaded.
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());

                lock (s_initializeComponentLockData)
                {
                    this.InitializeComponent();
                }

                // The Loaded handler reads LabelVisibility, ContextMenu and CommandId from this
                // field, and writes OpenSplitMenu back into it.
                m_toolBarButtonInfo = i_toolBarButtonInfo;

                // Initialize button control.
                CDtToolBarButtonInitializer.InitializeToolBarButton(this, i_toolBarButtonInfo);

                // Register for loaded event to show Button description text.
                this.Loaded += splitToolBarButtonLoadedEventHandler;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), "Name={0}", this.ToolBarContent != null ? this.ToolBarContent.Text : string.Empty);
            }
        }

        #region Properties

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

        /// <summary>
        /// Gets label for the tool button.
        /// </summary>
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
                return m_toolButton;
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
        private void splitToolBarButtonLoadedEventHandler(object sender, RoutedEventArgs e)
        {
            // The menu comes from the info at load time. Visible with empty or null text collapses
            // the label, as on the other buttons.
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
            
                // Initialize check boxes
                m_toolButton.ContextMenu = m_toolBarButtonInfo.ContextMenu;

                // Initilaize open menu method
                if (m_toolBarButtonInfo.CommandId.Equals(((int)DtCommandId.ShowSelectedImageOnly).ToString("d")))
                {
                    // Only the ShowSelectedImageOnly button hands out its open method. The id is
                    // compared as the enum's integer in decimal digits, so an enum value of 12
                    // must match the string "12".
                    m_toolBarButtonInfo.OpenSplitMenu = openSplitMenu;
                }

                // Initialize event handlers.
                foreach (MenuItem objMenuItem in m_toolButton.ContextMenu.Items)
                {
                    // ContextMenu must be non-null by now, and every item must be a MenuItem; the
                    // foreach cast throws on anything else, such as a Separator.
                    objMenuItem.Checked += menuItemCheckedHandler;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// To open split menu.
        /// </summary>
        private void openSplitMenu()
        {
            // The menu is the main button's ContextMenu, so a right-click there opens it at WPF's
            // default position. Only this method places it below the button.
            m_toolButton.ContextMenu.PlacementTarget = m_toolButton;
            m_toolButton.ContextMenu.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
            m_toolButton.ContextMenu.Visibility = Visibility.Visible;
            m_toolButton.ContextMenu.IsOpen = true;
        }

        /// <summary>
        /// Handler to handle sub button clicked event for this element.
        /// Default behaviour will open the menu.
        /// </summary>
        /// <param name="sender">Object making the call.</param>
        /// <param name="e">Event arguments.</param>
        private void subButton_ClickHandler(object sender, RoutedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());

                // Handled keeps the sub button's click from bubbling further.
                this.openSplitMenu();
                e.Handled = true;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// Handler to handle menu item checked event of the split menu options.
        /// </summary>
        /// <param name="sender">Object making the call.</param>
        /// <param name="e">Event arguments.</param>
        private void menuItemCheckedHandler(object sender, RoutedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());

                // The icon becomes the first Image with a non-null Source in the checked item's
                // StackPanel header. Unchecking, or a header with no such image, leaves the icon
                // unchanged.
                var sourceMenuItem = e.Source as MenuItem;

                if (sourceMenuItem != null)
                {
                    var headerStackPanel = sourceMenuItem.Header as StackPanel;

                    if (headerStackPanel != null)
                    {
                        foreach (var item in headerStackPanel.Children)
                        {
                            var imageData = (UIElement)item as Image;

                            if (imageData != null)
                            {
                                var imageSource = imageData.Source;

                                if (imageSource != null)
                                {
                                    // The size follows the source, so a 24x24 image turns the
                                    // 16x16 icon into 24x24, and it stays that size for later
                                    // picks.
                                    m_imageData.Height = imageSource.Height;
                                    m_imageData.Width = imageSource.Width;
                                    m_imageData.Source = imageSource;

                                    return;
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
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
                // The ContextMenu null check covers a button that never loaded. Items removed from
                // the menu after load keep their Checked handler.
                if (disposing)
                {
                    // Dispose managed resources.
                    this.Loaded -= splitToolBarButtonLoadedEventHandler;

                    if (m_toolButton != null && m_toolButton.ContextMenu != null)
                    {
                        foreach (MenuItem objMenuItem in m_toolButton.ContextMenu.Items)
                        {
                            objMenuItem.Checked -= menuItemCheckedHandler;
                        }
                    }
                }

                // There are no unmanaged resources to release, but
                // if we add them, they need to be released here.
            }

            m_disposed = true;
        }
        #endregion IDisposable Interface
    }
}
