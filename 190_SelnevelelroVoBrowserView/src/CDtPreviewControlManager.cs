using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Resource;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Browser.View
{
    /// <summary>
    /// Preview pane control manager.
    /// </summary>
    public class CDtPreviewControlManager
    {
        private CDtPreviewPane m_previewPane;

        private CDtWebBrowserPreview m_webBrowserPreview;
        private CDtWebBrowserProcessPreview m_webBrowserProcessPreview;
        private CDtOfficePreview m_officePreview;
        private CDtPluginPreview m_pluginPreview;
        private CDtEditorPreview m_editorPreview;

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtPreviewControlManager"/> class.
        /// </summary>
        /// <param name="i_previewPane">preview pane</param>
        public CDtPreviewControlManager(CDtPreviewPane i_previewPane)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(".ctor"), null, null);

                if (i_previewPane == null)
                {
                    i_previewPane = CDtBrowserUtility.ValidateArgument<CDtPreviewPane>(i_previewPane, "i_previewPane");
                }
                m_previewPane = i_previewPane;

                // Each previewer shares the same pane, and doPreview picks one per file.
                m_webBrowserPreview = new CDtWebBrowserPreview(i_previewPane);
                m_webBrowserProcessPreview = new CDtWebBrowserProcessPreview(i_previewPane);
                m_editorPreview = new CDtEditorPreview(i_previewPane);
                m_pluginPreview = new CDtPluginPreview(i_previewPane);
                m_officePreview = new CDtOfficePreview(i_previewPane);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(".ctor"), null, null);
            }
        }

        /// <summary>
        /// Show of preview
        /// </summary>
        /// <param name="i_args">Preview Arguments</param>
        public void ShowPreview(CDtPreviewArgs i_args)
        {
            // stop PreviewDataGetProc BindPriority Render to Background
            // JIRA.13574 Archive display delay
            m_previewPane.PreviewInfo.BindPriority = DispatcherPriority.Background;

            // The preview target file path is changed from FocusItemInfo.FilePath to PreviewItemInfo.CheckOutPath
            // #5131 When other preview plugins specify file paths of other preview plugins in the file extension
            m_previewPane.PreviewInfo.FilePath = i_args.FilePath;
            // The list must not be empty, because the page fetch reads its first entry.
            m_previewPane.ControlData.SetPageNumList(i_args.PageNumberList);
            m_previewPane.ControlData.CanUpload = i_args.CanUpload;

            // #5128 Retain zoom setting
            if (DtZoomSettingType.Undefined == m_previewPane.ControlData.RequestZoomType)
            {
                // "undefined" is set as an argument
                // For switching between BOX and Web pane
                if (m_previewPane.WindowKind == DtPreviewWindow.MainWindow)
                {
                    // No request is pending, for example after switching between panes, so the
                    // last saved zoom for this pane kind replaces the arguments. A pane of any
                    // other kind keeps the argument values. The saved type is stored as an int and
                    // cast back.
                    i_args.ZoomType = (DtZoomSettingType)CDtUserSettings.PreviewPaneXmlDocument.PreviewPaneZoomType;
                    i_args.Zoom = CDtUserSettings.PreviewPaneXmlDocument.PreviewPaneZoom;
                }
                else if (m_previewPane.WindowKind == DtPreviewWindow.SearchWindow)
                {
                    i_args.ZoomType = (DtZoomSettingType)CDtUserSettings.PreviewPaneXmlDocument.SearchPreviewPaneZoomType;
                    i_args.Zoom = CDtUserSettings.PreviewPaneXmlDocument.SearchPreviewPaneZoom;
                }
                // Zoom setting change
                m_previewPane.Dispatcher.Invoke(
                    DispatcherPriority.Render,
                    new Action(() => m_previewPane.PreviewPageCommon.ChangePageZoomEventHandler(i_args.ZoomType,i_args.Zoom)));
            }
            else
            {
                // A request is already pending in this branch. Arguments with no zoom type or a
                // zoom of 0 fall back to the zoom held in PreviewInfo, and the result is saved as
                // the setting for this pane kind.
                if ((i_args.ZoomType == DtZoomSettingType.Undefined) || (i_args.Zoom == 0))
                {
                    i_args.ZoomType = m_previewPane.PreviewInfo.ZoomType;
                    i_args.Zoom = m_previewPane.PreviewInfo.Zoom;
                }

                // (These are the preparations to refresh the window.) Save Zoom setting
                if (m_previewPane.WindowKind == DtPreviewWindow.MainWindow)
                {
                    CDtUserSettings.PreviewPaneXmlDocument.PreviewPaneZoomType = (int)i_args.ZoomType;
                    CDtUserSettings.PreviewPaneXmlDocument.PreviewPaneZoom = i_args.Zoom;
                }
                else if (m_previewPane.WindowKind == DtPreviewWindow.SearchWindow)
                {
                    CDtUserSettings.PreviewPaneXmlDocument.SearchPreviewPaneZoomType = (int)i_args.ZoomType;
                    CDtUserSettings.PreviewPaneXmlDocument.SearchPreviewPaneZoom = i_args.Zoom;
                }
            }
            // This is stored in both branches. Once it holds a defined type, later calls take the
            // else branch and persist the zoom instead of reloading it.
            m_previewPane.ControlData.RequestZoomType = i_args.ZoomType;
            m_previewPane.ControlData.RequestZoom = i_args.Zoom;

            // #5127 Retain hand cursor setting
            m_previewPane.Dispatcher.Invoke(
                    DispatcherPriority.Render,
                    new Action(() =>
                    {
                        // Invoke waits until the UI thread has run this delegate, so the toolbar
                        // state is set before the data fetch starts. Grab mode comes from the
                        // saved setting of this pane kind, while the bitmap scaling mode uses the
                        // browser pane setting for both kinds.
                        if (m_previewPane.WindowKind == DtPreviewWindow.MainWindow)
                        {
                            m_previewPane.ToolBar.GrabModeButton.IsChecked = CDtUserSettings.PreviewPaneXmlDocument.PreviewPaneIsGrabMode;
                        }
                        else if (m_previewPane.WindowKind == DtPreviewWindow.SearchWindow)
                        {
                            m_previewPane.ToolBar.GrabModeButton.IsChecked = CDtUserSettings.PreviewPaneXmlDocument.SearchPreviewPaneIsGrabMode;
                        }
                        // Bitmap scaling mode change from Fant method to Nearest neighbor.
                        CDtPreviewUtility.SetBitmapScalingMode(m_previewPane, CDtUserSettings.PreviewPaneXmlDocument.PreviewPaneBitmapScalingMode);
                    }));

            // This must be set before doWorkGetBitmapDataAndDisplay, which reads it to decide
            // whether to preview at all and which previewer to use.
            m_previewPane.ControlData.IsGroupingView = i_args.IsGrouping;


            // Check if there is any cancel queue
            //
            // If there is a cancel request before the preview process starts
            // Escape the preview process
            if (m_previewPane.QueueManager.CheckExistsCancelQueue())
            {
                // The zoom, grab mode and scaling settings above are already applied even when a
                // cancel is queued; only the data fetch is skipped.
                return;
            }

            // Get data by other methods and display
            doWorkGetBitmapDataAndDisplay(i_args, false);
        }

        /// <summary>
        /// Preview zoom execution processing
        /// </summary>
        /// <param name="i_args">Preview arguments</param>
        public void ExecuteZoom(CDtPreviewArgs i_args)
        {
            try
            {
                if (i_args == null)
                {
                    i_args = CDtBrowserUtility.ValidateArgument<CDtPreviewArgs>(i_args, "i_args");
                }
                // stop PreviewDataGetProc BindPriority Render to Background
                // JIRA.13574 Archive display delay
                m_previewPane.PreviewInfo.BindPriority = DispatcherPriority.Background;

                m_previewPane.ControlData.RequestZoomType = i_args.ZoomType;
                m_previewPane.ControlData.RequestZoom = i_args.Zoom;
                // #5128 Retain zoom settings
                if (m_previewPane.WindowKind == DtPreviewWindow.MainWindow)
                {
                    CDtUserSettings.PreviewPaneXmlDocument.PreviewPaneZoomType = (int)i_args.ZoomType;
                    CDtUserSettings.PreviewPaneXmlDocument.PreviewPaneZoom = i_args.Zoom;
                }
                else if (m_previewPane.WindowKind == DtPreviewWindow.SearchWindow)
                {
                    CDtUserSettings.PreviewPaneXmlDocument.SearchPreviewPaneZoomType = (int)i_args.ZoomType;
                    CDtUserSettings.PreviewPaneXmlDocument.SearchPreviewPaneZoom = i_args.Zoom;
                }
                // Zoom always goes through the plug-in previewer, with the selection flag set only
                // when no plug-in matches the file path. Browser, PDF/IWB and Office routes are
                // not used here.
                CDtResultData resultData = new CDtResultData();
                m_previewPane.PreviewInfo.ZoomType = i_args.ZoomType;
                m_previewPane.PreviewInfo.Zoom = i_args.Zoom;
                // RequestZoom is zeroed once the value has been copied into PreviewInfo and saved
                // for this pane kind.
                m_previewPane.ControlData.RequestZoom = 0;
                // Plug-in Check whether it is a preview
                if (m_previewPane.ControlData.PreviewItemManager.
                    CheckPreivewPlugin(
                    m_previewPane.PreviewInfo.FilePath,
                    m_previewPane.ControlData.PlugInManager))
                {
                    // Execute preview process
                    // Get preview data
                    resultData = m_pluginPreview.GetPreviewData(
                        m_previewPane.ControlData.PageNumList[0],
                        m_previewPane.PreviewInfo.ZoomType,
                        m_previewPane.PreviewInfo.Zoom,
                        false);
                }
                else
                {
                    // 5 Prepare the plug-in selection window for preview plug-in.
                    // Execute preview process
                    // Get preview data
                    resultData = m_pluginPreview.GetPreviewData(
                        m_previewPane.ControlData.PageNumList[0],
                        m_previewPane.PreviewInfo.ZoomType,
                        m_previewPane.PreviewInfo.Zoom,
                        true);
                    // This replaces the result with a bare NO_DATA that has no error message. The
                    // branch below then takes the loading/thumbnail path when the item exists,
                    // rather than the error path.
                    if (DtResultType.None.Equals(resultData.Result))
                    {
                        // Show no image.
                        resultData = new CDtResultData()
                        {
                            Result = DtResultType.None
                        };
                    }
                }
                // Result types other than these two leave the display as it is.
                if (DtResultType.None.Equals(resultData.Result) ||
                    DtResultType.Information.Equals(resultData.Result))
                {
                    m_previewPane.PreviewCommon.InitializePluginInformation();

                    m_previewPane.ControlData.Window.Dispatcher.Invoke(
                    DispatcherPriority.Render,
                        new Action(() =>
                        {
                            // Initialization process
                            m_previewPane.PreviewCommon.InitializeDisplayHandler();
                            // For normal 
                            if (DtResultType.None.Equals(resultData.Result) &&
                               string.IsNullOrEmpty(resultData.ErrorMessage) &&
                               m_previewPane.PreviewInfo.Exists)
                            {
                                // Normal processing
                                this.LoadingDisplayHandler();
                                previewThumbnail();
                                return;
                            }

                            // In case of error 
                            if (DtResultType.None.Equals(resultData.Result) &&
                               !string.IsNullOrEmpty(resultData.ErrorMessage))
                            {
                                // Error processing
                                m_previewPane.PreviewCommon.ErrorMessageDisplayHandler(resultData.ErrorMessageData);
                                return;
                            }

                            // In case there is no preview 
                            if (DtResultType.Information.Equals(resultData.Result))
                            {
                                m_previewPane.PreviewDisplayMessageCommon.SelectMessageDisplayHandler();
                                return;
                            }

                            // Other cases
                            m_previewPane.PreviewDisplayMessageCommon.DisableMessageDisplayHandler();
                        }));
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // On any failure the display is reset and the disable message shown. The exception
                // is logged and not rethrown.
                m_previewPane.ControlData.Window.Dispatcher.Invoke(
                    DispatcherPriority.Render,
                    new Action(() =>
                        {
                            m_previewPane.PreviewCommon.InitializeDisplayHandler();
                            m_previewPane.PreviewDisplayMessageCommon.DisableMessageDisplayHandler();
                        }));
            }
        }

        /// <summary>
        /// Preview cancellation processing
        /// </summary>
        /// <param name="i_args">Preview arguments</param>
        public void CancelPreview(CDtPreviewArgs i_args)
        {
            // For GetBitmapData & RemoveThumbnail
            m_previewPane.Dispatcher.Invoke
            (
                DispatcherPriority.Render,
                new Action
                (
                    () =>
                    {
                        // Scroll position, focus and scroll flags are reset only when no page turn
                        // is in progress, so turning pages keeps the current position.
                        if (!m_previewPane.ControlData.TurnPage)
                        {
                            // TurnPage=false is 
                            // case that the display window does not display thumbnails even when the turning page or page turning is not processed.
                            // clear scroll position
                            m_previewPane.ControlData.ScrollPosition = null;
                            // unset focus flag
                            m_previewPane.ControlData.IsFocuedViewer = false;
                            // initialize whether the preview file is the target
                            m_previewPane.ControlData.IsSameFile = false;
                            // initialize CanVerticallyScroll value
                            m_previewPane.m_innerPanel.CanVerticallyScroll = true;
                            // initialize CanHorizontallyScroll value
                            m_previewPane.m_innerPanel.CanHorizontallyScroll = true;
                        }
                        // For InvalidCancel all message texts are hidden. The loading indicator is
                        // shown for every file except PDF/IWB.
                        if (i_args.PreviewCancelType == DtPreviewCancelType.InvalidCancel)
                        {
                            m_previewPane.m_errorText.Visibility = Visibility.Collapsed;
                            m_previewPane.m_selectText.Visibility = Visibility.Collapsed;
                            m_previewPane.m_editorRunningText.Visibility = Visibility.Collapsed;
                            m_previewPane.m_sameFileText.Visibility = Visibility.Collapsed;
                            // PDF, IWB #3514 (7) should keep the display content, so set the processing specific to the corresponding information.
                            // PDF/IWB keeps the preview screen info (exe path, porocess ID declared in CIwDocInfo)
                            // Then, when BIND, the editor shut-down process is judged by PDF/IWB with Exe Path Nullation,
                            // The subsequent preview processing absorbs the overlap request.
                            if (!CDtBrowserCheckUtility.IsPdf(i_args.FilePath) &&
                                !CDtBrowserCheckUtility.IsIwb(i_args.FilePath))
                            {
                                m_previewPane.m_loading.Visibility = Visibility.Visible;
                            }
                        }
                        else if (i_args.PreviewCancelType == DtPreviewCancelType.FileError)
                        {
                            // #2313 When starting preview, when the preview target directory does not exist
                            m_previewPane.PreviewDisplayMessageCommon.SetDisplayMessage(DtDisplayMessageType.DisplaySelectMessage);
                        }
                        else if (i_args.PreviewCancelType == DtPreviewCancelType.SameFile)
                        {
                            // #392 Preview is not executed for the same file
                            m_previewPane.ControlData.IsSameFile = true;

                            // If the target is the same file, display the same file message
                            m_previewPane.PreviewDisplayMessageCommon.SetDisplayMessage(DtDisplayMessageType.DisplaySameFileMessage);
                        }
                        else if (i_args.PreviewCancelType == DtPreviewCancelType.EditorRunning)
                        {
                            // #3514 (7) PDF/IWB preview target is running message
                            m_previewPane.PreviewDisplayMessageCommon.SetDisplayMessage(DtDisplayMessageType.DisplayEditorRunningMessage);

                            // #3514 (7) When PDF / IWB is not displayed and the preview object is obviously not, the resource is set to null.
                            m_previewPane.PreviewCommon.InitializeEditorPreviewInformation();
                        }
                        else
                        {
                            // Other cases display the error message
                            m_previewPane.PreviewDisplayMessageCommon.SetDisplayMessage(DtDisplayMessageType.ErrorMessage);
                        }
                    }
                )
            );

            // When making a new preview, use exclusive Bind process, output information to the first information
            // Perform other processing with priority.

            // When opening of IWB/PDF is completed
            if ((i_args.Request == DtPreviewRequest.OpenIwbCompletedThreadRequest) ||
                (i_args.Request == DtPreviewRequest.OpenPdfCompletedThreadRequest))
            {
                // Bind with the highest priority when returning to the preview.
                m_previewPane.PreviewInfo.BindPriority = DispatcherPriority.DataBind;
            }
            else if (i_args.Request == DtPreviewRequest.UploadCancelRequest)
            {
                // An upload cancel binds at Inactive priority. Other request kinds leave
                // BindPriority as it was set earlier.
                m_previewPane.PreviewInfo.BindPriority = DispatcherPriority.Inactive;
            }

            // If there is no data for display and the preview request I.D. is the same, updating is skipped here as an exceptional treatment.
            // Update processing so that IsBind judgment processing does not take too much time
            // *NOTE
            //     (1) Information of the preview target item in the preview pane is initialized.
            //     (2) When selecting the same content etc., handle it for the case of updating itsUpdateTime of the top level directory of the highest item.
            bool isSameFile = false;
            // This must be worked out before FilePath is cleared below. The comparison is ordinal
            // and case-sensitive, and a null or empty path on either side never counts as the same
            // file.
            if (!String.IsNullOrEmpty(i_args.FilePath) &&
                !String.IsNullOrEmpty(m_previewPane.PreviewInfo.FilePath) &&
                i_args.FilePath.Equals(m_previewPane.PreviewInfo.FilePath))
            {
                isSameFile = true;
            }

            // Initializing preview target item
            m_previewPane.PreviewInfo.FilePath = null;
            // This keeps exactly one entry in the page list, because doPreview and ExecuteZoom
            // read PageNumList[0] without a length check.
            m_previewPane.ControlData.SetPageNumList(new List<int>() { 0 });
            m_previewPane.ControlData.IsGroupingView = false;

            // Get data by other methods and display
            doWorkGetBitmapDataAndDisplay(i_args, isSameFile);
        }

        /// <summary>
        /// Set Thumbnail
        /// </summary>
        /// <param name="i_imageSource">image source object</param>
        public void SetThumbnail(ImageSource i_imageSource)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("SetThumbnail"), null, null);

                // Storing is skipped as well, so an image that arrives during a cancel does not
                // replace the stored thumbnail.
                if (m_previewPane.PreviewInfo.IsCanceling)
                {
                    // Cancel because the value was set at the time of cancel operation.
                    return;
                }

                m_previewPane.ControlData.ThumbnailImageSource = i_imageSource;
                if (m_previewPane.ControlData.ThumbnailImageSource != null)
                {
                    // The image is shown at Background priority so that pending render work runs
                    // first, and Invoke still waits for it. A null image shows the disable message
                    // at Render priority instead.
                    ImageSourceDisplayHandlerDelegate showImageSource =
                        new ImageSourceDisplayHandlerDelegate(imageSourceDisplayHandler);
                    m_previewPane.ControlData.Window.Dispatcher.Invoke(
                        DispatcherPriority.Background,
                        showImageSource);
                }
                else
                {
                    DisableMessageDisplayHandlerDelegate disableMessage =
                        new DisableMessageDisplayHandlerDelegate(
                            m_previewPane.PreviewDisplayMessageCommon.DisableMessageDisplayHandler);
                    m_previewPane.ControlData.Window.Dispatcher.Invoke(
                        DispatcherPriority.Render,
                        disableMessage);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("SetThumbnail"), null, null);
            }
        }

        /// <summary>
        /// ImageSource DisplayHandler
        /// </summary>
        private void imageSourceDisplayHandler()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("imageSourceDisplayHandler"), null, null);
                // This is checked again on the UI thread, because a cancel may start while the
                // call waits in the dispatcher queue.
                if (m_previewPane.PreviewInfo.IsCanceling)
                {
                    // Cancel preview process
                    return;
                }

                m_previewPane.PreviewDisplayMessageCommon.SetDisplayMessage(DtDisplayMessageType.None);
                // Hide the preview image and show the thumbnail instead
                m_previewPane.m_imageViewer.Visibility = Visibility.Hidden;

                m_previewPane.m_innerPanel.Visibility = Visibility.Hidden;
                m_previewPane.m_previewImage.Visibility = Visibility.Hidden;
                m_previewPane.m_thumbnailBorder.Visibility = Visibility.Visible;
                if (m_previewPane.ExistsPreviewHost == true)
                {
                    // If PreviewHost exists, hide PreviewHost.
                    m_previewPane.PreviewHost.Visibility = Visibility.Hidden;
                }
                m_previewPane.WebBrowser.Visibility = Visibility.Hidden;
                // Process-hosted previews are handed back through ReleasePreview with their
                // border. PreviewHost and WebBrowser are only hidden.
                if (m_previewPane.ExistsWebBrowserPreviewHost == true)
                {
                    // If WebBrowserProcessPreview is visible, return to the plugin handler.
                    m_previewPane.WebBrowserPreviewHost.ReleasePreview(m_previewPane.WebBrowserPreviewHostBorder);
                }
                if (m_previewPane.ExistsEditorProcessHost == true)
                {
                    // If there is an edit preview visible, return to the plug-in handler.
                    m_previewPane.EditorProcessHost.ReleasePreview(m_previewPane.EditorProcessHostBorder);
                }

                m_previewPane.SetControlVisibility(Visibility.Hidden);

                m_previewPane.m_thumbnailImage.Source = m_previewPane.ControlData.ThumbnailImageSource;

                // Fit the thumbnail to the pane size excluding the margins and the tool bar.
                if ((m_previewPane.ActualWidth - CDtPreviewConstants.DEFAULT_MARGIN.Left - CDtPreviewConstants.DEFAULT_MARGIN.Right) > 0)
                {
                    // Example: a pane 400 wide with left and right margins of 10 gives a width of
                    // 380. Zero is used when the margins take up the whole width, since WPF
                    // rejects a negative Width.
                    m_previewPane.m_thumbnailImage.Width = m_previewPane.ActualWidth -
                                                    CDtPreviewConstants.DEFAULT_MARGIN.Left -
                                                    CDtPreviewConstants.DEFAULT_MARGIN.Right;
                }
                else
                {
                    m_previewPane.m_thumbnailImage.Width = 0;
                }
                if ((m_previewPane.ActualHeight -
                    CDtPreviewConstants.DEFAULT_MARGIN.Top - CDtPreviewConstants.DEFAULT_MARGIN.Bottom -
                    m_previewPane.m_controlToolBarArea.ActualHeight) > 0)
                {
                    // Height also subtracts the tool bar area. Example: a pane 300 high with top
                    // and bottom margins of 10 and a tool bar 30 high gives 250.
                    m_previewPane.m_thumbnailImage.Height = m_previewPane.ActualHeight -
                                                        CDtPreviewConstants.DEFAULT_MARGIN.Top -
                                                        CDtPreviewConstants.DEFAULT_MARGIN.Bottom -
                                                        m_previewPane.m_controlToolBarArea.ActualHeight;
                }
                else
                {
                    m_previewPane.m_thumbnailImage.Height = 0;
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("imageSourceDisplayHandler"), null, null);
            }
        }

        /// <summary>
        /// Display message control
        /// </summary>
        /// <param name="i_displayType">display message type</param>
        /// <param name="i_filePath">file path</param>
        public void DisplayMessage(DtDisplayMessageType i_displayType, string i_filePath)
        {
            DisplayMessage(i_displayType, i_filePath, null);
        }

        /// <summary>
        /// Display message control
        /// </summary>
        /// <param name="i_displayType">ディスプレイ メッセージの種類</param>
        /// <param name="i_filePath">ファイル パス</param>
        /// <param name="i_messageData">message data</param>
        public void DisplayMessage(DtDisplayMessageType i_displayType, string i_filePath, CDtMessageData i_messageData)
        {
            // Messages for any file other than the one being previewed are dropped. The comparison
            // ignores case, and a null path is always dropped.
            if ((i_filePath == null) ||
                (!i_filePath.Equals(m_previewPane.PreviewInfo.FilePath, StringComparison.OrdinalIgnoreCase)))
            {
                // FilePath is Different
                return;
            }

            // Plug-in information is initialized on the calling thread before the UI work is
            // queued.
            m_previewPane.PreviewCommon.InitializePluginInformation();

            m_previewPane.ControlData.Window.Dispatcher.Invoke(
                DispatcherPriority.Render,
                new Action(() =>
                {
                    // Initialization process
                    m_previewPane.PreviewCommon.InitializeDisplayHandler();

                    switch (i_displayType)
                    {
                        // Message types not listed only reset the display.
                        default:
                            break;

                        case DtDisplayMessageType.ErrorMessage:
                            m_previewPane.PreviewCommon.ErrorMessageDisplayHandler(i_messageData);
                            break;

                        case DtDisplayMessageType.DisableMessage:
                            m_previewPane.PreviewDisplayMessageCommon.DisableMessageDisplayHandler();
                            break;

                        case DtDisplayMessageType.DisplaySelectMessage:
                            m_previewPane.PreviewDisplayMessageCommon.SelectMessageDisplayHandler();
                            break;

                        case DtDisplayMessageType.DisplayEditorRunningMessage:
                            m_previewPane.PreviewDisplayMessageCommon.EditorRunningMessageDisplayHandler();
                            break;

                        case DtDisplayMessageType.DisplaySameFileMessage:
                            m_previewPane.PreviewDisplayMessageCommon.SameFileMessageDisplayHandler();
                            break;

                        case DtDisplayMessageType.Thumbnail:
                            this.LoadingDisplayHandler();
                            previewThumbnail();
                            break;
                    }
                }));
        }

        /// <summary>
        /// Perform a preview data capture & display process with another method.
        /// </summary>
        /// <param name="i_args">Preview arguments</param>
        /// <param name="i_isSameFile">Whether the file is the same</param>
        private void doWorkGetBitmapDataAndDisplay(CDtPreviewArgs i_args, bool i_isSameFile)
        {
            // Only the exception types caught below are handled here. Any other exception
            // propagates to the caller after the finally block has reset the flags.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("doWorkGetBitmapDataAndDisplay"), "Argument1 = {0}", new Object[] { i_args });

                // Store preview items
                // #5131 When other preview plugins specify file paths of other preview plugins in the file extension
                m_previewPane.PreviewInfo.ItemInfo = i_args.PreviewItemInfo;
                m_previewPane.PreviewInfo.RootItem = i_args.RootItem;
                // Zoom is taken from the arguments only for an existing item. RequestZoom is then
                // zeroed because the value now lives in PreviewInfo.
                if (m_previewPane.PreviewInfo.Exists == true)
                {
                    // #5128 Retain Zoom setting
                    m_previewPane.PreviewInfo.ZoomType = i_args.ZoomType;
                    m_previewPane.PreviewInfo.Zoom = i_args.Zoom;
                    m_previewPane.ControlData.RequestZoom = 0;
                }

                if (m_previewPane.PreviewInfo.Exists == false)
                {
                    // This is true only for the IWB/PDF open-completed requests. The same-file
                    // flag comes from CancelPreview; ShowPreview always passes false.
                    bool bindLowPriority = (i_args.Request == DtPreviewRequest.OpenIwbCompletedThreadRequest) || (i_args.Request == DtPreviewRequest.OpenPdfCompletedThreadRequest);
                    m_previewPane.PreviewCommon.InitializePluginInformation(bindLowPriority, i_isSameFile);
                    return;
                }

                // A preview runs only for an existing file whose extension passes the non-display
                // list's IsPreview check, or for a grouping view regardless of extension.
                // Otherwise the item info is cleared and the pane shows the disable message.
                if ((File.Exists(m_previewPane.PreviewInfo.FilePath))
                    && ((CDtUserSettings.PreviewNonDisplayExtensionListXmlDocument.IsPreview(m_previewPane.PreviewInfo.FilePath)) || (m_previewPane.ControlData.IsGroupingView)))
                {
                    // Preview processing start
                    m_previewPane.PreviewInfo.IsBusy = true;

                    // Check if there is any cancel queue
                    //
                    // If there is a cancel request before the preview process starts
                    // Escape the preview process
                    if (m_previewPane.QueueManager.CheckExistsCancelQueue())
                    {
                        // The cancel queue is checked again after IsBusy is set. A cancel queued
                        // between ShowPreview and this point skips doPreview, and the finally
                        // block still clears IsBusy.
                        return;
                    }
                    // Preview process execution
                    doPreview();
                }
                else
                {
                    m_previewPane.PreviewCommon.InitializePluginInformation();
                    m_previewPane.PreviewInfo.ItemInfo = null;
                    m_previewPane.PreviewInfo.RootItem = null;
                    m_previewPane.ControlData.Window.Dispatcher.Invoke(
                        DispatcherPriority.Render,
                        new Action(() =>
                        {
                            m_previewPane.PreviewCommon.InitializeDisplayHandler();
                            m_previewPane.PreviewDisplayMessageCommon.DisableMessageDisplayHandler();
                        }));
                }
            }
            catch (CDtPreviewFinalizeException ex)
            {
                // This exception is only logged, and no message is shown for it.
                CDtDefines.Logger.LogErrorException(ex);
                // Do nothing on exception (Prevention of WER)
            }
            catch (System.Security.SecurityException ex)
            {
                // Error because do not have a right of access to the preview file
                // #1834 #1836 elroVo implementation processing work_20140804
                CDtDefines.Logger.LogErrorException(ex);
                // Each exception type caught here passes its own error code to the same handler,
                // so the kind of failure can be told apart from the code alone.
                m_previewPane.PreviewCommon.DoErrorMessageDisplayHanlder("031");
            }
            catch (UnauthorizedAccessException ex)
            {
                // #1834 #1836 elroVo implementation processing work_20140804
                CDtDefines.Logger.LogErrorException(ex);
                // Error because do not have a right of access to the preview file
                m_previewPane.PreviewCommon.DoErrorMessageDisplayHanlder("032");
            }
            catch (NotSupportedException ex)
            {
                // #1834 #1836 elroVo implementation processing work_20140804
                CDtDefines.Logger.LogErrorException(ex);
                m_previewPane.PreviewCommon.DoErrorMessageDisplayHanlder("033");
            }
            catch (System.Threading.AbandonedMutexException ex)
            {
                // #1834 #1836 elroVo implementation processing work_20140804
                CDtDefines.Logger.LogErrorException(ex);
                m_previewPane.PreviewCommon.DoErrorMessageDisplayHanlder("034");
            }
            finally
            {
                // Whether the preview is finished
                if (m_previewPane.PreviewInfo.IsCanceling)
                {
                    // Secure
                    m_previewPane.ControlData.CancelRequestMutex.WaitOne();
                    // IsCanceling is cleared only while holding CancelRequestMutex. This finally
                    // block runs on every exit, including the early returns for a missing item and
                    // a queued cancel, so IsBusy is always reset as well, even though it is set
                    // only on the preview path.
                    m_previewPane.PreviewInfo.IsCanceling = false;
                    // (Take properly)
                    m_previewPane.ControlData.CancelRequestMutex.ReleaseMutex();
                }

                // preview is no longer in working
                m_previewPane.PreviewInfo.IsBusy = false;
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("doWorkGetBitmapDataAndDisplay"), null, null);
            }
        }

        /// <summary>
        /// Preview process execution
        /// </summary>
        private void doPreview()
        {
            CDtResultData resultData = new CDtResultData()
            {
                Result = DtResultType.None
            };

            // PageNumList must hold at least one entry here. ShowPreview copies it from the
            // arguments and CancelPreview resets it to a single zero.
            int pageNum = m_previewPane.ControlData.PageNumList[0];

            // The order of these checks sets precedence. An extension in the web browser list goes
            // to the browser even for a PDF/IWB file or in grouping view, and grouping view is
            // tested before any plug-in match.
            if (Selnevel.elroVo.Browser.Common.CDtUserSettings.PreviewWebBrowserExtensionListXmlDocument.IsWebBrowser(m_previewPane.PreviewInfo.FilePath))
            {
                // For Web browser
                resultData = m_webBrowserPreview.GetPreviewData();
            }
            else if (Selnevel.elroVo.Browser.Common.CDtUserSettings.PreviewWebBrowserExtensionListXmlDocument.IsWebBrowserProcess(m_previewPane.PreviewInfo.FilePath))
            {
                // For Web browser operationg by process
                resultData = m_webBrowserProcessPreview.GetPreviewData();
            }
            else if (CDtBrowserCheckUtility.IsPdf(m_previewPane.PreviewInfo.FilePath) ||
                CDtBrowserCheckUtility.IsIwb(m_previewPane.PreviewInfo.FilePath))
            {
                // For Pdf/Iwb file
                resultData = m_editorPreview.GetPreviewData();
            }
            else if (m_previewPane.ControlData.IsGroupingView)
            {
                // #2234 1. Grouping custom folder / liked folder is not preview
                resultData = m_pluginPreview.GetPreviewData(pageNum, m_previewPane.PreviewInfo.ZoomType, m_previewPane.PreviewInfo.Zoom);
            }
            else if (m_previewPane.ControlData.PreviewItemManager.
                CheckPreivewPlugin(
                    m_previewPane.PreviewInfo.FilePath,
                    m_previewPane.ControlData.PlugInManager))
            {
                // Execute preview process
                // Get preview data
                resultData = m_pluginPreview.GetPreviewData(pageNum, m_previewPane.PreviewInfo.ZoomType, m_previewPane.PreviewInfo.Zoom, false);
            }
            else
            {
                // Change preview plugin setting selection method 2
                // #4542 Support of Office preview
                // 5 Prepare the plug-in selection window for preview plug-in.
                // Execute preview process
                // Get preview data
                resultData = m_pluginPreview.GetPreviewData(pageNum, m_previewPane.PreviewInfo.ZoomType, m_previewPane.PreviewInfo.Zoom, true);
                // The Office handler is tried only when the plug-in call with selection gives
                // NO_DATA and the system setting allows preview handlers. Otherwise the result
                // stays a bare NO_DATA, which doAfterPrevew treats as the thumbnail path when the
                // item exists and no error message is set.
                if (DtResultType.None.Equals(resultData.Result))
                {
                    m_previewPane.PreviewCommon.InitializePluginInformation();
                    // Office before trying to preview and checking of preview advancement
                    // ProgramSettingsXML SupportedPreviewExtensions

                    if (CDtUserSettings.SystemSettingXmlDocument.IsValidForPreviewHandler)
                    {
                        resultData = m_officePreview.GetPreviewData();
                    }
                    else
                    {
                        resultData = new CDtResultData()
                        {
                            Result = DtResultType.None
                        };
                    }
                }
            }

            // Processing of preview completion
            doAfterPrevew(resultData);
        }

        /// <summary>
        /// Process after preview completion
        /// </summary>
        /// <param name="i_resultData">result data</param>
        private void doAfterPrevew(CDtResultData i_resultData)
        {
            // Result types other than NO_DATA, DISPLAY_MESSAGE and DISPLAY_THUMBNAIL get no
            // handling here. NO_DATA with an empty error message, an existing item and no grouping
            // view is the normal case: it shows loading and then requests a thumbnail. A grouping
            // view with no error ends on the disable message.
            if (DtResultType.None.Equals(i_resultData.Result)
                || DtResultType.Information.Equals(i_resultData.Result))
            {
                // Display preview results
                m_previewPane.PreviewCommon.InitializePluginInformation();

                m_previewPane.ControlData.Window.Dispatcher.Invoke(
                    DispatcherPriority.Render,
                    new Action(() =>
                    {
                        // Initialize transaction
                        m_previewPane.PreviewCommon.InitializeDisplayHandler();

                        // If you succeeded in acquiring the preview, render it normally 
                        if (DtResultType.None.Equals(i_resultData.Result) &&
                           String.IsNullOrEmpty(i_resultData.ErrorMessage) &&
                           m_previewPane.PreviewInfo.Exists &&
                           !m_previewPane.ControlData.IsGroupingView)
                        {
                            // Normal process
                            this.LoadingDisplayHandler();
                            previewThumbnail();
                            return;
                        }

                        // These are cleared before the error and message branches, so a later
                        // thumbnail or completion check no longer matches this item. The normal
                        // branch above returns first and keeps them.
                        m_previewPane.PreviewInfo.ItemInfo = null;
                        m_previewPane.PreviewInfo.RootItem = null;

                        // In case of error, render error message
                        if (DtResultType.None.Equals(i_resultData.Result) &&
                           !String.IsNullOrEmpty(i_resultData.ErrorMessage))
                        {
                            // Error process
                            m_previewPane.PreviewCommon.ErrorMessageDisplayHandler(i_resultData.ErrorMessageData);
                            return;
                        }

                        // #392 Preview is not executed for the same file
                        if (DtResultType.Information.Equals(i_resultData.Result) &&
                            m_previewPane.ControlData.IsSameFile)
                        {
                            // If no preview target is the same display the same file message
                            m_previewPane.PreviewDisplayMessageCommon.SameFileMessageDisplayHandler();
                            return;
                        }

                        // If there is no preview, just write a rendering.
                        if (DtResultType.Information.Equals(i_resultData.Result))
                        {
                            m_previewPane.PreviewDisplayMessageCommon.SelectMessageDisplayHandler();
                            return;
                        }

                        // Other cases
                        m_previewPane.PreviewDisplayMessageCommon.DisableMessageDisplayHandler();
                    }));
            }

            // Thumbnail
            else if (DtResultType.DisplayThumbnail.Equals(i_resultData.Result))
            {
                IDtViewItemInfo orgItemInfo = m_previewPane.PreviewInfo.ItemInfo;
                if (orgItemInfo != null)
                {
                    m_previewPane.ControlData.Window.Dispatcher.BeginInvoke(
                        new Action(() =>
                        {
                            // BeginInvoke returns at once, so by the time this runs another
                            // preview may already have replaced ItemInfo. The item captured before
                            // queuing is compared, so the completion command is pushed only for
                            // the item this result belongs to. RequerySuggested is invalidated
                            // either way so that command states refresh.
                            if (orgItemInfo.EqualsItem(m_previewPane.PreviewInfo.ItemInfo))
                            {
                                // #3414 Material of CDtModelHelper.ClearFocus does not take any command push.
                                IDtViewItemInfo info = m_previewPane.PreviewInfo.ItemInfo;
                                if (info is IDtPreviewItemInfo && ((IDtPreviewItemInfo)info).OriginalPreviewItemInfo != null)
                                {
                                    info = ((IDtPreviewItemInfo)info).OriginalPreviewItemInfo;
                                }
                                m_previewPane.PushPreviewCompletedCommand(info);
                            }
                            CommandManager.InvalidateRequerySuggested();
                        }),
                        DispatcherPriority.Background);
                }
            }

            // Complete the preview process
            // Preview End
        }

        /// <summary>
        /// Preview drawing process
        /// </summary>
        private void previewThumbnail()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("previewThumbnail"), null, null);

                // Check if there is any cancel queue
                //
                // If there is a cancel request while the preview processing is preparing for the preview processing
                // Processing
                if (m_previewPane.PreviewInfo.IsCanceling)
                {
                    // On cancel, the item info is cleared and the disable message shown instead of
                    // a thumbnail request.
                    m_previewPane.PreviewInfo.ItemInfo = null;
                    m_previewPane.PreviewInfo.RootItem = null;

                    m_previewPane.PreviewDisplayMessageCommon.DisableMessageDisplayHandler();

                    return;
                }
                IDtViewItemInfo orgItem = m_previewPane.PreviewInfo.ItemInfo;

                // Require thumbnail display
                if (orgItem != null && orgItem.EqualsItem(m_previewPane.PreviewInfo.ItemInfo))
                {

                    // The command carries the current root, item and path, so the thumbnail
                    // handler works on the item that was previewed.
                    CDtPreviewArgs commandArg = new CDtPreviewArgs(DtPreviewRequest.ThumbnailRequest, m_previewPane.WindowKind);
                    commandArg.RootItem = m_previewPane.PreviewInfo.RootItem;
                    commandArg.TargetItem = m_previewPane.PreviewInfo.ItemInfo;
                    commandArg.FilePath = m_previewPane.PreviewInfo.FilePath;

                    m_previewPane.PushThumbnailCommand(
                        new object[]
                        {
                            m_previewPane.PreviewInfo.ItemInfo, commandArg
                        });
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                // Any failure while requesting the thumbnail is shown as a message built from a
                // fixed message id and error code. The item info is cleared first, so no later
                // completion check treats this item as previewed.
                CDtMessageData messageData = CDtBrowserMessageBoxHelper.GetMessageData(
                                "MG_FLV_0019",
                                CDtBrowserErrorCodeManager.Instance.GetProperty("091"));

                m_previewPane.PreviewInfo.ItemInfo = null;
                m_previewPane.PreviewInfo.RootItem = null;
                m_previewPane.PreviewCommon.ErrorMessageDisplayHandler(messageData);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("previewThumbnail"), null, null);
            }
        }

        /// <summary>
        /// Display loading
        /// </summary>
        internal void LoadingDisplayHandler()
        {
            try
            {
                // This touches WPF elements, so it must run on the UI thread; every call shown
                // here comes from a dispatcher delegate. Failures are logged and swallowed.
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("LoadingDisplayHandler"), null, null);

                // Image view hidden
                m_previewPane.m_previewImage.Visibility = Visibility.Hidden;
                m_previewPane.m_innerPanel.Visibility = Visibility.Hidden;
                // Preview screen hidden
                m_previewPane.m_imageViewer.Visibility = Visibility.Hidden;
                // Display of designated object loading
                m_previewPane.m_loading.Visibility = Visibility.Visible;
                // I do not see the thumbnail screen.
                m_previewPane.m_thumbnailBorder.Visibility = Visibility.Hidden;
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("LoadingDisplayHandler"), null, null);
            }
        }
    }
}
