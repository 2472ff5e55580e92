/*
 * Runs document imports into the editor's desktop document model from several sources: plain path
 * lists, the inherited import helper, files picked in a cabinet open-file dialog, writer spool
 * files and import information files. The entry points check or set IsImporting, sort or wrap the
 * files, and reach importWithImportingDialog, which runs insertImportWorker as a separate task
 * while a modal importing dialog blocks the calling thread. A continuation on the caller's
 * synchronization context ends the document-model access block, clears IsImporting, deletes the
 * registered temporary files and re-enables device settings changes. IsImporting,
 * ImportedPageCount and the cancel delegate are session state shared with bound views through
 * PropertyChanged, and Dispose removes the lazily created editor temporary folder.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Permissions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using Selnevel.elroVo.Browser.BrowserLib;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.CommonUI.Controls;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.Import;
using Selnevel.elroVo.DocumentModel.Common.Tasks;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Editor.Integrate.CommonProcessor;
using Selnevel.elroVo.Editor.Integrate.CommonUI.Dialog;
using Selnevel.elroVo.Editor.Integrate.DocumentImport;
using Selnevel.elroVo.Editor.Integrate.Editor.Configuration;
using Selnevel.elroVo.Common.EditorSystemSettingsPlugin.Common;
using Size = System.Drawing.Size;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Common {
    public class CDtCommonImportProcessor : CDtBaseImportProcessor, IDisposable, INotifyPropertyChanged {
        /// <summary>
        /// Prefix for the method names that the logged methods below write at their start and end.
        /// </summary>
        private static string CLASS_NAME = typeof(CDtCommonImportProcessor).Name;
        /// <summary>
        /// マウスポインタからツールチップまでの位置
        /// </summary>
        public static readonly Point DRAG_MOUSE_TOOLTIP_OFFSET = new Point(20.0, 30.0);

        /// <summary>
        /// Guards Dispose so the temporary folder deletion and base disposal run once; it is set
        /// only after that cleanup has returned without throwing.
        /// </summary>
        private bool m_disposed = false;  //Disposeフラグ

        /// <summary>
        /// Progress dialog for the current import. It is non-null from CreateImportingDialog until
        /// CloseImportingDialog, and IsShowedDialog reports exactly that.
        /// </summary>
        private CDtImportingFilesDialog _importDialog = null;
        /// <summary>
        /// Created lazily through TemporaryFileList; DeleteTemporaryFile deletes its entries and
        /// clears it after each import attempt.
        /// </summary>
        private List<DT_IMPORT_TEMPORARY_FILE> m_temporaryFileList = null;      //EditorModuleで一時的に作ったファイルの削除リスット
        private CDtUndoRedoManager _undoRedoManager = null;
        private CDtSaveManager _saveManager = null;

        /// <summary>
        /// Cancellation callback for the current session. SetCancellAction accepts only one, and
        /// the IsImporting setter drops it when importing ends.
        /// </summary>
        private Action _cancelDelegate = null;

        /// <summary>
        /// Backing field for ImportedPageCount; it goes back to 0 whenever IsImporting changes to
        /// true.
        /// </summary>
        private int _importedPageCount = 0;
        private bool _isImporting = false;
        /// <summary>
        /// Filled on first read of EditorTemporaryFolder and cleared when Dispose deletes the
        /// folder, so a later read makes a new folder.
        /// </summary>
        private string _editorTemporaryFolder = null;     //Editorのfinalizeなどで削除する為保持をするフィールド

        /// <summary>
        /// Used only by createEditorTemporaryFolder to build the DocumentImport folder.
        /// </summary>
        private CDtUtility _utility;      //Utilityクラス

        /// <summary>
        /// プロパティ EditorTemporaryFolder にバインドすることにより、一時フォルダのパスを通知する
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raised on the UI dispatcher from finishingImport after the importing dialog has been
        /// closed, carrying the change arguments of the finished import.
        /// </summary>
        public event EventHandler<CDtChangeEventArgs> CompleteImport;

        /// <summary>
        /// Raised by ReadyImportProcess, which importWithImportingDialog calls before it sets
        /// IsImporting to true.
        /// </summary>
        internal event EventHandler ReadyImporting;

        /// <summary>
        /// 挿入中ダイアログが表示されているか
        /// </summary>
        public bool IsShowedDialog {
            get {
                // Reports only whether a dialog object is held. It turns true as soon as
                // CreateImportingDialog builds the dialog, before ShowDialog is called, and stays
                // true until CloseImportingDialog drops it.
                bool ret = false;
                if (_importDialog != null) {
                    ret = true;
                }
                return ret;
            }
        }

        /// <summary>
        /// 「Editor」内の「VM」で、ダイアログのBindingを可能にする為に公開
        /// </summary>
        public CDtImportingFilesDialog ImportingDialog {
            get { return _importDialog; }
        }

        /// <summary>
        /// インポート中ならTrue
        /// </summary>
        public bool IsImporting {
            get {
                return _isImporting;
            }
            set {
                // The side effects below run only on a real change. Setting true while already
                // importing neither resets ImportedPageCount nor raises PropertyChanged. This
                // happens on the cabinet path, where CabinetImport sets the flag and
                // importWithImportingDialog sets it again later.
                if (!object.Equals(_isImporting, value)) {
                    _isImporting = value;

                    //インポートアニメーションOFF時はダイアログが閉じてから
                    if (!_isImporting) {
                        _cancelDelegate = null; //取消動作は再設定してもらう
                    }
                    else {
                        // A new session starts counting from zero, so the incremental page display
                        // of one import does not carry into the next.
                        ImportedPageCount = 0;
                    }

                    // When the count was reset, its own notification has already gone out, so
                    // views reacting to IsImporting see the new count.
                    notifyPropertyChanged("IsImporting");

                    if (!_isImporting) {
                        // Marks the end of an import in the performance log; it fires only on the
                        // change to false.
                        CDtDefines.Logger.LogPerformance("#MeasuringPoint_EndImportAnimation");
                    }
                }
            }
        }

        /// <summary>
        /// インポート中のOwnerウインドウ
        /// </summary>
        public Window ImportOwnerWindow {
            // Inherited owner window, used as owner of the importing dialog and brought forward by
            // finishingImport.
            get { return _ownerWindow; }
        }

        /// <summary>
        /// UIスレッドのDispatcher
        /// </summary>
        public Dispatcher ImportUIDispatcher {
            // Inherited UI dispatcher to which the dialog closing, completion event and message
            // boxes are marshalled.
            get { return _uiDispatcher; }
        }

        /// <summary>
        /// 現在インポートしている、ページ数
        /// </summary>
        public int ImportedPageCount
        {
            get { return _importedPageCount; }
            // Private, so only SetImportedPageCount, CleareImportedPageCount and the IsImporting
            // setter change the count.
            private set
            {
                // Equal values raise nothing; writing 5 over 5 produces no PropertyChanged.
                if (!object.Equals(_importedPageCount, value))
                {
                    _importedPageCount = value;
                    notifyPropertyChanged("ImportedPageCount");
                }
            }
        }

        /// <summary>
        /// Editorの一時作業フォルダ
        /// </summary>
        public string EditorTemporaryFolder {
            get {
                // Created on first read and then cached. After deleteEditorTemporaryFolder resets
                // the field, the next read creates the folder again.
                if (_editorTemporaryFolder == null) {
                    _editorTemporaryFolder = createEditorTemporaryFolder();
                }
                return _editorTemporaryFolder;
            }
        }

        /// <summary>
        /// 挿入後削除対象ファイルリスト
        /// この中にはへるぷで作ったファイルを削除対象に追加します
        /// </summary>
        private List<DT_IMPORT_TEMPORARY_FILE> TemporaryFileList {
            get {
                // Created on first use so that DeleteTemporaryFile and AddTemporaryFile never see
                // a null list.
                if (m_temporaryFileList == null) {
                    m_temporaryFileList = new List<DT_IMPORT_TEMPORARY_FILE>();
                }
                return m_temporaryFileList;
            }
        }

        //コンストラクタ
        #region public CDtCommonImportProcessor() コンストラクタ
        /// <summary>
        /// コンストラクタ(システムセッティング)
        /// </summary>
        public CDtCommonImportProcessor() {
            // Unlike the other constructor, assigns no document model, dispatcher, owner window,
            // managers or utility.
            _importDialog = null;
            IsDeleteImportFiles = false;
        }
        #endregion

        //コンストラクタ
        #region public CDtCommonImportProcessor(CDtDesktopDocumentModel i_desktopDocumentModel, Dispatcher i_uiDispatcher, Window i_ownerWindow, CDtSaveManager i_saveManager, CDtUndoRedoManager i_undoRedoManager, CDtUtility i_utility) コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_desktopDocumentModel">CDtDesktopDocumentModel</param>
        /// <param name="i_uiDispatcher">i_uiDispatcher</param>
        /// <param name="i_ownerWindow">i_ownerWindow</param>
        /// <param name="i_saveManager">i_saveManager</param>
        /// <param name="i_undoRedoManager">i_undoRedoManager</param>
        /// <param name="i_utility">i_utility</param>
        public CDtCommonImportProcessor(CDtDesktopDocumentModel i_desktopDocumentModel, Dispatcher i_uiDispatcher, Window i_ownerWindow, CDtSaveManager i_saveManager, CDtUndoRedoManager i_undoRedoManager, CDtUtility i_utility) {
            // The document model, dispatcher and owner window go into inherited fields. The import
            // paths read them later for page counts, marshalling and dialog ownership.
            _desktopDocumentModel = i_desktopDocumentModel;
            _saveManager = i_saveManager;
            _undoRedoManager = i_undoRedoManager;
            _uiDispatcher = i_uiDispatcher;
            _ownerWindow = i_ownerWindow;
            _utility = i_utility;
            IsDeleteImportFiles = false;
        }
        #endregion


        #region public void Dispose() Dispose
        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose() {
            // Finalization is suppressed because the cleanup has already run through
            // Dispose(true).
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
        }
        #endregion

        #region private void Dispose(bool i_disposeManaged) Dispose
        /// <summary>
        /// Dispose
        /// </summary>
        /// <param name="i_disposeManaged">管理対象オブジェクトの破棄フラグ TRUE：破棄 / FALSE：未</param>
        private void Dispose(bool i_disposeManaged) {
            // Cleanup runs once. The temporary folder is deleted before base disposal. If that
            // deletion throws, neither base.Dispose nor the flag assignment below is reached, so a
            // later call tries again.
            if (!m_disposed) {
                deleteEditorTemporaryFolder();
                base.Dispose();
            }
            m_disposed = true;
        }
        #endregion

        #region public void ReadyImportProcess() インポート、挿入の準備をする前にこのプロセスを呼ぶ
        /// <summary>
        /// インポート、挿入の準備をする前にこのプロセスを呼ぶ
        /// 挿入のとき印刷ダイアログの不正画面プレビュー発生対策
        /// </summary>
        public void ReadyImportProcess() {
            // Builds a name such as CDtCommonImportProcessor.ReadyImportProcess for the start and
            // end log entries. The same pattern is used by the other logged methods.
            string CURRENT_METHOD = CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name;

            try {
                CDtDefines.Logger.LogFunctionStart(CURRENT_METHOD);

                // Handlers run synchronously on the calling thread before the import continues;
                // with no subscribers the call only logs.
                if (ReadyImporting != null)
                {
                    ReadyImporting(this, EventArgs.Empty);
                }
            }
            finally {
                CDtDefines.Logger.LogFunctionEnd(CURRENT_METHOD);
            }
        }
        #endregion

        #region public bool CancelImport() インポートキャンセル
        /// <summary>
        /// インポートキャンセル
        /// </summary>
        /// <returns>キャンセル実行ならTrue</returns>
        public bool CancelImport() {
            string CURRENT_METHOD = CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name;
            bool ret = false;

            try {
                CDtDefines.Logger.LogFunctionStart(CURRENT_METHOD);

                // Outside an import nothing is cancelled and false is returned. During an import,
                // the result depends on whether SetCancellAction registered a delegate.
                if (IsImporting) {
                    if (_cancelDelegate != null) {
                        // The delegate runs synchronously on the caller's thread. If it throws,
                        // the catch below clears IsImporting before rethrowing.
                        _cancelDelegate();
                        ret = true;
                    }
                    else {
                        CDtDefines.Logger.LogWarning("キャンセル処理未登録為、インポートキャンセルできません。");
                        ret = false;
                    }
                }
            }
            catch (Exception ex) {
                CDtDefines.Logger.LogErrorException(ex);
                // Clearing IsImporting also drops the cancel delegate, so after a failed cancel
                // CanImport accepts a new import.
                IsImporting = false;
                throw;
            }
            finally {
                // DisposeHelper runs on every exit path, including when no import was active and
                // false is returned.
                this.DisposeHelper();
                CDtDefines.Logger.LogFunctionEnd(CURRENT_METHOD, "Return = {0}", ret);
            }
            return ret;
        }
        #endregion

        #region public void SetCancellAction(Action i_cancelDelegate) 取消動作の登録
        /// <summary>
        /// 取消動作の登録
        /// </summary>
        /// <param name="i_cancelDelegate">登録する取消動作</param>
        public void SetCancellAction(Action i_cancelDelegate) {
            // One cancel delegate per session. A second registration throws until the IsImporting
            // setter clears the field when importing ends.
            if (_cancelDelegate != null) {
                throw new InvalidOperationException("_canceldelegateがすでに設定されているため新しいi_cancelDelegateを設定できません");
            }

            _cancelDelegate = i_cancelDelegate;
        }
        #endregion

        #region public void SetImportedPageCount(int i_offsetPageCount) 1画像ファイルを挿入するごとにページ数を通知して、IUのインクリメンタル表示を実装する
        /// <summary>
        /// 1画像ファイルを挿入するごとにページ数を通知して、IUのインクリメンタル表示を実装する
        /// </summary>
        /// <param name="i_offsetPageCount">差分量</param>
        public void SetImportedPageCount(int i_offsetPageCount) {
            // Adds a signed difference: with a count of 3, an offset of 2 gives 5 and one
            // PropertyChanged, and an offset of 0 raises nothing.
            ImportedPageCount += i_offsetPageCount;
        }
        #endregion

        #region public void CleareImportedPageCount() インポート済ページ数をクリア
        /// <summary>
        /// インポート済ページ数をクリア
        /// </summary>
        public void CleareImportedPageCount() {
            // Raises PropertyChanged only if the count was not already zero.
            ImportedPageCount = 0;
        }
        #endregion


        #region public void Import(CDtImportFileEventArgs i_args) Editorで簡単Import
        /// <summary>
        /// Editorで簡単Import
        /// </summary>
        /// <param name="i_args">Importのパラメーター</param>
        public void Import(CDtImportFileEventArgs i_args) {
            string CURRENT_METHOD = CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name;

            try {
                CDtDefines.Logger.LogFunctionStart(CURRENT_METHOD, "Argument1 = {0}", i_args);

                // The event arguments supply the sort-dialog choice, insertion position and both
                // blocking objects, so they cannot be null.
                if (i_args == null) {
                    throw new ArgumentNullException("i_args");
                }

                //再入防止
                bool isUserInput = CanImport();
                // CanImport only reads IsImporting. A request made during an import is logged and
                // dropped rather than queued, and the caller gets no exception.
                if (!isUserInput) {
                    CDtDefines.Logger.LogWarning("インポート中、完了するまで次のインポートが出来ません。");
                }
                else {
                    // The system setting is read at call time and passed to the sort step together
                    // with the caller's choices.
                    bool isImportOriginalDocument = CDtSystemSettingsManager.IsImportOriginalDocument;
                    // Imports from the inherited import helper rather than a path list. Whether
                    // the sort dialog appears and whether pages go to the top come from the event
                    // arguments.
                    importFromSortFiles(_importHelper, i_args.IsShowSortImportDialog, i_args.ImportToTop, isImportOriginalDocument, i_args.DocumentModelAccessDisabled, i_args.DeviceSettingsChangeManager);
                }
            }
            catch (Exception ex) {
                // On failure the inherited helper is disposed before the exception is logged and
                // rethrown.
                this.DisposeHelper();
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally {
                CDtDefines.Logger.LogFunctionEnd(CURRENT_METHOD);
            }
        }
        #endregion

        #region public void Import(IList<string> i_fileList, bool i_insertToTop, bool i_isCanShowImportDialog, CDtDocumentModelAccessDisabled i_documentModelAccessDisabled, IDtDeviceSettingsChangeManager i_deviceSettingsChangeManager) 他のプログラムから呼ばれるインポート用メソッド。 インポートファイルリストに対して並び替えをする
        /// <summary>
        /// 他のプログラムから呼ばれるインポート用メソッド。
        /// インポートファイルリストに対して並び替えをする
        /// </summary>
        /// <param name="i_fileList">直接ファイルパスが含まれたインポートファイルリスト</param>
        /// <param name="i_insertToTop">先頭に挿入するならTrue</param>
        /// <param name="i_isCanShowImportDialog">ファイル並び替えダイアログを表示可能ならTrue</param>
        /// <param name="i_documentModelAccessDisabled">DocumentModel操作の中断</param>
        /// <param name="i_deviceSettingsChangeManager">デバイス設定の変更中断オブジェクト</param>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public void Import(IList<string> i_fileList, bool i_insertToTop, bool i_isCanShowImportDialog, CDtDocumentModelAccessDisabled i_documentModelAccessDisabled, IDtDeviceSettingsChangeManager i_deviceSettingsChangeManager) {
            string CURRENT_METHOD = CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name;

            try {
                CDtDefines.Logger.LogFunctionStart(CURRENT_METHOD, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_fileList, i_insertToTop, i_isCanShowImportDialog, i_deviceSettingsChangeManager);

                if (i_fileList == null) {
                    throw new ArgumentNullException("i_fileList");
                }

                //再入防止
                bool userInput = CanImport();
                // Same reentry rule as the other Import overload: a busy processor logs a warning
                // and returns without importing.
                if (!userInput) {
                    CDtDefines.Logger.LogWarning("インポート中は、完了するまで次のインポートが出来ません。");
                }
                else {

                    bool isShowSortDialog = false;

                    // The sort dialog can appear only when the caller allows it and
                    // CheckShowFileSortDialog agrees for this list; otherwise isShowSortDialog
                    // stays false.
                    if (i_isCanShowImportDialog)
                    {
                        isShowSortDialog = CheckShowFileSortDialog(i_fileList);
                    }
                    
                    bool isImportOriginalDocument = CDtSystemSettingsManager.IsImportOriginalDocument;

                    // The raw path list, not the helper, is the import data here, so
                    // importFromSortFiles receives an IList<string> as its object argument.
                    importFromSortFiles(i_fileList, isShowSortDialog, i_insertToTop, isImportOriginalDocument, i_documentModelAccessDisabled, i_deviceSettingsChangeManager);
                }
            }
            catch (Exception ex) {
                CDtDefines.Logger.LogErrorException(ex);
                // The helper is disposed after the error is logged, then the exception goes back
                // to the caller.
                this.DisposeHelper();
                throw;
            }
            finally {
                CDtDefines.Logger.LogFunctionEnd(CURRENT_METHOD);
            }
        }
        #endregion

        /// <summary>
        /// EMPスプール画像からドキュメントを挿入する
        /// </summary>
        /// <param name="i_openFileDialog">OpenFileDialog</param>
        /// <param name="i_documentModelAccessDisabled">DocumentModel操作の中断</param>
        /// <param name="i_deviceSettingsChangeManager">デバイス設定の変更中断オブジェクト</param>
        public void CabinetImport(Window i_openFileDialog, CDtDocumentModelAccessDisabled i_documentModelAccessDisabled, IDtDeviceSettingsChangeManager i_deviceSettingsChangeManager)
        {
            // The Window is cast with as. Anything that is not a CDtOpenFileDialog, including
            // null, becomes null and is rejected by the overload's argument check. The import
            // action is importFromSortFiles.
            CabinetImport(i_openFileDialog as CDtOpenFileDialog, i_documentModelAccessDisabled, i_deviceSettingsChangeManager, importFromSortFiles);
        }
        #region public void CabinetImport(CDtOpenFileDialog i_openFileDialog, CDtDocumentModelAccessDisabled i_documentModelAccessDisabled, IDtDeviceSettingsChangeManager i_deviceSettingsChangeManager, Action<object, bool, bool, bool, CDtDocumentModelAccessDisabled, IDtDeviceSettingsChangeManager> i_importAction) EMPスプール画像から、ドキュメント挿入
        /// <summary>
        /// EMPスプール画像から、ドキュメント挿入
        /// </summary>
        /// <param name="i_openFileDialog">OpenFileDialog</param>
        /// <param name="i_documentModelAccessDisabled">DocumentModel操作の中断</param>
        /// <param name="i_deviceSettingsChangeManager">デバイス設定の変更中断オブジェクト</param>
        /// <param name="i_importAction">インポートアクション</param>
        public void CabinetImport(CDtOpenFileDialog i_openFileDialog, CDtDocumentModelAccessDisabled i_documentModelAccessDisabled, IDtDeviceSettingsChangeManager i_deviceSettingsChangeManager, Action<object, bool, bool, bool, CDtDocumentModelAccessDisabled, IDtDeviceSettingsChangeManager> i_importAction)
        {
            string CURRENT_METHOD = CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name;

            try
            {
                CDtDefines.Logger.LogFunctionStart(CURRENT_METHOD, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_openFileDialog, i_deviceSettingsChangeManager, i_importAction);

                // Both the dialog and the action are needed before any state changes, so these
                // checks run before IsImporting is touched.
                if (i_openFileDialog == null)
                {
                    throw new ArgumentNullException("i_openFileDialog");
                }
                if (i_importAction == null)
                {
                    throw new ArgumentNullException("i_importAction");
                }

                //再入防止
                bool userInput = CanImport();
                // A busy processor only logs; in that case no dialog is created and IsImporting is
                // left as it was.
                if (!userInput)
                {
                    CDtDefines.Logger.LogWarning("インポート中/編集中は、完了するまで次のインポートが出来ません。");
                }
                else
                {
                    // The page count query and the importing dialog depend on an owner window that
                    // exists and is loaded; otherwise the import goes on without a dialog.
                    if (null != _ownerWindow && true == _ownerWindow.IsLoaded)
                    {
                        int pageCount = 0;
                        // pageCount is a captured local written by the scheduled action, and the
                        // check below reads it after RunNew returns.
                        Action action = () =>
                            {
                                //ページ数を取得する
                                pageCount = _desktopDocumentModel.GetPageCount();
                            };
                        //DocumentModelScheduler上でページ数を取得するAction動作させて、それを待つ処理を実行
                        CDtModelTaskFactory.RunNew(_desktopDocumentModel.TaskScheduler, action);

                        //OpenFileDialog表示　＆　ページ０ならImportingダイアログ作成
                        if (false == IsShowedDialog && 0 == pageCount)
                        {
                            // Editorの文書が0ページの場合だけ挿入中のダイアログを表示
                            CreateImportingDialog(_ownerWindow);
                        }
                    }
                    // With the flag set here, CanImport refuses other imports while the file
                    // dialog is open. The later call into importWithImportingDialog sets it again
                    // without effect.
                    IsImporting = true;  //OpenFileDialogを出すためにIDからStartImportされた時点で（挿入じゃなくインポートだけど）挿入モードにする

                    //UIスレッドで動作させる
                    _uiDispatcher.BeginInvoke(new Action(() =>
                        {
                            // When this method runs on the UI thread, the queued call is processed
                            // by the message loop of the modal dialog shown below. If no dialog
                            // was created, it runs after this method returns.
                            cabinetImportWorker(i_openFileDialog, i_documentModelAccessDisabled, i_deviceSettingsChangeManager, i_importAction);
                        })
                    );

                    //ImportingDialog表示
                    if (null != _importDialog) {
                        // ShowDialog blocks until the dialog is closed, for example by
                        // resetImporting in the worker or by finishingImport after the import.
                        _importDialog.ShowDialog();
                    }
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                // Closes any importing dialog and clears IsImporting, so a failure here does not
                // block later imports.
                resetImporting();
                this.DisposeHelper();

                throw;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(CURRENT_METHOD);
            }
        }
        #endregion

        #region private void cabinetImportWorker(CDtOpenFileDialog i_openFileDialog, CDtDocumentModelAccessDisabled i_documentModelAccessDisabled, IDtDeviceSettingsChangeManager i_deviceSettingsChangeManager, Action<object, bool, bool, bool, CDtDocumentModelAccessDisabled, IDtDeviceSettingsChangeManager> i_importAction) BackgroundWorker用のメソッド
        /// <summary>
        /// BackgroundWorker用のメソッド
        /// </summary>
        /// <param name="i_openFileDialog">OpenFileDialog</param>
        /// <param name="i_documentModelAccessDisabled">DocumentModel操作の中断</param>
        /// <param name="i_deviceSettingsChangeManager">デバイス設定の変更中断オブジェクト</param>
        /// <param name="i_importAction">インポートアクション</param>
        private void cabinetImportWorker(CDtOpenFileDialog i_openFileDialog, CDtDocumentModelAccessDisabled i_documentModelAccessDisabled, IDtDeviceSettingsChangeManager i_deviceSettingsChangeManager, Action<object, bool, bool, bool, CDtDocumentModelAccessDisabled, IDtDeviceSettingsChangeManager> i_importAction)
        {
            string CURRENT_METHOD = CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name;
            // Declared outside the try so the finally block can dispose it whether or not the
            // dialog step throws.
            CDtCabinetDialogUtility utility = null;

            try
            {
                CDtDefines.Logger.LogFunctionStart(CURRENT_METHOD, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_openFileDialog, i_documentModelAccessDisabled, i_deviceSettingsChangeManager, i_importAction);

                //ファイル選択ダイアログ表示など
                utility = new CDtCabinetDialogUtility();
                // Shows the file selection with the importing dialog as owner and returns its
                // outcome synchronously.
                CDtResultData resultData = utility.RunExportSync(ImportingDialog, i_openFileDialog);

                if (resultData.Result == DtResultType.Error)
                {
                    // The error is shown over the importing dialog. The reset then closes that
                    // dialog and ends the session.
                    CDtMessageBox.ShowWithString(resultData.ErrorType, ImportingDialog, resultData.ErrorMessage);

                    resetImporting();
                }
                else if (resultData.Result == DtResultType.Success || resultData.Result == DtResultType.Cancel)
                {
                    // The as cast yields null when DetailData holds no string list.
                    IList<string> sourceFiles = resultData.DetailData as IList<string>;

                    if (resultData.Result == DtResultType.Success)
                    {
                        //取得できたファイルの格納先フォルダをデータ管理対象にさせる
                        foreach (string singleFile in sourceFiles)
                        {
                            // One entry is added per file, so three files in one folder register
                            // that folder three times. These folders are deleted by
                            // DeleteTemporaryFile after the import. Paths that come with a Cancel
                            // result are not registered.
                            AddTemporaryFile(true, Path.GetDirectoryName(singleFile));
                        }
                    }

                    // Even a Cancel result imports any paths it carries. A null or empty list ends
                    // the session instead.
                    if (null != sourceFiles && 0 < sourceFiles.Count)
                    {
                        // The action receives the paths with no sort dialog and no insertion at
                        // the top, together with the current original-document setting.
                        i_importAction(sourceFiles, false, false, CDtSystemSettingsManager.IsImportOriginalDocument, i_documentModelAccessDisabled, i_deviceSettingsChangeManager);
                    }
                    else
                    {
                        resetImporting();
                    }
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                resetImporting();
                this.DisposeHelper();

                throw;
            }
            finally
            {
                if (null != utility)
                {
                    // Disposed on every path, including after an error result or an exception.
                    utility.Dispose();
                }
                CDtDefines.Logger.LogFunctionEnd(CURRENT_METHOD);
            }
        }
        #endregion

        /// <summary>
        /// ライタースプール画像から、ドキュメントを挿入する
        /// </summary>
        /// <param name="i_filePath">スプールファイルのパス</param>
        /// <param name="i_name">インポートファイルの表示名</param>
        /// <param name="i_documentModelAccessDisabled">DocumentModel操作の中断</param>
        /// <param name="i_deviceSettingsChangeManager">デバイス設定の変更中断オブジェクト</param>
        public void WriterImport(string i_filePath, string i_name, CDtDocumentModelAccessDisabled i_documentModelAccessDisabled, IDtDeviceSettingsChangeManager i_deviceSettingsChangeManager)
        {
            string CURRENT_METHOD = CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name;

            try
            {
                CDtDefines.Logger.LogFunctionStart(CURRENT_METHOD, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_filePath, i_name, i_documentModelAccessDisabled, i_deviceSettingsChangeManager);

                // The spool file itself, not a folder, is registered, so it is deleted when this
                // import finishes or fails.
                AddTemporaryFile(false, i_filePath);

                // Wraps the single spool file as one import list whose only entry is marked as an
                // original file and carries the given display name.
                CDtImportFileList tmpFileList = new CDtImportFileList()
                {
                    new CDtImportFile(i_filePath, DtIsImportOriginalFile.Yes, i_name)
                };

                // Unlike the Import overloads, this path does not call CanImport first. It inserts
                // not at the top and uses no template.
                importWithImportingDialog(new List<CDtImportFileList> { tmpFileList }, false, null, false, i_documentModelAccessDisabled, i_deviceSettingsChangeManager);
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(CURRENT_METHOD);
            }
        }
        #region ドキュメント挿入の差し込み用画像（挿入情報ファイル）に対応
        /// <summary>
        /// スプール画像から、ドキュメント挿入する
        /// </summary>
        /// <param name="i_ownerWindow">挿入中ダイアログのオーナーを明示的に指定するので、Windowを受け渡す</param>
        /// <param name="i_templateName">不正ページ画像のテンプレート名</param>
        /// <param name="i_forciblyApplyTemplate">テンプレートを強制適用するならTrue</param>
        /// <param name="i_documentModelAccessDisabled">DocumentModel操作の中断</param>
        /// <param name="i_deviceSettingsChangeManager">デバイス設定の変更中断オブジェクト</param>
        /// <returns>エラーしたファイル等</returns>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public DtImportResultInfo ImportFromImportInformationFile(Window i_ownerWindow, string i_templateName, bool i_forciblyApplyTemplate, CDtDocumentModelAccessDisabled i_documentModelAccessDisabled, IDtDeviceSettingsChangeManager i_deviceSettingsChangeManager)
        {
            string CURRENT_METHOD = CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name;
            DtImportResultInfo resultInfo = DtImportResultInfo.NONE;
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    CURRENT_METHOD, 
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}",
                    i_ownerWindow, i_templateName, i_forciblyApplyTemplate, i_documentModelAccessDisabled, i_deviceSettingsChangeManager);

                IList<CDtImportFileList> fileList = null;
                // Converts the inherited sorted data and marks each file as an original. The
                // import goes ahead only when this gives at least one list.
                fileList = ConvertImportDataList(this.SortedDataList, DtIsImportOriginalFile.Yes);
                if (null != fileList && 0 < fileList.Count)
                {
                    //インポート図形挿入を実行する
                    importWithImportingDialog(fileList, false, i_templateName, i_forciblyApplyTemplate, i_documentModelAccessDisabled, i_deviceSettingsChangeManager);
                }
                else
                {
                    // With nothing to import, only the helper is disposed; neither a dialog nor
                    // IsImporting is touched.
                    this.DisposeHelper();
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                this.DisposeHelper();
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(CURRENT_METHOD, "Return = {0}", resultInfo);
            }
            return resultInfo;
        }
        #endregion
        /// <summary>
        /// 挿入中ダイアログの生成
        /// </summary>
        /// <param name="i_ownerWindow">設定するOwner</param>
        public void CreateImportingDialog(Window i_ownerWindow) {
            string CURRENT_METHOD = CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name;
            try{
                CDtDefines.Logger.LogFunctionStart(CURRENT_METHOD, "Argument1 = {0}", i_ownerWindow);

                // Only one dialog exists at a time. If one is already held, the call does nothing
                // and the given owner is ignored.
                if (IsShowedDialog == false) {
                    // Only created here. Showing it is done by CabinetImport or
                    // importWithImportingDialog.
                    _importDialog = new CDtImportingFilesDialog();
                    _importDialog.Owner = i_ownerWindow;
                }
            }
            finally {
                CDtDefines.Logger.LogFunctionEnd(CURRENT_METHOD);
            }
        }

        /// <summary>
        /// 現在開いている挿入中ダイアログを閉じる
        /// </summary>
        public void CloseImportingDialog() {
            string CURRENT_METHOD = CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name;
            try {
                CDtDefines.Logger.LogFunctionStart(CURRENT_METHOD);

                // Invoke runs synchronously on the UI dispatcher, so the import task can call
                // this, and the dialog is gone when the call returns.
                Dispatcher dp = _uiDispatcher;
                dp.Invoke(()=>{
                    // The check is repeated on the UI thread, so when two calls overlap, the
                    // second finds _importDialog already null and does nothing.
                    if (IsShowedDialog) {
                        // Closing ends the modal ShowDialog call that CabinetImport or
                        // importWithImportingDialog is blocked in.
                        _importDialog.Close();
                        _importDialog = null;
                    }
                });
            }
            finally {
                CDtDefines.Logger.LogFunctionEnd(CURRENT_METHOD);
            }
        }

        /// <summary>
        /// インポート中ダイアログを開いていれば閉じ、インポート中フラグを戻す
        /// </summary>
        private void resetImporting() {
            // The dialog is closed before the flag is cleared, so it is gone by the time
            // IsImporting observers see false.
            if (IsShowedDialog) {
                CloseImportingDialog();
            }
            IsImporting = false;
        }
        #region public bool CanImport() インポート可能か
        /// <summary>
        /// インポート可能か
        /// </summary>
        /// <returns>インポート処理を開始可能ならTrue</returns>
        public bool CanImport() {
            string CURRENT_METHOD = CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name;
            bool ret = false;
            try {
                // 以下の画面がいずれも表示されていない場合だけ、インポートを受け付ける=再入防止
                // ・挿入中の画面
                // ・ファイル選択ダイアログ
                // ・画像のドラッグ＆ドロップ後に表示される挿入方法選択画面
                CDtDefines.Logger.LogFunctionStart(CURRENT_METHOD);
                // Returns true exactly when IsImporting is false.
                if (IsImporting == false) {
                    ret = true; // インポート可能。
                }
            }
            catch(Exception ex){
                CDtDefines.Logger.LogErrorException(ex);
                ret = false;
            }
            finally {
                CDtDefines.Logger.LogFunctionEnd(CURRENT_METHOD, "Return = {0}", ret);
            }
            return ret;
        }
        #endregion

        #region public void AddTemporaryFile(bool i_isFolder, string i_tempFilePath) 挿入後一時ファイルを削除するのでそのリストにtmpファイルを追加する
        /// <summary>
        /// 挿入後一時ファイルを削除するのでそのリストにtmpファイルを追加する
        /// </summary>
        /// <param name="i_isFolder">フォルダーを削除するならTrue</param>
        /// <param name="i_tempFilePath">一時ファイルのパス</param>
        public void AddTemporaryFile(bool i_isFolder, string i_tempFilePath) {
            string CURRENT_METHOD = CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name;
            try {
                CDtDefines.Logger.LogFunctionStart(CURRENT_METHOD, "Argument1 = {0} : Argument2 = {1}", i_isFolder, i_tempFilePath);

                // The struct value is copied into the list. There is no duplicate check, so the
                // same path can be registered more than once.
                DT_IMPORT_TEMPORARY_FILE tmpFile = new DT_IMPORT_TEMPORARY_FILE();
                tmpFile.IsFolder = i_isFolder;
                tmpFile.FilePath = i_tempFilePath;
                TemporaryFileList.Add(tmpFile);
            }
            finally {
                CDtDefines.Logger.LogFunctionEnd(CURRENT_METHOD);
            }
        }
        #endregion

        #region public void DeleteTemporaryFile() 一時ファイルを削除する
        /// <summary>
        /// 一時ファイルを削除する
        /// </summary>
        public void DeleteTemporaryFile() {
            string CURRENT_METHOD = CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name;
            try {
                CDtDefines.Logger.LogFunctionStart(CURRENT_METHOD);

                // The count check goes through TemporaryFileList, which creates the list if
                // needed, so the loop below can use the field directly.
                if (0 < TemporaryFileList.Count) {
                    foreach (DT_IMPORT_TEMPORARY_FILE tmpFile in m_temporaryFileList) {
                        try {
                            // Each entry is deleted as a folder or as a file, according to the
                            // flag given when it was added.
                            if (tmpFile.IsFolder == true) {
                                CDtTemporaryFolderCreater.DeleteFolder(tmpFile.FilePath);
                            }
                            else {
                                CDtTemporaryFolderCreater.DeleteFile(tmpFile.FilePath);
                            }
                        }
                        catch (OutOfMemoryException omEx) {
                            CDtDefines.Logger.LogErrorException(omEx);
                            throw;
                        }
                        catch (Exception ex) {
                            CDtDefines.Logger.LogErrorException(ex);
                            //SIを信じて周りは無視
                            continue;
                        }
                    }
                    // Cleared after the loop, so entries whose deletion failed are dropped and not
                    // retried by the next call.
                    m_temporaryFileList.Clear();
                }
            }
            finally {
                CDtDefines.Logger.LogFunctionEnd(CURRENT_METHOD);
            }
        }
        #endregion

        //文字列表現
        #region public override string ToString() 文字列表現
        /// <summary>
        /// 文字列表現
        /// </summary>
        /// <returns>文字列</returns>
        public override string ToString() {
            // Adds only a fixed prefix to the base text, with the current culture for formatting.
            return string.Format(System.Globalization.CultureInfo.CurrentCulture, "Base: {0} ", base.ToString());
        }
        #endregion

        /// <summary>
        /// 署名と注釈作成者名の取得
        /// </summary>
        /// <param name="i_nonPlugIn">現場のユーザー向けかどうか</param>
        /// <returns>署名、注釈に設定する名称</returns>
        public static string GetAuthorName(bool i_nonPlugIn) {
            string ret = null;
            // true reads the annotation author name property directly. false, which the
            // parameterless overload uses, asks the getter method instead.
            if (i_nonPlugIn) {
                // 現場ユーザ向けではプラグイン関係がなく直接アクセスしていた。
                ret = CDtSettingsAccessor.AnnotationAuthorName;
            }
            else {
                ret = CDtSettingsAccessor.GetAnnotationAuthorNameGetter();
            }

            return ret;
        }
        /// <summary>
        /// 署名と注釈作成者名の取得
        /// </summary>
        /// <returns>署名、注釈に設定する名称</returns>
        public static string GetAuthorName() {
            // importWithImportingDialog takes the author name from this overload, so imports
            // always use the getter path.
            return GetAuthorName(false);
        }
        #region protected override void finishingImport(CDtReadOnlyImportFileList i_importFailList, CDtChangeEventArgs i_args) インポート後にやるべき処理をまとめる
        /// <summary>
        /// インポート後にやるべき処理をまとめる
        /// </summary>
        /// <param name="i_importFailList">挿入失敗リストとか返せるように</param>
        /// <param name="i_args">挿入後にイベントを拾うViewで作ったサムネイルを使ってサイズを取って調整するのにImageModelのメソッドを使いたいが、それを使えるパラメータが返せるか</param>
        protected override void finishingImport(CDtReadOnlyImportFileList i_importFailList, CDtChangeEventArgs i_args)
        {
            // サムネイルの欠損が作並べされる問題対策の為にUIスレッドで
            if (IsShowedDialog == true)
            {
                // Closed before CompleteImport is raised, so handlers run after the modal dialog
                // has ended.
                CloseImportingDialog();
            }

            // 挿入したページが次に表示するページになるように、IUでセンタリング
            _uiDispatcher.Invoke(() =>
            {
                // Brings the owner window forward before the handlers run. Invoke makes the caller
                // wait until every CompleteImport handler has finished.
                CDtCommonUIControlsUtility.SetForeground(_ownerWindow);
                if (CompleteImport != null)
                {
                    CompleteImport(this, i_args);
                }
            });

            //挿入失敗ファイルがあったら、失敗リストを出す。
            if (i_importFailList.Count > 0)
            {
                // Failures are shown only for a non-empty list. The error dialog runs at Input
                // priority after the owner window is brought forward again, and Invoke waits until
                // that call returns.
                _uiDispatcher.Invoke(DispatcherPriority.Input, new Action(() =>
                {
                    CDtCommonUIControlsUtility.SetForeground(_ownerWindow);
                    ShowImportErrorDialog(i_importFailList);     // エラー発生ダイアログ表示
                }));
            }
        }
        #endregion

        #region private void notifyPropertyChanged(string propertyName) プロパティ変更した時にViewに昇格する
        /// <summary>
        /// プロパティ変更した時にViewに昇格する
        /// </summary>
        /// <param name="propertyName">プロパティ名</param>
        private void notifyPropertyChanged(string propertyName) {
            // With no subscribers, nothing is raised.
            if (this.PropertyChanged != null) {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        #region private void importFromSortFiles(object i_importData, bool i_isShowSortDialog, bool i_importToTop, bool i_isImportOriginalFile, CDtDocumentModelAccessDisabled i_documentModelAccessDisabled, IDtDeviceSettingsChangeManager i_deviceSettingsChangeManager) Importを開始する
        /// <summary>
        /// Importを開始する
        /// </summary>
        /// <param name="i_importData">ヘルぷかシタファイルパス</param>
        /// <param name="i_isShowSortDialog">ソートダイアログを表示するならTrue</param>
        /// <param name="i_importToTop">先頭に挿入</param>
        /// <param name="i_isImportOriginalFile">原本ファイルを編集可能な状態でインポートするならTrue</param>
        /// <param name="i_documentModelAccessDisabled">DocumentModel操作の中断</param>
        /// <param name="i_deviceSettingsChangeManager">デバイス設定の変更中断オブジェクト</param>
        private void importFromSortFiles(object i_importData, bool i_isShowSortDialog, bool i_importToTop, bool i_isImportOriginalFile, CDtDocumentModelAccessDisabled i_documentModelAccessDisabled, IDtDeviceSettingsChangeManager i_deviceSettingsChangeManager) {
            // i_importData is either the inherited helper or a list of paths, depending on the
            // entry point. The sort dialog appears only when requested.
            IList<CDtImportFileList> sortedData = this.SortImportFiles(i_importData, i_isShowSortDialog, i_isImportOriginalFile);

            // A null or empty result, for example when the user cancels sorting, imports nothing.
            // The helper is disposed, and any importing dialog or IsImporting set by the caller is reset.
            if (sortedData == null || sortedData.Count == 0) {
                this.DisposeHelper();
                resetImporting();
                return;
            }

            // Sorted lists are imported with no template name and no forced template.
            importWithImportingDialog(sortedData, i_importToTop, null, false, i_documentModelAccessDisabled, i_deviceSettingsChangeManager);
        }
        #endregion

        //挿入中ダイアログを表示しながらインポートする
        #region private void importWithImportingDialog(IList<CDtImportFileList> i_importFileList, bool i_importToTop, string i_templateName, bool i_forciblyApplyTemplate, CDtDocumentModelAccessDisabled i_documentModelAccessDisabled, IDtDeviceSettingsChangeManager i_deviceSettingsChangeManager) 挿入中ダイアログを表示しながらインポートする
        /// <summary>
        /// 挿入中ダイアログを表示しながらインポートする
        /// </summary>
        /// <param name="i_importFileList">インポートファイルリスト</param>
        /// <param name="i_importToTop">先頭に挿入ならTrue</param>
        /// <param name="i_templateName">不正ページ画像の挿入テンプレート名</param>
        /// <param name="i_forciblyApplyTemplate">テンプレートを強制適用するならTrue</param>
        /// <param name="i_documentModelAccessDisabled">DocumentModel操作の中断</param>
        /// <param name="i_deviceSettingsChangeManager">デバイス設定の変更中断オブジェクト</param>
        private void importWithImportingDialog(IList<CDtImportFileList> i_importFileList, bool i_importToTop, string i_templateName, bool i_forciblyApplyTemplate, CDtDocumentModelAccessDisabled i_documentModelAccessDisabled, IDtDeviceSettingsChangeManager i_deviceSettingsChangeManager)
        {
            // The owner window is read once here. It has to be non-null, because IsLoaded is read
            // below.
            Window _mainWindow = _ownerWindow;
            IDtDeviceSettingsChangeDisabled settingsChangeDisabled = null;
            bool isDocumentModelAccessDisabled = false;
            try
            {
                // ReadyImporting fires before IsImporting becomes true, so its handlers still see
                // the previous state.
                ReadyImportProcess();

                IsImporting = true;  //挿入モードにする　※IU.IsModalOpenにバインドしてる

                //挿入前ページ数の取得処理は行わない。
                //取得処理に変わって強制作成
                if (_mainWindow.IsLoaded && !IsShowedDialog) {
                    // A dialog is made only for a loaded window when none is held. A dialog
                    // already made by CabinetImport is reused.
                    CreateImportingDialog(_mainWindow);
                }
                

                Size maxImageSize = new Size(CDtSystemSettingsManager.ImportPaper.Width, CDtSystemSettingsManager.ImportPaper.Height);

                // The constructor sets ImportToTop to false. The object initializer then applies
                // the requested value, because initializers run after the constructor.
                CDtImportArgs importArgs = new CDtImportArgs(
                                                        i_importFileList
                                                        ,ImportingDialog
                                                        ,_mainWindow
                                                        ,GetAuthorName()        // 署名等で利用するユーザ名
                                                        ,maxImageSize           //最大画像サイズ
                                                        ,i_templateName         // 不正ページ画像の挿入テンプレート名
                                                        ,i_forciblyApplyTemplate)
                                                    {
                                                        ImportToTop = i_importToTop
                                                    };

                // Document-model access stays blocked from here until the continuation or the
                // catch block calls End. The local flag records that Start succeeded.
                i_documentModelAccessDisabled.Start();
                isDocumentModelAccessDisabled = true;

                // Device settings changes stay disabled until the returned object is disposed, in
                // the continuation or in the catch block.
                settingsChangeDisabled = i_deviceSettingsChangeManager.DisableDeviceSettingsChange();

                //バックグラウンドで挿入実行を行う Task以外で実行するとEditorのwindow以外が活性になる問題がある（1671659）
                Task.Factory.StartNew(() =>
                {
                    // insertImportWorker catches its own exceptions, so the continuation below
                    // runs its cleanup after both successful and failed imports.
                    insertImportWorker(importArgs);
                }).ContinueWith((_) =>
                {
                    // The continuation is scheduled with
                    // TaskScheduler.FromCurrentSynchronizationContext, which throws when the
                    // calling thread has no synchronization context, so this method must run on a
                    // thread like the WPF UI thread. The flag is a captured local shared with the
                    // catch block; both run on that thread, so End is called at most once.
                    if (isDocumentModelAccessDisabled)
                    {
                        i_documentModelAccessDisabled.End();
                        isDocumentModelAccessDisabled = false;
                    }

                    //挿入中フラグを戻す
                    IsImporting = false;

                    //tmpフォルダ内のデータを削除する
                    DeleteTemporaryFile();
                    
                    // Disposing the handle re-enables device settings changes. Nulling it keeps
                    // the same handle from being disposed twice.
                    if (null != settingsChangeDisabled)
                    {
                        settingsChangeDisabled.Dispose();
                        settingsChangeDisabled = null;
                    }
                }, TaskScheduler.FromCurrentSynchronizationContext());

                // The dialog is shown here only if it is not already loaded; one already shown by
                // CabinetImport is only brought forward. ShowDialog blocks until finishingImport
                // or the worker's error path closes it.
                if (null != _importDialog)
                {
                    if (!_importDialog.IsLoaded)
                    {
                        _importDialog.ShowDialog();
                    }
                    CDtCommonUIControlsUtility.SetForeground(_importDialog);
                }
            }
            catch (Exception)
            {
                // Repeats the continuation's cleanup for failures before the task starts or while
                // the dialog is shown, then rethrows.
                if (isDocumentModelAccessDisabled)
                {
                    i_documentModelAccessDisabled.End();
                    isDocumentModelAccessDisabled = false;
                }

                //挿入中フラグを戻す
                IsImporting = false;

                //tmpフォルダ内のデータを削除する
                DeleteTemporaryFile();
                if (null != settingsChangeDisabled)
                {
                    settingsChangeDisabled.Dispose();
                    settingsChangeDisabled = null;
                }

                throw;
            }
        }
        #endregion

        #region private void insertImportWorker(CDtImportArgs i_importArgs) 挿入を実行するMethod[ThreadMethod]
        /// <summary>挿入を実行するMethod[ThreadMethod]</summary>
        /// <param name="i_importArgs">importArg</param>
        private void insertImportWorker(CDtImportArgs i_importArgs) {
            string CURRENT_METHOD = CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name;
            // Stays NONE if no import runs, and otherwise holds the flags reported by
            // importWithTemplateOverride.
            DtImportResultInfo resultInfo = DtImportResultInfo.NONE;
            try {
                CDtDefines.Logger.LogLocalFunctionStart(CURRENT_METHOD, "Argument1 = {0}", i_importArgs);

                // With null arguments nothing is imported and Result is left unchanged.
                if (i_importArgs != null) {
                    // Reading EditorTemporaryFolder here creates the DocumentImport folder on
                    // first use, so the first import of an instance also makes the folder.
                    resultInfo = importWithTemplateOverride(i_importArgs.ImportFileList 
                                    , i_importArgs.ImportToTop
                                    , true // アノテーションの作成者名と日付を設定する。true==挿入
                                    , i_importArgs.TemplateName
                                    , i_importArgs.ForciblyApplyTemplate
                                    , IntPtr.Zero
                                    , null
                                    , i_importArgs.MaxImageSize
                                    , i_importArgs.AuthorName
                                    , this.EditorTemporaryFolder);
                    
                    //各種Resultを確認してMessageBoxで伝える
                    var messagePairList = new Dictionary<string, string>();

                    // Result flags are tested bitwise, so one import can collect several warnings.
                    // For example, SKIP_EXTERNAL_OPENED_FILES together with Fail adds two
                    // messages.
                    if ((resultInfo & DtImportResultInfo.SKIP_EXTERNAL_OPENED_FILES) == DtImportResultInfo.SKIP_EXTERNAL_OPENED_FILES)
                    {
                        messagePairList.Add("MG_ITE_0100", string.Empty);
                    }

                    // Written by the action on the model's scheduler and read after RunNew
                    // returns.
                    bool hasOldAnnotation = false;
                    //ModelThreadでの処理を確認
                    CDtModelTaskFactory.RunNew(_desktopDocumentModel.TaskScheduler, () =>
                        {
                            hasOldAnnotation = _desktopDocumentModel.IsNeedPieceInfoConversion();
                        });
                    //旧形式の注釈が見つかったものを追加
                    if (hasOldAnnotation)
                    {
                        // The warning is added to the list first; the old annotations are then
                        // removed by a second action on the model's scheduler.
                        messagePairList.Add("MG_ITE_0152", CDtMessageBox.FormatWarningCode("ITE", 30));
                        CDtModelTaskFactory.RunNew(_desktopDocumentModel.TaskScheduler, () =>
                        {
                            _desktopDocumentModel.RemovePieceInfoAnnotation();
                        });
                    }

                    // Each key is added at most once, so the dictionary never throws on a
                    // duplicate key.
                    if ((resultInfo & DtImportResultInfo.SKIP_PAGETYPE_ERROR_FILES) == DtImportResultInfo.SKIP_PAGETYPE_ERROR_FILES)
                    {
                        messagePairList.Add("MG_ITE_0101", CDtMessageBox.FormatWarningCode("ITE", 30));
                    }

                    if ((resultInfo & DtImportResultInfo.Fail) == DtImportResultInfo.Fail)
                    {
                        messagePairList.Add("MG_ITE_0102", CDtMessageBox.FormatWarningCode("ITE", 30));
                    }
                    // Messages are shown on the UI thread at Input priority, one box per collected
                    // key, owned by the main window. Invoke keeps this task waiting until the loop
                    // returns.
                    if (0 < messagePairList.Count)
                    {
                        _uiDispatcher.Invoke(DispatcherPriority.Input, new Action(() =>
                        {
                            foreach (var pair in messagePairList)
                            {
                                CDtMessageBox.ShowMessageBox(i_importArgs.MainWindow, pair.Key ,pair.Value);
                            }
                        }));
                    }

                    // Success is set even when warnings were shown, because the import itself
                    // completed.
                    i_importArgs.Result = DtBackgroundWorkerResult.Success;
                }
            }
            catch (Exception ex) {
                CDtDefines.Logger.LogErrorException(ex);

                // When a main window exists, closing the dialog and showing the error run together
                // on its dispatcher, so the dialog is gone before the error box appears.
                if(i_importArgs.MainWindow!=null){
                    i_importArgs.MainWindow.Dispatcher.Invoke(new Action(()=>{
                        if (IsShowedDialog){
                            CloseImportingDialog();
                        }

                        CDtMessageBox.ShowMessageBox(i_importArgs.MainWindow, "MG_ITE_0028", CDtMessageBox.FormatErrorCode("ITE", 30));
                    }));
                }

                // After Fail is set, the early return leaves clearing IsImporting and deleting
                // temporary files to the continuation in importWithImportingDialog.
                i_importArgs.Result = DtBackgroundWorkerResult.Fail;
                return;
            }
            finally {
                CDtDefines.Logger.LogLocalFunctionEnd(CURRENT_METHOD);
            }
        }
        #endregion

        #region private string createEditorTemporaryFolder() Editorのファイルパスを作る
        /// <summary>
        /// Editorのファイルパスを作る
        /// </summary>
        /// <returns>「C:\Users\＊\AppData\Local\tmp\DocumentImport」</returns>
        private string createEditorTemporaryFolder() {
            string ret = null;
            string CURRENT_METHOD = CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name;
            try {
                CDtDefines.Logger.LogLocalFunctionStart(CURRENT_METHOD);

                // Asks the utility for a local temporary path for the DocumentImport folder and
                // creates it. Failures are logged and rethrown to whoever read
                // EditorTemporaryFolder.
                ret = _utility.GetLocalTempPathEveryWindowAndCreateFolder("DocumentImport");
            }
            catch (Exception ex) {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally {
                CDtDefines.Logger.LogLocalFunctionEnd(CURRENT_METHOD, "Return = {0}", ret);
            }
            return ret;
        }
        #endregion

        #region private void deleteEditorTemporaryFolder() Editorで作成した一時フォルダの削除
        /// <summary>
        /// Editorで作成した一時フォルダの削除
        /// </summary>
        private void deleteEditorTemporaryFolder() {
            string CURRENT_METHOD = CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name;
            try {
                CDtDefines.Logger.LogLocalFunctionStart(CURRENT_METHOD);

                // There is nothing to delete when the folder was never created. After deletion the
                // field is cleared, so a second call does nothing.
                if (string.IsNullOrEmpty(_editorTemporaryFolder) == false) {
                    CDtTemporaryFolderCreater.DeleteFolder(_editorTemporaryFolder);
                    _editorTemporaryFolder = null;
                }
            }
            catch (Exception ex) {
                CDtDefines.Logger.LogErrorException(ex);
                // The rethrow propagates out of Dispose, before the disposed flag is set.
                throw;
            }
            finally {
                CDtDefines.Logger.LogLocalFunctionEnd(CURRENT_METHOD);
            }
        }
        #endregion

        /// <summary>
        /// 挿入時のパラメータ
        /// </summary>
        private class CDtImportArgs
        {
            /// <summary>ImportFileList</summary>
            private IList<CDtImportFileList> _importFileList;

            /// <summary>コンストラクタ</summary>
            public CDtImportArgs()
            {
                _importFileList = null;
                ImportingDialog = null;
                Result = DtBackgroundWorkerResult.None;
                Exception = null;
                MainWindow = null;
                ImportToTop = false;
            }

            /// <summary>
            /// Holds the values gathered by importWithImportingDialog. ImportToTop starts false and
            /// is set by the object initializer afterwards.
            /// </summary>
            public CDtImportArgs(IList<CDtImportFileList> i_importFileList, CDtImportingFilesDialog i_importingDialog, Window i_mainWindow, string i_authorName, Size i_maxImageSize, string i_templateName, bool i_forciblyApplyTemplate)
            {
                _importFileList = i_importFileList;
                ImportingDialog = i_importingDialog;
                Result = DtBackgroundWorkerResult.None;
                Exception = null;
                MainWindow = i_mainWindow;
                ImportToTop = false;
                AuthorName = i_authorName;
                MaxImageSize = i_maxImageSize;
                TemplateName = i_templateName;
                ForciblyApplyTemplate = i_forciblyApplyTemplate;
            }


            /// <summary>
            /// Section：ImportFileListProperty
            /// </summary>
            public IList<CDtImportFileList> ImportFileList
            {
                get { return _importFileList; }
            }

            /// <summary>ImportingDialog</summary>
            public CDtImportingFilesDialog ImportingDialog { get; set; }

            /// <summary>result</summary>
            public DtBackgroundWorkerResult Result { get; set; }

            /// <summary>Exception</summary>
            public Exception Exception { get; set; }

            /// <summary>mainWindow</summary>
            public Window MainWindow { get; set; }

            /// <summary>
            /// Passed by insertImportWorker to importWithTemplateOverride to choose whether pages
            /// are inserted at the top.
            /// </summary>
            public bool ImportToTop { get; set; }

            /// <summary>
            /// 最大画像サイズ
            /// </summary>
            public Size MaxImageSize { get; set; }

            /// <summary>
            /// 署名と注釈作成者名
            /// </summary>
            public string AuthorName { get; set; }

            /// <summary>
            /// Passed with TemplateName to importWithTemplateOverride. WriterImport and the
            /// sorted-file paths leave it false.
            /// </summary>
            public bool ForciblyApplyTemplate { get; set; }

            /// <summary>
            /// 不正ページ画像の挿入テンプレート名
            /// </summary>
            public string TemplateName { get; set; }
        }

        /// <summary>EditorModuleが一時フォルダに作った有効なファイルを登録して、ModuleDispose時に一時フォルダを掃除する</summary>
        private struct DT_IMPORT_TEMPORARY_FILE
        {
            /// <summary>Folderの削除をする時Trueにしてください</summary>
            public bool IsFolder;
            /// <summary>一時ファイルパス</summary>
            public string FilePath;
        }
    }
}
