/*
 * Tracks what the main browser window and the search window are previewing, in one shared instance
 * that keeps a CDtPreviewStatusData record per window. Each new status is derived by comparing a
 * window's record with the other window's record. SetPreviewStatus replaces a window's record when
 * a preview starts, UpdatePreviewStatus changes the status of the existing record and may pulse
 * PushPreviewCommand on the other window's view model, and ClearPreviewStatus drops a record.
 * Before a window's record changes, a REPREVIEW status on it promotes the other window's
 * OTHER_OPEN record to REPREVIEW. The query methods read both records to report a status, the
 * window needing a re-preview, or the window whose previous status was OPEN.
 */
using System;
using System.Windows;
using Selnevel.elroVo.Browser.Common;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Browser.ViewModel.Common
{
    /// <summary>
    /// One window's preview record: the view model and item it refers to, the preview window it
    /// belongs to, and its current and previous status. BeforePreviewItemStatus is filled in only
    /// by UpdatePreviewStatus, which copies the old status there before writing the new one.
    /// </summary>
    public class CDtPreviewStatusData
    {
        /// <summary>ウインドウ毎のViewModel</summary>
        public IDtBrowserViewModel BrowserViewModel { get; set; }
        /// <summary>選択アイテム単体情報</summary>
        public IDtViewItemInfo ViewItemInfo { get; set; }
        /// <summary>プレビュー表示ウィンドウ</summary>
        public DtPreviewWindow PreviewWindowType { get; set; }
        /// <summary>プレビュー中アイテムのステータス</summary>
        public DtPreviewItemStatus PreviewItemStatus { get; set; }
        /// <summary>Open前のステータス</summary>
        public DtPreviewItemStatus BeforePreviewItemStatus { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_browser">elroVo_BrowserのViewModel</param>
        /// <param name="i_viewItemInfo">プレビュー対象情報</param>
        /// <param name="i_previewWindow">プレビュー表示ウィンドウ</param>
        public CDtPreviewStatusData(IDtBrowserViewModel i_browser, IDtViewItemInfo i_viewItemInfo, DtPreviewWindow i_previewWindow)
        {
            this.BrowserViewModel = i_browser;
            this.ViewItemInfo = i_viewItemInfo;
            this.PreviewWindowType = i_previewWindow;
            // A new record starts with both statuses at NONE; SetPreviewStatus then overwrites
            // PreviewItemStatus with the computed result.
            this.PreviewItemStatus = DtPreviewItemStatus.NONE;
            this.BeforePreviewItemStatus = DtPreviewItemStatus.NONE;
        }

        public CDtPreviewStatusData(IDtBrowserViewModel i_browser, IDtViewItemInfo i_viewItemInfo, DtPreviewWindow i_previewWindow, DtPreviewItemStatus i_itemStatus)
        {
            this.BrowserViewModel = i_browser;
            this.ViewItemInfo = i_viewItemInfo;
            this.PreviewWindowType = i_previewWindow;
            this.PreviewItemStatus = i_itemStatus;
            // Same as the three-argument constructor but with an explicit starting status; the
            // previous status still starts at NONE.
            this.BeforePreviewItemStatus = DtPreviewItemStatus.NONE;
        }
    }

    public class CDtPreviewStatusManager
    {
        #region public properties
        /// <summary>
        /// プレビュー状況管理用シングルトンインスタンス
        /// </summary>
        public static CDtPreviewStatusManager Instance
        {
            get
            {
                // Created on first access; every caller afterwards shares the same two window
                // records.
                if (s_instance == null)
                {
                    s_instance = new CDtPreviewStatusManager();
                }
                return s_instance;
            }
        }
        #endregion

        #region public methods
        /// <summary>
        /// プレビュー状態を設定する。
        /// </summary>
        public DtPreviewItemStatus SetPreviewStatus(IDtBrowserViewModel i_windowVM, IDtViewItemInfo i_viewItemInfo, DtPreviewWindow i_previewWindow)
        {
            CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(),
                    "i_windowVM={0}, i_viewItemInfo.Address={1}, i_previewWindow={2}",
                   i_windowVM, (i_viewItemInfo == null) ? "null" : i_viewItemInfo.Address, i_previewWindow);
            try
            {
                // NONE is returned when i_previewWindow is neither MainWindow nor SearchWindow,
                // and in that case no record is stored.
                DtPreviewItemStatus l_status = DtPreviewItemStatus.NONE;

                // 比較対象のウインドウ種別を取得してステータスチェック
                CDtPreviewStatusData l_currentDisplayData = new CDtPreviewStatusData(GetEachTypeViewModel(i_windowVM, i_previewWindow), i_viewItemInfo, i_previewWindow);
                if (DtPreviewWindow.MainWindow.Equals(i_previewWindow))
                {
                    // Runs before the old main record is replaced and uses its last status: if
                    // that was REPREVIEW, a search record in OTHER_OPEN is promoted to REPREVIEW.
                    setRePreviewOtherWindow(m_mainWindowDisplayData, m_searchWindowDisplayData);
                    // Compares the search record with the new main record, defaulting to REOPEN.
                    // Example: if search shows item A as OPEN and main now previews A with its
                    // pane Visible, the result is OTHER_OPEN. If the main view model's pane is not
                    // Visible, the result is SEARCH_CLEAR. If there is no search record, the
                    // result is REOPEN.
                    l_status = checkPreviewItemStatus(m_searchWindowDisplayData, l_currentDisplayData, DtPreviewItemStatus.REOPEN);

                    l_currentDisplayData.PreviewItemStatus = l_status;
                    // The new record replaces the previous one, so BeforePreviewItemStatus starts
                    // again at NONE.
                    m_mainWindowDisplayData = l_currentDisplayData;
                }
                else if (DtPreviewWindow.SearchWindow.Equals(i_previewWindow))
                {
                    // Mirror of the main branch with the roles swapped: the old search record
                    // drives the promotion, and the main record is the one compared against.
                    setRePreviewOtherWindow(m_searchWindowDisplayData, m_mainWindowDisplayData);
                    l_status = checkPreviewItemStatus(m_mainWindowDisplayData, l_currentDisplayData, DtPreviewItemStatus.REOPEN);

                    l_currentDisplayData.PreviewItemStatus = l_status;
                    m_searchWindowDisplayData = l_currentDisplayData;
                }

                return l_status;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// プレビュー状態を更新する。
        /// </summary>
        /// <param name="i_windowVM">ItemIdと相違がないか比較する親ウインドウ種別</param>
        /// <param name="i_viewItemInfo">ビューアイテム情報(Itemidの指定はなしでも良い)</param>
        /// <param name="i_previewWindow">メイン/サブウインドウの指定</param>
        /// <param name="i_itemStatus">プレビューステータス</param>
        public void UpdatePreviewStatus(IDtBrowserViewModel i_windowVM, IDtViewItemInfo i_viewItemInfo, DtPreviewWindow i_previewWindow, DtPreviewItemStatus i_itemStatus)
        {
            CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(),
                    "i_windowVM={0}, i_viewItemInfo.Address={1}, i_previewWindow={2}, i_itemStatus={3}",
                   i_windowVM, (i_viewItemInfo == null) ? "null" : i_viewItemInfo.Address, i_previewWindow, i_itemStatus);

            // A null view model returns before the try block, so no status changes and no
            // end-of-function log entry is written.
            if (i_windowVM == null)
            {
                return;
            }

            try
            {
                // メイン/サブウインドウを判定してステータスを更新
                if (DtPreviewWindow.MainWindow.Equals(i_previewWindow))
                {
                    // プレビュー情報判定用データが作成済みかチェック
                    if (m_mainWindowDisplayData != null)
                    {
                        // 表示対象アイテムの照合を判定
                        if (DtPreviewItemStatus.NONE.Equals(i_itemStatus) || DtPreviewItemStatus.SEARCH_CLEAR.Equals(i_itemStatus) ||
                            m_mainWindowDisplayData.ViewItemInfo.EqualsItem(i_viewItemInfo))
                        {
                            // NONE and SEARCH_CLEAR are applied whatever item is passed; any other
                            // status is applied only when the stored item matches i_viewItemInfo.
                            // The promotion of the search record uses the main record's status
                            // from before this update.
                            setRePreviewOtherWindow(m_mainWindowDisplayData, m_searchWindowDisplayData);

                            // The old status is kept so that GetBeforePreviewWindowType can tell
                            // whether the item was OPEN before this change.
                            m_mainWindowDisplayData.BeforePreviewItemStatus = m_mainWindowDisplayData.PreviewItemStatus;
                            m_mainWindowDisplayData.PreviewItemStatus = i_itemStatus;
                            
                            // 同期プレビュー状態に相違がないか判定する
                            if (isPushPreviewCommand(i_previewWindow, i_itemStatus))
                            {
                                // isPushPreviewCommand is true only for OPEN, when both windows
                                // hold the same item and the search record is not SEARCH_CLEAR; in
                                // that case the search window's preview item is pulsed through
                                // PushPreviewCommand.
                                IDtBrowserViewModel l_searchViewModel = i_windowVM.GetRelatedViewModel(DtBrowserType.Search);
                                if (l_searchViewModel != null)
                                {
                                    l_searchViewModel.Status.PreviewItem.PushPreviewCommand = true;
                                }
                            }
                        }
                    }
                }
                else if (DtPreviewWindow.SearchWindow.Equals(i_previewWindow))
                {
                    // プレビュー情報判定用データが作成済みかチェック
                    if (m_searchWindowDisplayData != null)
                    {
                        // 表示対象アイテムの照合を判定
                        if (DtPreviewItemStatus.NONE.Equals(i_itemStatus) || DtPreviewItemStatus.SEARCH_CLEAR.Equals(i_itemStatus) ||
                            m_searchWindowDisplayData.ViewItemInfo.EqualsItem(i_viewItemInfo))
                        {
                            // Same rules as the main branch, with the main record as the other
                            // window.
                            setRePreviewOtherWindow(m_searchWindowDisplayData, m_mainWindowDisplayData);

                            m_searchWindowDisplayData.BeforePreviewItemStatus = m_searchWindowDisplayData.PreviewItemStatus;
                            m_searchWindowDisplayData.PreviewItemStatus = i_itemStatus;
                            if (isPushPreviewCommand(i_previewWindow, i_itemStatus))
                            {
                                // Mainウィンドウへプレビュー起動指示出し
                                IDtBrowserViewModel l_mainViewModel = i_windowVM.GetRelatedViewModel(DtBrowserType.MainBrowser);
                                if (l_mainViewModel != null)
                                {
                                    // Pulses the main window's preview item in the same way as the
                                    // main branch pulses the search window.
                                    l_mainViewModel.Status.PreviewItem.PushPreviewCommand = true;
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// プレビュー状況情報を消去する
        /// </summary>
        /// <param name="i_previewWindow">プレビューで次動要求されてきたウインドウ</param>
        public void ClearPreviewStatus(DtPreviewWindow i_previewWindow)
        {
            CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(),
                   "Argument1 = {0}", i_previewWindow);
            try
            {
                // メイン/サブウインドウを判定してデータ消去
                if (DtPreviewWindow.MainWindow.Equals(i_previewWindow))
                {
                    // プレビュー情報判定用データが作成済みかチェック
                    if (m_mainWindowDisplayData != null)
                    {
                        // Only the record for the named window is dropped; the other window's
                        // record is left as it is, and an unknown window type does nothing.
                        m_mainWindowDisplayData = null;
                    }
                }
                else if (DtPreviewWindow.SearchWindow.Equals(i_previewWindow))
                {
                    // プレビュー情報判定用データが作成済みかチェック
                    if (m_searchWindowDisplayData != null)
                    {
                        m_searchWindowDisplayData = null;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// プレビュー中アイテムのステータスを取得する
        /// </summary>
        /// <param name="i_agent">UIエージェント</param>
        /// <param name="i_previewWindow">対象プレビューウィンドウ</param>
        /// <returns>プレビューステータス</returns>
        public DtPreviewItemStatus GetPreviewItemStatus(CDtUIAgent i_agent, DtPreviewWindow i_previewWindow)
        {
            if (i_agent == null)
            {
                // Without an agent there is no current preview item to compare against, so NONE is
                // returned.
                return DtPreviewItemStatus.NONE;
            }

            DtPreviewItemStatus l_status = DtPreviewItemStatus.NONE;
            IDtViewItemInfo l_previewItem = null;
            if (DtPreviewWindow.MainWindow.Equals(i_previewWindow) && m_mainWindowDisplayData != null)
            {
                // Asks the agent's preview helper which item the main window is previewing now;
                // the stored status is reported only if that item matches the record, otherwise
                // the result is NONE.
                l_previewItem = i_agent.PreviewHelper.GetPreviewItem(DtPreviewWindow.MainWindow, false);
                if (m_mainWindowDisplayData.ViewItemInfo.EqualsItem(l_previewItem))
                {
                    l_status = m_mainWindowDisplayData.PreviewItemStatus;
                }
            }
            else if (DtPreviewWindow.SearchWindow.Equals(i_previewWindow) && m_searchWindowDisplayData != null)
            {
                l_previewItem = i_agent.PreviewHelper.GetPreviewItem(DtPreviewWindow.SearchWindow, false);
                if (m_searchWindowDisplayData.ViewItemInfo.EqualsItem(l_previewItem))
                {
                    l_status = m_searchWindowDisplayData.PreviewItemStatus;
                }
            }
            return l_status;
        }

        /// <summary>
        /// 指定アイテムのプレビューステータスを取得する
        /// </summary>
        /// <param name="i_viewItemInfo">ビューアイテム情報</param>
        /// <param name="i_previewWindow">対象プレビューウィンドウ</param>
        /// <returns>プレビューステータス</returns>
        public DtPreviewItemStatus GetPreviewItemStatus(IDtViewItemInfo i_viewItemInfo, DtPreviewWindow i_previewWindow)
        {
            DtPreviewItemStatus l_status = DtPreviewItemStatus.NONE;
            if (DtPreviewWindow.MainWindow.Equals(i_previewWindow))
            {
                // Same lookup as the agent overload, but matched against the caller's item; a
                // missing record or a different item yields NONE.
                if (m_mainWindowDisplayData != null && m_mainWindowDisplayData.ViewItemInfo.EqualsItem(i_viewItemInfo))
                {
                    l_status = m_mainWindowDisplayData.PreviewItemStatus;
                }
            }
            else if (DtPreviewWindow.SearchWindow.Equals(i_previewWindow))
            {
                if (m_searchWindowDisplayData != null && m_searchWindowDisplayData.ViewItemInfo.EqualsItem(i_viewItemInfo))
                {
                    l_status = m_searchWindowDisplayData.PreviewItemStatus;
                }
            }
            return l_status;
        }

        /// <summary>
        /// 再プレビューが必要なウィンドウ種別を取得する
        /// </summary>
        /// <param name="i_address">アイテムのアドレス</param>
        /// <returns>再プレビュー対象のウィンドウ種別</returns>
        public DtPreviewWindow GetRePreviewWindowType(string i_address)
        {
            // The search record is checked first, so if both windows are REPREVIEW for the same
            // address, the search window is returned. The address is matched case-insensitively
            // against IdLocation, which requires ViewItemInfo to implement IDtLocationData.
            if (m_searchWindowDisplayData != null)
            {
                if (DtPreviewItemStatus.REPREVIEW.Equals(m_searchWindowDisplayData.PreviewItemStatus) &&
                    ((IDtLocationData)m_searchWindowDisplayData.ViewItemInfo).IdLocation.Equals(i_address, StringComparison.OrdinalIgnoreCase))
                {
                    return m_searchWindowDisplayData.PreviewWindowType;
                }
            }
            if (m_mainWindowDisplayData != null)
            {
                if (DtPreviewItemStatus.REPREVIEW.Equals(m_mainWindowDisplayData.PreviewItemStatus) &&
                    ((IDtLocationData)m_mainWindowDisplayData.ViewItemInfo).IdLocation.Equals(i_address, StringComparison.OrdinalIgnoreCase))
                {
                    return m_mainWindowDisplayData.PreviewWindowType;
                }
            }
            // None means neither record is REPREVIEW for this address.
            return DtPreviewWindow.None;
        }

        /// <summary>
        /// 直前にプレビューしていたウィンドウ種別を取得する
        /// </summary>
        /// <param name="i_location">アイテムのロケーション</param>
        /// <returns>ウィンドウ種別</returns>
        public DtPreviewWindow GetBeforePreviewWindowType(string i_location)
        {
            // A matching record whose previous status was OPEN wins, main first. Otherwise the
            // result is MainWindow if the main location matches, else SearchWindow if the search
            // location matches, else None. Example: if both match, main was previously REOPEN and
            // search was previously OPEN, the result is SearchWindow.
            DtPreviewWindow l_window = DtPreviewWindow.None;
            DtPreviewItemStatus l_beforeStatus = DtPreviewItemStatus.NONE;
            if (m_mainWindowDisplayData != null)
            {
                if (((IDtLocationData)m_mainWindowDisplayData.ViewItemInfo).EqualsLocation(i_location, StringComparison.OrdinalIgnoreCase))
                {
                    l_beforeStatus = m_mainWindowDisplayData.BeforePreviewItemStatus;
                    l_window = DtPreviewWindow.MainWindow;
                }
                // If main did not match, l_beforeStatus is still NONE, so only a matching main
                // record can return here.
                if (DtPreviewItemStatus.OPEN.Equals(l_beforeStatus))
                {
                    return DtPreviewWindow.MainWindow;
                }
            }
            if (m_searchWindowDisplayData != null)
            {
                if (((IDtLocationData)m_searchWindowDisplayData.ViewItemInfo).EqualsLocation(i_location, StringComparison.OrdinalIgnoreCase))
                {
                    l_beforeStatus = m_searchWindowDisplayData.BeforePreviewItemStatus;
                    // Keeps MainWindow as the fallback when both locations match, while the OPEN
                    // check below can still select the search window.
                    if (!DtPreviewWindow.MainWindow.Equals(l_window))
                    {
                        l_window = DtPreviewWindow.SearchWindow;
                    }
                }
                // If search did not match, l_beforeStatus still holds the main record's previous
                // status, which cannot be OPEN here because an OPEN one already returned above.
                if (DtPreviewItemStatus.OPEN.Equals(l_beforeStatus))
                {
                    return DtPreviewWindow.SearchWindow;
                }
            }
            return l_window;
        }
        #endregion

        #region private properties
        /// <summary>
        /// プレビュー状況管理用シングルトンインスタンス
        /// </summary>
        private static CDtPreviewStatusManager s_instance;

        /// <summary>
        /// Mainウインドウのプレビュー情報格納領域
        /// </summary>
        private CDtPreviewStatusData m_mainWindowDisplayData;

        /// <summary>
        /// Subウインドウのプレビュー情報格納領域
        /// </summary>
        private CDtPreviewStatusData m_searchWindowDisplayData;
        #endregion

        #region private methods
        /// <summary>
        /// シングルトン構成
        /// </summary>
        private CDtPreviewStatusManager()
        {

        }

        /// <summary>
        /// プレビューコマンドを押下判定
        /// </summary>
        /// <param name="i_previewWindow">自ウィンドウ</param>
        /// <param name="i_itemStatus">ステータス</param>
        /// <returns>判定結果/プレビューコマンド押下要/プレビューコマンド押下不要</returns>
        private bool isPushPreviewCommand(DtPreviewWindow i_previewWindow, DtPreviewItemStatus i_itemStatus)
        {
            // True only for OPEN, only when both records exist and hold the same item, and only
            // while the other window's record is not SEARCH_CLEAR; every other case returns false.
            bool l_result = false;
            if (DtPreviewItemStatus.OPEN.Equals(i_itemStatus))
            {
                if (DtPreviewWindow.MainWindow.Equals(i_previewWindow))
                {
                    if (m_mainWindowDisplayData != null && m_searchWindowDisplayData != null)
                    {
                        if (!DtPreviewItemStatus.SEARCH_CLEAR.Equals(m_searchWindowDisplayData.PreviewItemStatus))
                        {
                            if (m_mainWindowDisplayData.ViewItemInfo.EqualsItem(m_searchWindowDisplayData.ViewItemInfo))
                            {
                                l_result = true;
                            }
                        }
                    }
                }
                else if (DtPreviewWindow.SearchWindow.Equals(i_previewWindow))
                {
                    if (m_mainWindowDisplayData != null && m_searchWindowDisplayData != null)
                    {
                        if (!DtPreviewItemStatus.SEARCH_CLEAR.Equals(m_mainWindowDisplayData.PreviewItemStatus))
                        {
                            if (m_mainWindowDisplayData.ViewItemInfo.EqualsItem(m_searchWindowDisplayData.ViewItemInfo))
                            {
                                l_result = true;
                            }
                        }
                    }
                }
            }
            return l_result;
        }

        /// <summary>
        /// 他ウィンドウのプレビュー状況と比較してステータスを決定する
        /// </summary>
        /// <param name="i_originDisplayData">比較元のプレビュー情報</param>
        /// <param name="i_destinationDisplayData">比較先のプレビュー情報</param>
        /// <param name="i_itemStatus">既定のステータス</param>
        /// <returns>判定結果のステータス</returns>
        private static DtPreviewItemStatus checkPreviewItemStatus(CDtPreviewStatusData i_originDisplayData, CDtPreviewStatusData i_destinationDisplayData, DtPreviewItemStatus i_itemStatus)
        {
            // i_itemStatus is the default result, returned when either record is missing or when
            // the other window is not OPEN or REOPEN on the same item.
            DtPreviewItemStatus l_status = i_itemStatus;
            if (i_originDisplayData == null || i_destinationDisplayData == null)
            {
                return l_status;
            }

            // プレビューペインが非表示の場合
            if (i_destinationDisplayData.BrowserViewModel.PreviewPaneVisibility != Visibility.Visible)
            {
                // A preview pane that is anything other than Visible in the window being set takes
                // priority over the item comparison.
                return DtPreviewItemStatus.SEARCH_CLEAR;
            }

            // The item counts as already open elsewhere only while the other window's status is
            // OPEN or REOPEN and both records refer to the same item.
            if (DtPreviewItemStatus.OPEN.Equals(i_originDisplayData.PreviewItemStatus) || DtPreviewItemStatus.REOPEN.Equals(i_originDisplayData.PreviewItemStatus))
            {
                if (i_originDisplayData.ViewItemInfo.EqualsItem(i_destinationDisplayData.ViewItemInfo))
                {
                    l_status = DtPreviewItemStatus.OTHER_OPEN;
                }
            }
            return l_status;
        }

        /// <summary>
        /// 他ウィンドウを再プレビュー対象に設定する
        /// </summary>
        /// <param name="i_originDisplayData">自ウィンドウのプレビュー情報</param>
        /// <param name="i_destinationDisplayData">他ウィンドウのプレビュー情報</param>
        private static void setRePreviewOtherWindow(CDtPreviewStatusData i_originDisplayData, CDtPreviewStatusData i_destinationDisplayData)
        {
            // If either record is missing, there is nothing to promote.
            if (i_originDisplayData == null || i_destinationDisplayData == null)
            {
                return;
            }

            // Only a REPREVIEW origin promotes, and only an OTHER_OPEN destination is changed. For
            // example, main REPREVIEW turns a search OTHER_OPEN into REPREVIEW, while a search
            // OPEN stays OPEN.
            if (DtPreviewItemStatus.REPREVIEW.Equals(i_originDisplayData.PreviewItemStatus))
            {
                if (DtPreviewItemStatus.OTHER_OPEN.Equals(i_destinationDisplayData.PreviewItemStatus))
                {
                    i_destinationDisplayData.PreviewItemStatus = DtPreviewItemStatus.REPREVIEW;
                }
            }
        }
        #endregion

        #region static methods
        /// <summary>
        /// elroVo_BrowserのViewモデルを値
        /// </summary>
        /// <param name="i_windowVM">親ウィンドウ</param>
        /// <param name="i_previewWindow">対象プレビューウィンドウ</param>
        /// <returns></returns>
        public static IDtBrowserViewModel GetEachTypeViewModel(IDtBrowserViewModel i_windowVM, DtPreviewWindow i_previewWindow)
        {
            // Returns the view model that owns the given preview window: the caller itself when
            // its Type already matches, otherwise its related view model of that type. Null input
            // gives null, and an unrecognised window type returns the caller unchanged.
            if (i_windowVM == null)
            {
                return null;
            }
            if (DtPreviewWindow.MainWindow.Equals(i_previewWindow))
            {
                if (i_windowVM.Type == DtBrowserType.MainBrowser)
                {
                    return i_windowVM;
                }
                else
                {
                    return i_windowVM.GetRelatedViewModel(DtBrowserType.MainBrowser);
                }
            }
            else if (DtPreviewWindow.SearchWindow.Equals(i_previewWindow))
            {
                if (i_windowVM.Type == DtBrowserType.Search)
                {
                    return i_windowVM;
                }
                else
                {
                    return i_windowVM.GetRelatedViewModel(DtBrowserType.Search);
                }
            }
            else
            {
                return i_windowVM;
            }
        }
        #endregion
    }
}
