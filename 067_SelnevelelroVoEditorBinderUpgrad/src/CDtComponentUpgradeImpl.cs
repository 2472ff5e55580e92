/*
 * Moves a user's data for each component from an older installed version into the current
 * version's local app data folders, starting from UpgradeUserData. That entry point runs five
 * component steps in a fixed order: binder editor, print templates, binder library, writer
 * library, then common data. Each step receives the same result object and error-code variable by
 * ref. Each step catches its own exceptions, so a failure marks the result NG and ORs in that
 * component's flag without stopping the steps after it. Several steps parse the old version string
 * as an invariant-culture number and compare it with thresholds such as 2, 3, 3.1, 4.0 and 4.2,
 * which decides whether old formats are converted or files are copied as they are. After all
 * steps, an NG result gets an error code built from the combined flags.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.IO;
using Selnevel.iW.Common.Library.Language;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.Configuration.Upgrade;
using Selnevel.elroVo.Common.EditorSystemSettingsPlugin.BinderSystemSettings.Common;
using Selnevel.elroVo.Common.EditorSystemSettingsPlugin.Common;
using Selnevel.elroVo.Common.PaperUtility;
using Selnevel.elroVo.Common.SystemSettings.Common;
using Selnevel.elroVo.Binder.PrintTemplate;
using Selnevel.elroVo.Writer.Import.Common.CommonClasses;

namespace Selnevel.elroVo.Editor.Binder.Upgrade
{
    /// <summary>
    /// Holds no instance fields. Every helper below is static, and the state of one run travels
    /// only through the ref parameters that UpgradeUserData passes to each step.
    /// </summary>
    public class CDtComponentUpgradeImpl : IDtComponentUpgrade
    {
        #region field

        /// <summary>
        /// プリントテンプレートの拡張子
        /// </summary>
        private const string PRINT_TEMPLATE_EXTENSION = "iwbt";
        /// <summary>
        /// アプリケーションの設定ファイル名
        /// </summary>
        private const string USER_CONFIG_FILE_NAME = "UserConfig.xml";
        /// <summary>
        /// バインダー設定ファイルの名前
        /// </summary>
        public const string BINDER_SETTINGS_FILE = "UserBinderSettings.xml";
        /// <summary>
        /// プリントテンプレートのコンポーネントID
        /// </summary>
        private const string PRINT_TEMPLATE_COMPONENT_ID = "PrintTemplate";
        /// <summary>
        /// 書き出しライブラリのコンポーネントID
        /// </summary>
        private const string COMPONENT_WRITER_LIBRARY_ID = "WriterLib";
        #endregion

        #region constructor

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public CDtComponentUpgradeImpl()
        {
            // The constructor only writes start and end log entries, so no setup is needed before
            // UpgradeUserData is called.
            CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

            CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
        }
        #endregion

        #region Public Method

        /// <summary>
        /// String に指定したフォーマットのコピーを書式設定して返します
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // The base here is object, so the text reads "Base: " followed by the
            // namespace-qualified name of this type.
            return string.Format(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
        }
        #endregion

        #region IDtComponentUpgrade

        /// <summary>
        /// ユーザーデータアップグレード処理を行います。
        /// </summary>
        /// <param name="oldVersion">アップグレードするユーザーデータのバージョン情報</param>
        /// <returns>DtUpgradeResult型のインスタンス</returns>
        [CLSCompliant(false)]
        public CDtUpgradeResult UpgradeUserData(string oldVersion)
        {
            //return value
            CDtUpgradeResult ret = new CDtUpgradeResult();
            //エラーコード
            CDtDefines.DtErrorCode localErrorCode = CDtDefines.DtErrorCode.UnknownError;

            try
            {
                // Every step below parses this same version string with the invariant culture, so
                // "3.1" is read with a dot separator whatever the user's culture is; a string that
                // does not parse fails each step that parses it.
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", oldVersion);

                // 正常
                if (ret != null)
                {
                    // The result starts as OK with an empty code. The steps can only move it to NG
                    // and never set it back, so any one failing component decides the overall
                    // result.
                    ret.Result = UpgradeResultKinds.OK;
                    ret.ErrorCode = string.Empty;
                }

                // ユーザーデータ移行処理
                upgradeBinderEditorData(oldVersion, ref ret, ref localErrorCode);
                // Before importing the templates themselves, this step also writes the print
                // template option through upgradePrintTemplateOption.
                upgradePrintTemplateData(oldVersion, ref ret, ref localErrorCode);
                upgradeBinderLibraryData(oldVersion, ref ret, ref localErrorCode);
                // After a successful folder copy, this step also moves FileNameRule.xml from the
                // writer library area into the IntegrateEditor area.
                upgradeWriterLibraryData(oldVersion, ref ret, ref localErrorCode);
                // Common data goes last. It either copies the user paper table or runs the system
                // paper matching upgrade, never both.
                upgradeCommonData(oldVersion, ref ret, ref localErrorCode);
            }
            catch (Exception e)
            {
                // Reached only for exceptions outside the steps, because each step catches its
                // own. ORing in UnknownError again changes nothing, since localErrorCode started
                // with that value.
                CDtDefines.LOGGER.LogErrorException(e);
                // エラー
                ret.Result = UpgradeResultKinds.NG;
                localErrorCode |= CDtDefines.DtErrorCode.UnknownError;
            }
            finally
            {
                // エラーコードをセット
                if (ret != null)
                {
                    if (UpgradeResultKinds.NG.Equals(ret.Result))
                    {
                        // The code is "WBUP" followed by the decimal value of the combined flags.
                        // Because localErrorCode started as UnknownError and steps only OR bits
                        // in, that value holds UnknownError's bits plus those of every failed
                        // component. An OK result keeps the empty code.
                        ret.ErrorCode = "WBUP" + Convert.ToString((int)localErrorCode, CultureInfo.InvariantCulture);
                    }
                }

                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", ret);
            }

            return ret;
        }

        #endregion

        /// <summary>
        /// 指定ディレクトリ配下にあるファイルを指定ディレクトリにコピーする(配下のディレクトリはコピーしない）
        /// </summary>
        /// <param name="i_sourceDirectoryPath"> コピー元ディレクトリパス </param>
        /// <param name="i_destDirectoryPath"> コピー先ディレクトリパス </param>
        /// <returns> true=成功/false=失敗 </returns>
        private static bool copyDirectory(string i_sourceDirectoryPath, string i_destDirectoryPath)
        {
            // Starts false and becomes true only if every file was copied, so both a bad argument
            // and a single failed file give false.
            bool ret = false;

            // The argument exceptions thrown below are caught by this method's own catch and
            // turned into a false return, so no exception ever reaches the caller.
            try
            {
                // ログ開始
                CDtDefines.LOGGER.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_sourceDirectoryPath, i_destDirectoryPath);

                // 引数のチェック処理
                if (i_sourceDirectoryPath == null)
                {
                    // A null path is reported apart from an empty one only in the log text; either
                    // way the method returns false.
                    ArgumentNullException ex = new ArgumentNullException("i_sourceDirectoryPath");
                    CDtDefines.LOGGER.LogError("{0}", ex.Message);
                    throw ex;
                }
                if (string.IsNullOrEmpty(i_sourceDirectoryPath))
                {
                    ArgumentException ex = new ArgumentException("i_sourceDirectoryPathが空文字列です");
                    CDtDefines.LOGGER.LogError("{0}", ex.Message);
                    throw ex;
                }
                // Each caller in this class checks that the source folder exists before calling,
                // so this case does not arise from them.
                if (!Directory.Exists(i_sourceDirectoryPath))
                {
                    ArgumentException ex = new ArgumentException("i_sourceDirectoryPathが存在しません");
                    CDtDefines.LOGGER.LogError("{0}", ex.Message);
                    throw ex;
                }
                if (i_destDirectoryPath == null)
                {
                    ArgumentNullException ex = new ArgumentNullException("i_destDirectoryPath");
                    CDtDefines.LOGGER.LogError("{0}", ex.Message);
                    throw ex;
                }
                if (string.IsNullOrEmpty(i_destDirectoryPath))
                {
                    ArgumentException ex = new ArgumentException("i_destDirectoryPathが空文字列です");
                    CDtDefines.LOGGER.LogError("{0}", ex.Message);
                    throw ex;
                }

                // コピー先のディレクトリがなければ作成する
                if (!Directory.Exists(i_destDirectoryPath))
                {
                    // The destination is created before listing, so it exists afterwards even when
                    // the source has no files, and the method then returns true.
                    Directory.CreateDirectory(i_destDirectoryPath);
                }

                // 指定ディレクトリ配下にあるファイルを配列に格納
                string[] files = Directory.GetFiles(i_sourceDirectoryPath);

                // コピー先ディレクトリパスの末尾に区切り文字を付加
                string destPath = i_destDirectoryPath + Path.DirectorySeparatorChar.ToString();

                // コピーに失敗したか？のフラグ
                bool isContinue = false;

                // ファイルのコピー
                foreach (string file in files)
                {
                    try
                    {
                        string fileName = Path.GetFileName(file);
                        // Overwrite is false, so a file that already exists at the destination
                        // throws. That file is logged and skipped, the loop goes on with the rest,
                        // and the method returns false at the end.
                        File.Copy(file, destPath + fileName, false);
                    }
                    catch (Exception ex)
                    {
                        CDtDefines.LOGGER.LogErrorException(ex);
                        isContinue = true;
                    }
                }

                // 正常（コピー成功）で終わったか
                if (!isContinue)
                {
                    ret = true;
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                ret = false;
            }
            finally
            {
                // ログ終了
                CDtDefines.LOGGER.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", ret);
            }

            return ret;
        }

        /// <summary>
        /// バインダーエディタのユーザーデータ移行処理
        /// </summary>
        /// <param name="i_oldVersion"> 移行元データバージョン </param>
        /// <param name="i_result"> 移行結果格納変数 </param>
        /// <param name="i_localErrorCode"> localのエラーコード格納変数 </param>
        private static void upgradeBinderEditorData(string i_oldVersion, ref CDtUpgradeResult i_result, ref CDtDefines.DtErrorCode i_localErrorCode)
        {
            try
            {
                // ログ開始
                CDtDefines.LOGGER.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "i_oldVersion = {0} : i_result = {1} : i_localErrorCode = {2}", i_oldVersion, i_result, i_localErrorCode);

                string oldDir = string.Empty;
                string newDir = string.Empty;

                // バインダーエディタのユーザー領域(移行元 バージョン)を作成
                oldDir = CIwAppEnvironment.GetLocalAppDataPath("BinderEditor", LocaleType.Neutral, i_oldVersion);

                // バインダーエディタのユーザー領域(移行先)を作成
                newDir = CIwAppEnvironment.GetLocalAppDataPath("BinderEditor", LocaleType.Neutral);

                string[] files = null;

                // 移行元データが存在しない場合はスキップ
                if (Directory.Exists(oldDir))
                {
                    // アップグレード先のディレクトリがなければ作成する
                    if (!Directory.Exists(newDir))
                    {
                        Directory.CreateDirectory(newDir);
                    }

                    // Only top-level files are listed. Of these, only the two known settings files
                    // are handled, and every other file is left behind.
                    files = Directory.GetFiles(oldDir);
                }

                if (files != null && 0 != files.Length)
                {
                    foreach (string file in files)
                    {
                        string fileName = Path.GetFileName(file);

                        // Each file has its own try, so a failure on one of the two settings files
                        // still lets the other be processed.
                        try
                        {
                            // 設定ファイル
                            if (fileName.Equals(USER_CONFIG_FILE_NAME, StringComparison.OrdinalIgnoreCase))
                            {
                                // upgradeUserConfigData has only a finally block, so its
                                // exceptions, such as a version string that does not parse or a
                                // bad Zoom value, land in the catch below.
                                upgradeUserConfigData(i_oldVersion, newDir, file);
                            }
                            // バインダー設定ファイル
                            else if (fileName.Equals(BINDER_SETTINGS_FILE, StringComparison.OrdinalIgnoreCase))
                            {
                                string newDirectoryPath = Path.Combine(newDir, fileName);
                                // The binder settings file needs no conversion and is copied under
                                // the same name into the new folder.
                                CIwFile.Copy(file, newDirectoryPath);
                            }
                        }
                        catch (Exception ex)
                        {
                            CDtDefines.LOGGER.LogErrorException(ex);
                            i_result.Result = UpgradeResultKinds.NG;
                            // Both catches OR in the same BinderEditorError flag, so the error
                            // code does not tell which file failed; only the log shows that.
                            i_localErrorCode |= CDtDefines.DtErrorCode.BinderEditorError;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                i_result.Result = UpgradeResultKinds.NG;
                i_localErrorCode |= CDtDefines.DtErrorCode.BinderEditorError;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "i_result = {0} : i_localErrorCode = {1}", i_result, i_localErrorCode);
            }
        }

        /// <summary>
        /// UserConfig.xmlのアップグレード処理
        /// </summary>
        /// <param name="i_oldVersion">移行元のバージョン</param>
        /// <param name="i_newVersionFolderPath">移行先のバージョンの設定ファイルの格納場所</param>
        /// <param name="i_oldVersionFilePath">移行元のバージョンの設定ファイルのパス</param>
        private static void upgradeUserConfigData(string i_oldVersion, string i_newVersionFolderPath, string i_oldVersionFilePath)
        {
            try
            {
                //ログ
                CDtDefines.LOGGER.LogLocalFunctionStart(
                    "CDtComponentUpgradeImpl." + CIwLogger.GetMethodName("upgradeUserConfigData"),
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_oldVersion, i_newVersionFolderPath, i_oldVersionFilePath);

                // 移行先の設定ファイルのパス
                string newFilePath = Path.Combine(i_newVersionFolderPath, USER_CONFIG_FILE_NAME);

                // 移行元バージョンの数値化
                double oldVersionNumber = Convert.ToDouble(i_oldVersion, CultureInfo.InvariantCulture);
                // 4.2未満は古いフォーマットを移行する
                if (4.2 > oldVersionNumber)
                {
                    // 移行対象外の設定項目のリスト
                    string[] binderMoveSettingItems = new string[]
                    {
                        "PrinterName",
                        "DefaultMaxCopies",
                        "IsFaxPrinter",
                        "IsOutputAnnotations",
                        "DefaultColorMode",
                        "DefaultOutputOffset",
                        "IsMaximizedMainWindow",
                        "MainWindowLocation",
                        "MainWindowSize",
                        "PrintingOption",
                        "StatusBarVisibility"
                    };

                    // Reached only for versions below 4.2, whose UserConfig.xml holds settings in
                    // the old format. For example, "4.1" parses to 4.1 and takes this branch,
                    // while "4.2" goes to the plain copy at the end.
                    SortedList<string, string> settingItems = CDtPropertySettings.GetUserPropertyValues(i_oldVersionFilePath);

                    // Settings that belong to the binder go into the new binder settings file next
                    // to the new UserConfig.xml. The rest go into the new UserConfig.xml itself.
                    string binderSettingsPath = Path.Combine(i_newVersionFolderPath, BINDER_SETTINGS_FILE);

                    // プロパティを移行する
                    foreach (KeyValuePair<string, string> pair in settingItems)
                    {
                        // 移行対象外の設定項目
                        if (binderMoveSettingItems.Contains(pair.Key))
                        {
                            // string[].Contains compares exactly here, so a key that differs only
                            // in case from an excluded name is still migrated.
                            continue;
                        }

                        // キー
                        string settingItemKey = pair.Key;
                        // 相応しい設定値
                        string settingItemValue = pair.Value;

                        // 設定値のフォーマットが変わるもの : ズーム(1.0)
                        if (pair.Key.Equals("Zoom", StringComparison.OrdinalIgnoreCase))
                        {
                            // Before 4.0 the zoom was stored as a percentage and is divided by
                            // 100, so "150" becomes "1.5". From 4.0 up to below 4.2 the value
                            // passes through unchanged.
                            if (4.0 > oldVersionNumber)
                            {
                                // A value that is not an invariant-culture number throws here.
                                // That ends the conversion of the rest of this file through the
                                // caller's catch, and settings already written stay in place.
                                double temp = double.Parse(pair.Value, CultureInfo.InvariantCulture);
                                settingItemValue = (temp / 100.0).ToString(CultureInfo.InvariantCulture);
                            }
                        }
                        // 設定値のフォーマットが変わるもの : ズームモード
                        else if (pair.Key.Equals("ZoomMode", StringComparison.OrdinalIgnoreCase))
                        {
                            if (4.0 > oldVersionNumber)
                            {
                                // Old mode names map to new ones: for example, "WholePage" becomes
                                // "PageAll", and "None" maps to itself.
                                var modes = new[]
                                {
                                    new { before = "None", after = "None" },
                                    new { before = "Normal", after = "Select" },
                                    new { before = "WholePage", after = "PageAll" },
                                    new { before = "PageWidth", after = "StandardsWidth" }
                                };

                                // Matching ignores case and the old names are all different, so
                                // SingleOrDefault finds at most one entry. An unknown value yields
                                // null and is written unchanged.
                                var mode = modes.SingleOrDefault(item => item.before.Equals(pair.Value, StringComparison.OrdinalIgnoreCase));

                                if (null != mode)
                                {
                                    settingItemValue = mode.after;
                                }
                            }
                        }
                        // 設定値のフォーマットは変わらないもの
                        else
                        {
                        }

                        // 設定を保存先に書き出し
                        switch (CDtBinderUtility.GetFileTypeForSavePropertys(settingItemKey))
                        {
                            // The key alone decides the target file. A key whose file type is
                            // neither of the two cases falls to default and is not written
                            // anywhere.
                            case DtBinderSettingFileType.UserBinderSettings:
                                // バインダーSettingsファイルに移行する
                                CDtBinderSystemSettingsManager.SetUserSettingValue(binderSettingsPath, settingItemKey, settingItemValue);
                                break;
                            case DtBinderSettingFileType.UserSystemSettings:
                                // UserConfigファイルに移行する
                                CDtBinderSystemSettingsManager.SetSystemSettingValue(newFilePath, settingItemKey, settingItemValue);
                                break;
                            default:
                                break;
                        }
                    }

                    // 補完する設定値
                    try
                    {
                        // 割込みを使用する設定値を追加
                        if (2 > oldVersionNumber)
                        {
                            // Versions below 2 get IsImportOriginalDocument set to true in the new
                            // UserConfig.xml. This is written after the loop over the migrated
                            // keys.
                            CDtBinderSystemSettingsManager.SetSystemSettingValue(newFilePath, "IsImportOriginalDocument", "true");
                        }

                        // Added only when the old file had no such key, so a value migrated from
                        // the old file is kept.
                        if (!settingItems.ContainsKey("PrintSettingsPanelVisiblity"))
                        {
                            CDtBinderSystemSettingsManager.SetUserSettingValue(binderSettingsPath, "PrintSettingsPanelVisiblity", "Visible");
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failure in these additions is only logged as a warning. It does not
                        // mark the result NG or set an error flag.
                        CDtDefines.LOGGER.LogWarning("UserConfig.xmlの補完に失敗 : {0}", ex);
                    }

                    // 上記で移行した設定値は、バインダーエディターでは削除しない。
                    // これは他のコンポーネントも移行元のバインダーエディターのデータを利用して
                    // 設定値を移行するから。
                }
                // それ以外は今のフォーマットなので、そのままファイルを移行する
                else
                {
                    // Version 4.2 and later already use the current format, so the file is copied
                    // unchanged, and this branch writes nothing to the binder settings file.
                    CIwFile.Copy(i_oldVersionFilePath, newFilePath);
                }
            }
            finally
            {
                //ログ
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtComponentUpgradeImpl." + CIwLogger.GetMethodName("upgradeUserConfigData"));
            }
        }

        /// <summary>
        /// プリントテンプレートのユーザーデータ移行処理
        /// </summary>
        /// <param name="i_oldVersion"> 移行元データバージョン </param>
        /// <param name="i_result"> 移行結果格納変数 </param>
        /// <param name="i_localErrorCode"> ローカルのエラーコード格納変数 </param>
        private static void upgradePrintTemplateData(string i_oldVersion, ref CDtUpgradeResult i_result, ref CDtDefines.DtErrorCode i_localErrorCode)
        {
            // The version is parsed and the option migration runs inside this try. The option step
            // catches its own errors, so a failure there does not stop the template import, while
            // a parse failure ends the whole step as NG.
            try
            {
                // ログ開始
                CDtDefines.LOGGER.LogLocalFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "i_oldVersion = {0} : i_result = {1} : i_localErrorCode = {2}", i_oldVersion, i_result, i_localErrorCode);

                // 移行先のプリントテンプレートディレクトリ
                string newDir = CIwAppEnvironment.GetLocalAppDataPath(PRINT_TEMPLATE_COMPONENT_ID, LocaleType.Neutral);

                // 移行元のプリントテンプレートディレクトリ
                List<string> oldDirs = new List<string>();

                // 移行元バージョンの数値を取得
                double oldVersionNumber = Convert.ToDouble(i_oldVersion, CultureInfo.InvariantCulture);

                // プリントテンプレートオプションの移行
                upgradePrintTemplateOption(i_oldVersion, ref i_result, ref i_localErrorCode);

                // 2.0未満は複数言語のリソースにあるプリントテンプレートを移行する
                if (2 > oldVersionNumber)
                {
                    // 追加対象言語のリスト
                    List<string> localeCodes = new List<string>();
                    // zh-SG
                    localeCodes.Add("zh-SG".ToUpperInvariant());
                    // zh-TW
                    localeCodes.Add("zh-TW".ToUpperInvariant());

                    // 現在
                    string localeCode = CIwLanguage.GetCurrentLocale().LocaleCode.ToUpperInvariant();

                    // 追加対象のリストにない場合のみ追加
                    if (!localeCodes.Contains(localeCode))
                    {
                        // The current locale goes first unless it is already one of the two fixed
                        // ones. For example, JA-JP gives JA-JP, ZH-SG, ZH-TW, while ZH-TW gives
                        // only ZH-SG, ZH-TW, so no folder is listed twice.
                        localeCodes.Insert(0, localeCode);
                    }

                    // リソースのルートパスを取得
                    string dir = CIwAppEnvironment.GetAppDataRootPath(AppDataType.Common);
                    // 末尾の「\」を削除する
                    dir = dir.TrimEnd(Path.DirectorySeparatorChar);
                    // 親ディレクトリを取得する
                    dir = new DirectoryInfo(dir).Parent.FullName;

                    // 追加対象言語分のプリントテンプレートの格納場所を格納
                    foreach (string currentLocaleCode in localeCodes)
                    {
                        // 手でパスを指定(サブバージョン指定、リソースレベル、言語別)
                        string tempString = new StringBuilder(dir).Append(Path.DirectorySeparatorChar).Append(i_oldVersion).Append(Path.DirectorySeparatorChar).Append(PRINT_TEMPLATE_COMPONENT_ID).Append(Path.DirectorySeparatorChar).Append(currentLocaleCode).ToString();

                        // Each folder is the parent of the common app data root, then the old
                        // version, then PrintTemplate, then the upper-case locale code. The
                        // trailing separator was trimmed above so that Parent is taken from a path
                        // ending in a folder name.
                        oldDirs.Add(tempString);
                    }
                }
                // 2.0以降は Localeにおける最優先の ResourceLevel にあるものだけを見る
                else
                {
                    // Locale - Resource - SubVersion - PrintTemplateディレクトリ
                    oldDirs.Add(CIwAppEnvironment.GetLocalAppDataPath(PRINT_TEMPLATE_COMPONENT_ID, LocaleType.Neutral, i_oldVersion));
                }

                // 上でまとめたディレクトリ分だけ処理する
                // <ファイル名, プリントテンプレート名>
                Dictionary<string, string> printTemplateDic = new Dictionary<string, string>();
                // For version 2 and later the list holds one version-specific local folder. For
                // older versions it holds one folder per locale, and folders that do not exist are
                // skipped.
                foreach (string currentOldDir in oldDirs)
                {
                    // プリントテンプレートディレクトリが移行元バージョンに有る場合
                    if (Directory.Exists(currentOldDir))
                    {
                        // 検索条件
                        string pattern = "*." + PRINT_TEMPLATE_EXTENSION;

                        // プリントテンプレートファイルのセットを取得します。
                        string[] getPrintTemplatePaths = new string[0];
                        try
                        {
                            // Only files with the template extension directly inside the folder
                            // are taken; subfolders are not searched.
                            getPrintTemplatePaths = Directory.GetFiles(currentOldDir, pattern);
                        }
                        catch (UnauthorizedAccessException ex)
                        {
                            // A listing failure is only logged and leaves the array empty, so that
                            // folder is skipped without marking the result NG.
                            CDtDefines.LOGGER.LogErrorException(ex);
                        }
                        catch (Exception ex)
                        {
                            CDtDefines.LOGGER.LogErrorException(ex);
                        }

                        foreach (string getPrintTemplatePath in getPrintTemplatePaths)
                        {
                            // Each template has its own try, so one bad template is logged and
                            // marks NG with PrintTemplateError while the rest are still imported.
                            try
                            {
                                // プリントテンプレート移行
                                CDtPrintTemplate pt = CDtPrintTemplateManager.GetItemFromPath(getPrintTemplatePath, DtGetTemplateItemMode.Normal);
                                DtVersionCompareResult compareResult = new DtVersionCompareResult();

                                // 新規登録（ファイル名＝重複を避けるために作成した一意の名前、プリントテンプレートの情報ファイル内の名前は元のもの）
                                string newFileName = CDtPrintTemplateManager.Import(pt, out compareResult);
                                // 移行先パス
                                string newDestFileName = Path.Combine(newDir, newFileName);

                                // 移行元のファイル名へ変更する
                                FileInfo tempInfo = new FileInfo(getPrintTemplatePath);
                                string oldSourceFileName = Path.Combine(newDir, tempInfo.Name);

                                // File.Move throws if a file with the old name is already in the
                                // new folder, for example the same name found in an earlier locale
                                // folder. That template is then counted as a failure and is not
                                // added to the dictionary.
                                File.Move(newDestFileName, oldSourceFileName);

                                // リストに追加する
                                printTemplateDic.Add(tempInfo.Name, pt.Name);
                            }
                            catch (Exception ex)
                            {
                                CDtDefines.LOGGER.LogErrorException(ex);
                                i_result.Result = UpgradeResultKinds.NG;
                                i_localErrorCode |= CDtDefines.DtErrorCode.PrintTemplateError;
                            }
                        }
                    }
                }

                // Makes sure the new folder exists before the favorite files are copied into it,
                // even when no template was imported.
                if (!Directory.Exists(newDir))
                {
                    Directory.CreateDirectory(newDir);
                }

                // お気に入りの履歴はお気に入りと一緒に管理している
                // 移行元にお気に入りの順番ファイルかお気に入りの履歴ファイルがない場合は、お気に入りの順番情報を更新する。
                bool needUpdateHistory = true;
                // 移行元バージョンのプリントテンプレートディレクトリのパス格納
                string oldDirPath = CIwAppEnvironment.GetLocalAppDataPath(PRINT_TEMPLATE_COMPONENT_ID, LocaleType.Neutral, i_oldVersion);
                // プリントテンプレートディレクトリが移行元バージョンに有る場合
                if (Directory.Exists(oldDirPath))
                {
                    // お気に入りの順番ファイルのパス
                    string oldOrderPath = Path.Combine(oldDirPath, "FavoritePrintTemplateOrder.xml");
                    // お気に入りの履歴ファイルのパス
                    string oldHistoryPath = Path.Combine(oldDirPath, "FavoritePrintTemplateHistory.xml");

                    // 両方ファイルがあるかチェック
                    if (File.Exists(oldOrderPath) && File.Exists(oldHistoryPath))
                    {
                        // Only the version-specific local folder is checked for these two files,
                        // also for versions below 2. The flag is cleared before the copies, so a
                        // failing copy does not lead to a rebuilt order; it shows only as NG with
                        // PrintTemplateError.
                        needUpdateHistory = false;
                        // 移行先のお気に入りの順番ファイルのパス
                        string newOrderPath = Path.Combine(newDir, "FavoritePrintTemplateOrder.xml");
                        // 移行先のお気に入りの履歴ファイルのパス
                        string newHistoryPath = Path.Combine(newDir, "FavoritePrintTemplateHistory.xml");

                        try
                        {
                            // Overwrite is false, so an order or history file already in the new
                            // folder throws. If the first copy throws, the history file is not
                            // copied.
                            File.Copy(oldOrderPath, newOrderPath, false);
                            File.Copy(oldHistoryPath, newHistoryPath, false);
                        }
                        catch (Exception ex)
                        {
                            CDtDefines.LOGGER.LogErrorException(ex);
                            i_result.Result = UpgradeResultKinds.NG;
                            i_localErrorCode |= CDtDefines.DtErrorCode.PrintTemplateError;
                        }
                    }
                }

                // お気に入りの順番情報を更新する
                // 移行したプリントテンプレートを名前順に並べ、既存の順番の前に追加する
                if (needUpdateHistory)
                {
                    // Migrated file names are ordered by template name and placed before the
                    // existing favorite order. For example, with a.iwbt named Zeta, b.iwbt named
                    // Alpha and an existing order of [c.iwbt], the new order is [b.iwbt, a.iwbt,
                    // c.iwbt].
                    var newFileNames = printTemplateDic.OrderBy(n => n.Value).Select(n => n.Key);
                    List<string> newDic = new List<string>(newFileNames);

                    // The existing order is read after the imports have finished and is appended
                    // unchanged behind the migrated names.
                    newDic.AddRange(CDtPrintTemplateManager.GetFavoriteListOrder());
                    CDtPrintTemplateManager.UpdateFavoriteListOrder(newDic);
                }
            }
            catch (Exception ex)
            {
                // Catches failures outside the per-template handling, such as a version string
                // that does not parse or a failing locale or path lookup. The step then ends early
                // and the favorites are not touched.
                CDtDefines.LOGGER.LogErrorException(ex);
                i_result.Result = UpgradeResultKinds.NG;
                i_localErrorCode |= CDtDefines.DtErrorCode.PrintTemplateError;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "i_result = {0} : i_localErrorCode = {1}", i_result, i_localErrorCode);
            }
        }

        /// <summary>
        /// プリントテンプレートで保存されている設定値をプリントテンプレートオプションに移行する
        /// </summary>
        /// <param name="i_oldVersion">移行元バージョン</param>
        /// <param name="i_result">移行結果格納変数</param>
        /// <param name="i_localErrorCode">各コンポーネント毎の移行結果格納変数</param>
        private static void upgradePrintTemplateOption(string i_oldVersion, ref CDtUpgradeResult i_result, ref CDtDefines.DtErrorCode i_localErrorCode)
        {
            try
            {
                // ログ開始
                CDtDefines.LOGGER.LogLocalFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "i_oldVersion = {0} : i_result = {1} : i_localErrorCode = {2}", i_oldVersion, i_result, i_localErrorCode);

                // 移行元バージョンを数値化
                double oldVersionNumber = Convert.ToDouble(i_oldVersion, CultureInfo.InvariantCulture);
                // Below 3 the option is always written. From 3 on, it is written only if the old
                // version has PrintTemplateOption.xml in its print template folder. For example,
                // 2.5 always writes it, and 3.1 writes it only when that file exists.
                bool doSaveOption = false;

                // 3.0未満の場合はチェックなし
                if (3 > oldVersionNumber)
                {
                    doSaveOption = true;
                }
                // 3.0以降の場合はファイルをチェック
                else if (3 <= oldVersionNumber)
                {
                    // This is the same old-version local PrintTemplate folder that the main
                    // template step reads for versions 2 and later.
                    string oldDirPath = CIwAppEnvironment.GetLocalAppDataPath(PRINT_TEMPLATE_COMPONENT_ID, LocaleType.Neutral, i_oldVersion);
                    string optionPath = Path.Combine(oldDirPath, "PrintTemplateOption.xml");
                    if (File.Exists(optionPath))
                    {
                        doSaveOption = true;
                    }
                }

                if (doSaveOption)
                {
                    // プリントテンプレートの検索フォルダに Compatible を設定する
                    try
                    {
                        // A new option with Compatible added to its preset search folders is
                        // saved. Nothing is read from the old PrintTemplateOption.xml here; its
                        // presence only decides whether this save happens.
                        CDtPrintTemplateOption option = new CDtPrintTemplateOption();
                        option.PresetSearchFolders.Add("Compatible");
                        CDtPrintTemplateOption.Save(option);
                    }
                    catch (Exception ex)
                    {
                        CDtDefines.LOGGER.LogErrorException(ex);
                        i_result.Result = UpgradeResultKinds.NG;
                        i_localErrorCode |= CDtDefines.DtErrorCode.PrintTemplateError;
                    }
                }
            }
            catch (Exception ex)
            {
                // Reached when the version string does not parse or the path lookup fails; the
                // inner catch covers only the save.
                CDtDefines.LOGGER.LogErrorException(ex);
                i_result.Result = UpgradeResultKinds.NG;
                i_localErrorCode |= CDtDefines.DtErrorCode.PrintTemplateError;
            }
            finally
            {
                // ログ終了
                CDtDefines.LOGGER.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "i_result = {0} : i_localErrorCode = {1}", i_result, i_localErrorCode);
            }
        }

        /// <summary>
        /// バインダーライブラリのユーザーデータ移行処理
        /// </summary>
        /// <param name="i_oldVersion"> 移行元データバージョン</param>
        /// <param name="i_result"> 移行結果格納変数 </param>
        /// <param name="i_localErrorCode"> ローカルのエラーコード格納変数 </param>
        private static void upgradeBinderLibraryData(string i_oldVersion, ref CDtUpgradeResult i_result, ref CDtDefines.DtErrorCode i_localErrorCode)
        {
            try
            {
                // ログ開始
                CDtDefines.LOGGER.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "i_oldVersion = {0} : i_result = {1} : i_localErrorCode = {2}", i_oldVersion, i_result, i_localErrorCode);

                string oldDir = string.Empty;
                string newDir = string.Empty;

                // バインダー領域(移行元 バージョン)を作成
                oldDir = CIwAppEnvironment.GetLocalAppDataPath("BinderLib", LocaleType.Neutral, i_oldVersion);

                // バインダー領域(移行先)を作成
                newDir = CIwAppEnvironment.GetLocalAppDataPath("BinderLib", LocaleType.Neutral);

                // 指定ディレクトリ配下にあるファイルをコピー
                if (Directory.Exists(oldDir))
                {
                    // ファイルのコピー
                    bool result = copyDirectory(oldDir, newDir);

                    // A failed flat copy marks NG, but the stamp check and the encoding fix below
                    // still run on whatever files were copied.
                    if (false == result)
                    {
                        i_result.Result = UpgradeResultKinds.NG;
                        i_localErrorCode |= CDtDefines.DtErrorCode.BinderLibraryError;
                    }

                    // ファイルの補正処理
                    // スタンプ、スタンプディレクトリのチェック
                    string printStampsPath = Path.Combine(oldDir, "PrintStamps.xml");
                    // Stamps come in two parts: PrintStamps.xml, which the flat copy above brings
                    // over, and the StampImages subfolder, which copyDirectory skips and which is
                    // therefore copied here separately.
                    if (File.Exists(printStampsPath))
                    {
                        string newPrintStampsPath = Path.Combine(newDir, "PrintStamps.xml");
                        // 移行元にありなのに先でない場合が異常
                        if (File.Exists(newPrintStampsPath))
                        {
                            // The images folder is looked at only when both the old and the new
                            // PrintStamps.xml exist. An old stamp list with no images folder
                            // copies nothing more and is not an error.
                            string oldStampImages = Path.Combine(oldDir, "StampImages");

                            // 移行元に登録している場合
                            if (Directory.Exists(oldStampImages))
                            {
                                string newStampImages = Path.Combine(newDir, "StampImages");
                                // Like every copyDirectory call, this copies only the top-level
                                // image files.
                                result = copyDirectory(oldStampImages, newStampImages);
                                if (result == false)
                                {
                                    i_result.Result = UpgradeResultKinds.NG;
                                    i_localErrorCode |= CDtDefines.DtErrorCode.StampFileError;

                                    // ファイルを削除（失敗したファイルが残った場合、次回起動時に立ち上がらない可能性がある）
                                    File.Delete(newPrintStampsPath);
                                    // On failure both the new stamp list and the image folder are
                                    // removed, so neither half of the stamp data stays in the new
                                    // folder.
                                    Directory.Delete(newStampImages, true);
                                }
                            }
                        }
                        else
                        {
                            i_result.Result = UpgradeResultKinds.NG;
                            i_localErrorCode |= CDtDefines.DtErrorCode.StampFileError;
                        }
                    }

                    // UTF-8対応
                    // パス設定
                    string targetPath = Path.Combine(newDir, "PdfPropertySettings.xml");
                    // Works on the copied file in the new folder, so the old version's file is not
                    // changed. Every occurrence of utf-16, in any case, is replaced, not only the
                    // one in the XML declaration. The text is then written with Encoding.UTF8,
                    // which adds a byte order mark, so the declared and the actual encodings
                    // match.
                    if (File.Exists(targetPath))
                    {
                        // XMLファイル読み込み
                        string xml = File.ReadAllText(targetPath);

                        // "utf-16"を"utf-8"に置き換える
                        xml = Regex.Replace(xml, @"utf-16", "utf-8", RegexOptions.IgnoreCase);

                        // XMLの文字コードをUTF8で保存
                        File.WriteAllText(targetPath, xml, Encoding.UTF8);
                    }
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                i_result.Result = UpgradeResultKinds.NG;
                i_localErrorCode |= CDtDefines.DtErrorCode.BinderLibraryError;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "i_result = {0} : i_localErrorCode = {1}", i_result, i_localErrorCode);
            }
        }

        /// <summary>
        /// 書き出しライブラリのユーザーデータ移行処理
        /// </summary>
        /// <param name="i_oldVersion"> 移行元データバージョン </param>
        /// <param name="i_result"> 移行結果格納変数 </param>
        /// <param name="i_localErrorCode"> ローカルのエラーコード格納変数 </param>
        private static void upgradeWriterLibraryData(string i_oldVersion, ref CDtUpgradeResult i_result, ref CDtDefines.DtErrorCode i_localErrorCode)
        {
            try
            {
                // ログ開始
                CDtDefines.LOGGER.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "i_oldVersion = {0} : i_result = {1} : i_localErrorCode = {2}", i_oldVersion, i_result, i_localErrorCode);

                string oldDir = string.Empty;
                string newDir = string.Empty;

                // 書き出しライブラリ領域(移行元 バージョン)を作成
                oldDir = CIwAppEnvironment.GetLocalAppDataPath(COMPONENT_WRITER_LIBRARY_ID, LocaleType.Neutral, i_oldVersion);

                // 書き出しライブラリ領域(移行先)を作成
                newDir = CIwAppEnvironment.GetLocalAppDataPath(COMPONENT_WRITER_LIBRARY_ID, LocaleType.Neutral);

                // 指定ディレクトリ配下にあるファイルをコピー
                if (Directory.Exists(oldDir))
                {
                    // Below 3.1 the folder is not copied at all, and only IsHideDialog is carried
                    // over. For example, 3.0 takes this branch, while 3.1 copies the files and
                    // moves the file name rule.
                    double tempVersionNumber = Convert.ToDouble(i_oldVersion, CultureInfo.InvariantCulture);
                    // 3.1未満は先頭ダイアログ表示有無の設定値「IsHideDialog」を移行元の設定ファイルから取得して設定する
                    if (3.1 > tempVersionNumber)
                    {
                        string oldFilePath = Path.Combine(oldDir, USER_CONFIG_FILE_NAME);
                        XmlDocument oldDocument = new XmlDocument();
                        CIwFile.Load(ref oldDocument, oldFilePath, false);
                        bool isHideDialogValue = false;
                        // The // path finds the first IsHideDialog element anywhere in the
                        // document. If there is none, false is saved.
                        XmlNode node = oldDocument.SelectSingleNode("//IsHideDialog");
                        if (node != null)
                        {
                            // Convert.ToBoolean accepts True or False in any case. Other text
                            // throws and marks the step NG with WriterLibraryError before anything
                            // is saved.
                            isHideDialogValue = Convert.ToBoolean(node.InnerText, CultureInfo.InvariantCulture);
                        }
                        CDtUserConfiguration.IsHideSelectDocumentDialog = isHideDialogValue;
                        // The value is stored through the current user configuration and saved
                        // there, not written into a copied file.
                        CDtUserConfiguration.Save();
                    }
                    else
                    {
                        // ファイルのコピー
                        bool result = copyDirectory(oldDir, newDir);

                        //ファイル名規則の移動
                        if (result)
                        {
                            // Runs only after the copy succeeded, because the FileNameRule.xml it
                            // moves is the one just copied into the current version's WriterLib
                            // folder.
                            result = moveFileNameRule();
                        }

                        // A copy failure and a failed move both count as WriterLibraryError.
                        if (false == result)
                        {
                            i_result.Result = UpgradeResultKinds.NG;
                            i_localErrorCode |= CDtDefines.DtErrorCode.WriterLibraryError;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                i_result.Result = UpgradeResultKinds.NG;
                i_localErrorCode |= CDtDefines.DtErrorCode.WriterLibraryError;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "i_result = {0} : i_localErrorCode = {1}", i_result, i_localErrorCode);
            }
        }

        /// <summary>
        /// 共通のユーザーデータ移行処理
        /// </summary>
        /// <param name="i_oldVersion">移行元データバージョン</param>
        /// <param name="i_result">移行結果格納変数</param>
        /// <param name="i_localErrorCode">ローカルのエラーコード格納変数</param>
        private static void upgradeCommonData(string i_oldVersion, ref CDtUpgradeResult i_result, ref CDtDefines.DtErrorCode i_localErrorCode)
        {
            try
            {
                // ログ開始
                CDtDefines.LOGGER.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "i_oldVersion = {0} : i_result = {1} : i_localErrorCode = {2}", i_oldVersion, i_result, i_localErrorCode);

                string oldDir = string.Empty;
                string newDir = string.Empty;

                // 共通領域(移行元 バージョン)を作成
                oldDir = CIwAppEnvironment.GetLocalAppDataPath("Common", LocaleType.Neutral, i_oldVersion);

                // 共通領域(移行先)を作成
                newDir = CIwAppEnvironment.GetLocalAppDataPath("Common", LocaleType.Neutral);

                // ユーザー用紙設定テーブルをコピーしたか
                bool isPaperMatchingTable = false;
                // Without an old Common folder nothing is copied, and the system paper matching
                // upgrade below runs.
                if (Directory.Exists(oldDir))
                {
                    // アップグレード先のディレクトリがなければ作成する
                    if (!Directory.Exists(newDir))
                    {
                        Directory.CreateDirectory(newDir);
                    }

                    // [ユーザー独自の用紙設定テーブル]
                    // ユーザー定義ファイルがあるならコピー
                    string filePath = Path.Combine(oldDir, "UserOutputPaperSet.xml");
                    if (File.Exists(filePath))
                    {
                        string newFilePath = Path.Combine(newDir, "UserOutputPaperSet.xml");
                        try
                        {
                            isPaperMatchingTable = true;
                            // File.Copy without an overwrite argument throws if the file already
                            // exists in the new folder. That failure is logged and marked as
                            // CommonError.
                            File.Copy(filePath, newFilePath);
                        }
                        catch (Exception ex)
                        {
                            CDtDefines.LOGGER.LogErrorException(ex);
                            i_result.Result = UpgradeResultKinds.NG;
                            i_localErrorCode |= CDtDefines.DtErrorCode.CommonError;
                        }
                    }

                    // [取込み画像のユーザー独自設定]
                    // 取込み画像のユーザー独自設定があるならコピー
                    filePath = Path.Combine(oldDir, "UserImportImageConfiguration.xml");
                    if (File.Exists(filePath))
                    {
                        string newFilePath = Path.Combine(newDir, "UserImportImageConfiguration.xml");
                        try
                        {
                            // Copied independently of the paper table; whether it succeeds has no
                            // effect on whether the system upgrade runs.
                            File.Copy(filePath, newFilePath);
                        }
                        catch (Exception ex)
                        {
                            CDtDefines.LOGGER.LogErrorException(ex);
                            i_result.Result = UpgradeResultKinds.NG;
                            i_localErrorCode |= CDtDefines.DtErrorCode.CommonError;
                        }
                    }
                }

                // コピーしなかったら、システム定義ファイルを移行する
                if (!isPaperMatchingTable)
                {
                    // Runs only when the user paper table was not copied. The old version is put
                    // into this static property just before Upgread and set back to an empty
                    // string after it returns.
                    CDtDeviceSettingsUpgradeInfomation.UpgreadVersion = i_oldVersion;
                    CDtOutputPaperMatchingManager.Upgread();
                    CDtDeviceSettingsUpgradeInfomation.UpgreadVersion = string.Empty;
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                i_result.Result = UpgradeResultKinds.NG;
                i_localErrorCode |= CDtDefines.DtErrorCode.CommonError;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "i_result = {0} : i_localErrorCode = {1}", i_result, i_localErrorCode);
            }
        }

        /// <summary>
        /// ファイル名変換規則ファイルの移動
        /// </summary>
        /// <returns>true=成功/false=失敗</returns>
        private static bool moveFileNameRule()
        {
            // Starts true. A missing source file counts as success, and only an exception outside
            // the cleanup block makes the result false.
            bool ret = true;

            try
            {
                //ログ
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtComponentUpgradeImpl." + CIwLogger.GetMethodName("moveFileNameRule"));

                //ユーザー保存領域下の書き出しライブラリのフォルダ
                string integratePath = CIwAppEnvironment.GetLocalAppDataPath(COMPONENT_WRITER_LIBRARY_ID, LocaleType.Neutral);

                //ユーザー保存領域下の統合エディタのフォルダ
                string binderPath = CIwAppEnvironment.GetLocalAppDataPath("IntegrateEditor", LocaleType.Neutral);

                //ファイル名規則ファイルパス取得
                string moveSourceFilePath = Path.Combine(integratePath, "FileNameRule.xml");
                // The file moves from the current version's WriterLib folder (integratePath) to
                // the current version's IntegrateEditor folder (binderPath).
                string moveDestFilePath = Path.Combine(binderPath, "FileNameRule.xml");

                //ファイルが存在すれば移動先のフォルダにコピー
                if (File.Exists(moveSourceFilePath))
                {
                    if (!Directory.Exists(binderPath))
                    {
                        Directory.CreateDirectory(binderPath);
                    }
                    // CIwFile.Copy is called with false as its third argument. The source is
                    // deleted only if the target file exists after this call.
                    CIwFile.Copy(moveSourceFilePath, moveDestFilePath, false);

                    //コピーできていれば移動元のファイル削除
                    if (File.Exists(moveDestFilePath))
                    {
                        // Cleanup errors are only logged and the method still returns true,
                        // because the rule file has already reached its new place.
                        try
                        {
                            //ファイルを削除する
                            CIwFile.Delete(moveSourceFilePath, true);

                            // 空のフォルダとその上位フォルダを削除
                            string[] files = Directory.GetFiles(integratePath);
                            // Only top-level files are counted, so a WriterLib folder that holds
                            // nothing but subfolders is treated as empty.
                            if (0 == files.Count())
                            {
                                // When no files are left, the parent folder of the WriterLib
                                // folder is passed to CIwDirectory.DeleteLocalAppData.
                                string migrationPath = Directory.GetParent(integratePath).FullName;
                                CIwDirectory.DeleteLocalAppData(migrationPath);
                            }
                        }
                        catch (Exception ex)
                        {
                            CDtDefines.LOGGER.LogErrorException(ex);
                            // 移行成功していると移行元フォルダが残っていても結果として無視される
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Reached when creating the folder or the copy throws. The caller then reports
                // WriterLibraryError.
                CDtDefines.LOGGER.LogErrorException(ex);
                ret = false;
            }
            finally
            {
                //ログ
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtComponentUpgradeImpl." + CIwLogger.GetMethodName("moveFileNameRule"), "Return = {0}", ret);
            }

            return ret;
        }
    }
}
