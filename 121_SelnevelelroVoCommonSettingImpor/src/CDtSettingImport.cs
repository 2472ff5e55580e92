/*
 * Imports exported user settings from a binder package into local application data, by one of two
 * paths. The instance path, ImportUserData, handles a single component. Initialize loads the
 * component list and creates a unique temp root. OpenImportFile copies, reads and extracts the
 * package. A confirmation then runs on the owner window's dispatcher, PrepareImport filters and
 * rewrites the extracted files, and the component's CDtComponentImportImpl type is called by
 * reflection. Dispose then deletes the temp root. The static path, ImportAllUserData, handles a
 * whole-data package in the shared Import temp folder: it backs up current data, filters and
 * rewrites the files and moves them into place. Both paths read ExportFileSettings.Default, which
 * extractExportSettingFile reloads from the package, so that extraction must happen before any
 * package setting is read.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Xml;
using Selnevel.iW.Common.Library;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.IO;
using Selnevel.elroVo.Common.BinderTK;
using Selnevel.elroVo.Common.Configuration;
using Selnevel.elroVo.Common.Configuration.Import;
using Selnevel.elroVo.Common.SettingImportExportLib.Common;
using Selnevel.elroVo.Common.SettingImportExportLib.Configuration;
using Selnevel.elroVo.Library.UI;
using Selnevel.elroVo.OfficeToolbar;

namespace Selnevel.elroVo.Common.SettingImportExportLib
{
    /// <summary>
    /// ユーザーデータインポートクラス
    /// </summary>
    public class CDtSettingImport : IDisposable
    {
        #region 定数
        #region インポート除外ファイルリスト（全体インポート用）
        /// <summary>
        /// インポート／アンインストール時処理除外用ファイルリスト
        /// </summary>
        private static readonly string[] IGNORE_FILE_LIST_REMOVAL =
        {
            "gl_elrovo_gadget_license.xaml",
            "AutoExecutionLog.xml",
            "DocMonitorUISetting.xml"
        };
        /// <summary>
        /// インポート／アンインストール時処理除外用フォルダリスト
        /// </summary>
        private static readonly string[] IGNORE_FOLDER_LIST_REMOVAL =
        {
            "TempSpecialSetting",
        };

        /// <summary>
        /// 配賦時インスト－ル除外用ファイルリスト
        /// </summary>
        private static readonly string[] IGNORE_FILE_LIST_DISTRIBUTION =
        {
            "FileListViewWorkingFolderColumnInfo.xml",
            "WorkingFolderHFList.xml",
            "PreviewPane.xml",
            "TempMonitorFileList.xml",
            "PrintLog.xml",
            "FaxSendLog.xml",
            "FaxReceiveLog.xml",
            "CompleteOpenBeginnersManual.ini",
            "CompleteOpenBeginnersManualLite.ini",
            "AutoExecutionFileList.xml",
            "AutoExecutionLog.xml",
            "DocMonitorUISetting.xml"
        };

        /// <summary>
        /// 配賦時インスト－ル除外用フォルダリスト
        /// </summary>
        private static readonly string[] IGNORE_FOLDER_LIST_DISTRIBUTION =
        {
            @"Browser\Neutral\WorkingFolder",
            "TempSpecialSetting",
        };
        #endregion

        /// <summary>
        /// Subfolder of the per-import root that receives the extracted package entries.
        /// OpenImportFile expects component data below it at &lt;major.minor&gt;\&lt;SettingID&gt;.
        /// </summary>
        private const string IMPORT_DATA_ROOT = "ImportData";
        /// <summary>
        /// Fixed name for the private copy of the package inside the unique root. Because each root
        /// is new, the non-overwriting File.Copy in OpenImportFile does not collide with an earlier
        /// copy.
        /// </summary>
        private const string TEMP_IMPORT_FILENAME = "tmpImport.iwb";
        #endregion 定数

        #region 変数(メンバ)
        /// <summary>
        /// Set by OpenImportFile to ImportData\&lt;major.minor&gt;\&lt;SettingID&gt; under the
        /// unique root. It is handed to the component plugin both for the confirmation and for the
        /// import itself.
        /// </summary>
        private string m_workFolderPath;
        /// <summary>
        /// Unique folder created by Initialize under the Import temp path. Dispose deletes it
        /// together with everything extracted below it.
        /// </summary>
        private string m_workFolderPathRoot;
        /// <summary>
        /// The ImportData folder under the unique root. It is the extraction target and the folder
        /// that PrepareImport filters and rewrites.
        /// </summary>
        private string m_workFolderPathImportData;
        /// <summary>
        /// Window whose dispatcher runs the confirmation dialogs. It is also passed to the
        /// component plugin as its owner.
        /// </summary>
        private Window m_ownerWindow;
        /// <summary>
        /// Component descriptors read in Initialize. OpenImportFile searches them by SettingID,
        /// ignoring case.
        /// </summary>
        private List<CDtImportComponent> m_componentList;
        /// <summary>
        /// Descriptor whose SettingID matches the package. It stays null until OpenImportFile finds
        /// a match, and its NameSpace selects the reflected import type.
        /// </summary>
        private CDtImportComponent m_currentComponent;
        /// <summary>
        /// Three-part package version such as "5.2.1", kept for message display and exposed through
        /// the Version property.
        /// </summary>
        private string m_versionString;
        #endregion 変数(メンバ)

        #region 定数
        /// <summary>
        /// 作成Disable保存ファイル名
        /// </summary>
        private const string FILENAME_SETTING_IMPORT_STATUS = "SettingImportStatus.xml";
        /// <summary>
        /// 作成Disable保存ファイル用Xmlタグ
        /// </summary>
        private const string NODE_SETTING_IMPORT_STATUS = "SettingImportStatus";

        /// <summary>
        /// 作成Disable保存ファイル用Xmlノード名
        /// </summary>
        private const string NODE_REGISTERED_SAMPLE_LIBRARY = "RegisteredSampleLibrary";
        /// <summary>
        /// 作成Disable保存ファイル用Xml属性名
        /// </summary>
        private const string NODE_ATTRIBUTE_VALUE = "value";

        /// <summary>
        /// サンプルライブラリ作成Disableフラグデフォルト値
        /// </summary>
        private const bool DEFAULT_REGISTER_SAMPLE_LIBRARY = false;
        #endregion 定数

        #region 変数
        /// <summary>
        /// キャビネット設定ファイルパス
        /// </summary>
        private static readonly string s_cabinetsXmlPath =
            CIwAppEnvironment.GetLocalAppDataPath("DMS", LocaleType.Neutral)
            + Path.DirectorySeparatorChar + "Cabinets" + Path.DirectorySeparatorChar + "Cabinets.xml";
        #endregion


        #region プロパティ
        /// <summary>
        /// ユーザーデータ内のバージョン情報
        /// </summary>
        public string Version { get { return this.m_versionString; } }

        /// <summary>
        /// インポートデータＦｏｌｄｅｒのパス
        /// </summary>
        public string WorkFolderPath { get { return m_workFolderPath; } }
        #endregion プロパティ


        #region パブリックメソッド
        #region ユーザーデータインポート処理
        /// <summary>
        /// ユーザーデータインポート処理
        /// </summary>
        /// <param name="i_importFilePath">入力元の、エクスポートファイルフルパスを設定します。</param>
        /// <param name="i_importMode">インポート処理の動作モード[Removal、Distribution]</param>
        /// <param name="i_ownerWindow">
        /// 親のウィンドウ
        /// </param>
        /// <param name="i_forceImport">確認メッセージを表示しないインポート実行を指定する。</param>
        /// <returns>Data Structure of CDtImportResult</returns>
        public CDtImportResult ImportUserData(string i_importFilePath, DtImportMode i_importMode, Window i_ownerWindow, bool i_forceImport)
        {
            CDtSettingLibDefines.Logger.LogFunctionStart(
                MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name,
                "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_importFilePath, i_importMode, i_forceImport);

            // Starts as OK. It is replaced wholesale by the plugin's result at executeImport, so
            // only the early-exit paths return other objects.
            CDtImportResult result = new CDtImportResult();
            result.Result = DtImportResultKinds.OK;
            try
            {
                // Must run first: it fills m_componentList and m_workFolderPathRoot, which
                // OpenImportFile relies on.
                CDtImportResult initialResult = this.Initialize(i_importFilePath, i_ownerWindow);
                if (initialResult.Result != DtImportResultKinds.OK)
                {
                    return initialResult;
                }

                // Any failure other than ResourceCopyError ends the import. ResourceCopyError
                // means only some entries could not be extracted, so the import goes on with the
                // rest and openResult is kept to be reported at the end.
                CDtImportResult openResult = this.OpenImportFile(i_importFilePath, i_importMode, i_forceImport);
                if (openResult.Result != DtImportResultKinds.OK &&
                    openResult.Error != DtImportErrorType.ResourceCopyError)
                {
                    return openResult;
                }

                Assembly targetAsm = null;
                Type type = null;
                // The component modules are part of the core assembly now.
                targetAsm = typeof(CDtSettingImport).Assembly;
                if (targetAsm != null)
                {
                    CDtSettingLibDefines.Logger.LogComment(2, "targetAsm.Location=[{0}]", targetAsm.Location);
                    // The type name is built from the component namespace; for example, NameSpace
                    // "A.B" looks up "A.B.CDtComponentImportImpl". Assembly.GetType returns null
                    // when this assembly holds no such type.
                    type = targetAsm.GetType(this.m_currentComponent.NameSpace + ".CDtComponentImportImpl");
                }

                // A missing assembly, type or component all end the same way, as NotImplemented,
                // before any user prompt or file change.
                if (targetAsm == null || type == null || this.m_currentComponent == null)
                {
                    result.Result = DtImportResultKinds.NG;
                    result.Error = DtImportErrorType.NotImplemented;
                    CDtSettingLibDefines.Logger.LogError("import module or class not found.");
                    return result;
                }

                //インポップアップメッセージ
                if (!i_forceImport)
                {
                    // Skipped when i_forceImport is true, so silent imports go straight to
                    // preparation.
                    CDtMessageBoxResultData messageResult = confirmImportExecute(type);

                    // A null result, which happens when SettingID is empty or the plugin returns
                    // another type, counts as a refusal just like any answer other than Yes.
                    if (messageResult == null || messageResult.MessageResult != DtMessageResult.Yes)
                    {
                        result.Result = DtImportResultKinds.NG;
                        result.Error = DtImportErrorType.Cancel;
                        return result;
                    }
                }

                // インポート前の準備
                CDtImportResult prepareResult = this.PrepareImport(i_importMode);
                // Preparation runs only after confirmation. A declined import therefore leaves the
                // extracted files as they are until Dispose removes them.
                if (prepareResult.Result != DtImportResultKinds.OK)
                {
                    return prepareResult;
                }
                // Evaluated before executeImport runs, so the Cabinets.xml existence check sees
                // the state from before this import. The caller's original mode is passed here,
                // and a Removal downgraded by PrepareImport is seen through IsLostDataAtRemoval.
                bool needRegisteredSampleLibrary = checkNeedRegisteredSampleLibrary(i_importMode, prepareResult);

                //インポート処理実行処理
                CDtSettingLibDefines.Logger.LogComment(2, "m_currentComponent=[{0}]", (this.m_currentComponent == null) ? "null" : this.m_currentComponent.ToString());
                // From here on, result is the plugin's own result object, or a Failed result if
                // the reflective call threw.
                result = executeImport(type);

                // Post-processing happens only when the plugin did not report NG. A plugin failure
                // returns its own result unchanged and writes no sample-library status file.
                if (result.Result != DtImportResultKinds.NG)
                {
                    // 不正ファイルのみエラーの場合
                    if (openResult != null && openResult.Error == DtImportErrorType.ResourceCopyError)
                    {
                        // Turns an otherwise successful import into NG/ResourceCopyError and
                        // carries the newline-separated list of unextracted paths, so the caller
                        // can report the partial extraction.
                        result.Result = openResult.Result;
                        result.Error = openResult.Error;
                        result.ErrorMessage = openResult.ErrorMessage;
                        CDtSettingLibDefines.Logger.LogComment(2, "set openResult value. result=[{0}]", (result == null) ? "null" : result.ToString());
                    }
                    // The status file is written only for Library imports in Distribution, or in a
                    // downgraded Removal, and only when no cabinet file existed before the import.
                    if (needRegisteredSampleLibrary)
                    {
                        createFileForRegisteredSampleLibrary();
                    }
                }
            }
            finally
            {
              // Runs on every exit, including the early returns and any exception from the
              // confirmation or preparation steps. It deletes the unique temp root and clears the
              // fields, and a later call starts over from Initialize.
              Dispose();
            }
            CDtSettingLibDefines.Logger.LogFunctionEnd(
                MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name,
                "Result1 = {0}", (result == null)? "null" : result.ToString());
            // Exceptions are not caught here, so they reach the caller after the finally block has
            // cleaned up; in that case the end-of-function log line is not written.
            return result;
        }
        #endregion
        #endregion パブリックメソッド

        #region プライベートメソッド
        #region インポート前の準備
        /// <summary>
        /// インポート処理初期化処理
        /// </summary>
        /// <param name="i_importFilePath">入力元の、エクスポートファイルフルパスを設定します。</param>
        /// <param name="i_ownerWindow">
        /// 親のウィンドウ
        /// </param>
        /// <returns>Data Structure of CDtImportResult</returns>
        public CDtImportResult Initialize(string i_importFilePath, Window i_ownerWindow)
        {
            // Returns NG/Failed if resource loading, reading the component list or creating the
            // folder throws. Otherwise it returns OK with the instance fields set.
            CDtImportResult result = new CDtImportResult();
            result.Result = DtImportResultKinds.OK;
            try
            {
                // 開始ログ出力
                CDtSettingLibDefines.Logger.LogFunctionStart(
                    MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name,
                    "Argument1 = {0}", i_importFilePath);

                CDtSettingLibDefines.LoadResource();
                // Stored so the confirmation can be dispatched to this window's thread and so the
                // plugin receives it as its owner.
                this.m_ownerWindow = i_ownerWindow;

                // コンポーネント情報の取得
                this.m_componentList = CDtImportComponentsAccessor.Read() as List<CDtImportComponent>;

                // 作業フォルダ作成
                string baseFolderPath = CIwAppEnvironment.GetLocalTempPath("Import");
                // Each instance gets its own root below the Import temp path, unlike the static
                // whole-data path, which works in the Import folder itself.
                this.m_workFolderPathRoot = CDtIOUtility.CreateUniqueDirectory(baseFolderPath);
            }
            catch (Exception ex)
            {
                result.Result = DtImportResultKinds.NG;
                result.Error = DtImportErrorType.Failed;
                CDtSettingLibDefines.Logger.LogErrorException(ex);
            }
            finally
            {
                // ログ出力
                CDtSettingLibDefines.Logger.LogFunctionEnd(
                    MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name,
                    "Result1 = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// インポートファイルオープン処理
        /// </summary>
        /// <param name="i_importFilePath">入力元の、エクスポートファイルフルパスを設定します。</param>
        /// <param name="i_importMode">インポート処理の動作モード[Removal、Distribution]</param>
        /// <param name="i_forceImport">確認メッセージを表示しないインポート実行を指定する。</param>
        /// <returns>Data Structure of CDtImportResult</returns>
        public CDtImportResult OpenImportFile(string i_importFilePath, DtImportMode i_importMode, bool i_forceImport)
        {
            // Fills m_currentComponent, m_workFolderPathImportData, m_versionString and
            // m_workFolderPath. An unknown component returns early with NotImplemented and leaves
            // the version and work-folder fields unset.
            CDtImportResult result = new CDtImportResult();
            result.Result = DtImportResultKinds.OK;
            try
            {
                // 開始ログ出力
                CDtSettingLibDefines.Logger.LogFunctionStart(
                    MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_importFilePath, i_importMode, i_forceImport);

                // i.インポートファイルを作業フォルダにコピー
                string tmpImportFilePath = System.IO.Path.Combine(this.m_workFolderPathRoot, TEMP_IMPORT_FILENAME);
                // The caller's file is never opened directly; all binder access uses this copy.
                File.Copy(i_importFilePath, tmpImportFilePath);

                // ii.作業フォルダのパスを設定します。
                this.m_workFolderPathImportData = System.IO.Path.Combine(this.m_workFolderPathRoot, IMPORT_DATA_ROOT);

                // iii.エクスポートファイル中のエクスポート設定ファイルを読み込む
                extractExportSettingFile(tmpImportFilePath, m_workFolderPathRoot);
                 
                // iv.コンポーネントを判断し、作業フォルダパスを設定
                if (!string.IsNullOrEmpty(ExportFileSettings.Default.SettingID))
                {
                    // Returns the first descriptor whose SettingID equals the package's, ignoring
                    // case, or null when none matches.
                    this.m_currentComponent = this.m_componentList.Find(x => ExportFileSettings.Default.SettingID.Equals(x.SettingID, StringComparison.OrdinalIgnoreCase));
                }
                else
                {
                    CDtSettingLibDefines.Logger.LogError("SettingID is null or empty.");
                    result.Result = DtImportResultKinds.NG;
                    result.Error = DtImportErrorType.Failed;
                    return result;
                }

                if (this.m_currentComponent == null)
                {
                    CDtSettingLibDefines.Logger.LogError("import module not implemented.");
                    result.Result = DtImportResultKinds.NG;
                    result.Error = DtImportErrorType.NotImplemented;
                    return result;
                }

                // v.エクスポートファイルの解凍
                List<string> filePathList = decompressExportedFile(tmpImportFilePath, this.m_workFolderPathImportData);
                // A non-empty list marks the result NG/ResourceCopyError, with each unextracted
                // path prefixed by a newline. The method still goes on to set the version and work
                // folder, because the caller may continue the import.
                if (filePathList.Count > 0)
                {
                    result.Result = DtImportResultKinds.NG;
                    result.Error = DtImportErrorType.ResourceCopyError;
                    StringBuilder builder = new StringBuilder();
                    foreach (string filePath in filePathList)
                    {
                        builder.Append("\n" + filePath);
                    }
                    result.ErrorMessage = builder.ToString();
                }

                // vi.後でメッセージ表示用に、インポートファイルのバージョン情報を設定しておく
                Version version = new Version(
                    ExportFileSettings.Default.MajorVersion,
                    ExportFileSettings.Default.MinorVersion,
                    ExportFileSettings.Default.Revision);
                // The three settings become major, minor and build. For example, 5, 2 and 1 give
                // "5.2.1".
                this.m_versionString = version.ToString(3);

                // vii.作業フォルダパスの生成
                Version wrkFldVersion = new Version(
                    ExportFileSettings.Default.MajorVersion,
                    ExportFileSettings.Default.MinorVersion,
                    ExportFileSettings.Default.Revision);
                // Only major and minor name the version folder; for example, 5, 2 and 1 give
                // "5.2".
                string wrkFldVersionStr = wrkFldVersion.ToString(2);
                // For example, the unique root plus ImportData\5.2\Library when the SettingID is
                // "Library".
                this.m_workFolderPath = System.IO.Path.Combine(this.m_workFolderPathImportData, wrkFldVersionStr, ExportFileSettings.Default.SettingID);
            }
            catch (Exception ex)
            {
                result.Result = DtImportResultKinds.NG;
                result.Error = DtImportErrorType.Failed;
                CDtSettingLibDefines.Logger.LogErrorException(ex);
            }
            finally
            {
                // ログ出力
                CDtSettingLibDefines.Logger.LogFunctionEnd(
                    MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name,
                    "Result1 = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// インポートファイルオープン処理前処理
        /// </summary>
        /// <param name="i_importMode">インポート処理の動作モード[Removal、Distribution]</param>
        /// <returns>Data Structure of CDtImportResult</returns>
        public CDtImportResult PrepareImport(DtImportMode i_importMode)
        {
            // Works on the already extracted ImportData folder. It returns NG/Failed if filtering
            // or rewriting throws, while a failed backup-file deletion only logs.
            CDtImportResult result = new CDtImportResult();
            result.Result = DtImportResultKinds.OK;
            try
            {
                // 開始ログ出力
                CDtSettingLibDefines.Logger.LogFunctionStart(
                    MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name,
                    "Argument1 = {0}", i_importMode);

                // 次のようなケースでは無条件で配布モードにする
                // エクスポートを行うユーザーとインポートするユーザーが異なる場合
                DtImportMode importMode = i_importMode;
                // A Removal import of a package exported by another Windows user, compared without
                // regard to case, is carried out as a Distribution. For example, an export by user
                // "a" imported by user "b" in Removal mode runs as Distribution.
                if (i_importMode == DtImportMode.Removal &&
                    !ExportFileSettings.Default.UserName.Equals(Environment.UserName, StringComparison.OrdinalIgnoreCase))
                {
                    importMode = DtImportMode.Distribution;
                    // Tells the caller that Removal was not honoured.
                    // checkNeedRegisteredSampleLibrary reads this flag to treat the case like
                    // Distribution.
                    result.IsLostDataAtRemoval = true;
                }

                // i.不要なファイルを消す
                removeUnnecessaryFiles(m_workFolderPathImportData, importMode);

                // ii.設定ファイルの再書き込み
                reWriteSettingFiles(m_workFolderPathImportData, importMode, false, true);

                //　iii.バックアップlist.xmlを削除する
                foreach (string fileName in Directory.GetFiles(m_workFolderPathImportData, "*" + "_bak.xml", SearchOption.AllDirectories))
                {
                    // Each *_bak.xml file is deleted on its own, so one file that cannot be
                    // removed is logged and does not fail the preparation.
                    try
                    {
                        CDtIOUtility.DeleteFile(fileName, MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
                    }
                    catch (Exception ex)
                    {
                        CDtSettingLibDefines.Logger.LogErrorException(ex);
                    }
                }
            }
            catch (Exception ex)
            {
                result.Result = DtImportResultKinds.NG;
                result.Error = DtImportErrorType.Failed;
                CDtSettingLibDefines.Logger.LogErrorException(ex);
            }
            finally
            {
                // ログ出力
                CDtSettingLibDefines.Logger.LogFunctionEnd(
                    MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name,
                    "Result1 = {0}", result);
            }

            return result;
        }
        #endregion

        #region インポート実行
        /// <summary>
        /// インポートメッセージの表示し、確認します。
        /// </summary>
        /// <param name="i_type">モジュールのType</param>
        /// <returns>Data Structure of CDtMessageBoxResult</returns>
        private CDtMessageBoxResultData confirmImportExecute(Type i_type)
        {
            // Returns null when the package has no SettingID, so the caller treats that case as a
            // cancel.
            CDtMessageBoxResultData messageResult = null;

            // The lambda assigns the captured messageResult, which is read after the synchronous
            // dispatcher call returns.
            Action action = new Action(() =>
            {
                CIwProductInfo currentProductInfo = CIwAppEnvironment.GetProductInfo();
                // Any difference in major, minor or revision shows a notice first. Its result is
                // not kept, so the confirmation below still follows.
                if (ExportFileSettings.Default.MajorVersion != currentProductInfo.MajorVersion
                    || ExportFileSettings.Default.MinorVersion != currentProductInfo.MinorVersion
                    || ExportFileSettings.Default.Revision != currentProductInfo.Revision)
                {
                    CDtMessageBoxHelper.ShowMessageBox(false, "MG_SIE_0021");
                }

                if (!string.IsNullOrEmpty(ExportFileSettings.Default.SettingID))
                {
                    if (ExportFileSettings.Default.SettingID.Equals("SystemSettings", StringComparison.OrdinalIgnoreCase))
                    {
                        // システム設定:全てを初期化しますか？
                        messageResult = CDtMessageBoxHelper.ShowMessageBox(false, "MG_SIE_0022", CDtSettingLibDefines.GetSettingName(ExportFileSettings.Default.SettingID));
                    }
                    else if (ExportFileSettings.Default.SettingID.Equals("SystemSettingsPart", StringComparison.OrdinalIgnoreCase))
                    {
                        // The argument order must match the plugin's ShowMessageImportConfirm: the
                        // owner window, then the work folder set by OpenImportFile.
                        object[] parameters = new object[2];
                        parameters[0] = this.m_ownerWindow;
                        parameters[1] = this.m_workFolderPath;
                        // Null arguments select the public parameterless constructor of the plugin
                        // type.
                        object pluginInstance = i_type.InvokeMember(
                            null,
                            BindingFlags.CreateInstance,
                            Type.DefaultBinder,
                            null, null, CultureInfo.InstalledUICulture);
                        // The as-cast yields null if the plugin returns anything other than
                        // CDtMessageBoxResultData, which the caller handles as a refusal.
                        messageResult = i_type.InvokeMember(
                            "ShowMessageImportConfirm",
                            BindingFlags.InvokeMethod,
                            Type.DefaultBinder,
                            pluginInstance, parameters, CultureInfo.InstalledUICulture) as CDtMessageBoxResultData;
                        CDtSettingLibDefines.Logger.LogComment(2, "messageResult=[{0}]", (messageResult == null) ? "null" : messageResult.ToString());
                    }
                    else
                    {
                        // Every other setting ID gets the generic confirmation, with the display
                        // name looked up from its ID.
                        messageResult = CDtMessageBoxHelper.ShowMessageBox(false, "MG_SIE_0013", CDtSettingLibDefines.GetSettingName(ExportFileSettings.Default.SettingID));
                    }
                }
            });
            // Dispatcher.Invoke blocks until the dialogs close, so the import thread waits for the
            // answer. It needs a non-null owner window.
            m_ownerWindow.Dispatcher.Invoke(action);
            return messageResult;
        }
        /// <summary>
        /// ユーザーデタインポート実行処理
        /// </summary>
        /// <param name="i_type">Assembly内の型情報</param>
        /// <returns>Data Structure of CDtImportResult</returns>
        private CDtImportResult executeImport(Type i_type)
        {
            // Stays null until the plugin returns, so the catch block can tell whether any result
            // object exists.
            CDtImportResult result = null;

            try
            {
                // 開始ログ出力
                CDtSettingLibDefines.Logger.LogFunctionStart(
                        MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name,
                        "Argument1 = {0}", i_type);

                // The order must match the plugin's ImportUserData signature: setting ID,
                // component work folder, owner window.
                object[] parameters = new object[3];
                parameters[0] = this.m_currentComponent.SettingID;
                parameters[1] = this.m_workFolderPath;
                parameters[2] = this.m_ownerWindow;
                // A fresh plugin instance is created for each import, with no shared state between
                // calls.
                object pluginInstance = i_type.InvokeMember(
                                    null,
                                    BindingFlags.CreateInstance,
                                    Type.DefaultBinder,
                                    null, null, CultureInfo.InstalledUICulture);

                // The as-cast gives null when the plugin returns a different type. Null passes
                // through to the caller unchanged.
                result =
                    i_type.InvokeMember("ImportUserData",
                            BindingFlags.InvokeMethod,
                            Type.DefaultBinder,
                            pluginInstance, parameters, CultureInfo.InstalledUICulture) as CDtImportResult;
                CDtSettingLibDefines.Logger.LogComment(2, "result=[{0}]", (result == null) ? "null" : result.ToString());
                // On NG the plugin is told not to show its own message, because this class reports
                // import results itself.
                if (result != null && result.Result == DtImportResultKinds.NG)
                {
                    // importの結果はCDtSettingImport内でメッセージを出力しているのでプラグイン内でのメッセージ表示禁止
                    result.DisableMessage = true;
                }
            }
            catch (Exception ex)
            {
                // Covers exceptions raised before the plugin returned, including a plugin
                // exception wrapped by reflection, as well as a null from the cast.
                if (result == null)
                {
                    result = new CDtImportResult();
                }
                result.Result = DtImportResultKinds.NG;
                result.Error = DtImportErrorType.Failed;
                CDtSettingLibDefines.Logger.LogErrorException(ex);
            }
            finally
            {
                // ログ出力
                CDtSettingLibDefines.Logger.LogLocalFunctionEnd(
                    MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }

            return result;
        }
        #endregion インポート実行

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            // Clean-up happens in Dispose(true); SuppressFinalize follows because there is nothing
            // left for a finalizer to do.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Handles the object disposing.
        /// <param name="disposing">true if disposing</param>
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // Only the disposing path does work: it deletes the temp root and clears the fields.
            // Any exception is logged and not rethrown.
            if (disposing)
            {
                try
                {
                    // 作業フォルダ削除処理
                    CDtIOUtility.DeleteDirectory(this.m_workFolderPathRoot, MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);

                    // プロパティクリア処理
                    if (this.m_ownerWindow != null) { this.m_ownerWindow = null; }
                    if (this.m_currentComponent != null) { this.m_currentComponent = null; }

                    // The list is cleared and dropped only when it has entries; an empty list
                    // reference is kept.
                    if (this.m_componentList != null && this.m_componentList.Count > 0)
                    {
                        this.m_componentList.Clear();
                        this.m_componentList = null;
                    }
                    if (this.m_versionString != null) { this.m_versionString = null; }
                    if (this.m_workFolderPath != null) { this.m_workFolderPath = null; }

                    // メンバ変数クリア
                    if (this.m_workFolderPathRoot != null) { this.m_workFolderPathRoot = null; }
                    if (this.m_workFolderPathImportData != null) { this.m_workFolderPathImportData = null; }

                }
                catch (Exception ex)
                {
                    CDtSettingLibDefines.Logger.LogErrorException(ex);
                }
            }
        }


        // インポート処理-START

        /// <summary>
        /// ユーザーデータインポート処理
        /// </summary>
        /// <param name="i_exportedFilePath">入力元の、エクスポートファイルフルパスを設定します。</param>
        /// <param name="i_importMode">インポート処理の動作モード[Removal、Distribution]</param>
        /// <param name="i_window">
        /// 親のウィンドウ
        /// </param>
        /// <param name="i_forceImport">確認メッセージを表示しないインポート実行を指定する。</param>
        /// <returns>Data Structure of CDtImportResult</returns>
        public static CDtImportResult ImportAllUserData(string i_exportedFilePath, DtImportMode i_importMode, Window i_window, bool i_forceImport)
        {
            // Works entirely in the shared Import temp folder, which the finally block deletes.
            // Unlike ImportUserData, exceptions are logged and rethrown.
            CDtImportResult result = new CDtImportResult();
           result.IsLostDataAtRemoval = false;
            try
            {
                CDtSettingLibDefines.Logger.LogFunctionStart(
                    MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_exportedFilePath, i_importMode, i_forceImport);

                // i.インポートファイルを作業フォルダにコピー
                string tmpExportFilePath = copyExportFileToTmpFolder(i_exportedFilePath);

                // ii.エクスポートファイルの設定情報を読み込み
                extractExportSettingFile(tmpExportFilePath);

                // iii.コンポーネントＩＤ判定
                if (!string.IsNullOrEmpty(ExportFileSettings.Default.SettingID))
                {
                    // Whole-data packages carry no SettingID, so a component package is rejected
                    // here before anything is extracted.
                    result.Result = DtImportResultKinds.NG;
                    result.Error = DtImportErrorType.Failed;
                    return result;

                }
                // iv.バージョン判定
                if (!checkVersion())
                {
                    // Rejects packages newer than the installed product; see checkVersion for the
                    // comparison.
                    result.Result = DtImportResultKinds.NG;
                    result.Error = DtImportErrorType.VersionError;
                    return result;
                }

                // v.作業フォルダのパスを設定します。
                string workFolder = System.IO.Path.Combine(CIwAppEnvironment.GetLocalTempPath("Import"), IMPORT_DATA_ROOT);

                // 現状のセッティングデータをバックアップを行う
                string backupFolderPath = CDtSettingLibDefines.BackupData(System.IO.Path.GetDirectoryName(CIwAppEnvironment.GetAppDataRootPath(AppDataType.Local)));

                // vi.エクスポートファイルの解凍
                List<string> filePathList = decompressExportedFile(tmpExportFilePath, workFolder);
                // Partial extraction is recorded, but the import goes on with the entries that
                // were extracted.
                if (filePathList.Count > 0)
                {
                    result.Result = DtImportResultKinds.NG;
                    result.Error = DtImportErrorType.ResourceCopyError;
                    StringBuilder builder = new StringBuilder();
                    foreach (string filePath in filePathList)
                    {
                        builder.Append("\n" + filePath);
                    }
                    result.ErrorMessage = builder.ToString();
                }

                // vii.次のようなケースでは無条件で配布モードにする
                // エクスポートを行うユーザーとインポートするユーザーが異なる場合
                DtImportMode importMode = i_importMode;
                // Same rule as in PrepareImport: a Removal of another user's export becomes
                // Distribution, and the caller is told through IsLostDataAtRemoval.
                if (i_importMode == DtImportMode.Removal &&
                    !ExportFileSettings.Default.UserName.Equals(Environment.UserName, StringComparison.OrdinalIgnoreCase))
                {
                    importMode = DtImportMode.Distribution;
                    result.IsLostDataAtRemoval = true;
                }

                // viii.Temp設定ファイルのインポート処理
                if (!importSpecialSetting(workFolder))
                {
                    // The special setting is read before removeUnnecessaryFiles runs, because
                    // TempSpecialSetting is in both ignore-folder lists and is deleted there. A
                    // failure here overwrites any earlier Error with AddinSettingError but keeps
                    // the ErrorMessage list, and the import continues.
                    result.Result = DtImportResultKinds.NG;
                    result.Error = DtImportErrorType.AddinSettingError;
                }

                // ix.不要なファイルを消す
                removeUnnecessaryFiles(workFolder, importMode);

                // x.設定ファイルの再書き込み
                reWriteSettingFiles(workFolder, importMode);

                //　xi.バックアップlist.xmlを削除する
                foreach (string fileName in Directory.GetFiles(workFolder, "*" + "_bak.xml", SearchOption.AllDirectories))
                {
                    // Each backup file is deleted separately, so a failure is logged without
                    // stopping the remaining steps.
                    try
                    {
                        CDtIOUtility.DeleteFile(fileName, MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
                    }
                    catch (Exception ex)
                    {
                        CDtSettingLibDefines.Logger.LogErrorException(ex);
                    }
                }

                // xii.設定ファイルを移動させる
                moveSettingFiles(workFolder, backupFolderPath);

                // xiii.ワークフォルダ移動
                moveWorkingFolder();

                // 配布モードの場合、サンプルライブラリ作成Disable保存ファイルを作成する
                if (importMode == DtImportMode.Distribution)
                {
                    // Uses the possibly downgraded mode, so a Removal of another user's package
                    // also writes the sample-library status file.
                    createFileForRegisteredSampleLibrary();
                }
            }
            catch (Exception ex)
            {
                // The result built so far is discarded and the exception reaches the caller, while
                // the finally block still removes the Import temp folder.
                CDtSettingLibDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                // 作業フォルダ削除処理
                CDtIOUtility.DeleteDirectory(CIwAppEnvironment.GetLocalTempPath("Import"), MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);

                // ログ出力
                CDtSettingLibDefines.Logger.LogFunctionEnd(
                    MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name,
                    "Return = {0}", result);
            }

            return result;
        }
        /// <summary>
        /// ワーキングフォルダ移動処理
        /// </summary>
        private static void moveWorkingFolder()
        {
            // Must run after moveSettingFiles, because its source folder lies in the moved app
            // data. Exceptions propagate to ImportAllUserData.
            try
            {
                CDtSettingLibDefines.Logger.LogFunctionStart(
                    MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
                //exportFromPath 共有フォルダに存在する作業フォルダ (ワークグループ接続)
                string exportFromPath = Path.Combine(
                    CIwAppEnvironment.GetAppDataRootPath(AppDataType.Local),
                    @"Browser\Neutral\WorkingFolder");
                //importToPath ローカルに存在する作業フォルダ (ワークグループ接続)
                string importToPath = CDtSettingLibDefines.GetWorkingFolderPath();

                // workingFolderがない場合は作成する
                if (!Directory.Exists(Path.GetDirectoryName(importToPath)))
                {
                    // Creates the working-root folder when the parent of the target path is
                    // missing.
                    CDtSettingLibDefines.CreateWorkingRootFolder();
                }
                // 上書きしてしまわないように念の為バックアップ作成
                if (Directory.Exists(importToPath))
                {
                    // workingFolderのbak
                    CDtSettingLibDefines.BackupData(importToPath);
                }
                // ワークフォルダ移動
                CDtIOUtility.MoveDirectoryEx(exportFromPath, Path.Combine(importToPath), MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
            finally
            {
                // ログ出力
                CDtSettingLibDefines.Logger.LogFunctionEnd(
                        MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// インポートポリシーチェック
        /// </summary>
        /// <param name="i_exportedFilePath">エクスポート設定ファイル</param>
        /// <returns>Data Structure of DtCheckImportPolicyResult</returns>
        public static DtCheckImportPolicyResult CheckImportPolicy(string i_exportedFilePath)
        {
            // Starts as Cancel, so any path that does not settle on Import or Upgrade returns
            // Cancel.
            DtCheckImportPolicyResult result = DtCheckImportPolicyResult.Cancel;
            try
            {
                CDtSettingLibDefines.Logger.LogFunctionStart(
                    MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name,
                    "Argument1 = {0}", i_exportedFilePath);

                // ダイアログ表示
                DtImportPolicy importPolicay = getImportPolicy(i_exportedFilePath);
                // Only a package that leaves the choice to the user opens the selection dialog.
                if (importPolicay == DtImportPolicy.UserSelect)
                {
                    CDtSelectImportPolicyDialog selectPolicyDialog = new CDtSelectImportPolicyDialog();
                    using (selectPolicyDialog)
                    {
                        selectPolicyDialog.ShowDialog();
                        // Only an accepted dialog changes the policy. Closing or cancelling keeps
                        // UserSelect, which maps to Cancel below.
                        if (selectPolicyDialog.DialogResult == true)
                        {
                            importPolicay = selectPolicyDialog.ImportPolicy;
                        }
                    }
                }

                // 移送元の移送方針に従う
                switch (importPolicay)
                {
                    // 移送先と同じ構成とみなす
                    case DtImportPolicy.Import:
                        result = DtCheckImportPolicyResult.Import;
                        break;

                    // エクスポート先と同じ作業フォルダを使用して作業を継続できる
                    case DtImportPolicy.Upgrade:
                        result = DtCheckImportPolicyResult.Upgrade;
                        break;

                    // ユーザーが選択する
                    case DtImportPolicy.UserSelect:
                        // Reached when the dialog was not accepted or the dialog itself returned
                        // UserSelect.
                        result = DtCheckImportPolicyResult.Cancel;
                        break;

                    // Covers values read from the package that are not defined in DtImportPolicy.
                    default:
                        result = DtCheckImportPolicyResult.Cancel;
                        break;
                }
            }
            finally
            {
                // 作業フォルダ削除処理
                CDtIOUtility.DeleteDirectory(CIwAppEnvironment.GetLocalTempPath("Import"), MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);

                // ログ出力
                CDtSettingLibDefines.Logger.LogFunctionEnd(
                    MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name,
                    "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// インポートポリシー取得
        /// </summary>
        /// <param name="i_exportedFilePath">エクスポート設定ファイル</param>
        /// <returns>Data Structure of DtImportPolicy</returns>
        private static DtImportPolicy getImportPolicy(string i_exportedFilePath)
        {
            // Stays UserSelect if reading throws; the exception still propagates after the finally
            // block.
            DtImportPolicy importPolacy = DtImportPolicy.UserSelect;
            string tmpFilePath = null;
            try
            {
                CDtSettingLibDefines.Logger.LogFunctionStart(
                    MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name,
                    "Argument1 = {0}", i_exportedFilePath);

                // エクスポートファイルの設定情報を読み込みIMPORTポリシーをチェック
                string fileName = Path.GetFileNameWithoutExtension(i_exportedFilePath);
                // The copy is placed in the Import temp folder, named with .iwb, and the
                // finally block deletes it.
                string tmpFolderPath = CIwAppEnvironment.GetLocalTempPath("Import");
                // CreateDirectory does nothing when the folder already exists.
                Directory.CreateDirectory(tmpFolderPath);
                // The copy always uses the .iwb extension; for example, "Data.dat" becomes
                // "Data.iwb" in the Import temp folder.
                tmpFilePath = Path.Combine(tmpFolderPath, fileName + ".iwb");
                // Overwrites a copy left by an earlier call with the same file name.
                File.Copy(i_exportedFilePath, tmpFilePath, true);
                // Writes exportSetting.xml into the Import temp folder. CheckImportPolicy's
                // finally block removes it along with the folder.
                extractExportSettingFile(tmpFilePath);
                // The raw integer setting is cast without validation; undefined values end in the
                // default case of CheckImportPolicy.
                importPolacy = (DtImportPolicy)ExportFileSettings.Default.ImportPolicy;

                return importPolacy;
            }
            finally
            {
                // 作業フォルダ削除処理
                if (!string.IsNullOrEmpty(tmpFilePath))
                {
                    try
                    {
                        CDtIOUtility.DeleteFile(tmpFilePath, MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
                    }
                    catch (Exception ex)
                    {
                        CDtSettingLibDefines.Logger.LogErrorException(ex);
                    }
                }

                // ログ出力
                CDtSettingLibDefines.Logger.LogFunctionEnd(
                    MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name,
                    "Return = {0}", importPolacy);
            }
        }
        #region インポート初期処理
        /// <summary>
        /// インポートファイルのコピー
        /// </summary>
        /// <param name="i_exportedFilePath">入力元の、エクスポートファイルフルパスを設定します。</param>
        /// <returns>作業用フォルダのインポートファイルパス</returns>
        private static string copyExportFileToTmpFolder(string i_exportedFilePath)
        {
            // Always uses the fixed name tmpExportedFile.iwb in the Import temp folder, so only
            // one whole-data import can use that folder at a time.
            string tmpExportFilePath = string.Empty;
            try
            {
                CDtSettingLibDefines.Logger.LogFunctionStart(
                    MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name,
                    "Argument1 = {0}", i_exportedFilePath);

                // i.インポートファイルを作業フォルダにコピー
                string wrkFolder = System.IO.Path.Combine(CIwAppEnvironment.GetLocalTempPath("Import"));
                // Deletes everything previously in the Import temp folder, including leftovers
                // from earlier runs, before the copy is made.
                CDtIOUtility.DeleteDirectory(wrkFolder, MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
                Directory.CreateDirectory(wrkFolder);

                tmpExportFilePath = Path.Combine(wrkFolder, "tmpExportedFile.iwb");
                // No overwrite is needed, because the folder was just recreated empty.
                File.Copy(i_exportedFilePath, tmpExportFilePath);

                return tmpExportFilePath;
            }
            finally
            {
                // ログ出力
                CDtSettingLibDefines.Logger.LogFunctionEnd(
                    MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name,
                    "Return = {0}", tmpExportFilePath);
            }
        }

        /// <summary>
        /// 設定ファイルを読み込みます。
        /// </summary>
        /// <param name="i_exportedFilePath">設定ファイル</param>
        private static void extractExportSettingFile(string i_exportedFilePath)
        {
            // With no root given, the settings file goes into the shared Import temp folder.
            extractExportSettingFile(i_exportedFilePath, null);
        }

        /// <summary>
        /// 設定ファイルを読み込みます。
        /// </summary>
        /// <param name="i_exportedFilePath">設定ファイル</param>
        /// <param name="i_workFolderRoot">作業フォルダルート</param>
        private static void extractExportSettingFile(string i_exportedFilePath, string i_workFolderRoot)
        {
            try
            {
                CDtSettingLibDefines.Logger.LogFunctionStart(
                    MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name,
                    "Argument1 = {0}", i_exportedFilePath);

                // An empty string is treated like null and falls back to the Import temp folder.
                string workFolderPath = !string.IsNullOrEmpty(i_workFolderRoot) ? i_workFolderRoot : CIwAppEnvironment.GetLocalTempPath("Import");
                // 設定ファイルを取り出して設定内容を取得する
                string exportSettingPath = Path.Combine(workFolderPath, "exportSetting.xml");
                if (!Directory.Exists(Path.GetDirectoryName(exportSettingPath)))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(exportSettingPath));
                }

                // exportSetting.xmlを、設定ファイル読み込み用作業フォルダにコピーする
                using (CDtBinder binder = new CDtBinder())
                {
                    // The package is opened read-only, and only exportSetting.xml is taken from it
                    // here.
                    binder.Open(i_exportedFilePath, DtOpenMode.ReadOnly);
                    binder.GetFile(@"exportSetting.xml", exportSettingPath);
                }
                // 対象のファイルから読み込んだexportSetting.xmlを読み込む
                ((XmlSettingsProvider)ExportFileSettings.Default.Providers[typeof(XmlSettingsProvider).FullName]).ConfigPath = workFolderPath;
                // Reload discards cached values, so every later read of ExportFileSettings.Default
                // comes from this package. Because the object is static, the next extraction
                // replaces these values for all callers.
                ExportFileSettings.Default.Reload();
            }
            finally
            {
                // ログ出力
                CDtSettingLibDefines.Logger.LogFunctionEnd(
                    MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// バージョン情報のチェック
        /// </summary>
        /// <returns>true:成功 false:失敗</returns>
        private static bool checkVersion()
        {
            // Returns true when the package version is equal to or older than the product; only a
            // newer package fails.
            bool result = true;
            try
            {
                CDtSettingLibDefines.Logger.LogFunctionStart(
               MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);

                // テンポラリ設定ファイルより取得したバージョンが現状のバージョンより新しいときエラーとする
                CIwProductInfo nowInfo = CIwAppEnvironment.GetProductInfo();
                // Both versions use the major, minor and third number. For example, product 5.2.0
                // against package 5.3.0 compares as less than, so checkVersion returns false.
                Version nowVersion = new Version(nowInfo.MajorVersion, nowInfo.MinorVersion, nowInfo.Revision);
                Version importExportVersion = new Version(
                    ExportFileSettings.Default.MajorVersion,
                    ExportFileSettings.Default.MinorVersion,
                    ExportFileSettings.Default.Revision);

                if (nowVersion.CompareTo(importExportVersion) < 0)
                {
                    result = false;
                }
            }
            finally
            {
                // ログ出力
                CDtSettingLibDefines.Logger.LogFunctionEnd(
                    MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name,
                    "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// エクスポートファイルの解凍
        /// </summary>
        /// <param name="i_exportedFilePath">エクスポートファイル</param>
        /// <param name="i_dstFolderPath">作業用フォルダ</param>
        /// <returns>解凍失敗ファイルリスト</returns>
        private static List<string> decompressExportedFile(string i_exportedFilePath, string i_dstFolderPath)
        {
            // Collects target paths that could not be extracted. An empty list means every entry
            // with a folder part was written.
            List<string> resultErrorFileList = new List<string>();
            try
            {
                CDtSettingLibDefines.Logger.LogFunctionStart(
                    MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}",
                    i_exportedFilePath, i_dstFolderPath);

                using (CDtBinder binder = new CDtBinder())
                {
                    binder.Open(i_exportedFilePath, DtOpenMode.ReadOnly);
                    CDtStoredFileArray fileArray = binder.GetStoredFileArray();
                    // Each entry is handled on its own, so one failure does not stop the rest of
                    // the extraction.
                    for (int i = 0; i < fileArray.Length; i++)
                    {
                        // Entries without a directory separator, such as exportSetting.xml at the
                        // package root, are skipped; they are read separately.
                        string storedFilePath = fileArray[i].StoredFilePath;

                        //ディレクトリを含まないファイルは除外する
                        if (!storedFilePath.Contains(Path.DirectorySeparatorChar))
                        {
                            continue;
                        }

                        string distributeFilePath = string.Empty;
                        try
                        {
                            distributeFilePath = Path.Combine(i_dstFolderPath, storedFilePath);
                            // Rejects entries whose combined path resolves outside the target. For
                            // example, "..\x\a.xml" under C:\t\ImportData resolves to C:\t\x\a.xml
                            // and is listed as a failure. A rooted stored path replaces the folder
                            // in Path.Combine and is rejected the same way.
                            if (!isPathUnderFolder(distributeFilePath, i_dstFolderPath))
                            {
                                resultErrorFileList.Add(distributeFilePath);
                                continue;
                            }
                            string distributeDir = Path.GetDirectoryName(distributeFilePath);
                            if (!Directory.Exists(distributeDir))
                            {
                                Directory.CreateDirectory(distributeDir);
                            }
                            // The missing directory was created first, so nested entries can be
                            // written without their parent folders being stored in the package.
                            binder.GetFile(storedFilePath, distributeFilePath);
                        }
                        catch (Exception)
                        {
                            // If Path.Combine itself threw, distributeFilePath is still empty, so
                            // an empty string is recorded for that entry.
                            resultErrorFileList.Add(distributeFilePath);
                            continue;
                        }
                    }
                }
                return resultErrorFileList;
            }

            finally
            {
                // ログ出力
                CDtSettingLibDefines.Logger.LogFunctionEnd(
                    MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name,
                    "Return = {0}", resultErrorFileList);
            }
        }

        /// <summary>
        /// パスが指定フォルダ配下かどうかを判定します
        /// </summary>
        /// <param name="i_path">判定対象パス</param>
        /// <param name="i_folderPath">フォルダパス</param>
        /// <returns>true:フォルダ配下</returns>
        private static bool isPathUnderFolder(string i_path, string i_folderPath)
        {
            // Appending exactly one separator stops sibling folders from matching. For example,
            // C:\t\Import becomes C:\t\Import\, so C:\t\Import2\a.xml does not match.
            string folderFullPath = Path.GetFullPath(i_folderPath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar)
                + Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(i_path);
            // Both paths are normalised by GetFullPath first, so ".." segments and mixed case
            // cannot bypass the check.
            return fullPath.StartsWith(folderFullPath, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// 不要ファイルを削除します
        /// </summary>
        /// <param name="i_rootFolderPath">ダウンロードフォルダ</param>
        /// <param name="i_importMode">インポートモード</param>
        private static void removeUnnecessaryFiles(string i_rootFolderPath, DtImportMode i_importMode)
        {
            string[] ignoreFileList = new string[] { };
            string[] ignoreFolderList = new string[] { };
            // Distribution uses the longer lists. Removal, and any other mode, uses the removal
            // lists.
            if (i_importMode == DtImportMode.Distribution)
            {
                ignoreFileList = IGNORE_FILE_LIST_DISTRIBUTION;
                ignoreFolderList = IGNORE_FOLDER_LIST_DISTRIBUTION;
            }
            else
            {
                ignoreFileList = IGNORE_FILE_LIST_REMOVAL;
                ignoreFolderList = IGNORE_FOLDER_LIST_REMOVAL;
            }

            // ダウンロードフォルダと同じディレクトリのフォルダ名を取得する
            DirectoryInfo rootFolder = new DirectoryInfo(i_rootFolderPath);
            // The first subfolder of the root is taken as the product folder. A root with no
            // subfolders makes this index throw.
            string documentManagementProduct = rootFolder.GetDirectories()[0].Name;

            // Read-only attributes are cleared first so that the deletions below can succeed.
            CDtIOUtility.RemoveReadonlyAttribute(new DirectoryInfo(i_rootFolderPath));
            // ファイルの削除
            foreach (string ignoreFileName in ignoreFileList)
            {
                // Each listed name is matched at any depth, and every match is deleted.
                string[] filePaths = Directory.GetFiles(i_rootFolderPath, ignoreFileName, SearchOption.AllDirectories);
                foreach (string filePath in filePaths)
                {
                    CDtIOUtility.DeleteFile(filePath, MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
                }
            }

            // フォルダの削除
            foreach (string ignoreFolderName in ignoreFolderList)
            {
                // Folders, unlike files, are resolved only relative to the product folder.
                CDtIOUtility.DeleteDirectory(
                    System.IO.Path.Combine(i_rootFolderPath, documentManagementProduct, ignoreFolderName),
                    MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        #region 設定ファイル置き換え
        /// <summary>
        /// 設定ファイルの再書き込み
        /// </summary>
        /// <param name="i_rootFolderPath">作業フォルダルート</param>
        /// <param name="i_importMode">インポートモード</param>
        private static void reWriteSettingFiles(string i_rootFolderPath, DtImportMode i_importMode)
        {
            // The whole-data variant: it writes the upgrade marker and does not copy resource
            // files.
            reWriteSettingFiles(i_rootFolderPath, i_importMode, true, false);
        }

        /// <summary>
        /// 設定ファイルの再書き込み
        /// </summary>
        /// <param name="i_rootFolderPath">作業フォルダルート</param>
        /// <param name="i_importMode">インポートモード</param>
        /// <param name="i_createUpgradeFile">更新ファイル作成フラグ</param>
        /// <param name="i_copyResourceFile">リソースファイル</param>
        private static void reWriteSettingFiles(string i_rootFolderPath, DtImportMode i_importMode, bool i_createUpgradeFile, bool i_copyResourceFile)
        {
            try
            {
                CDtSettingLibDefines.Logger.LogFunctionStart(
                    MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name,
                    "Argument1 = {0}", i_rootFolderPath);

                // The destination is the parent of the local app-data root, the same folder
                // moveSettingFiles moves data into.
                string importDestFolderPath = Path.GetDirectoryName(CIwAppEnvironment.GetAppDataRootPath(AppDataType.Local));

                // ダウンロードフォルダと同じディレクトリのフォルダ名を取得する
                DirectoryInfo rootFolder = new DirectoryInfo(i_rootFolderPath);
                // The first subfolder of the extracted root is treated as the product folder, as
                // in removeUnnecessaryFiles.
                string documentManagementProduct = rootFolder.GetDirectories()[0].Name;

                // 現在のバージョンフォルダ名
                string versionDir = CDtIOUtility.GetVersionFolderName();
                string existResourceFilePath = null;
                // Component imports point rewritten references at the current version folder, for
                // example <dest>\<current version>\ExportedResources. Whole-data imports point
                // them at <dest>\<product folder>\ExportedResources.
                if (i_copyResourceFile)
                {
                    existResourceFilePath = Path.Combine(importDestFolderPath, versionDir, "ExportedResources");
                }
                else
                {
                    existResourceFilePath = Path.Combine(importDestFolderPath, documentManagementProduct, "ExportedResources");
                }

                foreach (CDtReplaceSettingInfo info in CDtReplaceSettingManager.Instance.ReplaceSettingInfoList)
                {
                    // Matches any file whose name ends with info.FileName. Only the first match is
                    // rewritten, and a missing file is skipped.
                    string[] filePaths = Directory.GetFiles(i_rootFolderPath, "*" + info.FileName, SearchOption.AllDirectories);
                    if (filePaths.Length == 0)
                    {
                        continue;
                    }

                    CDtReplaceSettingManager.Instance.ReWriteSettingFile(filePaths[0], existResourceFilePath, info, true, i_importMode);
                }

                // リソースファイル本体のコピー
                if (i_copyResourceFile)
                {
                    // Copies the package's resources into the current version's ExportedResources
                    // folder, the one the rewritten references point to.
                    string dPath = Path.Combine(i_rootFolderPath, documentManagementProduct, "ExportedResources");
                    if (Directory.Exists(dPath))
                    {
                        CDtIOUtility.DirectoryCopy(dPath, existResourceFilePath);
                    }
                }

                // 更新ファイル作成（配賦の次回起動時の更新通知対応）
                if (i_createUpgradeFile)
                {
                    // An empty TempComponentUpgradeStatus.xml is placed in the work folder, so it
                    // reaches app data with the later moveSettingFiles.
                    string tempComponentUpgradeStatus = Path.Combine(new string[]
                    {
                        i_rootFolderPath,
                        documentManagementProduct,
                        "Upgrade",
                        "Neutral",
                        "TempComponentUpgradeStatus.xml"
                    });
                    string tempDir = Path.GetDirectoryName(tempComponentUpgradeStatus);
                    if (!Directory.Exists(tempDir))
                    {
                        Directory.CreateDirectory(tempDir);
                    }

                    // Creates a zero-length file, truncating any existing one, and closes the
                    // handle at once.
                    File.Create(tempComponentUpgradeStatus).Close();
                }
            }
            finally
            {
                // ログ出力
                CDtSettingLibDefines.Logger.LogFunctionEnd(
                    MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }
        #endregion
        #endregion インポート初期処理

        #region インポート後処理
        /// <summary>
        /// 設定ファイルの移動
        /// </summary>
        /// <param name="i_srcFolderPath">作業フォルダ</param>
        /// <param name="i_backupPath">バックアップフォルダ</param>
        private static void moveSettingFiles(string i_srcFolderPath, string i_backupPath)
        {
            try
            {
                CDtSettingLibDefines.Logger.LogFunctionStart(
                    MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name,
                    "Argument1 = {0}", i_srcFolderPath);

                // Settings land in the parent of the local app-data root, and its own parent is
                // created if missing.
                string dstFolderPath = Path.GetDirectoryName(CIwAppEnvironment.GetAppDataRootPath(AppDataType.Local));
                string wrkFolderPath = Path.GetDirectoryName(dstFolderPath);
                if (!Directory.Exists(wrkFolderPath))
                {
                    Directory.CreateDirectory(wrkFolderPath);
                }

                // 設定ファイルの移動
                CDtIOUtility.MoveDirectoryEx(i_srcFolderPath, dstFolderPath, MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);

                // With a backup folder given, version folders older than the imported major.minor
                // are copied back from it after the move.
                if (!string.IsNullOrEmpty(i_backupPath))
                {
                    // インポートしたデータより古いバージョンのフォルダをバックアップから戻す
                    Version installedVersion = new Version(
                            ExportFileSettings.Default.MajorVersion,
                            ExportFileSettings.Default.MinorVersion, 0);

                    // Each top-level backup folder name is parsed as a version. A name that is not
                    // a version throws, and the catch logs and skips it.
                    foreach (string srcVersionDir in Directory.GetDirectories(i_backupPath, "*.*", SearchOption.TopDirectoryOnly))
                    {
                        try
                        {
                            string rawDirName = new DirectoryInfo(srcVersionDir).Name;
                            Version upgradedVersion = new Version(rawDirName);
                            // A name such as "5.1" parses with Revision -1, so ".0" is appended
                            // and "5.1.0" is parsed.
                            if (upgradedVersion.Revision < 0)
                            {
                                upgradedVersion = new Version(rawDirName + ".0");
                            }

                            // For example, with an imported 5.2 the installed version is 5.2.0:
                            // backup "5.1" is restored, while "5.2" and "6.0" are not.
                            if (upgradedVersion.CompareTo(installedVersion) < 0)
                            {
                                CDtIOUtility.DirectoryCopy(srcVersionDir, dstFolderPath + System.IO.Path.DirectorySeparatorChar + rawDirName);
                            }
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
                // ログ出力
                CDtSettingLibDefines.Logger.LogFunctionEnd(
                    MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }
        #endregion
        #endregion プライベートメソッド

        /// <summary>
        /// サンプルキャビネットを登録するかどうか確認する
        /// </summary>
        /// <param name="i_importMode">インポートモード</param>
        /// <param name="i_prepareResult">インポート前に実行する処理の結果</param>
        /// <returns>true:サンプルキャビネットを登録する</returns>
        private bool checkNeedRegisteredSampleLibrary(DtImportMode i_importMode, CDtImportResult i_prepareResult)
        {
            // True only for a Library component in Distribution, or in a Removal downgraded by
            // PrepareImport, when no Cabinets.xml exists yet.
            bool needRegisteredSampleLibrary =
                this.m_currentComponent.SettingID.Equals("Library", StringComparison.OrdinalIgnoreCase)
                && ((i_importMode == DtImportMode.Distribution)
                    || (i_prepareResult != null && i_prepareResult.IsLostDataAtRemoval))
                && !File.Exists(s_cabinetsXmlPath);

            CDtSettingLibDefines.Logger.LogComment(2,"needRegisteredSampleLibrary=[{0}]",needRegisteredSampleLibrary);

            return needRegisteredSampleLibrary;
        }

        #region 配布モードにて、サンプルライブラリの登録Disable
        /// <summary>
        /// サンプルキャビネット作成Disable保存ファイルを作成する
        /// </summary>
        private static void createFileForRegisteredSampleLibrary()
        {
            // Writes <SettingImportStatus><RegisteredSampleLibrary
            // value="False"/></SettingImportStatus> into the DMS neutral local data folder,
            // replacing what CIwFile.Save finds there.
            try
            {
                CDtSettingLibDefines.Logger.LogLocalFunctionStart(
                    MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
                string settinngFolderPath = CIwAppEnvironment.GetLocalAppDataPath(
                    "DMS",
                    LocaleType.Neutral);
                string filePath = settinngFolderPath + Path.DirectorySeparatorChar + FILENAME_SETTING_IMPORT_STATUS;
                XmlDocument doc = new XmlDocument();
                // XML宣言
                // <?xml version="1.0" encoding="utf-8" ?>
                XmlDeclaration xmldecl = doc.CreateXmlDeclaration("1.0", "utf-8", null);
                doc.AppendChild(xmldecl);

                // ルートノード作成
                XmlElement root = doc.CreateElement(NODE_SETTING_IMPORT_STATUS);
                doc.AppendChild(root);

                // サンプルライブラリ作成Disable保存情報ノード
                // <RegisteredSampleLibrary value="****" />
                XmlNode condition = doc.CreateNode(XmlNodeType.Element, NODE_REGISTERED_SAMPLE_LIBRARY, null);
                root.AppendChild(condition);
                XmlAttribute attribute;
                attribute = doc.CreateAttribute(NODE_ATTRIBUTE_VALUE);
                // bool.ToString gives "False" for the default constant.
                attribute.Value = DEFAULT_REGISTER_SAMPLE_LIBRARY.ToString();
                condition.Attributes.Append(attribute);

                //ファイルをセーブする
                CIwFile.Save(doc, filePath);
                return;
            }
            catch (Exception ex)
            {
                // A failure is only logged. The import result is not changed by a missing status
                // file.
                CDtSettingLibDefines.Logger.LogErrorException(ex);
                return;
            }
            finally
            {
                // ログ出力
                CDtSettingLibDefines.Logger.LogLocalFunctionEnd(
                    MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }
        #endregion

        #region インポート後のTemp設定ファイル読込/Office Toolbarの有効化
        /// <summary>
        /// Tempファイルに保存した他機能の設定を反映する
        /// </summary>
        /// <param name="i_rootFolderPath">作業フォルダルート</param>
        /// <returns>true:成功 false:失敗</returns>
        private static bool importSpecialSetting(string i_rootFolderPath)
        {
            // Returns false only if reading or applying the setting throws. A missing or
            // unparsable file leaves the toolbar as it is and returns true.
            bool result = true;
            try
            {
                CDtSettingLibDefines.Logger.LogLocalFunctionStart(
                    MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name,
                    "i_rootFolderPath=[{0}]",
                    i_rootFolderPath);
                DirectoryInfo rootFolder = new DirectoryInfo(i_rootFolderPath);
                // The first subfolder of the work folder is treated as the product folder, as
                // elsewhere in this class.
                string showImptProduct = rootFolder.GetDirectories()[0].Name;
                string tempFilePath = Path.Combine(
                    i_rootFolderPath,
                    showImptProduct,
                    @"TempSpecialSetting",
                    "TempSpecialSetting.xml");

                if (File.Exists(tempFilePath))
                {
                    bool? item = loadTempSpecialSetting(tempFilePath);
                    // Only a parsed true or false changes the toolbar; null means the element was
                    // missing or unreadable.
                    if (item != null && item.HasValue)
                    {
                        setAddinToolBarSetting(item.Value);
                    }
                    else
                    {
                        CDtSettingLibDefines.Logger.LogError("failed to load :[{0}]", tempFilePath);
                    }
                }
            }
            catch (Exception ex)
            {
                CDtSettingLibDefines.Logger.LogErrorException(ex);
                result = false;
            }
            finally
            {
                CDtSettingLibDefines.Logger.LogLocalFunctionEnd(
                    MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name,
                    "result=[{0}]",
                    result);
            }

            return result;
        }

        /// <summary>
        /// Returns null when the file is absent, the element is missing or its text is not a
        /// boolean. Load and XPath exceptions propagate to importSpecialSetting.
        /// </summary>
        private static bool? loadTempSpecialSetting(string i_settingFilePath)
        {
            bool? isAddinToolBarChecked = null;

            try
            {
                CDtSettingLibDefines.Logger.LogLocalFunctionStart(
                    System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name,
                    "i_settingFilePath=[{0}]",
                    i_settingFilePath);

                if (File.Exists(i_settingFilePath))
                {
                    XmlDocument doc = new XmlDocument();
                    // Reads /SpecialSettings/IsAddInToolbarChecked from the document.
                    CIwFile.Load(ref doc, i_settingFilePath);
                    XmlElement elemIsAddInToolbarChecked = doc.SelectSingleNode("/SpecialSettings/IsAddInToolbarChecked") as XmlElement;
                    bool itemValue;
                    // bool.TryParse accepts "true" or "false" in any case; a value such as "1"
                    // leaves the result null.
                    if (elemIsAddInToolbarChecked != null
                        && bool.TryParse(elemIsAddInToolbarChecked.InnerText, out itemValue))
                    {
                        isAddinToolBarChecked = itemValue;
                    }
                }
            }
            finally
            {
                CDtSettingLibDefines.Logger.LogLocalFunctionEnd(
                    System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name,
                    "isAddinToolBarChecked=[{0}]",
                    isAddinToolBarChecked.HasValue ? isAddinToolBarChecked.ToString() : "null");
            }

            return isAddinToolBarChecked;
        }

        /// <summary>
        /// Changes the Office toolbar only when Office is installed and its loader check passes,
        /// and only when the current state differs from the requested one.
        /// </summary>
        private static void setAddinToolBarSetting(bool i_isAddInToolbarChecked)
        {
            try
            {
                CDtSettingLibDefines.Logger.LogLocalFunctionStart(
                    MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name,
                    "i_isAddInToolbarChecked=[{0}]",
                    i_isAddInToolbarChecked);
                // Install state, loader check and current enabled state are all read before
                // deciding, and the decision is logged.
                CDtOfficeToolbarStatus otkData = new CDtOfficeToolbarStatus();

                bool isInstalled = otkData.IsOfficeInstalled();//Officeインストール状況取得
                bool isCorrect = otkData.IsOtkLoaderCorrect();//Office新旧判定値取得
                bool isEnabled = otkData.IsEnabled();
                CDtSettingLibDefines.Logger.LogComment(
                    2,
                    "isInstalled=[{0}], isCorrect=[{1}], isEnabled=[{2}]",
                    isInstalled, isCorrect, isEnabled);


                // An enable request in an environment without a suitable Office is logged as an
                // error. A disable request in such an environment does nothing.
                if (i_isAddInToolbarChecked == true)
                {
                    if (isInstalled == true & isCorrect == true)
                    { //Office環境有りで、Disable状態だったら
                        // An already enabled toolbar is left untouched.
                        if (isEnabled == false)
                        {
                            otkData.SetEnabled(i_isAddInToolbarChecked); //Enableに変更する
                        }
                    }
                    else
                    {
                        CDtSettingLibDefines.Logger.LogError(
                            "cannot set addin setting. isInstalled=[{0}], isCorrect=[{1}], isEnabled=[{2}]",
                            isInstalled, isCorrect, isEnabled);
                    }
                }
                else if (isInstalled==true & isCorrect==true&isEnabled==true) //Office環境有りで、Enable状態だったら
                {
                     // Disables the toolbar only when it is currently enabled in a suitable Office
                     // environment.
                     otkData.SetEnabled(i_isAddInToolbarChecked); //Disableに変更する
                }

            }
            finally
            {
                CDtSettingLibDefines.Logger.LogLocalFunctionEnd(
                    MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }
        #endregion
    }
}
