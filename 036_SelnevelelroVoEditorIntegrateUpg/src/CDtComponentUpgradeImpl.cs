/*
 * Moves Integrate Editor user data from an earlier version's local data folders into the current
 * version's folders. UpgradeUserData parses the old version number and picks one of two paths.
 * Below 4.0 it runs three separate conversions: the user operation paths, the toolbar list and the
 * ribbon tab list. From 4.0 up it copies a fixed set of files, then the common files, and may then
 * set Therefore save destinations. Each ref-taking helper catches its own exceptions and records
 * failure in the shared CDtUpgradeResult and error-code flags, so a failed conversion does not
 * stop the next one and the caller sees every failed area combined.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.IO;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.CommonUI.Controls.Ribbon.Dialog;
using Selnevel.elroVo.CommonUI.ToolBarDialog;
using Selnevel.elroVo.Common.Configuration.Upgrade;
using Selnevel.elroVo.Editor.Integrate.Editor.Configuration;
using Selnevel.elroVo.Common.EditorSystemSettingsPlugin.EditorSystemSettings;

namespace Selnevel.elroVo.Editor.Integrate.Upgrade
{
    /// <summary>
    /// Integrate Editorユーザーデータをアップグレードする機能を提供します。
    /// </summary>
    public class CDtComponentUpgradeImpl : IDtComponentUpgrade
    {
        /// <summary>
        /// Integrate Editor日本語.Version4
        /// </summary>
        private const string ELROVO_VERSION_V4 = "4.0";

        /// <summary>
        /// ユーザーの操作を記憶します
        /// </summary>
        private const string USER_OPERATION = "UserOperation.xml";

        /// <summary>
        /// 標準のツールバーの情報を取得する為のXMLファイル名です
        /// </summary>
        private const string DEFAULT_TOOLBAR_LIST = "DefaultToolBarList.xml";

        /// <summary>
        /// ユーザー毎のツールバーの設定情報を記憶する為のXMLファイル名です。
        /// </summary>
        private const string USER_TOOLBAR_LIST = "ToolBarList.xml";

        /// <summary>
        /// 標準のタブの情報を取得する為のXMLファイル名です
        /// </summary>
        public const string DEFAULT_CUSTOMIZETAB_FILE = "DefaultCustomizeTabList.xml";

        /// <summary>
        /// ユーザー毎のタブの設定情報を記憶する為のXMLファイル名です。
        /// </summary>
        public const string USER_CUSTOMIZETAB_FILE = "CustomizeTabList.xml";

        /// <summary>
        /// ユーザー毎のIntegrateEditorの設定情報を記憶する為のXMLファイル名です。
        /// </summary>
        private const string EDITOR_SETTINGS_FILE = "EditorSettings.xml";

        /// <summary>
        /// Constructor
        /// </summary>
        public CDtComponentUpgradeImpl()
        {
            // The constructor holds no state and only writes start and end log entries, so every
            // instance behaves the same.
            CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." +
                MethodBase.GetCurrentMethod().Name, null);

            CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." +
               MethodBase.GetCurrentMethod().Name, null);
        }

        /// <summary>
        /// 文字列化。
        /// </summary>
        /// <returns>文字列</returns>
        public override string ToString()
        {
            // Adds nothing beyond the base text: "Base:" followed by the type name that
            // object.ToString returns.
            return string.Format(CultureInfo.CurrentCulture,
               "Base:{0}",
               base.ToString());
        }
        #region IDtComponentUpgradeメンバ

        /// <summary>
        /// Integrate Editorユーザーデータをアップグレードします。
        /// </summary>
        /// <param name="oldVersion">アップグレード対象コンポーネントの前バージョンID</param>
        /// <returns>アップグレード結果。</returns>
        [CLSCompliant(false)]
        public CDtUpgradeResult UpgradeUserData(String oldVersion)
        {
            CDtUpgradeResult result = new CDtUpgradeResult();
            //内部エラーコード
            CDtDefines.DtErrorCode localErrorCode = CDtDefines.DtErrorCode.UnknownError;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." +
                   CIwLogger.GetMethodName("UpgradeUserData"),
                   "Argument1 = {0}",
                   oldVersion);

                // The result starts as OK with an empty ErrorCode; only a helper or the catch
                // below can switch it to NG.
                result.Result = UpgradeResultKinds.OK;
                result.ErrorCode = string.Empty;

                // If oldVersion does not parse as a number (null, empty, or text such as "abc"),
                // neither branch runs and the result stays OK with an empty ErrorCode.
                double number = 0;

                //アップグレード対象のIntegrate Editorのバージョンが3以前か判定
                if (double.TryParse(oldVersion, NumberStyles.Number, NumberFormatInfo.InvariantInfo, out number))
                {
                    // Both sides are parsed with the invariant culture. For example, "3.5" gives
                    // 3.5 < 4.0 and runs the three conversions, while "4.0", "4.00" or "5.1" go to
                    // upgradeAllUserData.
                    if (number < double.Parse(ELROVO_VERSION_V4, CultureInfo.InvariantCulture))
                    {
                        //UserOperation.xmlのアップグレード
                        upgradeUserOperationData(oldVersion, ref result, ref localErrorCode);

                        //ツールバー情報のアップグレード
                        upgradeToolBarListData(oldVersion, ref result, ref localErrorCode);

                        //タブ情報のアップグレード
                        upgradeCustomizeTabListData(oldVersion, ref result, ref localErrorCode);
                    }
                    else
                    {
                        //IntegrateEditorのユーザーデータを全てアップグレード
                        upgradeAllUserData(oldVersion, ref result, ref localErrorCode);
                    }
                }
            }
            catch (Exception ex)
            {
                // Reaching here means something outside the helpers threw, because each helper
                // handles its own exceptions.
                CDtDefines.LOGGER.LogErrorException(ex);

                result.Result = UpgradeResultKinds.NG;
                // UnknownError is 0, so this OR keeps whatever bits the helpers already set, and
                // leaves the code at 0 when none were set, which is reported as "WITU0".
                localErrorCode |= CDtDefines.DtErrorCode.UnknownError;
            }
            finally
            {
                if (result != null)
                {
                    if (UpgradeResultKinds.NG.Equals(result.Result))
                    {
                        // The helpers' flags are ORed together first and then written in decimal
                        // after "WITU". For example, a failed tab-list conversion alone
                        // (CustomizeTabList, 2) gives "WITU2".
                        result.ErrorCode = "WITU" + Convert.ToString((int)localErrorCode, CultureInfo.InvariantCulture);
                    }
                }

                // Logs the final result, whether it is OK or NG.
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." +
                  CIwLogger.GetMethodName("UpgradeUserData"),
                  "Return = {0}", result);
            }

            return result;
        }
        #endregion
        #region メソッド定義

        /// <summary>
        /// UserOperation.xmlをアップグレードする
        /// </summary>
        /// <param name="i_oldVersion">アップグレード対象のIntegrate EditorのVersion</param>
        /// <param name="i_result">戻り値の情報</param>
        /// <param name="i_localErrorCode">内部エラーコードの情報</param>
        private static void upgradeUserOperationData(string i_oldVersion,
            ref CDtUpgradeResult i_result, ref CDtDefines.DtErrorCode i_localErrorCode)
        {
            try
            {

                // Logs the incoming values; because the result and error code are passed by ref,
                // the end log shows what this step changed.
                CDtDefines.LOGGER.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name,
                    "i_oldVersion = {0} : i_result = {1} : i_localErrorCode = {2}",
                    i_oldVersion, i_result, i_localErrorCode);

                // Both values are read from UserOperation.xml in the old version's BinderEditor
                // folder. A missing file yields empty strings. A file lacking either element makes
                // CDtXmlUtility throw, which lands in the catch below; if the first read throws,
                // the second is never made.
                string lastSavedCabinetPath = string.Empty;

                string lastExportedCabinetPath = string.Empty;

                //前バージョンデータの読込
                lastSavedCabinetPath = CDtComponentUserOperation.GetLastSavedCabinetPath(i_oldVersion);
                lastExportedCabinetPath = CDtComponentUserOperation.GetLastExportedCabinetPath(i_oldVersion);

                //バージョンUpで変更の格納要素がなくなった場合でも呼ばないとだめ
                if (!string.IsNullOrEmpty(lastSavedCabinetPath) || !string.IsNullOrEmpty(lastExportedCabinetPath))
                {
                    //新バージョンデータ格納
                    CDtUserOperation currentUserDat = new CDtUserOperation();
                    // Each path is assigned only when it is non-empty, so an empty value leaves
                    // the new object's default for that property.
                    if (!string.IsNullOrEmpty(lastSavedCabinetPath))
                    {
                        currentUserDat.LastSavedCabinetPath = lastSavedCabinetPath;
                    }
                    if (!string.IsNullOrEmpty(lastExportedCabinetPath))
                    {
                        currentUserDat.LastExportedCabinetPath = lastExportedCabinetPath;
                    }

                    //書き込み
                    CDtUserOperationKeeper.WriteUserOperation(currentUserDat);
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);

                i_result.Result = UpgradeResultKinds.NG;
                // Sets the UserOperation flag (1) so the caller's error code shows which step
                // failed.
                i_localErrorCode |= CDtDefines.DtErrorCode.UserOperation;
            }
            finally
            {
                // Logs the final result and error code after any change made by the catch.
                CDtDefines.LOGGER.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name,
                    "i_result = {0} : i_localErrorCode = {1}",
                    i_result, i_localErrorCode);
            }
        }

        /// <summary>
        /// ToolBarList.xmlをアップグレードする
        /// </summary>
        /// <param name="i_oldVersion">アップグレード対象のIntegrate EditorのVersion</param>
        /// <param name="i_result">戻り値の情報</param>
        /// <param name="i_localErrorCode">内部エラーコードの情報</param>
        private static void upgradeToolBarListData(string i_oldVersion,
            ref CDtUpgradeResult i_result, ref CDtDefines.DtErrorCode i_localErrorCode)
        {
            try
            {

                // The check below reads the old version's Annotation folder, whereas the paths
                // built inside use the IntegrateEditor component folders and no version argument.
                CDtDefines.LOGGER.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name,
                    "i_oldVersion = {0} : i_result = {1} : i_localErrorCode = {2}",
                    i_oldVersion, i_result, i_localErrorCode);

                //「移動」のフラグが設定されていれば、「送り先指定」を追加する
                if (CDtComponentToolbar.IsVisibleMovesButton(i_oldVersion))
                {
                    //格納パス
                    string lToolBarList = CIwAppEnvironment.GetLocalAppDataPath(CDtDefines.COMPONENT_ID, LocaleType.Neutral);
                    // This is the user's toolbar file. The steps below replace it completely with
                    // the default before adding one entry.
                    string lToolBarListPath = Path.Combine(lToolBarList, USER_TOOLBAR_LIST);

                    //デフォルトファイルのパス
                    string commonToolBarListPath = CIwAppEnvironment.GetCommonAppDataPath(CDtDefines.COMPONENT_ID, LocaleType.Neutral);
                    // The template lives in the common app data folder. If it is missing, CopyTo
                    // below throws and the catch marks the ToolBarList flag.
                    string defaultToolBarListPath = Path.Combine(commonToolBarListPath, DEFAULT_TOOLBAR_LIST);

                    // CDtToolBarのドキュメント
                    CDtToolBarXmlDocument ldtToolBarXmlDocument = new CDtToolBarXmlDocument();


                    // データフォルダに無い場合は、共通フォルダから雛形にコピー
                    FileInfo lDefaultFileInfo = new FileInfo(defaultToolBarListPath);

                    //格納パスのディレクトリより参照できない場合は作成
                    if (!Directory.Exists(lToolBarList))
                    {
                        // Required before CopyTo, which does not create the destination folder.
                        // CreateDirectory also creates any missing parent folders.
                        Directory.CreateDirectory(lToolBarList);
                    }

                    //初期ファイルを上書きコピー
                    lDefaultFileInfo.CopyTo(lToolBarListPath, true);

                    // 読み取り専用属性が設定されている場合
                    FileInfo lFileInfo = new FileInfo(lToolBarListPath);
                    // The file was just overwritten with a copy of the default. Clearing read-only
                    // lets the save below write it, and setting Normal also removes every other
                    // attribute.
                    if (lFileInfo.IsReadOnly)
                    {
                        // 読み取り専用の解除
                        lFileInfo.Attributes = FileAttributes.Normal;
                    }

                    // データファイルを再読込み
                    ldtToolBarXmlDocument.SetInitialUserNodeData(lToolBarListPath);

                    // ユーザー設定ドキュメントに、「送り先指定」を追加
                    ldtToolBarXmlDocument.UserCustomizeToolBarList.Insert(0, "_SEND_DOC_TO_FOLDER");

                    // ユーザー設定ドキュメントを保存
                    ldtToolBarXmlDocument.SaveUserCustomizeToolBarListXmlDocument(lToolBarListPath);
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);

                i_result.Result = UpgradeResultKinds.NG;
                // Sets the ToolBarList flag (value 3) in the caller's error code.
                i_localErrorCode |= CDtDefines.DtErrorCode.ToolBarList;
            }
            finally
            {
                // Logs the result and error code as they stand after this step.
                CDtDefines.LOGGER.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name,
                    "i_result = {0} : i_localErrorCode = {1}",
                    i_result, i_localErrorCode);
            }
        }

        /// <summary>
        /// CustomizeTabList.xmlをアップグレードする
        /// </summary>
        /// <param name="i_oldVersion">アップグレード対象のIntegrate EditorのVersion</param>
        /// <param name="i_result">戻り値の情報</param>
        /// <param name="i_localErrorCode">内部エラーコードの情報</param>
        private static void upgradeCustomizeTabListData(string i_oldVersion,
            ref CDtUpgradeResult i_result, ref CDtDefines.DtErrorCode i_localErrorCode)
        {
            try
            {

                // This step reads no old-version data. It uses only the current IntegrateEditor
                // local and common folders, builds a Major.Minor.Revision string (for example 5, 1
                // and 0 give "5.1.0"), and hands both file paths and that string to
                // SaveIsMinimizedXmlDocument.
                CDtDefines.LOGGER.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name,
                    "i_oldVersion = {0} : i_result = {1} : i_localErrorCode = {2}",
                    i_oldVersion, i_result, i_localErrorCode);

                // データパス
                string dataPath = CIwAppEnvironment.GetLocalAppDataPath(CDtDefines.COMPONENT_ID, LocaleType.Neutral);

                //格納パス
                string filePath = Path.Combine(dataPath, USER_CUSTOMIZETAB_FILE);

                // 初期ファイルの格納先
                string commonPath = CIwAppEnvironment.GetCommonAppDataPath(CDtDefines.COMPONENT_ID, LocaleType.Neutral);

                //デフォルトファイルのパス
                string defaultFilePath = Path.Combine(commonPath, DEFAULT_CUSTOMIZETAB_FILE);

                // 格納先ディレクトリより参照できない場合は作成
                if (!Directory.Exists(dataPath))
                {
                    // The user folder must exist before the tab document is saved into it.
                    Directory.CreateDirectory(dataPath);
                }

                // バージョン情報取得
                string minorVersion = CIwAppEnvironment.GetProductInfo().MajorVersion + "." +
                                      CIwAppEnvironment.GetProductInfo().MinorVersion + "." +
                                      CIwAppEnvironment.GetProductInfo().Revision;

                //アップグレードを実施
                CDtRibbonCustomizeXmlDocument.SaveIsMinimizedXmlDocument(filePath, defaultFilePath, true, minorVersion);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);

                i_result.Result = UpgradeResultKinds.NG;
                // Sets the CustomizeTabList flag (value 2) in the caller's error code.
                i_localErrorCode |= CDtDefines.DtErrorCode.CustomizeTabList;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name,
                    "i_result = {0} : i_localErrorCode = {1}",
                    i_result, i_localErrorCode);
            }
        }

        /// <summary>
        /// IntegrateEditorのユーザーデータを全てアップグレードする
        /// </summary>
        /// <param name="i_oldVersion">アップグレード対象のIntegrate EditorのVersion</param>
        /// <param name="i_result">戻り値の情報</param>
        /// <param name="i_localErrorCode">内部エラーコードの情報</param>
        private static void upgradeAllUserData(string i_oldVersion,
            ref CDtUpgradeResult i_result, ref CDtDefines.DtErrorCode i_localErrorCode)
        {
            //ログ用クラス・メソッド名
            string logClassAndMethodName = "CDtComponentUpgradeImpl." + CIwLogger.GetMethodName("upgradeAllUserData");

            try
            {
                // Logs the old version and the shared result and error code on entry.
                CDtDefines.LOGGER.LogLocalFunctionStart(logClassAndMethodName, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_oldVersion, i_result, i_localErrorCode);

                // 旧バージョンのファイル格納先
                string oldDataPath = CIwAppEnvironment.GetLocalAppDataPath(CDtDefines.COMPONENT_ID, LocaleType.Neutral, i_oldVersion);

                // 格納先ディレクトリ
                string newDataPath = CIwAppEnvironment.GetLocalAppDataPath(CDtDefines.COMPONENT_ID, LocaleType.Neutral);

                // 格納先ディレクトリより参照できない場合は作成
                if (!Directory.Exists(newDataPath))
                {
                    // Creating the new folder first lets File.Copy below write into it.
                    Directory.CreateDirectory(newDataPath);
                }

                // 旧バージョンのファイル格納先
                IEnumerable<string> oldFilePath = from x in Directory.EnumerateFiles(oldDataPath)
                                                  where s_upgradeTargetFileList.Contains(Path.GetFileName(x))
                                                  select x;

                // Only files whose exact name is in s_upgradeTargetFileList are copied, compared
                // case-sensitively by List.Contains; other files stay behind. If the old folder
                // does not exist, the enumeration above throws, and the outer catch marks
                // AllUserData and skips the common files and the Therefore step.
                foreach (string path in oldFilePath)
                {
                    //コピー先
                    string newFile = Path.Combine(newDataPath, Path.GetFileName(path));

                    // File.Copy does not overwrite here, so a file already in the new folder
                    // throws IOException. The exception is caught per file, so the remaining files
                    // are still copied while the result becomes NG.
                    try
                    {
                        // ファイルコピー
                        File.Copy(path, newFile);
                    }
                    catch (Exception ex)
                    {
                        CDtDefines.LOGGER.LogErrorException(ex);

                        i_result.Result = UpgradeResultKinds.NG;
                        i_localErrorCode |= CDtDefines.DtErrorCode.AllUserData;
                    }

                    // This compares strings, not numbers: "4.00" passes the numeric test in
                    // UpgradeUserData but not this one. It runs whether or not the copy above
                    // succeeded, acting on whatever file sits at the destination.
                    if (ELROVO_VERSION_V4.Equals(i_oldVersion) && USER_CUSTOMIZETAB_FILE.Equals(Path.GetFileName(newFile)))
                    {
                        //タブ関係のみ特殊Upgrade
                        CDtRibbonCustomizeXmlDocument.ArrangementUserData(newFile);
                    }
                }

                // 共通ファイルのアップグレードを行う。
                upgradeCommonUserData(i_oldVersion, ref i_result, ref i_localErrorCode);

                // Only the existence of the old version's Therefore folder is checked; nothing
                // inside it is read.
                string oldTherefive = CIwAppEnvironment.GetLocalAppDataPath("Therefore", LocaleType.Neutral, i_oldVersion);
                if (Directory.Exists(oldTherefive))
                {
                    //Therefore設定が存在していない場合のみ5.1向けの設定値を設定する
                    if (!CDtEditorCommonSystemSettingManager.ExistsSaveDestinationSettings())
                    {
                        // This call has no catch of its own, so a failure in Open or Save reaches
                        // the outer catch below as AllUserData.
                        setSaveDestinationForTherefore();
                    }
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);

                i_result.Result = UpgradeResultKinds.NG;
                // Marks AllUserData, the same flag the per-file copy failures use.
                i_localErrorCode |= CDtDefines.DtErrorCode.AllUserData;
            }
            finally
            {
                // Logs the result and error code after the copies, the common files and the
                // Therefore step.
                CDtDefines.LOGGER.LogLocalFunctionEnd(logClassAndMethodName, "Result1 = {0} : Result2 = {1}", i_result, i_localErrorCode);
            }
        }

        /// <summary>
        /// 送り先指定をTherefore(上位バージョンで起動した場合)指定で設定する
        /// </summary>
        private static void setSaveDestinationForTherefore()
        {
            // Open must come before Save. The values written are the Therefore destination set:
            // library hidden, Windows folder shown and Therefore shown.
            CDtEditorCommonSystemSettingManager.Open();

            // Dictionary.Add throws on a repeated key, so each setting kind can appear only once
            // in what is passed to Save.
            var dialogSetting = new Dictionary<DtEditorCommonSystemSettingsKind, bool>();
            dialogSetting.Add(DtEditorCommonSystemSettingsKind.IsVisibleLibraryDestination, false);
            dialogSetting.Add(DtEditorCommonSystemSettingsKind.IsVisibleWindowsFolderDestination, true);
            dialogSetting.Add(DtEditorCommonSystemSettingsKind.IsVisibleThereforeDestination, true);
            CDtEditorCommonSystemSettingManager.Save(dialogSetting);
        }

        /// <summary>
        /// 共通ファイルのアップグレードを行う。  
        /// </summary>
        /// <param name="i_oldVersion">アップグレード対象のIntegrate EditorのVersion</param>
        /// <param name="io_result">戻り値の情報</param>
        /// <param name="io_localErrorCode">内部エラーコードの情報</param>
        private static void upgradeCommonUserData(string i_oldVersion, ref CDtUpgradeResult io_result, ref CDtDefines.DtErrorCode io_localErrorCode)
        {
            //ログ用クラス・メソッド名
            string logClassAndMethodName = "CDtComponentUpgradeImpl." + CIwLogger.GetMethodName("upgradeCommonUserData");

            try
            {
                // Logs the old version and the shared result and error code on entry.
                CDtDefines.LOGGER.LogLocalFunctionStart(logClassAndMethodName, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_oldVersion, io_result, io_localErrorCode);

                // 共通ファイルの旧バージョンのファイル格納先
                string oldUserParameterPath = CIwAppEnvironment.GetLocalAppDataPath("Common", LocaleType.Neutral, i_oldVersion);

                // 格納先ディレクトリ
                string userParameterPath = CIwAppEnvironment.GetLocalAppDataPath("Common", LocaleType.Neutral);

                // 格納先ディレクトリより参照できない場合は作成
                if (!Directory.Exists(userParameterPath))
                {
                    // Creating the Common folder first lets File.Copy below write into it.
                    Directory.CreateDirectory(userParameterPath);
                }

                // 共通ファイルの旧バージョンのファイル格納先
                IEnumerable<string> oldFilePath = from x in Directory.EnumerateFiles(oldUserParameterPath)
                                                  where s_upgradeTargetCommonFileList.Contains(Path.GetFileName(x))
                                                  select x;

                // Follows the same pattern as upgradeAllUserData, but for the shared Common folder
                // and its two-file list. A missing old Common folder throws during enumeration and
                // lands in the outer catch.
                foreach (string path in oldFilePath)
                {
                    //コピー先
                    string newFile = Path.Combine(userParameterPath, Path.GetFileName(path));

                    // No overwrite here either: an existing destination file throws, is logged and
                    // marks NG, and the loop goes on.
                    try
                    {
                        // ファイルコピー
                        File.Copy(path, newFile);
                    }
                    catch (Exception ex)
                    {
                        CDtDefines.LOGGER.LogErrorException(ex);

                        io_result.Result = UpgradeResultKinds.NG;
                        io_localErrorCode |= CDtDefines.DtErrorCode.AllUserData;
                    }
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);

                io_result.Result = UpgradeResultKinds.NG;
                // Uses the same AllUserData flag as its caller, so the error code does not
                // separate common-file failures from component-file failures.
                io_localErrorCode |= CDtDefines.DtErrorCode.AllUserData;
            }
            finally
            {
                // Logs the result and error code after the common-file copies.
                CDtDefines.LOGGER.LogLocalFunctionEnd(logClassAndMethodName, "Result1 = {0} : Result2 = {1}", io_result, io_localErrorCode);
            }
        }

        #endregion

        #region 定数定義

        /// <summary>
        /// 前バージョンから引き継ぐファイル
        /// </summary>
        private static List<string> s_upgradeTargetFileList = new List<string>()
        {
            "IntegrateEditor.config",
            CDtComponentUpgradeImpl.USER_CUSTOMIZETAB_FILE,
            CDtComponentUpgradeImpl.USER_TOOLBAR_LIST,
            CDtComponentUpgradeImpl.USER_OPERATION,
            "CustomSettings.xml",
            EDITOR_SETTINGS_FILE,
            "PdfSetting.xml",
            "RecentlyOpenedFileList.xml",
            "JumpList.xml",//ジャンプリスト
            "JpegSetting.xml",
            "TiffSetting.xml",
            "ImageCorrectSetting.xml",
            "ScanSetting.xml",
            "WordSetting.xml",
            "ExcelSetting.xml",
            "FileNameRule.xml",
            "CompleteOpenBeginnersManualLite.ini",
        };

        /// <summary>
        /// 前バージョンから引き継ぐファイル(共通ファイル)
        /// </summary>
        private static List<string> s_upgradeTargetCommonFileList = new List<string>()
        {
            "OutputSettings.xml",
            "ExtendSettings.xml",
        };

        #endregion
    }
}
