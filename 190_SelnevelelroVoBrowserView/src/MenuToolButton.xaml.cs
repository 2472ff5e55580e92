/*
 * Code-behind for a toolbar button that opens a drop-down context menu when clicked, instead of
 * running a command directly. The constructor builds the XAML content, stores the button info and
 * passes both to CDtToolBarButtonInitializer. It then defers label visibility, context menu and
 * click wiring to the Loaded event. The click handler opens that context menu under the button.
 * When a menu item is checked, its header image is copied onto the button. Dispose detaches the
 * Loaded and Click handlers.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.Browser.View
{
    /// <summary>
    /// MenuToolButton.xaml の相互作用ロジック
    /// </summary>
    sealed public partial class CDtMenuToolButton : IDtToolBarButton, IDisposable
    {
        #region Filed
        /// <summary>
        /// Kept from construction so the Loaded handler can apply its label visibility and context
        /// menu later.
        /// </summary>
        private CDtToolBarButtonInfo m_toolBarButtonInfo;
        #endregion Filed

        #region Property
        /// <summary>
        /// Returns the Name of the button's RoutedCommand, or null when the command is absent or is
        /// not a RoutedCommand.
        /// </summary>
        public String CommandId
        {
            get
            {
                String strRtn = null;
                RoutedCommand routedCommand = ToolBarButtonBase.Command as RoutedCommand;
                if (routedCommand != null)
                {
                    strRtn = routedCommand.Name;
                }
                return strRtn;
            }
        }
        /// <summary>
        /// These accessors expose the named XAML elements so other code, such as the initializer,
        /// can read and set them through IDtToolBarButton.
        /// </summary>
        public TextBlock ToolBarContent
        {
            get
            {
                return this.m_toolBarContent;
            }
        }
        public Image ToolBarImageData
        {
            get
            {
                return this.m_imageData;
            }
        }
        public ButtonBase ToolBarButtonBase
        {
            get
            {
                return this.m_toolButton;
            }
        }
        /// <summary>
        /// Reads and writes the label element directly; the Loaded handler overwrites whatever is
        /// set here before loading.
        /// </summary>
        public Visibility ToolBarTextVisibility
        {
            get
            {
                return this.m_label.Visibility;
            }
            set
            {
                this.m_label.Visibility = value;
            }
        }
        #endregion Property

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="T:CDtMenuToolButton"/> class.
        /// </summary>
        /// <param name="i_toolBarButtonInfo">The I_tool bar button info.(dependency information)</param>
        public CDtMenuToolButton(CDtToolBarButtonInfo i_toolBarButtonInfo)
        {
            try
            {
                // Both start and end are logged in try/finally, so the end entry is written even
                // if initialization throws.
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));

                // control initialize
                lock(s_initializeComponentLockData)
                {
                    // The lock object is static, so InitializeComponent calls from different
                    // instances never run at the same time.
                    InitializeComponent();
                }

                m_toolBarButtonInfo = i_toolBarButtonInfo;

                // Runs after InitializeComponent because the initializer works on the XAML
                // elements, which exist only once the component is built.
                CDtToolBarButtonInitializer.InitializeToolBarButton(this, i_toolBarButtonInfo);
                // The label, context menu and Click wiring wait until Loaded, so they use the info
                // stored above.
                Loaded += menuToolBarButtonLoadedEventHandler;
            }
            finally
            {
                // Logs the button text, or an empty string when there is no content element.
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(".ctor"), "Name={0}", ToolBarContent != null ? ToolBarContent.Text : string.Empty);
            }
        }
        #endregion Constructor

        #region Event handler
        private void menuToolBarButtonLoadedEventHandler(object sender, RoutedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("menuToolBarButtonLoadedEventHandler"));

                m_label.Visibility = m_toolBarButtonInfo.LabelVisibility;
                // An empty label is collapsed even when the info asks for Visible, so it takes no
                // space; for example, Visible with Text "" ends as Collapsed.
                if(Visibility.Visible.Equals(m_toolBarButtonInfo.LabelVisibility) && string.IsNullOrEmpty(ToolBarContent.Text))
                {
                    m_label.Visibility = Visibility.Collapsed;
                }
                m_toolButton.ContextMenu = m_toolBarButtonInfo.ContextMenu;
                // Clicking opens the drop-down rather than only routing the button's command.
                m_toolButton.Click += subButton_ClickHandler;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("menuToolBarButtonLoadedEventHandler"));
            }
        }
        private void subButton_ClickHandler(object sender, RoutedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("subButton_ClickHandler"));

                // Anchors the menu to the button and places it directly below, like a drop-down.
                m_toolButton.ContextMenu.PlacementTarget = m_toolButton;
                m_toolButton.ContextMenu.Placement       = PlacementMode.Bottom;
                m_toolButton.ContextMenu.Visibility      = Visibility.Visible;
                m_toolButton.ContextMenu.IsOpen          = true;
                // Marks the click handled so it does not bubble further up the element tree.
                e.Handled = true;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("subButton_ClickHandler"));
            }
        }
        /// <summary>
        /// Finds each Image in the checked MenuItem's StackPanel header and copies its source and
        /// size onto the button image. If the header holds several images with sources, the last
        /// one wins.
        /// </summary>
        private void menuItemCheckedHandler(object sender, RoutedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("menuItemCheckedHandler"));

                MenuItem menuItemCheckedObject = e.Source as MenuItem;
                if(menuItemCheckedObject != null)
                {
                    StackPanel menuItemCheckedObjectHeader       = menuItemCheckedObject.Header as StackPanel;
                    if(menuItemCheckedObjectHeader != null)
                    {
                        foreach(Object childrenObject in menuItemCheckedObjectHeader.Children)
                        {
                            Image childrenImage = childrenObject as Image;
                            if(childrenImage != null)
                            {
                                ImageSource childrenImageSource = childrenImage.Source;
                                if(childrenImageSource != null)
                                {
                                    // Uses the image source's own Height and Width, so the button
                                    // image matches the menu item's picture size.
                                    m_imageData.Height = childrenImageSource.Height;
                                    m_imageData.Width  = childrenImageSource.Width;
                                    m_imageData.Source = childrenImageSource;
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("menuItemCheckedHandler"));
            }
        }
        #endregion Event handler

        #region IDisposable Members
        /// <summary>
        /// Disposes this instance.
        /// </summary>
        public void Dispose()
        {
            // Standard dispose pattern: do the cleanup, then tell the GC no finalization is
            // needed.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Disposes the specified i_disposing.
        /// </summary>
        /// <param name="i_disposing">if set to <c>true</c> [ disposing ].</param>
        private void Dispose(bool i_disposing)
        {
            // The flag makes repeated Dispose calls do nothing after the first.
            if(!m_disposed)
            {
                if(i_disposing)
                {
                    // Detaches both handlers so the control stops reacting to Loaded and Click.
                    Loaded             -= menuToolBarButtonLoadedEventHandler;
                    m_toolButton.Click -= subButton_ClickHandler;
                }

                m_disposed = true;
            }
        }
        private bool m_disposed;
        #endregion IDisposable Members

        #region Private Member
        /// <summary>
        /// Static, so it is shared by every instance and serializes construction across all of
        /// them.
        /// </summary>
        private static object s_initializeComponentLockData = new object();
        #endregion Private Member
    }
}
