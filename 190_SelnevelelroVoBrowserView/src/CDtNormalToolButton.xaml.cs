using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.Browser.View
{
    /// <summary>
    /// Represents normal tool bar button.
    /// </summary>
    public sealed partial class CDtNormalToolButton : UserControl, IDtToolBarButton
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
        /// Initializes a new instance of the <see cref="CDtNormalToolButton" /> class.
        /// </summary>
        /// <param name="i_toolBarButtonInfo">Button information used to initialize tool bar button.</param>
        public CDtNormalToolButton(CDtToolBarButtonInfo i_toolBarButtonInfo)
        {
            // InitializeComponent runs under a lock, the info is stored for the Loaded handler,
            // and label and image visibility are applied only on Loaded, not here.
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());

                // The lock object is static to this class, so this serializes InitializeComponent
                // across normal buttons only, not against the other button types.
                lock (s_initializeComponentLockData)
                {
                    this.InitializeComponent();
                }

                // The Loaded handler reads LabelVisibility and HeaderBitmapImageVisibility from
                // this field, so a null info shows up when the control loads.
                m_toolBarButtonInfo = i_toolBarButtonInfo;

                // Initialize button control.
                CDtToolBarButtonInitializer.InitializeToolBarButton(this, i_toolBarButtonInfo);

                // Register for loaded event to show Button description text.
                this.Loaded += normalToolBarButtonLoadedEventHandler;
            }
            finally
            {
                // ToolBarContent is checked for null because this runs even when
                // InitializeComponent threw before the named parts were set; the log then shows an
                // empty name.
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

        /// <summary>Gets base button control which will be used to initialize tool button.</summary>
        /// <value>Base button control which will be used to initialize tool button.</value>
        public ButtonBase ToolBarButtonBase
        {
            get
            {
                return m_normalButton;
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

        /// <summary>
        /// Function called when tool bar button is loaded. Use to remove initialize values.
        /// </summary>
        /// <param name="sender">Object making the call.</param>
        /// <param name="e">Event arguments.</param>
        private void normalToolBarButtonLoadedEventHandler(object sender, RoutedEventArgs e)
        {
            // Visibility from the info is applied as given, except that Visible with empty or null
            // text becomes Collapsed, so an empty label takes no space.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());

                // Visible the element based on the Visibility property value.
                m_label.Visibility = m_toolBarButtonInfo.LabelVisibility;

                // If the Label visiblity is Visibile and the header text
                // is not there the Label visibility will set to collapsed.
                if (Visibility.Visible.Equals(m_toolBarButtonInfo.LabelVisibility)
                    && string.IsNullOrEmpty(this.ToolBarContent.Text))
                {
                    m_label.Visibility = Visibility.Collapsed;
                }

                // Make the image visibility based on ImageSource.
                m_imageData.Visibility = m_toolBarButtonInfo.HeaderBitmapImageVisibility;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        #region IDisposable Interface

        /// <summary>
        /// Releases allocated resources.
        /// </summary>
        public void Dispose()
        {
            // A second call does nothing, because m_disposed is set on the first pass.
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
                // Only the Loaded subscription is removed; nothing else was subscribed by this
                // class.
                if (disposing)
                {
                    // Dispose managed resources.
                    this.Loaded -= normalToolBarButtonLoadedEventHandler;
                }

                // There are no unmanaged resources to release, but
                // if we add them, they need to be released here.
            }

            m_disposed = true;
        }
        #endregion IDisposable Interface
    }
}
