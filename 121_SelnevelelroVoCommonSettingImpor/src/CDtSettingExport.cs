/*
 * Packs application settings into a binder archive and copies that archive to a path the user
 * chooses. There are two ways in. On an instance, call Initialize, then CreateExportFile, then
 * Dispose: this exports one setting ID into a ".iwdtsa" file from a unique working folder. The
 * static ExportAllUserData copies the local app-data tree into a fixed temporary "ExportData"
 * folder and writes a ".iwdtst" file. Both paths stage files, rewrite them through the
 * replace-setting manager, save an export settings file, archive every staged file with CDtBinder
 * as "tmpExport.iwb" and copy it to the destination. The outcome goes back as a CDtExportResult,
 * and ShowMessage turns that result into a message ID.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Xml;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.IO;
using Selnevel.elroVo.Common.BinderTK;
using Selnevel.elroVo.Common.Configuration.Import;
using Selnevel.elroVo.Common.SettingImportExportLib.Configuration;
using Selnevel.elroVo.Library.UI;
using Selnevel.elroVo.OfficeToolbar;
using Selnevel.elroVo.Common.SettingImportExportLib.Common;

namespace Selnevel.elroVo.Common.SettingImportExportLib
{
    /// <summary>
    /// iW SDK　設定エクスポート管理クラスです。
    /// </summary>
    public class CDtSettingExport : IDisposable
    {
        /// <summary>
        /// Null until Initialize succeeds, then "&lt;unique root&gt;\ExportData\&lt;version
        /// folder&gt;\&lt;setting ID&gt;". CreateExportFile archives everything under ExportData,
        /// so files placed here become part of the export.
        /// </summary>
        public string WorkFolderPath
        {
            get { return m_workFolderPath; }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtSettingExport()
        {
        }

        /// <summary>
        /// 初期化処理
        /// </summary>
        /// <returns>結果クラス。</returns>
        public CDtExportResult Initialize(string i_exportFilePath, string i_settingID, Window i_ownerWindow)
        {
            // The result starts as OK and turns NG only when the arguments are rejected or an
            // exception is caught; this method shows its own message and never throws.
            CDtExportResult result = new CDtExportResult();
            result.Result = DtExportResultKinds.OK;
            try
            {
                // The start log is written before validation, so rejected calls are logged too.
                CDtSettingLibDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_exportFilePath, i_settingID);

                // This runs before the argument check, so it also runs on calls that are then
                // rejected.
                CDtSettingLibDefines.LoadResource();

                // All three arguments are required. On rejection, m_ownerWindow has not yet been
                // copied from i_ownerWindow, so on a fresh instance it is null and the message
                // takes the owner-less branch of ShowMessage.
                if (String.IsNullOrEmpty(i_exportFilePath) || String.IsNullOrEmpty(i_settingID) || (i_ownerWindow == null))
                {
                    result.Result = DtExportResultKinds.NG;
                    result.Error = DtExportErrorType.Failed;
                    CDtSettingExport.ShowMessage(result, this.m_ownerWindow, null);
                    return result;
                }

                // The fields are stored only after validation passes; CreateExportFile and Dispose
                // read them later.
                this.m_exportFilePath = i_exportFilePath;
                this.m_settingID = i_settingID;
                this.m_ownerWindow = i_ownerWindow;

                // 出力用フォルダー作成
                string tmpPath = CIwAppEnvironment.GetLocalTempPath("Export");

                // バージョンフォルダー名取得
                this.m_versionFolderName = CDtIOUtility.GetVersionFolderName();

                // Each instance gets its own unique directory under the local temp "Export" path.
                // Dispose can therefore delete this whole root without touching other exports.
                this.m_workFolderPathRoot = CDtIOUtility.CreateUniqueDirectory(tmpPath);
                // The ExportData folder directly under the unique root is the tree that
                // CreateExportFile later archives. The temporary archive is written next to it, in
                // the root itself.
                this.m_workFolderPathExportData = CDtIOUtility.ConcatSeparator(this.m_workFolderPathRoot, Path.DirectorySeparatorChar.ToString()) + EXPORT_DATA_ROOT;
                // For example, with a root "T:\Export\abc", version folder "v1" and setting "Sys",
                // the working folder is "T:\Export\abc\ExportData\v1\Sys".
                this.m_workFolderPath = Path.Combine(this.m_workFolderPathExportData, this.m_versionFolderName, this.m_settingID);

                // CreateDirectory also creates the missing ExportData and version folders along
                // the way.
                Directory.CreateDirectory(this.m_workFolderPath);
            }
            catch (Exception ex)
            {
                // ロギング
                CDtSettingLibDefines.Logger.LogErrorException(ex);
                // Exceptions are caught, logged, turned into NG/Failed and shown, not rethrown.
                // ExportAllUserData rethrows instead.
                result.Result = DtExportResultKinds.NG;
                result.Error = DtExportErrorType.Failed;
                CDtSettingExport.ShowMessage(result, this.m_ownerWindow, null);
            }
            finally
            {
                // This runs in finally, so the early return after a failed validation also logs
                // the end with its NG result.
                CDtSettingLibDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Result1 = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// 設定ファイルの作成処理
        /// </summary>
        /// <returns>結果クラス。</returns>
        public CDtExportResult CreateExportFile()
        {
            // The result starts as OK. A resource-copy failure turns it NG while the export keeps
            // going; only an exception stops it.
            CDtExportResult result = new CDtExportResult();
            result.Result = DtExportResultKinds.OK;

            try
            {
                // This uses the fields set by Initialize, so Initialize must have succeeded first;
                // otherwise the paths are null.
                CDtSettingLibDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", this.m_exportFilePath, this.m_settingID);

                // ファイルコピー
                Collection<string> failedFiles = CDtSettingExport.copyResourceFiles(this.m_workFolderPathExportData, this.m_versionFolderName);
                // copyResourceFiles returns null when nothing failed, so null and empty both mean
                // success. Failed resource copies do not abort: the archive is still built, and
                // the result carries ResourceCoppyError.
                if ((failedFiles != null) && (failedFiles.Count > 0))
                {
                    // If a later exception is caught, this error is replaced by Failed.
                    result.Result = DtExportResultKinds.NG;
                    result.Error = DtExportErrorType.ResourceCoppyError;
                    // The failed paths are joined with a leading newline each, so two failures "A"
                    // and "B" give "\nA\nB". ShowMessage passes this text as the message
                    // parameter.
                    StringBuilder stbMsg = new StringBuilder();
                    foreach (string fileName in failedFiles)
                    {
                        stbMsg.Append("\n" + fileName);
                    }
                    result.ErrorMessage = stbMsg.ToString();
                }

                // クラス書換え
                CDtSettingExport.reWriteSettingFiles(this.m_workFolderPathExportData);

                // エクスポート設定ファイルの作成
                CDtSettingExport.createExportSettingFile(this.m_workFolderPathExportData, DtImportPolicy.Import, m_settingID);

                // バックアップファイルが残っていた場合に削除する
                foreach (string bakFilePath in Directory.GetFiles(this.m_workFolderPathExportData, "*_bak.*", SearchOption.AllDirectories))
                {
                    // Each backup file is deleted in its own try, so one file that cannot be
                    // deleted is logged and skipped without stopping the export. The "*_bak.*"
                    // pattern matches names whose base part ends in "_bak".
                    try
                    {
                        CDtIOUtility.DeleteFile(bakFilePath, (MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name));
                    }
                    catch (Exception ex)
                    {
                        CDtSettingLibDefines.Logger.LogErrorException(ex);
                        continue;
                    }
                }
            
                // The start index skips the data folder path and the separator after it. For
                // "C:\w\ExportData" (15 characters) the index is 16, so "C:\w\ExportData\v1\a.xml"
                // is stored as "v1\a.xml".
                DirectoryInfo dirInfo = new DirectoryInfo(this.m_workFolderPathExportData);
                // The archive is written into the unique root, beside ExportData and not inside
                // it, so it does not pick itself up.
                createExportFile(this.m_workFolderPathRoot, dirInfo, dirInfo.FullName.Length + 1);

                // ファイル名を指定する
                moveExportFile(Path.Combine(this.m_workFolderPathRoot, CDtSettingExport.TEMP_EXPORT_FILENAME), this.m_exportFilePath, ".iwdtsa");

                // The message is shown even when the result is NG because of resource copy
                // failures. ShowMessage then picks the copy-error message and lists the files.
                CDtSettingExport.ShowMessage(result, this.m_ownerWindow, this.m_settingID);
            }
            catch (Exception ex)
            {
                // Any exception in the steps above ends up here as NG/Failed, replacing an earlier
                // ResourceCoppyError. The temporary files stay until Dispose.
                result.Result = DtExportResultKinds.NG;
                result.Error = DtExportErrorType.Failed;
                CDtSettingExport.ShowMessage(result, this.m_ownerWindow, null);
                CDtSettingLibDefines.Logger.LogErrorException(ex);
            }
            finally
            {
                CDtSettingLibDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Result1 = {0}", result);
            }

            // Like Initialize, this reports failure only through the returned result and the
            // message box.
            return result;
        }

        /// <summary>
        /// リソース開放
        /// </summary>
        public void Dispose()
        {
            // Dispose(true) deletes the unique working root created by Initialize, including the
            // staged data and the temporary archive.
            this.Dispose(true);

            // ガベージコレクタ回収スキップ。
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// リソース開放
        /// </summary>
        /// <param name="disposing">Disposeメソッドから呼ばれた場合はtrue</param>
        protected virtual void Dispose(bool disposing)
        {
            // Disposeメソッドから呼ばれた場合はtrue
            if (disposing)
            {
                // Deletion errors are logged and swallowed, so Dispose does not throw because of
                // leftover files.
                try
                {
                    // 作業フォルダを削除
                    CDtIOUtility.DeleteDirectory(this.m_workFolderPathRoot, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                }
                catch (Exception ex)
                {
                    // A failed deletion leaves the unique temp folder on disk.
                    CDtSettingLibDefines.Logger.LogErrorException(ex);
                }
            }
        }

        /// <summary>
        /// 指定したユーザのデータを出力する
        /// </summary>
        /// <param name="i_dstPath">出力先パス（アプリ名[多言語化されているので日本語化されていればその名称]_Backup_日付）</param>
        /// <param name="i_policy">エクスポート設定ファイルの書き込みポリシー</param>
        /// <returns>結果クラス。</returns>
        public static CDtExportResult ExportAllUserData(string i_dstPath, DtImportPolicy i_policy)
        {
            // Unlike the instance path, this uses the fixed folder "<temp Export>\ExportData"
            // rather than a unique one. The whole temp Export folder is deleted in finally.
            CDtSettingLibDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_dstPath, i_policy);

            // 出力結果
            CDtExportResult result = new CDtExportResult();
            // The result turns NG only when files fail to copy. Exceptions are rethrown instead of
            // being recorded in the result.
            result.Result = DtExportResultKinds.OK;

            // 出力用フォルダー作成
            string tmpPath = CIwAppEnvironment.GetLocalTempPath("Export");

            // The temp path is computed before this try, so if getting it fails, the finally
            // cleanup does not run.
            try
            {
                // バージョンフォルダー名取得
                string versionFolderName = CDtIOUtility.GetVersionFolderName();

                // コピー先ルートパスの作成
                string exportDataFolderPath = Path.Combine(tmpPath, CDtSettingExport.EXPORT_DATA_ROOT);

                // コピー先（tmp）が存在していれば削除する
                CDtIOUtility.DeleteDirectory(exportDataFolderPath, (MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name));
                // Leftovers from an earlier run were deleted just before, so the folder starts
                // empty.
                Directory.CreateDirectory(exportDataFolderPath);

                // ファイルコピー
                Collection<string> failedFilesUserData = CDtSettingExport.copySettingFiles(exportDataFolderPath, versionFolderName);

                // 外部リソースのコピー
                Collection<string> failedFilesReplaceSetting = CDtSettingExport.copyResourceFiles(exportDataFolderPath, versionFolderName);

                // The two lists are checked separately: copySettingFiles returns a collection in
                // every case shown, but copyResourceFiles can return null.
                if (((failedFilesUserData != null) && (failedFilesUserData.Count > 0)) || ((failedFilesReplaceSetting != null) && (failedFilesReplaceSetting.Count > 0)))
                {
                    // Copy failures do not stop the export. The archive is still written, and the
                    // caller gets NG with ResourceCoppyError.
                    result.Result = DtExportResultKinds.NG;
                    result.Error = DtExportErrorType.ResourceCoppyError;
                    StringBuilder stbMsg = new StringBuilder();
                    // Failed setting files are listed first and failed resource files after them,
                    // each on its own line with a leading newline.
                    if ((failedFilesUserData != null) && (failedFilesUserData.Count > 0))
                    {
                        foreach (string fileName in failedFilesUserData)
                        {
                            stbMsg.Append("\n" + fileName);
                        }
                    }
                    if ((failedFilesReplaceSetting != null) && (failedFilesReplaceSetting.Count > 0))
                    {
                        foreach (string fileName in failedFilesReplaceSetting)
                        {
                            stbMsg.Append("\n" + fileName);
                        }
                    }
                    // Only the two-argument ShowMessage overload shows this result; this method
                    // shows no message itself.
                    result.ErrorMessage = stbMsg.ToString();
                }

                // 特殊設定用バックアップデータの作成
                CDtSettingExport.exportSpecialSetting(exportDataFolderPath, versionFolderName);

                // クラス書換え
                CDtSettingExport.reWriteSettingFiles(exportDataFolderPath);

                // 作業フォルダの削除、バックアップの削除、バックアップ作成処理
                CDtSettingExport.exportWorkingFolder(exportDataFolderPath);

                // エクスポート設定ファイルの作成
                CDtSettingExport.createExportSettingFile(exportDataFolderPath, i_policy);

                // By this point staging is done, in this order: setting files and resources were
                // copied, special settings were written, files were rewritten, then the working
                // folder was copied. Working-folder files added after the rewrite pass were not
                // rewritten. The export settings file was saved without a setting ID.
                DirectoryInfo dirInfo = new DirectoryInfo(exportDataFolderPath);
                // The archive stores each file by its path after the "ExportData" folder. For
                // example, with a data folder of "C:\t\elroVo\Export\ExportData" the substring
                // starts at index 4 and is 23 characters long, so the index is 28. That is the
                // first character after the next separator, and
                // "C:\t\elroVo\Export\ExportData\v1\a.xml" is stored as "v1\a.xml". This relies on
                // the full path containing the substring, compared case-insensitively.
                int keyIndex = dirInfo.FullName.IndexOf(CDtSettingExport.EXPORT_DATA_ROOTPATH_SUBSTRING, StringComparison.OrdinalIgnoreCase) + CDtSettingExport.EXPORT_DATA_ROOTPATH_SUBSTRING.Length + 1;
                // The archive is written to the temp Export folder, which holds ExportData, so the
                // archive is not part of its own input.
                createExportFile(tmpPath, dirInfo, keyIndex);
                // The ".iwdtst" extension is appended to i_dstPath unless it already ends with it.
                moveExportFile(Path.Combine(tmpPath, CDtSettingExport.TEMP_EXPORT_FILENAME), i_dstPath, ".iwdtst");
            }
            catch (Exception ex)
            {
                // Exceptions are logged and rethrown, so callers must handle them. The returned
                // result covers only copy failures.
                CDtSettingLibDefines.Logger.LogErrorException(ex);
                // The finally block still deletes the temp folder before the exception leaves.
                throw;
            }
            finally
            {
                // temp$フォルダの削除 
                CDtIOUtility.DeleteDirectory(tmpPath, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // The temporary archive is deleted along with the folder in the finally above. The
                // destination holds a copy, so it is unaffected.
                CDtSettingLibDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", result);
            }

            // OK, or NG with ResourceCoppyError; no other outcome returns normally.
            return result;
        }

        /// <summary>
        /// メッセージ表示。
        /// </summary>
        /// <param name="i_result">判定結果クラス。</param>
        /// <param name="i_ownerWindow">呼び出し元画面 Window。</param>
        public static void ShowMessage(CDtExportResult i_result, Window i_ownerWindow, string i_settingID)
        {
            // Used for single-setting exports: the setting ID chooses between the system-settings
            // and general success messages.
            CDtSettingExport.ShowMessage(i_result, i_ownerWindow, false, i_settingID);
        }

        /// <summary>
        /// 全ユーザデータのエクスポート結果のメッセージ表示。
        /// </summary>
        /// <param name="i_result">判定結果クラス。</param>
        /// <param name="i_ownerWindow">呼び出し元画面 Window。</param>
        public static void ShowMessage(CDtExportResult i_result, Window i_ownerWindow)
        {
            // Used after ExportAllUserData; a success result always gets the all-user-data
            // message.
            CDtSettingExport.ShowMessage(i_result, i_ownerWindow, true, null);
        }

        /// <summary>
        /// メッセージ表示。
        /// </summary>
        /// <param name="i_result">判定結果クラス。</param>
        /// <param name="i_ownerWindow">呼び出し元画面 Window。</param>
        public static void ShowMessage(CDtExportResult i_result, Window i_ownerWindow, bool i_isAllUserData, string i_settingID)
        {
            // A null result shows nothing and does not throw.
            if (i_result != null)
            {
                // 表示メッセージID
                string messageID = null;

                // パラメータ文字列
                string parameterStr = null;

                // メッセージ生成
                if (i_result.Result == DtExportResultKinds.OK)
                {
                    // The all-user flag takes precedence, so a setting ID passed with it is
                    // ignored.
                    if (i_isAllUserData)
                    {
                        messageID = "MG_SIE_0007";
                    }
                    else if (!String.IsNullOrEmpty(i_settingID) && i_settingID.Equals("SystemSettings", StringComparison.OrdinalIgnoreCase))
                    {
                        // Only the setting ID "SystemSettings", compared without regard to case,
                        // gets this message; null, empty or any other ID falls to the general
                        // success message.
                        messageID = "MG_SIE_0024";
                    }
                    else
                    {
                        messageID = "MG_SIE_0018";
                    }
                }
                else
                {
                    // The error kind is read only when the result is NG; on OK it is ignored.
                    switch (i_result.Error)
                    {
                        case DtExportErrorType.ResourceCoppyError:
                            // Only the copy error carries a parameter: the newline-joined list of
                            // failed file paths.
                            messageID = "MG_SIE_0001";
                            parameterStr = i_result.ErrorMessage;
                            break;

                        // Failed and the default branch show the same message; only the default
                        // branch also logs.
                        case DtExportErrorType.Failed:
                            messageID = "MG_SIE_0016";
                            break;

                        // This covers an NG result whose Error was never set, or any other value,
                        // and logs that case.
                        default:
                            messageID = "MG_SIE_0016";
                            CDtSettingLibDefines.Logger.LogError("i_result.Error is none.");
                            break;
                    }
                }

                // With an owner window, the box is shown through that window's Dispatcher, because
                // export work can run on a thread other than the UI thread. Without one, it is
                // shown directly on the calling thread.
                if (i_ownerWindow != null)
                {
                    //別スレッドでUI操作を行うのでDispatcher.Invokeを使用する
                    Action handler =
                        delegate
                        {
                            // When a parameter exists it comes first and the looked-up message ID
                            // value second; otherwise only the looked-up value is passed.
                            if (!String.IsNullOrEmpty(parameterStr))
                            {
                                CDtMessageBoxHelper.ShowMessageBox(i_ownerWindow, false, messageID, new object[] { parameterStr, CDtSettingLibDefines.GetMessageID(messageID) });
                            }
                            else
                            {
                                CDtMessageBoxHelper.ShowMessageBox(i_ownerWindow, false, messageID, new object[] { CDtSettingLibDefines.GetMessageID(messageID) });
                            }
                        };
                    // Dispatcher.Invoke runs the handler on the window's thread and blocks the
                    // caller until the handler returns.
                    i_ownerWindow.Dispatcher.Invoke(handler);
                }
                else
                {
                    // This mirrors the handler above but uses the overloads that take no owner
                    // window.
                    if (!String.IsNullOrEmpty(parameterStr))
                    {
                        CDtMessageBoxHelper.ShowMessageBox(false, messageID, new object[] { parameterStr, CDtSettingLibDefines.GetMessageID(messageID) });
                    }
                    else
                    {
                        CDtMessageBoxHelper.ShowMessageBox(false, messageID, new object[] { CDtSettingLibDefines.GetMessageID(messageID) });
                    }
                }
            }
        }


        /// <summary>
        /// 指定したユーザの仕様データを退避用のパスへコピーする。
        /// </summary>
        /// <param name="i_exportDataFolderPath">コピー先のルートパス</param>
        /// <param name="i_version">バージョン文字列</param>
        private static Collection<string> copySettingFiles(string i_exportDataFolderPath, string i_version)
        {
            // The local app-data root is both the root and the source, so the folder exclusion and
            // temporary-data lists are resolved against that root. The copy lands in
            // "<ExportData>\<version>". There is no catch here: an exception from a non-temporary
            // folder goes straight up to ExportAllUserData.
            try
            {
                CDtSettingLibDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                                                                "Argument1 = {0}", i_exportDataFolderPath);

                // APPDATAの値を取得する。
                string strpath = CIwAppEnvironment.GetAppDataRootPath(AppDataType.Local);

                // コピー実行
                Collection<string> fileList = CDtSettingExport.copyDirectoryExcludeIgnoreFiles(strpath, strpath, Path.Combine(i_exportDataFolderPath, i_version));

                // 読み取り専用属性を除去
                CDtIOUtility.RemoveReadonlyAttribute(new DirectoryInfo(i_exportDataFolderPath));
                // Read-only attributes are cleared across the whole staged tree before returning,
                // so later steps can rewrite and delete the copied files. The list holds only
                // files that failed inside temporary-data folders.
                return fileList;
            }
            finally
            {
                CDtSettingLibDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 特別に退避する設定の退避処理
        /// </summary>
        /// <param name="tmpExportDataFolderPath">退避元ディレクトリパス</param>
        private static void exportWorkingFolder(string tmpExportDataFolderPath)
        {
            // The parent of the working folder serves as the root for the exclusion checks. For a
            // working folder "D:\x\WorkingFolder" the root is "D:\x", so the ignore lists are
            // matched against paths such as "D:\x\ErrorFiles".
            try
            {
                CDtSettingLibDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                                                                "Argument1 = {0}", tmpExportDataFolderPath);

                // 作業フォルダパスの取得
                string srcpath = CDtSettingLibDefines.GetWorkingFolderPath();

                // 作業フォルダのRootパスの取得
                string workingrootpath = Path.GetDirectoryName(srcpath);

                // If the working folder does not exist, nothing is copied and no error is raised.
                if (Directory.Exists(srcpath))
                {
                    // The destination is "<ExportData>\<version>\Browser\Neutral\WorkingFolder".
                    // If the app-data copy already produced it, the existing folder is backed up
                    // first and then overwritten by the copy.
                    string exportfolderpath = Path.Combine(tmpExportDataFolderPath, CDtIOUtility.GetVersionFolderName(), @"Browser\Neutral\WorkingFolder");

                    // すでにディレクトリが存在する場合は一旦バックアップを取る
                    if (Directory.Exists(exportfolderpath))
                    {
                        // バックアップ
                        CDtSettingLibDefines.BackupData(exportfolderpath);
                    }

                    // コピー実行
                    copyDirectoryExcludeIgnoreFiles(workingrootpath, srcpath, exportfolderpath);
                }
            }
            finally
            {
                // Copy failures returned by copyDirectoryExcludeIgnoreFiles are discarded here, so
                // they do not affect the export result.
                CDtSettingLibDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 除外対象のファイルを除くファイルを指定したディレクトリへコピーする。
        /// </summary>
        /// <param name="i_rootSrcpath">コピー先ルートディレクトリ名</param>
        /// <param name="i_srcpath">コピー元ディレクトリ名</param>
        /// <param name="i_dstpath">コピー先ディレクトリ
        /// コピー先ディレクトリがなかったら作成する。
        /// </param>
        public static Collection<string> copyDirectoryExcludeIgnoreFiles(string i_rootSrcPath, string i_srcPath, string i_dstPath)
        {
            // This is the public entry point. It starts with inclusion on; folders on the
            // exclusion lists switch it off for themselves and everything below them.
            try
            {
                CDtSettingLibDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                                                                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_rootSrcPath, i_srcPath, i_dstPath);

                // The returned list never contains duplicates. It is empty when nothing failed or
                // when a path argument is empty.
                return copyDirectoryExcludeIgnoreFiles(i_rootSrcPath, i_srcPath, i_dstPath, true);
            }
            finally
            {
                CDtSettingLibDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 除外対象のファイルを除くファイルを指定したディレクトリへコピーする。
        /// </summary>
        /// <param name="i_rootSrcpath">コピー先ルートディレクトリ名</param>
        /// <param name="i_srcpath">コピー元ディレクトリ名</param>
        /// <param name="i_dstpath">コピー先ディレクトリ
        /// コピー先ディレクトリがなかったら作成する。
        /// </param>
        /// <param name="i_include">コピーする場合はtrueを設定</param>
        private static Collection<string> copyDirectoryExcludeIgnoreFiles(string i_rootSrcPath, string i_srcPath, string i_dstPath, bool i_include)
        {
            // エラーになったファイル名のリスト作成
            Collection<string> failedFiles = new Collection<string>();

            // A null or empty path is logged and yields an empty list rather than an exception.
            if (string.IsNullOrEmpty(i_rootSrcPath) || string.IsNullOrEmpty(i_srcPath) || string.IsNullOrEmpty(i_dstPath))
            {
                CDtSettingLibDefines.Logger.LogError("path is null or empty.");
                return failedFiles;
            }

            // コピー対象
            DirectoryInfo srcFolder = new DirectoryInfo(i_srcPath);
            // コピー先
            DirectoryInfo dstFolder = new DirectoryInfo(i_dstPath);

            // コピー対象とするか
            bool tmpInclude = i_include;

            // コピー除外フォルダチェック
            if (!CDtSettingExport.checkCanIncludeFolder(i_rootSrcPath, i_srcPath))
            {
                // A false value is passed down to every subfolder, and nothing switches it back
                // on, so a whole excluded subtree is skipped except for the allowed files.
                tmpInclude = false;
            }

            if (!tmpInclude)
            {
                // Inherited exclusion is logged again for each subfolder as it is visited.
                CDtSettingLibDefines.Logger.LogComment(LOG_LEVEL_INFO, "exclude folder:[{0}]", i_srcPath);
            }

            // 配下ファイルコピー
            foreach (FileInfo srcFileInfo in srcFolder.GetFiles())
            {
                // A file is copied when its base name does not end with "_bak" and either the
                // folder is included and the name is not on the ignore list, or the folder is
                // excluded and the name is on the include list. For example, "DetailConfig.xml" is
                // copied even from "ErrorFiles", while "MainWindow.xml" is never copied. All name
                // matches ignore case.
                if (!Path.GetFileNameWithoutExtension(srcFileInfo.Name).EndsWith("_bak", StringComparison.OrdinalIgnoreCase)
                    && ((tmpInclude && (!(string.IsNullOrEmpty(srcFileInfo.Name))) && (!(IGNORE_FILE_LIST.Contains(srcFileInfo.Name, StringComparer.OrdinalIgnoreCase))))
                        || (!tmpInclude && (!(string.IsNullOrEmpty(srcFileInfo.Name))) && (INCLUDE_FILE_LIST_IN_IGNORE_FOLDER.Contains(srcFileInfo.Name, StringComparer.OrdinalIgnoreCase)))))
                {
                    // The destination folder is created only when a file is actually copied, so
                    // folders that yield no files leave no empty folder behind.
                    if (!dstFolder.Exists)
                    {
                        dstFolder.Create();
                    }

                    try
                    {
                        // Existing destination files are overwritten, so copying a second time
                        // into the same place replaces the earlier copy.
                        srcFileInfo.CopyTo(Path.Combine(dstFolder.FullName, srcFileInfo.Name), true);
                    }
                    catch (Exception ex)
                    {
                        // The failure is logged first; whether it is tolerated depends on where
                        // the source folder lies.
                        CDtSettingLibDefines.Logger.LogErrorException(ex);
                        CDtSettingLibDefines.Logger.LogComment(LOG_LEVEL_INFO, "failed setting file:[{0}]", srcFileInfo.FullName);

                        // 一時データのフォルダの場合はスキップしてリストに出力する
                        if (CDtSettingExport.isTemporaryDataFolder(i_rootSrcPath, srcFolder.FullName))
                        {
                            // A failure inside a temporary-data folder is recorded by its full
                            // source path, and the copy moves on to the next file.
                            if (!failedFiles.Contains(srcFileInfo.FullName))
                            {
                                failedFiles.Add(srcFileInfo.FullName);
                            }
                        }
                        else
                        {
                            // Anywhere else, the failure is rethrown and stops the whole recursive
                            // copy, including files not yet processed.
                            throw;
                        }
                    }
                }
                else
                {
                    // Skipped files are logged one by one at info level.
                    CDtSettingLibDefines.Logger.LogComment(LOG_LEVEL_INFO, "exclude setting file:[{0}]", srcFileInfo.FullName);
                }
            }

            // 下位ディレクトリコピー
            foreach (DirectoryInfo srcSubFolder in srcFolder.GetDirectories())
            {
                // The subfolder keeps its name under the destination and inherits the current
                // inclusion state.
                Collection<string> subFolderFailedFiles = CDtSettingExport.copyDirectoryExcludeIgnoreFiles(i_rootSrcPath, srcSubFolder.FullName, Path.Combine(dstFolder.FullName, srcSubFolder.Name), tmpInclude);
                // Child failures are merged into this level's list, and duplicate paths are
                // dropped.
                if ((subFolderFailedFiles != null) && (subFolderFailedFiles.Count > 0))
                {
                    foreach (string fileName in subFolderFailedFiles)
                    {
                        if (!failedFiles.Contains(fileName))
                        {
                            failedFiles.Add(fileName);
                        }
                    }
                }
            }

            // Callers receive the merged failures of this folder and all its subfolders.
            return failedFiles;
        }


        /// <summary>
        /// コピー対象のフォルダかどうかを判定する。
        /// </summary>
        /// <param name="i_rootSrcpath"></param>
        /// <param name="i_srcPath"></param>
        /// <returns></returns>
        private static bool checkCanIncludeFolder(string i_rootSrcPath, string i_srcPath)
        {
            // A folder is included unless its path exactly equals the root combined with an
            // ignore-list entry, "ExportedResources" or "Import". The match is exact, not a
            // prefix: "<root>\ErrorFiles\sub" is not matched here but inherits exclusion from its
            // parent during the recursion.
            bool isCopy = true;

            // 除外フォルダリストに該当する場合
            if (IGNORE_FOLDER_LIST.Any(folder => i_srcPath.Equals(Path.Combine(i_rootSrcPath, folder), StringComparison.OrdinalIgnoreCase)))
            {
                isCopy = false;
            }

            // エクスポートフォルダ配下
            string exportfolderpath = Path.Combine(i_rootSrcPath, "ExportedResources");
            // Exported resources are left out of the copy because copyResourceFiles rebuilds this
            // folder under the version folder afterwards.
            if (i_srcPath.Equals(exportfolderpath, StringComparison.OrdinalIgnoreCase))
            {
                isCopy = false;
            }

            // インポートフォルダ配下
            string importfolderpath = Path.Combine(i_rootSrcPath, "Import");
            // As with the other checks, only the folder directly under the root is tested; its
            // subfolders are excluded through inheritance.
            if (i_srcPath.Equals(importfolderpath, StringComparison.OrdinalIgnoreCase))
            {
                isCopy = false;
            }
            
            // Comparisons are ordinal and ignore case, so "IMPORT" under the root is excluded too.
            return isCopy;
        }


        /// <summary>
        /// 一時データ退避エラー許可対象のフォルダかどうかを判定する。
        /// </summary>
        /// <param name="i_rootSrcpath"></param>
        /// <param name="i_srcPath"></param>
        /// <returns></returns>
        private static bool isTemporaryDataFolder(string i_rootSrcPath, string i_srcPath)
        {
            // Unlike checkCanIncludeFolder, this is a prefix match, so every folder below the
            // listed one also counts as temporary data.
            bool isTmpDataFolder = false;

            // For a root "L:\app", a source "L:\app\Browser\Neutral\WorkingFolder\a" matches, so
            // copy failures there are tolerated.
            if (TEMPORARYDATA_FOLDER_LIST.Any(folder => i_srcPath.StartsWith(Path.Combine(i_rootSrcPath, folder), StringComparison.OrdinalIgnoreCase)))
            {
                isTmpDataFolder = true;
            }
            return isTmpDataFolder;
           
        }



        /// <summary>
        /// 外部リソースファイルのコピーを行う
        /// </summary>
        /// <param name="exportDataFolderPath">コピー先のルートパス</param>
        private static Collection<string> copyResourceFiles(string i_exportDataFolderPath, string i_version)
        {
            // Stays null when nothing failed or no entry uses ReferResource, so callers must check for null
            // as well as for an empty list.
            Collection<string> failedFiles = null;
            // For each replace-setting entry of kind ReferResource, the staged tree is searched
            // for a file whose name ends with the entry's FileName. The resources that file refers
            // to are copied into "<exportData>\<version>\ExportedResources".
            try
            {
                CDtSettingLibDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                                                                    "Argument1 = {0}", i_exportDataFolderPath);

                string exportedResourcesFolderPath = Path.Combine(i_exportDataFolderPath, i_version, "ExportedResources");
                foreach (CDtReplaceSettingInfo info in CDtReplaceSettingManager.Instance.ReplaceSettingInfoList)
                {
                    if (info.ReplaceKind == DtReplaceKind.ReferResource)
                    {
                        // The search covers the whole staged tree, so it also finds matching files
                        // outside the version folder.
                        string[] filePaths = Directory.GetFiles(i_exportDataFolderPath, "*" + info.FileName, SearchOption.AllDirectories);
                        // When no staged file matches, the entry is skipped silently.
                        if (filePaths.Length > 0)
                        {
                            // Only the first match is used; when several match, which one comes
                            // first depends on the order Directory.GetFiles returns.
                            Collection<string> failedFilesInFolder = CDtReplaceSettingManager.CopyResourceFiles(filePaths[0], exportedResourcesFolderPath, info);
                            if ((failedFilesInFolder != null) && (failedFilesInFolder.Count > 0))
                            {
                                // The list is created only when the first failure appears, which
                                // is why it stays null on success.
                                if (failedFiles == null)
                                {
                                    failedFiles = new Collection<string>();
                                }

                                foreach (string fileName in failedFilesInFolder)
                                {
                                    // The same failed path reported by several entries is listed
                                    // once.
                                    if (!failedFiles.Contains(fileName))
                                    {
                                        failedFiles.Add(fileName);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                // The end log writes the failure count, or "null" when nothing failed.
                CDtSettingLibDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", (failedFiles != null) ? failedFiles.Count.ToString(CultureInfo.InvariantCulture) : "null");
            }

            // Any exception from the search or the copy passes through unchanged after the end
            // log.
            return failedFiles;
        }

        /// <summary>
        /// settingファイルを書換える。
        /// </summary>
        /// <param name="i_exportDataFolderPath">コピー先のルートパス</param>
        private static void reWriteSettingFiles(string i_exportDataFolderPath)
        {
            // Unlike copyResourceFiles, every replace-setting entry is processed whatever its
            // kind, and each rewrites only the first staged file whose name ends with the entry's
            // FileName.
            try
            {
                CDtSettingLibDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}", i_exportDataFolderPath);

                // 対象のファイルを往復する
                foreach (CDtReplaceSettingInfo info in CDtReplaceSettingManager.Instance.ReplaceSettingInfoList)
                {
                    // The search is recursive over everything staged so far, so files added after
                    // this call are not rewritten.
                    string[] filePaths = Directory.GetFiles(i_exportDataFolderPath, "*" + info.FileName, SearchOption.AllDirectories);
                    if (filePaths.Length > 0)
                    {
                        // Entries with no matching staged file are skipped.
                        CDtReplaceSettingManager.Instance.ReWriteSettingFile(filePaths[0], null, info, false, DtImportMode.None);
                    }
                }
            }
            finally
            {
                // There is no catch, so a rewrite failure propagates to the exporting method.
                CDtSettingLibDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// エクスポート用設定ファイルを作成する。
        /// </summary>
        /// <param name="i_folderPath">出力先のパス</param>
        private static void createExportSettingFile(string i_folderPath, DtImportPolicy i_policy)
        {
            // The all-user path leaves the setting ID out, so SettingID is not assigned.
            createExportSettingFile(i_folderPath, i_policy, null);
        }

        /// <summary>
        /// エクスポート用設定ファイルを作成する。
        /// </summary>
        /// <param name="i_folderPath">出力先のパス</param>
        private static void createExportSettingFile(string i_folderPath, DtImportPolicy i_policy, string i_settingID)
        {
            // Before Save, the XML settings provider's ConfigPath is pointed at i_folderPath. The
            // file is therefore written into the staging folder and is archived with the data.
            try
            {
                CDtSettingLibDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_folderPath, i_policy);

                // 出力先の設定
                (ExportFileSettings.Default.Providers["Selnevel.elroVo.Common.SettingImportExportLib.Configuration.XmlSettingsProvider"] as XmlSettingsProvider).ConfigPath = i_folderPath;

                // exportファイル設定ファイルに保存する各情報を取得
                CIwProductInfo productInfo = CIwAppEnvironment.GetProductInfo();

                // The product version comes from CIwAppEnvironment, so the archive records the
                // version of the application that made it.
                ExportFileSettings.Default.MajorVersion = productInfo.MajorVersion;
                ExportFileSettings.Default.MinorVersion = productInfo.MinorVersion;
                ExportFileSettings.Default.Revision = productInfo.Revision;
                // The policy is stored as its integer value: Import for single-setting exports, or
                // whatever the caller passed for all-user exports.
                ExportFileSettings.Default.ImportPolicy = (int)i_policy;
                // This records the operating-system account name of the process running the
                // export.
                ExportFileSettings.Default.UserName = Environment.UserName;

                // SettingID is assigned only when given, so a call without it leaves whatever
                // value the shared Default instance already holds.
                if (!String.IsNullOrEmpty(i_settingID))
                {
                    ExportFileSettings.Default.SettingID = i_settingID;
                }

                // ファイル出力実行
                ExportFileSettings.Default.Save();
            }
            finally
            {
                // The end log runs in finally, even when Save fails.
                CDtSettingLibDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 出力データをエクスポートファイルとして作成する。
        /// </summary>
        /// <param name="i_dstFolderPath">作成先フォルダパス。</param>
        /// <param name="i_exportDataFolder">出力データフォルダ情報</param>
        private static void createExportFile(string i_dstFolderPath, DirectoryInfo i_exportDataFolder, int i_startIndex)
        {
            // The steps run in order: create the binder, add the files, then save it as
            // "tmpExport.iwb" in i_dstFolderPath. The using block disposes the binder even if
            // adding or saving fails.
            try
            {
                CDtSettingLibDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_dstFolderPath, (i_exportDataFolder != null) ? i_exportDataFolder.FullName : "null");

                // The binder is used only inside this using block.
                using (CDtBinder binder = new CDtBinder())
                {
                    // 保存
                    binder.Create();
                    // Every file under i_exportDataFolder is added, keyed by its path from
                    // i_startIndex onward.
                    CDtSettingExport.setFile(binder, i_exportDataFolder, i_startIndex);
                    // The file name is fixed, so a second export into the same folder overwrites
                    // the earlier archive.
                    binder.Save(Path.Combine(i_dstFolderPath, CDtSettingExport.TEMP_EXPORT_FILENAME));
                }
            }
            finally
            {
                CDtSettingLibDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// ディレクトリを読み込みセットする。
        /// </summary>
        /// <param name="i_binder">binderオブジェクト。</param>
        /// <param name="i_folder">フォルダオブジェクト</param>
        /// <param name="i_rootLength">ルートの長さ。</param>
        private static void setFile(CDtBinder i_binder, DirectoryInfo i_di, int i_storePathStartIndex)
        {
            // Recursive. Each file is stored under its full path cut at i_storePathStartIndex.
            // Both callers derive the index from the data folder, so every nested path is long
            // enough. Folders without files add no entries.
            try
            {
                CDtSettingLibDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                                                                "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_binder, i_di, i_storePathStartIndex);

                // ファイル設定
                foreach (FileInfo fi in i_di.GetFiles())
                {
                    // ファイル名を指定する
                    string storePath = fi.FullName.Substring(i_storePathStartIndex);

                    // バインダーにデータを追加
                    i_binder.SetFile(storePath, fi.FullName);
                }

                // 下位ディレクトリを往復する再帰処理
                foreach (DirectoryInfo di in i_di.GetDirectories())
                {
                    // The same start index is used at every depth, so the stored paths keep their
                    // subfolder names, such as "v1\Sub\a.xml".
                    setFile(i_binder, di, i_storePathStartIndex);
                }
            }
            finally
            {
                CDtSettingLibDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// パッケージファイルを移動する。
        /// </summary>
        /// <param name="i_srcFilePath">移動元ファイルパス。</param>
        /// <param name="i_destFilePath">移動先ファイルパス。</param>
        /// <param name="i_extension">拡張子。</param>
        private static void moveExportFile(string i_srcFilePath, string i_destFilePath, string i_extension)
        {
            // The extension is appended unless the destination already ends with it, compared
            // without regard to case. For example, "D:\out\backup.zip" becomes
            // "D:\out\backup.zip.iwdtsa", while "D:\out\a.IWDTSA" is kept. The source is copied,
            // not moved; the callers' cleanup removes it.
            try
            {
                CDtSettingLibDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_srcFilePath, i_destFilePath, i_extension);

                string targetPath = i_destFilePath;
                string targetExtension = Path.GetExtension(i_destFilePath);
                if (String.IsNullOrEmpty(targetExtension) || !(targetExtension.Equals(i_extension, StringComparison.CurrentCultureIgnoreCase)))
                {
                    targetPath = targetPath + i_extension;
                }

                string tmpFilePath = String.Empty;

                try
                {
                    // When the target already exists, the archive is first copied to a random
                    // "<number>.tmp" file in the same folder and then replaced onto the target.
                    // Otherwise it is copied directly.
                    if (File.Exists(targetPath))
                    {
                        //同一フォルダ内にランダムなファイル名で一時ファイル名を作成
                        Random ran = new Random();
                        // 存在しているか確認する
                        int suffix = ran.Next();
                        // テンポラリファイル作成
                        tmpFilePath = Path.GetDirectoryName(targetPath) + Path.DirectorySeparatorChar + suffix.ToString(CultureInfo.InvariantCulture) + Path.GetExtension(".tmp");
                        // Up to 30 more random names are tried while the current candidate already
                        // exists; after that the last candidate is used as it stands.
                        for (int i = 0; i < 30; i = i + 1)
                        {
                            // Path.GetExtension(".tmp") returns ".tmp", so each candidate looks
                            // like "D:\out\123456.tmp".
                            if (File.Exists(tmpFilePath))
                            {
                                suffix = ran.Next();
                                tmpFilePath = Path.GetDirectoryName(targetPath) + Path.DirectorySeparatorChar + suffix.ToString(CultureInfo.InvariantCulture) + Path.GetExtension(".tmp");
                            }
                            else
                            {
                                // The first name that does not exist is kept.
                                break;
                            }
                        }
                    }

                    // An empty temporary path means the target did not exist, so a plain
                    // overwriting copy is enough.
                    if (String.IsNullOrEmpty(tmpFilePath))
                    {
                        File.Copy(i_srcFilePath, targetPath, true);
                    }
                    else
                    {
                        File.Copy(i_srcFilePath, tmpFilePath, true);
                        // The archive goes to the temporary file first, and CIwFile.Replace then
                        // puts it in place of the existing target.
                        CIwFile.Replace(tmpFilePath, targetPath);
                    }
                }
                finally
                {
                    // The temporary file is deleted whether the copy succeeded or not. A deletion
                    // error is logged and not rethrown, so it cannot hide the outcome of the copy.
                    if (!String.IsNullOrEmpty(tmpFilePath))
                    {
                        // テンポラリファイルの削除
                        try
                        {
                            CDtIOUtility.DeleteFile(tmpFilePath, (MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name));
                        }
                        catch (Exception ex)
                        {
                            CDtSettingLibDefines.Logger.LogErrorException(ex);
                        }
                    }
                }

            }
            finally
            {
                // Exceptions from the copy or Replace propagate to the caller after this end log.
                CDtSettingLibDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 特別に退避する設定の退避処理。
        /// </summary>
        /// <param name="i_exportDataFolderPath">退避先ディレクトリパス</param>
        private static void exportSpecialSetting(string i_exportDataFolderPath, string i_version)
        {
            // There is no try block here, but both helpers catch their own exceptions, so this
            // step does not stop the export.
            CDtSettingLibDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

            // ツールバー表示設定
            Boolean isAddinToolBarChecked = CDtSettingExport.checkAddinToolBarSetting();
            // The XML is written under "<ExportData>\<version>\TempSpecialSetting".
            CDtSettingExport.createTempSpecialSetting(Path.Combine(i_exportDataFolderPath, i_version), isAddinToolBarChecked);

            CDtSettingLibDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 接続済みoﬃceツールバー設定確認
        /// </summary>
        /// <returns>接続状態の真偽値</returns>
        private static Boolean checkAddinToolBarSetting()
        {
            // False is the default and stays false when Office is missing, the loader check fails
            // or any call throws.
            Boolean isEnabled = false;

            try
            {
                CDtSettingLibDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                CDtOfficeToolbarStatus toolbarStatus = new CDtOfficeToolbarStatus();
                // The enabled state is read only after both the installation check and the loader
                // check pass.
                if (toolbarStatus.IsOfficeInstalled() && toolbarStatus.IsOtkLoaderCorrect())
                {
                    isEnabled = toolbarStatus.IsEnabled();
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and reported as false, not rethrown.
                CDtSettingLibDefines.Logger.LogErrorException(ex);
            }
            finally
            {
                CDtSettingLibDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "isEnabled=[{0}]", isEnabled);

            }

            // The value returned is the one written to the log just above.
            return isEnabled;
        }


        /// <summary>
        /// 特別に退避する設定の退避処理。
        /// </summary>
        /// <param name="i_exportDataFolderPath">退避先ディレクトリパス</param>
        /// <param name="i_isAddinToolBarChecked">ツールバー表示設定</param>
        private static void createTempSpecialSetting(string i_folderPath, Boolean i_isAddinToolBarChecked)
        {
            // Any failure, in creating the folder or saving the file, is logged and swallowed, so
            // the export continues without the special settings file.
            try
            {
                CDtSettingLibDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // The folder is "<version folder>\TempSpecialSetting", created if missing; the
                // file inside is "TempSpecialSetting.xml".
                string settingFolderPath = Path.Combine(i_folderPath, "TempSpecialSetting");

                // フォルダ作成
                if (!Directory.Exists(settingFolderPath))
                {
                    Directory.CreateDirectory(settingFolderPath);
                }

                // The document has one root, "SpecialSettings", with a single child, for example
                // <IsAddInToolbarChecked>True</IsAddInToolbarChecked>.
                XmlDocument doc = new XmlDocument();

                // xml宣言
                XmlDeclaration declaration = doc.CreateXmlDeclaration("1.0", "utf-8", null);
                doc.AppendChild(declaration);

                // ルートノード
                XmlElement rootNode = doc.CreateElement("SpecialSettings");
                doc.AppendChild(rootNode);

                // ツールバー表示設定
                XmlNode isChecked = doc.CreateNode(XmlNodeType.Element, "IsAddInToolbarChecked", null);
                // Boolean.ToString yields "True" or "False".
                isChecked.InnerText = i_isAddinToolBarChecked.ToString();
                rootNode.AppendChild(isChecked);

                //XMLファイルを作成
                CIwFile.Save(doc, Path.Combine(settingFolderPath, "TempSpecialSetting.xml"));
            }
            catch (Exception exception)
            {
                CDtSettingLibDefines.Logger.LogErrorException(exception);
            }
            finally
            {
                CDtSettingLibDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #region フィールド

        /// <summary>
        /// Set by Initialize and returned by WorkFolderPath; it lies inside
        /// m_workFolderPathExportData.
        /// </summary>
        private string m_workFolderPath;
        /// <summary>
        /// The unique temp directory that Dispose deletes; it also receives the temporary archive.
        /// </summary>
        private string m_workFolderPathRoot;
        /// <summary>
        /// The "ExportData" folder under the root, which CreateExportFile stages and archives.
        /// </summary>
        private string m_workFolderPathExportData;
        /// <summary>
        /// The destination given to Initialize; moveExportFile may append ".iwdtsa" to it.
        /// </summary>
        private string m_exportFilePath;
        /// <summary>
        /// Written into the export settings file and used to choose the success message.
        /// </summary>
        private string m_settingID;
        /// <summary>
        /// The owner window for message boxes. It stays null until Initialize validates its
        /// arguments.
        /// </summary>
        private Window m_ownerWindow;

        // エクスポートファイル生成用フォルダーの名前
        private const string EXPORT_DATA_ROOT = "ExportData";
        // バインダーファイル一時保存用ファイル名。
        private const string TEMP_EXPORT_FILENAME = "tmpExport.iwb";

        /// <summary>
        /// Used only by ExportAllUserData to find where stored archive paths begin, which assumes
        /// its temp path contains "\elroVo\Export\ExportData".
        /// </summary>
        private const string EXPORT_DATA_ROOTPATH_SUBSTRING = @"\elroVo\Export\" + EXPORT_DATA_ROOT;
        /// <summary>
        /// Set in Initialize and used by CreateExportFile to locate
        /// "&lt;ExportData&gt;\&lt;version&gt;\ExportedResources".
        /// </summary>
        private string m_versionFolderName;

        // ログ出力レベル（情報）
        private const uint LOG_LEVEL_INFO = 2u;
        #endregion

        /// <summary>
        /// コピー除外対象ファイル
        /// </summary>
        private static string[] IGNORE_FILE_LIST = new string[]
                                                       {
                                                           "Annotation.xml", "AddressBar.xml", "CacheManage.xml",
                                                           "HotFolderList.xml", "InputBarList.xml", "MainWindow.xml",
                                                           "MemoDialog.xml", "SearchPane.xml", "SearchHistory.xml",
                                                           "SearchWindow.xml", "DBFile.dat", "CacheDBFile.dat",
                                                           "ExPluginUpgradeStatus.xml", "elroVo.FontCache.txt","SelectPrinterInfo.xml",
                                                           "FavoritePrintTemplateHistory.xml","DocMonitorUISetting.xml","ImportLog.xml", "NewDocLog.xml","PrinterMonitorUISetting.xml","TempFaxDestinationList.xml",
                                                           "TempComponentUpgradeStatus.xml","VariableEditor.config","LayoutEditor.xml","ESealImpression.xml","StampImpression.xml","RecipientListDialog.xml","InputFileNameDialog.xml","DBManagerTempComponentUpgradeStatus.xml",
                                                           "JobInfo.xml","UserOperation.xml","IntegrateEditor.config","BlackOut.xml","Detail.xml","VariableSettings.xml","SettingImportStatus.xml","FeederWindow.xml","FeederRefHistory.xml","RecentlyOpenedFileList.xml",
                                                           "JumpList.xml","TempImportStatus.xml","TempImportStatusApp.xml","UserBinderSettings.xml","EditPreviewWindow.xml","ImageSettings.xml","CategoryLastSearchCondition.xml","StandardEdition.xml","LiteEdition.xml","AutoExecutionLog.xml","DocMonitorUISetting.xml"
                                                        };

        /// <summary>
        /// コピー除外対象フォルダ(言語フォルダ以下は対象外)。
        /// </summary>
        private static string[] IGNORE_FOLDER_LIST = new string[]
                                                         {
                                                             @"Browser\Neutral\CheckoutFolder", @"DBManager\Neutral", @"ErrorFiles",
                                                             @"Plugin\SMB\Neutral", @"Browser\Neutral\FaxLibrary\Import", @"PrinterCacheManager\Neutral"
                                                         };

        /// <summary>
        /// 除外フォルダ内でコピー対象のファイル
        /// </summary>
        private static string[] INCLUDE_FILE_LIST_IN_IGNORE_FOLDER = new string[]
                                                         {
                                                             @"DetailConfig.xml"
                                                         };

        /// <summary>
        /// 一時データ退避エラー許可対象フォルダ
        /// </summary>
        private static string[] TEMPORARYDATA_FOLDER_LIST = new string[]
                                                         {
                                                             @"Browser\Neutral\WorkingFolder"
                                                         };
    }
}
