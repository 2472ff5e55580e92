/*
 * Shows job progress and job results on one status icon, and raises log-open events when the user
 * acts on a finished job. The class owns two icons: the status icon, which is the one actually
 * shown, and a completion icon, which is never shown itself and is used as a template.
 * ShowStatusIcon switches the status icon between progress modes. ShowJobCompletionIcon records
 * the outcome of an ended job on the completion icon. showJobCompletedIcon then copies the
 * completion icon's image, text and menu onto the status icon. The completion icon's IconStatus
 * holds the pending result until a double-click, a show-log action or HideJobCompletionIcon resets
 * it to None.
 */
using System;
using System.Windows.Forms;
using System.Reflection;

using Selnevel.elroVo.JobManager.Trace;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.TaskTray.Gadget;

namespace Selnevel.elroVo.TaskTray.PrinterMonitor
{
    /// <summary>
    /// Selnevel.iW.Common.Library.Log.CIwLoggerを使用する場合
    /// このモジュールは、ID:TPMで出力されます
    /// </summary>
    public class CDtJobIconManager : IDisposable
    {

        // 印刷アイコンログオープンイベント
        internal event EventHandler PrintLogOpenEvent;

        // FAX送信ログオープンイベント
        internal event EventHandler FaxSendLogOpenEvent;

        /// <summary>
        /// The only icon whose visibility, image, text and context menu this class changes; the
        /// completion icon below keeps the last job outcome in IconStatus and IconJobType.
        /// </summary>
        private CDtJobStatusIcon m_jobStatusIcon;
        private CDtJobCompletionIcon m_jobCompletionIcon;
        // The completion icon's double-click handler as one instance, so that it can be removed
        // from the status icon again.
        private EventHandler m_completionIconDoubeClickHandler;

        /// <summary>
        /// s_moduleId is a const, so this static initializer can read it even though it is declared
        /// on a later line.
        /// </summary>
        private static CIwLogger s_logger = CIwLogManager.GetLogger(s_moduleId);
        private const String s_moduleId = "TPM";

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <returns>なし</returns>
        public CDtJobIconManager()
        {
            try
            {
                // Every public entry point writes a start and an end trace in this "Type.Method"
                // form, and the end trace sits in finally so that it is written even when the body
                // throws.
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                m_jobStatusIcon = new CDtJobStatusIcon();
                m_jobCompletionIcon = new CDtJobCompletionIcon();
                m_completionIconDoubeClickHandler = m_jobCompletionIcon.DoubeClickHandler;

                // ShowStatusIcon detaches this handler while a job is paused, running, transferred
                // or in error, and showJobCompletedIcon attaches it again. Removing it by method
                // group works because delegate equality compares the target and the method.
                m_jobCompletionIcon.IconDoubleClickEvent += new EventHandler(completionIconDoubleClickEventHandler);
                m_jobCompletionIcon.ShowtLogEvent += new EventHandler(completionIconShowtLogEventHandler);
                // Clearing through the completion icon's menu only hides the status icon (see
                // iconClearSelectedEventHandler).
                m_jobCompletionIcon.IconClearEvent += iconClearSelectedEventHandler;
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #region パブリックメソッド

        /// <summary>
        /// 完了アイコンの非表示
        /// </summary>
        /// <returns>なし</returns>
        public void HideJobCompletionIcon()
        {
            s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

            // When the status icon is hidden, nothing is done, and IconStatus is left unchanged.
            // The icon is hidden only if it currently shows the completion image; a progress image
            // stays visible, but the pending result is dropped either way.
            if (m_jobStatusIcon.Visible)
            {
                // 完了アイコンが表示されていた場合、非表示にする
                if (m_jobStatusIcon.Icon.Equals(m_jobCompletionIcon.Icon))
                {
                    m_jobStatusIcon.HideIcon();
                }

                // アイコンの状態変数をぬりかえる
                m_jobCompletionIcon.IconStatus = IconStatusType.None;
            }

            s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// ステータスアイコンの表示
        /// </summary>
        /// <param name="i_jobStatus">ジョブの状態</param>
        /// <param name="i_deviceStatus">デバイスの状態</param>
        /// <returns>なし</returns>
        public void ShowStatusIcon(DtJobState i_jobStatus, DtDeviceStatus i_deviceStatus)
        {
            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "i_jobStatus=[{0}], i_deviceStatus=[{1}]", i_jobStatus.ToString(),i_deviceStatus.ToString());

                // No active job: if a result is pending, it is shown; otherwise the icon is
                // hidden. For example, with IconStatus at ErrorUnknown, a call with
                // DtJobState.None puts the error image back on the icon.
                if (i_jobStatus == DtJobState.None)
                {
                    // イベントをアサインしていない場合は、
                    // コピーデフォルトのためアイコンを非表示にする
                    if (m_jobCompletionIcon.IconStatus.Equals(IconStatusType.None))
                    {
                        m_jobStatusIcon.HideIcon();
                    }
                    else
                    {
                        showJobCompletedIcon();
                    }
                }
                else
                {
                    // デバイスステータスがエラー状態の場合
                    if (i_deviceStatus == DtDeviceStatus.Error)
                    {
                        // A device error takes precedence over any non-None job state, and the
                        // context menu is left as it is.
                        m_jobCompletionIcon.IconDoubleClickEvent -= completionIconDoubleClickEventHandler;
                        m_jobStatusIcon.DisplayErrorOccurredMode();

                    } else
                    {
                        // Pause keeps the current menu, but Executing and Completed first clear
                        // it. That removes entries such as those cloned by showJobCompletedIcon or
                        // added by AddPrinterMenuForRemoteUI.
                        switch (i_jobStatus)
                        {
                            case DtJobState.Pause:
                                m_jobCompletionIcon.IconDoubleClickEvent -= completionIconDoubleClickEventHandler;
                                m_jobStatusIcon.DisplayStopLockMode();
                                break;
                            case DtJobState.Executing:
                                if (m_jobStatusIcon.ContextMenu.MenuItems.Count > 0)
                                {
                                    m_jobStatusIcon.RemoveAllFromContextMenu();
                                }
                                m_jobCompletionIcon.IconDoubleClickEvent -= completionIconDoubleClickEventHandler;
                                m_jobStatusIcon.DisplayTransfferingMode();
                                break;
                            case DtJobState.Completed:
                                if (m_jobStatusIcon.ContextMenu.MenuItems.Count > 0)
                                {
                                    m_jobStatusIcon.RemoveAllFromContextMenu();
                                }
                                m_jobCompletionIcon.IconDoubleClickEvent -= completionIconDoubleClickEventHandler;
                                m_jobStatusIcon.DisplayTransferredMode();
                                break;
                            case DtJobState.None:
                                // イベントをアサインしていない場合は、
                                // コピーデフォルトのためアイコンを非表示にする
                                if (m_jobCompletionIcon.IconStatus.Equals(IconStatusType.None))
                                {
                                    m_jobStatusIcon.HideIcon();
                                }
                                else
                                {
                                    showJobCompletedIcon();
                                }
                                break;
                            // Any other job state leaves the icon, the menu and the handlers
                            // unchanged.
                            default:
                                break;
                        }
                    }
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// ステータスアイコンのリセット
        /// </summary>
        /// <returns>なし</returns>
        public void HideStatusIcon()
        {

            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                m_jobStatusIcon.HideIcon();
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }


        /// <summary>
        /// ジョブ完了アイコンの表示
        /// </summary>
        /// <param name="i_jobInfo">ジョブ情報</param>
        /// <param name="i_jobStatus">ジョブの状態</param>
        /// <returns>なし</returns>
        public void ShowJobCompletionIcon(CDtJobInfoBase i_jobInfo, DtJobState i_jobStatus)
        {

            try
            {
                    // A null job changes nothing, and no start trace is written for it.
                    if (i_jobInfo == null)
                        return;

                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                     "i_jobInfo=[{0}], i_jobStatus=[{1}]", i_jobInfo.ToString(), i_jobStatus.ToString());

                // The job state decides whether the result appears now or waits for a later
                // ShowStatusIcon(DtJobState.None).
                showCompletionIcon(i_jobInfo, i_jobStatus);
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }


        /// <summary>
        /// コンテキストメニューに追加(印刷、FAXリモートUI起動用)
        /// </summary>
        /// <param name="i_printerName">プリンターネーム</param>
        /// <param name="i_ipAddress">IPアドレス</param>
        public void AddPrinterMenuForRemoteUI(String i_printerName, String i_ipAddress)
        {
            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "i_printerName={0} , i_ipAddress={1}", i_printerName, i_ipAddress);
                // The entry goes straight onto the status icon's menu. Executing, Completed and
                // showJobCompletedIcon clear that menu, so the entry can disappear later.
                m_jobStatusIcon.AddToContextMenu(i_printerName, i_ipAddress);
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        
        /// <summary>
        /// コンテキストメニューに追加(印刷、FAXリモートUI起動用)をクリア
        /// </summary>
        /// <param name="i_printerName">プリンターネーム</param>
        public void ClearPrinterMenuForRemotrUI(String i_printerName)
        {
            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "i_printerName={0}", i_printerName);
                // Only the entry matching the given printer name is removed, and any other entries
                // stay.
                m_jobStatusIcon.RemoveFromContextMenuByName(i_printerName);
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion

        #region プライベートメソッド

        /// <summary>
        /// 完了アイコン表示
        /// </summary>
        /// <param name="i_jobInfo">ジョブ情報</param>
        /// <param name="i_jobStatus">ジョブステータス</param>
        /// <returns>なし</returns>
        private void showCompletionIcon(CDtJobInfoBase i_jobInfo, DtJobState i_jobStatus)
        {

            // Example: job A ends with ErrorEnd and job B with NormalEnd before the user reacts. A
            // sets the error mode, and B's success is skipped because IconStatus is already
            // ErrorUnknown. Complete states other than the four checked here leave the completion
            // icon untouched.
            s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

            // An error or cancel end always overwrites the completion icon, even a success already shown.
            if (i_jobInfo.JobCompleteState == DtJobCompleteState.ErrorEnd ||
                i_jobInfo.JobCompleteState == DtJobCompleteState.CancelEnd)
            {
                // キャンセルまたはアボートの場合は
                // プリントアイコンとエラーステータス表示
                if (i_jobInfo.JobType == DtJobType.Fax)
                {
                    m_jobCompletionIcon.IconJobType = IconJobType.Fax;
                }
                else
                {
                    m_jobCompletionIcon.IconJobType = IconJobType.Print;
                }
                
                m_jobCompletionIcon.DisplayErrorUnkownMode();
            }
            else if (i_jobInfo.JobCompleteState == DtJobCompleteState.NormalEnd ||
                     i_jobInfo.JobCompleteState == DtJobCompleteState.TransferEnd)
            {
                // 上記以外の完了イベントは、正常完了とみなす。
                // すで完了しているイベントがある場合は書き換えない

                if (m_jobCompletionIcon.IconStatus != IconStatusType.ErrorUnknown)
                {
                    if (i_jobInfo.JobType == DtJobType.Fax)
                    {
                        m_jobCompletionIcon.IconJobType = IconJobType.Fax;
                    }
                    else
                    {
                        m_jobCompletionIcon.IconJobType = IconJobType.Print;
                    }
                    m_jobCompletionIcon.DisplaySuccessMode();
                }
            }

            // ステータスアイコンを完了状態で終了している場合は、完了アイコンを表示
            if (i_jobStatus == DtJobState.None)
            {
                // While a job is still active (any other state), only the template is updated. The
                // status icon keeps its progress image until ShowStatusIcon receives
                // DtJobState.None.
                showJobCompletedIcon();
            }

            s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

        }

        /// <summary>
        /// 完了アイコン表示
        /// </summary>
        /// <returns>なし</returns>
        private void showJobCompletedIcon()
        {

            // The image is assigned, not compared, so HideJobCompletionIcon can later tell by
            // Icon.Equals whether the completion image is what is on screen.
            m_jobStatusIcon.Icon = m_jobCompletionIcon.Icon;
            // Removing before adding keeps exactly one subscription no matter how often this runs,
            // because removing an absent handler does nothing. The stored delegate instance is
            // what makes the removal match.
            m_jobStatusIcon.MouseDoubleClick -= m_completionIconDoubeClickHandler;
            m_jobStatusIcon.MouseDoubleClick += m_completionIconDoubeClickHandler;

            //コンテキストメニューのクリーア処理、

            if (m_jobStatusIcon.ContextMenu.MenuItems.Count > 0)
            {
                // The old entries are removed first, so repeated calls do not pile up copies.
                m_jobStatusIcon.RemoveAllFromContextMenu();
            }          

            // Each item is cloned before it is added, which leaves the completion icon's own menu
            // intact as the template for the next copy.
            for (int x = 0; x < m_jobCompletionIcon.ContextMenu.MenuItems.Count; x++)
            {
                m_jobStatusIcon.ContextMenu.MenuItems.Add(
                    m_jobCompletionIcon.ContextMenu.MenuItems[x].CloneMenu());
            }

            // The same remove-then-add pattern re-attaches the handler that ShowStatusIcon
            // detached while the job was running.
            m_jobCompletionIcon.IconDoubleClickEvent -= completionIconDoubleClickEventHandler;
            m_jobCompletionIcon.IconDoubleClickEvent += new EventHandler(completionIconDoubleClickEventHandler);
            
            m_jobStatusIcon.Text = m_jobCompletionIcon.Text;

            // Visibility is set last, after the image, menu and text are already in place.
            if (!m_jobStatusIcon.Visible)
                m_jobStatusIcon.Visible = true;


        }

        #endregion

        #region イベント
        //---------------------------------------------------------------------
        // 完了アイコンがダブルクリックされたとき
        // 印刷のJOB情報ログが表示されるをイベントコール
        //---------------------------------------------------------------------
        private void completionIconShowtLogEventHandler(object sender, EventArgs e)
        {
            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // 非表示にする
                m_jobStatusIcon.HideIcon();
                // Resetting to None before the events are raised means the next
                // ShowStatusIcon(DtJobState.None) hides the icon instead of showing this result
                // again. It also lets a later NormalEnd display success.
                m_jobCompletionIcon.IconStatus = IconStatusType.None;

                // PrintLogOpenEventのイベント・ハンドラがアサインされていたら実行
                if (m_jobCompletionIcon.IconJobType == IconJobType.Fax)
                {
                    // IconJobType was set by showCompletionIcon from the job type: Fax jobs raise
                    // the fax-send event, all others the print event. Nothing happens if no
                    // subscriber is attached.
                    if (FaxSendLogOpenEvent != null)
                    {
                        FaxSendLogOpenEvent.Invoke(sender, e);
                    }
                }
                else
                {
                    if (PrintLogOpenEvent != null)
                    {
                        PrintLogOpenEvent.Invoke(sender, e);
                    }
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

            }
        }

        //---------------------------------------
        // 完了アイコンのクリックイベントハンドラ
        //---------------------------------------
        private void completionIconDoubleClickEventHandler(object sender, EventArgs e)
        {
            try
            {
                // The body is the same as the show-log handler above: hide the icon, drop the
                // pending result, then raise the event for the recorded job type.
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // 非表示にする
                m_jobStatusIcon.HideIcon();

                // アイコンの状態変数をぬりかえる
                m_jobCompletionIcon.IconStatus = IconStatusType.None;

                // PrintLogOpenEventのイベント・ハンドラがアサインされていたら実行
                if (m_jobCompletionIcon.IconJobType == IconJobType.Fax)
                {
                    if (FaxSendLogOpenEvent != null)
                    {
                        FaxSendLogOpenEvent.Invoke(sender, e);
                    }
                }
                else
                {
                    if (PrintLogOpenEvent != null)
                    {
                        PrintLogOpenEvent.Invoke(sender, e);
                    }
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        //---------------------------------------
        // 完了アイコンの右クリックイベントハンドラ
        // コンテキストメニューから削除選択
        //---------------------------------------
        private void iconClearSelectedEventHandler(object sender, EventArgs e)
        {
            // Only the icon is hidden; IconStatus is kept. A later ShowStatusIcon(DtJobState.None)
            // therefore shows the same result again.
            m_jobStatusIcon.HideIcon();
        }
        #endregion
        #region IDisposeableインタフェースの実装
        public void Dispose()
        {
            Dispose(true);
            // After an explicit Dispose, the finalizer is suppressed, so the icons are not
            // disposed a second time.
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                if (disposing)
                {
                    // Only the explicit path disposes the two icons, because from the finalizer
                    // they may already have been finalized.
                    m_jobStatusIcon.Dispose();
                    m_jobCompletionIcon.Dispose();
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

            }
        }

        ~CDtJobIconManager()
        {
            // Passing false skips the icons and only writes the trace entries.
            Dispose(false);
        }

        #endregion
    }

}
