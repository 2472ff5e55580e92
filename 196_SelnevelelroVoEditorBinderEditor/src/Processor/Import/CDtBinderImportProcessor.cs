/*
 * Routes binder import requests into the shared import processor held by CommonStatusViewModel:
 * file lists, drop arguments, a single file from the writer, the cabinet dialog and an import
 * information file. Insert-to-top file lists are handed wholly to that processor. Most other
 * requests sort the files into per-chapter lists and pass them to backgroundImport, which prepares
 * and starts the base class's background run. A drop onto an existing chapter takes
 * foregroundImport instead. That path locks document model access and device settings, runs the
 * import as a task while a modal progress dialog holds the UI thread, and releases both in a
 * continuation on the calling context. The Import overloads and ImportFromImportInformationFile
 * log, dispose the processor's helper and rethrow when anything fails.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

using Selnevel.elroVo.CommonUI.Controls;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Editor.Integrate.DocumentImport;
using Selnevel.elroVo.Editor.Integrate.Editor;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Configuration;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;
using Selnevel.elroVo.DocumentModel.Common.Import;
using Selnevel.elroVo.DocumentModel.Common.Tasks;

namespace Selnevel.elroVo.Editor.Binder.Editor.Processor.Import
{
    /// <summary>
    /// インポート処理を制御するクラスです。
    /// </summary>
    public class CDtBinderImportProcessor : CDtBinderImportProcessorBase
    {
        #region Constants
        /// <summary>
        /// ログ出力で使用するクラス名称。
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtBinderImportProcessor";
        #endregion

        #region Public properties

        /// <summary>
        /// インポート可能か判定するフラグ
        /// </summary>
        public bool CanImport
        {
            get
            {
                // True only when the common status view model and its import processor both exist
                // and that processor's CanImport() also returns true; a missing object yields
                // false instead of a null-reference failure.
                bool canImport = true;
                if (canImport)
                {
                    if (this.CommonStatusViewModel == null ||
                        this.CommonStatusViewModel.ImportProcessor == null)
                    {
                        canImport = false;
                    }
                }

                // canImport is still true here only when both objects were found, so the
                // dereference below cannot meet null.
                if (canImport)
                {
                    canImport = this.CommonStatusViewModel.ImportProcessor.CanImport();
                }

                return canImport;
            }
        }
        #endregion

        #region Constructor & Destructor

        /// <summary>
        /// <see cref="CDtBinderImportProcessor"/>クラスの新しいインスタンスを初期化します。
        /// </summary>
        private CDtBinderImportProcessor()
        {
        }

        /// <summary>
        /// <see cref="CDtBinderImportProcessor"/>クラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="i_commonStatusViewModel">共通状態管理クラス。</param>
        /// <param name="i_uiDispatcher">UIスレッドのDispatcher</param>
        /// <param name="i_notifyChangeCommand">コマンド変更通知のコールバック</param>
        /// <param name="i_updateViewCallback">ビュー更新のコールバック</param>
        /// <param name="i_getReadyImportBinderPluginEventCallback">インポートバインダーのプラグインの準備イベントを取得のコールバック</param>
        /// <exception cref="ArgumentNullException"><paramref name="i_commonStatusViewModel"/>がnull参照。</exception>
        public CDtBinderImportProcessor(
            CDtCommonStatusViewModel i_commonStatusViewModel,
            System.Windows.Threading.Dispatcher i_uiDispatcher,
            NotifyChangeCommandCallback i_notifyChangeCommand,
            ImportUpdateViewCallback i_updateViewCallback,
            GetReadyImportBinderPluginEventCallback i_getReadyImportBinderPluginEventCallback)
            : base(i_commonStatusViewModel, i_uiDispatcher, i_notifyChangeCommand, i_updateViewCallback, i_getReadyImportBinderPluginEventCallback)
        {
        }
        #endregion

        #region Methods

        /// <summary>
        /// インポートを実行します。
        /// </summary>
        [System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Demand, Unrestricted = true)]
        public void Import(IList<string> i_fileList, bool i_insertToTop, bool i_isCanShowImportDialog)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtBinderImportProcessor.Import", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_fileList, i_insertToTop, i_isCanShowImportDialog);

                // A null list throws ArgumentNullException, which the catch below also logs and
                // follows with DisposeHelper before rethrowing.
                if (i_fileList == null)
                {
                    throw new ArgumentNullException("i_fileList");
                }

                // A busy processor is not treated as an error: only a warning is logged and the
                // method returns, so the caller gets no signal that nothing was imported.
                if (this.CanImport == false)
                {
                    CDtDefines.Logger.LogWarning("インポート中/編集中は、完了するまで次のインポートが出来ません。");
                }
                else
                {
                    // An empty list does nothing at all, not even disposing the helper.
                    if (0 < i_fileList.Count)
                    {
                        bool isImportOriginalDocument = CDtSystemSettingsManager.IsImportOriginalDocument;
                        Window imortOwnerWindow = this.CommonStatusViewModel.ImportProcessor.ImportOwnerWindow;

                        // The sort dialog is used only when all three gates pass: the caller
                        // allows it, the system setting enables it, and CheckShowFileSortDialog
                        // agrees for these files. For example, caller true, setting true and check
                        // false give false.
                        bool isShowSortImportDialog = false;
                        if (i_isCanShowImportDialog)
                        {
                            isShowSortImportDialog = CDtSystemSettingsManager.IsShowImportDialog;
                            if (isShowSortImportDialog)
                            {
                                isShowSortImportDialog = this.CommonStatusViewModel.ImportProcessor.CheckShowFileSortDialog(i_fileList);
                            }
                        }

                        // Insert-to-top is passed wholly to the shared processor along with the
                        // model-access lock and the device settings manager; only the append path
                        // sorts and starts the background import here.
                        if (i_insertToTop)
                        {
                            this.CommonStatusViewModel.ImportProcessor.Import(
                                i_fileList,
                                i_insertToTop,
                                isShowSortImportDialog,
                                this.CommonStatusViewModel.DocumentViewModel.DocumentModelAccessDisabled,
                                this.CommonStatusViewModel.DeviceSettingsChangeManager);
                        }
                        else
                        {
                            IList<CDtImportFileList> orderingData = this.CommonStatusViewModel.ImportProcessor.SortImportFiles(i_fileList, isShowSortImportDialog, isImportOriginalDocument);
                            // A null or empty sort result means there is nothing to import, so the
                            // helper is disposed instead.
                            if (orderingData != null && 0 < orderingData.Count)
                            {
                                this.backgroundImport(orderingData, imortOwnerWindow, false, null, false);
                            }
                            else
                            {
                                this.CommonStatusViewModel.ImportProcessor.DisposeHelper();
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                // Any failure, including the null-argument one, logs the exception, disposes the
                // helper and rethrows it unchanged.
                CDtDefines.Logger.LogErrorException(exception);
                this.CommonStatusViewModel.ImportProcessor.DisposeHelper();
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtBinderImportProcessor.Import");
            }
        }

        /// <summary>
        /// インポートを実行します。
        /// </summary>
        [System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Demand, Unrestricted = true)]
        public void Import(CDtImportFileEventArgs i_args, bool i_isCheckDocument)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtBinderImportProcessor.Import", "Argument1 = {0} : Argument2 = {1}", i_args, i_isCheckDocument);

                if (i_args == null)
                {
                    throw new ArgumentNullException("i_args");
                }

                if (this.CanImport == false)
                {
                    CDtDefines.Logger.LogWarning("インポート中/編集中は、完了するまで次のインポートが出来ません。");
                }
                else
                {
                    Window importOwnerWindow = this.CommonStatusViewModel.ImportProcessor.ImportOwnerWindow;
                    bool isImportOriginalDocument = CDtSystemSettingsManager.IsImportOriginalDocument;

                    // Files are sorted from the processor's Helper rather than from a list passed
                    // in; only the sort-dialog flag comes from the drop arguments.
                    IList<CDtImportFileList> orderingData = this.CommonStatusViewModel.ImportProcessor.SortImportFiles(this.CommonStatusViewModel.ImportProcessor.Helper, i_args.IsShowSortImportDialog, isImportOriginalDocument);
                    if (orderingData == null || orderingData.Count == 0)
                    {
                        this.CommonStatusViewModel.ImportProcessor.DisposeHelper();
                    }
                    else
                    {
                        var documentModel = this.CommonStatusViewModel.DocumentViewModel.DocumentModel;
                        int chapterCount = 0;

                        // The chapter count is read on the document model's task scheduler and
                        // used right after RunNew, so the choice below depends on the action
                        // having run by then.
                        Action action = () => { chapterCount = documentModel.GetBinderDocument().GetChapterCount(); };
                        CDtModelTaskFactory.RunNew(documentModel.TaskScheduler, action);

                        // A drop that names a chapter takes the foreground path only if the binder
                        // already has chapters. For example, index 2 with 0 chapters, or the
                        // default index -1, falls back to the background import.
                        if (i_args.ImportChapterIndex >= 0 && chapterCount != 0)
                        {
                            this.foregroundImport(orderingData, importOwnerWindow, i_args.ImportChapterIndex);
                        }
                        else
                        {
                            this.backgroundImport(orderingData, importOwnerWindow, false, null, false);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                this.CommonStatusViewModel.ImportProcessor.DisposeHelper();
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtBinderImportProcessor.Import");
            }
        }

        /// <summary>
        /// リーダーからのインポートを実行します。
        /// </summary>
        /// <param name="i_filePath">インポートファイルパス。</param>
        /// <param name="i_chapterName">追加する章名。</param>
        public void WriterImport(string i_filePath, string i_chapterName)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtBinderImportProcessor.WriterImport", "Argument1 = {0} : Argument2 = {1}", i_filePath, i_chapterName);
                // Builds one chapter that holds the single file, titled with i_chapterName, and
                // passes true so backgroundImport registers the file through AddTemporaryFile.
                var list = new CDtImportFileList();
                list.Add(new CDtImportFile(i_filePath, DtIsImportOriginalFile.Default, i_chapterName));

                this.backgroundImport(new List<CDtImportFileList> { list }, this.CommonStatusViewModel.ImportProcessor.ImportOwnerWindow, true, null, false);
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtBinderImportProcessor.WriterImport");
            }
        }

        /// <summary>
        /// キャビネットからのインポートを実行します。
        /// </summary>
        /// <param name="i_openFileDialog"> openFileDialog </param>
        public void CabinetImport(Window i_openFileDialog)
        {
            // The dialog is cast with as, so a window of any other type reaches the processor as
            // null; cabinetImportAction is passed as the callback that receives the chosen files.
            this.CommonStatusViewModel.ImportProcessor.CabinetImport(i_openFileDialog as Browser.BrowserLib.CDtOpenFileDialog, this.CommonStatusViewModel.DocumentViewModel.DocumentModelAccessDisabled, this.CommonStatusViewModel.DeviceSettingsChangeManager, this.cabinetImportAction);
        }

        /// <summary>
        /// キャビネット画面表示用処理
        /// </summary>
        /// <param name="i_list"> i_list </param>
        /// <param name="i_isShowSortDialog"> i_isShowSortDialog </param>
        /// <param name="i_importToTopBoolean"> i_importToTopBoolean </param>
        /// <param name="i_isImportOriginalFile"> i_isImportOriginalFile </param>
        /// <param name="i_documentModelAccessDisabled"> i_documentModelAccessDisabled </param>
        /// <param name="i_deviceSettingsChangeManager"> i_deviceSettingsChangeManager </param>
        private void cabinetImportAction(object i_list, bool i_isShowSortDialog, bool i_importToTopBoolean, bool i_isImportOriginalFile, CDtDocumentModelAccessDisabled i_documentModelAccessDisabled, IDtDeviceSettingsChangeManager i_deviceSettingsChangeManager)
        {
            // i_list arrives as object and is cast to a string list. Of the other arguments only
            // i_isImportOriginalFile is used.
            IList<string> fileList = i_list as IList<string>;
            // An empty selection returns without touching the dialog or the helper.
            if (0 < fileList.Count)
            {
                // false is passed for the sort dialog, so this path never shows it.
                IList<CDtImportFileList> orderingData = this.CommonStatusViewModel.ImportProcessor.SortImportFiles(fileList, false, i_isImportOriginalFile);
                if (orderingData != null && 0 < orderingData.Count)
                {
                    Window importOwnerWindow = this.CommonStatusViewModel.ImportProcessor.ImportOwnerWindow;
                    this.backgroundImport(orderingData, importOwnerWindow, false, null, false);
                }
                else
                {
                    // With nothing to import, any importing dialog already shown is closed before
                    // the helper is disposed.
                    if (this.CommonStatusViewModel.ImportProcessor.IsShowedDialog)
                    {
                        this.CommonStatusViewModel.ImportProcessor.CloseImportingDialog();
                    }

                    this.CommonStatusViewModel.ImportProcessor.DisposeHelper();
                }
            }
        }

        /// <summary>
        /// インポート情報ファイルよりインポートを実行します。
        /// </summary>
        /// <param name="i_ownerWindow"> オーナーウインドウを画面に明示</param>
        /// <param name="i_templateName">出力テンプレート名</param>
        /// <param name="i_forciblyApplyTemplate">強制反映フラグ</param>
        [System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Demand, Unrestricted = true)]
        public void ImportFromImportInformationFile(Window i_ownerWindow, string i_templateName, bool i_forciblyApplyTemplate)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtBinderImportProcessor.ImportFromImportInformationFile", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_ownerWindow, i_templateName, i_forciblyApplyTemplate);

                Window mainWindow = i_ownerWindow;
                IList<CDtImportFileList> orderingData = null;
                // Requires ImportInformationFilePath to be set. Otherwise
                // InvalidOperationException is thrown, which the catch below logs, follows with
                // DisposeHelper and rethrows.
                if (this.CommonStatusViewModel.ImportProcessor.ImportInformationFilePath != null)
                {
                    // The processor's SortedDataList is converted as it stands, with Yes when the
                    // system setting imports original documents and Default otherwise.
                    DtIsImportOriginalFile isImportOriginalFile = DtIsImportOriginalFile.Yes;
                    if (CDtSystemSettingsManager.IsImportOriginalDocument == false)
                    {
                        isImportOriginalFile = DtIsImportOriginalFile.Default;
                    }

                    orderingData = CDtBaseImportProcessor.ConvertImportDataList(this.CommonStatusViewModel.ImportProcessor.SortedDataList, isImportOriginalFile);
                }
                else
                {
                    throw new InvalidOperationException(" インポートファイル情報が設定されていません ");
                }

                if (orderingData != null && 0 < orderingData.Count)
                {
                    // This is the only caller that passes a template name and force flag on to
                    // backgroundImport; every other caller passes null and false.
                    this.backgroundImport(orderingData, mainWindow, false, i_templateName, i_forciblyApplyTemplate);
                }
                else
                {
                    this.CommonStatusViewModel.ImportProcessor.DisposeHelper();
                }
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                this.CommonStatusViewModel.ImportProcessor.DisposeHelper();
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtBinderImportProcessor.ImportFromImportInformationFile");
            }
        }

        /// <summary>
        /// オブジェクトを文字列表現に変換します。
        /// </summary>
        /// <returns>文字列表現。</returns>
        public override string ToString()
        {
            // Produces "Base: " followed by the base class text; no state of this class is added.
            return string.Format(System.Globalization.CultureInfo.CurrentCulture, "Base: {0} ", base.ToString());
        }

        #endregion

        #region Private methods

        /// <summary>
        /// バックグラウンドでのインポートを実行します。
        /// </summary>
        /// <param name="i_chapterList">インポートする章ごとのリストリスト。</param>
        /// <param name="i_ownerWindow">進捗ダイアログのオーナー ウィンドウ。</param>
        /// <param name="i_deleteImportFileAfterImport">インポート後にインポートファイルを削除する場合はtrue。それ以外はfalse。</param>
        /// <param name="i_templateName">出力テンプレート名</param>
        /// <param name="i_forciblyApplyTemplate">強制反映フラグ</param>
        private void backgroundImport(IList<CDtImportFileList> i_chapterList, Window i_ownerWindow, bool i_deleteImportFileAfterImport, string i_templateName, bool i_forciblyApplyTemplate)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtBinderImportProcessor.backgroundImport", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}", i_chapterList, i_ownerWindow, i_deleteImportFileAfterImport, i_templateName, i_forciblyApplyTemplate);
                // バックグラウンドでの処理となるので、現在の状態としてインポート中に変更
                this.CommonStatusViewModel.ImportProcessor.IsImporting = true;

                // The busy cursor is set application-wide through Mouse.OverrideCursor; within
                // this method only the failure path resets it.
                Mouse.OverrideCursor = Cursors.AppStarting;

                // Page property-change notifications are turned off before the import is prepared;
                // this method does not turn them back on, even when it fails.
                this.CommonStatusViewModel.DocumentViewModel.IsFirePropertyChangePages = false;

                // The shared processor is readied before this class initializes and prepares its
                // own import state, and all of that finishes before RunBackgroundImport starts.
                this.CommonStatusViewModel.ImportProcessor.ReadyImportProcess();

                this.InitializeImportProcess();
                this.PrepareBackgroundImport(i_ownerWindow, i_templateName, i_forciblyApplyTemplate);

                // インポートファイルの削除
                if (i_deleteImportFileAfterImport)
                {
                    // When deletion after import was requested, each file of every chapter is
                    // registered as a temporary file; only WriterImport asks for this.
                    foreach (CDtImportFileList importList in i_chapterList)
                    {
                        foreach (CDtImportFile file in (Collection<CDtImportFile>)importList)
                        {
                            this.CommonStatusViewModel.ImportProcessor.AddTemporaryFile(false, file.FilePath);
                        }
                    }
                }

                this.RunBackgroundImport(i_chapterList, i_ownerWindow);
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);

                // On failure the progress dialog is closed if it is showing, the importing flag
                // and cursor are reset, and the exception is rethrown.
                if (this.CommonStatusViewModel.ImportProcessor.IsShowedDialog)
                {
                    this.CommonStatusViewModel.ImportProcessor.CloseImportingDialog();
                }

                this.CommonStatusViewModel.ImportProcessor.IsImporting = false;

                Mouse.OverrideCursor = null;

                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtBinderImportProcessor.backgroundImport");
            }
        }

        /// <summary>
        /// フォアグラウンドでのインポートを実行します。
        /// </summary>
        /// <param name="i_chapterList">インポートする章ごとのリストリスト。</param>
        /// <param name="i_ownerWindow">進捗ダイアログのオーナー ウィンドウ。</param>
        /// <param name="i_importChapterIndex">インポートする章のインデックス</param>
        private void foregroundImport(IList<CDtImportFileList> i_chapterList, Window i_ownerWindow, int i_importChapterIndex)
        {
            // deviceSettingsChangeDisabled is declared outside the try so both the catch and the
            // continuation can dispose it. The flag is cleared first, so End is only called to
            // match a Start made by this call.
            IDtDeviceSettingsChangeDisabled deviceSettingsChangeDisabled = null;
            this.IsDocumentModelAccessDisabled = false;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtBinderImportProcessor.foregroundImport", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_chapterList, i_ownerWindow, i_importChapterIndex);
                this.CommonStatusViewModel.ImportProcessor.IsImporting = true;

                this.CommonStatusViewModel.DocumentViewModel.IsFirePropertyChangePages = false;
                this.CommonStatusViewModel.ImportProcessor.ReadyImportProcess();

                this.PrepareImport(i_importChapterIndex);

                // A progress dialog is created only when the owner window is loaded and no dialog
                // is already showing.
                if (i_ownerWindow.IsLoaded && this.CommonStatusViewModel.ImportProcessor.IsShowedDialog == false)
                {
                    this.CommonStatusViewModel.ImportProcessor.CreateImportingDialog(i_ownerWindow);
                }

                // The arguments are built before access is locked. Start and the flag set right
                // after it form a pair, so each release checks the flag before calling End.
                CDtBinderImportProcessorBase.CDtImportArgs args = this.CreateImportArgs(i_chapterList, i_ownerWindow);
                this.CommonStatusViewModel.DocumentViewModel.DocumentModelAccessDisabled.Start();
                this.IsDocumentModelAccessDisabled = true;

                // Device settings changes and view updates stay blocked until the continuation or
                // the catch below restores them.
                deviceSettingsChangeDisabled = this.CommonStatusViewModel.DeviceSettingsChangeManager.DisableDeviceSettingsChange();
                this.CommonStatusViewModel.CanUpdateView = false;

                // The continuation has no options, so it runs whether the worker succeeded or
                // failed. It is scheduled on the synchronization context of this call and releases
                // the model lock, the importing flag, view updates and the device-settings block.
                Task.Factory.StartNew(() => { this.foregroundImportWorker(args); }).ContinueWith(
                (task) =>
                {
                    if (this.IsDocumentModelAccessDisabled)
                    {
                        this.CommonStatusViewModel.DocumentViewModel.DocumentModelAccessDisabled.End();
                        this.IsDocumentModelAccessDisabled = false;
                    }

                    this.CommonStatusViewModel.ImportProcessor.IsImporting = false;

                    this.CommonStatusViewModel.CanUpdateView = true;

                    if (deviceSettingsChangeDisabled != null)
                    {
                        deviceSettingsChangeDisabled.Dispose();
                        deviceSettingsChangeDisabled = null;
                    }
                },
                TaskScheduler.FromCurrentSynchronizationContext());

                // ShowDialog is modal and returns only when the dialog closes, which the worker
                // brings about through the UI dispatcher.
                if (args.ImportingDialog != null)
                {
                    if (args.ImportingDialog.IsLoaded == false)
                    {
                        args.ImportingDialog.ShowDialog();
                    }

                    CDtCommonUIControlsUtility.SetForeground(args.ImportingDialog);
                }
            }
            catch (Exception)
            {
                // If setup throws, the same releases as in the continuation are made here. The
                // model lock and the device-settings block are undone only if they were taken.
                this.CommonStatusViewModel.ImportProcessor.IsImporting = false;

                this.CommonStatusViewModel.CanUpdateView = true;

                if (this.IsDocumentModelAccessDisabled)
                {
                    this.CommonStatusViewModel.DocumentViewModel.DocumentModelAccessDisabled.End();
                    this.IsDocumentModelAccessDisabled = false;
                }

                if (deviceSettingsChangeDisabled != null)
                {
                    deviceSettingsChangeDisabled.Dispose();
                    deviceSettingsChangeDisabled = null;
                }

                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtBinderImportProcessor.foregroundImport");
            }
        }

        /// <summary>
        /// フォアグラウンドでのインポートワーカースレッドを実行します。
        /// </summary>
        /// <param name="i_importArgs">引数リスト。</param>
        private void foregroundImportWorker(CDtBinderImportProcessorBase.CDtImportArgs i_importArgs)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtBinderImportProcessor.foregroundImportWorker", "Argument1 = {0}", i_importArgs);
                // A null argument skips the import and leaves Result untouched.
                if (i_importArgs != null)
                {
                    // true is passed for stamp conversion; the result flags that
                    // foregroundImportCore collects decide which warnings follow.
                    DtImportResultInfo resultInfo = this.foregroundImportCore(
                                i_importArgs.ImportChapterList,
                                i_importArgs.MainWindow,
                                true,
                                i_importArgs.MaxImageSize,
                                i_importArgs.AuthorName);

                    // Each warning key is added at most once, under its own flag or check, and
                    // keys map to the code text shown with the message.
                    var messagePairList = new Dictionary<string, string>();
                    if (resultInfo.HasFlag(DtImportResultInfo.HasTooLargeImage))
                    {
                        messagePairList.Add("MG_ITE_0100", string.Empty);
                    }

                    var documentModel = this.CommonStatusViewModel.DocumentViewModel.DocumentModel;
                    bool hasOldAnnotation = false;
                    // The model check and the annotation removal both run on the document model's
                    // scheduler; old piece-info annotations found after the import are removed and
                    // reported.
                    CDtModelTaskFactory.RunNew(documentModel.TaskScheduler, () => { hasOldAnnotation = documentModel.IsNeedPieceInfoConversion(); });

                    if (hasOldAnnotation)
                    {
                        messagePairList.Add("MG_ITE_0152", CDtMessageBox.FormatWarningCode("BND", 8));
                        CDtModelTaskFactory.RunNew(documentModel.TaskScheduler, () => { documentModel.RemovePieceInfoAnnotation(); });
                    }

                    if (resultInfo.HasFlag(DtImportResultInfo.HasTooLargeImageWidth))
                    {
                        messagePairList.Add("MG_ITE_0101", CDtMessageBox.FormatWarningCode("BND", 8));
                    }

                    if (resultInfo.HasFlag(DtImportResultInfo.HasTooLargeImageHeight))
                    {
                        messagePairList.Add("MG_ITE_0102", CDtMessageBox.FormatWarningCode("BND", 8));
                    }

                    if (0 < messagePairList.Count)
                    {
                        // Messages are shown on the UI thread through Invoke, which blocks this
                        // worker until the delegate has finished.
                        this.UiDispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Input, new Action(
                        () =>
                        {
                            foreach (KeyValuePair<string, string> pair in messagePairList)
                            {
                                CDtMessageBox.ShowMessageBox(i_importArgs.MainWindow, pair.Key, pair.Value);
                            }
                        }));
                    }

                    // Success is recorded only when the core import and the warnings completed
                    // without throwing.
                    i_importArgs.Result = DtBackgroundWorkerResult.Success;
                }
            }
            catch (Exception exception)
            {
                // Any failure, including one rethrown from foregroundImportCore, closes the dialog
                // and shows the error on the main window's dispatcher, then marks the result Fail.
                CDtDefines.Logger.LogErrorException(exception);

                if (i_importArgs.MainWindow != null)
                {
                    i_importArgs.MainWindow.Dispatcher.Invoke(
                    new Action(() =>
                    {
                        if (this.CommonStatusViewModel.ImportProcessor.IsShowedDialog)
                        {
                            this.CommonStatusViewModel.ImportProcessor.CloseImportingDialog();
                        }

                        CDtMessageBox.ShowMessageBox(
                            i_importArgs.MainWindow,
                            "MG_ITE_0028",
                            CDtMessageBox.FormatErrorCode("BND", 8));
                    }));
                }

                i_importArgs.Result = DtBackgroundWorkerResult.Fail;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtBinderImportProcessor.foregroundImportWorker");
            }
        }

        /// <summary>
        /// フォアグラウンドでのインポート処理を行います。
        /// </summary>
        /// <param name="i_chapterList">インポートする章ごとのリストリスト。</param>
        /// <param name="i_ownerWindow">インポートを呼び出したウィンドウ。</param>
        /// <param name="i_changeToStamp">スタンプ変換を行う場合はtrue。</param>
        /// <param name="i_maxImageSize">ビットマップの最大サイズ。</param>
        /// <param name="i_authorName">注釈の作成者名。</param>
        /// <returns>インポート結果の情報。</returns>
        private DtImportResultInfo foregroundImportCore(
            IList<CDtImportFileList> i_chapterList,
            Window i_ownerWindow,
            bool i_changeToStamp,
            System.Drawing.Size? i_maxImageSize,
            string i_authorName)
        {
            // resultInfo starts at NONE and gains flags by bitwise OR. The cast below runs outside
            // the try, so a processor of another type throws InvalidCastException before any
            // cleanup.
            DtImportResultInfo resultInfo = DtImportResultInfo.NONE;
            bool isSuccess = false;
            var importProcessor = (CDtBaseImportProcessor)this.CommonStatusViewModel.ImportProcessor;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtBinderImportProcessor.foregroundImportCore", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}", i_chapterList, i_ownerWindow, i_changeToStamp, i_maxImageSize, i_authorName);

                var documentModel = ((CDtOutputDocumentViewModel)this.CommonStatusViewModel.DocumentViewModel).DocumentModel;
                // The temporary folder is read on the worker thread before the scheduled action
                // runs, and the lambda captures it.
                string temporaryFolder = this.CommonStatusViewModel.ImportProcessor.EditorTemporaryFolder;
                CDtImportResult importResult = null;

                // The files go into the chapter prepared by PrepareImport, on the model's
                // scheduler, as the integrate editor's synchronous import does.
                CDtModelTaskFactory.RunNew(documentModel.TaskScheduler, () =>
                {
                    importResult = CDtBaseImportProcessor.Import(
                        documentModel,
                        i_chapterList,
                        i_changeToStamp,
                        i_maxImageSize,
                        i_authorName,
                        temporaryFolder,
                        false,
                        importProcessor.GetImportFileListFromLocationPath,
                        importProcessor.ImportTimeoutCallback,
                        importProcessor.ImportProcessNotify);
                });
                // Set only after the model import has returned without throwing; the finally reads
                // it.
                isSuccess = true;

                resultInfo = importResult.ImportResultInfo;

                // The three warnings that the background import shows as their own messages are
                // reported through the result flags and kept out of the error dialog.
                var importFailList = new CDtImportFileList();
                // Each failed file is sorted by its result: three result values only add a flag,
                // and any other value adds the file to the error list and sets Fail. For example,
                // one WarningFileSignature file and two files with other results give
                // HasTooLargeImage | Fail and a two-entry error list.
                foreach (CDtImportFile file in (System.Collections.ObjectModel.Collection<CDtImportFile>)importResult.ImportFailList)
                {
                    switch (file.Result)
                    {
                        case DtImportResult.WarningFileSignature:
                            resultInfo |= DtImportResultInfo.HasTooLargeImage;
                            break;
                        case DtImportResult.UnsupportedVersionIwdFile:
                            resultInfo |= DtImportResultInfo.HasTooLargeImageWidth;
                            break;
                        case DtImportResult.UnsupportedVersion:
                            resultInfo |= DtImportResultInfo.HasTooLargeImageHeight;
                            break;
                        default:
                            importFailList.Add(file);
                            resultInfo |= DtImportResultInfo.Fail;
                            break;
                    }
                }

                // The import is cleaned up as successful before any UI work. Then, on the UI
                // thread, the dialog is closed and the error list, if any, is shown with the owner
                // window brought forward.
                this.CleanupImport(isSuccess);

                this.UiDispatcher.Invoke(new Action(() =>
                {
                    if (this.CommonStatusViewModel.ImportProcessor.IsShowedDialog)
                    {
                        this.CommonStatusViewModel.ImportProcessor.CloseImportingDialog();
                    }

                    if (0 < importFailList.Count)
                    {
                        CDtCommonUIControlsUtility.SetForeground(i_ownerWindow);
                        importProcessor.ShowImportErrorDialog(new CDtReadOnlyImportFileList(importFailList));
                    }
                }));
            }
            finally
            {
                // A failed import is rolled back here; the worker's catch then closes the dialog
                // and shows the error.
                if (isSuccess == false)
                {
                    this.CleanupImport(false);
                }

                // Temporary files are deleted on the UI thread on every exit, success or failure.
                this.UiDispatcher.Invoke(new Action(() =>
                {
                    this.CommonStatusViewModel.ImportProcessor.DeleteTemporaryFile();
                }));
                // DisposeHelper runs on the worker thread after the UI-thread deletion has
                // finished, since Invoke waits for it.
                importProcessor.DisposeHelper();

                CDtDefines.Logger.LogLocalFunctionEnd("CDtBinderImportProcessor.foregroundImportCore", "Return = {0}", resultInfo);
            }

            return resultInfo;
        }
        #endregion
    }
}
