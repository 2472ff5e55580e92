/*
 * Runs a window where the user chooses between importing and exporting settings, picks an .iwdtst
 * file and, for export, a priority rule. OK then starts the chosen operation through a worker
 * object that reports back by a completion event while a processing dialog is shown. Bound
 * properties raise change notifications, and each command is built on first read. The completion
 * handlers close the processing dialog and set m_isNormalEnd, which OKExecute reads afterwards to
 * decide whether to close the window. When the view model has no owner window, import runs with a
 * free-standing processing window as its parent, and the application shuts down when the import
 * completes.
 */
using Selnevel.elroVo.Common.Configuration.Import;
using Selnevel.elroVo.Common.Configuration.Upgrade;
using Selnevel.elroVo.Common.SettingImportExportLib;
using Selnevel.elroVo.Common.SettingImportExportLib.Common;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Input;

namespace Selnevel.elroVo.Common.SettingImportExportTool
{
    /// <summary>
    /// 設定インポート・エクスポートウィンドウのViewModel
    /// </summary>
    public class CDtImportExportWindowViewModel : ViewModelBase
    {
        #region メンバ変数

        /// <summary>
        /// インポート機能クラス
        /// </summary>
        private CDtImportProcessingAsync m_importProcess;

        /// <summary>
        /// エクスポート機能クラス
        /// </summary>
        private CDtExportProcessingAsync m_exportProcess;

        /// <summary>
        /// 処理中ダイアログ
        /// </summary>
        private CDtProcessingWindow m_processingWindow;

        /// <summary>
        /// オーナーのウィンドウ
        /// </summary>
        private Window m_ownerWindow;

        /// <summary>
        /// 正常に処理をしたかどうかを表すフラッグ
        /// </summary>
        private bool m_isNormalEnd;

        #endregion メンバ変数

        /// <summary>
        /// インポートかエクスポートかを表すフラグ
        /// trueならインポート、falseならエクスポートで使用
        /// </summary>
        private bool m_isSelectImport;

        /// <summary>
        /// エクスポートするかどうかのフラグ
        /// trueだったらエクスポートすることになる
        /// </summary>
        private bool m_isSelectExport;

        /// <summary>
        /// インポートファイルパス（xml）
        /// </summary>
        private string m_importFilePath;

        /// <summary>
        /// 両方ある場合、アップグレード優先
        /// </summary>
        private bool m_isSelectPriorityToUpgrade;

        /// <summary>
        /// 両方ある場合、インポート優先
        /// </summary>
        private bool m_isSelectPriorityToImport;

        /// <summary>
        /// ユーザ設定（アップグレード設定情報）をインポートするかどうかのフラグ
        /// trueだったらユーザ設定がインポートされる
        /// </summary>
        private bool m_isSelectUserSelect;

        /// <summary>
        /// インポートするかどうかを設定する
        /// </summary>
        public bool IsSelectImport
        {
            get
            {
                return m_isSelectImport;
            }

            // CanOKExecute reads this flag, so switching away from import makes OK enabled no
            // matter what ImportFilePath holds.
            set
            {
                m_isSelectImport = value;

                // 関連する値の変更を通知する
                NotifyPropertyChanged("IsSelectImport");
            }
        }

        /// <summary>
        /// エクスポートするかどうかを設定する
        /// </summary>
        public bool IsSelectExport
        {
            get
            {
                return m_isSelectExport;
            }

            set
            {
                m_isSelectExport = value;

                // 関連する値の変更を通知する
                NotifyPropertyChanged("IsSelectExport");
            }
        }

        /// <summary>
        /// インポートファイルパス
        /// </summary>
        public string ImportFilePath
        {
            get
            {
                return m_importFilePath;
            }

            // Set by binding or by the file dialog; CanOKExecute requires it to name an existing
            // file before import can run, and importCompleted reads it again to decide whether to
            // write import status.
            set
            {
                m_importFilePath = value;

                // 関連する値の変更を通知する
                NotifyPropertyChanged("ImportFilePath");
            }
        }

        /// <summary>
        /// アップグレード優先かどうかを設定する
        /// </summary>
        public bool IsSelectPriorityToUpgrade
        {
            get
            {
                return m_isSelectPriorityToUpgrade;
            }

            // Checked before IsSelectPriorityToImport when OKExecute builds the export policy, so
            // this flag takes precedence if both are true.
            set
            {
                m_isSelectPriorityToUpgrade = value;

                // 関連する値の変更を通知する
                NotifyPropertyChanged("IsSelectPriorityToUpgrade");
            }
        }

        /// <summary>
        /// インポート優先かどうかを設定する
        /// </summary>
        public bool IsSelectPriorityToImport
        {
            get
            {
                return m_isSelectPriorityToImport;
            }

            // Only takes effect when IsSelectPriorityToUpgrade is false.
            set
            {
                m_isSelectPriorityToImport = value;

                // 関連する値の変更を通知する
                NotifyPropertyChanged("IsSelectPriorityToImport");
            }
        }

        /// <summary>
        /// ユーザ設定をインポートするかどうかのフラグ
        /// </summary>
        public bool IsSelectUserSelect
        {
            get
            {
                return m_isSelectUserSelect;
            }

            set
            {
                m_isSelectUserSelect = value;

                // 関連する値の変更を通知する
                NotifyPropertyChanged("IsSelectUserSelect");
            }
        }

        /// <summary>
        /// ファイル選択ダイアログコマンド
        /// </summary>
        private RelayCommand m_importFileSelectDialogCommand;

        /// <summary>
        /// ファイル選択ダイアログコマンド
        /// </summary>
        public ICommand ImportFileSelectDialogCommand
        {
            get
            {
                // Each command is created on first read and cached, so every binding that reads
                // the property shares one instance.
                if (m_importFileSelectDialogCommand == null)
                {
                    m_importFileSelectDialogCommand = new RelayCommand(ImportFileSelectDialogExecute);
                }

                return m_importFileSelectDialogCommand;
            }
        }

        /// <summary>
        /// ファイル選択ダイアログの実行
        /// </summary>
        /// <param name="parameter">親ウィンドウ</param>
        private void ImportFileSelectDialogExecute(object parameter)
        {
            // Start and end entries are logged with the reflected declaring type and method name;
            // the end entry is in the finally block, so it is written even when the dialog throws.
            CDtSettingLibDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);

            // ダイアログ作成
            System.Windows.Forms.OpenFileDialog ofd = new System.Windows.Forms.OpenFileDialog();

            // The finally disposes the Windows Forms dialog whether or not ShowDialog throws;
            // ImportFilePath changes only when the user confirms, so cancelling keeps the previous
            // path.
            try
            {
                // ダイアログの動作設定
                // マイドキュメントを選択する
                ofd.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

                // ダイアログのタイトルを設定
                ofd.Title = Application.Current.TryFindResource("GL_SIE_0002_0001") as string;

                // ダイアログのデフォルトファイルの拡張子と名前を設定する
                string tstFileTitle = Application.Current.TryFindResource("GL_SIE_0002_0002") as string;
                string tstFileExtJP = "*.iwdtst";
                // A Windows Forms filter pairs display text and a pattern with '|', so this builds
                // a single entry that lists only .iwdtst files.
                ofd.Filter = string.Format(CultureInfo.CurrentCulture, "{0}|{1}", tstFileTitle, tstFileExtJP);

                // ダイアログを表示する
                if (ofd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // ImportFilePathにファイル名を設定
                    ImportFilePath = ofd.FileName;
                }
            }
            finally
            {
                // ダイアログを閉じる
                ofd.Dispose();
                CDtSettingLibDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// オプションコマンド
        /// </summary>
        private RelayCommand m_optionCommand;

        /// <summary>
        /// オプションコマンド
        /// </summary>
        public ICommand OptionCommand
        {
            get
            {
                if (m_optionCommand == null)
                {
                    m_optionCommand = new RelayCommand(OptionCommandExecute);
                }

                return m_optionCommand;
            }
        }

        /// <summary>
        /// オプション実行コマンド処理
        /// </summary>
        /// <param name="parameter">親ウィンドウ</param>
        private void OptionCommandExecute(object parameter)
        {
            CDtSettingLibDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);

            // A parameter that is not a Window becomes null, and the option dialog then opens
            // without an owner instead of failing.
            Window w = parameter as Window;
            
            // 設定エクスポートオプションダイアログの表示
            try
            {
                // The option dialog is given this instance, which holds the priority flags that
                // OKExecute later reads for the export policy.
                CDtExpotOptionDialog dialog = new CDtExpotOptionDialog(this);
                
                // 親ウィンドウのセット
                dialog.Owner = w;

                // ダイアログを表示する
                dialog.ShowDialog();

            }
            finally
            {
                CDtSettingLibDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// OKコマンド
        /// </summary>
        private RelayCommand m_okCommand;

        /// <summary>
        /// OKコマンド
        /// </summary>
        public ICommand OKCommand
        {
            get
            {
                if (m_okCommand == null)
                {
                    // Unlike the other commands, OK has a can-execute predicate; it ignores the
                    // parameter, and CanOKExecute decides whether OK is enabled.
                    m_okCommand = new RelayCommand(OKExecute, param => CanOKExecute());
                }

                return m_okCommand;
            }
        }

        /// <summary>
        /// OK実行コマンド処理
        /// </summary>
        /// <param name="parameter">親ウィンドウ</param>
        private void OKExecute(object parameter)
        {
            try
            {
                CDtSettingLibDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", new object[] { parameter });

                Window w = parameter as Window;

                // Without a Window to close, OK does nothing: neither import nor export is
                // started.
                if (w == null)
                {
                    return;
                }

                // Import needs no further input here because CanOKExecute has already required an
                // existing file; any state with IsSelectImport false takes the export branch.
                if (IsSelectImport)
                {
                    // インポートを実行
                    ExecuteImport();
                }
                else
                {
                    // ダイアログ作成
                    System.Windows.Forms.SaveFileDialog sfd = new System.Windows.Forms.SaveFileDialog();

                    // This try covers dialog setup, starting the export and showing the processing
                    // dialog; an exception that escapes is logged and reported as a failed export,
                    // and the finally always disposes the dialog and releases the worker and the
                    // processing window.
                    try
                    {
                        // ダイアログの動作設定
                        // マイドキュメントを選択する
                        sfd.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

                        // ダイアログのタイトルを設定
                        sfd.Title = Application.Current.TryFindResource("GL_SIE_0004_0001") as string;

                        // ファイル名のデフォルトを設定
                        sfd.FileName = Application.Current.TryFindResource("GL_SIE_0004_0002") as string;

                        // ダイアログのファイル名の拡張子と名前を設定する
                        string title = Application.Current.TryFindResource("GL_SIE_0004_0003") as string;
                        string ext = "*.iwdtst";
                        sfd.Filter = string.Format(CultureInfo.CurrentCulture, "{0}|{1}", title, ext);

                        // ダイアログを表示する
                        if (sfd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            // 設定エクスポート機能側に渡すImportPolicy設定
                            DtImportPolicy importPolicy;
                            // Upgrade priority is tested first, so it wins if both flags are true;
                            // with neither set, which is the state after construction, the policy
                            // is UserSelect.
                            if (IsSelectPriorityToUpgrade)
                            {
                                importPolicy = DtImportPolicy.Upgrade;
                            }
                            else if (IsSelectPriorityToImport)
                            {
                                importPolicy = DtImportPolicy.Import;
                            }
                            else
                            {
                                importPolicy = DtImportPolicy.UserSelect;
                            }

                            // 設定エクスポート実行
                            m_exportProcess = new CDtExportProcessingAsync();

                            // The handler is attached before Execute, since a completion raised by
                            // Execute would otherwise reach no handler.
                            m_exportProcess.ExportCompletedEvent += new EventHandler<ExportCompletedEventArgs>(exportCompleted);
                            m_exportProcess.Execute(sfd.FileName, importPolicy);

                            // 処理中ダイアログを表示させる
                            int textReEntryCount = 5;

                            // Creating and showing the dialog is tried up to five times, with a
                            // 100 ms pause after each failure; a successful show leaves through
                            // break, and if all five attempts fail, execution continues without
                            // the dialog after about 500 ms of waiting.
                            for (int i = 0; i < textReEntryCount; i++)
                            {
                                try
                                {
                                    // 処理中ダイアログを作成
                                    m_processingWindow = new CDtProcessingWindow();

                                    // オーナーウィンドウを設定する
                                    m_processingWindow.Owner = m_ownerWindow;

                                    // タイトルを設定
                                    m_processingWindow.Title = Application.Current.TryFindResource("GL_SIE_0001_0001") as string;

                                    // 説明を設定
                                    m_processingWindow.Description = Application.Current.TryFindResource("GL_SIE_0005_0001") as string;

                                    // ダイアログを表示する
                                    m_processingWindow.ShowProcessingDialog();
                                    break;
                                }
                                catch (Exception ex)
                                {
                                    // Failures here are only logged, so they never reach the outer
                                    // catch and never produce the failure message.
                                    CDtSettingLibDefines.Logger.LogErrorException(ex);
                                }

                                Thread.Sleep(100);
                            }
                        }
                        else
                        {
                            // Cancelling the save dialog returns at once; the finally blocks still
                            // dispose the dialog and log the end, and the window stays open.
                            return;
                        }
                    }
                    catch (Exception ex)
                    {
                        CDtSettingLibDefines.Logger.LogErrorException(ex);
                        // An NG result with the Failed error is built here so that an exception is
                        // reported through the same message routine that shows results from the
                        // worker.
                        CDtSettingExport.ShowMessage(new CDtExportResult { Result = DtExportResultKinds.NG, Error = DtExportErrorType.Failed }, m_ownerWindow);
                    }
                    finally
                    {
                        sfd.Dispose();

                        // The worker is disposed and cleared on every export path, including after
                        // a normal completion, so the next OK creates a new one.
                        if (m_exportProcess != null)
                        {
                            m_exportProcess.Dispose();
                            m_exportProcess = null;
                        }

                        if (m_processingWindow != null)
                        {
                            // exportCompleted may already have called CloseProcessingDialog; it
                            // leaves the field set, so this step closes and clears the window.
                            m_processingWindow.Close();
                            m_processingWindow = null;
                        }
                    }
                }

                // Only the completion handlers set this flag to true, so the window closes here
                // only if a handler has reported success by the time the import or export steps
                // above return.
                if (m_isNormalEnd)
                {
                    // ウィンドウを閉じる
                    w.Close();
                }
            }
            finally
            {
                CDtSettingLibDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// OKボタンの有効/無効を設定する
        /// </summary>
        /// <returns>有効のときはtrue、無効のときはfalseを返す</returns>
        private bool CanOKExecute()
        {
            // インポートが選択されている場合
            if (IsSelectImport)
            {
                // インポートファイルパスが指定されていれば有効
                if (!string.IsNullOrEmpty(ImportFilePath) && File.Exists(ImportFilePath))
                {
                    // File.Exists runs on each evaluation, so a file removed after it was selected
                    // disables OK again.
                    return true;
                }

                // インポートの場合は指定されていなければ、無効
                return false;
            }

            // エクスポートの場合は無条件で有効
            return true;
        }

        /// <summary>
        /// キャンセルコマンド
        /// </summary>
        private RelayCommand m_cancelCommand;

        /// <summary>
        /// キャンセルコマンド
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                if (m_cancelCommand == null)
                {
                    m_cancelCommand = new RelayCommand(CancelExecute);
                }

                return m_cancelCommand;
            }
        }

        /// <summary>
        /// キャンセル実行コマンド処理
        /// </summary>
        /// <param name="parameter">親ウィンドウ</param>
        private void CancelExecute(object parameter)
        {
            try
            {
                CDtSettingLibDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", new object[] { parameter });

                Window w = parameter as Window;

                // A parameter that is not a Window makes Cancel do nothing apart from logging.
                if (w == null)
                {
                    return;
                }

                // ウィンドウを閉じる
                w.Close();
            }
            finally
            {
                CDtSettingLibDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_window">設定エクスポートウィンドウ</param>
        public CDtImportExportWindowViewModel(Window i_window)
        {
            try
            {
                CDtSettingLibDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);

                // The path starts empty rather than null, and import is the initial choice; the
                // flags are set through the properties, so change notifications are raised even
                // before any binding exists.
                m_importFilePath = string.Empty;
                this.IsSelectImport = true;
                this.IsSelectUserSelect = true;
                // The window stays open after OK until a completion handler reports success.
                this.m_isNormalEnd = false;
                // A null window is accepted and switches to standalone mode: ExecuteImport uses
                // the processing window as the parent, and importCompleted shuts the application
                // down.
                this.m_ownerWindow = i_window;
            }
            finally
            {
                CDtSettingLibDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        #endregion コンストラクタ

        /// <summary>
        /// コントロールのインポート処理を実行する
        /// </summary>
        public void ExecuteImport()
        {
            CDtSettingLibDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);

            // With an owner, the import starts first, and the owned processing dialog is shown
            // after Execute has been called.
            if ( m_ownerWindow != null )
            {
                // 設定インポート機能クラスを作成
                m_importProcess = new CDtImportProcessingAsync();

                // 設定インポート完了イベントを設定
                m_importProcess.ImportCompletedEvent += new EventHandler<ImportCompletedEventArgs>(importCompleted);

                // 設定インポートを実行
                m_importProcess.Execute(
                    new List<string> { ImportFilePath },
                    DtImportMode.None,
                    m_ownerWindow,  // 親ブラウザのウィンドウ
                    false);

                showProcessingDialog(m_ownerWindow);
            }
            else
            {
                // Without an owner, the free-standing processing window must be created before
                // Execute, because it is passed as the parent window in place of the owner.
                showProcessingDialog(null);

                // 設定インポート機能クラスを作成
                m_importProcess = new CDtImportProcessingAsync();


                // 設定インポート完了イベントを設定
                m_importProcess.ImportCompletedEvent += new EventHandler<ImportCompletedEventArgs>(importCompleted);

                // 設定インポートを実行
                m_importProcess.Execute(
                    new List<string> { ImportFilePath },
                    DtImportMode.None,
                    m_processingWindow,  // 親ブラウザのウィンドウ
                    false);
            }


            CDtSettingLibDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
        }

        #region private

        /// <summary>
        /// 処理中ダイアログを表示する
        /// </summary>
        private void showProcessingDialog(Window i_ownerWindow)
        {
            CDtSettingLibDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);

            // 処理中ダイアログを表示させる
            int textReEntryCount = 5;

            for (int i = 0; i < textReEntryCount; i++)
            {
                try
                {
                    // 処理中ダイアログを作成
                    m_processingWindow = new CDtProcessingWindow();

                    // タイトルを設定
                    m_processingWindow.Title = Application.Current.TryFindResource("GL_SIE_0001_0001") as string;
                    // The import description resource differs from the one OKExecute uses for
                    // export; the title resource is the same.
                    m_processingWindow.Description = Application.Current.TryFindResource("GL_SIE_0003_0001") as string;

                    // The parameter only chooses between owned and free-standing display; the
                    // owner assigned is the m_ownerWindow field, which is also what the only
                    // non-null caller passes.
                    if (i_ownerWindow != null)
                    {
                        // オーナーウィンドウを設定する
                        m_processingWindow.Owner = m_ownerWindow;

                        // ダイアログを表示する
                        m_processingWindow.ShowProcessingDialog();
                    }
                    else
                    {
                        // ダイアログを表示する
                        m_processingWindow.ShowInTaskbar = true;
                        // With no owner window, the dialog is listed in the taskbar, centred on
                        // the screen and shown non-modally with Show.
                        m_processingWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                        m_processingWindow.Show();

                    }
                    // Leaves after the first successful display; otherwise the loop tries up to
                    // five times with a 100 ms pause, as in OKExecute.
                    break;     
                }
                catch (Exception ex)
                {
                    CDtSettingLibDefines.Logger.LogErrorException(ex);
                }

                Thread.Sleep(100);
            }

            CDtSettingLibDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
        }

        /// <summary>
        /// 設定インポート完了時に呼ばれる処理
        /// </summary>
        /// <param name="sender">イベント送信元</param>
        /// <param name="e">発生イベント情報</param>
        private void importCompleted(object sender, ImportCompletedEventArgs e)
        {
            CDtSettingLibDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);

            // 処理中ダイアログを閉じる
            if (m_processingWindow != null)
            {
                // ダイアログを閉じる
                m_processingWindow.CloseProcessingDialog();
                // On the import path this handler is the only place that closes the dialog, so the
                // field is cleared here, unlike in exportCompleted.
                m_processingWindow = null;
            }

            // インポートファイルを取得
            if (CDtSettingImportUtility.IsIWDTST(ImportFilePath))
            {
                // 日付更新する
                // インポートしたツールファイルが存在していたら日付情報更新を更新する
                if (!string.IsNullOrEmpty(CDtSettingImportUtility.GetLatestExportedFilePath()))
                {
                    // インポート完了日時（アップグレードツール備品）を出力する
                    CDtImportStatusAccessor accessor = new CDtImportStatusAccessor(CDtImportStatusAccessor.IMPORT_STATUS_TOOL_FILEPATH);

                    // The status files are written whatever result e carries, whenever the
                    // imported file passes IsIWDTST and the matching exported files exist, and
                    // each is saved as OK.
                    accessor.Save(DtImportResultKinds.OK);
                }

                // インポートしたアプリケーションプログラムファイルが存在していたら日付情報更新を更新する
                IList<string> appPathList = CDtSettingImportUtility.GetExportedAppFilePathList();
                // A null or empty list skips the application status, independently of the tool
                // status written above.
                if (appPathList != null && appPathList.Count > 0)
                {
                    // インポート完了日時（アップグレードアプリケーションプログラム）を出力する
                    CDtImportStatusAccessor accessor = new CDtImportStatusAccessor(CDtImportStatusAccessor.IMPORT_STATUS_APP_FILEPATH);
                    accessor.Save(DtImportResultKinds.OK);
                }
            }

            // A null event or result leaves m_isNormalEnd as it was.
            if (e != null && e.Result != null)
            {
                // インポート成功が返ってきたらウィンドウを閉じるためのフラグを立てる
                if (e.Result.Result == DtImportResultKinds.OK)
                {
                    m_isNormalEnd = true;
                }
                else if (e.Result.Error == DtImportErrorType.ResourceCopyError)
                {
                    // A ResourceCopyError is treated like success, so the window still closes;
                    // every other failure keeps it open.
                    m_isNormalEnd = true;
                }
                else
                {
                    m_isNormalEnd = false;
                }
            }

            // インポート機能の解放
            if (m_importProcess != null)
            {
                // The worker is released from inside its own completion handler once it has
                // reported.
                m_importProcess.Dispose();
                m_importProcess = null;
            }

            CDtSettingLibDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);

            // アプリケーションの終了
            if ( null == m_ownerWindow )
            {
                // Standalone mode ends the application after any result; the end of the handler is
                // logged just above, so the entry is written before Shutdown.
                Application.Current.Shutdown();
            }
        }

        /// <summary>
        /// 設定エクスポート完了時に呼ばれる処理
        /// </summary>
        /// <param name="sender">イベント送信元</param>
        /// <param name="e">発生イベント情報</param>
        private void exportCompleted(object sender, ExportCompletedEventArgs e)
        {
            CDtSettingLibDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);

            // 処理中ダイアログを閉じる
            if (m_processingWindow != null)
            {
                // The dialog is closed but the field is kept, so the finally in OKExecute calls
                // Close on it and clears it.
                m_processingWindow.CloseProcessingDialog();
            }

            // 処理結果の表示
            if (e != null && e.Result != null)
            {
                // The message is shown for every non-null result, success or failure, with the
                // owner window as its parent.
                CDtSettingExport.ShowMessage(e.Result, m_ownerWindow);
                
                // エクスポート成功が返ってきたらウィンドウを閉じるためのフラグを立てる
                if (e.Result.Result == DtExportResultKinds.OK)
                {
                    m_isNormalEnd = true;
                }
                else if (e.Result.Result == DtExportResultKinds.NG)
                {
                    // Result kinds other than OK and NG leave m_isNormalEnd unchanged.
                    m_isNormalEnd = false;
                }
            }

            CDtSettingLibDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            
        }

        #endregion private
    }
}
