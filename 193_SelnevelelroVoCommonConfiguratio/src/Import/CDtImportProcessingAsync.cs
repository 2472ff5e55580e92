/*
 * Runs a settings import on a BackgroundWorker and reports one combined result through
 * ImportCompletedEvent. Execute hands the file list, mode, owner window and force flag to
 * bw_DoWork. The worker runs the pre-checks (running applications, pending import or upgrade),
 * then loads the importer class by reflection and calls it once per file. Each file's result is
 * shown through showMessage and stored in m_importResultList; a pre-check that stops the run
 * stores its result in m_importCancel instead. When the worker finishes,
 * dataImportCompletedEventHandler takes m_importCancel if set, otherwise folds the stored results
 * into one, and raises the event. Message boxes go through the owner window's dispatcher because
 * the checks and imports run off the UI thread.
 */
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.Configuration.Upgrade;
using Selnevel.elroVo.Library.UI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;

namespace Selnevel.elroVo.Common.Configuration.Import {
    public sealed class CDtImportProcessingAsync : IDisposable {
        /// <summary>
        /// Logger shared by all instances, tagged with the import/export module ID.
        /// </summary>
        private static CIwLogger s_logger = CIwLogManager.GetLogger(CDtImportDefines.MODULE_ID_SETTING_IMPORT_EXPORT);
        /// <summary>
        /// Win32 error codes that isFileLockedOrAccessDenied matches against the low 16 bits of an
        /// exception's HRESULT, to tell a locked or denied file apart from other IO failures.
        /// </summary>
        internal const long ERROR_ACCESS_DENIED = 0x5L;
        internal const long ERROR_SHARING_VIOLATION = 0x20L;
        internal const long ERROR_LOCK_VIOLATION = 0x21L;

        // 実行結果戻り値
        public event EventHandler<ImportCompletedEventArgs> ImportCompletedEvent;

        /// <summary>
        /// Runs bw_DoWork off the calling thread and then calls dataImportCompletedEventHandler.
        /// </summary>
        private BackgroundWorker m_worker;
        /// <summary>
        /// Created with the object and closed in Dispose; nothing else in this class uses it.
        /// </summary>
        private CDtImportResource m_resource;
        /// <summary>
        /// Set only when a pre-check ends the run early; when non-null it replaces the per-file
        /// results in the completion event.
        /// </summary>
        private CDtImportResult m_importCancel;
        /// <summary>
        /// Created when the first result is added, so it stays null when no file produced a result.
        /// </summary>
        private List<CDtImportResult> m_importResultList;

        /// <summary>
        /// 実行処理
        /// </summary>
        public CDtImportProcessingAsync() {
            s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + '.' + MethodBase.GetCurrentMethod().Name);

            // 動作するオブジェクト作成
            m_worker = new BackgroundWorker();
            // Both handlers are wired once here, so every Execute reuses the same worker;
            // BackgroundWorker refuses a second RunWorkerAsync while a run is still busy.
            m_worker.DoWork += new DoWorkEventHandler(bw_DoWork);
            m_worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(dataImportCompletedEventHandler);

            m_resource = new CDtImportResource();

            s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + '.' + MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 実行処理
        /// </summary>
        /// <param name="i_exportedFilePathList"></param>
        /// <param name="i_importMode"></param>
        /// <param name="i_window"></param>
        public void Execute(IList<string> i_exportedFilePathList, DtImportMode i_importMode, Window i_window, bool i_forceImport) {
            s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + '.' + MethodBase.GetCurrentMethod().Name,
                                      "i_exportedFilePathList=[{0}], i_importMode=[{1}], i_window=[{2}], i_forceImport=[{3}]",
                                      i_exportedFilePathList != null ? i_exportedFilePathList.Count.ToString(CultureInfo.InvariantCulture) : "null",
                                      i_importMode,
                                      i_window != null ? i_window.ToString() : "null",
                                      i_forceImport);

            // Each path is logged before the worker starts; a null or empty list is still passed
            // on and is rejected inside bw_DoWork.
            if (i_exportedFilePathList != null && i_exportedFilePathList.Count > 0) {
                foreach (string file in i_exportedFilePathList) {
                    s_logger.LogComment(2u, "{0}  file:[{1}]",
                                        MethodBase.GetCurrentMethod().DeclaringType.Name + '.' + MethodBase.GetCurrentMethod().Name, file);
                }
            }

            // The four arguments travel as one object array, and bw_DoWork reads them back by
            // position 0 to 3, so the order here and there must match. Execute returns at once;
            // the outcome arrives later through ImportCompletedEvent.
            m_worker.RunWorkerAsync(new object[] { i_exportedFilePathList, i_importMode, i_window, i_forceImport });

            s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + '.' + MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 非同期処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bw_DoWork(object sender, DoWorkEventArgs e) {
            // The try/finally only guarantees the exit log line; exceptions from a single file's
            // import are caught inside the loop below.
            try {
                s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + '.' + MethodBase.GetCurrentMethod().Name);

                // Sets this pool thread's UI culture to the application's locale so
                // culture-dependent work done here follows it; an empty locale code leaves the
                // thread's culture unchanged.
                string localeCode = Selnevel.iW.Common.Library.Language.CIwLanguage.GetCurrentLocale().LocaleCode;
                if (!string.IsNullOrEmpty(localeCode)) {
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo(localeCode);
                }

                object[] param = e.Argument as object[];
                // The cast succeeds only for a List<string>; any other IList passed to Execute
                // becomes null here and takes the empty-list branch below.
                List<string> importFileList = param[0] as List<string>;
                DtImportMode importMode = (DtImportMode)param[1];
                Window ownerWindow = param[2] as Window;
                bool forceImport = (bool)param[3];

                // An empty list reports Failed at once. showMessage gets no file name and the
                // all-user-data flag, so a forced run shows MG_SIE_0003 without a parameter and a
                // manual run shows MG_SIE_0015.
                if (importFileList == null || importFileList.Count == 0) {
                    s_logger.LogError("importFileList is null or empty.");
                    m_importCancel = new CDtImportResult();
                    m_importCancel.Result = DtImportResultKinds.NG;
                    m_importCancel.Error = DtImportErrorType.Failed;
                    showMessage(null, ownerWindow, true, forceImport, m_importCancel);
                    return;
                }
                // The first file's extension, compared without case, decides the mode for the
                // whole list. With ["a.IWDTST", "b.iwdtsa"] both files go to ImportAllUserData,
                // and the pre-checks treat the run as an all-user-data import.
                bool isAllUserData = Path.GetExtension(importFileList[0]).Equals(CDtImportDefines.EXPORTED_FILE_EXTENSION, StringComparison.OrdinalIgnoreCase);

                //まだ起動中のプロセスがあった場合は処理を終了する。
                if (!forceImport && !checkRinningProcess(ownerWindow, importFileList[0])) {
                    // Forced runs skip this check entirely. No message is shown on this exit;
                    // DisableMessage is set on the result that the completion event will carry.
                    m_importCancel = new CDtImportResult();
                    m_importCancel.Result = DtImportResultKinds.NG;
                    m_importCancel.Error = DtImportErrorType.Failed;
                    m_importCancel.DisableMessage = true;
                    return;
                }

                //インポートまたはアップグレードが必要な場合は処理を終了する。
                if (!checkNeedImportOrUpgrade(isAllUserData, forceImport)) {
                    // checkNeedImportOrUpgrade has already stored the reason in m_importCancel.
                    // showMessage turns NeedAppRun into MG_SIE_0017, while the forced case, whose
                    // result kind is None, shows nothing.
                    showMessage(importFileList[0], ownerWindow, isAllUserData, forceImport, m_importCancel);
                    return;
                }

                // Files are imported one after another on this worker thread; a failure in one
                // file becomes a result and the loop moves on to the next file.
                foreach (string importFile in importFileList) {
                    CDtImportResult result = null;

                    try {
                        s_logger.LogComment(2u, "{0} importFile:[{1}]",
                                            MethodBase.GetCurrentMethod().DeclaringType.Name + '.' + MethodBase.GetCurrentMethod().Name,
                                            importFile);

                        // The import class is bound late by name, in the core assembly that now
                        // holds the settings import library. If the type cannot be found, result
                        // stays null, only an error is logged, and the file adds nothing to the
                        // result list.
                        Assembly assemly = typeof(CDtImportProcessingAsync).Assembly;
                        if (assemly != null) {
                            Type assType = assemly.GetType("Selnevel.elroVo.Common.SettingImportExportLib.CDtSettingImport");
                            if (assType != null) {
                                string importMethod = isAllUserData ? "ImportAllUserData" : "ImportUserData";
                                // A fresh importer is created for each file with its parameterless
                                // constructor. The chosen method gets file, mode, window and force
                                // flag in that order, and Dispose is invoked on the instance
                                // afterwards. Exceptions raised inside the invoked method arrive
                                // wrapped in TargetInvocationException, which handleException
                                // unwraps.
                                object obj = assType.InvokeMember(null, BindingFlags.CreateInstance,
                                            null, null, null, CultureInfo.InstalledUICulture);
                                result = (CDtImportResult)assType.InvokeMember(importMethod, BindingFlags.InvokeMethod,
                                            null, obj, new object[] { importFile, importMode, ownerWindow, forceImport }, CultureInfo.InstalledUICulture);
                                assType.InvokeMember("Dispose", BindingFlags.InvokeMethod,
                                             null, obj, null, CultureInfo.InstalledUICulture);

                                s_logger.LogComment(2u, "{0} importFile:[{1}], importResult=[{2}]",
                                            MethodBase.GetCurrentMethod().DeclaringType.Name + '.' + MethodBase.GetCurrentMethod().Name,
                                            importFile, result);
                            }
                        }
                    }
                    catch (Exception ex) {
                        result = handleException(ex);
                    }

                    // Every non-null result, success or failure, is shown and then stored in order
                    // for the completion handler's fold.
                    if (result != null) {
                        showMessage(importFile, ownerWindow, isAllUserData, forceImport, result);
                        addImportResult(result);
                    }
                    else {
                        s_logger.LogError("importResult is null.");
                    }
                }
            }
            finally {
                s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + '.' + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Appends to the lazily created list, keeping the input file order that the completion
        /// handler's fold depends on.
        /// </summary>
        private void addImportResult(CDtImportResult i_result) {
            if(m_importResultList == null) {
                m_importResultList = new List<CDtImportResult>();
            }
            m_importResultList.Add(i_result);
        }

        /// <summary>
        /// Returns true when the run may continue. For an .iwdtst file, while the local app-data
        /// root's parent folder exists, the user is asked to confirm with MG_SIE_0011; a No answer
        /// or a null box result stops the run. The run also stops if CheckIsRunningDTApplication
        /// returns true. The prompt dereferences the owner window, so that branch needs a non-null
        /// window.
        /// </summary>
        private static bool checkRinningProcess(Window i_ownerWindow, string i_importFilePath) {
            s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + '.' + MethodBase.GetCurrentMethod().Name);

            bool result = false;

            if (Path.GetExtension(i_importFilePath).Equals(CDtImportDefines.EXPORTED_FILE_EXTENSION, StringComparison.OrdinalIgnoreCase) && isExistUserData()) {
                CDtMessageBoxResultData msgResult = null;
                Action showMessageAction = () => msgResult = CDtMessageBoxHelper.ShowMessageBox(i_ownerWindow, false, "MG_SIE_0011",
                                                                                                   CDtImportHandler.GetMessageID("MG_SIE_0011"));
                // Invoke runs the box synchronously on the window's UI thread and blocks the
                // worker until the user answers, so msgResult is set before it is read.
                i_ownerWindow.Dispatcher.Invoke(showMessageAction);
                if (msgResult == null || (msgResult.MessageResult == DtMessageResult.No)) {
                    return result;
                }
            }

            if (CDtImportUtility.CheckIsRunningDTApplication(i_ownerWindow)) {
                return result;
            }
            result = true;

            s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + '.' + MethodBase.GetCurrentMethod().Name, "result=[{0}]", result);

            return result;
        }

        /// <summary>
        /// ユーザーデータの存在チェック
        /// </summary>
        private static bool isExistUserData() {
            // Only the parent of the local app-data root is tested, not the root itself or
            // anything inside it.
            if (Directory.Exists(Path.GetDirectoryName(CIwAppEnvironment.GetAppDataRootPath(AppDataType.Local)))) {
                return true;
            }
            return false;
        }


        /// <summary>
        /// 必要したかのチェック
        /// </summary>
        /// <param name="i_isAllUserData"></param>
        /// <param name="i_forceImport"></param>
        /// <returns></returns>
        private bool checkNeedImportOrUpgrade(bool i_isAllUserData, bool i_forceImport) {
            s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + '.' + MethodBase.GetCurrentMethod().Name);

            // Returns true to continue, and all-user-data runs always pass. For component runs, a
            // forced run stops only when the last import status is NG, storing a None/None result
            // that later shows no message. A manual run stops with NG/NeedAppRun while an import
            // or an upgrade is still pending. Every false return leaves its reason in
            // m_importCancel.
            bool result = false;

            if (!i_isAllUserData) {
                if (i_forceImport) {
                    if (CDtImportHandler.GetImportStatus() == DtImportResultKinds.NG) {
                        s_logger.LogComment(2u,
                                            "iwdtst import failed. cannot continue iwdtsa import.");
                        m_importCancel = new CDtImportResult();
                        m_importCancel.Result = DtImportResultKinds.None;
                        m_importCancel.Error = DtImportErrorType.None;
                        return result;
                    }
                }
                else {
                    //import
                    if (CDtImportHandler.IsNeedImport()) {
                        s_logger.LogComment(2u,
                                            "need iwdtst import.");
                        m_importCancel = new CDtImportResult();
                        m_importCancel.Result = DtImportResultKinds.NG;
                        m_importCancel.Error = DtImportErrorType.NeedAppRun;
                        return result;
                    }
                    //upgrade
                    if (CDtUpgradeHandler.IsNeedUpgrade()) {
                        s_logger.LogComment(2u,
                                            "need upgrade.");
                        m_importCancel = new CDtImportResult();
                        m_importCancel.Result = DtImportResultKinds.NG;
                        m_importCancel.Error = DtImportErrorType.NeedAppRun;
                        return result;
                    }
                }
            }
            result = true;

            s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + '.' + MethodBase.GetCurrentMethod().Name, "result=[{0}]", result);

            return result;
        }

        /// <summary>
        /// 例外処理
        /// </summary>
        /// <param name="i_ex"></param>
        private static CDtImportResult handleException(Exception i_ex) {
            s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + '.' + MethodBase.GetCurrentMethod().Name);

            // Maps an exception to an NG result. Exception types are compared exactly, so a
            // subclass such as DirectoryNotFoundException never takes an IOException branch and
            // ends as Failed. Only a locked or denied file becomes IOError, whether the exception
            // is thrown directly or wrapped by the reflective call.
            CDtImportResult result = new CDtImportResult();

            if (i_ex.GetType().Equals(typeof(FileNotFoundException))) {
                s_logger.LogErrorException(i_ex);
                result.Result = DtImportResultKinds.NG;
                result.Error = DtImportErrorType.Failed;
            }
            else if (i_ex.GetType().Equals(typeof(TargetInvocationException))) {
                result = new CDtImportResult();
                result.Result = DtImportResultKinds.NG;
                // The inner exception decides the error, because reflection wraps the importer's
                // own exceptions. Only an exact IOException is checked for its HRESULT.
                if (i_ex.InnerException != null && typeof(IOException) == i_ex.InnerException.GetType()) {
                    s_logger.LogErrorException(i_ex.InnerException);
                    if (isFileLockedOrAccessDenied(i_ex.InnerException as IOException)) {
                        result.Error = DtImportErrorType.IOError;
                    }
                    else {
                        result.Error = DtImportErrorType.Failed;
                    }
                }
                else {
                    s_logger.LogErrorException(i_ex);
                    result.Error = DtImportErrorType.Failed;
                }
            }
            else {
                s_logger.LogErrorException(i_ex);
                result = new CDtImportResult();
                result.Result = DtImportResultKinds.NG;

                if (typeof(IOException) == i_ex.GetType()) {
                    if (isFileLockedOrAccessDenied(i_ex as IOException)) {
                        result.Error = DtImportErrorType.IOError;
                    }
                    else {
                        result.Error = DtImportErrorType.Failed;
                    }

                }
                else {
                    result.Error = DtImportErrorType.Failed;
                }
            }

            s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + '.' + MethodBase.GetCurrentMethod().Name);

            return result;
        }

        /// <summary>
        /// メッセージ表示
        /// </summary>
        /// <param name="i_importFile"></param>
        /// <param name="i_isAllUserData"></param>
        /// <param name="i_forceImport">自動インポートかどうか</param>
        /// <param name="i_result"></param>
        private static void showMessage(string i_importFile, Window i_ownerWindow, bool i_isAllUserData, bool i_forceImport, CDtImportResult i_result) {
            s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + '.' + MethodBase.GetCurrentMethod().Name);

            // A null result shows nothing. The checks below drop forced non-NG results and
            // suppressed results before the mapping overload runs.
            if (i_result != null) {
                //自動インポートでエラー以外の場合は何もしない。
                if (i_forceImport && i_result.Result != DtImportResultKinds.NG) {
                    return;
                }

                //エラーメッセージ表示不要な場合は、何もしない。
                if (i_result.DisableMessage) {
                    return;
                }

                showMessage(i_result, i_importFile, i_ownerWindow, i_isAllUserData, i_forceImport);
            }

            s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + '.' + MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// メッセージ表示
        /// </summary>
        /// <param name="i_result"></param>
        /// <param name="i_parameter"></param>
        /// <param name="i_ownerWindow"></param>
        /// <param name="i_isAllUserData"></param>
        /// <param name="i_forceImport"></param>
        private static void showMessage(CDtImportResult i_result, string i_parameter, Window i_ownerWindow,
                                        bool i_isAllUserData, bool i_forceImport) {
            s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + '.' + MethodBase.GetCurrentMethod().Name,
                                           "i_result=[{0}], i_parameter=[{1}], i_isAllUserData=[{2}], i_forceImport=[{3}]",
                                           i_result, i_parameter, i_isAllUserData, i_forceImport); 
            if (i_result != null) {
                // Maps the result to one message ID and an optional parameter. OK picks
                // MG_SIE_0010 when data was lost during removal, otherwise MG_SIE_0006. For NG the
                // error type picks the ID. The Cancel and None errors, and any result of kind
                // None, leave messageID null, so nothing is shown.
                string messageID = null;
                string parameterStr = null;
                if (i_result.Result == DtImportResultKinds.OK) {
                    if (i_result.IsLostDataAtRemoval) {
                        messageID = "MG_SIE_0010";
                    }
                    else {
                        messageID = "MG_SIE_0006";
                    }
                }
                else if (i_result.Result == DtImportResultKinds.NG) {
                    switch (i_result.Error) {
                        case DtImportErrorType.VersionError:
                            messageID = "MG_SIE_0004";
                            break;
                        case DtImportErrorType.Failed:
                            //自動インポートの場合：失敗したファイル名を表示する
                            if (i_forceImport) {
                                messageID = "MG_SIE_0003";
                                parameterStr = i_parameter;
                            }
                            //自動インポート以外の場合
                            else {
                                messageID = "MG_SIE_0015";
                            }
                            break;
                        case DtImportErrorType.ResourceCopyError:
                            messageID = "MG_SIE_0009";
                            parameterStr = i_result.ErrorMessage;
                            break;
                        case DtImportErrorType.IOError:
                            messageID = "MG_SIE_0012";
                            // The parameter is the parent folder of the local app-data root, the
                            // same folder isExistUserData tests.
                            parameterStr = Path.GetDirectoryName(CIwAppEnvironment.GetAppDataRootPath(AppDataType.Local));
                            break;
                        case DtImportErrorType.NotImplemented:
                            messageID = "MG_SIE_0014";
                            break;
                        case DtImportErrorType.NeedAppRun:
                            messageID = "MG_SIE_0017";
                            break;
                        case DtImportErrorType.AddinSettingError:
                            messageID = "MG_SSD_0004";
                            break;
                    }
                }
                // With an owner, the box is shown through its dispatcher and the worker waits for
                // it to close. Without an owner, the ownerless overload is called directly on the
                // current thread. An empty parameter selects the overload without one.
                if (!string.IsNullOrEmpty(messageID)) {
                    if (i_ownerWindow != null) {
                        Action showMessageAction = () => { 
                            if (!string.IsNullOrEmpty(parameterStr)) {
                                CDtMessageBoxHelper.ShowMessageBox(i_ownerWindow, false, messageID, parameterStr, CDtImportHandler.GetMessageID(messageID));
                            }
                            else {
                                CDtMessageBoxHelper.ShowMessageBox(i_ownerWindow, false, messageID, CDtImportHandler.GetMessageID(messageID));
                            }
                        };
                        i_ownerWindow.Dispatcher.Invoke(showMessageAction);
                    }
                    else {
                        if (!String.IsNullOrEmpty(parameterStr)) {
                            CDtMessageBoxHelper.ShowMessageBox(false, messageID, parameterStr, CDtImportHandler.GetMessageID(messageID));
                        }
                        else {
                            CDtMessageBoxHelper.ShowMessageBox(false, messageID, CDtImportHandler.GetMessageID(messageID));
                        }
                    }
                }
            }

            s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + '.' + MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 非同期終了時の画面挙動のイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dataImportCompletedEventHandler(object sender, RunWorkerCompletedEventArgs e) {
            try {
                // BackgroundWorker raises this on the synchronization context of the thread that
                // called RunWorkerAsync, so when Execute is called from the UI thread this runs
                // there.
                s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + '.' + MethodBase.GetCurrentMethod().Name);

                //戻り値作成
                ImportCompletedEventArgs args = new ImportCompletedEventArgs();
                // An early-exit result from the pre-checks wins over any per-file results.
                if(m_importCancel != null) {
                    args.Result = m_importCancel;
                }
                else {
                    // The first result is kept unless it is OK and a later one is not; then that
                    // later one is taken and the scan stops. For [OK, NG IOError, NG Failed] the
                    // event carries NG IOError, and for [NG Failed, OK] it carries NG Failed.
                    CDtImportResult resultStatus = null;
                    if (m_importResultList != null && m_importResultList.Count > 0) {
                        foreach (var importResult in m_importResultList) {
                            if (resultStatus == null) {
                                resultStatus = importResult;
                            }
                            //Ｏｋ以外がある場合（Ｎｇのみを想定）
                            else if (resultStatus.Result == DtImportResultKinds.OK && importResult.Result != DtImportResultKinds.OK) {
                                resultStatus = importResult;
                                break;
                            }
                        }
                    }
                    else {
                        // No stored result at all is reported as NG Failed.
                        s_logger.LogError("m_importResult and m_componentImportResultList is null.");
                        resultStatus = new CDtImportResult();
                        resultStatus.Result = DtImportResultKinds.NG;
                        resultStatus.Error = DtImportErrorType.Failed;
                    }

                    args.Result = resultStatus;
                }

                // 結果をメイン画面に通知
                ImportCompletedEvent(this, args);
            }
            finally {
                s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + '.' + MethodBase.GetCurrentMethod().Name);
            }
        }

        private static bool isFileLockedOrAccessDenied(IOException i_ex) {
            // Masking keeps the low 16 bits, which for Win32-derived HRESULTs is the Win32 error
            // code. For example 0x80070020 becomes 0x20, a sharing violation, and the method
            // returns true.
            int hr = Marshal.GetHRForException(i_ex) & ((1 << 16) - 1);
            s_logger.LogComment(2u,
                                "error:{0} at {1}:message={2}",
                                hr, MethodBase.GetCurrentMethod().DeclaringType.Name + '.' + MethodBase.GetCurrentMethod().Name, i_ex.Message);
            return hr == ERROR_SHARING_VIOLATION || hr == ERROR_LOCK_VIOLATION || hr == ERROR_ACCESS_DENIED;
        }

        /// <summary>
        /// リソース破棄
        /// </summary>
        /// <param name="disposing"></param>
        private void Dispose(bool disposing) {
            // Drops the stored results, disposes the worker and closes the resource. Each field is
            // set to null, so a second Dispose does nothing more.
            if (disposing) {
                //結果情報の開放
                if(m_importCancel != null) {
                    m_importCancel = null;
                }
                if (m_importResultList != null) {
                    m_importResultList.Clear();
                    m_importResultList = null;
                }

                if (m_worker != null) {
                    m_worker.Dispose();
                    m_worker = null;
                }

                if (m_resource != null) {
                    m_resource.Close();
                    m_resource = null;
                }
            }
            disposing = false;
        }

        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
