using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Library.UI;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;

namespace Selnevel.elroVo.Browser.View
{
    /// <summary>
    /// This class provides View fuction.
    /// </summary>
    public static class CDtViewUtility
    {
#pragma warning disable 1591 // Do not output the information of XML comment for following public methods.

        #region Published Methods

        /// <summary>
        /// Sets the tooltip for GlossaryID.
        /// The tooltip is displayed after the first time the mouse passes. 
        /// (Before that, the tooltip is not displayed even if the GlossaryID is set.)
        /// </summary>
        /// <param name="i_glossaryId">glossaryID to set</param>
        /// <param name="io_frameworkElement">target of set GlossaryID</param>
        public static void SetToolTipText(string i_glossaryId, FrameworkElement io_frameworkElement)
        {
            // Queued at SystemIdle priority, so the localized text is assigned only once the
            // dispatcher has no other work.
            Action<string, FrameworkElement> x_setAction = (glossaryId, targetElement) =>
            {
                targetElement.ToolTip = CDtBrowserLocalizeData.Instance.GetProperty(glossaryId);
                ToolTipService.SetShowOnDisabled(targetElement, true);
            };

            // A null element is passed to ValidateArgument, since the dispatcher call below needs
            // an element.
            if (io_frameworkElement == null)
            {
                io_frameworkElement = CDtBrowserUtility.ValidateArgument<FrameworkElement>(io_frameworkElement, "io_frameworkElement");
            }
            io_frameworkElement.Dispatcher.BeginInvoke(x_setAction, DispatcherPriority.SystemIdle, i_glossaryId, io_frameworkElement);
        }

        /// <summary>
        /// Move the focus to specified Window
        /// </summary>
        /// <param name="i_window">window to focus</param>
        public static void SetWindowFocus(Window i_window)
        {
            if (i_window == null)
            {
                return;
            }
            // The window is focused first, then the edit box popup and text box, so a rename in
            // progress keeps keyboard input.
            i_window.Focus();
            IDtBrowserWindow x_browserWindow = i_window as IDtBrowserWindow;
            if (x_browserWindow == null)
            {
                return;
            }

            CDtEditBox x_editBox = x_browserWindow.EditBoxControl as CDtEditBox;
            if (x_editBox != null && CDtViewCheckUtility.CheckRenaming(i_window))
            {
                // In rename mode or in memo mode
                x_editBox.SetPopupFocus();
                x_editBox.SetTextBoxKeyboardFocus();
            }
        }

        /// <summary>
        /// End the rename of this window specified.
        /// </summary>
        /// <param name="i_window">window to rename</param>
        public static bool ExecuteRename(Window i_window)
        {
            // A null window counts as nothing to finish and returns true.
            if (i_window == null)
            {
                return true;
            }

            return CDtViewUtility.ExecuteRename(i_window, i_window.GetType(), false, false);
        }

        /// <summary>
        /// End the rename of this window specified.
        /// </summary>
        /// <param name="i_window">window to rename</param>
        /// <param name="i_type">type to send rename event</param>
        /// <param name="i_sync">sync flag</param>
        /// <param name="i_isCancel">flag to send rename cancel</param>
        /// <returns>result</returns>
        public static bool ExecuteRename(Window i_window, Type i_type, bool i_sync, bool i_isCancel)
        {
            // Returns false only when a rename is already processing or a synchronous rename
            // fails, and true otherwise. For the navigation pane or file list pane types, only an
            // edit box inside that pane is finished, while any other type finishes it wherever it
            // sits.
            if (i_window == null)
            {
                return true;
            }

            IDtBrowserWindow x_browserWindow = i_window as IDtBrowserWindow;
            if (x_browserWindow == null)
            {
                return true;
            }

            CDtEditBox x_editBox = x_browserWindow.EditBoxControl as CDtEditBox;
            if (x_editBox != null && x_editBox.IsInEditMode)
            {
                if ((i_type == typeof(CDtNavigationPane)) && (x_editBox.FindVisualAncestorEx<CDtNavigationPane>() == null)) 
                { 
                    return true; 
                }
                if ((i_type == typeof(CDtFileListViewPane)) && (x_editBox.FindVisualAncestorEx<CDtFileListViewPane>() == null))
                {
                    return true; 
                }
                
                // Re-entry guard: a rename already processing is not started again.
                if (x_editBox.IsRenameProcessing)
                {
                    return false;
                }

                bool retVal = x_editBox.DoRenameEvent(i_sync, i_isCancel);
                // With i_sync false, true is returned whatever DoRenameEvent returns.
                if (i_sync && !retVal) { return false; }
            }

            return true;
        }

        /// <summary>
        /// End the rename of this window specified.
        /// </summary>
        /// <param name="i_window">window to rename</param>
        /// <param name="i_downKey">key downed</param>
        /// <returns>result</returns>
        public static bool ExecuteRename(Window i_window, Key i_downKey)
        {
            // Unlike the other overloads, a null window returns false. Returns true when the key
            // was consumed, with Tab or Enter committing and Escape cancelling, whatever the
            // rename result.
            if (i_window == null)
            {
                return false;
            }

            bool retVal = false;
            if (CDtViewCheckUtility.CheckRenaming(i_window))
            {
                if (i_downKey == Key.Tab || i_downKey == Key.Enter)
                {
                    CDtViewUtility.ExecuteRename(i_window);
                    retVal = true;
                }
                else if (i_downKey == Key.Escape)
                {
                    CDtViewUtility.ExecuteRename(i_window, i_window.GetType(), false, true);
                    retVal = true;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Execute the garbage collection.
        /// </summary>
        public static void CollectGarbageCollection()
        {
            // The second Collect reclaims objects released by finalizers run after the first. This
            // blocks the calling thread.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
        }

#pragma warning restore
        #endregion

        #region Internal Methods (Date Time Picker Event Handler)

        /// <summary>
        /// Set a value to the DateTimePicker
        /// </summary>
        /// <param name="i_picker">target picker</param>
        /// <param name="value">value</param>
        internal static void SetDateTimePickerValue(CDtCustomDateTimePicker i_picker, object value)
        {
            try
            {
                // The message appears only on the enabled-to-disabled transition, so repeated
                // calls do not repeat it.
                if (!CDtBrowserCheckUtility.CanEditDateTime())
                {
                    // When in read-only, the control is to be disabled
                    if (i_picker.IsEnabled)
                    {
                        i_picker.IsEnabled = false;
                        CDtDefines.Logger.LogError("dateTimePicker Format error");
                        var x_errorMessage = CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0318", CDtBrowserErrorCodeManager.Instance.GetProperty("001"));
                        CDtBrowserMessageBoxHelper.ShowMessageBox(Window.GetWindow(i_picker), x_errorMessage);
                    }
                }
                else
                {
                    // Any value that is not a DateTime, including null, becomes null, which clears
                    // the picker and closes its dropdown.
                    Nullable<DateTime> x_value = value as Nullable<DateTime>;
                    if (!x_value.HasValue)
                    {
                        if (i_picker.IsOpen)
                        {
                            i_picker.IsOpen = false;
                        }
                    }

                    i_picker.DateTimeValue = x_value;
                    if (!i_picker.IsEnabled)
                    {
                        i_picker.IsEnabled = true;
                    }
                }
            }
            catch (FormatException ex)
            {
                // If the format of the date was wrong, I'll gray out displayed value.
                if (i_picker.IsEnabled)
                {
                    // Only the first failure while the picker is enabled shows a message, and the
                    // picker stays disabled until a valid value is set.
                    i_picker.IsEnabled = false;
                    CDtDefines.Logger.LogError("dateTimePicker Format error");
                    CDtDefines.Logger.LogErrorException(ex);
                    var x_errorMessage = CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0318", CDtBrowserErrorCodeManager.Instance.GetProperty("011"));
                    CDtBrowserMessageBoxHelper.ShowMessageBox(Window.GetWindow(i_picker), x_errorMessage);
                }
            }
        }

        internal static void SetContextMenuPlacementOffset(DependencyObject i_obj, PlacementMode i_placementMode, double i_horizontalOffset, double i_verticalOffset)
        {
            ContextMenuService.SetPlacement(i_obj, i_placementMode);
            ContextMenuService.SetHorizontalOffset(i_obj, i_horizontalOffset);
            ContextMenuService.SetVerticalOffset(i_obj, i_verticalOffset);
        }
        #endregion

        #region Public Method

        /// <summary>
        /// Clear the DataContext of tool bar buttons
        /// </summary>
        /// <param name="i_toolBar">The toolbar (main tool bar / statistics bar / etc.)</param>
        public static void ClearToolBarDataContext(ItemsControl i_toolBar)
        {
            // Disposes every IDtToolBarButton in ItemsSource, then clears DataContext. ItemsSource
            // must contain only UIElements, because the foreach casts each item.
            if (i_toolBar != null)
            {
                if (i_toolBar.ItemsSource != null)
                {
                    foreach (UIElement x_item in i_toolBar.ItemsSource)
                    {
                        IDtToolBarButton x_toolBarButtonItem = x_item as IDtToolBarButton;
                        if (x_toolBarButtonItem != null)
                        {
                            x_toolBarButtonItem.Dispose();
                        }
                    }
                }
                if (i_toolBar.DataContext != null)
                {
                    i_toolBar.DataContext = null;
                }
            }
        }
        #endregion
    }
}
