/*
 * Connects the preview pane's image viewer to the browser. The constructor subscribes seven
 * handlers to the viewer's focus, visibility, key, wheel and page-button events, and Dispose(true)
 * removes the same seven. The previous and next buttons wrap the selected page around the page
 * count and ask the pane's request manager for a preview of that page. Ctrl plus wheel steps the
 * zoom by 10 within 5 to 200 and raises the WPF Zoom command. The focus handlers maintain the
 * pane's viewer-focus flag, hiding the viewer closes the pane's popup, and most keys send focus
 * back to an edit box that is in edit mode; every handler works through the shared pane's
 * ControlData and PreviewInfo.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.Browser.View
{
    /// <summary>
    /// Implementation class for event handler of CDtPreviewImageViewer.
    /// </summary>
    public class CDtPreviewImageViewerEventHandler : IDisposable
    {
        /// <summary>
        /// Input key block candicate list.
        /// </summary>
        private readonly IList<Key> BLOCK_KEY_LIST = new List<Key>()
        {
            Key.Tab,
            Key.Prior,
            Key.PageUp,
            Key.Next,
            Key.PageDown,
            Key.End,
            Key.Home,
            Key.Left,
            Key.Up,
            Key.Right,
            Key.Down,
            Key.LeftShift,
            Key.RightShift,
            Key.LeftCtrl,
            Key.RightCtrl,
            Key.LeftAlt,
            Key.RightAlt,
            Key.System
        };

        /// <summary>
        /// Variable storing the parent preview pane client area.
        /// </summary>
        private CDtPreviewPane m_previewPane;

        /// <summary>
        /// Variable storing whether this object was disposed.
        /// </summary>
        private bool m_disposed;

        /// <summary>
        /// Initializes a new instance of the CDtPreviewImageViewerEventHandler class.
        /// </summary>
        /// <param name="i_previewPane">Parent preview pane client area.</param>
        public CDtPreviewImageViewerEventHandler(CDtPreviewPane i_previewPane)
        {
            // The finally block writes the end log even if a subscription below throws.
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));

                // ValidateArgument runs only when the argument is null, and the pane then becomes
                // whatever it returns; the subscriptions below need that value to be non-null.
                if (null == i_previewPane)
                {
                    i_previewPane = CDtBrowserUtility.ValidateArgument<CDtPreviewPane>(i_previewPane, "i_previewPane");
                }

                this.m_previewPane = i_previewPane;
                
                // Each subscription here has a matching removal in Dispose(bool). A handler added
                // here must also be removed there, or the viewer's events keep a reference to this
                // instance and keep calling it.
                this.m_previewPane.m_imageViewer.GotKeyboardFocus += imageViewerGotKeyboardFocusHandler;
                this.m_previewPane.m_imageViewer.LostKeyboardFocus += imageViewerLostKeyboardFocusHandler;
                this.m_previewPane.m_imageViewer.PreviewMouseWheel += imageViewerMouseWheelEventHandler;
                this.m_previewPane.m_imageViewer.IsVisibleChanged += imageViewerIsVisibleChangedHandler;
                this.m_previewPane.m_imageViewer.PreviewKeyDown += imageViewerPreviewKeyDownHandler;
                this.m_previewPane.m_imageViewer.PrevPageButton.Click += prevPageButtonClickHandler;
                this.m_previewPane.m_imageViewer.NextPageButton.Click += nextPageButtonClickHandler;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));
            }
        }

        /// <summary>
        /// Finalize the CDtPreviewImageViewerEventHandler object.
        /// </summary>
        ~CDtPreviewImageViewerEventHandler()
        {
            // The finalizer passes false, so only the disposed flag is set and the viewer's events
            // are left alone.
            this.Dispose(false);
        }

        /// <summary>
        /// Prev page button click event handler
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The RoutedEventArgs instance containing the event data.</param>
        private void prevPageButtonClickHandler(object sender, RoutedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("prevPageButtonClickHandler"));

                // Focus moves to the button before the page check, so it also moves when the
                // preview has a single page and the method returns early.
                this.m_previewPane.m_imageViewer.PrevPageButton.Focus();
                
                //#region  Paging process of preview image
                int total = this.m_previewPane.PreviewInfo.TotalPage;
                // A single-page preview has no other page to show, so no request is made.
                if (1 == total)
                {
                    return;
                }

                int page = this.m_previewPane.PreviewInfo.SelectPage;
                // Paging wraps backwards. With 5 pages, page 1 becomes 5 and page 3 becomes 2.
                if (1 == page)
                {
                    page = total;
                }
                else
                {
                    page--;
                }
                //#endregion

                //#region To online preview the previous page
                if (!this.m_previewPane.ControlData.IsPageChange && this.m_previewPane.PreviewInfo.Exists)
                {
                    // A request is sent only when no page change is pending and the preview
                    // exists. In grouping view the pending flag is raised before the request, so
                    // further clicks skip the request while the flag stays set.
                    if (this.m_previewPane.ControlData.IsGroupingView)
                    {
                        this.m_previewPane.ControlData.IsPageChange = true;
                    }

                    // Only the page number is new. The file path, zoom type, zoom, item and root
                    // item are carried over from the current preview, and Cancel_All is passed as
                    // the cancel type.
                    this.m_previewPane.RequestManager.RequestPreview(
                        DtPreviewCancelType.Cancel_All,
                        this.m_previewPane.PreviewInfo.FilePath,
                        page,
                        this.m_previewPane.PreviewInfo.ZoomType,
                        this.m_previewPane.PreviewInfo.Zoom,
                        this.m_previewPane.PreviewInfo.ItemInfo,
                        this.m_previewPane.PreviewInfo.RootItem,
                        true,
                        this.m_previewPane.ControlData.CanUpload,
                        this.m_previewPane.ControlData.IsGroupingView);
                }
                //#endregion
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("prevPageButtonClickHandler"));
            }
        }

        /// <summary>
        /// Next page button click event handler
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The RoutedEventArgs instance containing the event data.</param>
        private void nextPageButtonClickHandler(object sender, RoutedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("nextPageButtonClickHandler"));

                this.m_previewPane.m_imageViewer.NextPageButton.Focus();
                
                //#region  Paging process of preview image
                int total = this.m_previewPane.PreviewInfo.TotalPage;
                if (1 == total)
                {
                    return;
                }

                int page = this.m_previewPane.PreviewInfo.SelectPage;
                // Paging wraps forwards. With 5 pages, page 5 becomes 1 and page 2 becomes 3, and
                // a selected page beyond the count also restarts at 1.
                if (total <= page)
                {
                    page = 1;
                }
                else
                {
                    page++;
                }
                //#endregion

                //#region To online preview the next page
                if (!this.m_previewPane.ControlData.IsPageChange && this.m_previewPane.PreviewInfo.Exists)
                {
                    // The same pending-flag rule applies as in the previous-page handler.
                    if (this.m_previewPane.ControlData.IsGroupingView)
                    {
                        this.m_previewPane.ControlData.IsPageChange = true;
                    }

                    // This request is identical to the previous-page request apart from the page
                    // number.
                    this.m_previewPane.RequestManager.RequestPreview(
                        DtPreviewCancelType.Cancel_All,
                        this.m_previewPane.PreviewInfo.FilePath,
                        page,
                        this.m_previewPane.PreviewInfo.ZoomType,
                        this.m_previewPane.PreviewInfo.Zoom,
                        this.m_previewPane.PreviewInfo.ItemInfo,
                        this.m_previewPane.PreviewInfo.RootItem,
                        true,
                        this.m_previewPane.ControlData.CanUpload,
                        this.m_previewPane.ControlData.IsGroupingView);
                }
                //#endregion
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("nextPageButtonClickHandler"));
            }
        }

        /// <summary>
        /// Gotfocus event of preview image
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The KeyboardFocusChangedEventArgs instance containing the event data.</param>
        private void imageViewerGotKeyboardFocusHandler(object sender, KeyboardFocusChangedEventArgs e)
        {
            // The flag is set on every focus gain, but the lost-focus handler does not always
            // clear it.
            this.m_previewPane.ControlData.IsFocuedViewer = true;
        }

        /// <summary>
        /// Lostfocus event of preview image
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The KeyboardFocusChangedEventArgs instance containing the event data.</param>
        private void imageViewerLostKeyboardFocusHandler(object sender, KeyboardFocusChangedEventArgs e)
        {
            // The flag is cleared only when no scroll position is stored. When ScrollPosition is
            // set, the pane still treats the viewer as focused after focus leaves.
            if (null == this.m_previewPane.ControlData.ScrollPosition)
            {
                this.m_previewPane.ControlData.IsFocuedViewer = false;
            }
        }

        /// <summary>
        /// IsVisibleChanged event of preview image.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The DependencyPropertyChangedEventArgs instance containing the event data.</param>
        private void imageViewerIsVisibleChangedHandler(object sender, DependencyPropertyChangedEventArgs e)
        {
            // NewValue is checked for null and for bool type before the cast, so the cast cannot
            // fail. Only a change to hidden closes the popup.
            if (null != e.NewValue
                && typeof(bool).Equals(e.NewValue.GetType())
                && !(bool)e.NewValue)
            {
                CDtPreviewUtility.ClosePreviewPanePopup(this.m_previewPane);
            }
        }

        /// <summary>
        /// Target input handler.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The KeyEventArgs instance containing the event data.</param>
        private void imageViewerPreviewKeyDownHandler(object sender, KeyEventArgs e)
        {
            // Keys in the block list (Tab, paging, arrow, Home, End and modifier keys) leave focus
            // where it is. Any other key moves focus to the edit box's text box, but only when the
            // window exposes a CDtEditBox that is in edit mode. The event is not marked handled,
            // so the key continues to route.
            if (!this.BLOCK_KEY_LIST.Contains(e.Key))
            {
                IDtBrowserWindow window = this.m_previewPane.ControlData.Window as IDtBrowserWindow;
                if (null != window)
                {
                    CDtEditBox editBox = window.EditBoxControl as CDtEditBox;

                    if (null != editBox)
                    {
                        if (editBox.IsInEditMode)
                        {
                            editBox.SetTextBoxFocus();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Preview of mouse wheel operation for preview image.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The MouseWheelEventArgs instance containing the event data.</param>
        private void imageViewerMouseWheelEventHandler(object sender, MouseWheelEventArgs e)
        {
            // Keyboard.Modifiers must equal Control exactly, so Ctrl+Shift with the wheel returns
            // here without handling the event.
            if (ModifierKeys.Control != Keyboard.Modifiers)
            {
                return;
            }

            // A zero delta has no direction, so it is ignored.
            if (0 == e.Delta)
            {
                return;
            }

            // Without an existing preview there is nothing to zoom, and the wheel event is left
            // unhandled.
            if (!this.m_previewPane.PreviewInfo.Exists)
            {
                return;
            }

            //#region Process of zoom change of format image
            e.Handled = true;

            // A nonzero RequestZoom takes precedence over PreviewInfo.Zoom as the current zoom.
            // Marking the event handled above stops the paired wheel event from reaching handlers
            // that skip handled events, such as scrolling.
            int zoomRate = 0 == this.m_previewPane.ControlData.RequestZoom
                ? this.m_previewPane.PreviewInfo.Zoom
                : this.m_previewPane.ControlData.RequestZoom;

            const int ZOOM_DIFF_UNIT = 10;
            // Each event moves the zoom by 10 regardless of the delta's size. From 100, wheel up
            // gives 110 and wheel down gives 90.
            if (0 < e.Delta)
            {
                zoomRate += ZOOM_DIFF_UNIT;
            }
            else
            {
                zoomRate -= ZOOM_DIFF_UNIT;
            }

            const int ZOOM_MINIMUM = 5;
            const int ZOOM_MAXIMUM = 200;
            // The value is clamped before rounding. For example, 200 plus 10 gives 210, which is
            // cut back to 200, and 5 minus 10 gives -5, which is raised to 5.
            if (ZOOM_MINIMUM > zoomRate)
            {
                zoomRate = ZOOM_MINIMUM;
            }
            else if (ZOOM_MAXIMUM < zoomRate)
            {
                zoomRate = ZOOM_MAXIMUM;
            }

            // The rounded value is compared with a base taken the same way as above. At a limit,
            // if rounding leaves the value equal to the current zoom, no command is raised.
            zoomRate = this.m_previewPane.PreviewPageCommon.RoundZoomRate(zoomRate);
            int preZoomRate = 0 == this.m_previewPane.ControlData.RequestZoom
                ? this.m_previewPane.PreviewInfo.Zoom
                : this.m_previewPane.ControlData.RequestZoom;

            if (zoomRate != preZoomRate)
            {
                // The zoom is passed as a string formatted with the current thread culture. With a
                // null target, the routed command goes to the element that has keyboard focus.
                string zoom = zoomRate.ToString(System.Threading.Thread.CurrentThread.CurrentCulture);
                NavigationCommands.Zoom.Execute(zoom, null);
            }

            //#endregion
            
        }

        /// <summary>
        /// To reproduce resources of the CDtPreviewImageViewerEventHandler.
        /// </summary>
        public void Dispose()
        {
            // Managed cleanup runs first, then SuppressFinalize stops the finalizer from later
            // running Dispose(false).
            this.Dispose(true);

            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// To reproduce resources of the CDtPreviewImageViewerEventHandler.
        /// </summary>
        /// <param name="i_disposing">Whether to reproduce the managed resources of this instance.</param>
        private void Dispose(bool i_disposing)
        {
            // The disposed flag makes every call after the first do nothing.
            if (!this.m_disposed)
            {
                // Event removal happens only on explicit disposal, and the finalizer path skips
                // it.
                if (i_disposing)
                {
                    // This block removes the same seven handlers that the constructor added.
                    if (null != this.m_previewPane)
                    {
                        this.m_previewPane.m_imageViewer.GotKeyboardFocus -= imageViewerGotKeyboardFocusHandler;
                        this.m_previewPane.m_imageViewer.LostKeyboardFocus -= imageViewerLostKeyboardFocusHandler;
                        this.m_previewPane.m_imageViewer.PreviewMouseWheel -= imageViewerMouseWheelEventHandler;
                        this.m_previewPane.m_imageViewer.IsVisibleChanged -= imageViewerIsVisibleChangedHandler;
                        this.m_previewPane.m_imageViewer.PreviewKeyDown -= imageViewerPreviewKeyDownHandler;
                        this.m_previewPane.m_imageViewer.PrevPageButton.Click -= prevPageButtonClickHandler;
                        this.m_previewPane.m_imageViewer.NextPageButton.Click -= nextPageButtonClickHandler;
                    }
                }

                this.m_disposed = true;
            }
        }
    }
}
