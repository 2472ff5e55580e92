/*
 * Exports a list of original documents, through the facade agent, to one of three destinations: a
 * cabinet chosen in a folder browser, a folder on the file system, or an upload target handled by
 * CDtT4MultiFileProcessor. Each public method first checks its arguments and asks for the
 * destination on the UI thread. It then packs the file list, destination path and a progress
 * dialog into a CDtExportOriginalDocumentsArgs, starts a BackgroundWorker and blocks in the
 * progress dialog's modal ShowDialog. The worker does the export and marshals message boxes and
 * the closing of the dialog back through the dialog's Dispatcher. It records Result, and for
 * OutOfMemoryException also the Exception, in the shared args object. Once the dialog closes, the
 * caller reads those fields and rethrows only OutOfMemoryException, while the optional callback is
 * called with false before and true after the export work to pause and resume view updates.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Forms;
using Directory = System.IO.Directory;
using File = System.IO.File;
using Path = System.IO.Path;
using FileAttributes = System.IO.FileAttributes;
using Selnevel.elroVo.Library.UI;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.BrowserLib;
using Selnevel.elroVo.Common.Utility;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.Exceptions;
using Selnevel.elroVo.Editor.Integrate.Editor;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Editor.Integrate.CommonProcessor;
using Selnevel.elroVo.Editor.Binder.Editor.Resources;
using Selnevel.elroVo.Editor.Binder.Editor.FacadeAgent;
using Selnevel.elroVo.Editor.Binder.Editor.Dialog.OriginalDocument;
using Selnevel.iW.Common.Exception;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;

namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel
{
    /// <summary>
    /// 原始ファイルのエクスポートコントローラー
    /// </summary>
    internal class CDtExportOriginalDocumentsExecutor
    {
        #region クラス定義

        /// <summary>
        /// エクスポート作業に必要な引数クラス
        /// </summary>
        private class CDtExportOriginalDocumentsArgs
        {
            #region 定数

            /// <summary>
            /// 本クラスのクラス名
            /// </summary>
            private const string LOG_CLASS_NAME = "CDtExportOriginalDocumentsArgs";

            #endregion

            #region 変数

            #endregion

            #region プロパティ

            /// <summary>
            /// エクスポート対象ファイルリスト
            /// </summary>
            public IList<string> FileList { get; set; }

            /// <summary>
            /// エクスポート先フォルダパス
            /// </summary>
            public string ExportPath { get; set; }

            /// <summary>
            /// エクスポートダイアログ
            /// </summary>
            public CDtOriginalFilesExportingDialog ExportingDialog { get; set; }

            /// <summary>
            /// FolderBrowserDialog
            /// </summary>
            public CDtFolderBrowserDialog FolderBrowserDialog { get; set; }

            /// <summary>
            /// T4ファイル処理クラス
            /// </summary>
            public CDtT4MultiFileProcessor T4MultiFileProcessor { get; private set; }

            /// <summary>
            /// 捕捉した例外
            /// </summary>
            public Exception Exception { get; set; }

            /// <summary>
            /// 処理結果
            /// </summary>
            public DtBackgroundWorkerResult Result { get; set; }

            #endregion

            #region コンストラクタ

            /// <summary>
            /// 本クラスのコンストラクタ
            /// </summary>
            private CDtExportOriginalDocumentsArgs()
            {
            }

            /// <summary>
            /// 本クラスのコンストラクタ
            /// </summary>
            /// <param name="i_fileList">エクスポート対象ファイルリスト</param>
            /// <param name="i_exportPath">エクスポート先フォルダパス</param>
            /// <param name="i_exportingDialog">エクスポートダイアログ</param>
            public CDtExportOriginalDocumentsArgs(IList<string> i_fileList, string i_exportPath, CDtOriginalFilesExportingDialog i_exportingDialog)
            {
                // Overload used by the file-system export, where no folder browser or processor is
                // needed, so FolderBrowserDialog is set to null and T4MultiFileProcessor keeps its
                // default null. The args object is the only channel between the two threads: the
                // caller fills the inputs, the worker writes Result and Exception, and the caller
                // reads them after ShowDialog returns.
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".CDtExportOriginalDocumentsArgs", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_fileList, i_exportPath, i_exportingDialog);

                this.FileList = i_fileList;
                this.ExportPath = i_exportPath;
                this.ExportingDialog = i_exportingDialog;
                this.FolderBrowserDialog = null;

                this.Exception = null;
                // Result starts at None, so a worker that never reaches a success or failure
                // assignment leaves a value that the caller's Fail check ignores, and nothing is
                // rethrown.
                this.Result = DtBackgroundWorkerResult.None;

                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".CDtExportOriginalDocumentsArgs", null);
            }

            /// <summary>
            /// 本クラスのコンストラクタ
            /// </summary>
            /// <param name="i_fileList">エクスポート対象ファイルリスト</param>
            /// <param name="i_exportPath">エクスポート先フォルダパス</param>
            /// <param name="i_exportingDialog">エクスポートダイアログ</param>
            /// <param name="i_folderBrowserDialog">FolderBrowserDialogオブジェクト</param>
            public CDtExportOriginalDocumentsArgs(IList<string> i_fileList, string i_exportPath, CDtOriginalFilesExportingDialog i_exportingDialog, CDtFolderBrowserDialog i_folderBrowserDialog)
            {
                // Overload used by the cabinet export. It carries the folder browser whose
                // selection the worker later passes to CDtCabinetDialogUtility.RunExportSync, and
                // ExportPath is a local temporary folder rather than the final destination.
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".CDtExportOriginalDocumentsArgs", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_fileList, i_exportPath, i_exportingDialog, i_folderBrowserDialog);

                this.FileList = i_fileList;
                this.ExportPath = i_exportPath;
                this.ExportingDialog = i_exportingDialog;
                this.FolderBrowserDialog = i_folderBrowserDialog;

                this.Exception = null;
                this.Result = DtBackgroundWorkerResult.None;

                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".CDtExportOriginalDocumentsArgs", null);
            }

            /// <summary>
            /// 本クラスのコンストラクタ
            /// </summary>
            /// <param name="i_fileList">エクスポート対象ファイルリスト</param>
            /// <param name="i_exportPath">エクスポート先フォルダパス</param>
            /// <param name="i_exportingDialog">エクスポートダイアログ</param>
            /// <param name="i_t4MultiFileProcessor">T4ファイル処理クラス</param>
            public CDtExportOriginalDocumentsArgs(IList<string> i_fileList, string i_exportPath, CDtOriginalFilesExportingDialog i_exportingDialog, CDtT4MultiFileProcessor i_t4MultiFileProcessor)
            {
                // Overload used by the upload export, and unlike the other two it writes no log
                // entries. ExportPath is the processor's FolderPath, and this is the only place
                // the private setter of T4MultiFileProcessor is assigned, so that property is null
                // for the other overloads.
                this.FileList = i_fileList;
                this.ExportPath = i_exportPath;
                this.ExportingDialog = i_exportingDialog;
                this.T4MultiFileProcessor = i_t4MultiFileProcessor;

                this.Exception = null;
                this.Result = DtBackgroundWorkerResult.None;
            }

            #endregion
        }

        #endregion

        #region デリゲート定義

        /// <summary>
        /// Callback type for pausing (false) and resuming (true) view updates. It is invoked from
        /// inside the DoWork handlers, so it runs on the worker thread, not the UI thread.
        /// </summary>
        internal delegate void ChangeCanUpdateViewCallBack(bool i_canUpdateView);

        #endregion

        #region 定数
        /// <summary>
        /// 本クラスのクラス名
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtExportOriginalDocumentsExecutor";

        #endregion

        #region 変数

        /// <summary>
        /// Set once by the constructor. The agent performs every ExportOriginalDocument call, the
        /// utility creates the temporary folder for the cabinet export, and the resource manager
        /// supplies the folder browser's description text.
        /// </summary>
        private CDtFacadeAccessAgent m_facadeAccessAgent = null;
        private CDtUtility m_utility = null;
        private CDtResourceManager m_resourceManager = null;
        /// <summary>
        /// Optional, so it may be null; callChangeCanUpdateView skips the call in that case.
        /// </summary>
        private ChangeCanUpdateViewCallBack m_changeCanUpdateView = null;
        #endregion

        #region コンストラクタ

        /// <summary>
        /// 本クラスのコンストラクタ
        /// </summary>
        private CDtExportOriginalDocumentsExecutor()
        {
        }

        /// <summary>
        /// 本クラスのコンストラクタ
        /// </summary>
        /// <param name="i_facadeAccessAgent">バインダライブラリエージェント</param>
        /// <param name="i_utility">共通ユーティリティ</param>
        /// <param name="i_resourceManager">リソースマネージャ</param>
        /// <param name="i_changeCanUpdateView">デリゲート</param>
        public CDtExportOriginalDocumentsExecutor(CDtFacadeAccessAgent i_facadeAccessAgent,
                                                  CDtUtility i_utility,
                                                  CDtResourceManager i_resourceManager,
                                                  ChangeCanUpdateViewCallBack i_changeCanUpdateView)
        {
            // The first three dependencies are required and throw ArgumentNullException, but the
            // callback may be null. The finally logs the end of the constructor even when a check
            // throws.
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".CDtExportOriginalDocumentsExecutor", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_facadeAccessAgent, i_utility, i_resourceManager, i_changeCanUpdateView);

                if (i_facadeAccessAgent == null)
                {
                    throw new ArgumentNullException("i_facadeAccessAgent");
                }
                if (i_utility == null)
                {
                    throw new ArgumentNullException("i_utility");
                }
                if (i_resourceManager == null)
                {
                    throw new ArgumentNullException("i_resourceManager");
                }

                this.m_facadeAccessAgent = i_facadeAccessAgent;
                this.m_utility = i_utility;
                this.m_resourceManager = i_resourceManager;
                this.m_changeCanUpdateView = i_changeCanUpdateView;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".CDtExportOriginalDocumentsExecutor", null);
            }
        }

        #endregion

        #region 公開メソッド

        /// <summary>
        /// キャビネットにエクスポートする。
        /// </summary>
        /// <param name="i_originalDocuments">原本リスト</param>
        /// <param name="i_owner">オーナーウィンドウ</param>
        public void ExportToCabinet(IList<string> i_originalDocuments, Window i_owner)
        {
            // The cabinet location comes from the folder browser. The originals are first written
            // into a per-window temporary folder, and the worker then hands those local paths to
            // the cabinet utility and deletes the temporary folder.
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".ExportToCabinet",
                                                   "Argument1 = {0} : Argument2 = {1}", i_originalDocuments, i_owner);

                // All three public methods reject a null list, a null owner and an empty list
                // before any dialog is shown, so the workers can index FileList without further
                // checks.
                if (i_originalDocuments == null)
                {
                    throw new ArgumentNullException("i_originalDocuments");
                }
                if (i_owner == null)
                {
                    throw new ArgumentNullException("i_owner");
                }
                if (i_originalDocuments.Count == 0)
                {
                    throw new ArgumentException("i_originalDocuments is empty", "i_originalDocuments");
                }

                // キャビネット表示用ダイアログを作成
                var folderBrowserDialog = new CDtFolderBrowserDialog();
                // If the user does not confirm the browser, it is disposed here and nothing is
                // exported. Otherwise it stays alive, because the worker passes it to
                // RunExportSync, and the completed handler disposes it later.
                if (folderBrowserDialog.ShowBrowserDialog(i_owner) != DtBrowserDialogResult.OK)
                {
                    folderBrowserDialog.Dispose();
                    folderBrowserDialog = null;
                    return;
                }
                // Creates the subfolder "Binder\\ExportOrgDocs" under a temporary path for this
                // window. The worker deletes it in its finally whether or not the export
                // succeeded.
                string tempFolder = this.m_utility.GetLocalTempPathEveryWindowAndCreateFolder("Binder\\ExportOrgDocs");

                // エクスポート用ダイアログを作成
                var exportingDlg = new CDtOriginalFilesExportingDialog();
                exportingDlg.Owner = i_owner;
                // The four-argument overload carries the folder browser along with the temporary
                // folder as ExportPath.
                var exportArgs = new CDtExportOriginalDocumentsArgs(i_originalDocuments, tempFolder, exportingDlg, folderBrowserDialog);
                var exportWorker = new BackgroundWorker();
                exportWorker.DoWork += new DoWorkEventHandler(this.exportToCabinetWorker);
                // The worker starts before the modal dialog is shown. Only the worker's finally
                // closes the dialog, by setting DialogResult through the Dispatcher, so ShowDialog
                // below returns only after the worker's cleanup has run.
                exportWorker.RunWorkerAsync(exportArgs);
                // Releases the worker and the folder browser after DoWork has returned, so the
                // browser stays valid for the whole of RunExportSync.
                exportWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(
                    (s, e) =>
                    {
                        exportWorker.Dispose();
                        exportWorker = null;
                        folderBrowserDialog.Dispose();
                        folderBrowserDialog = null;
                    });
                // ShowDialog blocks this method but keeps pumping the UI thread's messages. That
                // is what lets the worker's Dispatcher.Invoke calls for message boxes and for
                // closing the dialog run while this method waits.
                exportingDlg.ShowDialog();
                // Only OutOfMemoryException reaches the caller; other failures were already shown
                // to the user by the worker and end here. The exact type comparison means a
                // subclass of OutOfMemoryException is not rethrown.
                if (exportArgs.Result == DtBackgroundWorkerResult.Fail)
                {
                    if (exportArgs.Exception != null &&
                        exportArgs.Exception.GetType() == typeof(System.OutOfMemoryException))
                    {
                        throw exportArgs.Exception;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".ExportToCabinet", null);
            }
        }

        /// <summary>
        /// ユーザーが選択したフォルダにエクスポートする。
        /// </summary>
        /// <param name="i_originalDocuments">原本リスト</param>
        /// <param name="i_owner">オーナーウィンドウ</param>
        public void ExportToFileSystem(IList<string> i_originalDocuments, Window i_owner)
        {
            // Writes the originals directly into a folder the user picks. Existing files are
            // handled one by one inside exportToFileSystem.
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".ExportToFileSystem",
                                                   "Argument1 = {0} : Argument2 = {1}", i_originalDocuments, i_owner);

                if (i_originalDocuments == null)
                {
                    throw new ArgumentNullException("i_originalDocuments");
                }
                if (i_owner == null)
                {
                    throw new ArgumentNullException("i_owner");
                }
                if (i_originalDocuments.Count == 0)
                {
                    throw new ArgumentException("i_originalDocuments is empty", "i_originalDocuments");
                }

                // エクスポート用のフォルダ選択ダイアログ表示
                while (CDtFormsFolderBrowserDialogHelper.IsShowDialog)
                {
                    // While another folder browser is open, each Retry on this message checks again.
                    // Any other answer abandons the export before anything is written.
                    if (Selnevel.elroVo.Editor.Integrate.Editor.Common.CDtMessageBox.ShowMessageBox(i_owner, "MG_ITE_0158") != DtMessageResult.Retry)
                    {
                        return;
                    }
                }

                // On OK, info.SelectedFolder becomes the export destination; any other result
                // returns without exporting or showing the progress dialog.
                CDtFormsFolderBrowserDialogHelper helper = CDtFormsFolderBrowserDialogHelper.GetInstance();
                CDtFormsFolderBrowserDialogInfo info = new CDtFormsFolderBrowserDialogInfo();
                // The description is resource "GL_BND_0041_0001"; the as-cast yields null if that
                // resource is not a string.
                info.Description = this.m_resourceManager.FindResource("GL_BND_0041_0001") as string;
                info.WPFOwnerWindow = i_owner;
                if (helper.ShowDialogNoAnotherDomain(info) != System.Windows.Forms.DialogResult.OK)
                {
                    return;
                }

                // エクスポート用ダイアログを作成
                var exportingDlg = new CDtOriginalFilesExportingDialog();
                exportingDlg.Owner = i_owner;
                // No temporary folder is involved here, so the worker's finally only closes the
                // dialog and deletes nothing.
                var exportArgs = new CDtExportOriginalDocumentsArgs(i_originalDocuments, info.SelectedFolder, exportingDlg);
                var exportWorker = new BackgroundWorker();
                exportWorker.DoWork += new DoWorkEventHandler(this.exportToFileSystemWorker);
                exportWorker.RunWorkerAsync(exportArgs);
                // Only the worker needs releasing on this path, because the folder browser helper
                // is a shared instance.
                exportWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(
                    (s, e) =>
                    {
                        exportWorker.Dispose();
                    });
                exportingDlg.ShowDialog();
                // On this path exportToFileSystem handles every exception except
                // OutOfMemoryException itself. Fail therefore normally arrives only together with
                // that exception, which is then rethrown here.
                if (exportArgs.Result == DtBackgroundWorkerResult.Fail)
                {
                    if (exportArgs.Exception != null &&
                        exportArgs.Exception.GetType() == typeof(System.OutOfMemoryException))
                    {
                        throw exportArgs.Exception;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".ExportToFileSystem", null);
            }
        }

        /// <summary>
        /// Therefore™にエクスポートする。
        /// </summary>
        /// <param name="i_originalDocuments">原本リスト</param>
        /// <param name="i_owner">オーナーウィンドウ</param>
        public void ExportToTherefore(IList<string> i_originalDocuments, Window i_owner)
        {
            // The processor is built from the owner and the document names. StartAccess and then
            // PreviewUpload must both return true before the progress dialog and worker are
            // started; otherwise the method ends without exporting.
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".ExportToTherefore",
                                                   "Argument1 = {0} : Argument2 = {1}", i_originalDocuments, i_owner);

                if (i_originalDocuments == null)
                {
                    throw new ArgumentNullException("i_originalDocuments");
                }
                if (i_owner == null)
                {
                    throw new ArgumentNullException("i_owner");
                }
                if (i_originalDocuments.Count == 0)
                {
                    throw new ArgumentException("i_originalDocuments is empty", "i_originalDocuments");
                }

                // Declared outside the try so the inner finally can end access and dispose the
                // processor on every exit, including a rethrown OutOfMemoryException.
                CDtT4MultiFileProcessor t4MultiFileProcessor = null;
                try
                {
                    // If the constructor throws, the variable stays null and the finally skips
                    // cleanup.
                    t4MultiFileProcessor = new CDtT4MultiFileProcessor(i_owner, i_originalDocuments);

                    // アップロードを開始する
                    if (((CDtT4FileProcessor)t4MultiFileProcessor).StartAccess())
                    {
                        // Evaluated only after StartAccess has returned true.
                        if (((CDtT4FileProcessor)t4MultiFileProcessor).PreviewUpload())
                        {
                            // エクスポート用ダイアログを作成
                            var exportingDlg = new CDtOriginalFilesExportingDialog();
                            exportingDlg.Owner = i_owner;
                            // ExportPath is the processor's FolderPath. The worker writes each
                            // original to the per-document FilePath the processor holds, and
                            // deletes the FolderPath directory in its finally.
                            var exportArgs = new CDtExportOriginalDocumentsArgs(i_originalDocuments, t4MultiFileProcessor.FolderPath, exportingDlg, t4MultiFileProcessor);
                            var exportWorker = new BackgroundWorker();
                            exportWorker.DoWork += new DoWorkEventHandler(this.exportToThereforeWorker);
                            exportWorker.RunWorkerAsync(exportArgs);
                            // Only the worker is disposed here; the processor is released by the
                            // finally below after ShowDialog returns.
                            exportWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(
                                (s, e) =>
                                {
                                    exportWorker.Dispose();
                                });
                            exportingDlg.ShowDialog();
                            if (exportArgs.Result == DtBackgroundWorkerResult.Fail)
                            {
                                if (exportArgs.Exception != null &&
                                    exportArgs.Exception.GetType() == typeof(System.OutOfMemoryException))
                                {
                                    throw exportArgs.Exception;
                                }
                            }
                        }
                    }
                }
                finally
                {
                    // EndAccess is called before Dispose, and the processor is released only after
                    // the worker has finished and the dialog has closed.
                    if (t4MultiFileProcessor != null)
                    {
                        ((CDtT4FileProcessor)t4MultiFileProcessor).EndAccess();
                        ((CDtT4FileProcessor)t4MultiFileProcessor).Dispose();
                        t4MultiFileProcessor = null;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".ExportToTherefore", null);
            }
        }

        #endregion

        #region プライベートメソッド
        #region エクスポート（キャビネット指定）

        /// <summary>
        /// キャビネット指定エクスポート時のワーカースレッドコールバック
        /// </summary>
        /// <param name="i_sender">BackgroundWorkerオブジェクト</param>
        /// <param name="i_eventArgs">DoWorkEventArgsオブジェクト</param>
        private void exportToCabinetWorker(object i_sender, DoWorkEventArgs i_eventArgs)
        {
            // Both locals are declared outside the try so the catch and finally blocks can see
            // them.
            CDtExportOriginalDocumentsArgs exportArgs = null;
            CDtCabinetDialogUtility cabinetDlgUtility = null;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".exportToCabinetWorker",
                                                        "Argument1 = {0} : Argument2 = {1}", i_sender, i_eventArgs);

                // If Argument is not this args type, exportArgs is null and the whole export body
                // is skipped.
                exportArgs = i_eventArgs.Argument as CDtExportOriginalDocumentsArgs;
                if (exportArgs != null)
                {
                    // インターフェースが異なるため、別オブジェクトを指定しているが本クラスへの参照は同一
                    Window ownerWindow = null;
                    // Invoke blocks the worker until the delegate has run on the dialog's thread,
                    // so ownerWindow is assigned before the null check below.
                    exportArgs.ExportingDialog.Dispatcher.Invoke(new Action(() =>
                    {
                        ownerWindow = exportArgs.ExportingDialog;
                    }));
                    if (ownerWindow != null)
                    {
                        try
                        {
                            // Pauses view updates before any file is written; the finally resumes
                            // them even if an export throws.
                            this.callChangeCanUpdateView(false);
                            string[] exportPathList = null;
                            // One slot per file, in FileList order. For example, with temporary
                            // folder T and name "a.pdf", slot 0 holds Path.Combine(T, "a.pdf").
                            exportPathList = new string[exportArgs.FileList.Count];
                            for (int index = 0; index < exportArgs.FileList.Count; index++)
                            {
                                string fileName = exportArgs.FileList[index];
                                string exportPath = Path.Combine(exportArgs.ExportPath, fileName);
                                // If any single export throws, the loop stops, the cabinet step is
                                // skipped, and the catches below choose the message.
                                this.m_facadeAccessAgent.ExportOriginalDocument(exportPath, fileName);
                                exportPathList[index] = exportPath;
                            }
                            cabinetDlgUtility = new CDtCabinetDialogUtility();
                            // Runs synchronously on the worker thread, with the progress dialog as
                            // owner and the user's browser selection. It sends the locally written
                            // paths to the cabinet.
                            CDtResultData cabinetResultData = cabinetDlgUtility.RunExportSync(ownerWindow, exportArgs.FolderBrowserDialog, exportPathList);

                            // An error reported by the cabinet utility is shown with its own type
                            // and message. Result is still set to Success afterwards, so the
                            // caller does not rethrow.
                            if (cabinetResultData.Result == DtResultType.Error)
                            {
                                exportArgs.ExportingDialog.Dispatcher.Invoke(new Action(() =>
                                {
                                    CDtMessageBox.ShowWithString(cabinetResultData.ErrorType, exportArgs.ExportingDialog, cabinetResultData.ErrorMessage);
                                }));
                            }
                            exportArgs.Result = DtBackgroundWorkerResult.Success;
                        }
                        finally
                        {
                            this.callChangeCanUpdateView(true);
                        }
                    }
                }
            }
            catch (System.OutOfMemoryException e)
            {
                // No message box for OutOfMemoryException; it is stored so ExportToCabinet can
                // rethrow it on the UI thread after the dialog closes.
                CDtDefines.Logger.LogErrorException(e);
                exportArgs.Result = DtBackgroundWorkerResult.Fail;
                exportArgs.Exception = e;  // 再スローさせる対象なので、catchする例外を再設定
            }
            catch (CDtLackDiskCapacityException e)
            {
                // Disk-capacity failure: MG_BND_0107 is shown with the module id and return code
                // read from the exception cast to CIwException.
                CDtDefines.Logger.LogErrorException(e);
                exportArgs.Result = DtBackgroundWorkerResult.Fail;
                exportArgs.ExportingDialog.Dispatcher.Invoke(new Action(() =>
                {
                    CDtMessageBox.ShowMessageBox(exportArgs.ExportingDialog, "MG_BND_0107",
                                                 CDtMessageBox.FormatErrorCode(((CIwException)e)._ModuleId, ((CIwException)e)._ReturnCode));
                }));
            }
            catch (Exception e)
            {
                // Any other failure shows MG_BND_0076 with the fixed code ("BND", 18).
                CDtDefines.Logger.LogErrorException(e);
                exportArgs.Result = DtBackgroundWorkerResult.Fail;
                exportArgs.ExportingDialog.Dispatcher.Invoke(new Action(() =>
                {
                    CDtMessageBox.ShowMessageBox(exportArgs.ExportingDialog, "MG_BND_0076",
                                                 CDtMessageBox.FormatErrorCode("BND", 18));
                }));
            }
            finally
            {
                // Cleanup first closes the progress dialog, which ends ShowDialog in
                // ExportToCabinet, and then deletes the temporary folder. Errors here are
                // swallowed so they cannot replace the outcome already recorded.
                try
                {
                    if (exportArgs != null)
                    {
                        exportArgs.ExportingDialog.Dispatcher.Invoke(new Action(() =>
                        {
                            exportArgs.ExportingDialog.DialogResult = true;
                        }));
                        if (Directory.Exists(exportArgs.ExportPath))
                        {
                            CDtTemporaryFolderCreater.DeleteFolder(exportArgs.ExportPath);
                        }
                    }
                }
                catch (Exception)
                {
                    // ゴミの一時ファイルでも根本の問題ではない為、再スローは行わない
                }
                // The cabinet utility is disposed only if RunExportSync was reached, since it is
                // created just before that call.
                if (cabinetDlgUtility != null)
                {
                    cabinetDlgUtility.Dispose();
                }
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".exportToCabinetWorker", null);
            }
        }
        #endregion

        #region エクスポート（選択フォルダ指定）

        /// <summary>
        /// 選択フォルダ指定エクスポート時のワーカースレッドコールバック
        /// </summary>
        /// <param name="i_sender">BackgroundWorkerオブジェクト</param>
        /// <param name="i_eventArgs">DoWorkEventArgsオブジェクト</param>
        private void exportToFileSystemWorker(object i_sender, DoWorkEventArgs i_eventArgs)
        {
            // Delegates the writing to exportToFileSystem and uses this method only for recording
            // the result and closing the dialog.
            CDtExportOriginalDocumentsArgs exportArgs = null;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".exportToFileSystemWorker",
                                                        "Argument1 = {0} : Argument2 = {1}", i_sender, i_eventArgs);

                exportArgs = i_eventArgs.Argument as CDtExportOriginalDocumentsArgs;
                if (exportArgs != null)
                {
                    try
                    {
                        // The progress dialog is passed as the owner window, so overwrite prompts
                        // and error messages appear over it.
                        this.exportToFileSystem(exportArgs.FileList, exportArgs.ExportPath, exportArgs.ExportingDialog);
                        exportArgs.Result = DtBackgroundWorkerResult.Success;
                    }
                    catch (System.OutOfMemoryException e)
                    {
                        // OutOfMemoryException rethrown by exportToFileSystem ends up here and is
                        // stored for ExportToFileSystem to rethrow.
                        CDtDefines.Logger.LogErrorException(e);
                        exportArgs.Result = DtBackgroundWorkerResult.Fail;
                        exportArgs.Exception = e;  // 再スローさせる対象なので、catchする例外を再設定
                    }
                    catch (Exception e)
                    {
                        CDtDefines.Logger.LogErrorException(e);
                        exportArgs.Result = DtBackgroundWorkerResult.Fail;
                        exportArgs.ExportingDialog.Dispatcher.Invoke(new Action(() =>
                        {
                            CDtMessageBox.ShowMessageBox(exportArgs.ExportingDialog, "MG_BND_0076",
                                                         CDtMessageBox.FormatErrorCode("BND", 18));
                        }));
                    }
                }
            }
            finally
            {
                if (exportArgs != null)
                {
                    // Closing the dialog happens in the finally, so ShowDialog in
                    // ExportToFileSystem returns whatever the outcome.
                    exportArgs.ExportingDialog.Dispatcher.Invoke(new Action(() =>
                    {
                        exportArgs.ExportingDialog.DialogResult = true;
                    }));
                }
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".exportToFileSystemWorker", null);
            }
        }

        /// <summary>
        /// エクスポート処理
        /// </summary>
        private void exportToFileSystem(IList<string> i_originalDocuments, string i_exportPath, Window i_ownerWindow)
        {
            // Each name is combined with the destination folder. If the file already exists, the
            // user is asked MG_BND_0078 on the owner's thread, and any answer other than Yes skips
            // that file. Every exception except OutOfMemoryException is shown and swallowed here,
            // so one failure ends the loop for all remaining files.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".exportToFileSystem",
                                                   "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_originalDocuments, i_exportPath, i_ownerWindow);

                try
                {
                    // 不要なロックが掛からないようにアプリケーションを一時停止
                    this.callChangeCanUpdateView(false);

                    foreach (var fileName in i_originalDocuments)
                    {
                        string exportPath = Path.Combine(i_exportPath, fileName);
                        // 既にファイルが存在する場合はダイアログを表示して処理を決定
                        if (File.Exists(exportPath))
                        {
                            // Defaults to Cancel. Invoke blocks until the user answers, so the
                            // value is read only after the message box has set it.
                            DtMessageResult result = DtMessageResult.Cancel;
                            i_ownerWindow.Dispatcher.Invoke(new Action(() =>
                            {
                                result = CDtMessageBox.ShowMessageBox(i_ownerWindow, "MG_BND_0078", fileName);
                            }));
                            if (result != DtMessageResult.Yes)
                            {
                                continue;
                            }
                            if (File.Exists(exportPath) &&
                                (File.GetAttributes(exportPath) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                            {
                                // 置換するファイルが読み取り専用の場合は上書きできないため、属性を解除する。
                                try
                                {
                                    // Clearing the read-only flag lets the following export
                                    // replace the file.
                                    File.SetAttributes(exportPath, FileAttributes.Normal);
                                }
                                catch (UnauthorizedAccessException e)
                                {
                                    // A failure to clear the attribute is only logged; the export
                                    // is still attempted, and a resulting failure lands in the
                                    // catches below.
                                    CDtDefines.Logger.LogErrorException(e);
                                }
                            }
                        }
                        // Runs both for new files and for files the user agreed to overwrite.
                        this.m_facadeAccessAgent.ExportOriginalDocument(exportPath, fileName);
                    }
                }
                finally
                {
                    // 一時停止していたアプリケーションを動かす
                    this.callChangeCanUpdateView(true);
                }
            }
            catch (OutOfMemoryException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                // Rethrown so exportToFileSystemWorker can store it for the UI thread; no message
                // box is shown for it.
                throw;
            }
            catch (CDtLackDiskCapacityException e)
            {
                // This catch comes before the CIwException catch, so disk-capacity failures get
                // MG_BND_0107 with the exception's own module id and return code, not MG_BND_0011.
                CDtDefines.Logger.LogErrorException(e);
                i_ownerWindow.Dispatcher.Invoke(new Action(() =>
                {
                    CDtMessageBox.ShowMessageBox(i_ownerWindow, "MG_BND_0107",
                                                 CDtMessageBox.FormatErrorCode(((CIwException)e)._ModuleId, ((CIwException)e)._ReturnCode));
                }));
            }
            catch (UnauthorizedAccessException e)
            {
                // Access failures, such as writing over a file that is still protected, show
                // MG_BND_0092 with the fixed code ("BND", 18).
                CDtDefines.Logger.LogErrorException(e);
                i_ownerWindow.Dispatcher.Invoke(new Action(() =>
                {
                    CDtMessageBox.ShowMessageBox(i_ownerWindow, "MG_BND_0092",
                                                 CDtMessageBox.FormatErrorCode("BND", 18));
                }));
            }
            catch (CIwException e)
            {
                // Other CIwException failures show MG_BND_0011 with the module id and return code
                // carried by the exception.
                CDtDefines.Logger.LogErrorException(e);
                i_ownerWindow.Dispatcher.Invoke(new Action(() =>
                {
                    CDtMessageBox.ShowMessageBox(i_ownerWindow, "MG_BND_0011",
                                                 CDtMessageBox.FormatErrorCode(e._ModuleId, e._ReturnCode));
                }));
            }
            catch (Exception e)
            {
                // Any remaining exception shows the same MG_BND_0011 message, but with the fixed
                // code ("BND", 18).
                CDtDefines.Logger.LogErrorException(e);

                i_ownerWindow.Dispatcher.Invoke(new Action(() =>
                {
                    CDtMessageBox.ShowMessageBox(i_ownerWindow, "MG_BND_0011",
                                                 CDtMessageBox.FormatErrorCode("BND", 18));
                }));
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".exportToFileSystem", null);
            }
        }
        #endregion

        #region エクスポート（Therefore™指定）

        /// <summary>
        /// Therefore™指定エクスポート時のワーカースレッドコールバック
        /// </summary>
        /// <param name="i_sender">BackgroundWorkerオブジェクト</param>
        /// <param name="i_eventArgs">DoWorkEventArgsオブジェクト</param>
        private void exportToThereforeWorker(object i_sender, DoWorkEventArgs i_eventArgs)
        {
            // Same structure as the cabinet worker, but the work itself is done by
            // exportFileToTherefore, which sets Result on its own.
            CDtExportOriginalDocumentsArgs exportArgs = null;
            CDtCabinetDialogUtility cabinetDlgUtility = null;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".exportToThereforeWorker",
                                                        "Argument1 = {0} : Argument2 = {1}", i_sender, i_eventArgs);

                exportArgs = i_eventArgs.Argument as CDtExportOriginalDocumentsArgs;
                if (exportArgs != null)
                {
                    // インターフェースが異なるため、別オブジェクトを指定しているが本クラスへの参照は同一
                    Window ownerWindow = null;
                    // Invoke blocks until the assignment has run on the dialog's thread, so the
                    // null check sees the assigned value.
                    exportArgs.ExportingDialog.Dispatcher.Invoke(new Action(() =>
                    {
                        ownerWindow = exportArgs.ExportingDialog;
                    }));
                    if (ownerWindow != null)
                    {
                        try
                        {
                            // Pauses view updates for the whole write-and-upload sequence; the
                            // finally resumes them even if it throws.
                            this.callChangeCanUpdateView(false);

                            this.exportFileToTherefore(exportArgs);
                        }
                        finally
                        {
                            this.callChangeCanUpdateView(true);
                        }
                    }
                }
            }
            catch (System.OutOfMemoryException e)
            {
                // Stored rather than shown, so ExportToTherefore rethrows it after the dialog
                // closes and after the processor has been released.
                CDtDefines.Logger.LogErrorException(e);
                exportArgs.Result = DtBackgroundWorkerResult.Fail;
                exportArgs.Exception = e;  // 再スローさせる対象なので、catchする例外を再設定
            }
            catch (CDtLackDiskCapacityException e)
            {
                // Disk-capacity failure shows MG_BND_0107 with the module id and return code from
                // the exception cast to CIwException.
                CDtDefines.Logger.LogErrorException(e);
                exportArgs.Result = DtBackgroundWorkerResult.Fail;
                exportArgs.ExportingDialog.Dispatcher.Invoke(new Action(() =>
                {
                    CDtMessageBox.ShowMessageBox(exportArgs.ExportingDialog, "MG_BND_0107",
                                                 CDtMessageBox.FormatErrorCode(((CIwException)e)._ModuleId, ((CIwException)e)._ReturnCode));
                }));
            }
            catch (Exception e)
            {
                // Any other failure shows MG_BND_0076 with the fixed code ("BND", 18).
                CDtDefines.Logger.LogErrorException(e);
                exportArgs.Result = DtBackgroundWorkerResult.Fail;
                exportArgs.ExportingDialog.Dispatcher.Invoke(new Action(() =>
                {
                    CDtMessageBox.ShowMessageBox(exportArgs.ExportingDialog, "MG_BND_0076",
                                                 CDtMessageBox.FormatErrorCode("BND", 18));
                }));
            }
            finally
            {
                // The folder deletion has its own try, so a failed delete still lets the dialog be
                // closed. The outer try swallows failures of the closing Invoke itself.
                try
                {
                    if (exportArgs != null)
                    {
                        try
                        {
                            // ExportPath here is the processor's FolderPath, so its files are
                            // deleted only after every upload attempt has finished.
                            if (Directory.Exists(exportArgs.ExportPath))
                            {
                                CDtTemporaryFolderCreater.DeleteFolder(exportArgs.ExportPath);
                            }
                        }
                        catch (Exception)
                        {
                            // ゴミの一時ファイルでも根本の問題ではない為、再スローは行わない
                        }
                        exportArgs.ExportingDialog.Dispatcher.Invoke(new Action(() =>
                        {
                            exportArgs.ExportingDialog.DialogResult = true;
                        }));
                    }
                }
                catch (Exception)
                {
                    // ゴミの一時ファイルでも根本の問題ではない為、再スローは行わない
                }
                if (cabinetDlgUtility != null)
                {
                    cabinetDlgUtility.Dispose();
                }
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".exportToThereforeWorker", null);
            }
        }

        /// <summary>
        /// ファイルのアップロード
        /// </summary>
        private void exportFileToTherefore(CDtExportOriginalDocumentsArgs i_exportArgs)
        {
            // Two passes over FileList. The first writes every original to the path the processor
            // holds for that name; the second uploads them one by one, stopping at the first
            // failure. FileList is the same list that was passed to the processor's constructor.
            for (int index = 0; index < i_exportArgs.FileList.Count; index++)
            {
                var docName = i_exportArgs.FileList[index];
                var sFilePath = i_exportArgs.T4MultiFileProcessor.Files[docName].FilePath;
                this.m_facadeAccessAgent.ExportOriginalDocument(sFilePath, docName);
            }

            // Reassigned by every upload. For example, with three files where the second upload
            // returns false, the loop breaks before the third and Result becomes Fail.
            bool uploadSuccess = true;

            for (int index = 0; index < i_exportArgs.FileList.Count; index++)
            {
                string fileName = i_exportArgs.FileList[index];
                // 別々のスレッドで呼び出すと、その後のファイル更新通知、更新確認処理でキーが重複して処理エラーとなる対策
                // → Dispatcher.Invoke()経由で、呼び出し元スレッド上で処理を行うように変更
                i_exportArgs.ExportingDialog.Dispatcher.Invoke(new Action(() =>
                {
                    // Invoke blocks until Upload returns on the dialog's thread, so uploadSuccess
                    // holds this file's outcome when it is checked.
                    uploadSuccess = i_exportArgs.T4MultiFileProcessor.Files[fileName].Upload();
                }));
                if (!uploadSuccess)
                {
                    break;
                }
            }

            // An upload failure sets Fail without an Exception, so ExportToTherefore does not
            // rethrow, and this method shows no message for it.
            if (uploadSuccess)
            {
                i_exportArgs.Result = DtBackgroundWorkerResult.Success;
            }
            else
            {
                i_exportArgs.Result = DtBackgroundWorkerResult.Fail;
            }
        }
        #endregion  

        #region その他

        /// <summary>
        /// プラグイン用の一時停止処理を通知する
        /// </summary>
        /// <param name="i_canUpdateView">一時停止（False）または続行（True）</param>
        private void callChangeCanUpdateView(bool i_canUpdateView)
        {
            // The null check lets the executor run without a callback, since the constructor
            // accepts null for it.
            if (this.m_changeCanUpdateView != null)
            {
                this.m_changeCanUpdateView(i_canUpdateView);
            }
        }
        #endregion
        #endregion
    }
}
