/*
 * Opens one file for editing in a new, visible Excel instance and watches for that workbook being
 * closed. Open first refuses files that the base compatibility checks flag. It then starts Excel,
 * hooks WorkbookBeforeClose, opens the workbook writable and only then shows Excel. When the
 * watched workbook is about to close, the handler calls the base CloseCheckStart, and OnAfterClose
 * later removes the hook and releases the COM objects. A failed open writes the base error report,
 * quits the still hidden Excel and throws CDtOpenException.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using Excel = Microsoft.Office.Interop.Excel;

namespace Selnevel.elroVo.Common.OfficeInterop
{
    /// <summary>
    /// Excel で開いたブックの終了監視クラスです。
    /// Excel でブックを開き、そのブックが閉じられようとしたときにファイルの解放の確認 (閉じるチェック) を始めます。
    /// </summary>
    internal class CDtExcelApplicationMonitor : CDtApplicationMonitor
    {
        #region メンバー変数
        /// <summary>Excel Application オブジェクト</summary>
        private Excel.Application m_ExcelApp;

        /// <summary>監視している Workbook オブジェクト</summary>
        private Excel.Workbook m_Workbook;
        #endregion

        #region ファイルを開く
        /// <summary>
        /// Excel を起動してファイルを開き、閉じる監視を始めます。
        /// </summary>
        /// <param name="i_filePath">開くファイルのパス</param>
        internal override void Open(string i_filePath)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "i_filePath={0}", i_filePath);

                // If either base check reports true for this path, the file is refused before any
                // Excel instance starts, so nothing has to be quit or released.
                if (IsCompatibilityPackError(i_filePath, DtOfficeApplicationType.Excel) ||
                    IsUseCompatibilityPack(i_filePath, DtOfficeApplicationType.Excel))
                {
                    throw new CDtOpenException("Compatibility pack is not installed or can't be used.");
                }

                // The path is stored before the workbook opens, because onWorkbookBeforeClose
                // compares every closing workbook with m_FilePath.
                m_FilePath = i_filePath;

                // アプリケーションオブジェクト生成
                try
                {
                    // Any exception while creating the application object becomes
                    // CDtStartupException, with the cause kept as the inner exception. At this
                    // point only m_FilePath has been set.
                    m_ExcelApp = new Excel.Application();
                }
                catch (Exception ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                    throw new CDtStartupException("Excel Application can't startup.", ex); // Exception:起動不可
                }

                // ファイルオープン (編集するので読み取り専用にしない)
                try
                {
                    // The handler is hooked before the workbook is opened and before Excel is made
                    // visible, so the user cannot close the book before it is watched.
                    m_ExcelApp.WorkbookBeforeClose += new Excel.AppEvents_WorkbookBeforeCloseEventHandler(onWorkbookBeforeClose);
                    // The third positional argument of Workbooks.Open is ReadOnly, passed as false
                    // so the book can be edited and saved. Every other option is left to Excel
                    // through Type.Missing.
                    m_Workbook = m_ExcelApp.Workbooks.Open(i_filePath, Type.Missing, false, Type.Missing, Type.Missing,
                        Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                        Type.Missing, Type.Missing, Type.Missing, Type.Missing);
                    // Excel is shown only after the workbook opened; on failure the user never
                    // sees the instance this call started.
                    m_ExcelApp.Visible = true;
                }
                catch (COMException ex)
                {
                    // Only COMException is handled here; it covers a failed hook, a failed
                    // Workbooks.Open and a failure while showing Excel.
                    CDtDefines.Logger.LogErrorException(ex);
                    WriteOpenErrorRptFile(ex);
                    // Quitting before throwing ends the Excel instance this call started and
                    // releases its COM objects, so the caller gets only the exception.
                    quitApplication();
                    throw new CDtOpenException("Workbook Open Error", ex); // Exception:ファイルオープンエラー
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion

        #region ファイルを閉じた後の処理
        /// <summary>
        /// ファイルを閉じた後の処理 (Excel のオブジェクトを解放します)
        /// </summary>
        protected override void OnAfterClose()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                // Releasing here also removes the event hook, so no later close in that Excel
                // instance reaches this monitor.
                releaseComObjects();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion

        #region イベント
        /// <summary>
        /// ブックを閉じる前のイベント: 監視しているブックなら閉じるチェックを始めます。
        /// </summary>
        /// <param name="i_workbook">閉じるブック</param>
        /// <param name="io_cancel">閉じるのを取り消すか</param>
        private void onWorkbookBeforeClose(Excel.Workbook i_workbook, ref bool io_cancel)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                // Excel raises this event for every workbook closing in the instance. Only the
                // workbook whose FullName equals the opened path, compared ignoring case, starts
                // the close check. io_cancel is never changed, so the close always goes ahead.
                if (i_workbook != null && string.Equals(i_workbook.FullName, m_FilePath, StringComparison.OrdinalIgnoreCase))
                {
                    CloseCheckStart();
                }
            }
            catch (Exception ex)
            {
                // Excel の呼出し元へ例外を返さない
                CDtDefines.Logger.LogErrorException(ex);
            }
            finally
            {
                // Exceptions are caught above and only logged, so nothing thrown here returns into
                // Excel's event call.
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion

        #region COMオブジェクト解放
        /// <summary>
        /// ブックを開けなかったとき、起動した (まだ表示していない) Excel を終了し、解放します。
        /// </summary>
        private void quitApplication()
        {
            try
            {
                if (m_ExcelApp != null)
                {
                    // Quit runs only when the application object exists. A COMException from it is
                    // logged and ignored, so the release below still runs.
                    m_ExcelApp.Quit();
                }
            }
            catch (COMException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
            }
            // The release runs whether or not Quit succeeded, so the references this object holds
            // are always dropped.
            releaseComObjects();
        }

        /// <summary>
        /// イベントの登録を解除し、Excel のオブジェクトを解放します。
        /// </summary>
        private void releaseComObjects()
        {
            try
            {
                if (m_ExcelApp != null)
                {
                    // The unsubscribe builds a new delegate for the same method on the same
                    // instance, and delegate equality matches it to the one added in Open.
                    m_ExcelApp.WorkbookBeforeClose -= new Excel.AppEvents_WorkbookBeforeCloseEventHandler(onWorkbookBeforeClose);
                }
            }
            catch (COMException ex)
            {
                // 終了済みの Excel からは解除できないので、解放だけ行う
                CDtDefines.Logger.LogErrorException(ex);
            }
            // The workbook is released before the application. Each field is set to null, so a
            // repeated call skips objects already released.
            if (m_Workbook != null)
            {
                Marshal.ReleaseComObject(m_Workbook);
                m_Workbook = null;
            }
            if (m_ExcelApp != null)
            {
                Marshal.ReleaseComObject(m_ExcelApp);
                m_ExcelApp = null;
            }
        }
        #endregion
    }
}
