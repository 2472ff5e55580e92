/*
 * Handles preview requests that arrive through the shared messenger for one preview pane.
 * StartReceive registers ReceiveRequest as the callback. ReceiveRequest drops null requests and
 * requests for other window kinds, then branches on the request kind. Depending on the kind, it
 * forwards to the pane's RequestManager, sets fields on ControlData, or calls a private helper.
 * Suspend and terminate each cancel the preview thread, queue a garbage collection, poll until the
 * current item is cleared, release or terminate the preview host, and blank the web browser;
 * terminate also unregisters first. Exceptions are logged here and never reach the messenger.
 */
using System;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Resource;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.Data;
using System.Threading;
using System.Windows.Input;
using System.Windows.Threading;

namespace Selnevel.elroVo.Browser.View
{
    /// <summary>
    /// Receives preview request.
    /// </summary>
    public class CDtPreviewRequestReceiver
    {
        #region Private members

        /// <summary>
        /// Pane that displays the preview
        /// </summary>
        private CDtPreviewPane m_previewPane = null;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="i_previewPane">Pane that displays the preview</param>
        public CDtPreviewRequestReceiver(CDtPreviewPane i_previewPane)
        {
            // Save the preview pane
            m_previewPane = i_previewPane;
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Start to receive preview request.
        /// </summary>
        public void StartReceive()
        {
            // Register receiving preview request
            CDtMessenger.Default.Register<CDtPreviewArgs>(this, ReceiveRequest);
        }

        /// <summary>
        /// Receive preview request.
        /// </summary>
        /// <param name="i_args">Parameter for preview display</param>
        public void ReceiveRequest(CDtPreviewArgs i_args)
        {
            // The early returns below still pass through the finally block, so an end log is
            // written for requests that never logged a start.
            try
            {
                if (i_args == null)
                {
                    return;
                }

                // A request whose window kind differs from this pane's is ignored, so only the
                // matching pane reacts.
                if (i_args.WindowKind != m_previewPane.WindowKind)
                {
                    return;
                }

                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), "Argument1 = {0}", i_args);

                // Initialize
                if (i_args.Request == DtPreviewRequest.Initialize)
                {
                    // Initialize is tested outside the else-if chain, but Request holds a single
                    // value, so none of the later branches can also match.
                    initialize(i_args);
                }

                // Display preview
                if (i_args.Request == DtPreviewRequest.DisplayPreview)
                {
                    // The grouping helper is created once per pane and then reused. Args is
                    // assigned with an "as" cast, so an argument object that is not
                    // CDtGroupingPreviewArgs leaves the helper with null Args.
                    if (i_args.IsGrouping == true)
                    {
                        if (m_previewPane.ControlData.GroupingPreviewHelper == null)
                        {
                            m_previewPane.ControlData.GroupingPreviewHelper = new CDtGroupingPreviewHelper(
                                m_previewPane);
                        }

                        m_previewPane.ControlData.GroupingPreviewHelper.Args = i_args as CDtGroupingPreviewArgs;
                    }
                    // Grouping and non-grouping requests both reach the same RequestPreview call;
                    // the grouping branch only prepares the helper beforehand.
                    m_previewPane.RequestManager.RequestPreview(i_args);
                }

                // Cancel preview thread
                else if (i_args.Request == DtPreviewRequest.PreviewCancel || i_args.Request == DtPreviewRequest.ChangePageCancel)
                {
                    // Both cancel kinds take the same path, passing the cancel type carried by the
                    // request and an empty string.
                    m_previewPane.RequestManager.RequestPreviewCancel(i_args.PreviewCancelType, string.Empty);
                }

                // Cancel preview of web browser
                else if (i_args.Request == DtPreviewRequest.PreviewCancelWebBrowser)
                {
                    m_previewPane.PreviewCommon.CancelWebBrowserPreview();

                }

                // Suspend
                else if (i_args.Request == DtPreviewRequest.Suspend)
                {
                    suspend();
                }

                // Terminate
                else if (i_args.Request == DtPreviewRequest.Terminate)
                {
                    terminate();
                }

                // Change 'Fit Screen' and 'Fit Width' button's state
                else if (i_args.Request == DtPreviewRequest.ChangeZoomButtonState)
                {
                    // Exactly two extra arguments are expected: a dialog result and a preview
                    // window kind. Any other count makes this request a silent no-op. A wrong
                    // element type throws on the cast, and the catch block logs it.
                    object[] l_args = i_args.GetArgs();
                    if (l_args != null && l_args.Length == 2)
                    {
                        this.setZoomSetting(
                            i_args.Zoom,
                            i_args.ZoomType,
                            (DtBrowserDialogResult)l_args[0],
                            (DtPreviewWindow)l_args[1],
                            i_args.IsBrowserProcess);
                    }
                }

                // Display dialog at the Browser process side before sending the preview request and return the dialog result at that side.
                else if (i_args.Request == DtPreviewRequest.ShowModalDialog)
                {
                    // ShowModalDialog, PreviewExecute and UpdateProfileInfo are queued on the
                    // request manager rather than handled at once.
                    m_previewPane.RequestManager.Enqueue(i_args);
                }

                // Pdf preview command
                else if (i_args.Request == DtPreviewRequest.PdfPreviewCommand)
                {
                    object[] l_args = i_args.GetArgs();
                    // Exactly one boolean argument is expected. A non-boolean value throws on the
                    // unboxing cast, and the catch block logs it.
                    if (l_args != null && l_args.Length == 1)
                    {
                        m_previewPane.ControlData.IsPdfCommandExecuting = (bool)l_args[0];
                    }
                }
                else if (i_args.Request == DtPreviewRequest.PreviewExecute)
                {
                    m_previewPane.RequestManager.Enqueue(i_args);
                }
                else if (i_args.Request == DtPreviewRequest.UpdateProfileInfo)
                {
                    m_previewPane.RequestManager.Enqueue(i_args);
                }

            }
            catch (Exception i_e)
            {
                // Every failure in dispatch ends here. It is logged and swallowed, so one bad
                // request does not stop later ones.
                CDtDefines.Logger.LogErrorException(i_e);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName());
            }

            return;
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Initialize
        /// </summary>
        /// <param name="i_args">Parameter for preview display</param>
        private void initialize(CDtPreviewArgs i_args)
        {
            // Exactly four arguments are required, or ControlData stays unchanged. Each "as" cast
            // stores null instead of throwing when an element has the wrong type.
            object[] l_args = i_args.GetArgs();
            if (l_args != null && l_args.Length == 4)
            {
                // Set information
                m_previewPane.ControlData.PlugInManager = l_args[0] as CDtPlugInManager;
                m_previewPane.ControlData.EditorProcessManager = l_args[1] as CDtEditorProcessManager;
                m_previewPane.ControlData.PreviewItemManager = l_args[2] as CDtPreviewItemManager;
                m_previewPane.ControlData.GetFilePathDelegate = l_args[3] as Func<IDtViewItemInfo, string, string>;
            }
        }

        /// <summary>
        /// Suspend
        /// </summary>
        private void suspend()
        {
            // This is logged separately from ReceiveRequest's own start and end entries.
            CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName());

            // Confirm PreviewThread is null
            if (m_previewPane.RequestManager.PreviewThread == null || !m_previewPane.RequestManager.PreviewThread.IsAlive)
            {
                CDtDefines.Logger.LogComment(1, "PreviewThread already stopped.");
                return;
            }

            // Request preview thread cancel
            m_previewPane.RequestManager.RequestPreviewCancel(DtPreviewCancelType.ChangeMode, string.Empty, true);

            // Release unused memory.
            m_previewPane.ControlData.Window.Dispatcher.BeginInvoke((Action)delegate() { CDtViewUtility.CollectGarbageCollection(); }, DispatcherPriority.Normal);

            // Wait preview thread cancel
            waitCancel();

            // Release preview
            if (m_previewPane.ExistsPreviewHost)
            {
                // Suspend calls ReleasePreview and keeps the host, whereas terminate calls
                // TerminatePreview.
                m_previewPane.PreviewHost.ReleasePreview();
            }

            // Release preview of web browser
            terminateWebBrowser();

            // Set preview item status
            m_previewPane.PreviewCommon.SetPreviewItemStatus(DtPreviewItemStatus.NotSet);
            CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName());
        }

        /// <summary>
        /// Terminate
        /// </summary>
        private void terminate()
        {
            CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName());

            // Unregister
            CDtMessenger.Default.Unregister<CDtPreviewArgs>(this, ReceiveRequest);

            // Confirm PreviewThread is null
            if (m_previewPane.RequestManager.PreviewThread == null)
            {
                CDtDefines.Logger.LogComment(1, "PreviewThread already stopped.");
                return;
            }

            // Request preview thread cancel
            m_previewPane.RequestManager.RequestPreviewCancel(DtPreviewCancelType.ChangeMode, string.Empty, true);

            // Release unused memory.
            m_previewPane.ControlData.Window.Dispatcher.BeginInvoke((Action)delegate() { CDtViewUtility.CollectGarbageCollection(); }, DispatcherPriority.Normal);

            // Wait preview thread cancel
            waitCancel();

            // Terminate preview
            if (m_previewPane.ExistsPreviewHost)
            {
                m_previewPane.PreviewHost.TerminatePreview();
            }

            // Release preview of web browser
            terminateWebBrowser();

            // Set preview item status
            m_previewPane.PreviewCommon.SetPreviewItemStatus(DtPreviewItemStatus.NotSet);
            CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName());
        }

        /// <summary>
        /// Set zoom setting that is passed from receiver side.
        /// </summary>
        /// <param name="i_newZoom">Zoom rate.</param>
        /// <param name="i_newZoomSettingType">New zoom setting type from 'Zoom Rate' combo box.</param>
        /// <param name="i_results">Browser dialog result.</param>
        /// <param name="i_previewWindow">Preview window kind.</param>
        /// <param name="i_isBrowserProcess">The value indicates whether the request is from the Browser process or the Editor process.</param>
        private void setZoomSetting(
            int i_newZoom,
            DtZoomSettingType i_newZoomSettingType,
            DtBrowserDialogResult i_results,
            DtPreviewWindow i_previewWindow,
            bool i_isBrowserProcess)
        {
            // If request is from the source browser process, set focus to 'Zoom' button and execute the zoom command.
            // Otherwise pass the dialog result to the editor process.
            if (i_isBrowserProcess)
            {
                // Focus returns to the zoom button whatever the dialog result; the zoom command
                // runs only on OK.
                m_previewPane.ToolBar.SetFocusZoomButton();

                if (DtBrowserDialogResult.OK.Equals(i_results))
                {
                    switch (i_newZoomSettingType)
                    {
                        case DtZoomSettingType.ZoomRate:

                            // The rate is rounded before it is converted with the current culture
                            // and passed to the Zoom command as a string.
                            i_newZoom = m_previewPane.PreviewPageCommon.RoundZoomRate(i_newZoom);

                            string l_zoomValue = i_newZoom.ToString(Thread.CurrentThread.CurrentCulture);

                            NavigationCommands.Zoom.Execute(l_zoomValue, null);

                            break;
                        case DtZoomSettingType.FitPage:

                            // Fit modes pass fixed parameter strings to the same Zoom command
                            // instead of a rate.
                            NavigationCommands.Zoom.Execute(
                                "2", null);

                            break;
                        case DtZoomSettingType.FitWidth:

                            NavigationCommands.Zoom.Execute(
                                "1", null);

                            break;
                    }
                }
            }
            else if (m_previewPane.ControlData.EditorProcessManager != null)
            {
                // A request from the editor side is handed back to the editor process manager. If
                // no manager was set by initialize, nothing happens.
                m_previewPane.ControlData.EditorProcessManager
                    .SetShowZoomSettingDialogResult(i_newZoom, i_newZoomSettingType, i_results, i_previewWindow);
            }
        }

        /// <summary>
        /// Wait cancel
        /// </summary>
        private void waitCancel()
        {
            // This sets the waiting message, then polls every 100 ms while DoEvents keeps the
            // dispatcher running. The loop ends only when another path clears ItemInfo, and it has
            // no timeout.
            if (m_previewPane.PreviewInfo.ItemInfo != null)
            {
                m_previewPane.PreviewDisplayMessageCommon.SetDisplayMessage(
                    DtDisplayMessageType.ReceiveCancelCompleteResponse);
                while (m_previewPane.PreviewInfo.ItemInfo != null)
                {
                    Thread.Sleep(100);
                    CDtBrowserUtility.DoEvents();
                }
            }
        }

        /// <summary>
        /// Terminate web browser.
        /// </summary>
        private void terminateWebBrowser()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName());

                // The browser is blanked only if one exists and has a source. The flag is cleared
                // before Navigate, so the loop waits for this navigation to complete, polling
                // every 500 ms with no timeout.
                if (m_previewPane.WebBrowser != null && m_previewPane.WebBrowser.Source != null)
                {
                    this.m_previewPane.IsWebBrowserLoadCompleted = false;
                    this.m_previewPane.WebBrowser.Navigate(new Uri("about:blank"));
                    while (!m_previewPane.IsWebBrowserLoadCompleted)
                    {
                        Thread.Sleep(500);
                        CDtBrowserUtility.DoEvents();
                    }
                }
            }
            catch (Exception i_e)
            {
                CDtDefines.Logger.LogErrorException(i_e);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }
        #endregion
    }
}
