/*
 * Runs a field-check dialog. A command starts a background STA thread that first checks the
 * database settings, then checks each field's position and setup on every page, and then walks the
 * records in batches of 100. Each batch runs on its own short-lived STA thread, which is joined
 * before the next batch starts. Every non-null check result is passed through the captured UI
 * dispatcher into FieldErrorCollection, and selecting an entry jumps to its field and record.
 * Fields added to a shared collection during the per-field pass are skipped in the per-record
 * pass. A second command press or closing the dialog sets a cancel flag that the loops poll, while
 * the UI thread pumps messages and waits for Checking to turn false.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Threading;
using System.Windows;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Variable.VariableEditor.Common;
using Selnevel.elroVo.Editor.Variable.VariableEditor.ViewModel.Data;
using Selnevel.elroVo.Editor.Variable.VariableLib.DataBase;
using Selnevel.elroVo.Editor.Variable.VariableLib.DataCheck;
using Selnevel.elroVo.Editor.Variable.VariableLib.Document;
using Selnevel.elroVo.Editor.Variable.VariableLib.DrawInfo;
using Selnevel.elroVo.Editor.Variable.VariableLib.Field;
using System.Windows.Input;
using System.Windows.Threading;

namespace Selnevel.elroVo.Editor.Variable.VariableEditor.ViewModel {

    /// <summary>
    /// Field check dialog view model
    /// </summary>
    public class CDtCheckFieldDialogViewModel : CDtViewModelBase {

        /// <summary>  
        /// "CheckButtonContent" string backing field
        /// </summary>
        string _checkButtonContent = "";

        /// <summary>  
        /// "Description" string backing field
        /// </summary>
        string _description = "";

        /// <summary>  
        /// "CanCheck" bool backing field
        /// </summary>
        bool _canCheck = true;

        /// <summary>
        /// UI dispatcher
        /// </summary>
        Dispatcher m_uiDispatcher;

        /// <summary>
        /// My resource dictionary
        /// </summary>
        Dictionary<DtCheckFieldDialogGlossary, string> m_myResourceDictionary;

        /// <summary>
        /// Variable status view model
        /// </summary>
        CDtVariableStatusViewModel m_variableStatusViewModel;

        /// <summary>
        /// Select field
        /// </summary>
        Action<CDtField> m_selectFieldAction;

        /// <summary>
        /// Update field adorner
        /// </summary>
        Action m_updateUIFieldAdornerAction;

        /// <summary>
        /// Unnecessary check fields
        /// </summary>
        Collection<CDtField> m_unnecessaryCheckFields = new Collection<CDtField>();

        /// <summary>
        /// Checking thread
        /// </summary>
        Thread m_checkingThread;

        /// <summary>
        /// キャンセル要求中か
        /// </summary>
        bool requestCancel;

        /// <summary>
        /// チェック中か
        /// </summary>
        bool _checking;
        /// <summary>
        /// 処理中か
        /// </summary>
        public bool Checking {
            get {
                return this._checking;
            }
            // Setting false restores the start texts and, only when OwnerWindow is set, releases
            // the pane guard and refreshes adorners, going through the UI dispatcher when one has
            // been captured, because the worker thread sets false in its finally block; setting
            // true shows the stop texts and guards the pane directly, since within this class only
            // checkExecute, on the UI thread, sets it true.
            set {
                this._checking = value;
                if (!this._checking) {
                    this.Description = this.m_myResourceDictionary[DtCheckFieldDialogGlossary.Description_CheckStart];
                    this.CheckButtonContent = this.m_myResourceDictionary[DtCheckFieldDialogGlossary.CheckButton_CheckStart];
                    // The constructor sets OwnerWindow to null before it sets Checking to false,
                    // so during construction this branch skips the pane and adorner updates and
                    // only the texts are loaded.
                    if (this.OwnerWindow != null) {
                        if (this.m_uiDispatcher != null) {
                            // Invoke blocks the calling worker thread until the UI thread has run
                            // the action, which is why cancel must pump messages while it waits.
                            this.m_uiDispatcher.Invoke(
                                new Action(
                                    () => {
                                        this.m_variableStatusViewModel.CommonStatusViewModel.GuardingPane = false;
                                        this.m_updateUIFieldAdornerAction();
                                    }));
                        } else {
                            this.m_variableStatusViewModel.CommonStatusViewModel.GuardingPane = false;
                            this.m_updateUIFieldAdornerAction();
                        }
                    }
                } else {
                    this.Description = this.m_myResourceDictionary[DtCheckFieldDialogGlossary.Description_CheckStop];
                    this.CheckButtonContent = this.m_myResourceDictionary[DtCheckFieldDialogGlossary.CheckButton_CheckStop];
                    this.m_variableStatusViewModel.CommonStatusViewModel.GuardingPane = true;
                    this.m_updateUIFieldAdornerAction();
                }
                NotifyPropertyChanged("Checking");
            }
        }

        /// <summary>
        /// チェックボタンの内容
        /// </summary>
        public string CheckButtonContent {
            get {
                return this._checkButtonContent;
            }
            set {
                this._checkButtonContent = value;
                NotifyPropertyChanged("CheckButtonContent");
            }
        }

        /// <summary>
        /// 説明部分
        /// </summary>
        public string Description {
            get {
                return this._description;
            }
            set {
                this._description = value;
                NotifyPropertyChanged("Description");
            }
        }

        /// <summary>
        /// 実行中の件数
        /// </summary>
        int _progressIndex;
        /// <summary>
        /// 実行中の件数
        /// </summary>
        public int ProgressIndex {
            get {
                return this._progressIndex;
            }
            set {
                this._progressIndex = value;
                NotifyPropertyChanged("ProgressIndex");
            }
        }

        /// <summary>
        /// 実行中の件数の最大件数
        /// </summary>
        int _progressMax;
        /// <summary>
        /// 実行中の件数の最大件数
        /// </summary>
        public int ProgressMax {
            get {
                return this._progressMax;
            }
            set {
                this._progressMax = value;
                NotifyPropertyChanged("ProgressMax");
            }
        }

        /// <summary>
        /// 親ウィンドウ
        /// </summary>
        public Window OwnerWindow {
            get;
            set;
        }


        /// <summary>
        /// Field check
        /// </summary>
        ObservableCollection<CDtFieldError> _fieldErrorCollection;
        /// <summary>
        /// リストボックス用フィールドエラーコレクション
        /// </summary>
        public ObservableCollection<CDtFieldError> FieldErrorCollection {
            get {
                return this._fieldErrorCollection;
            }
        }

        /// <summary>
        /// 現行のデータベースの情報を取得する
        /// </summary>
        CDtVariableDataBase m_CheckDB;

        /// <summary>
        /// 現行のドキュメントの情報を取得する
        /// </summary>
        CDtVariableDocument m_CheckDoc;

        /// <summary>
        /// チェック処理中の例外を示す
        /// </summary>
        Exception m_CheckException;

        /// <summary>
        /// エラーフィールド選択時のフィールドジャンプ処理を行う
        /// </summary>
        void JumpToSelectedCheckdField() {
            if (this.SelectedFieldError != null) {
                this.m_selectFieldAction(this.SelectedFieldError.Field);
                // A RecordNumber of -1 marks a result not tied to a record, such as the
                // unexpected-error results CheckFields creates, so the DB field view is only moved
                // for record-level results.
                if(this.SelectedFieldError.RecordNumber != -1) {
                    this.m_variableStatusViewModel.DBSettingDialogViewModel.UpdateDBFieldCollection(this.SelectedFieldError.RecordNumber);
                }
            }
        }
        /// <summary>
        /// To Re-throw exception
        /// </summary>
        /// <param name="e"> e </param>
        delegate void ReThrowExceptionDelegate(Exception e);

        /// <summary>
        /// 非同期チェック処理開始
        /// スレッドにて実行される
        /// </summary>
        void AsyncCheckStart() {
            // Runs on the checking thread started by checkExecute; any exception is sent to the UI
            // thread, and the finally block always ends the Checking state.
            try {
                // Fields flagged in an earlier run must not suppress record checks in this run, so
                // the shared skip set starts empty.
                this.m_unnecessaryCheckFields.Clear();
                this.m_CheckDB = this.m_variableStatusViewModel.VariableLib.VariableDataBase;
                this.m_CheckDoc = this.m_variableStatusViewModel.VariableLib.VariableDocument;

                // 進捗バーの開始位置を0に設定する
                this.ProgressIndex = 0;
                // 進捗バーの最大位置を決める
                int iFieldCount = 0;
                foreach (CDtVariablePage page in this.m_CheckDoc.VariablePageCollection) {
                    iFieldCount += page.GetFieldCollection().Count;
                }
                //各フィールドのチェック回数分
                int iFieldCheckCount = iFieldCount * this.m_CheckDB.RecordCount;
                // The formula is one step plus one step per field for the per-field pass plus one
                // per field-record pair; for example 10 fields over all pages and 250 records give
                // 1 + 10 + 2500 = 2511.
                this.ProgressMax = 1 + iFieldCount + iFieldCheckCount;
                // SetCheckResult returns true when the DB-setting check produced a result, and in
                // that case the whole record pass is skipped while the per-field pass still runs.
                bool hasDBError = this.SetCheckResult(CDtDataCheckManager.GetDBSettingCheckResult(this.m_CheckDB));
                //フィールド配置位置チェック,ヌルチェック
                this.CheckFields(this.m_CheckDoc, this.m_CheckDB, this.m_unnecessaryCheckFields);
                if (!hasDBError) {
                    // The record pass moves RecordIndex to each record it checks, so the current
                    // index is saved here and restored in the finally block even if a batch
                    // throws.
                    int currentIndex = this.m_CheckDB.RecordIndex;
                    //最後が100件とかなら合わせる
                    //遅くなるようならまた設定を考える
                    int recordPerThread = 100;
                    try {
                        int from = 0;
                        int to = recordPerThread;
                        // Batches advance by 100; with 250 records they cover [0,100), [100,200)
                        // and then [200,250), after which to reaches RecordCount and the loop
                        // ends; with 0 records one empty batch runs and the loop ends at once.
                        while (true) {
                            if (to > this.m_CheckDB.RecordCount) {
                                to = this.m_CheckDB.RecordCount;
                            }
                            //スレッド越えして例外
                            //InvalidOperationException System.Windows.Threading.Dispatcher.VerifyAccess() メソッドが生成されました。
                            object[] args = new object[2] { from, to };
                            this.m_CheckException = null;
                            // Join makes the batches strictly sequential, and the worker's
                            // exception comes back through m_CheckException, which is cleared
                            // before each batch and rethrown here on the checking thread.
                            Thread subThread = new Thread(this.AsyncCheckRecords) { Name = "AsyncCheckRecords" };
                            subThread.SetApartmentState(ApartmentState.STA);
                            subThread.Start(args);
                            subThread.Join();
                            GC.Collect();
                            if (this.m_CheckException != null) {
                                throw this.m_CheckException;
                            }
                            // The loop stops after the batch that reaches the last record or as
                            // soon as a cancel has been requested.
                            if (this.requestCancel ||
                                to >= this.m_CheckDB.RecordCount) {
                                break;
                            }
                            from = to;
                            to = from + recordPerThread;
                        }
                    } finally {
                        this.m_CheckDB.RecordIndex = currentIndex;
                    }
                }
            } catch (Exception ex) {
                //ウインドウのイベントが終了した後に、別スレッドの例外が送出されるため、UIスレッドに投げて再送出する
                this.m_uiDispatcher.Invoke(DispatcherPriority.Normal, new ReThrowExceptionDelegate(ReThrowException), ex);
            } finally {
                // Setting Checking to false restores the start texts, and ProgressIndex is forced
                // to ProgressMax so the bar ends full after an error or a cancel too; the NoError
                // text replaces the start description only when nothing was collected.
                this.Checking = false;
                this.ProgressIndex = this.ProgressMax;
                if (this._fieldErrorCollection.Count == 0) {
                    this.Description = this.m_myResourceDictionary[DtCheckFieldDialogGlossary.NoError];
                }
                // Dispatcher.CurrentDispatcher here is the worker thread's own dispatcher, which
                // is created on first access if none exists, so this shuts down that thread's
                // dispatcher and not the UI one.
                Dispatcher.CurrentDispatcher.InvokeShutdown();
            }
        }

        /// <summary>
        /// 非同期レコードチェック処理開始
        /// スレッドにて実行される
        /// </summary>
        /// <param name="args">args</param>
        void AsyncCheckRecords(object args) {
            // args is the two-element array of boxed ints built by AsyncCheckStart, giving the
            // half-open record range [from, to).
            object[] actualArgs = (object[])args;
            int from = (int)actualArgs[0];
            int to = (int)actualArgs[1];
            //レコードチェック
            //SQLite接続スレッドをまたげない
            CDtWPFDrawAnalyzer analyzer = null;
            try {
                analyzer = new CDtWPFDrawAnalyzer();
                for (int i = from; i < to; i++) {
                    // This re-checks the record count and the cancel flag before each record, so a
                    // cancel takes effect between records as well as between pages.
                    if (i >= this.m_CheckDB.RecordCount ||
                        this.requestCancel) {
                        break;
                    }
                    // Selecting the record this way makes the analyzer and the record-level checks
                    // below read that record's values.
                    this.m_CheckDB.RecordIndex = i;
                    foreach (CDtVariablePage page in this.m_CheckDoc.VariablePageCollection) {
                        if (this.requestCancel) {
                            break;
                        }
                        // Each page is laid out for the current record before its fields are
                        // checked.
                        analyzer.SetAnalyzeResult(page, this.m_CheckDB);
                        foreach (CDtField field in page.GetFieldCollection()) {
                            try {
                                //フィールド配置位置チェック,ヌルチェックで指摘されたフィールドはチェックしないように
                                if (!this.m_unnecessaryCheckFields.Contains(field)) {
                                    CDtTextField textField = field as CDtTextField;
                                    if (textField != null) {
                                        //スレッド越えしてチェックした場合ハンドル･業務DBにアクセスできない
                                        this.SetCheckResult(CDtDataCheckManager.GetTextFieldEmptyValueDBFieldSettingCheckResult(textField, this.m_CheckDB));
                                        this.SetCheckResult(CDtDataCheckManager.GetTextFieldAtRecordTextOverFlowCheckResult(textField, this.m_CheckDB));
                                    } else {
                                        CDtImageField imageField = field as CDtImageField;
                                        this.SetCheckResult(CDtDataCheckManager.GetImageFieldAtRecordImageFileCheckResult(imageField, this.m_CheckDB));
                                    }
                                }
                            } catch (Exception ex) {
                                // An exception from one field is logged and recorded as an
                                // UnexpectedError on the current record, and the loop moves on to
                                // the next field.
                                CDtVariableEditorDefines.Logger.LogErrorException(ex);
                                this.SetCheckResult(new CDtCheckResult(DtCheckType.UnexpectedError, field, this.m_CheckDB.RecordIndex));
                            }
                            // The progress count grows once per field per record, including
                            // skipped fields, which matches the fields-times-records share of
                            // ProgressMax.
                            this.ProgressIndex += 1;
                        }
                    }
                }
            } catch (Exception ex) {
                CDtVariableEditorDefines.Logger.LogErrorException(ex);
                // Stored for AsyncCheckStart to rethrow after Join, since an exception cannot
                // otherwise leave this thread to reach the joining thread.
                this.m_CheckException = ex;
            } finally {
                // A new analyzer is created and disposed within each batch, so no analyzer
                // outlives the thread that made it.
                if (analyzer != null) {
                    analyzer.Dispose();
                    analyzer = null;
                }
                Dispatcher.CurrentDispatcher.InvokeShutdown();
            }
        }

        /// <summary>
        /// 解析結果をUIへコミットする
        /// </summary>
        /// <param name="i_CheckResult">check Result</param>
        /// <returns>process result</returns>
        bool SetCheckResult(CDtCheckResult i_CheckResult) {
            // A null result means the check passed; the return value tells callers whether an
            // entry was added, and because Invoke is synchronous the entry is already in the
            // collection when this returns.
            bool result = false;
            if (i_CheckResult != null) {
                result = true;
                this.m_uiDispatcher.Invoke(
                    new Action(
                        () => {
                            this._fieldErrorCollection.Add(new CDtFieldError(i_CheckResult, this.m_myResourceDictionary));
                        }));
            }
            return result;
        }

        /// <summary>
        /// Re-Throw exception
        /// </summary>
        /// <param name="e">re-Throw exception</param>
        void ReThrowException(Exception e) {
            // Called through the UI dispatcher from AsyncCheckStart's catch, so the exception is
            // thrown on the UI thread and not only inside the worker thread.
            throw e;
        }

        /// <summary>
        /// リストボックス用選択済みフィールドエラーを示す
        /// </summary>
        CDtFieldError _selectedFieldError;
        /// <summary>
        /// リストボックス用選択済みフィールドエラーを示す
        /// </summary>
        public CDtFieldError SelectedFieldError {
            get {
                return this._selectedFieldError;
            }
            set {
                // The jump runs before the change notification, so the field and record are
                // already selected when listeners react to it.
                this._selectedFieldError = value;
                JumpToSelectedCheckdField();
                NotifyPropertyChanged("SelectedFieldError");
            }
        }

        /// <summary>
        /// Check command
        /// </summary>
        ICommand _checkCommand;
        /// <summary>
        /// チェック指示コマンド
        /// </summary>
        public ICommand CheckCommand {
            get {
                if (_checkCommand == null) {
                    // Created once and cached; its can-execute result follows CanCheck, which
                    // cancel turns off while a stop is in progress.
                    _checkCommand = new CDtIntegrateRelayCommand(
                        this.checkExecute,
                        param => this.canCheckExecute(),
                        this.m_variableStatusViewModel.CommonStatusViewModel);
                }
                return _checkCommand;
            }
        }

        /// <summary>
        /// チェックボタンが有効かどうか
        /// </summary>
        public bool CanCheck {
            get {
                return this._canCheck;
            }
            set {
                this._canCheck = value;
                NotifyPropertyChanged("CanCheck");
            }
        }

        /// <summary>
        /// Execute check
        /// </summary>
        /// <param name="parameter">parameter</param>
        void checkExecute(object parameter) {
            // A single command toggles between starting a check and cancelling the running one;
            // the parameter is taken as the dialog window, and its dispatcher becomes the target
            // for all results from the worker.
            try {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}",
                    new object[] { parameter });
                // ↓入力チェック
                Window uiWindow = parameter as Window;
                if (this.CanCheck) {
                    if (!this.Checking) {
                        //クリア
                        this._fieldErrorCollection.Clear();
                        //解析中
                        this.Checking = true;

                        this.m_checkingThread = new Thread(this.AsyncCheckStart);
                        this.m_checkingThread.Name = "AsyncCheckStart";
                        // The dispatcher is captured before Start so that the worker's first
                        // SetCheckResult and the Checking setter already have it.
                        this.m_uiDispatcher = uiWindow.Dispatcher;
                        //COMオブジェクト用
                        this.m_checkingThread.SetApartmentState(ApartmentState.STA);
                        this.m_checkingThread.Start();
                    } else {
                        if (this.m_checkingThread != null) {
                            //キャンセル
                            this.cancel();
                        }
                    }
                }
            } finally {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    (string)null,
                    (object[])null);
            }
        }
        /// <summary>
        /// チェック処理のキャンセル
        /// </summary>
        void cancel() {
            // Waits for the worker to finish by polling Checking; each pass sleeps 100 ms and then
            // pumps ten times with 5 ms sleeps, so about 150 ms or more per pass, and the thread
            // is aborted on the pass where the counter has reached 100, which is roughly 15
            // seconds at the earliest.
            this.CanCheck = false;
            this.requestCancel = true;
            int second = 0;
            try {
                while (this.Checking) {
                    //シーケンシャルに処理されているのでメッセージループが必要
                    Thread.Sleep(100);
                    // Pumping is needed because the worker blocks in dispatcher Invoke calls from
                    // SetCheckResult and the Checking setter; without it the worker would never
                    // return from them, and Checking would never turn false.
                    DispatcherUtil.DoEvents(10);
                    if (10 * 10 <= second) {
                        this.m_checkingThread.Abort();
                        return;
                    }
                    second += 1;
                }
            } finally {
                // Runs on both the normal exit and the abort path, so the cancel flag is cleared
                // and the command is enabled again either way.
                this.requestCancel = false;
                this.m_checkingThread = null;
                this.CanCheck = true;
            }
        }
        /// <summary>
        /// チェック実施可能か
        /// </summary>
        /// <returns>チェック実施可能ならtrue</returns>
        bool canCheckExecute() {
            return this.CanCheck;
        }

        /// <summary>
        /// Close command
        /// </summary>
        ICommand _closeCommand;
        /// <summary>
        /// 閉じる指示コマンド
        /// </summary>
        public ICommand CloseCommand {
            get {
                if (_closeCommand == null) {
                    _closeCommand = new CDtIntegrateRelayCommand(
                        this.closeExecute);
                }
                return _closeCommand;
            }
        }

        /// <summary>
        /// Close execute
        /// </summary>
        /// <param name="parameter">parameter</param>
        void closeExecute(object parameter) {
            // The command parameter is expected to be the dialog window itself.
            Window uiWindow = parameter as Window;
            uiWindow.Close();
        }

        /// <summary>
        /// Constractor
        /// </summary>
        /// <param name="i_variableStatusViewModel">variable environment info</param>
        /// <param name="selectFieldAction">on selected changed action</param>
        /// <param name="updateUIFieldAdornerAction">on update field adorner</param>
        /// <param name="i_MyResourceDictionary">resource dictionary</param>
        public CDtCheckFieldDialogViewModel(CDtVariableStatusViewModel i_variableStatusViewModel, Action<CDtField> selectFieldAction, Action updateUIFieldAdornerAction, Dictionary<DtCheckFieldDialogGlossary, string> i_MyResourceDictionary) {
            // The resource dictionary must hold the start-text keys, because setting Checking to
            // false below looks them up through the indexer.
            try {
                CDtVariableEditorDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    (string)null,
                    (object[])null);

                this.m_variableStatusViewModel = i_variableStatusViewModel;
                this.m_myResourceDictionary = i_MyResourceDictionary;

                this._progressIndex = 0;
                this._progressMax = 1;
                this._fieldErrorCollection = new ObservableCollection<CDtFieldError>();
                this.m_selectFieldAction = selectFieldAction;
                this.m_updateUIFieldAdornerAction = updateUIFieldAdornerAction;

                //クリアは処理中にするから
                this.OwnerWindow = null;
                this.Checking = false;
            } finally {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    (string)null,
                    (object[])null);
            }
        }

        /// <summary>
        /// ウィンドウ終了の際にチェックを停止するため
        /// </summary>
        public void Closed() {
            // m_checkingThread is only set to null by cancel, so after a check that finished
            // normally this still calls cancel, and its wait loop exits at once because Checking
            // is already false.
            if (m_checkingThread != null) {
                cancel();
            }
            this.m_variableStatusViewModel.IsShowingFieldCheckDialog = false;
        }

        /// <summary>
        /// フィールド配置位置チェック,ヌルチェック
        /// </summary>
        /// <param name="doc">現行のドキュメントの情報</param>
        /// <param name="db">現行のデータベースの情報</param>
        /// <param name="unnecessaryCheckFields">不必要にチェック処理をしてはいけないフィールド</param>
        void CheckFields(CDtVariableDocument doc, CDtVariableDataBase db, Collection<CDtField> unnecessaryCheckFields) {
            // Runs on the checking thread before the record batches; a text field reaches the
            // per-record pass only when its invalid-setting check finds nothing and hasEmptyValue
            // comes back true, and an image field reaches it only when both of its DB setting
            // checks pass.
            foreach (CDtVariablePage page in doc.VariablePageCollection) {
                // A cancel inside a page breaks the field loop, and the method then returns here
                // at the start of the next page.
                if (this.requestCancel) {
                    return;
                }
                //※レイアウト状態とチェック状態が異なる場合は正しく動作しない
                CDtDrawInfoMaker.AnalyzeWPFDrawData(page, db);
                foreach (CDtField field in page.GetFieldCollection()) {
                    if (this.requestCancel) {
                        break;
                    }
                    try {
                        this.SetCheckResult(CDtDataCheckManager.GetFieldOutOfPositionCheckResult(page, field));
                        CDtTextField textField = field as CDtTextField;
                        if (textField != null) {
                            //テキスト系には不適切な設定がしてある可能性
                            //空白が設定されている場合には文字列オーバーフローが起きない可能性
                            bool hasEmptyValue = false;
                            // hasEmptyValue is filled in by the check through the ref parameter,
                            // whether or not a result is returned.
                            if (this.SetCheckResult(CDtDataCheckManager.GetTextFieldInvalidDBFieldSettingCheckResult(textField, db, ref hasEmptyValue))) {
                                unnecessaryCheckFields.Add(textField);
                            }
                            // When no empty value was found, the field is excluded from the record
                            // pass and checked for overflow only once here, using its initial
                            // settings.
                            if (!hasEmptyValue) {
                                unnecessaryCheckFields.Add(textField);
                                //初期設定のサイズチェック
                                this.SetCheckResult(CDtDataCheckManager.GetTextFieldTextOverFlowCheckResult(textField, db));
                            }
                        } else {

                            CDtImageField imageField = field as CDtImageField;
                            // The else-if runs the invalid-setting check only when a DB field is
                            // set, so an image field produces at most one of these two results.
                            if (this.SetCheckResult(CDtDataCheckManager.GetImageFieldNotSettingDBFieldCheckResult(imageField))) {
                                unnecessaryCheckFields.Add(imageField);
                            } else if (this.SetCheckResult(CDtDataCheckManager.GetImageFieldInvalidDBFieldSettingCheckResult(imageField, db))) {
                                unnecessaryCheckFields.Add(imageField);
                            }
                        }
                    } catch (Exception ex) {
                        CDtVariableEditorDefines.Logger.LogErrorException(ex);
                        // RecordNumber -1 marks the entry as not tied to a record, so selecting it
                        // does not move the DB field view.
                        this.SetCheckResult(new CDtCheckResult(DtCheckType.UnexpectedError, field, -1));
                    }
                    // The progress count grows once per field, which matches the field-count share
                    // of ProgressMax.
                    this.ProgressIndex += 1;
                }
            }
        }
    }
}
