using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Linq;
using System.Windows.Interop;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.Scan.Twain;
using Selnevel.elroVo.Browser.Dialog;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.DocumentModel.Common.OutputSettings;
using Selnevel.elroVo.Library.UI;
using System.IO;
using Win32 = Microsoft.Win32;
using DtScanResultType = Selnevel.elroVo.Editor.Integrate.Editor.Executor.DtScanResultType;


namespace Selnevel.elroVo.Browser.Command.Input
{
    /// <summary>
    /// 読込ボタン実行処理クラス
    /// </summary>
    public class CDtScanExecuteCommand : CDtScanActionCommandBase, IDisposable
    {
        #region "定数"
        #endregion

        #region "フィールド"

        /// <summary>共通排他ロック用オブジェクト</summary>
        private static Object s_lockObject = new Object();

        /// <summary>
        ///  複数スキャン防止フラグ
        /// </summary>
        private static Boolean s_scanStartedBW = false;

        /// <summary>読み取り結果</summary>
        private CDtScanResultData m_scanResultData;

        /// <summary>変換処理開始済みフラグ</summary>
        private bool m_startedConvert;

        /// <summary>受信スレッドで発生した例外</summary>
        private CDtScanException m_currentThreadException;

        /// <summary>取り込み用バックグラウンドワーカー</summary>
        private BackgroundWorker m_importBackgroundWroker;

        /// <summary>進捗ダイアログ</summary>
        private CDtDialogBase m_progressDialog;

        /// <summary>スキャンファイル一覧</summary>
        private string[] m_files;

        /// <summary>取り込み中ファイル番号</summary>
        private int m_importingFileNum;

        /// <summary>取り込み先ナビゲーションノード</summary>
        private CDtTreeItemViewModel m_navigationTreeItem;

        /// <summary>ファイル操作結果</summary>
        private CDtScanResultData m_fileOpeResultData;

        /// <summary>変換後ファイル名一覧</summary>
        private ArrayList m_convertFileNames;

        /// <summary>キャンセル用トークンソース</summary>
        private CancellationTokenSource m_cancelTokenSource;

        #endregion

        #region "プロパティ"
        /// <summary>
        /// 読込中フラグ
        /// </summary>
        public static Boolean ScanStartedBW
        {
            // The lock object is static, so every instance reads the one flag under the same lock;
            // scanExecuteRun raises it when a scan starts and clears it in its finally block, and
            // getScanParameters also clears it when a scan reports that it has finished.
            get
            {
                lock (s_lockObject)
                {
                    return s_scanStartedBW;
                }
            }
            // Writes take the same lock as reads, so a value set on the scan thread is seen by a
            // reader on another thread.
            set
            {
                lock (s_lockObject)
                {
                    s_scanStartedBW = value;
                }
            }
        }
        #endregion

        #region "公開コンストラクタ/デストラクタ"

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_logicViewModel">i_logicViewModel</param>
        /// <param name="i_commandParameter">commandParameter</param>
        public CDtScanExecuteCommand(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter)
            : base(i_logicViewModel, i_commandParameter)
        {
            // The base constructor has already received the argument unchecked; ValidateArgument
            // runs here only for a null value.
            try
            {
                if (i_logicViewModel == null)
                {
                    i_logicViewModel = CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>(i_logicViewModel, "i_logicViewModel");
                }
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Each command gets its own scan worker, so these handlers and the LogicViewModel
                // belong to this instance alone.
                WorkerProperty = new CDtScanBusinessWorkerBase();

                //ビジネスワーカーイベントハンドラ登録
                WorkerProperty.DoWork += doWorkScanExecute;
                // ProgressChanged is raised by getScannedFiles through ReportProgress, and its
                // handler is where converted files are handed to the import worker.
                WorkerProperty.ProgressChanged += workerProgressChangedEventHandler;
                // The two completion handlers run in registration order: this class's handler
                // first, then WorkerCompletedEventHandler.
                WorkerProperty.RunWorkerCompleted += workerRunWorkerCompletedEventHandler;
                WorkerProperty.RunWorkerCompleted += WorkerCompletedEventHandler;

                WorkerProperty.WorkerSupportsCancellation = true;
                WorkerProperty.LogicViewModel = i_logicViewModel;

                //実行パラメータ設定
                WindowProperty = i_logicViewModel.Agent.OwnerWindow;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion

        #region "メソッドの一覧" 
        //スキャンファイルの取り込み
        private int m_totalImportFileNum = 1;
        #endregion
        #region "公開メソッド"
        /// <summary>
        /// コマンド実行処理
        /// </summary>
        public override void Execute()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
               
                // Set before the worker starts and cleared only in
                // workerRunWorkerCompletedEventHandler, so it covers the whole scan and
                // conversion.
                LogicViewModel.ScanExecuteStarted = true;

                //コマンド実行
                WorkerProperty.RunWorkerAsync();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// リソース解放
        /// </summary>
        public void Dispose()
        {
            // Only m_cancelTokenSource is released, through the overload below.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// リソース解放
        /// </summary>
        /// <param name="disposing">マネージリソース解放有無</param>
        protected virtual void Dispose(bool disposing)
        {
            // A null token source, which is the case before any conversion has started, is
            // skipped.
            if (disposing && m_cancelTokenSource != null)
            {
                m_cancelTokenSource.Dispose();
            }
        }
        #endregion

        #region "非公開メソッド"
        /// <summary>
        /// ビジネスロジック
        /// </summary>
        /// <param name="sender">オブジェクト</param>
        /// <param name="e">イベントデータ</param>
        private void doWorkScanExecute(Object sender, DoWorkEventArgs e)
        {
            try
            {
                // Runs on the BackgroundWorker thread and blocks there until the whole scan has
                // finished, because executeThreadCreate joins the scan thread.
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // 読み取り結果インスタンス生成
                m_scanResultData = new CDtScanResultData();

                // スキャン情報取得
                ScanParameters = CDtScanFileEdit.ReadXmlFile();

                // 読み取りスレッド実行
                // 実行パラメータはCDtScanFileEdit.ReadXmlFile()から取得
                executeThreadCreate();
            }
            catch (CDtScanException ex)
            {
                // Failures from reading the XML or from creating the thread arrive here as
                // CDtScanException. Errors from the receive loop are written into m_scanResultData
                // directly instead.
                m_scanResultData.Result = DtScanResultType.Failure;
                m_scanResultData.ErrorMessageData = ex.MessageData;
            }
            finally
            {
                // Set in finally, so the completion handler gets this run's result object whether
                // the method ends normally or by a CDtScanException.
                e.Result = m_scanResultData;
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        //get に対して、set の2つのアクセスレベルを指定する
        public CDtScanParameters ScanParameters { get; private set; }

        /// <summary>
        /// Worker進捗通知イベントハンドラ
        /// </summary>
        /// <param name="i_sender">イベント発生オブジェクト</param>
        /// <param name="i_e">イベント情報</param>
        private void workerProgressChangedEventHandler(object i_sender, ProgressChangedEventArgs i_e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // The token is cancelled by the dialog's Cancel button, or on the receive thread
                // when isImport refuses the destination. In that case nothing is imported,
                // deleteScanFiles removes whatever paths m_files holds, and m_startedConvert is
                // reset so the receive loop can start a conversion at the next page end.
                if (isCancellationRequested())
                {
                    closeProgressDialog();

                    deleteScanFiles();

                    m_startedConvert = false;
                    
                    return;
                }
             
                // UserState is the ArrayList passed to ReportProgress by getScannedFiles. Its
                // paths are copied into m_files, which deleteScanFiles later walks.
                ushort i = 0;
              
                ArrayList filelist = i_e.UserState as ArrayList;
                m_files = new string[filelist.Count];
                foreach (string file in filelist)
                {
                    m_files[i] = file;
                    i++;
                }

                // The destination is the navigation node selected at this moment on the UI thread.
                // The completion handler reuses the same node for the overflow message.
                m_navigationTreeItem = LogicViewModel.Agent.Browser.Status.SelectedNavigationNode;

                // The worker returned belongs to the cabinet plug-in command, and these three
                // handlers are added to it each time this handler reaches this point.
                m_importBackgroundWroker = getImportBackgroundWorker(m_files);

                // バックグラウンド処理のイベントハンドラを登録
                m_importBackgroundWroker.DoWork += doWorkImportScanFile;
                m_importBackgroundWroker.ProgressChanged += importWorkerProgressChangedEventHandler;
                m_importBackgroundWroker.RunWorkerCompleted += importWorkerCompletedEventHandler;

                // 取り込みフォルダ内ファイルのコピー処理をバックグラウンドで実行する
                m_importBackgroundWroker.RunWorkerAsync();

                // Switches the open dialog's text to the storing-stage message while the import
                // runs.
                updateDialogOperationMessage();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Worker完了通知イベントハンドラ
        /// </summary>
        /// <param name="sender">オブジェクト</param>
        /// <param name="e">イベントデータ</param>
        private void workerRunWorkerCompletedEventHandler(Object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Runs on the UI thread after doWorkScanExecute has returned, which is after the
                // scan thread and any conversion have ended. The import worker started by the
                // progress handler may still be running.
                LogicViewModel.ScanExecuteStarted = false;

                // ダイアログを閉じる
                closeProgressDialog();

                // 例外エラーの場合
                CDtScanResultData resultData = e.Result as CDtScanResultData;
                // Only a non-success result shows a box, and its text keeps only what follows the
                // last ';'. For "X;Y;text" the last ';' is at index 3, so Remove(0, 4) leaves
                // "text"; a message with no ';' gives LastIndexOf -1, and Remove(0, 0) keeps the
                // whole message.
                if (resultData != null && resultData.Result != DtScanResultType.Success)
                {                    
                    //先頭の文字を取得
                    string message = resultData.ErrorMessageData.Message.Remove(0, resultData.ErrorMessageData.Message.LastIndexOf(";", StringComparison.OrdinalIgnoreCase) + 1);
                    resultData.ErrorMessageData.Message = message;
                    
                    CDtBrowserMessageBoxHelper.ShowMessageBox(WindowProperty, resultData.ErrorMessageData);
                }

                 // Brings the browser window back to the front once the dialog and any message box
                 // are gone.
                 LogicViewModel.Agent.Activate();
                                    
                /// 左右ペインやハンバーガーボタンを更新するため
                CDtUIAgent.ChangeCanExecute();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// [キャンセル]ボタン押下イベントハンドラ
        /// </summary>
        /// <param name="i_sender">イベント発生オブジェクト</param>
        /// <param name="i_e">イベント情報</param>
        private void copyDialogCancelButtonClickEventHandler(Object i_sender, RoutedEventArgs i_e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // Runs on the UI thread from the dialog's Cancel button, which showProgressDialog
                // wires in through the parameter array.
                cancellationRequest();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        // スキャンファイルコピー処理
        #region ビジネスロジック

        /// <summary>
        /// スキャンファイルを取り込み先フォルダへ格納するバックグラウンドワーカーを取得します。
        /// キャビネットプラグインの格納処理 (Import) にスキャン取り込みの引数を設定して返します。
        /// </summary>
        /// <param name="i_files">取り込むスキャンファイルのパス</param>
        /// <returns>格納処理のバックグラウンドワーカー</returns>
        private BackgroundWorker getImportBackgroundWorker(string[] i_files)
        {
            // The Import worker type becomes the integer command id that the plug-in point manager
            // looks up under the "CabinetPlugIn" name.
            int importCommandId = Convert.ToInt32(DtBusinessWorkerType.Import, System.Globalization.CultureInfo.InvariantCulture);
            IDtBrowserBackgroundWorker importCommand = LogicViewModel.PlugInManager.GetNavigationPanePlugInPointManager().GetCommand("CabinetPlugIn", importCommandId) as IDtBrowserBackgroundWorker;

            // 格納処理はスキャン取り込みの引数 (6個) を位置で読む
            IDtRootItemInfo rootNode = null;
            // A node without a root still adds a null root-node argument, so the list keeps its
            // six positions.
            if (null != m_navigationTreeItem.RootNode)
            {
                rootNode = m_navigationTreeItem.RootNode.ViewItem as IDtRootItemInfo;
            }

            Collection<object> arguments = new Collection<object>();
            arguments.Add(LogicViewModel);                                                      // ロジックビューモデル
            arguments.Add(rootNode);                                                            // ルートノード
            arguments.Add(new CDtBrowserDialogOwnerWindowInfo(WindowProperty));                 // 親ウィンドウ情報
            arguments.Add(new List<CDtTreeItemViewModel>() { m_navigationTreeItem });           // 格納先のツリーアイテム
            arguments.Add(new List<string>(i_files));                                           // 格納するファイルのパス
            arguments.Add(m_navigationTreeItem);                                                // 取り込み先ナビゲーションノード
            // The argument list is set on the command before its BrowserBackgroundWorker is handed
            // back to the caller, which starts it.
            importCommand.RunWorkerArgument = arguments;

            return importCommand.BrowserBackgroundWorker;
        }

        /// <summary>
        /// スキャンファイルコピーメソッド
        /// </summary>
        /// <param name="sender">オブジェクト</param>
        /// <param name="e">イベントデータ</param>
        private void doWorkImportScanFile(Object sender, DoWorkEventArgs e)
        {
            try
            {
                // Adds only log entries to the import worker's DoWork and does no storing of its
                // own.
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                //ビジネスロジックは 「変換処理」 スレッドで処理が実行する
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
       
        /// <summary>
        /// スキャンファイル用 Worker進捗通知イベントハンドラ
        /// </summary>
        /// <param name="sender">イベント発生オブジェクト</param>
        /// <param name="e">イベント情報</param>
        private void importWorkerProgressChangedEventHandler(object sender, ProgressChangedEventArgs e)
        {
            //Worker進捗率更新には ビジネスロジック実行している「ファイルコピー」 スレッドからの通知をもらう
            if (100 > e.ProgressPercentage)
            {
                // Progress of 100 or more is ignored. Below that, UserState is taken as the name
                // of the file being stored and is shown on whichever dialog type is open.
                CDtCopyDialog copyDialog = m_progressDialog  as CDtCopyDialog;
                CDtProgressDialog progressDialog = m_progressDialog as CDtProgressDialog;

                if (copyDialog != null)
                {
                    copyDialog.FileName = e.UserState as string;
                }
                else if(progressDialog != null)
                {
                    progressDialog.FileName = e.UserState as string;
                }

            }
        }

        /// <summary>
        /// スキャンファイルコピー処理Worker完了通知イベントハンドラ
        /// </summary>
        /// <param name="sender">オブジェクト</param>
        /// <param name="e">イベントデータ</param>
        private void importWorkerCompletedEventHandler(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // ビジネスロジック完了時にプロパティに差し込んでくれるので、読み込み結果はプロパティを使用する
                CDtResultData resultData = e.Result as CDtResultData;

                // プログレスバーダイアログを閉じてステータスを確認する
                closeProgressDialog();

                //エラーまたは例外エラーの場合
                if (DtResultType.Error.Equals(resultData.Result))
                {
                    // An error result is always shown, and a warning only when ErrorType is not
                    // None.
                    CDtBrowserMessageBoxHelper.ShowMessageBox(WindowProperty, resultData.ErrorMessageData);
                }

                // 警告と共に完了した場合
                else if (DtResultType.Warning.Equals(resultData.Result) && resultData.ErrorType != DtResultErrorType.None)
                {
                    CDtBrowserMessageBoxHelper.ShowMessageBox(WindowProperty, resultData.ErrorMessageData);
                }
                
                //インポートの結果リスト数の制限メッセージ表示
                CDtMessageDataCommon.ShowFileListViewOverflowMessage(resultData, new CDtBrowserDialogOwnerWindowInfo(WindowProperty), m_navigationTreeItem);

                // The file list pane gets focus only when the import left at least one item
                // selected there.
                if (LogicViewModel.Agent.Browser.Status.SelectedFileListItems.Count > 0)
                {
                    CDtLogicViewModelUtility.SetCurrentPane(LogicViewModel.Agent, DtPaneType.FileList);
                }

                // スキャン取り込みフォルダ内ファイルの削除
                deleteScanFiles();

                // Clearing the flag lets the receive loop start a new conversion at its next page
                // end. While the flag is set, SCANFILENAME paths go to the loop's delete list
                // instead.
                m_startedConvert = false;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion

        /// <summary>
        /// プログレスバー付き進捗ダイアログ表示処理
        /// </summary>
        private void showProgressDialog()
        {
            // Slots 2, 3 and 5 carry the cancel handler, WorkerProperty and the current token
            // source, and slot 4 gets the operation text chosen below. Slots 0 and 1 stay null.
            Object[] parameter = { null, null, new RoutedEventHandler(this.copyDialogCancelButtonClickEventHandler), WorkerProperty, null, m_cancelTokenSource };
            // CAPT指定の場合
            if (DtStorageFormatType.DTarget.Equals(ScanParameters.StorageFormat)
                || DtStorageFormatType.iLinkMp4.Equals(ScanParameters.StorageFormat)
                || DtStorageFormatType.PdfCenter.Equals(ScanParameters.StorageFormat)
                )
            {
                // These three storage formats use CDtProgressDialog, whose bar
                // updateDialogProgressBar drives. All other formats get CDtCopyDialog, which shows
                // only file-count text.
                parameter[4] = CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0046_0015"); // 結合中...
                CDtDialogData pcaptureDialogData = new CDtDialogData(WindowProperty, CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0046_0014"), null, parameter);
                m_progressDialog = CDtDialogHelper.CreateDialogBaseInstance(typeof(CDtProgressDialog), pcaptureDialogData) as CDtProgressDialog;
            }
            else
            {
                parameter[4] = CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0019_0040"); // 処理中...
                CDtDialogData copyDialogData = new CDtDialogData(WindowProperty, CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0019_0017"), null, parameter);
                m_progressDialog = CDtDialogHelper.CreateDialogBaseInstance(typeof(CDtCopyDialog), copyDialogData) as CDtCopyDialog;
            }

            // ShowDialog is modal, but it is reached through BeginInvoke from
            // scanFileOperationThreadCreate, so the conversion thread does not wait for it. The
            // dialog stays open until closeProgressDialog runs.
            m_progressDialog.ShowDialog();
        }

        /// <summary>
        /// プログレスバー付き進捗ダイアログを閉じる
        /// </summary>
        private void closeProgressDialog()
        {           
            // m_progressDialog holds one of two dialog types, and whichever one matches is closed.
            // A null field closes nothing.
            CDtCopyDialog copyDialog = m_progressDialog as CDtCopyDialog;
            CDtProgressDialog progressDialog = m_progressDialog as CDtProgressDialog;
            if (copyDialog != null)
            {
                copyDialog.Close();
            }
            else if (progressDialog != null)
            {
                progressDialog.Close();
            }
        }

        /// <summary>
        /// スレッド生成
        /// </summary>
        private void executeThreadCreate()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // The scan runs on its own STA background thread. Join blocks the worker's DoWork
                // thread until the scan, every page conversion and the receive loop are done.
                Thread scanExecuteThread = new Thread(scanExecuteRun);
                scanExecuteThread.SetApartmentState(ApartmentState.STA);
                scanExecuteThread.IsBackground = true;
                scanExecuteThread.Start();

                scanExecuteThread.Join();
            }
            catch (ThreadStateException ex)
            {
                // Failures when starting or joining the thread become a CDtScanException with a
                // code from 010 to 013, which doWorkScanExecute turns into a Failure result.
                CDtDefines.Logger.LogErrorException(ex);

                string errorCode = CDtScanException.GetErrorCode("010", DtScanErrorMessageType.Backend);
                throw new CDtScanException(CDtScanException.GetErrorMessage("MG_IMP_0001", errorCode), ex, CDtScanException.GetModuleId(errorCode), errorCode);
            }
            catch (OutOfMemoryException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                string errorCode = CDtScanException.GetErrorCode("011", DtScanErrorMessageType.Backend);
                throw new CDtScanException(CDtScanException.GetErrorMessage("MG_IMP_0001", errorCode), ex, CDtScanException.GetModuleId(errorCode), errorCode);
            }
            catch (InvalidOperationException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                string errorCode = CDtScanException.GetErrorCode("012", DtScanErrorMessageType.Backend);
                throw new CDtScanException(CDtScanException.GetErrorMessage("MG_IMP_0001", errorCode), ex, CDtScanException.GetModuleId(errorCode), errorCode);
            }
            catch (ThreadInterruptedException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                string errorCode = CDtScanException.GetErrorCode("013", DtScanErrorMessageType.Backend);
                throw new CDtScanException(CDtScanException.GetErrorMessage("MG_IMP_0001", errorCode), ex, CDtScanException.GetModuleId(errorCode), errorCode);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Delegate types used to run cancellation and the dialog display on the UI thread through
        /// the agent's Invoke and BeginInvoke.
        /// </summary>
        delegate void cancellationDelegate();
        delegate void showProgressDialogDelegate();
        #region スレッド処理

        /// <summary>
        /// パラメータの取り出し
        /// </summary>
        /// <param name="i_scanParameters">スキャン情報</param>
        private void getScanParameters(CDtScanParameters i_scanParameters)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // This method is also given to CDtScanFileOperation as its ScanParametersHandler,
                // so it can be called from the conversion thread as well as from the receive loop.
                if (i_scanParameters == null)
                {
                    return;
                }
                // スキャン完了の場合
                if (i_scanParameters.ScanFinish)
                {
                    // 複数スキャン防止フラグクリア
                    ScanStartedBW = false;
                    // A finished scan only clears the flag and returns, so the XML is not written
                    // on CLOSED.
                    return;
                }

                // 読込みXML(ScanParameters.xml)更新
                if (null != i_scanParameters.TwainDriverName && 0 < i_scanParameters.TwainDriverName.Length)
                {
                    // Only non-empty values are copied, so an empty driver name or start number
                    // keeps the stored one. When the argument is ScanParameters itself, the copy
                    // changes nothing and the call just saves the values.
                    ScanParameters.TwainDriverName = i_scanParameters.TwainDriverName;
                }

                if (null != i_scanParameters.StartNum && 0 < i_scanParameters.StartNum.Length)
                {
                    ScanParameters.StartNum = i_scanParameters.StartNum;
                }
               
                // The whole ScanParameters object is written back, so CDtScanFileEdit.ReadXmlFile
                // returns these values on the next run.
                CDtScanFileEdit.WriteXmlFile(ScanParameters);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// スキャンファイル名称情報取得
        /// </summary>
        /// <param name="i_sFiles">スキャンファイル名称情報</param>
        private void getScannedFiles(ArrayList i_sFiles)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Runs on the receive thread. If nothing has been cancelled yet but the
                // destination no longer accepts files, the token is cancelled so that the UI-side
                // progress handler takes its cancel branch.
                if (isCancellationRequested() == false
                   && this.isImport(this.LogicViewModel) == false)
                {
                    cancellationRequest();                    
                }
                // Progress is reported even after cancelling, because
                // workerProgressChangedEventHandler is where the cancel branch closes the dialog
                // and deletes files. UserState carries the converted file list.
                WorkerProperty.ReportProgress(0, i_sFiles);

            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
   
        /// <summary>
        /// 読み取り実行処理
        /// </summary>
        /// <remarks>
        /// スレッドでの実行処理
        /// </remarks>
        private void scanExecuteRun()
        {
            CDtTwainProcessCommunicator scanCommunicator = null;

            try
            {
                // ScanStartedBW is raised at the start of this method and lowered in finally,
                // whatever the outcome.
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // 複数スキャン防止フラグのセット
                ScanStartedBW = true;

                //プロセス間通信ﾌﾟﾛｾｽ生成
                scanCommunicator = new CDtTwainProcessCommunicator();
                
                // TWAINﾌﾟﾛｾｽ起動及びｺﾏﾝﾄﾞ実行
                scanExecuteExec(scanCommunicator);

                // ﾌﾟﾛｾｽの起動後は、このﾌﾟﾛｾｽがBACK継続になるため、
                // Action完了を待たない。
                // 最後のﾌﾟﾛｾｽの結果を取得するためDCSSと同期をとるため
                // RECEIVEﾌﾟﾛｾｽを実行
                // TWAINﾌﾟﾛｾｽからの戻りを待ち合わせる
                Thread receiveThread = new Thread(receiveFunc);

                // The receive thread takes the communicator as its start argument, and Join makes
                // this thread wait until receiveFunc has left its loop.
                receiveThread.Start(scanCommunicator);

                // 受信スレッドの終了を待ち合わせる
                receiveThread.Join();

                // 実行成功通知
                if (null == m_currentThreadException)
                {
                    // m_currentThreadException, set by receiveFunc, decides whether the TWAIN
                    // process is told that the run succeeded or failed.
                    scanCommunicator.FinalizeProcessCommunicator(true);
                }
                // 実行異常処理の判定
                else
                {
                    // 異常終了時の情報を格納
                    m_scanResultData.Result = DtScanResultType.Failure;
                    // The receive loop's error replaces the message data in m_scanResultData, so
                    // doWorkScanExecute returns it as a Failure.
                    m_scanResultData.ErrorMessageData = m_currentThreadException.MessageData;
                      
                    // 実行失敗通知
                    scanCommunicator.FinalizeProcessCommunicator(false);
                }
            }
            catch (CDtScanException ex)
            {
                m_scanResultData.Result = DtScanResultType.Failure;
                m_scanResultData.ErrorMessageData = ex.MessageData;
            }
            finally
            {
                // プロセス間通信クラスの削除
                if (null != scanCommunicator)
                {
                    // Disposed in finally, so the communicator is released even when a
                    // CDtScanException was caught or another exception is leaving the method.
                    scanCommunicator.Dispose();
                }
            
                ScanStartedBW = false;
                
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// スキャン実行処理
        /// </summary>
        /// <param name="i_communicator">i_communicator</param>
        private void scanExecuteExec(CDtTwainProcessCommunicator i_communicator)
        {
            // TWAIﾝﾌﾟﾛｾｽにドライバ名称配布
            messageSend(i_communicator, "DRIVER:" + ScanParameters.TwainDriverName);

            // TWAINﾌﾟﾛｾｽに実行するｺﾏﾝﾄﾞ配布
            messageSend(i_communicator, "ECECUTE");
        }

        /// <summary>
        /// メッセージ送信処理
        /// </summary>
        /// <param name="i_communicator">通信プロセスの情報</param>
        /// <param name="i_sendMessage">送信メッセージ</param>
        private static void messageSend(CDtTwainProcessCommunicator i_communicator, string i_sendMessage)
        {
            try
            {
                // WriteLineで送信すると、パイプから終端文字(NUL)を出力するので、
                // 実際に画像が入っていなくても、「xxxxx」 と送信数(2)分受信してしまう。
                // そのため、改行文字を出力する。

                //LOG
                CDtDefines.Logger.LogComment(1, "SEND(" + i_sendMessage + ")");

                // Send failures are only logged and not rethrown, so scanExecuteRun goes on to the
                // receive loop either way.
                i_communicator.GetPipeStreamWriter().WriteLine(i_sendMessage);
            }
            catch (InvalidOperationException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
            }
            catch (IOException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
            }
        }

        /// <summary>
        /// メッセージ受信処理
        /// </summary>
        /// <param name="i_communicator">通信プロセスの情報</param>
        /// <returns>結果メッセージ</returns>
        private static string messageReceive(CDtTwainProcessCommunicator i_communicator)
        {
            try
            {
              // At end of stream ReadLine returns null, and an I/O error returns null too, so the
              // receive loop treats both as a closed pipe. An out-of-memory error becomes an empty
              // string, which the loop passes over.
              return i_communicator.GetPipeStreamReader().ReadLine();
              
            }
            catch (IOException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                //MainProcessでNUL受信時は終了
                return null;
            }
            catch (OutOfMemoryException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                //MainProcessでNUL受信時は終了
                return "";
            }
        }

        /// <summary>
        /// スレッド処理
        /// </summary>
        /// <remarks>
        /// DocumentCaptureMainProcessからの、スキャン情報取得
        /// </remarks>
        /// <param name="io_object">通信プロセスの情報</param>
        private void receiveFunc(object io_object)
        {
            // Reads the TWAIN process's replies one line at a time until CLOSED, EXCEPTIONCLOSED,
            // a closed pipe or a conversion error ends the loop.
            CDtTwainProcessCommunicator communicator =
                (CDtTwainProcessCommunicator)io_object;

            // Cleared on each run, so scanExecuteRun sees only an error raised by this loop.
            m_currentThreadException = null;
            string message;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // fileNameList collects page files for the next conversion. deleteFile collects
                // pages that arrive while m_startedConvert is still set; those pages are deleted
                // instead of converted.
                ArrayList fileNameList = new ArrayList();
                IList<String> deleteFile = new List<String>();

                Boolean errorMessageStart = false;
                string exceptionMessage;

                while (true)
                {
                    // 送信ﾌﾟﾛｾｽによるｽｷｬﾝ結果取得
                    message = messageReceive(communicator);

                    // メッセージ無しの場合(プロセス通信が切れた場合:送信プロセス(TWAIN)が強制終了した場合も含む)
                    if (null == message)
                    {
                        // A null line means the pipe has closed, including when the TWAIN process
                        // was ended, and it becomes error 021 for scanExecuteRun to report.
                        try
                        {
                            string errorCode = CDtScanException.GetErrorCode("021", DtScanErrorMessageType.Backend);
                            m_currentThreadException = new CDtScanException
                                (CDtScanException.GetErrorMessage("MG_IMP_0001", errorCode),
                                CDtScanException.GetModuleId(errorCode),
                                errorCode);
                            break;
                        }
                        catch (CDtMessageBoxHelperException ex2)
                        {
                            // If building the error itself fails, the loop ends with no error
                            // recorded, and scanExecuteRun then finalizes the communicator with
                            // success.
                            CDtDefines.Logger.LogErrorException(ex2);
                            m_currentThreadException = null;
                            break;
                        }
                    }

                    // スキャン1ページ終了の場合
                    if (message.Equals("SCANFILEEND"))
                    {
                        try
                        {
                            // At a page end, a non-empty delete list means that batch arrived
                            // while m_startedConvert was set, so its files are removed. Otherwise,
                            // if no conversion is marked as running, the collected batch is
                            // converted, handed to the UI and cleared.
                            if (deleteFile.Count > 0)
                            {
                                //作成したファイルが残らないように削除
                                foreach (string file in deleteFile)
                                {
                                    if (string.IsNullOrEmpty(file) == false && File.Exists(file) == true)
                                    {
                                        deleteFiles(file);
                                    }
                                }
                                deleteFile.Clear();

                            }
                            // 複数IMPに対応するため退避させている
                            else if (m_startedConvert==false)
                            {
                                // m_startedConvert stays true after this call returns and is
                                // cleared only by the UI-thread handlers. Until then, the names of
                                // later pages are routed to deleteFile.
                                m_startedConvert = true;
                                // Blocks this thread until the conversion finishes. A
                                // CDtScanException from it lands in the catch below and ends the
                                // loop.
                                scanFileOperationThreadCreate(fileNameList);

                                //進捗状況更新用
                                getScannedFiles(m_convertFileNames);

                                //ﾌｧｲﾙ情報を初期化
                                fileNameList.Clear();
                            }

                            continue;
                        }
                        //保存先フォルダディスクの空き容量不足
                        catch (CDtScanException ex)
                        {
                            // The conversion error is recorded both in m_scanResultData and in
                            // m_currentThreadException, so scanExecuteRun tells the TWAIN process
                            // that the run failed.
                            m_scanResultData.Result = DtScanResultType.Failure;
                            m_scanResultData.ErrorMessageData = ex.MessageData;
                            m_currentThreadException = ex;
                            break;
                        }
                      
                    }
                  
                    // 正常終了通知の場合
                    else if (message.Equals("CLOSED"))
                    {
                        // CLOSED marks a normal end: ScanFinish makes getScanParameters clear
                        // ScanStartedBW without writing the XML.
                        ScanParameters.ScanFinish = true;
                        getScanParameters(ScanParameters);

                        break;
                    }

                    // 例外終了通知の場合
                    else if (message.Equals("EXCEPTIONCLOSED"))
                    {
                        // EXCEPTIONCLOSED sets Failure without an exception object, so
                        // scanExecuteRun still finalizes with true. The error text gathered from
                        // the EXCEPTION lines is what the completion handler shows.
                        m_scanResultData.Result = DtScanResultType.Failure;
                        break;
                    }

                    // 読み込みドライバの選択
                    else if (message.Contains(":"))
                    {
                        // Any line with a colon ends a multi-line error text in progress. The key
                        // is the text before the first colon and the value is everything after it,
                        // so "SCANFILENAME:C:\a.bmp" gives the key SCANFILENAME and the value
                        // "C:\a.bmp".
                        errorMessageStart = false;

                        exceptionMessage = message.Substring(0, message.IndexOf(":", StringComparison.OrdinalIgnoreCase));

                        string value = message.Substring(message.IndexOf(":", StringComparison.OrdinalIgnoreCase) + 1);

                        if (exceptionMessage.Equals("SELECTDRIVER"))
                        {
                            // 取得したドライバ名称を格納
                            ScanParameters.TwainDriverName = value;
                            // The chosen driver is stored on the communicator and saved to the XML
                            // through getScanParameters, since ScanFinish is still false at this
                            // point.
                            communicator.SelectScanDriverName = value;

                            // XMLへ書込をする
                            getScanParameters(ScanParameters);
                        }
                        else if (exceptionMessage.Equals("SCANFILENAME"))
                        {
                            // Names that arrive while m_startedConvert is set go to the delete
                            // list and are removed at the next page end. Otherwise they join the
                            // batch to be converted.
                            if (m_startedConvert)
                            {
                                deleteFile.Add(value);
                            }
                            else
                            {
                                fileNameList.Add(value);
                            }
                        }

                        // 以下、CHECK／例外の場合
                        else if (exceptionMessage.Equals("EXCEPTIONMESSAGE"))
                        {
                            // EXCEPTIONMESSAGE starts the error text, and later lines without a
                            // colon are appended while errorMessageStart stays set.
                            m_scanResultData.ErrorMessageData.Message = value;
                            errorMessageStart = true;
                        }
                        else if (exceptionMessage.Equals("EXCEPTIONBTTYPE"))
                        {
                            m_scanResultData.ErrorMessageData.ButtonType = value;
                        }
                        else if (exceptionMessage.Equals("EXCEPTIONIMAGE"))
                        {
                            m_scanResultData.ErrorMessageData.ImageName = value;
                        }
                        else if (exceptionMessage.Equals("EXCEPTIONVALUE"))
                        {
                            m_scanResultData.ErrorMessageData.DefaultResultValue = value;
                        }
                        else if (string.IsNullOrEmpty(m_scanResultData.ErrorMessageData.Message) == false)
                        {
                            // An unknown key is taken as more error text when some text already
                            // exists, and the whole line, key included, is appended after a CRLF.
                            // errorMessageStart was cleared above, so colon-less lines after this
                            // one are no longer appended.
                            m_scanResultData.ErrorMessageData.Message = m_scanResultData.ErrorMessageData.Message + "\r\n";
                            m_scanResultData.ErrorMessageData.Message = m_scanResultData.ErrorMessageData.Message + message;
                        }
                    }

                    // 読み込み失敗の場合のエラーメッセージが送信
                    else if (errorMessageStart)
                    {
                        // Blank lines are skipped, including the empty string that messageReceive
                        // returns after an out-of-memory error. Text is appended only after
                        // EXCEPTIONMESSAGE has supplied a non-empty start.
                        if (!string.IsNullOrEmpty(message))
                        {
                            // 2行目以降は改行追加してメッセージを結合する
                            if (string.IsNullOrEmpty(m_scanResultData.ErrorMessageData.Message) == false)
                            {
                                m_scanResultData.ErrorMessageData.Message = m_scanResultData.ErrorMessageData.Message + "\r\n";
                                m_scanResultData.ErrorMessageData.Message = m_scanResultData.ErrorMessageData.Message + message;
                            }
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion

        #region ファイル操作

        /// <summary>
        /// ファイル操作スレッド生成
        /// </summary>
        /// <param name="i_bitmapFileNameList">ビットマップファイルリスト</param>
        private void scanFileOperationThreadCreate(ArrayList i_bitmapFileNameList)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // A fresh result object and token source are created for each conversion, so a
                // cancel from an earlier batch does not carry over. Dispose releases only the
                // latest source.
                m_fileOpeResultData = new CDtScanResultData();

                m_cancelTokenSource = new CancellationTokenSource();

                // isImport checks the destination again. When it refuses, it has already shown its
                // message and deleted m_files, and cancelling here makes the UI-side progress
                // handler take its cancel branch.
                if (isImport(this.LogicViewModel) == true)
                {
                    // The total must be set before the conversion reports its first Progress 0,
                    // which counts as file 1.
                    this.setTotalImportFileNum(i_bitmapFileNameList);

                    showProgressDialogDelegate showProgressDialogDelegate = showProgressDialog;
                    // BeginInvoke queues the modal dialog on the UI thread without waiting, so the
                    // conversion can start at once, and its progress updates reach the same
                    // dialog.
                    LogicViewModel.Agent.BeginInvoke(showProgressDialogDelegate);
                    Thread scanFileOperationThread = new Thread(scanFileOperationRun)
                    {
                        IsBackground = true
                    };

                    scanFileOperationThread.Start(i_bitmapFileNameList);

                    // Join makes the receive loop wait for the conversion, so m_convertFileNames
                    // has been assigned before getScannedFiles reads it.
                    scanFileOperationThread.Join();
                }
                else
                {
                    cancellationRequest();
                    return;
                }

                // A failure captured on the conversion thread is rethrown here on the receive
                // thread, where the catch in receiveFunc ends the loop.
                if (m_fileOpeResultData.Result == DtScanResultType.Failure)
                {
                    throw new CDtScanException(m_fileOpeResultData.ErrorMessageData);
                }
            }
            catch (ThreadStateException ex)
            {
                // Thread errors become a CDtScanException with a code from 040 to 043, caught by
                // the same catch in receiveFunc.
                CDtDefines.Logger.LogErrorException(ex);

                string errorCode = CDtScanException.GetErrorCode("040", DtScanErrorMessageType.Backend);
                throw new CDtScanException(CDtScanException.GetErrorMessage("MG_IMP_0001", errorCode), ex, CDtScanException.GetModuleId(errorCode), errorCode);
            }
            catch (OutOfMemoryException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                string errorCode = CDtScanException.GetErrorCode("041", DtScanErrorMessageType.Backend);
                throw new CDtScanException(CDtScanException.GetErrorMessage("MG_IMP_0001", errorCode), ex, CDtScanException.GetModuleId(errorCode), errorCode);
            }
            catch (InvalidOperationException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                string errorCode = CDtScanException.GetErrorCode("042", DtScanErrorMessageType.Backend);
                throw new CDtScanException(CDtScanException.GetErrorMessage("MG_IMP_0001", errorCode), ex, CDtScanException.GetModuleId(errorCode), errorCode);
            }
            catch (ThreadInterruptedException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                string errorCode = CDtScanException.GetErrorCode("043", DtScanErrorMessageType.Backend);
                throw new CDtScanException(CDtScanException.GetErrorMessage("MG_IMP_0001", errorCode), ex, CDtScanException.GetModuleId(errorCode), errorCode);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// スキャンファイルの形式を変換及び保存
        /// </summary>
        /// <param name="i_fileList">スキャンファイル名称一覧（画像）</param>
        private void scanFileOperationRun(object i_fileList)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // The conversion gets the scan parameters, getScanParameters to save changed
                // values, the progress handler and the current token, so a cancel from the dialog
                // reaches it.
                ArrayList sFiles = i_fileList as ArrayList;

                // スキャンファイル操作クラスインスタンスを生成
                CDtScanFileOperation scanFileOperation = new CDtScanFileOperation(ScanParameters,
                    new ScanParametersHandler(getScanParameters),
                    new EventHandler<CDtProgressChangedArgs>(progressDialogProgressChangedEventHandler),
                    m_cancelTokenSource);
              
                // スキャンファイルの形式を変換及び保存
                m_convertFileNames = scanFileOperation.ScannedFileConvert(sFiles);
            }
            catch (CDtScanException ex)
            {
                // Errors are stored in m_fileOpeResultData rather than thrown, because an
                // exception on this thread would not reach the joining thread.
                // scanFileOperationThreadCreate checks the result afterwards.
                m_fileOpeResultData.Result = DtScanResultType.Failure;
                m_fileOpeResultData.ErrorMessageData = ex.MessageData;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion
        #region 置換候補

        /// <summary>
        /// ドキュメントに登録状態か判定
        /// </summary>
        /// <param name="i_logicViewModel">CDtLogicViewModel</param>
        /// <returns>判定結果</returns>
        private Boolean isImport(CDtLogicViewModel i_logicViewModel)
        {
            // isScan becomes true only at the success return, so every other exit, including a
            // thrown exception, shows MG_IMP_0006 and deletes m_files in finally.
            Boolean isScan = false;
            try
            {
                if (i_logicViewModel == null)
                {
                    i_logicViewModel = CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>(i_logicViewModel, "i_logicViewModel");
                }  
                // With no focused item in the file list, the navigation pane decides: its focused
                // node is used, otherwise the selected node, and no node at all gives false.
                Collection<IDtViewItemInfo> focusedItems = CDtCabinetGetListCommon.GetFileListFocusedItems(i_logicViewModel.Agent);
                //  件名一覧のフォーカスアイテムが無い場合
                if (focusedItems == null || focusedItems.Count < 1)
                {
                    CDtTreeItemViewModel selectedTreeItem = CDtCabinetGetListCommon.GetNavigationFocusedItem(i_logicViewModel.Agent);
                    if (selectedTreeItem == null)
                    {
                        // フォーカスが当たっていない場合、現在選択状態であるものを対象とする
                        selectedTreeItem = i_logicViewModel.Agent.Browser.Status.SelectedNavigationNode;
                        if (selectedTreeItem == null)
                        {
                            return false;
                        }
                    }
                  
                    CDtCabinet selectedCabinet = selectedTreeItem.ViewItem as CDtCabinet;
                    // Fax-library cabinets, search results and nodes that cannot take a hot-folder
                    // send all refuse the scan.
                    if (selectedCabinet != null && selectedCabinet.IsFaxLibrary)
                    {
                        return false;
                    }

                    if (selectedTreeItem.ViewItem is CDtSearchItemWrapper)
                    {
                        return false;
                    }
                    else if (!selectedTreeItem.ViewItem.CanHotFolderSend)
                    {
                        return false;
                    }
                }
                else
                {
                    Selnevel.elroVo.Browser.ViewModel.Common.CDtTreeItemViewModel cmnparentTree = null;

                    // With focused file-list items, the folder whose contents the list shows is
                    // checked with the same three rules.
                    CDtTreeItemViewModel parentNode =
                        (i_logicViewModel.Agent.Browser.Status.FileListData.ParentNode as CDtTreeItemViewModel);

                    if (parentNode == null)
                    {
                        return false;
                    }

                    CDtCabinet selectedCabinet = parentNode.ViewItem as CDtCabinet;
                    if (selectedCabinet != null && selectedCabinet.IsFaxLibrary)
                    {
                        return false;
                    }
                    if (parentNode.ViewItem is CDtSearchItemWrapper)
                    {
                        return false;
                    }
                    else if (parentNode.ViewItem.CanHotFolderSend == false)
                    {
                        return false;    
                    }

                    if (cmnparentTree == null)
                    {
                        cmnparentTree = parentNode;
                    }
                    if (parentNode == null ||
                        cmnparentTree != parentNode)
                    {
                        return false;
                    }
                    cmnparentTree = parentNode;
                }
                isScan = true;
                return true;
            }
            finally
            {
                if (isScan == false)
                {
                    CDtResultData resultData = new CDtResultData();
                    resultData.ErrorMessageData =
                        CDtBrowserMessageBoxHelper.GetMessageData("MG_IMP_0006", CDtBrowserErrorCodeManager.Instance.GetProperty("001"));
                    CDtBrowserMessageBoxHelper.ShowMessageBox(WindowProperty, resultData.ErrorMessageData);
                    deleteScanFiles();
                }
            }
        }

        /// <summary>
        /// Resets the counters that updateDialogProgressBar reads: m_importingFileNum counts
        /// started files and m_totalImportFileNum is the total shown beside it. The total stays 1
        /// without parameters, without a list, or for any other save option.
        /// </summary>
        private void setTotalImportFileNum(ArrayList i_scanArray)
        {
            m_totalImportFileNum = 1;
            m_importingFileNum = 0;
            if (this.ScanParameters != null)
            {
                ArrayList bitmapFileList = i_scanArray;
                if (bitmapFileList != null)
                {
                    if (DtSaveOptionType.EachPage.Equals(this.ScanParameters.SaveOption))
                    {
                        // EachPage stores one file per scanned page, so the total equals the page
                        // count.
                        m_totalImportFileNum = bitmapFileList.Count;
                    }
                    else if (DtSaveOptionType.SpecifiedPage.Equals(this.ScanParameters.SaveOption))
                    {
                        // CS0029 警告の対応を行った
                        try
                        {
                            // SpecifiedPage splits the pages into files of SaveOptionPageNum pages,
                            // rounding up. For example, 7 pages at 3 per file gives 7 / 3 = 2
                            // remainder 1, so 3 files. A value that does not parse, or zero, lands
                            // in the catch, and the total stays 1.
                            var fileCount = int.Parse(this.ScanParameters.SaveOptionPageNum, System.Threading.Thread.CurrentThread.CurrentCulture);
                            int tmpTotalCount = bitmapFileList.Count / fileCount;
                            m_totalImportFileNum = (bitmapFileList.Count % fileCount == 0) ? tmpTotalCount : tmpTotalCount + 1;
                        }
                        catch
                        {
                            CDtDefines.Logger.LogComment(15, "Failed Conver SaveOptionPageNum:{0}", this.ScanParameters.SaveOptionPageNum);
                        }

                    }
                }

            }
        }

        /// <summary>
        /// スキャン取り込みフォルダ内ファイルの削除
        /// </summary>
        private void deleteScanFiles()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // Deletes the paths held in m_files, which the progress handler filled with the
                // converted file names. A null field means that no hand-off has happened yet.
                if (m_files != null)
                {
                    foreach (string scanFile in m_files)
                    {
                        deleteFiles(scanFile);
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 対象ファイルの削除
        /// </summary>
        /// <remarks>
        /// 引数が空の場合でもエラーを返却しない</remarks>
        /// <param name="i_scanFile">ファイル(フルパスで指定)</param>
        private static void deleteFiles(string i_scanFile)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // ファイル削除
                try
                {
                    //LOG
                    CDtDefines.Logger.LogComment(15, "DeleteFile:{0} at {1}", i_scanFile, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                    // File.Delete does nothing for a missing file. Directory, path, I/O, support
                    // and access errors are logged and swallowed, so one undeletable file does not
                    // stop the rest.
                    File.Delete(i_scanFile);
                }
                catch (DirectoryNotFoundException ex)
                {
                    //LOG
                    CDtDefines.Logger.LogComment(15, "Delete_NG:{0}", i_scanFile);
                    CDtDefines.Logger.LogErrorException(ex);
                }
                catch (PathTooLongException ex)
                {
                    //LOG
                    CDtDefines.Logger.LogComment(15, "Delete_NG:{0}", i_scanFile);
                    CDtDefines.Logger.LogErrorException(ex);
                }
                catch (IOException ex)
                {
                    //LOG
                    CDtDefines.Logger.LogComment(15, "Delete_NG:{0}", i_scanFile);
                    CDtDefines.Logger.LogErrorException(ex);
                }
                catch (NotSupportedException ex)
                {
                    //LOG
                    CDtDefines.Logger.LogComment(15, "Delete_NG:{0}", i_scanFile);
                    CDtDefines.Logger.LogErrorException(ex);
                }
                catch (UnauthorizedAccessException ex)
                {
                    //LOG
                    CDtDefines.Logger.LogComment(15, "Delete_NG:{0}", i_scanFile);
                    CDtDefines.Logger.LogErrorException(ex);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 変換処理の進捗通知イベントハンドラ
        /// </summary>
        /// <param name="i_sender">イベント発生オブジェクト</param>
        /// <param name="i_args">進捗情報</param>
        private void progressDialogProgressChangedEventHandler(object i_sender, CDtProgressChangedArgs i_args)
        {
            // Called on the conversion thread. Invoke runs updateDialogProgressBar on the UI
            // thread and waits for it, so m_importingFileNum is changed only there.
            this.LogicViewModel.Agent.Invoke(new UpdateDialogProgressBarDelegate(updateDialogProgressBar), i_args);
        }

        /// <summary>
        /// 表示している進捗ダイアログの表示を更新する。
        /// </summary>
        private void updateDialogOperationMessage()
        {
            // Each dialog type has its own text key for the storing stage.
            CDtCopyDialog copyDialog = m_progressDialog as CDtCopyDialog;
            CDtProgressDialog progressDialog = m_progressDialog as CDtProgressDialog;

            if (copyDialog != null)
            {
                copyDialog.OperationMessage = CDtBrowserLocalizeData
                                                 .Instance.GetProperty("GL_FLV_0019_0016");
            }
            else if (progressDialog != null)
            {
                progressDialog.OperationMessage = CDtBrowserLocalizeData
                                                 .Instance.GetProperty("GL_FLV_0046_0017");
            }
        }

        /// <summary>
        /// 表示している進捗ダイアログのProgressBarのValueを更新する。
        /// </summary>
        private void updateDialogProgressBar(CDtProgressChangedArgs i_args)
        {
            if (i_args != null)
            {
                CDtProgressDialog progressDialog = m_progressDialog as CDtProgressDialog;
                // Progress 0 means a new file has started: the counter grows and the text shows it
                // against the total, so the first 0 of a 3-file run shows 1 of 3. On the progress
                // dialog, the bar appears with the first file and goes back to 0 for each new one.
                if (i_args.Progress == 0)
                {
                    m_importingFileNum++;

                    if (progressDialog != null)
                    {
                        if (m_importingFileNum == 1)
                        {
                            progressDialog.ProgressBar.Visibility = Visibility.Visible;
                            progressDialog.OperationMessage = CDtBrowserLocalizeData
                                                              .Instance.GetProperty("GL_FLV_0046_0016");
                        }

                        progressDialog.FileName =
                             CDtBrowserLocalizeData.Instance.GetProperty(
                                "GL_FLV_0046_0018", m_importingFileNum, m_totalImportFileNum);
                        progressDialog.ProgressBar.Value = i_args.Progress;
                    }
                    else
                    {
                        CDtCopyDialog copyDialog = m_progressDialog as CDtCopyDialog;
                        if (copyDialog != null)
                        {
                            copyDialog.FileName = CDtBrowserLocalizeData
                                       .Instance.GetProperty("GL_FLV_0019_0041", m_importingFileNum, m_totalImportFileNum);
                        }
                    }

                }
                else if (i_args.Progress > 0 && i_args.Progress <= 100)
                {
                    // Values from 1 to 100 only move the bar of a CDtProgressDialog. Other values,
                    // and a copy dialog, leave the display unchanged.
                    if (progressDialog != null)
                    {
                        progressDialog.ProgressBar.Value = i_args.Progress;
                    }
                }

            }
        }

        /// <summary>
        /// キャンセル処理を呼び出し可否
        /// </summary>
        private void cancellationRequest()
        {
            // Stops a running import, greys out the Cancel button and cancels the token. It is
            // called both from the UI thread and from the receive thread.
            if ((this.m_importBackgroundWroker != null) && (this.m_importBackgroundWroker.IsBusy))
            {
                // キャンセル要求
                this.m_importBackgroundWroker.CancelAsync();
            }

            // The button is touched only on the UI thread: directly when already on the owner
            // window's dispatcher thread, otherwise through the agent's Invoke.
            if (this.LogicViewModel.Agent.OwnerWindow != null && this.LogicViewModel.Agent.OwnerWindow.Dispatcher.Thread == Thread.CurrentThread)
            {
                cancellation();
            }
            else
            {
                cancellationDelegate cancellationDelegate = new cancellationDelegate(cancellation);
                LogicViewModel.Agent.Invoke(cancellationDelegate);
            }
            // The token is cancelled only once. An error from Cancel, such as one from a disposed
            // source, is logged and not rethrown.
            if (this.m_cancelTokenSource != null && this.m_cancelTokenSource.IsCancellationRequested == false)
            {
                try
                {
                    this.m_cancelTokenSource.Cancel();
                }
                catch (Exception ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                }
            }
        }

        /// <summary>
        /// キャンセル処理実行
        /// </summary>
        /// <returns>処理要否</returns>
        private bool isCancellationRequested()
        {
            // Returns false while no conversion has created a token source.
            if (this.m_cancelTokenSource != null && 
                this.m_cancelTokenSource.IsCancellationRequested)
            {
                return true;
            }

            return false;
        }
        
        /// <summary>
        /// ドキュメント登録処理を中止する
        /// </summary>
        private void cancellation()
        {
            // Only disables the Cancel button of whichever dialog is open. The dialog itself is
            // closed later by a progress or completion handler.
            CDtCopyDialog copyDialog = m_progressDialog as CDtCopyDialog;
            CDtProgressDialog progressDialog = m_progressDialog as CDtProgressDialog;

            if (copyDialog != null)
            {
                copyDialog.CancelButton.IsEnabled = false;
            }
            else if (progressDialog != null)
            {
                progressDialog.CancelButton.IsEnabled = false;
            }
        }
        #endregion
        #endregion
    }
}
