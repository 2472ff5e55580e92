/*
 * Hosts and tracks the editor windows of the editor process. An open request is checked against
 * the launch license and against any preview still being edited. It then reuses or creates a
 * document model wrapper, builds and initializes a CDtEditorWrapper, and adds it to a list that
 * every member guards with the shared static lock. Close, save and download callbacks from each
 * editor come back through the same manager, which keeps model wrappers, check-out items, the
 * browser file list and a named system mutex in step with the editors still open. An IPC remoting
 * channel opened in the constructor lets other processes list the editors and import documents
 * into them. Broadcasts such as device-setting changes, session switches, close-all and
 * session-ending checks all walk the same list.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using System.Security.AccessControl;
using System.Security.Permissions;

using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.Exception;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Editor.Integrate.CommonProcessor;
using Selnevel.elroVo.Editor.Integrate.Editor;
using Selnevel.elroVo.Editor.Integrate.Editor.Plugin;
using Selnevel.elroVo.Editor.Integrate.Editor.View;
using Selnevel.elroVo.Editor.Integrate.DocumentImport;
using Selnevel.elroVo.Editor.Integrate.DocumentModel;
using Selnevel.elroVo.Editor.Integrate.CommonUI.Internal;
using Selnevel.elroVo.Editor.Integrate.Preview;
using Selnevel.elroVo.Browser.BrowserLib;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.Common.Utility;
using Selnevel.elroVo.License.LicenseManager;
using Selnevel.elroVo.TaskTray.Utility;
using Selnevel.elroVo.Common.Configuration;
using Selnevel.elroVo.Common.PrinterCacheManager;
using static Selnevel.elroVo.Editor.Integrate.EditorProcess.CDtDefines;

#pragma warning disable 0649

namespace Selnevel.elroVo.Editor.Integrate.EditorProcess
{
    /// <summary>
    /// エディタマネージャークラス
    /// </summary>
    public class CDtEditorManager : IDisposable
    {
        /// <summary>
        /// Name of the named system mutex. CreateIsOpenEditorMutex opens it with a zero-timeout
        /// wait, so only the process that takes it first holds it while editors are open.
        /// </summary>
        private const string IS_OPEN_EDITOR_MUTEX_NAME = "elroVo.Integrate.EditorProcess.Editor";

        /// <summary>
        /// Base name of the IPC import port. initializeRemoteImport appends the current process ID,
        /// so each editor process listens on its own port.
        /// </summary>
        private const string REMOTE_IMPORT_PORT_NAME = "elroVo.Editor.Integrate.EditorProcess";

        /// <summary>
        /// Prefix for log method names, used by the static members and the nested class, which have
        /// no instance to call GetType() on, and by a few instance methods as well.
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtEditorManager";

        /// <summary>
        /// エディタークラスのインスタンスのリスト
        /// </summary>
        private List<CDtEditorWrapper> m_editorList;

        /// <summary>
        /// エディタークラスのインスタンスリストのロックオブジェクト
        /// </summary>
        private static readonly object s_editorListLock = new object();

        /// <summary>
        /// プロセスがエディタを開いているかのミューテックスオブジェクト
        /// </summary>
        private static Mutex s_isOpenEditorMutex = null;

        /// <summary>
        /// 開放されたか
        /// </summary>
        private bool m_disposed;

        /// <summary>
        /// リモートインポートサーバチャンネル
        /// </summary>
        private IpcServerChannel m_importServerChannel;

        /// <summary>
        /// リモートインポートオブジェクト
        /// </summary>
        private CDtImportRemoteObject m_importRemoteObject;

        /// <summary>
        /// Set true only while CloseEditorAll runs. OnClosed skips its cleanup then, because the
        /// close-all loop calls onClosedWork itself after each successful Close and the cleanup
        /// must not run twice for one editor.
        /// </summary>
        private bool m_ClosingMySelf = false;

        # region UT用オールクローズ判定

        /// <summary>
        /// エディタが開いているかを取得する
        /// </summary>
        public bool IsOpenedEditor
        {
            // Counts silent-launch editors too. onClosedWork relies on this so the mutex is
            // released only when no editor of any kind remains.
            get
            {
                if(GetEditorCountContainsSilent() > 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
           }
        }

        /// <summary>
        /// エディタが開いているか(開こうとしているか？）
        /// </summary>

        internal bool IsOpeningEditor
        {
            // Set true at the start of OpenEditor and reset in both its catch and finally, so it
            // reads false again once OpenEditor has returned or thrown.
            get;
            private set;
        }

        /// <summary>
        /// Records whether the beginner manual has already been offered, using a marker file under
        /// the local app data folder. The answer is read from disk once and then cached in a static
        /// field for the rest of the process.
        /// </summary>
        internal static class CDtFirstLaunchEditorManager
        {
            /// <summary>
            /// Null until first read. RequestOpenManualBeginners sets it to false, so later
            /// launches in the same process skip the manual even if writing the marker file fails.
            /// </summary>
            private static bool? s_IsFirstLaunch;

            /// <summary>
            /// Cached marker file path, built on first use by FirstLaunchCheckFilePath.
            /// </summary>
            private static string s_FirtLaunchCheckFilePath;

            internal static bool IsFirstLaunch
            {
                get
                {
                    bool tempIsFirstLaunch = false;
                    // A null cache triggers the single disk check. Any cached value other than
                    // true, including a false set by RequestOpenManualBeginners, reads as false.
                    if(s_IsFirstLaunch == null)
                    {
                        s_IsFirstLaunch = getIsFirstLaunch();
                    }

                    if (s_IsFirstLaunch == true)
                    {
                        tempIsFirstLaunch = true;
                    }
                    else
                    {
                        tempIsFirstLaunch = false ;
                    }
                    return tempIsFirstLaunch;
                }
            }

            private static string FirstLaunchCheckFilePath
            {
                get
                {
                    // Built only once: the neutral-locale local app data folder for the integrate
                    // editor, combined with the marker file name.
                    if(string.IsNullOrEmpty(s_FirtLaunchCheckFilePath))
                    {
                        s_FirtLaunchCheckFilePath = System.IO.Path.Combine(CIwAppEnvironment.GetLocalAppDataPath("IntegrateEditor", LocaleType.Neutral), "CompleteOpenBeginnersManualLite.ini");
                    }
                    return s_FirtLaunchCheckFilePath;
                }
            }

            //中小向けで初回起動だった場合にマニュアル（初級編）を開く
            internal static void RequestOpenManualBeginners(CDtStartupInformation io_StartupInformation)
            {
                // Only a Preview command is rewritten into an Open of the beginner manual. Other
                // commands keep their settings, but the finally block still writes the marker, so
                // the manual is offered on the first launch at most.
                try
                {
                    Logger.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(), null);

                    // Cleared before anything else, so IsFirstLaunch returns false afterwards even
                    // if the rewrite below throws.
                    s_IsFirstLaunch = false;
                    if (io_StartupInformation.CommandType == DtCommandType.Preview)
                    {
                        string tempBeginnerManualPath = CDtCommonDefines.ManualBeginnersLiteFilePath;
                        // If the manual file is missing, the Preview request goes on unchanged and
                        // only an error is logged.
                        if (System.IO.File.Exists(tempBeginnerManualPath))
                        {
                            // The startup information is changed in place, so the calling
                            // OpenEditor continues with the manual as its document. Annotation
                            // mode and a local launch type are set, and the DMS data is dropped
                            // because the manual is a plain local file.
                            io_StartupInformation.StartModeKey = "Annotation";
                            io_StartupInformation.LaunchType = DtLaunchType.LocalByLocalRefresh;
                            io_StartupInformation.CommandType = DtCommandType.Open;
                            io_StartupInformation.OpenFilePath = tempBeginnerManualPath;
                            io_StartupInformation.DMSFileData = null;
                        }
                        else
                        {
                            Logger.LogError("ManualBeginnersLiteFilePathにファイルが存在しない");
                        }
                    }
                }
                finally
                {
                    // The marker is written in finally, so even a failed or skipped rewrite counts
                    // as the first launch being done. An existing marker is left untouched.
                    if (!System.IO.File.Exists(FirstLaunchCheckFilePath))
                    {
                        try
                        {
                            string tempFolderPath = System.IO.Path.GetDirectoryName(FirstLaunchCheckFilePath);
                            // The app data subfolder may not exist on a fresh profile, so it is
                            // created before the file.
                            if (!System.IO.Directory.Exists(tempFolderPath))
                            {
                                System.IO.Directory.CreateDirectory(tempFolderPath);
                            }
                            // The file is created and closed first, then overwritten with one line
                            // of UTF-16LE text. Later checks look only at whether the file exists,
                            // never at what it contains.
                            System.IO.File.Create(FirstLaunchCheckFilePath).Close();
                            using (var tempStreamWriter = new System.IO.StreamWriter(FirstLaunchCheckFilePath, false, System.Text.Encoding.GetEncoding("utf-16LE")))
                            {
                                tempStreamWriter.WriteLine("First Launched.");
                            }
                        }
                        catch (Exception e)
                        {
                            // A failure to write the marker is only logged. The in-memory flag is
                            // already false, but a later process may offer the manual again.
                            Logger.LogErrorException(e);
                        }
                    }
                    Logger.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName());
                }
            }

            /// <summary>
            /// Returns true only when the marker file is absent. The nullable return is never null
            /// here.
            /// </summary>
            private static bool? getIsFirstLaunch()
            {
                bool? tempIsFirstLaunch = false;

                Logger.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName());

                if (System.IO.File.Exists(FirstLaunchCheckFilePath))
                {
                    tempIsFirstLaunch = false;
                }
                else
                {
                    tempIsFirstLaunch = true;
                }
                return tempIsFirstLaunch;
            }
        }

        # region Application取得プロパティ

        public static CDtDesktopDocumentModelWrapperManager ModelWrapperManager
        {
            get
            {
                // Null when the current WPF Application is not a CDtEditorProcessMain. OpenEditor,
                // GetEditorOpened and the finally block of OpenEditor use it without a null check,
                // so they need that application type.
                return (Application.Current as CDtEditorProcessMain)?.ModelWrapperManager;
            }
        }

        public static CDtEditorPreviewManager EditorPreviewManager
        {
            get
            {
                // Same lookup for the preview manager. setPageIndex and isCheckEditPreview read
                // its preview data through it.
                return (Application.Current as CDtEditorProcessMain)?.EditorPreviewManager;
            }
        }

        #endregion

        #region イベント
        /// <summary>
        /// A plain settable delegate property, so assigning it replaces any earlier handler.
        /// OnLaunched forwards each editor's launch notice to it.
        /// </summary>
        public EventHandler Launched { get; set; }

        /// <summary>
        /// Invoked by onClosedWork with a null sender and null args after each editor's cleanup,
        /// whether that cleanup succeeded, failed or returned early.
        /// </summary>
        public EventHandler Closed { get; set; }
        #endregion
        # endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtEditorManager()
        {
            // The list starts empty and the flags start false. The constructor then opens the IPC
            // import channel; that step rethrows on failure, so construction fails without its
            // remote import endpoint.
            m_editorList = new List<CDtEditorWrapper>();
            m_disposed = false;
            m_ClosingMySelf = false;
            IsOpeningEditor = false;

        
            // リモートインポート 初期化
            initializeRemoteImport();
        }

        #region エディタの生成・監視

        /// <summary>
        /// ランチャーからのエディタ起動要求を処理する
        /// </summary>
        /// <param name="startupInformation">起動情報</param>
        /// <param name="i_saveFilePath">保存指定ファイルパス</param>
        /// <param name="i_previewWindow">プレビュー処理を行ったWindow</param>
        /// <returns>処理結果情報</returns>
        public CDtIpcResultData OpenEditor(CDtStartupInformation startupInformation, string i_saveFilePath, DtPreviewWindow i_previewWindow)
        {
            // Public entry point. It passes false for the license flag, so the launch license is
            // checked when no visible editor is open yet.
            return OpenEditor(startupInformation, i_saveFilePath, i_previewWindow, false);
        }

        /// <summary>
        /// Returns true without any check when a license is already held, when the launch is
        /// silent, or when a visible editor is already open. Only the first visible editor of the
        /// process triggers the check. For example, false, false, 0 asks the license manager, while
        /// false, false, 2 returns true at once.
        /// </summary>
        private static bool isValidLicense(bool aquiredLicenseForLaunchEditor, bool isSilentLaunch, int editorCount, ref CDtLicenseInfomation licenseInfomation)
        {
            bool result = true;

            try
            {
                Logger.LogLocalFunctionStart($"{MethodBase.GetCurrentMethod().DeclaringType.Name}.{MethodBase.GetCurrentMethod().Name}",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
                     aquiredLicenseForLaunchEditor, isSilentLaunch, editorCount);

                //ライセンスチェック( 既にライセンスを取得している場合は(Deskからの連続起動)、再度ライセンスチェックは行わない。)
                if (!aquiredLicenseForLaunchEditor)
                {
                    if (!isSilentLaunch && editorCount == 0)
                    {
                        // On failure the license manager fills licenseInfomation, and OpenEditor
                        // turns its MessageId and ErrorCode into the failure result.
                        result = CDtEditorProcessLicenseManager.IsValidLicense(DtEditorProcessLicenseType.LaunchEditor, ref licenseInfomation, true);
                    }
                }
                return result;
            }
            finally
            {
                Logger.LogLocalFunctionEnd($"{MethodBase.GetCurrentMethod().DeclaringType.Name}.{MethodBase.GetCurrentMethod().Name}",
                    "Return = {0} : Result1 = {1}", result, licenseInfomation);
            }
        }

        /// <summary>
        /// ランチャーからのエディタ起動要求を処理する
        /// </summary>
        /// <param name="startupInformation">起動情報</param>
        /// <param name="i_saveFilePath">保存指定ファイルパス</param>
        /// <param name="i_previewWindow">プレビュー処理を行ったWindow</param>
        /// <param name="aquiredLicenseForLaunchEditor">ライセンス確保済み（true=確保済み）</param>
        /// <returns>処理結果情報</returns>
        internal CDtIpcResultData OpenEditor(CDtStartupInformation startupInformation, string i_saveFilePath, DtPreviewWindow i_previewWindow, bool aquiredLicenseForLaunchEditor)
        {
            if (!startupInformation.IsSilentLaunch)
            {
                Logger.LogPerformance("#MeasuringPoint_StartOpenEditor");
            }

            // This default result is returned unchanged on the success paths, including when an
            // existing editor is only activated.
            CDtIpcResultData resultData = new CDtIpcResultData();

            CDtDesktopDocumentModelWrapper wrapper = null;

            // Holds a wrapper removed from the model manager because it points at a different file
            // than the one requested. The finally block deletes it once the new editor is set up
            // or the open has failed.
            CDtDesktopDocumentModelWrapper beforeWrapper = null;

            CDtEditorWrapper editorWrapper = null;

            try
            {

                # region UT用オールクローズ判定
                // Reset in both catch and finally, so observers see true only while this call is
                // in progress.
                IsOpeningEditor = true;
                # endregion
                if (startupInformation?.IsSilentLaunch == false)
                {
                    Logger.LogCommand($@"CDtEditorManager.{ CIwLogger.GetMethodName() }",
                        @"{0},{1}",
                        startupInformation.LaunchType,
                        startupInformation.CommandType);
                }

                Logger.LogFunctionStart($@"CDtEditorManager.{ CIwLogger.GetMethodName() }",
                    @"Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
                    startupInformation,
                    i_saveFilePath,
                    i_previewWindow);

                Logger.LogPerformance("Initialization start IntegrateEditorProcess");
                #region ライセンスチェック

                CDtLicenseInfomation licenseInfomation = new CDtLicenseInfomation();
                // The count passed here ignores silent editors, so a background silent editor does
                // not exempt the next visible launch from the license check.
                bool isValid = isValidLicense(
                    aquiredLicenseForLaunchEditor,
                    startupInformation.IsSilentLaunch,
                    getEditorCountIgnoreSilent(),
                    ref licenseInfomation);

                #endregion

                // When the license is invalid, nothing is created, no mutex is taken and the list
                // is untouched.
                if (isValid)
                {
                    # region 初回起動時のマニュアル起動対応
                    // Runs before the model is fetched because it may change the command and open
                    // path to the beginner manual. It may also replace the save path used below.
                    checkFirstLaunch(startupInformation, ref i_saveFilePath);
                    # endregion

                    # region ドキュメントモデルの取得

                    if (DtCommandType.Open == startupInformation.CommandType)
                    {
                        // An Open for a document the preview is still editing is refused with
                        // MG_PRV_0004 and a browser error code, rather than opening the same
                        // document twice.
                        bool isEditPreview = isCheckEditPreview(startupInformation, i_saveFilePath);

                        if (isEditPreview)
                        {
                            resultData = getFailureResult(resultData, "MG_PRV_0004", CDtBrowserErrorCodeManager.Instance.GetProperty("011"));
                            return resultData;
                        }

                        // The manager may hand back an existing wrapper. Its usage mode tells
                        // whether it already belongs to an editor or comes from a preview.
                        wrapper = getModelWrapperForOpenEditor(startupInformation, i_saveFilePath, i_previewWindow);

                        // 起動要求回数取得
                        if (wrapper.DocumentUsageMode.Equals(DtDocumentUsageMode.Editor))
                        {
                            // If an editor already shows this model, it is brought to the front
                            // instead of opening a second one. A None result means no editor in
                            // the list owns the model, so opening goes on.
                            CDtIpcResultData activateResultData = tryActivateEditor(wrapper);

                            if (activateResultData.Result == DtResultType.Success)
                            {
                                // アクティベートで終了
                                return resultData;
                            }
                            else if (activateResultData.Result == DtResultType.Failure)
                            {
                                // アクティベート失敗
                                resultData = activateResultData;
                                // An activation failure is returned as is, carrying MG_FLV_0331
                                // from tryActivateEditor.
                                return resultData;
                            }
                        }

                        // A reused wrapper whose path differs from the requested open path is
                        // swapped. It is removed from the manager and kept in beforeWrapper, and a
                        // fresh wrapper is fetched and marked Preview, so the page and
                        // preview-close steps below still run for it.
                        if (wrapper != null && wrapper.DocumentFilePath != null && !wrapper.DocumentFilePath.Equals(startupInformation.OpenFilePath))
                        {
                            if (ModelWrapperManager.RemoveFromList(wrapper))
                            {
                                beforeWrapper = wrapper;
                                wrapper = getModelWrapperForOpenEditor(startupInformation, i_saveFilePath, i_previewWindow);
                                wrapper.DocumentUsageMode = DtDocumentUsageMode.Preview;
                            }
                            else
                            {
                                // If removal fails, the old wrapper stays in use for this editor
                                // and only an error is logged.
                                Logger.LogError("DocumentModelWrapper remove failed. Path={0}", wrapper.DocumentFilePath);
                            }
                        }
                    }
                    else
                    {
                        // The empty model for commands other than Open is built on the application
                        // dispatcher thread.
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            wrapper = new CDtDesktopDocumentModelWrapper(DtPreviewWindow.MainWindow);
                        }
                        );

                        // Marking the empty model as Editor means the preview page lookup and the
                        // preview cancel below are skipped for non-Open commands.
                        wrapper.DocumentUsageMode = DtDocumentUsageMode.Editor;
                    }
                    # endregion

                    # region ドキュメントモデル ネットワーク変更通知の登録
                    // Registers the model for device capability change notices only when the
                    // application has a setting change manager. Without one, the model is not
                    // registered.
                    registNotifyChangedDeviceCapabilities(wrapper);
                    # endregion

                    # region 起動時のページの取得
                    // Captured before the mode is overwritten with Editor. The start page and the
                    // preview close both depend on whether the model came from a preview, and on
                    // which window showed it.
                    DtDocumentUsageMode ___DocumentUsageMode = wrapper.DocumentUsageMode;
                    DtPreviewWindow ___PreviewWindowType = wrapper.PreviewWindowType;
                    setPageIndex(ref startupInformation, ___DocumentUsageMode);
                    #endregion

                    # region エディタの起動
                    // From here on the model belongs to an editor, whatever mode it had before.
                    wrapper.DocumentUsageMode = DtDocumentUsageMode.Editor;
                    editorWrapper = new CDtEditorWrapper();
                    //イレース（起動時）を呼ぶため、wrapperをセットした後に読んで下さい。
                    startupInformation.ShowSplash = getShowSplash(aquiredLicenseForLaunchEditor);
                    // Loads plugins and wires this manager's callbacks into the editor wrapper
                    // before Initialize, so they are in place while it runs.
                    initializeEditorWrapper(editorWrapper, wrapper, startupInformation);

                    // エディタ起動時の排他処理を実施(※プレビューのクローズ処理より先に実施すること)
                    CreateIsOpenEditorMutex();

                    // Added under the shared lock. From now on this editor counts for license,
                    // splash, close-all and import decisions, even before Open has finished.
                    lock (s_editorListLock)
                    {
                        m_editorList.Add(editorWrapper);
                    }

                    # endregion

                    # region プレビュー画面 終了処理

                    // Only a model that came from a preview needs that preview closed, which is
                    // done after the mutex is taken as the comment above requires.
                    if (DtDocumentUsageMode.Preview.Equals(___DocumentUsageMode))
                    {
                        // プレビュー画面を終了(非同期で行う)
                        cancelPreview(beforeWrapper, startupInformation, ___PreviewWindowType);
                    }
                    #endregion

                    // Open receives the four handlers that feed launch, close, save and download
                    // notices from this editor back into the manager.
                    editorWrapper.Open(OnLaunched, OnClosed, OnSaved, OnDownloaded);
                }
                else
                {
                    // A license failure without a MessageId returns the default result with no
                    // error fields set.
                    if (!string.IsNullOrEmpty(licenseInfomation.MessageId))
                    {
                        resultData = getFailureResult(resultData, licenseInfomation.MessageId, licenseInfomation.ErrorCode);
                    }
                }
                return resultData;
            }
            catch (Exception e)
            {
                # region UT用オールクローズ判定
                IsOpeningEditor = false;
                # endregion
                Logger.LogErrorException(e);
                // If the editor wrapper was already created, onClosedWork removes it from the
                // list, releases the mutex when nothing is open and may shut the process down, so
                // a failed open leaves no registered editor behind.
                if (editorWrapper != null)
                {
                    onClosedWork(editorWrapper, startupInformation.DMSFileData);
                }
                // Any exception becomes a generic open failure, MG_FLV_0019 with browser error
                // code 003, so the caller always gets a result rather than an exception.
                resultData = getFailureResult(resultData, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("003"));

                return resultData;
            }
            finally
            {
                # region UT用オールクローズ判定
                IsOpeningEditor = false;
                # endregion
                // The replaced wrapper is deleted only here, after the new editor has started or
                // failed, using the usage mode it still carries.
                if (beforeWrapper != null)
                {
                    ModelWrapperManager.Delete(beforeWrapper, beforeWrapper.DocumentUsageMode);
                }

                Logger.LogFunctionEnd($@"CDtEditorManager.{ CIwLogger.GetMethodName() }",
                    @"Return = {0}",
                    resultData.Result);
            }
        }

        /// <summary>
        /// A splash is shown only when this call acquired the license itself and no visible editor
        /// is open. For example, flag false with zero visible editors gives true, while any open
        /// visible editor or a pre-acquired license gives false.
        /// </summary>
        private bool getShowSplash(bool aquiredLicenseForLaunchEditor)
        {


            bool ret = false;

            //先行ライセンス確保時は、自身で確保していないので、スプラッシュを出さない
            if (!aquiredLicenseForLaunchEditor)
            {
                if ((getEditorCountIgnoreSilent() == 0))
                {
                    ret = true;
                }
            }
            return ret;
        }

        /// <summary>
        /// Applies only outside the standard edition, only to visible launches, and only while the
        /// marker file is absent. All three must hold.
        /// </summary>
        private static void checkFirstLaunch(CDtStartupInformation io_StartupInformation, ref string io_SaveFilePath)
        {
            //中小向けで初回起動だった場合にマニュアル（初級編）を開く
            if (!CDtCommonDefines.IsStandardEdition)
            {
                if (!io_StartupInformation.IsSilentLaunch)
                {
                    if (CDtFirstLaunchEditorManager.IsFirstLaunch)
                    {
                        CDtFirstLaunchEditorManager.RequestOpenManualBeginners(io_StartupInformation);
                        // The save path is set to the open path even when the command was not a
                        // Preview and was therefore not rewritten.
                        io_SaveFilePath = io_StartupInformation.OpenFilePath;
                    }
                }
            }
        }

#region 起動時のモデルを取得する

        private static CDtDesktopDocumentModelWrapper getModelWrapperForOpenEditor(CDtStartupInformation startupInformation, string i_saveFilePath, DtPreviewWindow i_previewWindow)
        {
            // The library path and document ID come from the DMS data through CDtDMSFileData
            // helpers, and the wrapper is requested in Editor mode.
            string filePath = startupInformation.OpenFilePath;
            string libraryFilePath = CDtDMSFileData.GetLibraryFilePath(startupInformation.DMSFileData);
            int t4DocumentID = CDtDMSFileData.GetT4DocumentID(startupInformation.DMSFileData);

            return ModelWrapperManager.GetWrapper(
                filePath,
                i_saveFilePath,
                libraryFilePath,
                t4DocumentID,
                DtDocumentUsageMode.Editor,
                i_previewWindow);
        }

#endregion

#region エラー返却情報を生成

        /// <summary>
        /// Mutates and returns the same result object, overwriting earlier error fields, setting
        /// the type to Error and clearing the inner exception.
        /// </summary>
        private static CDtIpcResultData getFailureResult(CDtIpcResultData resultData, string messageID, string errorCode)
        {
            resultData.Result = DtResultType.Failure;
            resultData.ErrorType = DtResultErrorType.Error;
            resultData.ErrorMessageID = messageID;
            resultData.ErrorCode = errorCode;
            resultData.InnerException = null;
            return resultData;
        }

#endregion

#region 起動しているプレビュー画面を閉じる

        /// <summary>
        /// プレビュー画面を終了
        /// </summary>
        /// <param name="i_beforeWrapper">開いているドキュメントモデル</param>
        /// <param name="i_startupInformation">起動情報</param>
        /// <param name="i_beforePreviewWindow">起動元のウィンドウ</param>
        private static void cancelPreview(
            CDtDesktopDocumentModelWrapper i_beforeWrapper,
            CDtStartupInformation i_startupInformation,
            DtPreviewWindow i_beforePreviewWindow)
        {
            try
            {
                Logger.LogPerformance("PreviewCancel START");
                // When the current thread matches DispatcherForBrowserWindowPreview, the cancel
                // runs directly. Otherwise it is invoked through that object, and a null value
                // skips the cancel.
                if (i_beforePreviewWindow == DtPreviewWindow.MainWindow)
                {
                    if (System.Threading.Thread.CurrentThread.Equals(CDtEditorProcessMain.DispatcherForBrowserWindowPreview))
                    {
                        EditorPreviewManager.CancelEventHandler(false);
                    }
                    else
                    {
                        CDtEditorProcessMain.DispatcherForBrowserWindowPreview?.Invoke(
                            new Action(() =>
                            {
                                EditorPreviewManager.CancelEventHandler(false);
                            })
                        );
                    }
                }
                else if (i_beforePreviewWindow == DtPreviewWindow.SearchWindow)
                {
                    // The search window may have no preview manager. Then no cancel runs, but the
                    // browser message below is still sent.
                    CDtEditorPreviewManager editorPreviewManagerForSearch = (Application.Current as CDtEditorProcessMain)?.EditorPreviewManagerForSearch;
                    if (editorPreviewManagerForSearch != null)
                    {
                        if (System.Threading.Thread.CurrentThread.Equals(CDtEditorProcessMain.DispatcherForSearchWindowPreview))
                        {
                            editorPreviewManagerForSearch.CancelEventHandler(false);
                        }
                        else
                        {
                            CDtEditorProcessMain.DispatcherForSearchWindowPreview?.Invoke(
                                new Action(() =>
                                {
                                    editorPreviewManagerForSearch.CancelEventHandler(false);
                                })
                            );
                        }
                    }
                }

                // Sends a VisibleAll message to the browser process for the replaced wrapper's
                // path when there was one, and for the requested path otherwise, along with the
                // originating window.
                CDtBrowserProcessManager.DisplayMessage(DtDisplayMessageType.VisibleAll,
                    i_beforeWrapper != null ? i_beforeWrapper.DocumentFilePath : i_startupInformation.OpenFilePath, i_beforePreviewWindow);
            }
            finally
            {
               Logger.LogPerformance("PreviewCancel END");
            }

        }

#endregion

#region プレビュー画面から起動要求があった場合、ページを切り替える

        /// <summary>
        /// Only preview-origin models shown in page preview or step-editing page view change the
        /// start page. SelectedPages holds one-based numbers, so a first selected page of 3 gives
        /// PageIndex 2. A missing or empty list, or a first value of 0 or below, leaves PageIndex
        /// as it was.
        /// </summary>
        private static void setPageIndex(ref CDtStartupInformation startupInformation, DtDocumentUsageMode documentUsageMode)
        {
            // 開こうとしているファイルがプレビュー画面情報をもっている場合
            if (DtDocumentUsageMode.Preview.Equals(documentUsageMode))
            {
                if (EditorPreviewManager.PreviewDataCache != null)
                {
                    if (EditorPreviewManager.PreviewDataCache.PreviewViewerType == DtPreviewViewerType.PagePreview ||
                        EditorPreviewManager.PreviewDataCache.PreviewViewerType == DtPreviewViewerType.StepEditingPage)
                    {
                        if (EditorPreviewManager.PreviewDataCache.SelectedPages != null &&
                            EditorPreviewManager.PreviewDataCache.SelectedPages.Count > 0 &&
                            EditorPreviewManager.PreviewDataCache.SelectedPages[0] > 0)
                        {
                            // プレビューで表示していたページから開く
                            startupInformation.PageIndex = EditorPreviewManager.PreviewDataCache.SelectedPages[0] - 1;
                        }
                    }
                }
            }
        }

#endregion

#region エディタの初期化実行

        /// <summary>
        /// エディタラッパーの初期化処理を実行する
        /// </summary>
        /// <param name="editorWrapper">エディタラッパー</param>
        /// <param name="modelWrapper">ドキュメントモデルラッパー</param>
        /// <param name="startupInformation">起動情報</param>
        [System.Security.SecurityCritical]
        private void initializeEditorWrapper(CDtEditorWrapper editorWrapper, CDtDesktopDocumentModelWrapper modelWrapper, CDtStartupInformation startupInformation)
        {
            // プラグインをロードする
            CDtEditorPluginLoader pluginLoader = new CDtEditorPluginLoader();
            // A new plugin loader is created and loaded for each editor, then handed to
            // Initialize.
            pluginLoader.Load();

            // These callbacks let the editor ask this manager to open another window, to message
            // the other editors, and to refresh printer information.
            editorWrapper.RequestCreateWindow = requestCreateWindow;
            editorWrapper.RequestCommunicationEditor = RequestCommunicationEditor;
            editorWrapper.RequestUpdatePrintersCallback = RequestUpdatePrinters;
            editorWrapper.Initialize(modelWrapper, startupInformation, pluginLoader);
        }

#endregion

#region 起動要求回数取得
        /// <summary>
        /// Under the list lock, finds the first editor whose model equals the given wrapper.
        /// Activate's result maps to Success, or to Failure with MG_FLV_0331, and None is returned
        /// when no editor matches.
        /// </summary>
        private CDtIpcResultData tryActivateEditor(CDtDesktopDocumentModelWrapper i_wrapper)
        {
            CDtIpcResultData resultData = new CDtIpcResultData();
            resultData.Result = DtResultType.None;
            lock (s_editorListLock)
            {
                foreach (CDtEditorWrapper editor in m_editorList)
                {
                    if (editor.DocumentModelWrapper.Equals(i_wrapper))
                    {
                        if(editor.Activate())
                        {
                            resultData.Result = DtResultType.Success;
                        }
                        else
                        {
                            resultData.Result = DtResultType.Failure;
                            resultData.ErrorType = DtResultErrorType.Error;
                            resultData.ErrorMessageID = "MG_FLV_0331";
                            resultData.InnerException = null;
                        }
                        break;
                    }
                }
            }

            return resultData;
        }
#endregion

#region ドキュメントモデル ネットワーク変更通知の登録

        private static void registNotifyChangedDeviceCapabilities(CDtDesktopDocumentModelWrapper i_wrapper)
        {
            // Null when the application is not a CDtEditorProcessMain or has no setting change
            // manager; the registration is then skipped.
            CDtSettingChangeManager settingChangeManager = (Application.Current as CDtEditorProcessMain)?.SettingChangeManager;
            if (settingChangeManager != null)
            {
                i_wrapper.RegistNotifyChangedDeviceCapabilities(settingChangeManager.NotifyChangedDeviceCapabilities);
            }
        }

#endregion

#region イベント

        /// <summary>
        /// Forwards the editor's launch notice to whatever handler is assigned to Launched at that
        /// moment.
        /// </summary>
        private void OnLaunched(object sender, EventArgs e)
        {
            if(Launched != null)
            {
                Launched(sender, e);
            }
        }

        private void OnClosed(object sender, CDtDMSFileData dmsFileData)
        {
            // Ignored while CloseEditorAll is running. Otherwise the sender is mapped back to its
            // wrapper, which gives null when that editor is no longer in the list.
            if (!m_ClosingMySelf)
            {
                onClosedWork(getEditorWrapper(sender as CDtEditor), dmsFileData);
            }
        }


        
        /// <summary>
        /// Cleanup for one closed editor. It deletes the model, removes check-out items, refreshes
        /// the browser list for library files and stops the editor dispatcher. The finally block
        /// always removes the wrapper from the list, releases the mutex when no editor is left,
        /// raises Closed and asks the application to shut down the editor process.
        /// </summary>
        private void onClosedWork(CDtEditorWrapper editorWrapper, CDtDMSFileData dmsFileData)
        {
            try
            {
                Logger.LogFunctionStart($"{GetType().Name}.{CIwLogger.GetMethodName()}",
                    "Argument1 = {0} : Argument2 = {1}",
                    editorWrapper,
                    dmsFileData);

                // Flushes the log first, so entries from the editor session are written before its
                // cleanup starts.
                CIwLogManager.LogFlush();

                CDtLibraryFileData libraryFileData = null;
                if (dmsFileData != null)
                {
                    libraryFileData = dmsFileData.LibraryFileData;
                }

                // A null wrapper returns early, but the finally block still runs, raising Closed
                // and requesting the process shutdown.
                if (editorWrapper == null)
                {
                    Logger.LogError("Editor Wrapper is Null");
                    return;
                }

                if (editorWrapper.DocumentModelWrapper != null)
                {
                    // The save path is read before the model is deleted, because the check-out
                    // item to remove is located from it.
                    string saveFilePath = editorWrapper.DocumentModelWrapper.SaveFilePath;
                    ModelWrapperManager?.Delete(editorWrapper.DocumentModelWrapper, DtDocumentUsageMode.Editor);

                    if (libraryFileData != null && libraryFileData.Locations.Count > 0)
                    {
                        // Only the first library location and the root location are used for
                        // check-out cleanup.
                        CDtBrowserFileUtility.DeleteCheckOutFolderItem(saveFilePath, libraryFileData.Locations[0], libraryFileData.RootLibraryLocation);
                    }
                }

                if (libraryFileData != null && libraryFileData.Locations != null && libraryFileData.Locations.Count > 0)
                {
                    // The browser file list is refreshed only when a browser process is running,
                    // so a closed library document shows its current state there.
                    if (CDtBrowserProcessManager.IsRunningBrowserProcess())
                    {
                        CDtBrowserProcessManager.AutoUpdateFileListView(libraryFileData.Locations[0], DtAutoUpdateType.Editor);
                    }
                }

                // Finish and the dispatcher shutdown run only while the editor dispatcher is still
                // alive. A dispatcher that has started or finished shutting down is left alone.
                if (editorWrapper.EditorDispatcher != null &&
                    ((!editorWrapper.EditorDispatcher.HasShutdownStarted) && !editorWrapper.EditorDispatcher.HasShutdownFinished))
                {
                    editorWrapper.Finish();

                    shutdownEditorThread(editorWrapper);
                }
            }
            catch (Exception e)
            {
                Logger.LogErrorException(e);
            }
            finally
            {
                bool releaseLicense = false;
                // Removal happens under the lock and only if the wrapper is still present, so a
                // second cleanup for the same editor does nothing to the list.
                lock (s_editorListLock)
                {
                    if (editorWrapper != null)
                    {
                        if (m_editorList.Contains(editorWrapper))
                        {
                            m_editorList.Remove(editorWrapper);
                        }
                    }
                }

                // エディタが1つも開いていなければMutexを解放する※次の起動でエディタを起動したいため
                if (!IsOpenedEditor)
                {
                    // Releasing the mutex here lets a later launch acquire it again once this
                    // process has no editor open.
                    releaseIsOpenEditorMutex();
                }

                Closed?.Invoke(null, null);

                if (releaseLicense)
                {
                    CDtEditorProcessLicenseManager.ReleaseLicense(DtEditorProcessLicenseType.LaunchEditor);
                }

                (Application.Current as CDtEditorProcessMain)?.ShutdownEditorProcess(true, true);

                Logger.LogFunctionEnd($"{GetType().Name}.{CIwLogger.GetMethodName()}");
            }
        }

        /// <summary>
        /// Starts an asynchronous shutdown of the editor's dispatcher. When it finishes, the
        /// handler checks the thread ID with CIwPairAction, unhooks itself from the dispatcher and
        /// forces a garbage collection.
        /// </summary>
        private static void shutdownEditorThread(CDtEditorWrapper i_editorWrapper)
        {
            if (i_editorWrapper.EditorDispatcher != null &&
                ((!i_editorWrapper.EditorDispatcher.HasShutdownStarted) && !i_editorWrapper.EditorDispatcher.HasShutdownFinished))
            {
                // The thread ID is captured now, while the dispatcher's thread is still at hand,
                // for use in the completion handler.
                int threadId = i_editorWrapper.EditorDispatcher.Thread.ManagedThreadId;
                // Declared as null first so the lambda can refer to itself when it unsubscribes.
                EventHandler shutdownFinishedEventHandler = null;
                shutdownFinishedEventHandler = (i_sender, i_args) =>
                {
                    CIwPairAction.Check(threadId);

                    if (i_editorWrapper != null && i_editorWrapper.EditorDispatcher != null)
                    {
                        i_editorWrapper.EditorDispatcher.ShutdownFinished -= shutdownFinishedEventHandler;
                    }

                    GC.Collect();
                };
                i_editorWrapper.EditorDispatcher.ShutdownFinished += shutdownFinishedEventHandler;

                // Dispatcherの終了処理(なぜかここでしか終了できません)
                i_editorWrapper.EditorDispatcher.BeginInvokeShutdown(DispatcherPriority.Normal);
            }
        }

        /// <summary>
        /// Only Save As changes anything. For an editor found in the list, check-out items of the
        /// old library file are removed, the model manager gets the new library path, document ID
        /// and save path, the browser list is refreshed, and the new DMS data replaces the old when
        /// it names a library file.
        /// </summary>
        private void OnSaved(object sender, CDtDMSFileData dmsFileData, string i_saveFilePath, bool i_isSaveAs)
        {
            try
            {
                Logger.LogLocalFunctionStart($"{GetType().Name}.{CIwLogger.GetMethodName()}");
                // Flushes the log before the save bookkeeping begins.
                CIwLogManager.LogFlush();

                if (i_isSaveAs)
                {
                    CDtDesktopDocumentModelWrapperManager modelWrapperManager = ModelWrapperManager;
                    CDtEditor editor = sender as CDtEditor;
                    CDtEditorWrapper editorWrapper = getEditorWrapper(editor);

                    // With no model manager or no matching editor, a Save As is not recorded here,
                    // and the finally block still logs the end.
                    if (modelWrapperManager == null)
                    {
                        return;
                    }

                    if (editorWrapper == null)
                    {
                        return;
                    }

                    // DMSファイルの場合、保存前のドキュメントモデルを除去する
                    bool existLibraryFilePath = CDtDMSFileData.ExistLibraryFilePath(editorWrapper.StartupInfomation.DMSFileData);
                    // Uses the DMS data from the original startup, so the check-out item removed
                    // belongs to the document as it was before Save As.
                    if (existLibraryFilePath)
                    {
                        CDtBrowserFileUtility.DeleteCheckOutFolderItem(
                            editorWrapper.DocumentModelWrapper.SaveFilePath,
                            editorWrapper.StartupInfomation.DMSFileData.LibraryFileData.Locations[0],
                            editorWrapper.StartupInfomation.DMSFileData.LibraryFileData.RootLibraryLocation);
                    }

                    string libraryFilePath = CDtDMSFileData.GetLibraryFilePath(dmsFileData);
                    int t4DocumentID = CDtDMSFileData.GetT4DocumentID(dmsFileData);
                    // Moves the existing model wrapper to the new library path, document ID and
                    // save path instead of creating a new one.
                    modelWrapperManager.ChangeAfterSaveAs(editorWrapper.DocumentModelWrapper, libraryFilePath, t4DocumentID, i_saveFilePath);


                    // The browser refresh also uses the pre-save library location, which is where
                    // the old check-out item lived.
                    if (existLibraryFilePath)
                    {
                        if (CDtBrowserProcessManager.IsRunningBrowserProcess())
                        {
                            CDtBrowserProcessManager.AutoUpdateFileListView(editorWrapper.StartupInfomation.DMSFileData.LibraryFileData.Locations[0], DtAutoUpdateType.Editor);
                        }
                    }

                    // Only DMS data that names a library file replaces the stored data. A Save As
                    // to a plain file keeps the earlier DMS data in the startup information.
                    if (CDtDMSFileData.ExistLibraryFilePath(dmsFileData))
                    {
                        // 環境変数用の情報を書き換えるため更新
                        editorWrapper.StartupInfomation.DMSFileData = dmsFileData;
                    }
                }
            }
            finally
            {
                Logger.LogLocalFunctionEnd($"{GetType().Name}.{CIwLogger.GetMethodName()}");
            }
        }

        /// <summary>
        /// Points the editor's model at the downloaded file's save path. An editor that is not
        /// found in the list is ignored.
        /// </summary>
        private void OnDownloaded(object sender, string i_saveFilePath)
        {
            try
            {
                Logger.LogLocalFunctionStart($"{GetType().Name}.{CIwLogger.GetMethodName()}");

                CDtEditor editor = sender as CDtEditor;
                CDtEditorWrapper editorWrapper = getEditorWrapper(editor);

                if (editorWrapper == null)
                {
                    return;
                }

                // ドキュメントモデルの保存パスを変更する
                editorWrapper.DocumentModelWrapper.SaveFilePath = i_saveFilePath;
            }
            finally
            {
                Logger.LogLocalFunctionEnd($"{GetType().Name}.{CIwLogger.GetMethodName()}");
            }
        }

#endregion
#endregion


        # region 共有メモリを使用した起動待機プロセス対応

        /// <summary>
        /// エディタのクローズ
        /// </summary>
        /// <returns>閉じることが出来たか</returns>
        public bool CloseEditorAll()
        {
            // Starts true and becomes false when an editor refuses to close or when an error
            // leaves editors open.
            bool result = true;

            // The close loop runs as a task started with RunSynchronously below, so the caller
            // waits for its result.
            Task<bool> closeTask = new Task<bool>(() =>
            {
                CDtEditorWrapper.CDtEditorWrapperCloseResult closeResult = null;

                try
                {
                    // Suppresses OnClosed's cleanup for the whole loop. It is reset in finally
                    // even if a close throws.
                    m_ClosingMySelf = true;

                    // エディタを1つづつクローズする (Closedイベントを呼ぶとm_editorListが変更され、以下のようなループ以外の方法では、エディタが全て閉じないことがあるため)
                    while (GetEditorCountContainsSilent() > 0)
                    {
                        // m_editorListの最初のEditorWrapperは、クローズを試みる度に変更されているので、毎度取得 
                        // (CloseMessageBoxに戻ってクローズ命令をキャンセルされた場合など、最初のEditorWrapperをクローズできないことがあるので、その場合は抜けるように実装)

                        CDtEditorWrapper editorWrapper = null;

                        lock (s_editorListLock)
                        {
                            if (m_editorList.Count > 0)
                            {
                                // The first element is taken on every pass, because each
                                // successful close removes the wrapper it just closed.
                                editorWrapper = m_editorList[0];
                            }
                        }

                        if (editorWrapper == null)
                        {
                            // The list emptied between the count check and the lock, so there is
                            // nothing left to close.
                            break;
                        }

                        closeResult = editorWrapper.Close();

                        // onClosedWork is called here instead of from OnClosed, which skips its
                        // work while the flag is set. It removes the wrapper, so the next pass
                        // takes a different first element.
                        if ((closeResult.Closed && m_ClosingMySelf))
                        {
                            onClosedWork(editorWrapper, closeResult.DMSFileData);
                        }

                        // An editor that stays open, for example after its close is cancelled,
                        // ends the loop with false. Later editors are not tried.
                        if (!closeResult.Closed)
                        {
                            result = false;
                            break;
                        }
                    }
                }
                catch (Exception e)
                {
                    // After an error, the result is set to false only if editors are still open.
                    // If none remain, the result keeps its value.
                    Logger.LogErrorException(e);

                    // エディタがなくなったら強制クローズとする
                    if (m_editorList != null && GetEditorCountContainsSilent() > 0)
                    {
                        result = false;
                    }
                }
                finally
                {
                    m_ClosingMySelf = false;
                }


                return result;
            });


            try
            {
                Logger.LogFunctionStart($"{MethodBase.GetCurrentMethod().DeclaringType.Name}.{MethodBase.GetCurrentMethod().Name}");

                // RunSynchronously executes the close loop on the current task scheduler, normally
                // the calling thread, before Result is read.
                closeTask.RunSynchronously();

                result = closeTask.Result;

                return result;
            }
            finally
            {
                closeTask.Dispose();
                Logger.LogFunctionEnd($"{MethodBase.GetCurrentMethod().DeclaringType.Name}.{MethodBase.GetCurrentMethod().Name}",
                    "Return = {0}", result);
            }
        }


        # endregion 共有メモリを使用した起動待機プロセス対応

        # region 共有メモリを使用した起動実行プロセス対応

        /// <summary>
        /// 保存が必要か判定する
        /// </summary>
        /// <returns>保存が必要か</returns>
        public bool GetIsNeedingSave()
        {
            // True as soon as any open editor reports unsaved changes. An empty list returns false
            // before the lock is taken.
            bool needSave = false;
            try
            {
                Logger.LogFunctionStart($"{MethodBase.GetCurrentMethod().DeclaringType.Name}.{MethodBase.GetCurrentMethod().Name}");
                // エディタが1つも開いていなければ保存不要
                if (GetEditorCountContainsSilent() == 0)
                {
                    return needSave;
                }

                lock (s_editorListLock)
                {
                    foreach (CDtEditorWrapper editorWrapper in m_editorList)
                    {
                        if (editorWrapper.IsNeedingSave)
                        {
                            needSave = true;
                            return needSave;
                        }
                    }
                }
                return needSave;

            }
            finally
            {
                Logger.LogFunctionEnd($"{MethodBase.GetCurrentMethod().DeclaringType.Name}.{MethodBase.GetCurrentMethod().Name}",
                    "Return = {0}", needSave);
            }
        }

        # endregion

        #region 2重起動対応

        /// <summary>
        /// エディタを開いているか判定する排他処理を開始する
        /// </summary>
        public void CreateIsOpenEditorMutex()
        {
            // Runs on the application dispatcher, and only when this process holds no handle yet.
            // It opens or creates the named mutex with rights for the current user, then tries to
            // take it without waiting.
            try
            {
                Logger.LogFunctionStart($"{GetType().Name}.{CIwLogger.GetMethodName()}");

                // Windowsよりシステム的なロック処理なので、これに対するロックにDispatcher使えません(使ってみたが、これやると、再度起動ができなくなる（欝）
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    // エディタを開いているか判定する排他処理を開始
                    if (s_isOpenEditorMutex == null)
                    {
                        // The access rule names the current user as domain and name joined by a
                        // backslash, and grants modify and synchronize rights.
                        string user = Environment.UserDomainName + "\\" + Environment.UserName;
                        MutexSecurity mSecurity = new MutexSecurity();
                        MutexAccessRule mAccessRule = new MutexAccessRule(user, MutexRights.Modify | MutexRights.Synchronize, AccessControlType.Allow);
                        mSecurity.AddAccessRule(mAccessRule);

                        bool isSuccess = false;
                        try
                        {
                            // initiallyOwned is false, so ownership comes only from the WaitOne
                            // below. isSuccess reports whether this call created the mutex.
                            s_isOpenEditorMutex = new Mutex(false, IS_OPEN_EDITOR_MUTEX_NAME, out isSuccess, mSecurity);
                        }
                        catch (UnauthorizedAccessException e)
                        {
                            // When access to an existing mutex is denied, the field stays null and
                            // this process holds nothing.
                            Logger.LogErrorException(e);
                            s_isOpenEditorMutex = null;
                            return;
                        }

                        // 先着順を実現するため即時判定
                        if (!s_isOpenEditorMutex.WaitOne(0, false))
                        {
                            s_isOpenEditorMutex = null;
                        }
                    }
                }));
            }
            catch (AbandonedMutexException e)
            {
                // WaitOne throws AbandonedMutexException when the previous owner ended without
                // releasing. The calling thread still gains ownership then, so the field keeps its
                // handle.
                Logger.LogErrorException(e);
            }
            catch (Exception e)
            {
                Logger.LogErrorException(e);
                // Any other failure leaves this process without the mutex.
                s_isOpenEditorMutex = null;
            }
            finally
            {
                Logger.LogFunctionEnd($"{GetType().Name}.{CIwLogger.GetMethodName()}",
                    "Result1 = {0}", s_isOpenEditorMutex);
            }
        }

        /// <summary>
        /// プロセスにエディタが開かれているか判定する
        /// </summary>
        /// <param name="i_libraryFilePath">LMSのファイルパス</param>
        /// <param name="i_documentFilePath">ドキュメントファイルパス</param>
        /// <returns>開いているか(true:開いている　false:開いていない)</returns>
        public bool GetEditorOpened(string i_libraryFilePath, string i_documentFilePath)
        {
            // Asks the model manager whether a model in Editor mode has the same library file path
            // for the given document.
            bool returnBool = false;
            try
            {
                Logger.LogFunctionStart($"{MethodBase.GetCurrentMethod().DeclaringType.Name}.{MethodBase.GetCurrentMethod().Name}",
                    "Argument1 = {0} : Argument2 = {1}",
                    i_libraryFilePath,
                    i_documentFilePath);

                returnBool = ModelWrapperManager.CheckSameLibraryFilePath(i_documentFilePath, i_libraryFilePath, DtDocumentUsageMode.Editor);
            }
            finally
            {
                Logger.LogFunctionEnd($"{MethodBase.GetCurrentMethod().DeclaringType.Name}.{MethodBase.GetCurrentMethod().Name}",
                    "Return = {0}", returnBool);
            }
            return returnBool;
        }

        # endregion

        #region Windowsのオールクローズ対応

        /// <summary>
        /// エディタのクローズ・キャンセル判定
        /// </summary>
        /// <returns>閉じても良いか</returns>
        public bool CanSessionEndingEditorAll()
        {
            // Asks every editor, on its own dispatcher thread, whether the Windows session may
            // end. All checks are started first and then awaited together, and the result is false
            // if any editor returns false.
            bool returnBool = true;

            try
            {
                Logger.LogFunctionStart($"{MethodBase.GetCurrentMethod().DeclaringType.Name}.{MethodBase.GetCurrentMethod().Name}");

                Func<Object, bool> sessionEnding = (editorWrapperObject) =>
                {
                    // Each task receives its editor wrapper as state and calls CanSessionEnding on
                    // the wrapper's Source.
                    return (editorWrapperObject as CDtEditorWrapper).Source.CanSessionEnding();
                };

                List<Task<bool>> taskList = new List<Task<bool>>();

                lock(s_editorListLock)
                {
                    // タスク格納&タスクを開始
                    m_editorList.ForEach((editorWrapper) =>
                    {
                        // Each task is created unstarted, then started on a scheduler captured on
                        // that editor's dispatcher thread, so CanSessionEnding runs on the
                        // editor's own UI thread.
                        var task = new Task<bool>(sessionEnding, editorWrapper);
                        var schedulerResult = new TaskCompletionSource<TaskScheduler>();

                        Action action = () =>
                        {
                            try
                            {
                                // FromCurrentSynchronizationContext throws when the thread has no
                                // synchronization context. That exception is logged here.
                                schedulerResult.SetResult(TaskScheduler.FromCurrentSynchronizationContext());
                            }
                            // NULLだと例外発生するので回避用のTry-Catch
                            catch(Exception e)
                            {
                                Logger.LogErrorException(e);
                                return;
                            }
                        };
                        // Invoke is synchronous, so the scheduler is normally set by the time its
                        // Result is read to start the task.
                        editorWrapper.EditorDispatcher.Invoke(action);
                        task.Start(schedulerResult.Task.Result);

                        taskList.Add(task);
                    });
                }

                // Listだと使いにくいので、配列に変換
                Task<bool>[] tasks = new Task<bool>[taskList.Count];
                for (int i = 0; i < taskList.Count; i++)
                {
                    tasks[i] = taskList[i];
                }

                // タスクが終了するまで待機
                try
                {
                    // WaitAll throws an AggregateException if any task faulted. It is logged, and
                    // the results are then read task by task.
                    Task.WaitAll(tasks);
                }
                catch (Exception e)
                {
                    Logger.LogErrorException(e);
                }

                // falseが返ってきたタスクがあったら、falseを変数につっこんでループを抜ける
                foreach (var task in taskList)
                {
                    // The first editor that refuses decides the answer. Later results are not
                    // read.
                    if (!task.Result)
                    {
                        returnBool = false;
                        break;
                    }
                }

                // タスクすべてDispose
                taskList.ForEach((task) =>
                {
                    // Every task is disposed after its result has been read.
                    task.Dispose();
                });
                return returnBool;
            }
            finally
            {
                Logger.LogFunctionEnd($"{MethodBase.GetCurrentMethod().DeclaringType.Name}.{MethodBase.GetCurrentMethod().Name}",
                    "Return = {0}", returnBool);
            }
        }

        #endregion

        #region 通信エラー監視
        /// <summary>
        /// デバイス変更通知
        /// </summary>
        /// <param name="i_sender">送信元</param>
        /// <param name="i_args">イベント引数</param>
        public void DeviceSettingChange(object i_sender, EventArgs i_args)
        {
            // Clears this process's device capability cache and the printer cache files before
            // telling the editors. A null ID means every editor is posted the change
            // asynchronously.
            try
            {
                Logger.LogFunctionStart($"{MethodBase.GetCurrentMethod().DeclaringType.Name}.{MethodBase.GetCurrentMethod().Name}",
                    "Argument1 = {0} : Argument2 = {1}",
                    i_sender, i_args);

                // 各エディタ・プレビューで作成しているデバイスキャッシュがから再作成されるので、本プロセスのデバイスキャッシュを事前に削除しガーベージしておく
                CDtDesktopDocumentModel.ClearAllDeviceCapabilitiesCache();
                // プリンタキャッシュ再生成
                CDtPrinterCacheFileManager.DeleteAllCache();
                notifyDeviceSettingCange(null);
            }
            finally
            {
                Logger.LogFunctionEnd($"{MethodBase.GetCurrentMethod().DeclaringType.Name}.{MethodBase.GetCurrentMethod().Name}");
            }
        }

        /// <summary>
        /// プリンタ情報を更新（エディタ指定）
        /// </summary>
        /// <param name="i_editorId">エディタID（nullで全インスタンス）</param>
        public void RequestUpdatePrinters(string i_editorId)
        {
            // Handed to each editor as its printer update callback. The requesting editor is
            // updated synchronously and the others asynchronously.
            try
            {
                Logger.LogFunctionStart($"{MethodBase.GetCurrentMethod().DeclaringType.Name}.{MethodBase.GetCurrentMethod().Name}",
                    "Argument1 = {0}", i_editorId);

                notifyDeviceSettingCange(i_editorId); // プリンタ情報は環境情報のため
            }
            finally
            {
                Logger.LogFunctionEnd($"{MethodBase.GetCurrentMethod().DeclaringType.Name}.{MethodBase.GetCurrentMethod().Name}");
            }
        }

        /// <summary>
        /// デバイス能力変更通知
        /// </summary>
        /// <param name="i_sender">送信元</param>
        /// <param name="i_args">イベント引数</param>
        [CLSCompliant(false)] // 理由：EventArgsで定義するため
        public void DeviceCapabilitiesChange(object i_sender, CDtDeviceCapabilitiesChangedEventArgs i_args)
        {
            string logCallMethodName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();
            try
            {
                // The change args are passed to every open editor through an asynchronous call,
                // made under the list lock.
                Logger.LogFunctionStart(logCallMethodName, "Argument1 = {0} : Argument2 = {1}", i_sender, i_args);
                lock (s_editorListLock)
                {
                    // 起動中のエディタがあれば
                    if (m_editorList != null)
                    {
                        foreach (CDtEditorWrapper editorWrapper in m_editorList)
                        {
                            editorWrapper.BeginInvokeDeviceCapabilitiesChange(i_args);
                        }
                    }
                }
            }
            finally
            {
                Logger.LogFunctionEnd(logCallMethodName);
            }
        }
        #endregion

        /// <summary>
        /// Clears cached printer information, then under the lock posts the change asynchronously
        /// to every editor except the one matching i_editorId. That editor is invoked synchronously
        /// after the loop. For editors A, B and C with ID B, A and C are posted first and then B is
        /// invoked, while a null or empty ID posts all three.
        /// </summary>
        private void notifyDeviceSettingCange(string i_editorId)
        {
            // プリンタ再読み込み目的
            CDtDesktopDocumentModelWrapperManager.ClearInstalledPrintersInformation();

            lock (s_editorListLock)
            {
                // 起動中のエディタがあれば
                if (m_editorList != null)
                {
                    // ターゲットで実行しない場合は先に実行
                    CDtEditorWrapper targetEditorWrapper = null;

                    foreach (CDtEditorWrapper editorWrapper in m_editorList)
                    {
                        string editorId = editorWrapper.Source.GetEditorID();
                        if (string.IsNullOrEmpty(i_editorId) || !editorId.Equals(i_editorId)) // 更新指定なしか、指定無しか、指定以外
                        {
                            // エディタ起動時に本プロセスへ通知しているのでEditorProcess内はBeginInvoke
                            editorWrapper.BeginInvokeDeviceSettingChange();
                        }
                        else if (editorId.Equals(i_editorId)) // エディタ指定があるので指定のみ
                        {
                            targetEditorWrapper = editorWrapper;
                        }
                    }

                    // An ID that matches no editor leaves no target, so nothing is invoked
                    // synchronously.
                    if (targetEditorWrapper != null)
                    {
                        // 起動メッセージを送信したエディタに対してはInvoke
                        targetEditorWrapper.InvokeDeviceSettingChange();
                    }
                }
            }
        }

        /// <summary>
        /// セッション切り替え処理
        /// </summary>
        /// <param name="i_sender">送信元</param>
        /// <param name="i_args">イベント引数</param>
        public void SessionSwitch(object i_sender, EventArgs i_args)
        {
            try
            {
                Logger.LogFunctionStart($"{MethodBase.GetCurrentMethod().DeclaringType.Name}.{MethodBase.GetCurrentMethod().Name}",
                    "Argument1 = {0} : Argument2 = {1}",
                    i_sender, i_args);

                // プリンタキャッシュ読み込み目的
                CDtDesktopDocumentModelWrapperManager.ClearInstalledPrintersInformation();

                lock (s_editorListLock)
                {
                    // 起動中のエディタがあれば
                    if (m_editorList != null)
                    {
                        // Each open editor is told about the switch under the list lock.
                        foreach (CDtEditorWrapper editorWrapper in m_editorList)
                        {
                            editorWrapper.SessionSwitch();
                        }
                    }
                }
            }
            finally
            {
                Logger.LogFunctionEnd($"{MethodBase.GetCurrentMethod().DeclaringType.Name}.{MethodBase.GetCurrentMethod().Name}");
            }
        }

        /// <summary>
        /// プロセスがエディタを開いているか判定する排他処理を解放する
        /// </summary>
        private static void releaseIsOpenEditorMutex()
        {
            // Releases and closes the mutex on the application dispatcher. CreateIsOpenEditorMutex
            // took it on that thread, and a mutex can only be released by the thread that owns it.
            // Without an application or a dispatcher, it logs and returns, leaving the handle as
            // it is.
            try
            {
                Logger.LogLocalFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName());

                if (Application.Current == null)
                {
                    Logger.LogError("Application.Current is null at {0}.", LOG_CLASS_NAME + "." + CIwLogger.GetMethodName());
                    return;
                }

                if (Application.Current.Dispatcher == null)
                {
                    Logger.LogError("Application.Current.Dispatcher is null at {0}.", LOG_CLASS_NAME + "." + CIwLogger.GetMethodName());
                    return;
                }

                // Windowsよりシステム的なロック処理なので、これに対するロックにDispatcher使えません(使ってみたが、これやると、再度起動ができなくなる（欝）
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    // エディタを開いているか判定する排他処理を解放
                    if (s_isOpenEditorMutex != null)
                    {
                        // The field is non-null only after CreateIsOpenEditorMutex's WaitOne
                        // succeeded or reported an abandoned mutex, so this process owns what it
                        // releases.
                        s_isOpenEditorMutex.ReleaseMutex();
                        s_isOpenEditorMutex.Close();
                        s_isOpenEditorMutex = null;
                    }
                }));
            }
            catch (Exception e)
            {
                Logger.LogErrorException(e);
            }
            finally
            {
                Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// Callback for an editor that asks to open another document. It runs the same OpenEditor
        /// path with the main window as origin, and shows any failure as a message box over the
        /// requesting window.
        /// </summary>
        private void requestCreateWindow(Window window, CDtStartupInformation startupInfomation, string saveFilePath)
        {
            // 起動処理を行う。
            CDtIpcResultData resultData = OpenEditor(startupInfomation, saveFilePath, DtPreviewWindow.MainWindow);
            if (resultData.Result == DtResultType.Failure)
            {
                CDtCommonMessageBox.ShowMessageBox(
                    window,
                    resultData.ErrorMessageID,
                    resultData.ErrorCode
                );
            }
        }

        #region リモートインポート対応

        /// <summary>
        /// リモートインポートを初期化します。
        /// </summary>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        private void initializeRemoteImport()
        {
            try
            {
                Logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                // チャンネルの登録
                Process currentProcess = Process.GetCurrentProcess();
                // The process ID is appended so each editor process listens on its own IPC port.
                // For process 4120 the port name is "elroVo.Editor.Integrate.EditorProcess4120".
                string importPortName = REMOTE_IMPORT_PORT_NAME + currentProcess.Id.ToString(System.Globalization.CultureInfo.CurrentCulture);
                // A new server channel is created each time this runs. For the process ID in use
                // it is named per process, so two editor processes never share a port.
                m_importServerChannel = new IpcServerChannel("Import IPC", importPortName);
                // ensureSecurity true registers the channel with security enabled.
                ChannelServices.RegisterChannel(m_importServerChannel, true);

                // リモートオブジェクトの登録
                m_importRemoteObject = new CDtImportRemoteObject();
                m_importRemoteObject.GetImportDataListEventHandler += new EventHandler<CDtGetImportDataListEventArgs>(getImportDataListHandler);
                m_importRemoteObject.ImportEventHandler += new EventHandler<CDtImportEventArgs>(importDocumentHandler);
                // One CDtImportRemoteObject is published under the URI Import, and its list and
                // import events are routed to the handlers below. Any failure is logged and
                // rethrown to the constructor.
                RemotingServices.Marshal(m_importRemoteObject, "Import", typeof(CDtImportRemoteObject));
            }
            catch (Exception e)
            {
                Logger.LogErrorException(e);

                throw;
            }
            finally
            {
                Logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// リモートインポートの設定を解除します。
        /// </summary>
        private void terminateRemoteImport()
        {
            try
            {
                Logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                // The field is cleared after unregistering, so a second call does nothing.
                if (m_importServerChannel != null)
                {
                    ChannelServices.UnregisterChannel(m_importServerChannel);
                    m_importServerChannel = null;
                }
            }
            finally
            {
                Logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// インポート可能な文書の一覧を取得します。
        /// </summary>
        /// <param name="i_sender">送信者</param>
        /// <param name="i_args">イベント引数</param>
        private void getImportDataListHandler(object i_sender, CDtGetImportDataListEventArgs i_args)
        {
            // Fills the event args with the import data of every open editor. The remote caller
            // receives the list through those args.
            i_args.ImportDataList = getImportDataList();
        }

        private IList<CDtImportData> getImportDataList()
        {
            // Builds a new list under the lock with one entry per editor, in list order. With no
            // editors the list is empty, not null.
            IList<CDtImportData> result = null;

            try
            {
                Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // インポートデータリストを生成する。
                result = new List<CDtImportData>();
                lock (s_editorListLock)
                {
                    foreach (CDtEditorWrapper editorWrapper in m_editorList)
                    {
                        CDtImportData importData = editorWrapper.GetImportData();
                        result.Add(importData);
                    }
                }
            }
            finally
            {
                Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// 指定された文書をインポートします。
        /// </summary>
        /// <param name="i_sender">送信者</param>
        /// <param name="i_args">イベント引数</param>
        private void importDocumentHandler(object i_sender, CDtImportEventArgs i_args)
        {
            // Delegates to importDocument with the event args.
            importDocument(i_args);
        }

        /// <summary>
        /// 指定された文書をインポートします。
        /// </summary>
        /// <param name="i_eventArgs">イベント引数</param>
        /// <returns>正常終了したか</returns>
        private bool importDocument(CDtImportEventArgs i_eventArgs)
        {
            // Imports into every editor whose EditorID equals ImportTo. The loop does not stop at
            // a match, so the result is that of the last matching editor, and false when none
            // match.
            bool result = false;

            try
            {
                Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}", i_eventArgs);

                // インポート対象文書をみつけたらファイルパスを取得してインポートを実行する。
                lock (s_editorListLock)
                {
                    foreach (CDtEditorWrapper editorWrapper in m_editorList)
                    {
                        CDtImportData importData = editorWrapper.GetImportData();
                        if (string.Equals(i_eventArgs.ImportTo, importData.EditorID))
                        {
// エディタ側にインポート処理を移譲する。
                            result = editorWrapper.Import(i_eventArgs.FilePath, i_eventArgs.ChapterName);
                        }
                    }
                }
            }
            finally
            {
                Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", result);
            }

            return result;
        }

        #endregion

        # region 起動済みのエディタに起動要求を行う

        public void RequestCommunicationEditor(CDtEditorComunicationData i_editorComunicationData)
        {
            // The communication data goes to every open editor under the list lock, including the
            // one that sent it.
            lock (s_editorListLock)
            {
                foreach (CDtEditorWrapper editorWrapper in m_editorList)
                {
                    editorWrapper.ReceiveCommunicationEditor(i_editorComunicationData);
                }
            }
        }

        /// <summary>
        /// Finds the wrapper whose Source is the given editor, comparing by reference. Returns null
        /// when no wrapper holds that editor.
        /// </summary>
        private CDtEditorWrapper getEditorWrapper(CDtEditor editor)
        {
            CDtEditorWrapper editorWrapper = null;

            foreach (CDtEditorWrapper wapper in m_editorList)
            {
                if (editor == wapper.Source)
                {
                    editorWrapper = wapper;
                    break;
                }
            }

            return editorWrapper;
        }
        #endregion

        /// <summary>
        /// 起動されているエディタの数を取得する。
        /// </summary>
        /// <returns>エディタ数</returns>
        private int getEditorCountIgnoreSilent()
        {
            // Counts only editors not launched silently. License and splash decisions use it, so
            // background editors do not count as open.
            int editorCount = 0;
            if (m_editorList != null)
            {
                lock (s_editorListLock)
                {
                    foreach (CDtEditorWrapper editor in m_editorList)
                    {
                        if (!editor.StartupInfomation.IsSilentLaunch)
                        {
                            editorCount++;
                        }
                    }
                }
            }
            return editorCount;
        }

        /// <summary>
        /// 起動されているエディタの数を取得する。
        /// </summary>
        /// <returns>エディタ数</returns>
        private int GetEditorCountContainsSilent()
        {
            // Counts all editors, silent ones included. Close-all, the save check and
            // IsOpenedEditor use it.
            int editorCount = 0;
            if (m_editorList != null)
            {
                editorCount = m_editorList.Count;
            }
            return editorCount;
        }

        /// <summary>
        /// プレビューデータがあるか判定する処理
        /// </summary>
        /// <param name="startupInformation">起動情報</param>
        /// <param name="i_saveFilePath">保存指定ファイルパス</param>
        /// <returns>対象ファイルがプレビューで編集途中だったかどうか</returns>
        private static bool isCheckEditPreview(CDtStartupInformation startupInformation, string i_saveFilePath)
        {
            // True only when the preview is in edit mode and the request names the same document.
            // It compares library paths first, then save paths, then open paths, ignoring case,
            // and uses the first pair where both sides are non-empty. If both library paths are
            // set but differ, it returns false even when the file paths match. Any exception is
            // logged and treated as false.
            try
            {
                var preview = EditorPreviewManager;
                if (preview?.TempThumbnailViewer?.PreviewData?.IsEditPreview == true && startupInformation != null)
                {
                    // ファイル指定のルート情報
                    string dmsPath = CDtDMSFileData.GetLibraryFilePath(startupInformation.DMSFileData);
                    string libraryFilePath = EditorPreviewManager?.TempThumbnailViewer?.ShowPreviewData?.LibraryFilePath;
                    string saveFilePath = EditorPreviewManager?.TempThumbnailViewer?.ShowPreviewData?.SaveFilePath;
                    string filePath = EditorPreviewManager?.TempThumbnailViewer?.ShowPreviewData?.FilePath;

                    //CQ対応
                    if (!string.IsNullOrEmpty(dmsPath) &&
                         !string.IsNullOrEmpty(libraryFilePath))
                    {
                        return dmsPath.Equals(libraryFilePath, StringComparison.OrdinalIgnoreCase);
                    }

                    if (!string.IsNullOrEmpty(i_saveFilePath) &&
                        !string.IsNullOrEmpty(saveFilePath))
                    {
                        return i_saveFilePath.Equals(saveFilePath, StringComparison.OrdinalIgnoreCase);
                    }

                    if (!string.IsNullOrEmpty(filePath) &&
                        !string.IsNullOrEmpty(startupInformation.OpenFilePath))
                    {
                        return filePath.Equals(startupInformation.OpenFilePath, StringComparison.OrdinalIgnoreCase);
                    }
                }
            }
            catch (Exception e)
            {
                Logger.LogErrorException(e);
            }

            return false;
        }
        #region IDisposable members

        public void Dispose()
        {
            // SuppressFinalize follows the usual dispose pattern; no finalizer is declared in this
            // class.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Runs once. With disposing true it releases the mutex, unregisters the IPC channel and
        /// clears the last clipboard data, each step guarded so one failure does not stop the next.
        /// </summary>
        protected virtual void Dispose(bool i_disposing)
        {
            if (!m_disposed)
            {
                if (i_disposing)
                {
                    // プロセスがエディタを開いているか判定する排他処理を解放
                    releaseIsOpenEditorMutex();

                    try
                    {
                        terminateRemoteImport();
                    }
                    catch (Exception e)
                    {
                        Logger.LogErrorException(e);
                    }

                    try
                    {
                        CDtClipboardManager.ClearLastSettedClipData();
                    }
                    catch (Exception e)
                    {
                        Logger.LogErrorException(e);
                    }
                }

                // Set even when called with false, so a later Dispose(true) does nothing.
                m_disposed = true;
            }
        }

        #endregion

    }
}
