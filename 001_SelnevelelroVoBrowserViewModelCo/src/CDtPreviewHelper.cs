namespace Selnevel.elroVo.Browser.ViewModel.Common
{
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Library.UI;

/// <summary>
/// This class implements the function of the preview.
/// </summary>
public class CDtPreviewHelper : IDisposable
{
    /// <summary>The browser view model.</summary>
    private IDtBrowserViewModel m_browserViewModel;

    /// <summary>The state manager of the preview.</summary>
    private CDtPreviewStatusManager m_statusManager;

    /// <summary>The preview item manager.</summary>
    private CDtPreviewItemManager m_previewItemManager;

    /// <summary>The pluginManager.</summary>
    private CDtPlugInManager m_plugInManager;

    /// <summary>The type of preview window.</summary>
    private DtPreviewWindow m_windowKind = DtPreviewWindow.None;

    /// <summary>
    /// Initializes a new instance of the <see cref="CDtPreviewHelper" /> class.
    /// </summary>
    /// <param name="i_browserViewModel">The browser view model.</param>
    internal CDtPreviewHelper(IDtBrowserViewModel i_browserViewModel)
    {
        m_browserViewModel = i_browserViewModel;
        m_statusManager = CDtPreviewStatusManager.Instance;
        // The window kind is fixed here from the view model's Type. A type other than MainBrowser or
        // Search gives None.
        m_windowKind = getPreviewWindowType(i_browserViewModel);
        // The preview delay is taken once from the user settings when the helper is built. A later
        // change to the setting does not reach this instance.
        m_browserViewModel.Status.PreviewItem.DelayInterval = CDtUserSettings.PreviewPaneXmlDocument.PreviewPaneWaitTime;
    }

    /// <summary>Gets the preview item manager.</summary>
    /// <value>The item manager.</value>
    public CDtPreviewItemManager ItemManager
    {
        get
        {
            return m_previewItemManager;
        }
    }

    /// <summary>Gets the state manager of the preview.</summary>
    /// <value>The status manager.</value>
    public CDtPreviewStatusManager StatusManager
    {
        get
        {
            return m_statusManager;
        }
    }

    /// <summary>Initializes this instance.</summary>
    /// <param name="i_plugInManager">The plug-in manager.</param>
    /// <param name="i_editorProcessManager">The editor process manager.</param>
    /// <param name="i_getFilePathDelagate">The get file path delagate.</param>
    public void Initialize(CDtPlugInManager i_plugInManager, CDtEditorProcessManager i_editorProcessManager, Func<IDtViewItemInfo, string, string> i_getFilePathDelagate)
    {
        try
        {
            CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_plugInManager, i_editorProcessManager, i_getFilePathDelagate);

            // The item manager exists only after Initialize, so ItemManager returns null before
            // this call.
            m_previewItemManager = new CDtPreviewItemManager();
            m_previewItemManager.SetPreviewItem();
            m_plugInManager = i_plugInManager;

            // Initialize WebBrowser
            CDtPreviewArgs args = new CDtPreviewArgs(DtPreviewRequest.Initialize, m_windowKind, i_plugInManager, i_editorProcessManager, m_previewItemManager, i_getFilePathDelagate);
            // The initialize request carries the plug-in manager, the editor process manager, the
            // item manager and the path delegate. Later requests carry only the window kind and
            // their own fields.
            m_browserViewModel.Status.PreviewItem.Request(args);
        }
        finally
        {
            CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), null, null);
        }
    }

    /// <summary>Shows the specified target item.</summary>
    /// <param name="i_targetItem">The target item.</param>
    /// <param name="i_rootItem">The root item.</param>
    /// <param name="i_filePath">The file path.</param>
    /// <param name="i_pageList">The page list.</param>
    /// <param name="i_canUpload">If set to <c>true</c> [can upload].</param>
    public void Show(IDtViewItemInfo i_targetItem, IDtViewItemInfo i_rootItem, string i_filePath, IList<int> i_pageList, bool i_canUpload)
    {
        // Check PreviewArgs
        if (i_targetItem == null)
        {
            // Initial call
            return;
        }

        // When the pane is hidden, no request is sent and the item's status is left unchanged.
        if (m_browserViewModel.PreviewPaneVisibility != System.Windows.Visibility.Visible)
        {
            return;
        }

        CDtPreviewArgs previewArgs = new CDtPreviewArgs(DtPreviewRequest.Show, m_windowKind);

        DtPreviewCancelType type = DtPreviewCancelType.None;
        // Clicking a folder or a folder group sets the cancel type, so the preview side can tell
        // these from a file selection. Other item types keep None.
        if (i_targetItem.ViewItemType == DtFileType.Folder)
        {
            type = DtPreviewCancelType.FolderClick;
        }
        else if (i_targetItem.ViewItemType == DtFileType.FolderGroup)
        {
            type = DtPreviewCancelType.GroupClick;
        }

        previewArgs.PreviewCancelType = type;

        previewArgs.RootItem = i_rootItem;
        previewArgs.TargetItem = i_targetItem;
        previewArgs.FilePath = i_filePath;
        previewArgs.SetPageNumberList(i_pageList);
        // Zoom 0 with ZoomType None means no zoom is forced for this show.
        previewArgs.Zoom = 0;
        previewArgs.ZoomType = DtZoomSettingType.None;
        previewArgs.IsFocus = false;
        previewArgs.CanUpload = i_canUpload;

        // Display preview
        m_browserViewModel.Status.PreviewItem.Request(previewArgs);

        // Set previewItem status
        m_statusManager.UpdatePreviewStatus(
            m_browserViewModel,
            i_targetItem,
            getPreviewWindowType(m_browserViewModel),
            DtPreviewItemStatus.Displayed);
    }

    /// <summary>Shows the fax view.</summary>
    /// <param name="i_targetItem">The target item.</param>
    /// <param name="i_rootItem">The root item.</param>
    /// <param name="i_filePath">The file path.</param>
    /// <param name="i_pageList">The page list.</param>
    /// <param name="i_canUpload">If set to <c>true</c> [can upload].</param>
    /// <param name="i_recipientList">The fax recipient list.</param>
    [CLSCompliant(false)]
    public void ShowFaxView(IDtViewItemInfo i_targetItem, IDtViewItemInfo i_rootItem, string i_filePath, IList<int> i_pageList, bool i_canUpload, IList<CDtItem> i_recipientList)
    {
        // Check PreviewArgs
        if (i_targetItem == null)
        {
            // Initial call
            return;
        }

        if (m_browserViewModel.PreviewPaneVisibility != System.Windows.Visibility.Visible)
        {
            return;
        }

        // The grouped path runs only when the recipients can be grouped. Otherwise the plain Show
        // path handles the item with the same arguments.
        if (!checkFaxViewEnabled(i_recipientList))
        {
            this.Show(i_targetItem, i_rootItem, i_filePath, i_pageList, i_canUpload);
            return;
        }

        CDtGroupingPreviewArgs previewArgs = new CDtGroupingPreviewArgs(DtPreviewRequest.Show, m_windowKind);

        DtPreviewCancelType type = DtPreviewCancelType.None;
        if (i_targetItem.ViewItemType == DtFileType.Folder)
        {
            type = DtPreviewCancelType.FolderClick;
        }
        else if (i_targetItem.ViewItemType == DtFileType.FolderGroup)
        {
            type = DtPreviewCancelType.GroupClick;
        }

        previewArgs.PreviewCancelType = type;

        previewArgs.TargetItem = i_targetItem;
        previewArgs.FilePath = i_filePath;
        previewArgs.RootItem = i_rootItem;
        previewArgs.SetPageNumberList(i_pageList);
        previewArgs.Zoom = 0;
        previewArgs.ZoomType = DtZoomSettingType.None;
        previewArgs.IsFocus = false;
        previewArgs.CanUpload = i_canUpload;

        // Grouping lists are filled after the common fields and before the request, because the
        // request reads them.
        setGroupingArgs(i_recipientList, previewArgs);

        // Display preview
        m_browserViewModel.Status.PreviewItem.Request(previewArgs);

        // Set previewItem status
        m_statusManager.UpdatePreviewStatus(
            m_browserViewModel,
            i_targetItem,
            getPreviewWindowType(m_browserViewModel),
            DtPreviewItemStatus.Displayed);
    }

    /// <summary>Sets the group args.</summary>
    /// <param name="i_recipientList">The recipient list.</param>
    /// <param name="io_grpArgs">The grp args.</param>
    private static void setGroupingArgs(IList<CDtItem> i_recipientList, CDtGroupingPreviewArgs io_grpArgs)
    {
        // Get recipient list
        if (i_recipientList == null || i_recipientList.Count == 0)
        {
            return;
        }

        // Calculate the CoverSheet page & item page index.
        foreach (CDtItem faxItem in i_recipientList)
        {
            CDtFaxItem fax = faxItem as CDtFaxItem;
            if (fax != null)
            {
                io_grpArgs.GroupNameList.Add(fax.RecipientName);
                // CoverSheetIndex is one-based and the stored page index is zero-based, so 3
                // becomes 2. Zero or a negative index maps to page 0, so each recipient always
                // adds exactly one entry here, in step with GroupNameList.
                if (fax.CoverSheetIndex > 0)
                {
                    io_grpArgs.GroupPageIndexList.Add(fax.CoverSheetIndex - 1);
                }
                else
                {
                    io_grpArgs.GroupPageIndexList.Add(0);
                }
            }
        }

        // The group page count and common page count come from the last recipient in the list
        // only, not from each recipient. The loop above skips entries that are not CDtFaxItem, but
        // these casts do not.
        io_grpArgs.GroupPageCount = ((CDtFaxItem)i_recipientList[i_recipientList.Count - 1]).CoverSheetCount;
        io_grpArgs.CommonPageCount = ((CDtFaxItem)i_recipientList[i_recipientList.Count - 1]).DataCount;

        int commonPageIndex = ((CDtFaxItem)i_recipientList[i_recipientList.Count - 1]).CoverSheetIndex;
        if (commonPageIndex > 0)
        {
            // Common pages follow all cover-sheet pages, so their index is the last recipient's
            // zero-based cover-sheet index plus the cover-sheet count. For example,
            // CoverSheetIndex 5 with CoverSheetCount 2 gives (5 - 1) + 2 = 6. A non-positive index
            // skips this sum and leaves the common pages at 0.
            io_grpArgs.CommonPageIndex = (commonPageIndex - 1) + io_grpArgs.GroupPageCount;
        }
        else
        {
            io_grpArgs.CommonPageIndex = 0;
        }
    }

    /// <summary>Checks the fax view enabled.</summary>
    /// <param name="i_recipientList">The fax recipient list.</param>
    /// <returns>flag of enabled.</returns>
    private static bool checkFaxViewEnabled(IList<CDtItem> i_recipientList)
    {
        // ユーザー名集計不可の場合、単体プレビュー表示に制御する。
        if (i_recipientList != null && i_recipientList.Count == 1)
        {
            CDtFaxItem fax = i_recipientList[0] as CDtFaxItem;
            // A single recipient with no fax number cannot be grouped per user, so the caller
            // falls back to the plain single-item preview. A null or empty list still returns
            // true; setGroupingArgs then adds no groups.
            if (fax != null && string.IsNullOrEmpty(fax.RecipientNumber))
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>Cancels the preview.</summary>
    /// <param name="i_previewCancelType">The kind of cancel.</param>
    /// <param name="i_cancelTarget">Target of cancel.</param>
    /// <returns>Whether the preview display is canceled.</returns>
    private bool cancelCore(DtPreviewCancelType i_previewCancelType, IDtBrowserViewModel i_cancelTarget)
    {
        return cancelCore(i_previewCancelType, i_cancelTarget, DtPreviewRequest.Cancel);
    }

    /// <summary>Cancels the core.</summary>
    /// <param name="i_previewCancelType">The kind of cancel.</param>
    /// <param name="i_cancelTarget">Target of cancel.</param>
    /// <param name="i_previewRequest">The preview request.</param>
    /// <returns>Whether the preview display is canceled.</returns>
    private bool cancelCore(DtPreviewCancelType i_previewCancelType, IDtBrowserViewModel i_cancelTarget, DtPreviewRequest i_previewRequest)
    {
        DtPreviewWindow pw = getPreviewWindowType(i_cancelTarget);

        // The item is taken before the request is sent, so the status update below is recorded
        // against the item that was selected when the cancel was issued.
        IDtViewItemInfo itemInfo = this.GetPreviewItem(pw, false);

        // Request cancel
        CDtPreviewArgs previewArgs = new CDtPreviewArgs(i_previewRequest, pw);
        previewArgs.PreviewCancelType = i_previewCancelType;
        i_cancelTarget.Status.PreviewItem.Request(previewArgs);

        // Set status of preview
        DtPreviewItemStatus status = m_statusManager.GetPreviewItemStatus(itemInfo, pw);
        // Terminate and Disable always leave the item Disable. Any other cancel type leaves
        // PreviewClosed when that window's pane is hidden, or None when it is visible. The status
        // read above is always replaced.
        if (i_previewCancelType.Equals(DtPreviewCancelType.Terminate) || i_previewCancelType.Equals(DtPreviewCancelType.Disable))
        {
            status = DtPreviewItemStatus.Disable;
        }
        else
        {
            if (!i_cancelTarget.PreviewPaneVisibility.Equals(Visibility.Visible))
            {
                status = DtPreviewItemStatus.PreviewClosed;
            }
            else
            {
                status = DtPreviewItemStatus.NONE;
            }
        }

        m_statusManager.UpdatePreviewStatus(i_cancelTarget, itemInfo, pw, status);

        // This always returns true, so the public Cancel overloads return false only when no
        // window was reached.
        return true;
    }

    /// <summary>Cancels the preview.</summary>
    /// <param name="i_previewCancelType">The kind of cancel.</param>
    /// <returns>Whether the preview display is canceled.</returns>
    public bool Cancel(DtPreviewCancelType i_previewCancelType)
    {
        // This overload sends ClearDocument rather than Cancel, and it targets only this helper's
        // own window.
        return cancelCore(i_previewCancelType, m_browserViewModel, DtPreviewRequest.ClearDocument);
    }

    /// <summary>Cancels the preview.</summary>
    /// <param name="i_previewCancelType">Type of the preview cancel.</param>
    /// <param name="i_previewWindow">The preview window.</param>
    /// <returns>Whether the preview display is canceled.</returns>
    public bool Cancel(DtPreviewCancelType i_previewCancelType, DtPreviewWindow i_previewWindow)
    {
        bool result = false;

        if (i_previewWindow == DtPreviewWindow.None)
        {
            return result;
        }

        // Compare other preview item
        IDtViewItemInfo itemInfo = this.GetPreviewItem(DtPreviewWindow.MainWindow, false);
        // The two statuses are crossed. otherStatus is the operation window's selected item as
        // recorded for the print window, and printStatus is the print window's item as recorded
        // for the operation window. Both are read before any cancel below changes them.
        DtPreviewItemStatus otherStatus = m_statusManager.GetPreviewItemStatus(itemInfo, DtPreviewWindow.SearchWindow);

        IDtViewItemInfo printItemInfo = this.GetPreviewItem(DtPreviewWindow.SearchWindow, false);
        DtPreviewItemStatus printStatus = m_statusManager.GetPreviewItemStatus(printItemInfo, DtPreviewWindow.MainWindow);

        // The main window is also cancelled for a search-window request when its item is
        // Disable in the other window. The search-window block below mirrors this.
        if (i_previewWindow.Equals(DtPreviewWindow.MainWindow) || i_previewWindow.Equals(DtPreviewWindow.Both)
            || (i_previewWindow.Equals(DtPreviewWindow.SearchWindow) && printStatus.Equals(DtPreviewItemStatus.Disable)))
        {
            IDtBrowserViewModel otherVm = null;
            if (m_browserViewModel.Type == DtBrowserType.MainBrowser)
            {
                otherVm = m_browserViewModel;
            }
            else
            {
                otherVm = m_browserViewModel.GetRelatedViewModel(DtBrowserType.MainBrowser);
            }

            if (otherVm != null)
            {
                if (otherStatus == DtPreviewItemStatus.Prohibited)
                {
                    // This overwrites the parameter, so a Disable chosen here also applies to the
                    // print cancel below. If both blocks run, result comes from the last
                    // cancelCore.
                    i_previewCancelType = DtPreviewCancelType.Disable;
                }

                result = cancelCore(i_previewCancelType, otherVm);
            }
        }

        // Compare Print
        if (i_previewWindow.Equals(DtPreviewWindow.SearchWindow) || i_previewWindow.Equals(DtPreviewWindow.Both)
            || (i_previewWindow.Equals(DtPreviewWindow.MainWindow) && otherStatus.Equals(DtPreviewItemStatus.Disable)))
        {
            IDtBrowserViewModel otherVm = null;
            if (m_browserViewModel.Type == DtBrowserType.Search)
            {
                otherVm = m_browserViewModel;
            }
            else
            {
                otherVm =
                    m_browserViewModel.GetRelatedViewModel(DtBrowserType.Search);
            }

            if (otherVm != null)
            {
                if (printStatus == DtPreviewItemStatus.Prohibited)
                {
                    i_previewCancelType = DtPreviewCancelType.Disable;
                }

                result = cancelCore(i_previewCancelType, otherVm);
            }
        }

        return result;
    }

    /// <summary>Cancels the preview.</summary>
    /// <param name="i_previewCancelType">Type of the preview cancel.</param>
    /// <param name="i_address">The item address.</param>
    /// <returns>Whether the preview display is canceled.</returns>
    public bool Cancel(DtPreviewCancelType i_previewCancelType, string i_address)
    {
        // None short-circuits the call, so an address not previewed in either window returns false
        // without sending a cancel.
        DtPreviewWindow previewWindow = this.GetPreviewWindowType(i_address);

        return (previewWindow != DtPreviewWindow.None) && this.Cancel(i_previewCancelType, previewWindow);
    }

    /// <summary>Cancels the preview.</summary>
    /// <param name="i_previewCancelType">Type of the preview cancel.</param>
    /// <param name="i_viewitemInfo">Information about the viewitem.</param>
    /// <returns>Whether the preview display is canceled.</returns>
    public bool Cancel(DtPreviewCancelType i_previewCancelType, IDtViewItemInfo i_viewitemInfo)
    {
        // A null item cannot be previewed in any window, so nothing is cancelled.
        if (i_viewitemInfo == null)
        {
            return false;
        }

        DtPreviewWindow previewWindow = this.GetPreviewWindowType(i_viewitemInfo);

        return (previewWindow != DtPreviewWindow.None) && this.Cancel(i_previewCancelType, previewWindow);
    }

    /// <summary>Cancels the actual display of the WebBrowser.</summary>
    public void CancelWebBrowser()
    {
        // Cancel a WebBrowser display.
        CDtPreviewArgs previewArgs = new CDtPreviewArgs(DtPreviewRequest.CancelWebBrowser, m_windowKind);
        m_browserViewModel.Status.PreviewItem.Request(previewArgs);
    }

    /// <summary>Suspends the preview.</summary>
    public void Suspend()
    {
        try
        {
            CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null);

            CDtPreviewArgs previewArgs = new CDtPreviewArgs(DtPreviewRequest.Suspend, m_windowKind);
            m_browserViewModel.Status.PreviewItem.Request(previewArgs);
        }
        finally
        {
            CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), null, null);
        }
    }

    /// <summary>Terminates the preview.</summary>
    public void Terminate()
    {
        try
        {
            CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null);

            CDtPreviewArgs previewArgs = new CDtPreviewArgs(DtPreviewRequest.Terminate, m_windowKind);
            m_browserViewModel.Status.PreviewItem.Request(previewArgs);
        }
        finally
        {
            CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), null, null);
        }
    }

    /// <summary>Waits the cancel.</summary>
    /// <param name="i_previewWindow">The preview window.</param>
    public void WaitCancel(DtPreviewWindow i_previewWindow)
    {
        if (i_previewWindow == DtPreviewWindow.None)
        {
            return;
        }

        // Own and related windows are waited on in a fixed order: own window first, then the
        // other. A browser type other than MainBrowser or Search waits for nothing.
        if (m_browserViewModel.Type == DtBrowserType.MainBrowser)
        {
            if (i_previewWindow == DtPreviewWindow.MainWindow || i_previewWindow == DtPreviewWindow.Both)
            {
                waitCancelCore(m_browserViewModel);
            }

            if (i_previewWindow == DtPreviewWindow.SearchWindow || i_previewWindow == DtPreviewWindow.Both)
            {
                IDtBrowserViewModel otherBrowserVm = m_browserViewModel.GetRelatedViewModel(DtBrowserType.Search);
                if (otherBrowserVm != null)
                {
                    waitCancelCore(otherBrowserVm);
                }
            }
        }
        else if (m_browserViewModel.Type == DtBrowserType.Search)
        {
            if (i_previewWindow == DtPreviewWindow.SearchWindow || i_previewWindow == DtPreviewWindow.Both)
            {
                waitCancelCore(m_browserViewModel);
            }

            if (i_previewWindow == DtPreviewWindow.MainWindow || i_previewWindow == DtPreviewWindow.Both)
            {
                IDtBrowserViewModel otherBrowserVm = m_browserViewModel.GetRelatedViewModel(DtBrowserType.MainBrowser);
                if (otherBrowserVm != null)
                {
                    waitCancelCore(otherBrowserVm);
                }
            }
        }
    }

    /// <summary>Waits the cancel core.</summary>
    /// <param name="i_waitTarget">The wait target.</param>
    private static void waitCancelCore(IDtBrowserViewModel i_waitTarget)
    {
        // The loop blocks the calling thread, polling every 100 ms. DoEvents lets queued UI work
        // run so the preview can clear ItemInfo. There is no timeout: the loop returns only once
        // ItemInfo becomes null.
        while (i_waitTarget.Status.PreviewItem.ItemInfo != null)
        {
            // 描画待機
            System.Threading.Thread.Sleep(100);
            CDtBrowserUtility.DoEvents();
        }
    }

    /// <summary>Sets the thumbnail.</summary>
    /// <param name="i_thumbnail">The thumbnail.</param>
    public void SetThumbnail(ImageSource i_thumbnail)
    {
        CDtPreviewArgs previestArgs = new CDtPreviewArgs(DtPreviewRequest.SetThumbnail, m_windowKind, i_thumbnail);

        m_browserViewModel.Status.PreviewItem.Request(previestArgs);
    }

    /// <summary>Sets the display settings to the preview pane.</summary>
    /// <param name="i_newZoom">Display magnification.</param>
    /// <param name="i_newZoomSettingType">Type of the new zoom setting.</param>
    /// <param name="i_results">Operation results.</param>
    /// <param name="i_previewWindow">The preview window.</param>
    /// <param name="i_isBrowserProcess">The flag for whether the process is executed by the browser.</param>
    public void SetZoomSetting(int i_newZoom, DtZoomSettingType i_newZoomSettingType, DtBrowserDialogResult i_results, DtPreviewWindow i_previewWindow, bool i_isBrowserProcess)
    {
        // Both this helper's window kind and the target window are passed, so the args name the
        // sender and the window the zoom applies to.
        CDtPreviewArgs previewArgs = new CDtPreviewArgs(DtPreviewRequest.SetZoomSetting, m_windowKind, i_results, i_previewWindow);
        previewArgs.Zoom = i_newZoom;
        previewArgs.ZoomType = i_newZoomSettingType;
        previewArgs.IsBrowserProcess = i_isBrowserProcess;

        m_browserViewModel.Status.PreviewItem.Request(previewArgs);
    }

    /// <summary>Sets the execution state of the command for the PDF file operation to the preview.</summary>
    /// <param name="i_viewItemInfo">Information about the view item.</param>
    /// <param name="i_isExecute">if set to <c>true</c> [is execute].</param>
    /// <returns>Display preview position when i_isExecute is false.</returns>
    public DtPreviewWindow SetPdfCommandExecuting(IDtViewItemInfo i_viewItemInfo, bool i_isExecute)
    {
        if (i_isExecute)
        {
            // Get the preview status of the own window.
            DtPreviewItemStatus status = m_statusManager.GetPreviewItemStatus(i_viewItemInfo, DtPreviewWindow.MainWindow);
            DtPreviewItemStatus graphItemStatus = m_statusManager.GetPreviewItemStatus(i_viewItemInfo, DtPreviewWindow.SearchWindow);

            // Display the preview to the own window only.
            if (status.Equals(DtPreviewItemStatus.WithdrawalOfPreview))
            {
                // status is "Preview is withdrawn"
                CDtPreviewArgs previewArgs = new CDtPreviewArgs(DtPreviewRequest.SetPdfCommand, m_windowKind, i_isExecute);
                m_browserViewModel.Status.PreviewItem.Request(previewArgs);
                return DtPreviewWindow.MainWindow;
            }

            if (graphItemStatus.Equals(DtPreviewItemStatus.WithdrawalOfPreview))
            {
                IDtBrowserViewModel graphBrowserVm = m_browserViewModel.GetRelatedViewModel(DtBrowserType.Search);
                if (graphBrowserVm != null)
                {
                    // status is "Preview is withdrawn"
                    CDtPreviewArgs previewArgs = new CDtPreviewArgs(DtPreviewRequest.SetPdfCommand, m_windowKind, i_isExecute);
                    graphBrowserVm.Status.PreviewItem.Request(previewArgs);
                }
            }
        }
        else
        {
            // Display the preview to the own window only.
            CDtPreviewArgs previewArgs = new CDtPreviewArgs(DtPreviewRequest.SetPdfCommand, m_windowKind, i_isExecute);
            m_browserViewModel.Status.PreviewItem.Request(previewArgs);

            IDtBrowserViewModel otherBrowserVm = m_browserViewModel.GetRelatedViewModel(DtBrowserType.Search);
            if (otherBrowserVm != null)
            {
                otherBrowserVm.Status.PreviewItem.Request(previewArgs);
            }

            return DtPreviewWindow.MainWindow;
        }

        return DtPreviewWindow.None;
    }

    /// <summary>Sets the state of the preview.</summary>
    /// <param name="i_status">The status.</param>
    /// <param name="i_previewWindow">The target preview window.</param>
    public void SetPreviewStatus(DtPreviewItemStatus i_status, DtPreviewWindow i_previewWindow)
    {
        IDtViewItemInfo viewItemInfo = this.GetPreviewItem(i_previewWindow, false);

        m_statusManager.UpdatePreviewStatus(m_browserViewModel, viewItemInfo, i_previewWindow, i_status);
    }

    /// <summary>Sets the display message.</summary>
    /// <param name="i_displayType">Display message type.</param>
    /// <param name="i_filePath">File path.</param>
    /// <param name="i_previewWindow">The preview window.</param>
    public void SetDisplayMessage(DtDisplayMessageType i_displayType, string i_filePath, DtPreviewWindow i_previewWindow)
    {
        this.SetDisplayMessage(i_displayType, i_filePath, null, i_previewWindow);
    }

    /// <summary>Sets the display message.</summary>
    /// <param name="i_displayType">Display message type.</param>
    /// <param name="i_filePath">File path.</param>
    /// <param name="i_errorMessage">The error message object.</param>
    /// <param name="i_previewWindow">The preview window.</param>
    public void SetDisplayMessage(DtDisplayMessageType i_displayType, string i_filePath, CDtMessageData i_errorMessage, DtPreviewWindow i_previewWindow)
    {
        CDtPreviewArgs args = null;

        // Request display message
        if (i_errorMessage != null)
        {
            // The message args use the window passed in, not m_windowKind, but the request always
            // goes to this helper's own view model.
            args = new CDtPreviewArgs(DtPreviewRequest.DisplayMessage, i_previewWindow, i_errorMessage);
        }
        else
        {
            args = new CDtPreviewArgs(DtPreviewRequest.DisplayMessage, i_previewWindow);
        }

        args.DisplayType = i_displayType;
        args.FilePath = i_filePath;

        m_browserViewModel.Status.PreviewItem.Request(args);
    }

    /// <summary>Checks the page.</summary>
    /// <value>If the page is more than 1 then true. If the page is 1 then false. Or null.</value>
    /// <remarks>If there is no information such as undecided; when it does not understand it returns null.</remarks>
    /// <returns>true is more than use one page false use one page, null did not understand.</returns>
    public bool? CheckPage()
    {
        if (m_browserViewModel.Status.PreviewItem.SelectPagesInEditor == null)
        {
            return null;
        }

        if (m_browserViewModel.Status.PreviewItem.SelectPagesInEditor.Count == 0)
        {
            return null;
        }

        bool result = false;

        // The result is true only for a single selected page whose number is above 1. For example,
        // [3] gives true, [1] gives false and [2, 5] gives false. A null list, an empty list, or a
        // first page of 0 or less gives null, even when more than one page is selected.
        if (m_browserViewModel.Status.PreviewItem.SelectPagesInEditor.Count > 1)
        {
            result = false;
        }
        else
        {
            result = true;
        }

        // Only the first entry is inspected for the page number. Entries after it affect the
        // result only through the count above.
        int i = m_browserViewModel.Status.PreviewItem.SelectPagesInEditor[0];

        if (i == 1)
        {
            result = false;
        }
        else if (i <= 0)
        {
            return null;
        }

        return result;
    }

    /// <summary>Checks whether or not the viewitem is displayed in the preview.</summary>
    /// <param name="i_viewItemInfo">Information about the view item.</param>
    /// <param name="i_previewWindow">The target preview window.</param>
    /// <returns>Whether or not the preview pane displays the preview for the viewitem.</returns>
    public bool CheckPreview(IDtViewItemInfo i_viewItemInfo, DtPreviewWindow i_previewWindow)
    {
        if (i_viewItemInfo == null || i_previewWindow == DtPreviewWindow.None)
        {
            return false;
        }

        // Compare other preview item
        if (m_browserViewModel.Type == DtBrowserType.MainBrowser)
        {
            if (i_previewWindow == DtPreviewWindow.MainWindow || i_previewWindow == DtPreviewWindow.Both)
            {
                if (equalsPreviewItem(m_browserViewModel, i_viewItemInfo))
                {
                    return true;
                }
            }

            if (i_previewWindow == DtPreviewWindow.SearchWindow || i_previewWindow == DtPreviewWindow.Both)
            {
                IDtBrowserViewModel otherVm = m_browserViewModel.GetRelatedViewModel(DtBrowserType.Search);

                if (otherVm != null && equalsPreviewItem(otherVm, i_viewItemInfo))
                {
                    return true;
                }
            }
        }

        // Compare Print
        else if (m_browserViewModel.Type == DtBrowserType.Search)
        {
            if (i_previewWindow == DtPreviewWindow.SearchWindow || i_previewWindow == DtPreviewWindow.Both)
            {
                if (equalsPreviewItem(m_browserViewModel, i_viewItemInfo))
                {
                    return true;
                }
            }

            if (i_previewWindow == DtPreviewWindow.MainWindow || i_previewWindow == DtPreviewWindow.Both)
            {
                IDtBrowserViewModel otherVm = m_browserViewModel.GetRelatedViewModel(DtBrowserType.MainBrowser);
                if (otherVm != null && equalsPreviewItem(otherVm, i_viewItemInfo))
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>Checks the use preview handler.</summary>
    /// <param name="i_fileName">Name of the file.</param>
    /// <returns>
    /// <c>true</c> if applicable; otherwise, <c>false</c>.
    /// </returns>
    public bool CheckUsePreviewHandler(string i_fileName)
    {
        bool result = false;

        if (string.IsNullOrEmpty(i_fileName))
        {
            return false;
        }

        try
        {
            // This returns true only when no preview plugin takes the file and a preview handler
            // key exists. Any exception counts as false, including a call made before Initialize
            // has created m_previewItemManager.
            if (!m_previewItemManager.CheckPreivewPlugin(i_fileName, m_plugInManager) && CDtPreviewItemManager.ExistPreviewHandlerKey(i_fileName))
            {
                result = true;
            }
        }
        catch
        {
            result = false;
        }

        return result;
    }

    /// <summary>Gets the preview item.</summary>
    /// <param name="i_previewWindow">The preview window.</param>
    /// <param name="i_isPreview">if set to <c>true</c> is preview.</param>
    /// <returns>The preview item.</returns>
    public IDtViewItemInfo GetPreviewItem(DtPreviewWindow i_previewWindow, bool i_isPreview)
    {
        // A single window must be named, so Both and None always yield null.
        if (i_previewWindow == DtPreviewWindow.None || i_previewWindow == DtPreviewWindow.Both)
        {
            return null;
        }

        IDtBrowserViewModel target = null;
        if (m_browserViewModel.Type == DtBrowserType.MainBrowser)
        {
            if (i_previewWindow == DtPreviewWindow.MainWindow)
            {
                target = m_browserViewModel;
            }
            else if (i_previewWindow == DtPreviewWindow.SearchWindow)
            {
                target = m_browserViewModel.GetRelatedViewModel(DtBrowserType.Search);
            }
        }
        else if (m_browserViewModel.Type == DtBrowserType.Search)
        {
            if (i_previewWindow == DtPreviewWindow.SearchWindow)
            {
                target = m_browserViewModel;
            }
            else if (i_previewWindow == DtPreviewWindow.MainWindow)
            {
                target = m_browserViewModel.GetRelatedViewModel(DtBrowserType.MainBrowser);
            }
        }

        // An item is reported only when exactly one item is selected and that window's pane is
        // visible. With i_isPreview false, the selection is returned even if it is not the item
        // currently previewed.
        if (target != null && target.Status.SelectedFileListItems != null
            && target.Status.SelectedFileListItems.Count == 1)
        {
            if (target.PreviewPaneVisibility.Equals(Visibility.Visible))
            {
                IDtViewItemInfo selectedInfo = target.Status.SelectedFileListItems[0];

                if (!i_isPreview)
                {
                    return selectedInfo;
                }

                if (equalsPreviewItem(target, selectedInfo))
                {
                    return selectedInfo;
                }
            }
        }

        return null;
    }

    /// <summary>Gets the type of the preview window.</summary>
    /// <param name="i_address">The item address.</param>
    /// <returns>The preview window.</returns>
    public DtPreviewWindow GetPreviewWindowType(string i_address)
    {
        if (m_browserViewModel == null || string.IsNullOrEmpty(i_address))
        {
            return DtPreviewWindow.None;
        }

        if (m_browserViewModel.Type == DtBrowserType.MainBrowser)
        {
            // Check own.
            if (equalsPreviewItem(m_browserViewModel, i_address))
            {
                return DtPreviewWindow.MainWindow;
            }

            // Check other.
            IDtBrowserViewModel otherVm = m_browserViewModel.GetRelatedViewModel(DtBrowserType.Search);
            if (otherVm != null && equalsPreviewItem(otherVm, i_address))
            {
                return DtPreviewWindow.SearchWindow;
            }
        }
        else if (m_browserViewModel.Type == DtBrowserType.Search)
        {
            // Check own.
            if (equalsPreviewItem(m_browserViewModel, i_address))
            {
                return DtPreviewWindow.SearchWindow;
            }

            // Check other.
            IDtBrowserViewModel otherVm = m_browserViewModel.GetRelatedViewModel(DtBrowserType.MainBrowser);
            if (otherVm != null && equalsPreviewItem(otherVm, i_address))
            {
                return DtPreviewWindow.MainWindow;
            }
        }

        return DtPreviewWindow.None;
    }

    /// <summary>Gets the type of the preview window.</summary>
    /// <param name="i_viewItemInfo">Information about the view item.</param>
    /// <returns>The preview window.</returns>
    public DtPreviewWindow GetPreviewWindowType(IDtViewItemInfo i_viewItemInfo)
    {
        if (i_viewItemInfo == null)
        {
            return DtPreviewWindow.None;
        }

        if (m_browserViewModel.Type == DtBrowserType.MainBrowser)
        {
            // Check own.
            if (equalsPreviewItem(m_browserViewModel, i_viewItemInfo))
            {
                return DtPreviewWindow.MainWindow;
            }

            // Check other.
            IDtBrowserViewModel otherVm = m_browserViewModel.GetRelatedViewModel(DtBrowserType.Search);
            if (otherVm != null && equalsPreviewItem(otherVm, i_viewItemInfo))
            {
                return DtPreviewWindow.SearchWindow;
            }
        }
        else if (m_browserViewModel.Type == DtBrowserType.Search)
        {
            // Check own.
            if (equalsPreviewItem(m_browserViewModel, i_viewItemInfo))
            {
                return DtPreviewWindow.SearchWindow;
            }

            // Check other.
            IDtBrowserViewModel otherVm = m_browserViewModel.GetRelatedViewModel(DtBrowserType.MainBrowser);
            if (otherVm != null && equalsPreviewItem(otherVm, i_viewItemInfo))
            {
                return DtPreviewWindow.MainWindow;
            }
        }

        return DtPreviewWindow.None;
    }

    /// <summary>Gets the type of preview window.</summary>
    /// <param name="i_target">The target VM.</param>
    /// <returns>The preview window.</returns>
    private static DtPreviewWindow getPreviewWindowType(IDtBrowserViewModel i_target)
    {
        DtPreviewWindow pw = DtPreviewWindow.None;

        // A browser type other than MainBrowser or Search maps to None, which the public methods
        // treat as "no window".
        if (i_target.Type == DtBrowserType.MainBrowser)
        {
            pw = DtPreviewWindow.MainWindow;
        }
        else if (i_target.Type == DtBrowserType.Search)
        {
            pw = DtPreviewWindow.SearchWindow;
        }

        return pw;
    }

    /// <summary>Checks whether the preview item of a specified browser viewmodel is same as the specified viewitem information.</summary>
    /// <param name="i_browserVM">Information about the browser viewmodel.</param>
    /// <param name="i_viewItemInfo">Information about the view item.</param>
    /// <returns>Whether or not the specified browser viewmodel same as the specified viewitem information.</returns>
    private static bool equalsPreviewItem(IDtBrowserViewModel i_browserVM, IDtViewItemInfo i_viewItemInfo)
    {
        IDtViewItemInfo previewItem = i_browserVM.Status.PreviewItem.ItemInfo;
        if (previewItem != null && previewItem.EqualsItem(i_viewItemInfo))
        {
            return true;
        }

        // A folder group matches any previewed item whose address starts with the group's address,
        // compared case-insensitively. Selecting the group therefore finds a preview of an item
        // inside it.
        if (previewItem != null && i_viewItemInfo != null && i_viewItemInfo.ViewItemType == DtFileType.FolderGroup &&
                    previewItem.Address.StartsWith(i_viewItemInfo.Address, StringComparison.OrdinalIgnoreCase))
        {
            return true;
        }

        return false;
    }

    /// <summary>Checks whether the preview item of a specified browser viewmodel is same the specified item information.</summary>
    /// <param name="i_browserVM">Information about the browser viewmodel.</param>
    /// <param name="i_address">Information about the item information.</param>
    /// <returns>Whether or not the specified browser viewmodel same as the specified item information.</returns>
    private static bool equalsPreviewItem(IDtBrowserViewModel i_browserVM, string i_address)
    {
        IDtViewItemInfo previewItem = i_browserVM.Status.PreviewItem.ItemInfo;
        if (previewItem != null && previewItem.EqualsLocation(i_address, StringComparison.OrdinalIgnoreCase))
        {
            return true;
        }

        return false;
    }

    /// <summary>Releases unmanaged and - optionally - managed resources.</summary>
    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>Releases unmanaged and - optionally - managed resources.</summary>
    /// <param name="i_disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
    internal void Dispose(bool i_disposing)
    {
        // Only the reference is cleared. After Dispose, GetPreviewWindowType(string) returns None,
        // and the other methods that use m_browserViewModel throw.
        if (i_disposing)
        {
            // Set null to use of GC.
            m_browserViewModel = null;
        }
    }
}
}
