/*
 * Constants, plus stateless helpers for the preview pane, with one piece of shared state: the Zoom
 * command binding. EntryZoomCommand stores the binding it creates, and RemoveZoomCommand detaches
 * the handler from that stored binding, so the two are meant to be called as a pair.
 * ClosePreviewPanePopup gathers the pane's context menus, toolbar and page popup and hands them to
 * ClosePopup. The remaining methods compare doubles within a tolerance, react to focus moving into
 * a hosted Windows Forms panel, test pane visibility and set image scaling.
 */
using Selnevel.elroVo.Browser.Common;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Selnevel.elroVo.Browser.View
{
    /// <summary>
    /// Utility Class for Preview.
    /// </summary>
    public static class CDtPreviewUtility
    {
#pragma warning disable 1591 // Do not output the information of XML comment for following public methods.

        #region Field

        public static readonly Point DEFAULT_POINT = new Point(-10000, -10000);

        public const string GRAB_MODE_BUTTON_FILE_NAME = "pbar_grabmode_n.png";

        public const string GRAB_MODE_ON_FILE_NAME = "grab_on.cur";

        public const string GRAB_MODE_OFF_FILE_NAME = "grab_off.cur";

        public const string THUMBNAIL_VIEW_CHANGE_BUTTON_FILE_NAME = "pbar_view_multi_n.png";

        public const string PAGE_VIEW_CHANGE_BUTTON_FILE_NAME = "pbar_view_single_n.png";

        public const string PREVIEW_ROTATE_LEFT_BUTTON_FILE_NAME = "pbar_preview_rotate_left_n.png";

        public const string PREVIEW_ROTATE_RIGHT_BUTTON_FILE_NAME = "pbar_preview_rotate_right_n.png";

        public const string MENU_STYLE_CONTEXT_MENU = "MenuStyle_ContextMenu";

        #endregion

        #region Private Field

        /// <summary>
        /// Holds only the most recent binding created by EntryZoomCommand. It is null before the
        /// first call and after RemoveZoomCommand.
        /// </summary>
        private static CommandBinding s_ncZoom = null;
        #endregion

        #region Public Static Method

        /// <summary>
        /// Each call with a non-null element creates a new binding and overwrites the field. A null
        /// element leaves the field untouched.
        /// </summary>
        public static void EntryZoomCommand(UIElement io_uiElement, ExecutedRoutedEventHandler i_executedRoutedEventHandler)
        {
            if (io_uiElement != null)
            {
                s_ncZoom = new CommandBinding(NavigationCommands.Zoom);
                s_ncZoom.Executed += i_executedRoutedEventHandler;
                io_uiElement.CommandBindings.Add(s_ncZoom);
            }
        }

        /// <summary>
        /// Detaches the handler from the stored binding and clears the field. The binding itself
        /// stays in the element's CommandBindings. The handler is only removed if the caller passes
        /// the same delegate that was registered.
        /// </summary>
        public static void RemoveZoomCommand(ExecutedRoutedEventHandler i_executedRoutedEventHandler)
        {
            if (s_ncZoom != null)
            {
                s_ncZoom.Executed -= i_executedRoutedEventHandler;
                s_ncZoom = null;
            }
        }

        /// <summary>
        /// Any of the three context menus may be missing and is then passed as null. A null pane
        /// does nothing.
        /// </summary>
        public static void ClosePreviewPanePopup(CDtPreviewPane i_previewPane)
        {
            if (i_previewPane != null)
            {
                ContextMenu x_verticalContextMenu = null;
                ContextMenu x_horazontalContextMenu = null;
                ContextMenu x_pdfEditContextMenu = null;
                if (i_previewPane.ImageViewerVerticalScrollBar != null)
                {
                    x_verticalContextMenu = i_previewPane.ImageViewerVerticalScrollBar.ContextMenu;
                }
                if (i_previewPane.ImageViewerHorizontalScrollBar != null)
                {
                    x_horazontalContextMenu = i_previewPane.ImageViewerHorizontalScrollBar.ContextMenu;
                }
                if (i_previewPane.m_previewImage != null)
                {
                    x_pdfEditContextMenu = i_previewPane.m_previewImage.ContextMenu;
                }
                ClosePopup(x_verticalContextMenu, x_horazontalContextMenu, x_pdfEditContextMenu, i_previewPane.ToolBar, i_previewPane.PagePopupData);
            }
        }

        /// <summary>
        /// Every argument is optional, and nulls are skipped. Context menus are closed only if
        /// open. The toolbar's overflow popup is closed even when the zoom popup is absent, and the
        /// page popup flag is cleared unconditionally.
        /// </summary>
        public static void ClosePopup(ContextMenu i_verticalContextMenu, ContextMenu i_horazontalContextMenu, ContextMenu i_pdfEditContextMenu, CDtPreviewPaneToolBar i_toolbar, CDtPagePopupData i_pagePopupData)
        {
            if (i_verticalContextMenu != null)
            {
                if (i_verticalContextMenu.IsOpen == true)
                {
                    i_verticalContextMenu.IsOpen = false;
                }
            }
            if (i_horazontalContextMenu != null)
            {
                if (i_horazontalContextMenu.IsOpen == true)
                {
                    i_horazontalContextMenu.IsOpen = false;
                }
            }
            if (i_pdfEditContextMenu != null)
            {
                if (i_pdfEditContextMenu.IsOpen == true)
                {
                    i_pdfEditContextMenu.IsOpen = false;
                }
            }
            if (i_toolbar != null)
            {
                if (i_toolbar.PopupZoomLevel != null)
                {
                    if (i_toolbar.PopupZoomLevel.IsOpen == true)
                    {
                        i_toolbar.PopupZoomLevel.IsOpen = false;
                    }
                }
                i_toolbar.CloseOverflowPopup();
            }
            if (i_pagePopupData != null)
            {
                i_pagePopupData.IsOpenPagePopup = false;
            }
        }

        /// <summary>
        /// Treats values within the precision as equal. Example: 1.0005 against 1.0 with precision
        /// 0.001 returns 0, while precision 0.0001 returns 1. NaN, infinities, and a precision
        /// below Double.Epsilon (including zero or negative) fall back to an exact
        /// double.CompareTo.
        /// </summary>
        public static int CompareAt(double i_valueA, double i_valueB, double i_precision)
        {
            if (Double.IsNaN(i_valueA) || Double.IsNaN(i_valueB) || Double.IsInfinity(i_valueA) || Double.IsInfinity(i_valueB) || i_precision < Double.Epsilon)
            {
                return i_valueA.CompareTo(i_valueB);
            }

            double x_diff = i_valueA - i_valueB;
            if (Math.Abs(x_diff) <= i_precision)
            {
                return 0;
            }
            else if (x_diff < 0)
            {
                return -1;
            }
            else
            {
                return 1;
            }
        }

        #endregion

        #region Internal static method

        /// <summary>
        /// Returns true when keyboard focus moves to a WindowsFormsHost whose child is a Panel, and
        /// false for any other target. If the property pane has IsShownMessageWithCheck set, the
        /// flag is cleared and focus is queued back to the sender.
        /// </summary>
        internal static bool CheckPreviewHandlerKeyboardFocused(object i_sender, System.Windows.Input.KeyboardFocusChangedEventArgs i_e, CDtPropertyPaneData i_propertyPaneData)
        {
            System.Windows.Forms.Integration.WindowsFormsHost x_WindowFormsHost = i_e.NewFocus as System.Windows.Forms.Integration.WindowsFormsHost;
            if (x_WindowFormsHost == null)
            {
                return false;
            }
            if (x_WindowFormsHost.Child as System.Windows.Forms.Panel == null)
            {
                return false;
            }
            if (i_propertyPaneData.IsShownMessageWithCheck)
            {
                i_propertyPaneData.IsShownMessageWithCheck = false;
                Action x_refocus = () =>
                {
                    if (i_sender is System.Windows.IInputElement)
                    {
                        System.Windows.Input.Keyboard.Focus((System.Windows.IInputElement)i_sender);
                    }
                };
                // Background priority runs the refocus after the current focus change has finished
                // being processed, instead of inside it.
                System.Windows.Application.Current.Dispatcher.BeginInvoke(x_refocus, System.Windows.Threading.DispatcherPriority.Background);
            }
            return true;
        }

        /// <summary>
        /// Counts as visible only when the window is an IDtBrowserWindow, its preview control is a
        /// CDtPreviewPane, and that pane has a non-zero ActualWidth.
        /// </summary>
        internal static bool IsPreviewPaneVisible(System.Windows.DependencyObject i_dependencyObject)
        {
            IDtBrowserWindow x_browserWindow = System.Windows.Window.GetWindow(i_dependencyObject) as IDtBrowserWindow;
            if (x_browserWindow == null)
            {
                return false;
            }
            CDtPreviewPane x_previewPane = x_browserWindow.PreviewPaneControl as CDtPreviewPane;
            if (x_previewPane == null || x_previewPane.ActualWidth == 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Sets the same scaling mode on both the preview image and the thumbnail image. A null
        /// pane does nothing.
        /// </summary>
        public static void SetBitmapScalingMode(CDtPreviewPane i_previewPane, BitmapScalingMode i_value)
        {
            if (i_previewPane != null)
            {
                System.Windows.Media.RenderOptions.SetBitmapScalingMode(i_previewPane.m_previewImage, i_value);
                System.Windows.Media.RenderOptions.SetBitmapScalingMode(i_previewPane.m_thumbnailImage, i_value);
            }
        }
        #endregion
#pragma warning restore 1591 // Do not output the information of XML comment for above public methods.
    }
}
