/*
 * Shared definitions for the settings import/export library: the module ID, folder and file names,
 * setting IDs and log format strings, plus helpers built on them. Logger resolves the module
 * logger from the "SIE" ID, and both this class and CDtIOUtility write through it. LoadResource
 * merges the glossary and message files into the WPF application resources, which GetSettingName
 * reads, so LoadResource must run first. BackupData renames a folder to a free "_backup" name
 * through CDtIOUtility.MoveDirectory. The working-folder methods build a path under an
 * extended-settings document root or under My Documents, and CreateWorkingRootFolder creates that
 * root as a hidden folder.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.Utility;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Common.SettingImportExportLib.Common
{
    /// <summary>
    /// 公開定義クラス
    /// </summary>
    public static class CDtSettingLibDefines
    {
        #region 定数宣言
        /// <summary>モジュール名(SettingImportExportLib.dll)</summary>
        public const string MODULE_ID_SETTING_IMPORT_EXPORT = "SIE";
        
        /// <summary>リソースフォルダー名</summary>
        public const string RESOURCE_FOLDER_NAME = "ExportedResources";

        // SettingsExport
        /// <summary> Export 設定ファイル名</summary>
        public const string EXPORT_SETTING_FILENAME = "exportSetting.xml";

        /// <summary>プロバイダ名</summary>
        public const string PROVIDER_NAME = "Selnevel.elroVo.Common.SettingImportExportLib.Configuration.XmlSettingsProvider";

        // Management Settings Backup File

        /// <summary>バックアップファイル名</summary>
        public const string USER_DATA_BACKUP_NAME = "_backup";

        // Management Settings Backup File
        /// <summary>バックアップファイルの最大個数</summary>
        public const int USER_DATA_BACKUP_MAX_COUNT = 1000;

        /// <summary> 入力フォルダ名</summary>
        public const string IMPORT_FOLDERNAME = "Import";
        /// <summary> 出力フォルダ名</summary>
        public const string EXPORT_FOLDERNAME = "Export";

        #region エクスポート設定情報
        /// <summary>システムチェックリストのIDとして扱うため、ダミーの値を設定</summary>
        public const string SETTING_ID_SYSTEMSETTING = "SystemSettings";
        /// <summary>システムの3種の設定を格納する XML のグループのID</summary>
        public const string SETTING_ID_SYSTEMSETTING_PART = "SystemSettingsPart";
        /// <summary> ブラウザリボン（ユーザリボン・ブラウザ固定リボン・コンテキストリボン）のID </summary>
        public const string SETTING_ID_BROWSER_RIBBON = "BrowserRibbon";
        /// <summary> エディタリボン（ユーザリボン・エディタ固定リボン・コンテキストリボン）のID </summary>
        public const string SETTING_ID_EDITOR_RIBBON = "EditorRibbon";
        /// <summary> ブラウザQAT（クイック アクセス ツールバー）のID </summary>
        public const string SETTING_ID_BROWSER_QAT = "BrowserQAT";
        /// <summary> エディタQAT（クイック アクセス ツールバー）のID </summary>
        public const string SETTING_ID_EDITOR_QAT = "EditorQAT";
        /// <summary>ライブラリのID</summary>
        public const string SETTING_ID_LIBRARY = "Library";
        /// <summary>アウトプットバーのID</summary>
        public const string SETTING_ID_OUTPUTBAR = "OutputBar";
        /// <summary>モニターフォルダのID</summary>
        public const string SETTING_ID_MONITORTARGET = "MonitorTarget";
        /// <summary>抽出条件のID</summary>
        public const string SETTING_ID_EXTRACT = "Extract";
        /// <summary>自動実行フォルダのID</summary>
        public const string SETTING_ID_AUTOEXECUTIONTARGET = "AutoExecutionFolder";
        #endregion

        #region ユーザ設定ファイル名
        /// <summary>出力バーユーザ設定リスト情報のXMLファイル名</summary>
        public const string OUTPUT_BAR_USER_LIST_XML_FILE_NAME = "UserOutputBarList.xml";
        /// <summary>作業者アイコンリスト情報のXMLファイル名</summary>
        public const string OUTPUT_WORK_ICON_LIST_XML_FILE_NAME = "WorkIconList.xml";
        /// <summary>メール送信のPDF出力設定</summary>
        public const string USER_SETTINGS_MAIL_PDF_XML_FILE_NAME = "MailPdfSetting.xml";
        /// <summary>カスタム用語集</summary>
        public const string USER_SETTINGS_CUSTOM_GLOSSARY_XML_FILE_NAME = "CustomGlossary.xml";

        /// <summary>
        /// Only LoadResource uses this glossary file name, merging the file into the application's
        /// resource dictionaries.
        /// </summary>
        private const string GLOSSARY_FILE_NAME_SETTINGIMPORTEXPORT = "gl_elrovo_import_export_tool.xaml";
        #endregion

        /// <summary>ログフォーマット指定なし</summary>
        public const string FORMAT_NONE = null;

        /// <summary>関数終了時の出力ログ情報(１)</summary>
        public const string FUNCEND_OUT_1 = "Result1 = {0}";
        /// <summary>関数終了時の出力ログ情報(２)</summary>
        public const string FUNCEND_OUT_2 = "Result1 = {0} : Result2 = {1}";
        /// <summary>関数終了時の返り値ログ情報</summary>
        public const string FUNCEND_RETURN = "Return = {0}";
        /// <summary>関数終了時の返り値＋出力ログ情報(１)</summary>
        public const string FUNCEND_RETURN_AND_OUT_1 = "Return = {0} : Result1 = {1}";
        /// <summary>関数終了時の返り値＋出力ログ情報(２)</summary>
        public const string FUNCEND_RETURN_AND_OUT_2 = "Return = {0} : Result1 = {1} : Result2 = {2}";

        /// <summary>関数開始時の引数ログ情報(１)</summary>
        public const string FUNCSTART_ARGUMENT_1 = "Argument1 = {0}";
        /// <summary>関数開始時の引数ログ情報(２)</summary>
        public const string FUNCSTART_ARGUMENT_2 = "Argument1 = {0} : Argument2 = {1}";
        /// <summary>関数開始時の引数ログ情報(３)</summary>
        public const string FUNCSTART_ARGUMENT_3 = "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}";
        /// <summary>関数開始時の引数ログ情報(４)</summary>
        public const string FUNCSTART_ARGUMENT_4 = "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}";
        /// <summary>関数開始時の引数ログ情報(５)</summary>
        public const string FUNCSTART_ARGUMENT_5 = "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}";
        /// <summary>関数開始時の引数ログ情報(６)</summary>
        public const string FUNCSTART_ARGUMENT_6 = "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5}";

        /// <summary>
        /// Names for the temporary special-settings folder, its XML file, the file's root element,
        /// and the add-in toolbar element inside it.
        /// </summary>
        public const string SPECIAL_SETTING_TEMP_FOLDER_NAME = "TempSpecialSetting";
        public const string SPECIAL_SETTING_TEMP_XML_FILE_NAME = "TempSpecialSetting.xml";
        public const string SPECIAL_SETTING_NODE_ROOT = "SpecialSettings";
        public const string SPECIAL_SETTING_NODE_IS_ADDIN_TOOL_BAR_CHECKED = "IsAddInToolbarChecked";

        /// <summary>ドキュメントルートパスの拡張設定キー</summary>
        private const string EXTENDSETTING_DOCUMENTROOTPATH = "UserDocumentRootPath";

        #endregion

        #region プロパティ

        /// <summary>ロガー</summary>
        public static CIwLogger Logger
        {
            get
            {
                // Each access asks CIwLogManager for the "SIE" logger; nothing is cached in this
                // class.
                return CIwLogManager.GetLogger(MODULE_ID_SETTING_IMPORT_EXPORT);
            }
        }

        #endregion

        #region メソッド

        #region リソース
        /// <summary>
        /// リソース解決するため共通リソースを必ず最初に呼び出す
        /// </summary>
        public static void LoadResource()
        {
            // The glossary is merged first so that the GL_SIE_0001_0001 lookup on the next line
            // can resolve. Application.Current must exist, so this needs a running WPF
            // application.
            CDtGlossaryHelper.AddGlossaryResource(Application.Current.Resources.MergedDictionaries, GLOSSARY_FILE_NAME_SETTINGIMPORTEXPORT);
            // The as-cast yields null when the key is missing or holds a non-string. The value is
            // then passed as the name when loading both message files.
            string settingImportExportLibName = Application.Current.Resources["GL_SIE_0001_0001"] as string;
            CDtMessageBoxHelper.LoadXml("ms_elrovo_import_export_tool.xml", settingImportExportLibName);
            CDtMessageBoxHelper.LoadXml("ms_elrovo_system_settings.xml", settingImportExportLibName);
        }

        #endregion
        #region 共通メソッド
        /// <summary>
        /// メッセージのIDを取得する
        /// </summary>
        /// <param name="i_MessageNum">メッセージ番号</param>
        /// <returns>取得したメッセージID</returns>
        internal static string GetMessageID(string i_MessageNum)
        {
            if (!string.IsNullOrEmpty(i_MessageNum))
            {
                // Strips the prefix, so "MG_0123" becomes "0123". Replace removes every "MG_" in
                // the string, and an ID without one is returned unchanged.
                return i_MessageNum.Replace("MG_", "");
            }
            // Null or empty input gives an empty string, never null.
            return string.Empty;
        }

        /// <summary>
        /// 設定IDから設定名を取得します。
        /// </summary>
        /// <param name="i_settingID">設定ID</param>
        /// <returns>設定名</returns>
        internal static string GetSettingName(string i_settingID)
        {
            Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, FUNCSTART_ARGUMENT_1, i_settingID);
            // 戻り値は下記のとおり。
            // 1.i_settingIDを指定しない：null
            // 2.取得成功　　　　　　　　：取得した文字列
            // 3.取得失敗または結果空文字：i_settingID
            string returnString = null;

            // Null or empty IDs skip both the lookup and the error log, so the method returns
            // null.
            if(!string.IsNullOrEmpty(i_settingID))
            {
                // Each known ID maps to one glossary key. TryFindResource returns null instead of
                // throwing when the key is absent. Several IDs here are literals with no matching
                // constant in this class.
                switch(i_settingID)
                {
                    case SETTING_ID_BROWSER_RIBBON:
                        returnString = Application.Current.TryFindResource("GL_SIE_SETTING_BROWSERRIBBON") as string;
                        break;
                    case SETTING_ID_EDITOR_RIBBON:
                        returnString = Application.Current.TryFindResource("GL_SIE_SETTING_EDITORRRIBBON") as string;
                        break;
                    case SETTING_ID_BROWSER_QAT:
                        returnString = Application.Current.TryFindResource("GL_SIE_SETTING_BROWSERQAT") as string;
                        break;
                    case SETTING_ID_EDITOR_QAT:
                        returnString = Application.Current.TryFindResource("GL_SIE_SETTING_EDITORQAT") as string;
                        break;
                    case SETTING_ID_OUTPUTBAR:
                        returnString = Application.Current.TryFindResource("GL_SIE_SETTING_OUTPUTBAR") as string;
                        break;
                    case SETTING_ID_MONITORTARGET:
                        returnString = Application.Current.TryFindResource("GL_SIE_SETTING_MONITORFOLDER") as string;
                        break;
                    case SETTING_ID_LIBRARY:
                        returnString = Application.Current.TryFindResource("GL_SIE_SETTING_LIBRARY") as string;
                        break;
                    case "StampSettings":
                        returnString = Application.Current.TryFindResource("GL_SIE_SETTING_STAMP") as string;
                        break;
                    case "ESealSettings":
                        returnString = Application.Current.TryFindResource("GL_SIE_SETTING_STAMPEDIMAGE") as string;
                        break;
                    case "PrintTemplate":
                        returnString = Application.Current.TryFindResource("GL_SIE_SETTING_PRINTTEMPLATE") as string;
                        break;
                    case "CustomTabSettings":
                        returnString = Application.Current.TryFindResource("GL_SIE_SETTING_CUSTOMTAB") as string;
                        break;
                    case SETTING_ID_SYSTEMSETTING:
                        returnString = Application.Current.TryFindResource("GL_SIE_SETTING_SYSTEMSETTING") as string;
                        break;
                    case "FavoriteAnnotationSettings":
                        returnString = Application.Current.TryFindResource("GL_SIE_SETTING_FAVORITE") as string;
                        break;
                    case "HeaderFooterCustomSettings":
                        returnString = Application.Current.TryFindResource("GL_SIE_SETTING_HEADERFOOTER") as string;
                        break;
                    case SETTING_ID_EXTRACT:
                        returnString = Application.Current.TryFindResource("GL_SIE_SETTING_EXTRACT") as string;
                        break;
                    case SETTING_ID_AUTOEXECUTIONTARGET:
                        returnString = Application.Current.TryFindResource("GL_SIE_SETTING_AUTOEXECUTIONFOLDER") as string;
                        break;
                    // Unknown IDs leave returnString null and fall through to the fallback below.
                    default:
                        break;
                }
                // 取得失敗したらログを出力する要件
                if(string.IsNullOrEmpty(returnString))
                {
                    // ログ出力と返す文字列を失敗したもの（設定取得キー名）に変更要件
                    Logger.LogError("GL_SIE_SETTING not found.  SettingID:[{0}]", i_settingID);
                    // For example, an ID "Unknown", or a known ID whose key is missing from
                    // resources, returns the ID itself, so a non-empty ID always yields
                    // displayable text.
                    returnString = i_settingID;
                }
            }

            // The end log reuses the one-argument format and writes the returned name as
            // Argument1.
            Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, FUNCSTART_ARGUMENT_1, returnString);
            return returnString;
        }
        #endregion

        #region ユーザ設定ファイルバックアップファイルフォルダパス取得
        /// <summary>
        /// ユーザ設定ファイルをバックアップする。
        /// </summary>
        /// <param name="originPath">元になるパス</param>
        /// <returns>ユーザ設定バックアップフォルダ</returns>
        public static string BackupData(string originPath)
        {
            try
            {
                // Because the end log is in finally, it runs on every exit, including the early
                // null return.
                Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
                // バックアップパス設定
                string targetPath = null;

                // バックアップ対象がない場合
                if (!Directory.Exists(originPath))
                {
                    // When the source folder is missing, the method returns null and moves
                    // nothing.
                    return targetPath;
                }

                // バックアップパス生成
                targetPath = originPath + USER_DATA_BACKUP_NAME;

                // バックアップフォルダが存在する場合
                if (Directory.Exists(targetPath))
                {
                    // When "X_backup" exists, the loop tries "X_backup(2)" through "X_backup(999)"
                    // and stops at the first free name. If every one exists, targetPath is left as
                    // "X_backup(999)".
                    for (int i = 2; i < USER_DATA_BACKUP_MAX_COUNT; i++)
                    {
                        targetPath = 
                            originPath + 
                            USER_DATA_BACKUP_NAME + 
                            "(" + 
                            i.ToString(CultureInfo.CurrentCulture) + 
                            ")";

                        // 使用されていないバックアップ名の場合
                        if (!Directory.Exists(targetPath))
                        {
                            break;
                        }
                    }
                }
                // retryカウントが15になるまで回す
                for (var i = 0; i <= 15; i++)
                {
                    try
                    {
                        // フォルダをバックアップパスに移動
                        CDtIOUtility.MoveDirectory(originPath, targetPath, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                        // 成功したら抜ける
                        break;
                    }
                    catch (Exception e)
                    {
                        // 1000ミリ秒Sleep
                        Thread.Sleep(USER_DATA_BACKUP_MAX_COUNT);
                        // Sleep
                        Logger.LogComment(2, "Sleep retry-count={0} : method={1} : ex={2} : message={3}", i, MethodBase.GetCurrentMethod().Name, e.GetType().Name, e.Message);
                        // 最大retry回数を超えたらthrow
                        if (i == 15)
                        {
                            // Rethrows the last exception once the 16th attempt has failed.
                            throw;
                        }
                    }
                }
                // Returns the folder the data now lives in, for example "C:\Data\User_backup(2)".
                return targetPath;
            }
            finally
            {
                Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }
        #endregion

        #region 作業フォルダパス取得

        /// <summary>
        /// 作業フォルダパスを取得する
        /// </summary>
        /// <returns>作業フォルダパス</returns>
        public static string GetWorkingFolderPath()
        {
            // The root is an empty string when no location could be resolved.
            string rootPath = getWorkingFolderRootPath();
            if (!string.IsNullOrEmpty(rootPath))
            {
                // The root already ends in a separator, so "D:\Docs\elroVo\" gives
                // "D:\Docs\elroVo\WorkingFolder".
                return rootPath + "WorkingFolder";
            }
            // Returns null, not an empty string, when no root folder could be built.
            return null;
        }

        /// <summary>
        /// 作業フォルダのルートフォルダパスを取得する
        /// </summary>
        /// <returns>作業フォルダのルートフォルダパス</returns>
        private static string getWorkingFolderRootPath()
        {
            // The path starts empty, so the block below always runs, and an empty result means no
            // root was found.
            string path = "";

            // When the UserDocumentRootPath extended setting exists, it alone decides: an empty or
            // nonexistent value leaves the result empty with no fallback to My Documents. The
            // local My Documents path is used only when the key is absent.
            if (string.IsNullOrEmpty(path))
            {
                // ドキュメントのルートが切り替え可能を旨を示すキーを確認
                if (CDtExtendSettingsManager.ContainsKey(EXTENDSETTING_DOCUMENTROOTPATH))
                {
                    // 入力したドキュメントのルートフォルダを取得する
                    string myDoc = CDtExtendSettingsManager.GetValue(EXTENDSETTING_DOCUMENTROOTPATH);

                    // 作業フォルダのルートフォルダパスを組み立てる
                    // FileSystem.MyDocumentsが異常値の場合もあるので、判断してパスを組み立てる
                    if (!string.IsNullOrEmpty(myDoc) && Directory.Exists(myDoc))
                    {
                        // For example, "D:\Docs" gives "D:\Docs\elroVo\". The trailing separator
                        // lets the caller append "WorkingFolder" directly.
                        path = myDoc + @"\elroVo\";
                    }
                }
                else
                {
                    // An empty My Documents path also leaves the result empty.
                    if (!string.IsNullOrEmpty(CIwAppEnvironment.GetLocalMyDocumentsPath()))
                    {
                        // For example, "C:\Docs" becomes "C:\Docs\elroVo\". This path is not
                        // checked for existence.
                        path = CIwAppEnvironment.GetLocalMyDocumentsPath() + @"\elroVo\";
                    }
                }
            }

            // A non-empty result always ends with a separator, which GetWorkingFolderPath relies
            // on.
            return path;
        }

        /// <summary>
        /// 作業領域ルートフォルダを作成する。
        /// </summary>
        public static void CreateWorkingRootFolder()
        {
            // Takes the parent of WorkingFolder, for example "D:\Docs\elroVo". Callers need a
            // resolvable root, because GetDirectoryName of null is null, which CreateDirectory
            // rejects.
            string rootPath = Path.GetDirectoryName(GetWorkingFolderPath());

            // Only a newly created folder gets the Hidden flag; an existing one keeps its
            // attributes.
            if (!Directory.Exists(rootPath))
            {
                // CreateDirectory also builds any missing parent folders.
                Directory.CreateDirectory(rootPath);

                // フォルダを隠しフォルダにする
                DirectoryInfo dirInfo = new DirectoryInfo(rootPath);
                // The OR keeps the current attributes and adds Hidden.
                dirInfo.Attributes |= FileAttributes.Hidden;
            }
        }
        #endregion

        #endregion
    }
}
