/*
 * Acts as the cross-process entry point of the editor process: a remoting object whose methods log
 * their start and end, then forward each request to the running CDtEditorProcessMain application,
 * its preview managers, its editor manager or the output manager. Preview requests are routed by
 * DtPreviewWindow to one of two dispatchers: MainWindow goes to the browser-window one and
 * SearchWindow to the search-window one. Invoke calls block and return the handler's result, while
 * BeginInvoke calls return without awaiting the queued work. A dispatcher must exist, which
 * StartPreviewDispatcher ensures, before that window's dispatched calls do anything. ShowPreview
 * and CancelPreview share one volatile flag.
 */
using System;
using System.Windows;
using System.Collections.Generic;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Threading;
using Selnevel.elroVo.Editor.Integrate.DocumentModel;
using Selnevel.elroVo.Editor.Integrate.Editor;
using Selnevel.elroVo.Editor.Integrate.DocumentOutput;
using Selnevel.elroVo.Editor.Integrate.Preview;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.PDF;

namespace Selnevel.elroVo.Editor.Integrate.EditorProcess
{
    #region Class

    /// <summary>
    /// Editor remote object class.
    /// </summary>
    public class CDtEditorRemoteObject : MarshalByRefObject, IDtEditorRemotoObjectInterface
    {
        #region Private properties

        /// <summary>
        /// Editor process application.
        /// </summary>
        private static CDtEditorProcessMain EditorProcessMain
        {
            get
            {
                // The as-cast yields null when there is no current application or when it is of
                // another type, and any member that then dereferences EditorProcessMain throws
                // NullReferenceException.
                return Application.Current as CDtEditorProcessMain;
            }
        }

        /// <summary>
        /// Flag indicating whether the show preview call is executing.
        /// </summary>
        private volatile bool m_showPreviewInvokeExecuting = false;

        #endregion Private properties

        #region Public methods

        /// <summary>
        /// PingEditorProcess
        /// </summary>
        /// <returns>Result</returns>
        public bool PingEditorProcess()
        {
            // Reports whether a WPF application object exists in this process, letting the remote
            // side check that the editor process still answers.
            bool result = true;

            // Only a missing application is detected here; an application of a type other than
            // CDtEditorProcessMain still makes the ping succeed, although members using
            // EditorProcessMain would then fail.
            if (Application.Current == null)
            {
                result = false;

                CDtDefines.Logger.LogComment(
                    15u,
                    "System.Windows.Application.Current is null.");
            }

            return result;
        }

        /// <summary>
        /// Start Editor Process Shutdown
        /// </summary>
        public void ShutdownEditorProcess()
        {
            try
            {
                // Every member except SetMouseCursor wraps its work in this start log and a
                // matching end log in finally, so the end entry is written even when the forwarded
                // call throws.
                CDtDefines.Logger.LogFunctionStart(
                    this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());

                // Shutdown is queued rather than run: BeginInvoke returns at once, so the remote
                // caller is released before the process starts to shut down. The browser-preview
                // dispatcher is preferred when it exists.
                if (CDtEditorProcessMain.DispatcherForBrowserWindowPreview != null)
                {
                    CDtEditorProcessMain.DispatcherForBrowserWindowPreview.BeginInvoke(
                        new Action(
                            delegate
                            {
                                EditorProcessMain.ShutdownEditorProcess(false, true);
                            }));
                }
                else
                {
                    // The application's own dispatcher is the fallback when the browser-preview
                    // dispatcher was never started; Application.Current is not checked for null on
                    // this path.
                    Application.Current.Dispatcher.BeginInvoke(
                        new Action(
                            delegate
                            {
                                EditorProcessMain.ShutdownEditorProcess(false, true);
                            }));
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// Initialize Editor Process
        /// </summary>
        public void InitializeEditorProcess()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());

                // Initialization here consists only of pinging the browser process through
                // CDtBrowserProcessManager; no state of this object is set up.
                CDtBrowserProcessManager.PingBrowserProcess();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// Update Property
        /// </summary>
        /// <param name="i_isEditMode">Flag to determine whether the preview property editing.</param>
        public void UpdateProperty(
            bool i_isEditMode)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());

                Dispatcher dispatcherForBrowserWindowPreview = CDtEditorProcessMain.DispatcherForBrowserWindowPreview;
                // Property updates apply only to the main-window preview. Without its dispatcher
                // the call does nothing, and the finally block still writes the end log.
                if (dispatcherForBrowserWindowPreview == null) return;

                // Queued at Background priority, below input and normal work, and not awaited, so
                // the caller cannot learn whether the update succeeded or threw.
                dispatcherForBrowserWindowPreview.BeginInvoke(
                    new Action(delegate
                    {
                        EditorProcessMain.EditorPreviewManager.UpdateProperty(i_isEditMode);
                    }),
                    DispatcherPriority.Background);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// Start Preview Dispatcher thread
        /// </summary>
        /// <param name="i_previewWindow">Preview Window type</param>
        /// <returns>Result</returns>
        public bool StartPreviewDispatcher(
            DtPreviewWindow i_previewWindow)
        {
            // Remains false for any DtPreviewWindow value other than MainWindow and SearchWindow,
            // since neither branch runs.
            var result = false;

            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(),
                    "Argument1 = {0}",
                    i_previewWindow);

                if (i_previewWindow == DtPreviewWindow.MainWindow)
                {
                    // Dispatchers are started lazily and only once per window type: a repeated
                    // call finds the static dispatcher already set and skips the start.
                    if (CDtEditorProcessMain.DispatcherForBrowserWindowPreview == null)
                    {
                        // The application's ModelWrapperManager is passed to the new dispatcher,
                        // which the OpenEditor lookup also reads on the application dispatcher.
                        CDtEditorProcessMain.StartBrowserWindowPreviewDispatcher(EditorProcessMain.ModelWrapperManager);
                    }

                    // Success is judged by whether the dispatcher property is set after the start
                    // attempt, not by any value returned from the start call.
                    result = (CDtEditorProcessMain.DispatcherForBrowserWindowPreview != null);
                }
                else if (i_previewWindow == DtPreviewWindow.SearchWindow)
                {
                    if (CDtEditorProcessMain.DispatcherForSearchWindowPreview == null)
                    {
                        // The search-window dispatcher is started the same way and independently,
                        // so either window type can be prepared without the other.
                        CDtEditorProcessMain.StartSearchWindowPreviewDispatcher(EditorProcessMain.ModelWrapperManager);
                    }

                    result = (CDtEditorProcessMain.DispatcherForSearchWindowPreview != null);
                }

                return result;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(),
                    "Return = {0}",
                    result);
            }
        }

        /// <summary>
        /// Create Preview Window
        /// </summary>
        /// <param name="i_wndHandle">Parent window handle</param>
        /// <param name="i_previewWindow">Preview Window type</param>
        /// <returns>Preview window handle</returns>
        public long CreatePreviewWindow(
            IntPtr i_wndHandle,
            DtPreviewWindow i_previewWindow)
        {
            // Zero is returned when the chosen window's dispatcher is null or the window type is
            // neither MainWindow nor SearchWindow, because the null-conditional call then skips
            // Invoke and the delegate never assigns a handle.
            long previewWndHandle = 0;

            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(),
                    "Argument1 = {0} : Argument2 = {1}",
                    i_wndHandle,
                    i_previewWindow);

                if (i_previewWindow == DtPreviewWindow.MainWindow)
                {
                    // Invoke blocks this remoting thread until the dispatcher thread has run the
                    // delegate, so the handle it writes is ready when the method returns. The
                    // window is created on the thread of the dispatcher that will service it.
                    CDtEditorProcessMain.DispatcherForBrowserWindowPreview?.Invoke(
                        new Action(delegate
                        {
                            // The IntPtr is widened with ToInt64 so the handle crosses the process
                            // boundary as a plain 64-bit number; the caller converts it back to a
                            // handle on its side.
                            previewWndHandle = EditorProcessMain.EditorPreviewManager.CreatePageViewerWindow(i_wndHandle).ToInt64();
                        }),
                        DispatcherPriority.Background);
                }
                else if (i_previewWindow == DtPreviewWindow.SearchWindow)
                {
                    // Same creation call, made on the search-window dispatcher's thread and at the
                    // same Background priority, which waits behind any higher-priority work
                    // already queued there.
                    CDtEditorProcessMain.DispatcherForSearchWindowPreview?.Invoke(
                        new Action(delegate
                        {
                            previewWndHandle = EditorProcessMain.EditorPreviewManager.CreatePageViewerWindow(i_wndHandle).ToInt64();
                        }),
                        DispatcherPriority.Background);
                }

                return previewWndHandle;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(),
                    "Return = {0}",
                    previewWndHandle);
            }
        }

        /// <summary>
        /// Set page window parent
        /// </summary>
        /// <param name="i_wndHandle">Window hanlde</param>
        /// <param name="i_previewWindow">Preview Window type</param>
        /// <returns>Window Handle</returns>
        public long SetPageWindowParent(
            IntPtr i_wndHandle,
            DtPreviewWindow i_previewWindow)
        {
            // Stays zero when no dispatcher exists for the window type, so callers can treat zero
            // as "nothing was reparented".
            long previewWndHandle = 0;

            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(),
                    "Argument1 = {0} : Argument2 = {1}",
                    i_wndHandle,
                    i_previewWindow);

                if (i_previewWindow == DtPreviewWindow.MainWindow)
                {
                    // Reparenting runs synchronously on the owning dispatcher thread; the method
                    // waits for the handle the manager returns after attaching the page window to
                    // i_wndHandle.
                    CDtEditorProcessMain.DispatcherForBrowserWindowPreview?.Invoke(
                        new Action(delegate
                        {
                            previewWndHandle = EditorProcessMain.EditorPreviewManager.SetPageWindowParent(i_wndHandle).ToInt64();
                        }),
                        DispatcherPriority.Background);
                }
                else if (i_previewWindow == DtPreviewWindow.SearchWindow)
                {
                    // Search-window variant of the same reparenting, executed on the search-window
                    // dispatcher.
                    CDtEditorProcessMain.DispatcherForSearchWindowPreview?.Invoke(
                        new Action(delegate
                        {
                            previewWndHandle = EditorProcessMain.EditorPreviewManager.SetPageWindowParent(i_wndHandle).ToInt64();
                        }),
                        DispatcherPriority.Background);
                }

                return previewWndHandle;
            }
            finally
            {

                CDtDefines.Logger.LogFunctionEnd(
                    this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(),
                    "Return = {0}",
                    previewWndHandle);
            }
        }

        /// <summary>
        /// Create Thumbnail viewer window
        /// </summary>
        /// <param name="i_wndHandle">Window handle</param>
        /// <param name="i_previewWindow">Preview Window type</param>
        /// <returns>Thumbnail viewer window handle</returns>
        public long CreateThumbnailViewerWindow(
                IntPtr i_wndHandle,
                DtPreviewWindow i_previewWindow)
        {
            // Zero signals that no thumbnail viewer was created, either because the dispatcher is
            // missing or because the window type matched neither branch.
            long thumbnailViewerWndHandle = 0;

            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(),
                    "Argument1 = {0} : Argument2 = {1}",
                    i_wndHandle,
                    i_previewWindow);

                if (i_previewWindow == DtPreviewWindow.MainWindow)
                {
                    // The thumbnail viewer is built on the main preview dispatcher and the method
                    // blocks on Invoke until its handle is available.
                    CDtEditorProcessMain.DispatcherForBrowserWindowPreview?.Invoke(
                        new Action(delegate
                        {
                            thumbnailViewerWndHandle = EditorProcessMain.EditorPreviewManager.CreateThumbnailViewerWindow(i_wndHandle).ToInt64();
                        }),
                        DispatcherPriority.Background);
                }
                else if (i_previewWindow == DtPreviewWindow.SearchWindow)
                {
                    // Search-window counterpart; the Background priority means creation waits
                    // until input and normal-priority work queued on that dispatcher has been
                    // processed.
                    CDtEditorProcessMain.DispatcherForSearchWindowPreview?.Invoke(
                        new Action(delegate
                        {
                            thumbnailViewerWndHandle = EditorProcessMain.EditorPreviewManager.CreateThumbnailViewerWindow(i_wndHandle).ToInt64();
                        }),
                        DispatcherPriority.Background);
                }

                return thumbnailViewerWndHandle;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(),
                    "Return = {0}",
                    thumbnailViewerWndHandle);
            }
        }

        /// <summary>
        /// Set thumbnail window parent
        /// </summary>
        /// <param name="i_wndHandle">Window handle</param>
        /// <param name="i_previewWindow">Preview Window type</param>
        /// <returns>Thumbnail viewer window handle</returns>
        public long SetThumbnailWindowParent(
            IntPtr i_wndHandle,
            DtPreviewWindow i_previewWindow)
        {
            // Zero is returned on the same conditions as the other window calls: missing
            // dispatcher or unhandled window type.
            long thumbnailViewerWndHandle = 0;

            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(),
                    "Argument1 = {0} : Argument2 = {1}",
                    i_wndHandle,
                    i_previewWindow);

                if (i_previewWindow == DtPreviewWindow.MainWindow)
                {
                    // The parent change is applied synchronously on the dispatcher thread, and the
                    // handle the manager reports is converted to long for the remote caller.
                    CDtEditorProcessMain.DispatcherForBrowserWindowPreview?.Invoke(
                        new Action(delegate
                        {
                            thumbnailViewerWndHandle = EditorProcessMain.EditorPreviewManager.SetThumbnailWindowParent(i_wndHandle).ToInt64();
                        }),
                        DispatcherPriority.Background);
                }
                else if (i_previewWindow == DtPreviewWindow.SearchWindow)
                {
                    // Same parent change for the search window, on its own dispatcher.
                    CDtEditorProcessMain.DispatcherForSearchWindowPreview?.Invoke(
                        new Action(delegate
                        {
                            thumbnailViewerWndHandle = EditorProcessMain.EditorPreviewManager.SetThumbnailWindowParent(i_wndHandle).ToInt64();
                        }),
                        DispatcherPriority.Background);
                }

                return thumbnailViewerWndHandle;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(),
                    "Return = {0}",
                    thumbnailViewerWndHandle);
            }
        }

        /// <summary>
        /// Show preview
        /// </summary>
        /// <param name="i_filePath">Target file path.</param>
        /// <param name="i_saveFilePath">Edit file path.</param>
        /// <param name="i_libraryFilePath">Library file path.</param>
        /// <param name="i_selectPages">Selected page indexes.</param>
        /// <param name="i_verticalOffset">Vertical offset of thumbnail viewer.</param>
        /// <param name="i_horizontalOffset">Horizontal offset of thumbnail viewer.</param>
        /// <param name="i_windowSize">Window size.</param>
        /// <param name="i_previewSettingData">Preview Setting Data</param>
        /// <param name="i_canUpload">Send possible</param>
        /// <param name="i_isReplyNumberLibrary">Whether it is a reply number library</param>
        /// <param name="i_previewWindow">Preview Window type</param>
        /// <param name="i_ownerHandle">Owner window handle</param>
        /// <returns>Result</returns>
        public CDtIpcResultData ShowPreview(
            string i_filePath,
            string i_saveFilePath,
            string i_libraryFilePath,
            IList<int> i_selectPages,
            double i_verticalOffset,
            double i_horizontalOffset,
            Size i_windowSize,
            CDtPreviewSettingData i_previewSettingData,
            bool i_canUpload,
            DtPreviewWindow i_previewWindow,
            IntPtr i_ownerHandle,
            bool i_isReplyNumberLibrary)
        {
            // Null is returned when no matching dispatcher exists or the window type is not one of
            // the two handled values.
            CDtIpcResultData result = null;

            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(),
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5} : Argument7 = {6} : Argument8 = {7} : Argument9 = {8} : Argument10 = {9}",
                    i_filePath,
                    i_saveFilePath,
                    i_libraryFilePath,
                    i_selectPages,
                    i_verticalOffset,
                    i_horizontalOffset,
                    i_windowSize,
                    i_previewSettingData,
                    i_canUpload,
                    i_previewWindow);

                if (i_previewWindow == DtPreviewWindow.MainWindow)
                {
                    // The cancel request is cleared on the calling thread before the preview is
                    // dispatched, so a CancelPreview arriving after this point is handled as a new
                    // request and not as a repeat of an earlier one.
                    EditorProcessMain.EditorPreviewManager.PreviewCancelRequest = false;

                    // Invoke at Background priority blocks until the preview has been produced, so
                    // the result assigned inside the delegate is the one returned to the remote
                    // caller.
                    CDtEditorProcessMain.DispatcherForBrowserWindowPreview?.Invoke(
                        new Action(
                            delegate
                            {
                                try
                                {
                                    // The flag is raised on the dispatcher thread only while
                                    // ShowPreview runs and is lowered in finally even if it
                                    // throws. CancelPreview reads it from the remoting thread,
                                    // which is why the field is volatile.
                                    this.m_showPreviewInvokeExecuting = true;
                                    result = EditorProcessMain.EditorPreviewManager.ShowPreview(
                                        i_filePath,
                                        i_saveFilePath,
                                        i_libraryFilePath,
                                        i_selectPages,
                                        i_verticalOffset,
                                        i_horizontalOffset,
                                        i_windowSize,
                                        i_previewSettingData,
                                        i_canUpload,
                                        i_ownerHandle,
                                        i_isReplyNumberLibrary);
                                }
                                finally
                                {
                                    this.m_showPreviewInvokeExecuting = false;
                                }
                            }),
                        DispatcherPriority.Background);
                }
                else if (i_previewWindow == DtPreviewWindow.SearchWindow)
                {
                    // Search-window path: the cancel flag is reset on
                    // EditorPreviewManagerForSearch, then the preview runs blocking on the search
                    // dispatcher.
                    EditorProcessMain.EditorPreviewManagerForSearch.PreviewCancelRequest = false;

                    CDtEditorProcessMain.DispatcherForSearchWindowPreview?.Invoke(
                        new Action(
                            delegate
                            {
                                try
                                {
                                    // One flag serves both windows, so a search preview in
                                    // progress also makes a main-window CancelPreview take the
                                    // running-preview path, and the reverse.
                                    this.m_showPreviewInvokeExecuting = true;
                                    result = EditorProcessMain.EditorPreviewManager.ShowPreview(
                                        i_filePath,
                                        i_saveFilePath,
                                        i_libraryFilePath,
                                        i_selectPages,
                                        i_verticalOffset,
                                        i_horizontalOffset,
                                        i_windowSize,
                                        i_previewSettingData,
                                        i_canUpload,
                                        i_ownerHandle,
                                        i_isReplyNumberLibrary);
                                }
                                finally
                                {
                                    this.m_showPreviewInvokeExecuting = false;
                                }
                            }),
                        DispatcherPriority.Background);
                }

                return result;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(),
                    "Return = {0}",
                    result);
            }
        }

        /// <summary>
        /// Cancel preview.
        /// </summary>
        /// <param name="i_previewWindow">Preview window type</param>
        /// <returns>Result</returns>
        public CDtIpcResultData CancelPreview(DtPreviewWindow i_previewWindow)
        {
            CDtIpcResultData ipcResultData = null;

            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(),
                    "Argument1 = {0}",
                    i_previewWindow);

                // Selects the manager whose cancel state is checked and whose CancelEventHandler
                // is used, according to the window type.
                CDtEditorPreviewManager EditorPreviewManager = null;
                if (i_previewWindow == DtPreviewWindow.MainWindow)
                {
                    EditorPreviewManager = EditorProcessMain.EditorPreviewManager;
                }
                else if (i_previewWindow == DtPreviewWindow.SearchWindow)
                {
                    EditorPreviewManager = EditorProcessMain.EditorPreviewManagerForSearch;
                }

                // The cache's own cancel flag is raised first, on this remoting thread, without
                // waiting for any dispatcher; it is skipped when no preview data has been cached
                // yet.
                if (EditorPreviewManager.PreviewDataCache != null)
                {
                    EditorPreviewManager.PreviewDataCache.PreviewCancelRequest = true;
                }

                // A cancel already pending means CancelPreview ran since the last ShowPreview
                // reset. The repeat returns a fresh Cancel result at once without calling the
                // handler again. Example: two CancelPreview calls with no ShowPreview between
                // them; the first runs CancelEventHandler, the second ends here.
                if (EditorPreviewManager.PreviewCancelRequest)
                {
                    ipcResultData = new CDtIpcResultData();
                    ipcResultData.Result = DtResultType.Cancel;
                    return ipcResultData;
                }

                // Marked before the handler is dispatched, so a further cancel arriving while this
                // one is still being processed hits the early return above.
                EditorPreviewManager.PreviewCancelRequest = true;

                // While ShowPreview's delegate is executing, the handler is sent with Invoke at
                // Normal priority, above the Background priority used for previews, so it is taken
                // ahead of queued preview work on that dispatcher.
                if (this.m_showPreviewInvokeExecuting)
                {
                    if (i_previewWindow == DtPreviewWindow.MainWindow)
                    {
                        CDtEditorProcessMain.DispatcherForBrowserWindowPreview?.Invoke(
                            new Action(delegate
                            {
                                ipcResultData = EditorPreviewManager.CancelEventHandler();
                            }),
                            DispatcherPriority.Normal);
                    }
                    else if (i_previewWindow == DtPreviewWindow.SearchWindow)
                    {
                        CDtEditorProcessMain.DispatcherForSearchWindowPreview?.Invoke(
                            new Action(delegate
                            {
                                ipcResultData = EditorPreviewManager.CancelEventHandler();
                            }),
                            DispatcherPriority.Normal);
                    }
                }
                else
                {
                    // With no preview running, the handler goes through
                    // CDtBrowserUtility.ExecuteFunctionOfPossibleDeadlock, which receives the
                    // window's dispatcher and CancelEventHandler and supplies the returned result.
                    if (i_previewWindow == DtPreviewWindow.MainWindow)
                    {
                        ipcResultData = CDtBrowserUtility.ExecuteFunctionOfPossibleDeadlock(
                                    CDtEditorProcessMain.DispatcherForBrowserWindowPreview,
                                    EditorPreviewManager.CancelEventHandler);
                    }
                    else if (i_previewWindow == DtPreviewWindow.SearchWindow)
                    {
                        ipcResultData = CDtBrowserUtility.ExecuteFunctionOfPossibleDeadlock(
                                    CDtEditorProcessMain.DispatcherForSearchWindowPreview,
                                    EditorPreviewManager.CancelEventHandler);
                    }
                }

                return ipcResultData;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(),
                    "Return = {0}",
                    ipcResultData);
            }
        }

        /// <summary>
        /// Preview viewer changed.
        /// </summary>
        /// <param name="i_previewViewerType">Preview viewer type.</param>
        /// <param name="i_selectPages">Selected pages.</param>
        /// <param name="i_rotateAngleType">Rotate angle type.</param>
        /// <param name="i_isFocus">Whether the focus is possible</param>
        /// <param name="i_previewWindow">Preview window type</param>
        /// <returns>Result</returns>
        public CDtIpcResultData ChangePreviewViewer(
            DtPreviewViewerType i_previewViewerType,
            IList<int> i_selectPages,
            int i_rotateAngleType,
            bool i_isFocus,
            DtPreviewWindow i_previewWindow)
        {
            // Starts as a fresh result object, which is what the caller receives: BeginInvoke only
            // queues the change and the method returns without awaiting it, so the manager's own
            // result is assigned to the local only afterwards.
            var ipcResultData = new CDtIpcResultData();

            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(),
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}",
                    i_previewViewerType,
                    i_selectPages,
                    i_rotateAngleType,
                    i_isFocus,
                    i_previewWindow);

                if (i_previewWindow == DtPreviewWindow.MainWindow)
                {
                    // Normal priority lets the viewer change run ahead of Background-priority
                    // preview work already queued on the main preview dispatcher.
                    CDtEditorProcessMain.DispatcherForBrowserWindowPreview?.BeginInvoke(
                        new Action(delegate
                        {
                            ipcResultData = EditorProcessMain.EditorPreviewManager.ChangePreviewViewer(i_previewViewerType, i_selectPages, i_rotateAngleType, i_isFocus);
                        }),
                        DispatcherPriority.Normal);
                }
                else if (i_previewWindow == DtPreviewWindow.SearchWindow)
                {
                    // Search-window counterpart, also queued without waiting.
                    CDtEditorProcessMain.DispatcherForSearchWindowPreview?.BeginInvoke(
                        new Action(delegate
                        {
                            ipcResultData = EditorProcessMain.EditorPreviewManager.ChangePreviewViewer(i_previewViewerType, i_selectPages, i_rotateAngleType, i_isFocus);
                        }),
                        DispatcherPriority.Normal);
                }

                return ipcResultData;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(),
                    "Return = {0}",
                    ipcResultData);
            }
        }

        /// <summary>
        /// Change preview TabOrder.
        /// </summary>
        /// <param name="i_focusNavigationDirection">The focus navigation direction.</param>
        /// <param name="i_previewWindow">Preview window type</param>
        /// <returns>Result</returns>
        public CDtIpcResultData SetTabOrder(
            FocusNavigationDirection i_focusNavigationDirection,
            DtPreviewWindow i_previewWindow)
        {
            // The queued SetTabOrder is not awaited, so the value returned is whatever this local
            // holds at return time, normally still null.
            CDtIpcResultData ipcResultData = null;

            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(),
                    "Argument1 = {0} : Argument2 = {1}",
                    i_focusNavigationDirection,
                    i_previewWindow);

                if (i_previewWindow == DtPreviewWindow.MainWindow)
                {
                    // Input priority places the focus move alongside user input, ahead of Normal
                    // and Background work on the dispatcher.
                    CDtEditorProcessMain.DispatcherForBrowserWindowPreview?.BeginInvoke(
                        new Action(delegate
                        {
                            ipcResultData = EditorProcessMain.EditorPreviewManager.SetTabOrder(i_focusNavigationDirection);
                        }),
                        DispatcherPriority.Input);
                }
                else if (i_previewWindow == DtPreviewWindow.SearchWindow)
                {
                    CDtEditorProcessMain.DispatcherForSearchWindowPreview?.BeginInvoke(
                        new Action(delegate
                        {
                            ipcResultData = EditorProcessMain.EditorPreviewManager.SetTabOrder(i_focusNavigationDirection);
                        }),
                        DispatcherPriority.Input);
                }

                return ipcResultData;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(),
                    "Return = {0}",
                    ipcResultData);
            }
        }

        /// <summary>
        /// Process status is check in shutdown management.
        /// </summary>
        /// <returns>Result</returns>
        public bool ProcessStatusCheck()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());

                // A drag-and-drop in progress makes the check fail and also flags the drag for
                // cancellation; a later check returns true once IsDoingDragDrop has cleared.
                if (CDtDragDropManager.GetInstance().IsDoingDragDrop)
                {
                    // Cancel drag
                    CDtDragDropManager.GetInstance().IsDragCancel = true;
                    return false;
                }
                else
                {
                    return true;
                }
            }
            finally
            {
                // The end log records no return value here because both return points are inside
                // the try block.
                CDtDefines.Logger.LogFunctionEnd(
                    this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(),
                    string.Empty);
            }
        }

        /// <summary>
        /// Set mouse cursor
        /// </summary>
        /// <param name="i_settingCursor">Setting cursor type.</param>
        /// <param name="i_previewWindow">Preview window type</param>
        /// <returns>Result</returns>
        public CDtIpcResultData SetMouseCursor(string i_settingCursor, DtPreviewWindow i_previewWindow)
        {
            // Unlike the other members, this one writes no start or end log.
            CDtIpcResultData ipcResultData = null;
            // Any value other than the two recognized cursor names, including null or empty,
            // leaves the application's DefaultCursor selected.
            Cursor settingCursor = EditorProcessMain.DefaultCursor;

            if (!string.IsNullOrEmpty(i_settingCursor))
            {
                // Names are matched against the text of the WPF stock cursors' ToString, ignoring
                // case. For example, a string equal to Cursors.Wait.ToString() but in lowercase
                // still selects Cursors.Wait.
                if (Cursors.Wait.ToString().Equals(i_settingCursor, StringComparison.OrdinalIgnoreCase))
                {
                    settingCursor = Cursors.Wait;
                }
                else if (Cursors.AppStarting.ToString().Equals(i_settingCursor, StringComparison.OrdinalIgnoreCase))
                {
                    settingCursor = Cursors.AppStarting;
                }
            }

            // The cursor is resolved on the calling thread, then applied on the preview dispatcher
            // without waiting, so the returned value is not the manager's result.
            if (i_previewWindow == DtPreviewWindow.MainWindow)
            {
                CDtEditorProcessMain.DispatcherForBrowserWindowPreview?.BeginInvoke(
                    new Action(delegate
                    {
                        ipcResultData = EditorProcessMain.EditorPreviewManager.SetMouseCursor(settingCursor);
                    }),
                    DispatcherPriority.Normal);
            }
            else if (i_previewWindow == DtPreviewWindow.SearchWindow)
            {
                CDtEditorProcessMain.DispatcherForSearchWindowPreview?.BeginInvoke(
                    new Action(delegate
                    {
                        ipcResultData = EditorProcessMain.EditorPreviewManager.SetMouseCursor(settingCursor);
                    }),
                    DispatcherPriority.Normal);
            }

            return ipcResultData;
        }

        /// <summary>
        /// Set the result of the zoom setting dialog.
        /// </summary>
        /// <param name="i_newZoom">New zoom value.</param>
        /// <param name="i_newZoomSettingType">New zoom settingType value.</param>
        /// <param name="i_browserDialogResult">Result</param>
        /// <param name="i_previewWindow">Preview window type</param>
        /// <returns>Result</returns>
        public CDtIpcResultData SetShowZoomSettingDialogResult(
            int i_newZoom,
            DtZoomSettingType i_newZoomSettingType,
            DtBrowserDialogResult i_browserDialogResult,
            DtPreviewWindow i_previewWindow)
        {
            // Returned before the queued zoom update runs, so it does not carry the manager's
            // result.
            CDtIpcResultData ipcResultData = null;

            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(),
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}",
                    i_newZoom,
                    i_newZoomSettingType,
                    i_browserDialogResult,
                    i_previewWindow);

                if (i_previewWindow == DtPreviewWindow.MainWindow)
                {
                    // Send is the highest dispatcher priority, so the dialog result is processed
                    // before any other queued work on that thread, though this call still returns
                    // without waiting.
                    CDtEditorProcessMain.DispatcherForBrowserWindowPreview?.BeginInvoke(
                        new Action(delegate
                        {
                            ipcResultData = EditorProcessMain.EditorPreviewManager.SetShowZoomSettingDialogResult(i_newZoom, i_newZoomSettingType, i_browserDialogResult);
                        }),
                        DispatcherPriority.Send);
                }
                else if (i_previewWindow == DtPreviewWindow.SearchWindow)
                {
                    CDtEditorProcessMain.DispatcherForSearchWindowPreview?.BeginInvoke(
                        new Action(delegate
                        {
                            ipcResultData = EditorProcessMain.EditorPreviewManager.SetShowZoomSettingDialogResult(i_newZoom, i_newZoomSettingType, i_browserDialogResult);
                        }),
                        DispatcherPriority.Send);
                }

                return ipcResultData;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(),
                    "Return = {0}",
                    ipcResultData);
            }
        }

        /// <summary>
        /// Whether the popup of zoom is open.
        /// </summary>
        /// <param name="i_previewWindow">Preview window type</param>
        /// <returns>True if the popup is open.</returns>
        public bool IsOpenPopupZoomLabel(DtPreviewWindow i_previewWindow)
        {
            // False is returned both when no preview cache exists and when the cache reports the
            // popup closed.
            var result = false;
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(),
                    "Argument1 = {0}",
                    i_previewWindow);

                // State is read directly on this remoting thread; no dispatcher is involved.
                CDtEditorPreviewManager EditorPreviewManager = null;
                if (i_previewWindow == DtPreviewWindow.MainWindow)
                {
                    EditorPreviewManager = EditorProcessMain.EditorPreviewManager;
                }
                else if (i_previewWindow == DtPreviewWindow.SearchWindow)
                {
                    EditorPreviewManager = EditorProcessMain.EditorPreviewManagerForSearch;
                }

                // With no preview cache yet, the zoom popup is treated as closed.
                if (EditorPreviewManager.PreviewDataCache == null)
                {
                    result = false;
                    return result;
                }

                // The answer comes from the cache's IsOpenPopupZoomLevel value as it stands at the
                // moment of the call.
                result = EditorPreviewManager.PreviewDataCache.IsOpenPopupZoomLevel;
                return result;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(),
                    "Return = {0}",
                    result);
            }
        }

        /// <summary>
        /// Divide pdf page
        /// </summary>
        /// <param name="i_targetFilePath">Save file path.</param>
        /// <param name="i_cacheFilePath">Cache file path.</param>
        /// <param name="i_cacheFolderPath">Cache folder path.</param>
        /// <returns>Result</returns>
        public CDtIpcResultData DividePdfPage(string i_targetFilePath, string i_cacheFilePath, string i_cacheFolderPath)
        {
            CDtIpcResultData result = null;

            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(),
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
                    i_targetFilePath,
                    i_cacheFilePath,
                    i_cacheFolderPath);

                // Runs synchronously on the remoting thread rather than on a preview dispatcher,
                // always against the main-window preview manager, and returns the handler's result
                // unchanged.
                result = EditorProcessMain.EditorPreviewManager.DivideEventHandler(i_targetFilePath, i_cacheFilePath, i_cacheFolderPath);
                return result;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(),
                    "Return = {0}",
                    result);
            }
        }

        /// <summary>
        /// Extract pdf page
        /// </summary>
        /// <param name="i_targetFilePath">Save file path.</param>
        /// <param name="i_cacheFilePath">Cache file path.</param>
        /// <param name="i_cacheFolderPath">Cache folder path.</param>
        /// <returns>Result</returns>
        public CDtIpcResultData ExtractPdfPage(string i_targetFilePath, string i_cacheFilePath, string i_cacheFolderPath)
        {
            CDtIpcResultData result = null;

            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(),
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
                    i_targetFilePath,
                    i_cacheFilePath,
                    i_cacheFolderPath);

                // Extraction takes the same three paths as division and likewise runs on the
                // calling thread, blocking until the handler returns.
                result = EditorProcessMain.EditorPreviewManager.ExtractEventHandler(i_targetFilePath, i_cacheFilePath, i_cacheFolderPath);
                return result;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(),
                    "Return = {0}",
                    result);
            }
        }

        /// <summary>
        /// Copy pdf page
        /// </summary>
        /// <param name="i_targetFilePath">Save file path.</param>
        /// <param name="i_cacheFilePath">Cache file path.</param>
        /// <param name="i_cacheFolderPath">Cache folder path.</param>
        /// <returns>Result</returns>
        public CDtIpcResultData CopyPdfPage(string i_targetFilePath, string i_cacheFilePath, string i_cacheFolderPath)
        {
            CDtIpcResultData result = null;

            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(),
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
                    i_targetFilePath,
                    i_cacheFilePath,
                    i_cacheFolderPath);

                // Copying is forwarded the same way; the handler decides how the target, cache
                // file and cache folder are used.
                result = EditorProcessMain.EditorPreviewManager.CopyEventHandler(i_targetFilePath, i_cacheFilePath, i_cacheFolderPath);
                return result;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(),
                    "Return = {0}",
                    result);
            }
        }

        /// <summary>
        /// Delete pdf page
        /// </summary>
        /// <param name="i_targetFilePath">Target file path.</param>
        /// <param name="i_cacheFilePath">Cache file path.</param>
        /// <returns>Result</returns>
        public CDtIpcResultData DeletePdfPage(string i_targetFilePath, string i_cacheFilePath)
        {
            CDtIpcResultData result = null;

            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(),
                    "Argument1 = {0} : Argument2 = {1}",
                    i_targetFilePath,
                    i_cacheFilePath);

                // Deletion takes only the target and cache file paths; no folder is involved,
                // unlike the divide, extract and copy calls.
                result = EditorProcessMain.EditorPreviewManager.DeleteEventHandler(i_targetFilePath, i_cacheFilePath);
                return result;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(),
                    "Return = {0}",
                    result);
            }
        }

        /// <summary>
        /// Export specified pages.
        /// </summary>
        /// <param name="i_targetFilePath">Target file path.</param>
        /// <param name="i_cacheFilePath">Cache file path.</param>
        /// <param name="i_exportFolderPath">Export folder path.</param>
        /// <returns>Result</returns>
        public CDtIpcResultData ExportPdfPage(string i_targetFilePath, string i_cacheFilePath, string i_exportFolderPath)
        {
            CDtIpcResultData result = null;

            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(),
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
                    i_targetFilePath,
                    i_cacheFilePath,
                    i_exportFolderPath);

                // Export writes into i_exportFolderPath through the main preview manager's
                // handler, synchronously on this thread.
                result = EditorProcessMain.EditorPreviewManager.ExportPagesEventHandler(i_targetFilePath, i_cacheFilePath, i_exportFolderPath);
                return result;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(),
                    "Return = {0}",
                    result);
            }
        }

        /// <summary>
        /// Rotate pdf page
        /// </summary>
        /// <param name="i_pageIndexes">Pages index.</param>
        /// <param name="i_angle">Rotate angle.</param>
        /// <returns>Result</returns>
        public CDtIpcResultData RotatePdfPage(IList<int> i_pageIndexes, Selnevel.elroVo.DocumentModel.DesktopDocumentModel.DtRotateAngle i_angle)
        {
            CDtIpcResultData result = null;

            try
            {
                // Only the page indexes are logged; the rotation angle is passed through without
                // being recorded.
                CDtDefines.Logger.LogFunctionStart(
                    this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(),
                    "Argument1 = {0}",
                    i_pageIndexes);

                // The page list and angle go unchanged to RotateEventHandler, which returns the
                // result sent back to the caller.
                result = EditorProcessMain.EditorPreviewManager.RotateEventHandler(i_pageIndexes, i_angle);
                return result;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(),
                    "Return = {0}",
                    result);
            }
        }

        /// <summary>
        /// Reverse pdf page
        /// </summary>
        /// <returns>Result</returns>
        public CDtIpcResultData ReversePdfPage()
        {
            CDtIpcResultData result = null;

            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());

                // Takes no arguments; the page order affected is whatever the main preview manager
                // currently holds.
                result = EditorProcessMain.EditorPreviewManager.ReversePagesEventHandler();
                return result;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(),
                    "Return = {0}",
                    result);
            }
        }

        /// <summary>
        /// Plan the editing.
        /// </summary>
        /// <param name="i_editPreviewInformation">The infomation of preview editing.</param>
        /// <returns>Result</returns>
        public CDtIpcResultData EditStart(CDtEditPreviewInfomation i_editPreviewInformation)
        {
            CDtIpcResultData result = null;

            try
            {
                // ToString is called only on a non-null argument, so a null information object is
                // logged as null instead of throwing before the edit starts.
                CDtDefines.Logger.LogFunctionStart(
                    this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(),
                    "Argument1 = {0}",
                    (i_editPreviewInformation != null) ? i_editPreviewInformation.ToString() : null);

                // The edit start is forwarded synchronously to the main preview manager on the
                // remoting thread.
                result = EditorProcessMain.EditorPreviewManager.EditStart(i_editPreviewInformation);
                return result;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(),
                    "Return = {0}",
                    result);
            }
        }

        /// <summary>
        /// Edit preview.
        /// </summary>
        /// <param name="i_previewEditType">Preview edit type.</param>
        /// <returns>Result</returns>
        public CDtIpcResultData Edit(DtPreviewEditType i_previewEditType)
        {
            CDtIpcResultData result = null;

            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(),
                    "Argument1 = {0}",
                    i_previewEditType);

                // The requested edit type is forwarded together with a fixed true flag, and the
                // manager's result is returned as is.
                result = EditorProcessMain.EditorPreviewManager.Edit(i_previewEditType, true);
                return result;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(),
                    "Return = {0}",
                    result);
            }
        }

        /// <summary>
        /// Undo preview.
        /// </summary>
        /// <returns>Result</returns>
        public CDtIpcResultData Undo()
        {
            CDtIpcResultData result = null;

            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());

                // Undo and Redo both act on the main preview manager's state and run on the
                // calling thread, not on a dispatcher.
                result = EditorProcessMain.EditorPreviewManager.Undo();
                return result;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(),
                    "Return = {0}",
                    result);
            }
        }

        /// <summary>
        /// Redo preview.
        /// </summary>
        /// <returns>Result</returns>
        public CDtIpcResultData Redo()
        {
            CDtIpcResultData result = null;

            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());

                // Forwarded the same way as Undo; the result of the manager's Redo is returned
                // directly.
                result = EditorProcessMain.EditorPreviewManager.Redo();
                return result;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(),
                    "Return = {0}",
                    result);
            }
        }

        /// <summary>
        /// Scroll to selected page.
        /// </summary>
        public void ScrollToSelectPage()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());

                // No result is returned, so the caller only learns of failure if the manager
                // throws.
                EditorProcessMain.EditorPreviewManager.ScrollToSelectPage();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// Open editor.
        /// </summary>
        /// <param name="i_startupInformation">The start up information.</param>
        /// <param name="i_saveFilePath">Save file path.</param>
        /// <returns>Result</returns>
        public CDtIpcResultData OpenEditor(CDtStartupInformation i_startupInformation, string i_saveFilePath)
        {
            // Null is returned if the dispatcher for the selected window is missing and no open
            // call runs.
            CDtIpcResultData ipcResultData = null;
            try
            {
                CDtDefines.Logger.LogPerformance(
                    "Initialization start");

                // The performance marker is written before the function-start log so that the
                // initialization timing covers the whole open sequence.
                CDtDefines.Logger.LogFunctionStart(
                    this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(),
                    "Argument1 = {0} : Argument2 = {1}",
                    i_startupInformation,
                    i_saveFilePath);

                // Defaults to the main window; only a wrapper found for a non-empty open path can
                // change it.
                DtPreviewWindow previewWindow = DtPreviewWindow.MainWindow;
                // The wrapper lookup runs synchronously on the application dispatcher, and its
                // outcome decides which dispatcher opens the editor below.
                Application.Current.Dispatcher.Invoke(new Action(
                    delegate
                    {
                        try
                        {
                            string libraryFilePath = string.Empty;
                            int docuemntId = 0;

                            // An empty or null OpenFilePath skips the lookup, so such a start
                            // always opens in the main window.
                            if (!string.IsNullOrEmpty(i_startupInformation.OpenFilePath))
                            {
                                libraryFilePath = CDtDMSFileData.GetLibraryFilePath(i_startupInformation.DMSFileData);
                                docuemntId = CDtDMSFileData.GetT4DocumentID(i_startupInformation.DMSFileData);
                                // The library path and document id taken from the DMS file data
                                // are passed to GetWrapper in PreviewEdit mode. The wrapper's own
                                // PreviewWindowType then selects the window, and a null wrapper
                                // keeps the main window.
                                CDtDesktopDocumentModelWrapper wrapper = EditorProcessMain.ModelWrapperManager.GetWrapper(i_startupInformation.OpenFilePath, i_saveFilePath, libraryFilePath, docuemntId, DtDocumentUsageMode.PreviewEdit, DtPreviewWindow.MainWindow, false);
                                if (wrapper != null)
                                {
                                    previewWindow = wrapper.PreviewWindowType;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // Any failure during the lookup, including a null startup information
                            // object, is logged and swallowed, leaving the main window selected so
                            // that opening still proceeds.
                            CDtDefines.Logger.LogErrorException(ex);
                        }
                    }));

                if (previewWindow == DtPreviewWindow.MainWindow)
                {
                    // The main window falls back to the application dispatcher when the
                    // browser-preview dispatcher has not been started, so opening there does not
                    // require StartPreviewDispatcher.
                    if (CDtEditorProcessMain.DispatcherForBrowserWindowPreview != null)
                    {
                        CDtEditorProcessMain.DispatcherForBrowserWindowPreview.Invoke(
                            new Action(delegate
                            {
                                ipcResultData = EditorProcessMain.EditorManager.OpenEditor(i_startupInformation, i_saveFilePath, previewWindow);
                            }));
                    }
                    else
                    {
                        Application.Current.Dispatcher.Invoke(
                            new Action(delegate
                            {
                                ipcResultData = EditorProcessMain.EditorManager.OpenEditor(i_startupInformation, i_saveFilePath, previewWindow);
                            }));
                    }
                }
                else if (previewWindow == DtPreviewWindow.SearchWindow)
                {
                    // The search window has no fallback: without its dispatcher the editor is not
                    // opened and null is returned.
                    CDtEditorProcessMain.DispatcherForSearchWindowPreview?.Invoke(
                        new Action(delegate
                        {
                            ipcResultData = EditorProcessMain.EditorManager.OpenEditor(i_startupInformation, i_saveFilePath, previewWindow);
                        }));
                }

                return ipcResultData;
            }
            finally
            {
                // The command-line launch request counter is reset on every exit, including thrown
                // exceptions, before the end log is written.
                CDtOutputManager.ResetCommandLineLaunchRequestCounter();

                CDtDefines.Logger.LogFunctionEnd(
                    this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(),
                    "Return = {0}",
                    ipcResultData);
            }
        }

        /// <summary>
        /// Gets a value indicating whether editor is opened.
        /// </summary>
        /// <param name="i_libraryFilePath">Library file path.</param>
        /// <param name="i_documentFilePath">Document file path.</param>
        /// <returns>Result</returns>
        public bool GetIsEditorOpened(string i_libraryFilePath, string i_documentFilePath)
        {
            bool result = false;

            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(),
                    "Argument1 = {0} : Argument2 = {1}",
                    i_libraryFilePath,
                    i_documentFilePath);

                // The check is made by the editor manager on the remoting thread without passing
                // through any dispatcher.
                result = EditorProcessMain.EditorManager.GetEditorOpened(i_libraryFilePath, i_documentFilePath);
                return result;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(),
                    "Return = {0}",
                    result);
            }
        }

        /// <summary>
        /// Disconnect library.
        /// </summary>
        /// <param name="i_libraryRootPath">Library root path.</param>
        /// <param name="i_libraryPath">Library path.</param>
        public void DisconnectLibrary(string i_libraryRootPath, string i_libraryPath)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(),
                    "Argument1 = {0} : Argument2 = {1}",
                    i_libraryRootPath,
                    i_libraryPath);

                // Disconnection is delegated to the application object, which receives both the
                // library root path and the library path unchanged.
                EditorProcessMain.DisconnectLibrary(i_libraryRootPath, i_libraryPath);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// Reset Output Bar Shortcut Key .
        /// </summary>
        public void ReloadOutputBarShortcutKey()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());

                // The output bar shortcut keys are reloaded by the application object; this method
                // adds only logging around the call.
                EditorProcessMain.ReloadOutputBarShortcutKey();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// Add id to a API
        /// </summary>
        /// <param name="i_mainKey">Main key.</param>
        /// <param name="i_id">Fuction id.</param>
        public void AddOutputBarShortcutKey(Key i_mainKey, string i_id)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(),
                    "Argument1 = {0} : Argument2 = {1}",
                    i_mainKey,
                    i_id);

                // The key and function id are passed as given; handling of duplicate ids is left
                // to the application object.
                EditorProcessMain.AddOutputBarShortcutKey(i_mainKey, i_id);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// Edit a API
        /// </summary>
        /// <param name="i_mainKey">Main key.</param>
        /// <param name="i_id">Fuction id.</param>
        public void EditOutputBarShortcutKey(Key i_mainKey, string i_id)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(),
                    "Argument1 = {0} : Argument2 = {1}",
                    i_mainKey,
                    i_id);

                // The edit is forwarded with the same key and id pair as an add, and the
                // application object decides how the existing entry changes.
                EditorProcessMain.EditOutputBarShortcutKey(i_mainKey, i_id);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// Remove a API
        /// </summary>
        /// <param name="i_id">Fuction id.</param>
        public void RemoveOutputBarShortcutKey(string i_id)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(),
                    "Argument1 = {0}",
                    i_id);

                // Removal is by function id only; no key is needed to identify the entry.
                EditorProcessMain.RemoveOutputBarShortcutKey(i_id);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// IPC Output
        /// </summary>
        /// <param name="i_startupInformation">The startUp information.</param>
        /// <param name="i_licenseValided">Result of the license certification.</param>
        /// <returns>Result</returns>
        public CDtIpcResultData IpcOutput(
            CDtStartupInformation i_startupInformation,
            bool i_licenseValided)
        {
            // Starts as an empty result, replaced by the output manager's result when the call
            // succeeds.
            CDtIpcResultData ipcResultData = new CDtIpcResultData();

            // The method name is computed once and reused for both log entries instead of being
            // looked up in each one.
            string methodName = this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName();
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    methodName,
                    "Argument1 = {0} : Argument2 = {1}",
                    i_startupInformation,
                    i_licenseValided);

                // The output runs on the remoting thread. An exception propagates to the caller
                // after the end log in finally, so the return below is not reached.
                ipcResultData = CDtOutputManager.IpcOutput(i_startupInformation, i_licenseValided);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    methodName,
                    "Return = {0}",
                    ipcResultData);
            }

            // Returned outside the try block, after the end log has recorded the same result.
            return ipcResultData;
        }

        /// <summary>
        /// InitializeLifetimeService
        /// </summary>
        /// <returns>Null, so the object lives without a lease limit.</returns> 
        public override object InitializeLifetimeService()
        {
            // With no lease, the remoting infrastructure never disconnects this object on a timer,
            // so client proxies keep working without lease renewal for as long as the object stays
            // registered.
            return null;
        }

        #endregion Public methods
    }
    #endregion
}
