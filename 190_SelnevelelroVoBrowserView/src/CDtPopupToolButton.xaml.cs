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
    /// Represents Tool Button with drop down button and drop down window. 
    /// Drop down window appears when you click on drop down button available.
    /// </summary>
    public partial class CDtPopupToolButton : UserControl, IDtToolBarButton
    {
        /// <summary>
        /// To detect redundant dispose calls.
        /// </summary>
        private bool m_disposed;

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtPopupToolButton" /> class.
        /// </summary>
        /// <param name="i_toolBarButtonInfo">Button information used to initialize tool bar button.</param>
        public CDtPopupToolButton(CDtToolBarButtonInfo i_toolBarButtonInfo)
        {
            // InitializeComponent is not locked here, and there is no Loaded handler; visibility
            // and items are set in the constructor.
            try 
            { 
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());

                this.InitializeComponent();
                // With null info the control stays bare: no tooltip, text, command, items or Click
                // handler, and the label keeps its XAML visibility. The list box handlers from
                // XAML stay attached.
                if (i_toolBarButtonInfo == null)
                {
                    return;
                }

                 // Initialize the element visibility based on ToolBarButtonInfo.
                 m_label.Visibility = i_toolBarButtonInfo.LabelVisibility;

                 // Initialize button control.
                 CDtToolBarButtonInitializer.InitializeToolBarButton(this, i_toolBarButtonInfo);

                 // The item command is copied once, so a later change to the info's
                 // ListBoxItemCommand is not seen by this button.
                 this.m_listBox.SetBinding(ListBox.ItemsSourceProperty, i_toolBarButtonInfo.ListBoxItemsBinding);
                 // Unlike the other buttons, an empty label is not collapsed here; LabelVisibility
                 // is applied as given.
                 this.ListBoxItemCommand = i_toolBarButtonInfo.ListBoxItemCommand;
          
                 // Register button click event.
                 this.m_toolButton.Click += subButton_ClickHandler;

                 // Register the popup Close event.
                 this.m_popup.Closed += popupClosedEventHandler;  
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), "Name={0}", this.ToolBarContent != null ? this.ToolBarContent.Text : string.Empty);
            }
        }
       
        #region Properties for normal tool bar button.
      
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

        #endregion


        #region Properties for Drop Down list in the tool bar Button
        /// <summary>
        /// Gets or sets list box.
        /// </summary>
        /// <value>List box has combination of Select user combo with text.</value>
        public ListBox ListBox
        {
            get
            {
                return m_listBox;
            }

            set
            {
                m_listBox = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether List box is initialized or not.
        /// </summary>
        /// <value>Returns true if List box intialized, otherwise returns false.</value>
        public bool IsInitializedListBox
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets Item Command.
        /// </summary>
        /// <value>Item Command for each select each item in the list box.</value>
        public System.Windows.Input.ICommand ListBoxItemCommand
        {
            get;
            set;
        }
        #endregion
     
        #region Event Handlers

        /// <summary>
        /// Handler to handle sub button clicked event for this element. Default behaviour will show the popup.
        /// </summary>
        /// <param name="sender">Object making the call.</param>
        /// <param name="e">Event arguments.</param>
        private void subButton_ClickHandler(object sender, RoutedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());
                // The popup is opened before focusing, because the list box cannot take keyboard
                // focus while the popup is closed. Refresh re-reads the items from their source on
                // every open.
                m_popup.IsOpen = true;
                m_listBox.Items.Refresh();
                bool focus = m_listBox.Focus();
                // If focus fails the popup is closed again, since Enter and Escape reach the list
                // box only through its PreviewKeyDown while it has focus.
                if (!focus)
                {
                    m_popup.IsOpen = false;
                    return;
                }

                // Handled is set only when the popup stays open, so a failed open lets the click
                // keep routing.
                e.Handled = true;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// Mouse left button up event occurs.
        /// </summary>
        /// <param name="i_sender">Cource of the event.</param>
        /// <param name="i_e">Event Data.</param>
        private void mouseLeftButtonUpHandler(object i_sender, MouseButtonEventArgs i_e)
        {
            // The command gets SelectedItem as it stands on mouse-up, which is null when nothing
            // is selected. Without a command the popup stays open.
            Selector objSelector = i_sender as Selector;
            if ((this.ListBoxItemCommand != null) && (objSelector != null))
            {
                this.ListBoxItemCommand.Execute((objSelector.SelectedItem));

                // Close the popup..
                m_popup.IsOpen = false;    
            }
        }

        /// <summary>
        /// Handler to handle popup closed event.
        /// </summary>
        /// <param name="sender">Object making the call.</param>
        /// <param name="e">Event arguments.</param>
        private void popupClosedEventHandler(object sender, EventArgs e)
        {
            // StaysOpen is False, so this also runs on a click outside; clearing the selection
            // means every open starts with nothing selected.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());

                // All are set unselected in list box, when popup closed event occurs.
                m_listBox.UnselectAll();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// Pressed button event occurs.
        /// </summary>
        /// <param name="i_sender">Cource of the event.</param>
        /// <param name="i_e">Event Data.</param>
        private void previewKeyDownEventHandler(object i_sender, KeyEventArgs i_e)
        {
            // While the control shows the wait cursor, every key in the list is swallowed, Escape
            // and the arrow keys included.
            if (this.Cursor == System.Windows.Input.Cursors.Wait)
            {
                // do nothing.
                i_e.Handled = true;
                return;
            }
            
            switch (i_e.Key)
            {
                // Enter passes the current selection, possibly null, to the command. It always
                // closes the popup and marks the key handled, even when no command ran.
                case Key.Enter:
                     Selector objSelector = i_sender as Selector;
                     if ((this.ListBoxItemCommand != null) && (objSelector != null))
                     {
                         this.ListBoxItemCommand.Execute((objSelector.SelectedItem));

                         // Close the popup..
                         m_popup.IsOpen = false;
                     }
                         m_popup.IsOpen = false;
                         i_e.Handled = true;
                         break;

                // Escape is not marked handled, so it keeps routing after the popup closes.
                case Key.Escape:

                    // Close popup when Escape key pressed.
                    m_popup.IsOpen = false;
                    break;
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
            // Only Click and Closed are removed here. The list box handlers attached in XAML stay,
            // and after an early constructor return both removals do nothing.
            if (!m_disposed)
            {
                if (disposing)
                {
                    // Dispose managed resources.
                    this.m_toolButton.Click -= subButton_ClickHandler;
                    this.m_popup.Closed -= popupClosedEventHandler;
                }

                // There are no unmanaged resources to release, but
                // if we add them, they need to be released here.
            }

            m_disposed = true;
        }
        #endregion IDisposable Interface
    }
}
