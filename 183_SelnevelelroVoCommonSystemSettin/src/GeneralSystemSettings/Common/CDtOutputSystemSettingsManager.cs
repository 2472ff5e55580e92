/*
 * Exposes output, import and print settings as static properties over one shared
 * CDtSystemConfiguration store, which the static constructor opens before any member runs. Each
 * getter asks getCommonSystemSettingsValue for the stored user value and, when that reports
 * failure or the text will not parse, takes the built-in value from getDefinedSettingsValue;
 * setters write back, with enums and integers stored as strings. Custom paper mode is also cached
 * in CDtOutputPaperMatchingManager and, on its first read while the transfer flag is unset,
 * migrated once from older configuration files. Refresh and Import reload the store and clear that
 * cache, while Export, BackUp and RollBack copy the system and import-image configuration files
 * between folders.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Security;
using System.Windows;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.IO;
using Selnevel.iW.Common.Library.Log;

using Selnevel.elroVo.Common.PaperUtility;
using Selnevel.elroVo.Common.Configuration;
using Selnevel.elroVo.Common.SystemSettings.Common;

namespace Selnevel.elroVo.Common.SystemSettings.GeneralSystemSettings.Common
{
    using CDtDefines = Selnevel.elroVo.Common.SystemSettings.Common.CDtDefines;
    using Selnevel.elroVo.Configuration.SystemSettingsCommon;

    /// <summary>
    /// Software関連のプロパティ取得クラス ※出力設定用
    /// </summary>
    public static class CDtOutputSystemSettingsManager
    {

        #region define
        /// <summary>
        /// BinderEditorユーザコンフィグレーションファイル名
        /// </summary>
        private const string BINDER_EDITOR_USER_CONFIG_FILE_NAME = "UserConfig.xml";
        /// <summary>
        /// BinderEditorコモンコンフィグレーションファイル名
        /// </summary>
        private const string BINDER_EDITOR_COMMON_CONFIG_FILE_NAME = "CommonConfig.xml";
        /// <summary>
        /// BinderEditorコンポーネント名
        /// </summary>
        private const string BINDER_EDITOR_COMPONENT_NAME = "BinderEditor";
        /// <summary>
        /// カスタム紙サイズ設定（設定タグ）名
        /// </summary>
        private const string PROPERTY_NAME_CUSTOM_PAPER_MODE = "CustomPaperMode";

        /// <summary>
        /// 設定プロパティ情報ファイル名
        /// </summary>
        private const string SYSTEM_SETTING_DEFAULT_FILE_NAME = "DefaultSystemConfiguration.xml";
        /// <summary>
        /// 共通コンポーネント名
        /// </summary>
        private const string SYSTEM_SETTING_COMPONENT_NAME = "Common";

        /// <summary>
        /// Software関連の設定ファイル名
        /// </summary>
        private const string SYSTEM_CONFIGURATION_FILE_NAME = "SystemConfiguration.xml";
        /// <summary>
        /// 取り込む紙の設定ファイル名
        /// </summary>
        private const string USER_IMPORT_IMAGE_CONFIGURATION_FILE_NAME = "UserImportImageConfiguration.xml";

        /// <summary>
        /// クラス識別番号
        /// </summary>
        private const string CLASS_IDENTIFIER_NUMBER = "33";

        /// <summary>
        /// エラー：エクスポート失敗 ※自コンポーネントでエラーメッセージを使用するため、CommonErrorCodeは使用しない
        /// </summary>
        private const string ERROR_EXPORT_FAILURE = "001";
        /// <summary>
        /// エラー：インポート失敗 ※自コンポーネントでエラーメッセージを使用するため、CommonErrorCodeは使用しない
        /// </summary>
        private const string ERROR_IMPORT_FAILURE = "002";
        #endregion

        #region field
        /// <summary>
        /// システム共通設定クラス
        /// </summary>
        private static CDtSystemConfiguration s_systemCommonSettings = new CDtSystemConfiguration();

        /// <summary>
        /// CLotSettings Open Flag ※重複Open回避用
        /// </summary>
        private static bool s_isOpened = false;
        #endregion

        /// <summary>
        /// 静的情報を初期化します
        /// </summary>
        static CDtOutputSystemSettingsManager() {
            // Runs once before the first access to any member, so the shared store is already
            // loaded when Open() is first called; an exception here surfaces as
            // TypeInitializationException on every later use of the class.
            CDtOutputSystemSettingsManager.s_systemCommonSettings.Open(false);
        }

        #region property
        /// <summary>
        /// プリントダイヤログの表示設定
        /// </summary>
        public static bool AlwaysShowPrintDialog {
            get {
                // Pattern shared by the boolean getters: the local is the initial value passed by
                // ref, and only a false return, meaning the fallback lookup itself failed,
                // replaces it with the built-in default, here false.
                bool value = false;
                if(!getCommonSystemSettingsValue<bool>("AlwaysShowPrintDialog", ref value)) {
                    value = (bool)getDefinedSettingsValue("AlwaysShowPrintDialog");
                }
                return value;
            }
            set {
                // Stores the bool under the same key string the getter reads.
                s_systemCommonSettings.SetValue<string, bool>("AlwaysShowPrintDialog", value);
            }
        }
        /// <summary>
        /// FAXの番号入力確認の設定
        /// </summary>
        public static bool FaxNumberConfirmEnabled {
            get {
                bool value = false;
                // The built-in default taken after a failed lookup is true here, unlike the other
                // boolean settings, while the initial value passed into the lookup is still false.
                if(!getCommonSystemSettingsValue<bool>("FaxNumberConfirmEnabled", ref value)) {
                    value = (bool)getDefinedSettingsValue("FaxNumberConfirmEnabled");
                }
                return value;
            }
            set {
                s_systemCommonSettings.SetValue<string, bool>("FaxNumberConfirmEnabled", value);
            }
        }
        /// <summary>
        /// カスタム紙サイズ設定
        /// </summary>
        [CLSCompliant(false)]
        public static DtCustomPaperMode CustomPaperSetting {
            get {
                // Resolution order: the value already cached in CDtOutputPaperMatchingManager,
                // else a one-time migration while TransferCustomPaperSetting is false, else the
                // stored string parsed back to the enum.
                DtCustomPaperMode resultMode = DtCustomPaperMode.NotUse;
                //紙の組み合わせ(ページ設定)で使用しているカスタム紙設定を優先する
                if(CDtOutputPaperMatchingManager.CustomPaperSetting.HasValue) {
                    // Once a read or a set has filled the cache, later reads return it without
                    // touching the store or any file; Refresh and Import clear it to force a
                    // re-read.
                    resultMode = CDtOutputPaperMatchingManager.CustomPaperSetting.Value;
                }
                else if(!TransferCustomPaperSetting) {
                    //初回のみ、Binder用のカスタムペーパーモードの情報を転用する
                    System.Nullable<bool> IsEnablePaperFilterB = CDtDeviceSettingsUpgradeInfomation.GetIsEnablePaperFilter();
                    // Set when the BinderEditor configuration files must be consulted; stays false
                    // only when an enabled paper-size filter setting was found.
                    bool checkFlag1724 = false;
                    if(IsEnablePaperFilterB != null) {
                        //U4>65535 The filter of Paper size is not enable setups
                        if(IsEnablePaperFilterB.Value) {
                            resultMode = DtCustomPaperMode.NotUse;
                        }
                        else {
                            //U4<65535 or No U4 tag
                            checkFlag1724 = true;
                        }
                    }
                    //Ver1.7.1 And earlier / DeviceSettings.xml is exist
                    else if(CDtDeviceSettings.IsExistFile && CDtDeviceSettings.IsEnablePaperSizeFilter) {
                        //U4>65535 The filter of Paper size is not enable setups
                        resultMode = DtCustomPaperMode.NotUse;
                    }
                    else {
                        //U4<65535 or No U4 tag
                        checkFlag1724 = true;
                    }
                    //Retrieve later versions
                    if(checkFlag1724) {
                        string resultString = null;
                        // The per-user BinderEditor configuration under local app data is tried
                        // first; a missing file, or a lookup that yields null, leaves resultString
                        // null.
                        string binderSystemConfigFile = Path.Combine(
                            CIwAppEnvironment.GetLocalAppDataPath(CDtOutputSystemSettingsManager.BINDER_EDITOR_COMPONENT_NAME, LocaleType.Neutral),
                            CDtOutputSystemSettingsManager.BINDER_EDITOR_USER_CONFIG_FILE_NAME);
                        if(File.Exists(binderSystemConfigFile)) {
                            resultString = CDtPropertySettings.GetPropertyValues(binderSystemConfigFile, PROPERTY_NAME_CUSTOM_PAPER_MODE);
                        }
                        if(resultString == null) {
                            // Only then is the machine-wide BinderEditor configuration read; if
                            // that file is absent as well, the enum name for NotUse is used.
                            string binderCommonConfigFile = Path.Combine(
                                CIwAppEnvironment.GetCommonAppDataPath(CDtOutputSystemSettingsManager.BINDER_EDITOR_COMPONENT_NAME, LocaleType.Neutral),
                                CDtOutputSystemSettingsManager.BINDER_EDITOR_COMMON_CONFIG_FILE_NAME);
                            if(File.Exists(binderCommonConfigFile)) {
                                resultString = CDtPropertySettings.GetPropertyValues(binderCommonConfigFile, PROPERTY_NAME_CUSTOM_PAPER_MODE);
                            }
                            else {
                                //共通ファイルがない場合は、製品標準にする
                                resultString = Enum.GetName(typeof(DtCustomPaperMode), DtCustomPaperMode.NotUse);
                            }
                        }
                        // Parsing is by member name and case-sensitive. Example: if the common
                        // file exists but its lookup yields null, TryParse fails on null and the
                        // mode becomes NotUse.
                        bool isTryPraseResult = Enum.TryParse(resultString, out resultMode);
                        if(!isTryPraseResult) {
                            resultMode = DtCustomPaperMode.NotUse;
                        }
                    }
                    // Assigning through this property's own setter writes the enum name to the
                    // store and fills the CDtOutputPaperMatchingManager cache.
                    CustomPaperSetting = resultMode;
                    //Set the flag to set the take over.
                    TransferCustomPaperSetting = true;
                    // The transfer flag is set before this forced save so the save includes both
                    // the migrated mode and the flag; without the flag, a new process with an
                    // empty cache would run the migration again.
                    s_systemCommonSettings.Save(CDtSystemConfiguration.DtSaveType.ForceSave);
                    // The upgrade information is marked as consumed only after the save has
                    // returned, the same order Save() uses.
                    CDtDeviceSettingsUpgradeInfomation.CompletedTransfer();
                }
                else {
                    // The NotUse name is the initial value, so a lookup that returns true without
                    // finding the key still parses to NotUse.
                    string customPaperSetting = Enum.GetName(typeof(DtCustomPaperMode), DtCustomPaperMode.NotUse);
                    bool isChangedValueForUserValue = true;
                    //ユーザー定義を取得
                    if(getCommonSystemSettingsValue<string>("CustomPaperSetting", ref customPaperSetting)) {
                        bool isTryPraseResult = Enum.TryParse<DtCustomPaperMode>(customPaperSetting, out resultMode);
                        if(isTryPraseResult) {
                            isChangedValueForUserValue = false;
                        }
                    }
                    // Only a successful parse keeps the stored mode; a false lookup or a stored
                    // name that is not an enum member falls back to the built-in NotUse.
                    if(isChangedValueForUserValue) {
                        resultMode = (DtCustomPaperMode)getDefinedSettingsValue("CustomPaperSetting");
                    }
                }
                // Each path that returns ends by caching the result, so the next read is answered
                // by the first branch.
                CDtOutputPaperMatchingManager.CustomPaperSetting = resultMode;
                return resultMode;
            }
            set {
                // Enum.GetName returns null for a number that matches no member, and that null is
                // what gets stored; defined members are stored by name, such as NotUse as
                // "NotUse".
                string strEnum = Enum.GetName(typeof(DtCustomPaperMode), value);
                s_systemCommonSettings.SetValue<string, string>("CustomPaperSetting", strEnum);
                //静的クラスにもセットしておく。
                CDtOutputPaperMatchingManager.CustomPaperSetting = value;
            }
        }
        /// <summary>
        /// 紙名称リスト（製本機ダイヤログ用）
        /// </summary>
        /// <remarks>製本機毎に異なる</remarks>
        [CLSCompliant(false)]
        public static IList<CDtMatchingPaper> OutputPaperItems {
            get {
                // Delegates to CDtOutputPaperMatchingManager on each access; this class keeps no
                // copy of the list.
                return CDtOutputPaperMatchingManager.GetPaperItems();
            }
        }

        /// <summary>
        /// 紙名称リスト取得（製本機ダイヤログ用）
        /// </summary>
        /// <param name="i_setItemList">設定値</param>
        /// <remarks>製本機毎に異なる</remarks>
        [CLSCompliant(false)]
        public static void SetOutputPaperItems(IList<CDtMatchingPaper> i_setItemList) {
            // Handed straight to CDtOutputPaperMatchingManager, which holds the list.
            CDtOutputPaperMatchingManager.SetPaperItems(i_setItemList);
        }
        /// <summary>
        /// カスタム紙サイズ機能設定のアップデートチェック
        /// 旧バージョンからのアップデートでのみ使用される（チェックを行わないように通過する）
        /// </summary>
        /// <remarks>1.7.1.3以前は製本機用</remarks>
        private static bool TransferCustomPaperSetting {
            get {
                // When the lookup yields nothing, the flag reads as false, so CustomPaperSetting
                // keeps running its migration branch until the flag has been set and saved.
                bool value = false;
                if(!getCommonSystemSettingsValue<bool>("TransferCustomPaperSetting", ref value)) {
                    value = (bool)getDefinedSettingsValue("TransferCustomPaperSetting");
                }
                return value;
            }
            set {
                s_systemCommonSettings.SetValue<string, bool>("TransferCustomPaperSetting", value);
            }
        }
        #endregion


        #region property[Writer]
        #region Import
        /// <summary>
        /// 取込モード
        /// </summary>
        public static DtWriterImportMode WriterImportMode {
            get {
                // Starts from Binder and passes the Binder name as the initial value, so a lookup
                // that returns true without a stored entry still parses to Binder.
                DtWriterImportMode result = DtWriterImportMode.Binder;
                string binderImportModeString = Enum.GetName(typeof(DtWriterImportMode), DtWriterImportMode.Binder);
                bool isValue = true;
                //ユーザー定義を取得
                if(getCommonSystemSettingsValue<string>("WriterImportMode", ref binderImportModeString)) {
                    // A stored name that is not a DtWriterImportMode member makes TryParse fail,
                    // leaving isValue true so the built-in Binder is used.
                    bool isTryPraseResult = Enum.TryParse<DtWriterImportMode>(binderImportModeString, out result);
                    if(isTryPraseResult) {
                        isValue = false;
                    }
                }
                if(isValue) {
                    result = (DtWriterImportMode)getDefinedSettingsValue("WriterImportMode");
                }
                return result;
            }
            set {
                // Stored as the member name, which is the form the getter parses back.
                string binderImportModeString = Enum.GetName(typeof(DtWriterImportMode), value);
                s_systemCommonSettings.SetValue<string, string>("WriterImportMode", binderImportModeString);
            }
        }
        /// <summary>
        /// 使用可能な取り込む紙サイズ情報のリスト（製本機ダイヤログ用）
        /// </summary>
        public static IList<CDtImportPaper> ImportPaperItems {
            get {
                // Read from CDtImportImageConfiguration on each access; nothing is cached here.
                return CDtImportImageConfiguration.GetPaperItems();
            }
        }

        /// <summary>
        /// 現在選択されている紙サイズ情報（製本機ダイヤログ用）
        /// </summary>
        public static CDtImportPaper ImportPaper {
            get {
                // If no item matches the selected paper ID, this new default CDtImportPaper is
                // returned instead of null.
                CDtImportPaper result = new CDtImportPaper();
                PaperKind selectPaperId = CDtImportImageConfiguration.GetSelectPaperID();
                // Linear search that stops at the first item whose PaperID equals the selected
                // PaperKind; the list is fetched again from CDtImportImageConfiguration for this
                // search.
                foreach(CDtImportPaper item in CDtImportImageConfiguration.GetPaperItems()) {
                    if(selectPaperId == item.PaperID) {
                        result = item;
                        break;
                    }
                }
                return result;
            }
            set {
                // A null assignment is ignored and the current selection stays unchanged.
                if(value != null) {
                    CDtImportImageConfiguration.SetSelectPaperID(value.PaperID);
                }
            }
        }
        #endregion


        #region Print
        /// <summary>
        /// 印刷時の画像化有効
        /// </summary>
        public static bool PrintingAsImage {
            get {
                // Same lookup-then-default pattern as AlwaysShowPrintDialog, with false as the
                // built-in value.
                bool value = false;
                if(!getCommonSystemSettingsValue<bool>("PrintingAsImage", ref value)) {
                    value = (bool)getDefinedSettingsValue("PrintingAsImage");
                }
                return value;
            }
            set {
                s_systemCommonSettings.SetValue<string, bool>("PrintingAsImage", value);
            }
        }
        /// <summary>
        /// 印刷時画像化解像度（PrintingAsImageがTrue時のみ画像化解像度が有効）
        /// </summary>
        public static int ResolutionOfPrintingAsImage {
            get {
                // The CDtGeneralDef default is both the starting number and, as invariant text,
                // the initial value for the lookup, so a lookup that finds nothing parses back to
                // the same number.
                int value = CDtGeneralDef.DEFAULT_RESOLUTION_OF_PRINTING_AS_IMAGE;
                string defaultResolution = value.ToString(CultureInfo.InvariantCulture);
                bool isValue = true;
                //ユーザー定義を取得
                if(getCommonSystemSettingsValue<string>("ResolutionOfPrintingAsImage", ref defaultResolution)) {
                    // Text that is not an integer, such as "high", makes TryParse fail and leaves
                    // isValue true, so the CDtGeneralDef default from getDefinedSettingsValue
                    // replaces the zero TryParse wrote.
                    bool isTryPraseResult = int.TryParse(defaultResolution, out value);
                    if(isTryPraseResult) {
                        isValue = false;
                    }
                }
                if(isValue) {
                    value = (int)getDefinedSettingsValue("ResolutionOfPrintingAsImage");
                }
                return value;
            }
            set {
                // Written with the invariant culture so the stored digits carry no locale-specific
                // formatting.
                string resolutionString = value.ToString(CultureInfo.InvariantCulture);
                s_systemCommonSettings.SetValue<string, string>("ResolutionOfPrintingAsImage", resolutionString);
            }
        }
        #endregion
        #endregion


        #region property [backup/rollback] 
        /// <summary>
        /// Software関連の設定ファイル名
        /// </summary>
        public static string SystemConfigurationFileName {
            get {
                // The bare file name, without a folder, that Export, Import, BackUp and RollBack
                // combine with their target folder.
                return SYSTEM_CONFIGURATION_FILE_NAME;
            }
        }
        #endregion

        #region  メソッド [一覧]
        /// <summary>
        /// システム共通設定を開きます。
        /// </summary>
        public static void Open() {
            // The first call only records that settings are open, because the static constructor
            // has already loaded the store; each later call reloads it with Refresh(false).
            // s_isOpened is not reset anywhere in this class.
            if(!s_isOpened) {
                s_isOpened = true;
            }
            else {
                Refresh(false);
            }
        }

        /// <summary>
        /// 設定変更内容をサーバーに保存します。
        /// </summary>
        public static void Save() {
            // Writes the shared store with ForceSave, then clears the upgrade information; if the
            // save throws, CompletedTransfer is skipped and only the end-of-function log in
            // finally runs.
            try {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                //設定をローカルＰＣ上のファイルに保存します。
                s_systemCommonSettings.Save(CDtSystemConfiguration.DtSaveType.ForceSave);
                //アップデートクリア
                CDtDeviceSettingsUpgradeInfomation.CompletedTransfer();
            }
            finally {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 設定変更内容を破棄し、以前の内容に戻します。
        /// さらに、設定ファイルから最新の設定を読みなおします。
        /// </summary>
        /// <param name="i_isDefaultLoad">true:系統用に読み込む, false:アプリケーション用に読み込む</param>
        public static void Refresh(bool i_isDefaultLoad) {
            // Order matters: the store is reloaded first, then the import-image configuration is
            // reset, and only then is the paper-mode cache cleared and refilled.
            try {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                //設定をローカルＰＣ上のファイルから読みます。
                s_systemCommonSettings.Refresh(i_isDefaultLoad);
                CDtImportImageConfiguration.Reset();
                // Clearing the cache first makes the CustomPaperSetting getter skip its cached
                // branch and read the reloaded store, or migrate if the transfer flag is still
                // unset; the getter fills the cache itself and this assignment stores the same
                // value again.
                CDtOutputPaperMatchingManager.CustomPaperSetting = null;
                CDtOutputPaperMatchingManager.CustomPaperSetting = CustomPaperSetting;
            }
            finally {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 設定情報をエクスポートする。
        /// </summary>
        /// <param name="i_ownerWindow">OwnerWindow</param>
        /// <param name="i_exportFolder">エクスポート先フォルダパス</param>
        /// <returns>
        /// 正常:TRUE/異常:FALSE
        /// 指定ファイルが異常の場合、対象ファイルに関してはエクスポートしない。
        /// </returns>
        public static bool Export(Window i_ownerWindow, string i_exportFolder) {
            // Starts as success; a failure on either file turns it false and stops further
            // copying.
            bool returnValue = true;

            try {
                CDtDefines.Logger.LogFunctionStart(nameof(CDtOutputSystemSettingsManager) + "." + CIwLogger.GetMethodName(nameof(Export)),
                                                                                      "Argument1 = {0} : Argument2 = {1}",
                                                                                      i_ownerWindow, i_exportFolder);

                // systemconfigurationのファイルをコピー
                string destinationPath = Path.Combine(i_exportFolder, CDtOutputSystemSettingsManager.SystemConfigurationFileName);
                // An existing file at the destination is left in place and counts as exported; a
                // missing source file is skipped without a message and also leaves the result
                // true.
                if(!File.Exists(destinationPath)) {
                    string sourcePath = CDtSystemConfiguration.SystemConfigurationFilePath;

                    // 存在確認
                    if(File.Exists(sourcePath)) {
                        try {
                            // エクスポート先のファイル名をつけてコピー
                            CIwFile.Copy(sourcePath, destinationPath);
                        }
                        catch(UnauthorizedAccessException ex) {
                            // Only UnauthorizedAccessException is handled per file, reporting the
                            // file name with the code MODULE_ID + class number + 001, "SSG" + "33"
                            // + "001" = "SSG33001"; any other exception goes to the outer catch.
                            CDtDefines.Logger.LogErrorException(ex);
                            string errorCode = CDtDefines.MODULE_ID + CLASS_IDENTIFIER_NUMBER + ERROR_EXPORT_FAILURE;
                            string[] args = {errorCode, CDtOutputSystemSettingsManager.SystemConfigurationFileName };
                            CDtShowMessageBox.ShowImportExportErrorMessage(i_ownerWindow, "MG_SSD_0003", args);
                            returnValue = false;
                        }
                    }
                }
                //取り込む紙のファイルをコピー
                if(returnValue) {
                    // The import-image configuration is copied only if the system configuration
                    // step did not fail.
                    destinationPath = Path.Combine(i_exportFolder, USER_IMPORT_IMAGE_CONFIGURATION_FILE_NAME);
                    if(!File.Exists(destinationPath)) {
                        string sourcePath = CDtImportImageConfiguration.UserImportImageConfigurationFilePath;

                        // 存在確認
                        if(File.Exists(sourcePath)) {
                            try {
                                // エクスポート先のファイル名をつけてコピー
                                CIwFile.Copy(sourcePath, destinationPath);
                            }
                            catch(UnauthorizedAccessException ex) {
                                CDtDefines.Logger.LogErrorException(ex);
                                string errorCode = CDtDefines.MODULE_ID + CLASS_IDENTIFIER_NUMBER + ERROR_EXPORT_FAILURE;
                                string[] args = {errorCode, USER_IMPORT_IMAGE_CONFIGURATION_FILE_NAME};
                                CDtShowMessageBox.ShowImportExportErrorMessage(i_ownerWindow, "MG_SSD_0003", args);
                                returnValue = false;
                            }
                        }
                    }
                }
            }
            catch(Exception ex) {
                // Any other failure shows MG_SSD_0012 with only the error code; passing a single
                // string selects the ShowImportExportErrorMessage overload that builds message
                // data from that code.
                CDtDefines.Logger.LogErrorException(ex);
                string errorCode = CDtDefines.MODULE_ID + CLASS_IDENTIFIER_NUMBER + ERROR_EXPORT_FAILURE;
                CDtShowMessageBox.ShowImportExportErrorMessage(i_ownerWindow, "MG_SSD_0012", errorCode);
                returnValue = false;
            }
            finally {
                CDtDefines.Logger.LogFunctionEnd(nameof(CDtOutputSystemSettingsManager) + "." + CIwLogger.GetMethodName(nameof(Export)), "Return = {0}", returnValue);
            }
            return returnValue;
        }
        /// <summary>
        /// 設定情報をインポートする。
        /// </summary>
        /// <param name="i_ownerWindow">OwnerWindow</param>
        /// <param name="i_importFolder">インポート先フォルダパス</param>
        /// <returns>
        /// 正常:TRUE/異常:FALSE
        /// 指定ファイルが異常の場合、対象ファイルに関してはインポートしない。
        /// </returns>
        public static bool Import(Window i_ownerWindow, string i_importFolder) {
            // Starts as success; the import-image configuration is read only if the system
            // configuration loaded without an access or security error.
            bool returnValue = true;

            try {
                //ロガー
                CDtDefines.Logger.LogFunctionStart(nameof(CDtOutputSystemSettingsManager) + "." + CIwLogger.GetMethodName(nameof(Import)),
                                                                                      "Argument1 = {0}", i_importFolder);

                // systemconfigurationをインポート
                string sourcePath = Path.Combine(i_importFolder, CDtOutputSystemSettingsManager.SystemConfigurationFileName);
                try {
                    // Loads the shared store from the exported file in the import folder; the
                    // paper-mode cache is then cleared so the next CustomPaperSetting read uses
                    // the imported value rather than the one cached before.
                    s_systemCommonSettings.Open(sourcePath);
                    //強制アップデートをチェックさせる
                    CDtOutputPaperMatchingManager.CustomPaperSetting = null;
                }
                catch(Exception ex) when (ex.GetType() == typeof(UnauthorizedAccessException) ||
                ex.GetType() == typeof(SecurityException) ||
                (ex.InnerException != null &&
                (ex.InnerException.GetType() == typeof(UnauthorizedAccessException) ||
                ex.InnerException.GetType() == typeof(SecurityException)))) {
                    // The filter matches UnauthorizedAccessException or SecurityException thrown
                    // directly or wrapped one level deep as InnerException, compared by exact type
                    // so subclasses do not match; this path reports the code "SSG33002" with the
                    // file name.
                    CDtDefines.Logger.LogErrorException(ex);
                    string errorCode = CDtDefines.MODULE_ID + CLASS_IDENTIFIER_NUMBER + ERROR_IMPORT_FAILURE;
                    string[] args = {errorCode, CDtOutputSystemSettingsManager.SystemConfigurationFileName };
                    CDtShowMessageBox.ShowImportExportErrorMessage(i_ownerWindow, "MG_SSD_0003", args);
                    returnValue = false;
                }

                //取り込む紙をインポート
                if(returnValue) {
                    try {
                        // The import folder itself is passed, not a file path; only access or
                        // security exceptions thrown directly, not wrapped ones, are handled here.
                        CDtImportImageConfiguration.Read(i_importFolder);
                    }
                    catch(Exception ex) when (ex.GetType() == typeof(UnauthorizedAccessException) ||
                    ex.GetType() == typeof(SecurityException)) {
                        CDtDefines.Logger.LogErrorException(ex);
                        string errorCode = CDtDefines.MODULE_ID + CLASS_IDENTIFIER_NUMBER + ERROR_IMPORT_FAILURE;
                        string[] args = {errorCode, USER_IMPORT_IMAGE_CONFIGURATION_FILE_NAME };
                        CDtShowMessageBox.ShowImportExportErrorMessage(i_ownerWindow, "MG_SSD_0003", args);
                        returnValue = false;
                    }
                }
            }
            catch(Exception ex) {
                // Any other failure, including one from Open that the filter above did not match,
                // ends the import with MG_SSD_0012 and a false result.
                CDtDefines.Logger.LogErrorException(ex);
                string errorCode = CDtDefines.MODULE_ID + CLASS_IDENTIFIER_NUMBER + ERROR_IMPORT_FAILURE;
                CDtShowMessageBox.ShowImportExportErrorMessage(i_ownerWindow, "MG_SSD_0012", errorCode);
                returnValue = false;
            }
            finally {
                CDtDefines.Logger.LogFunctionEnd(nameof(CDtOutputSystemSettingsManager) + "." + CIwLogger.GetMethodName(nameof(Import)), "Return = {0}", returnValue);
            }
            return returnValue;
        }

        /// <summary>
        /// 設定ファイルのバックアップを行う。
        /// </summary>
        /// <param name="i_backUpFolder">バックアップ先フォルダパス</param>
        public static void BackUp(string i_backUpFolder) {
            // Copies both files into the backup folder without overwriting: a destination that
            // already exists or a source that does not is skipped, and unlike Export no message is
            // shown.
            try {
                CDtDefines.Logger.LogFunctionStart(nameof(CDtOutputSystemSettingsManager) + "." + CIwLogger.GetMethodName(nameof(BackUp)), "Argument1 = {0}", i_backUpFolder);

                // systemconfigurationのファイルをコピー
                string destinationPath = Path.Combine(i_backUpFolder, CDtOutputSystemSettingsManager.SystemConfigurationFileName);
                if(!File.Exists(destinationPath)) {
                    string sourcePath = CDtSystemConfiguration.SystemConfigurationFilePath;
                    // 存在確認
                    if(File.Exists(sourcePath)) {
                        // エクスポート先のファイル名をつけてコピー
                        CIwFile.Copy(sourcePath, destinationPath);
                    }
                }

                //取り込む紙のファイルをコピー
                destinationPath = Path.Combine(i_backUpFolder, USER_IMPORT_IMAGE_CONFIGURATION_FILE_NAME);
                if(!File.Exists(destinationPath)) {
                    string sourcePath = CDtImportImageConfiguration.UserImportImageConfigurationFilePath;
                    // 存在確認
                    if(File.Exists(sourcePath)) {
                        // エクスポート先のファイル名をつけてコピー
                        CIwFile.Copy(sourcePath, destinationPath);
                    }
                }
            }
            catch(Exception ex) {
                // Errors are logged and rethrown unchanged, so the caller decides how a failed
                // backup is handled.
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally {
                CDtDefines.Logger.LogFunctionEnd(nameof(CDtOutputSystemSettingsManager) + "." + CIwLogger.GetMethodName(nameof(BackUp)));
            }
        }
        /// <summary>
        /// 設定ファイルのロールバックを行う。
        /// </summary>
        /// <param name="i_backUpFolder">バックアップ先フォルダパス</param>
        public static void RollBack(string i_backUpFolder) {
            try {
                CDtDefines.Logger.LogFunctionStart(nameof(CDtOutputSystemSettingsManager) + "." + CIwLogger.GetMethodName(nameof(RollBack)), "Argument1 = {0}", i_backUpFolder);

                // パスを取得
                string destinationPath = CDtSystemConfiguration.SystemConfigurationFilePath;
                // rollback優先で
                string sourcePath = Path.Combine(i_backUpFolder, CDtOutputSystemSettingsManager.SystemConfigurationFileName);
                // systemconfigurationのファイルをコピー
                if(File.Exists(sourcePath)) {
                    // The backup copy replaces the current file, since overwrite is true.
                    CIwFile.Copy(sourcePath, destinationPath, true);
                }
                else if(File.Exists(destinationPath)) {
                    // With no backup copy, the current file is deleted, so the rollback also
                    // restores a state in which the file did not exist.
                    CIwFile.Delete(destinationPath);
                }

                // パスを取得
                destinationPath = CDtImportImageConfiguration.UserImportImageConfigurationFilePath;
                sourcePath = Path.Combine(i_backUpFolder, USER_IMPORT_IMAGE_CONFIGURATION_FILE_NAME);
                //取り込む紙のファイルを戻す
                if(File.Exists(sourcePath)) {
                    // Same rule for the import-image configuration; this runs only if the system
                    // configuration step did not throw.
                    CIwFile.Copy(sourcePath, destinationPath, true);
                }
                else if(File.Exists(destinationPath)) {
                    CIwFile.Delete(destinationPath);
                }
            }
            catch(Exception ex) {
                // Logged and rethrown; if the system configuration was already replaced before the
                // failure, that change stays.
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally {
                CDtDefines.Logger.LogFunctionEnd(nameof(CDtOutputSystemSettingsManager) + "." + CIwLogger.GetMethodName(nameof(RollBack)));
            }
        }
        #endregion

        #region Method [Common]

        /// <summary>
        /// ユーザー定義を取得する
        /// </summary>
        /// <typeparam name="TValue">取得したいバリュー値</typeparam>
        /// <param name="i_key">キー値</param>
        /// <param name="o_value">参照渡し取得値</param>
        /// <returns>取得OK / NG</returns>
        private static bool getCommonSystemSettingsValue<TValue>(string i_key, ref TValue o_value) {
            // value starts as the caller's initial value; GetValue or the fallback may overwrite
            // it, and it is copied back to o_value only on the paths that reach the end.
            TValue value = o_value;
            bool isValue = true;
            try {
                // A CDtSystemConfigurationException from the store starts the fallback to
                // DefaultSystemConfiguration.xml in the Common component's common app-data folder;
                // any other exception is rethrown by the second catch and reaches the property's
                // caller.
                s_systemCommonSettings.GetValue(i_key, ref value);
            }
            catch(CDtSystemConfigurationException) {
                try {
                    object commonsysValue = null;
                    string commonSystemFile = Path.Combine(
                        CIwAppEnvironment.GetCommonAppDataPath(SYSTEM_SETTING_COMPONENT_NAME, LocaleType.Neutral),
                        SYSTEM_SETTING_DEFAULT_FILE_NAME);
                    // A missing default file, a null lookup result, or a stored type that neither
                    // matches nor is a string for a bool request leaves value as the caller's
                    // initial value, and the method still returns true.
                    if(File.Exists(commonSystemFile)) {
                        //共通ファイルを検索する
                        commonsysValue = CDtPropertySettings.GetPropertyValue(commonSystemFile, i_key);
                        if(commonsysValue != null) {
                            Type convertTypeOfCommonsysValue = commonsysValue.GetType();
                            // A null initial value would throw here and be reported as a false
                            // return; every caller in this class passes a non-null one.
                            Type convertTypeOfValue = o_value.GetType();
                            if(convertTypeOfCommonsysValue == convertTypeOfValue) {
                                value = (TValue)commonsysValue;
                            }
                            else if(typeof(string).Equals(convertTypeOfCommonsysValue) && typeof(bool).Equals(convertTypeOfValue)) {
                                //引数に入っている値で型変換する
                                bool convertValue = false;
                                // Accepts "True" or "False" in any letter case, with surrounding
                                // whitespace allowed; any other text throws FormatException, which
                                // the inner catch turns into a false return.
                                convertValue = Convert.ToBoolean((string)commonsysValue, CultureInfo.InvariantCulture);
                                value = (TValue)(object)convertValue;
                            }
                        }
                    }
                }
                catch(Exception) {
                    // Any failure during the fallback, such as an unreadable default file, returns
                    // false so the caller switches to getDefinedSettingsValue.
                    isValue = false;
                }
            }
            //処理中のエラー場合
            catch(Exception) {
                // Errors other than the store's own exception must not be replaced by a default
                // value, so they propagate to the caller.
                isValue = false;
                //※処理中のエラー場合は規定値に戻してはいけないため、エラーとする
                throw;
            }
            o_value = value;
            return isValue;
        }

        /// <summary>
        /// ユーザー定義を取得できなかった際の根底となるものを取得する
        /// </summary>
        /// <param name="i_tagInquiry">タグ値</param>
        /// <returns>タグ値に応じた値</returns>
        private static object getDefinedSettingsValue(string i_tagInquiry) {
            // Built-in defaults keyed by the exact tag strings the properties use; every caller in
            // this class passes one of these seven tags, and any unlisted tag returns null.
            object result = null;
            if("AlwaysShowPrintDialog" == i_tagInquiry) {
                result = false;
            }
            else if("FaxNumberConfirmEnabled" == i_tagInquiry) {
                // FaxNumberConfirmEnabled is the only setting here whose default is true.
                result = true;
            }
            else if("CustomPaperSetting" == i_tagInquiry) {
                // Enum defaults are returned boxed as the enum type, which the callers unbox with
                // a direct cast.
                result = DtCustomPaperMode.NotUse;
            }
            else if("TransferCustomPaperSetting" == i_tagInquiry) {
                result = false;
            }
            else if("WriterImportMode" == i_tagInquiry) {
                result = DtWriterImportMode.Binder;
            }
            else if("PrintingAsImage" == i_tagInquiry) {
                result = false;
            }
            else if("ResolutionOfPrintingAsImage" == i_tagInquiry) {
                // The same constant ResolutionOfPrintingAsImage uses as its starting value, so
                // both default paths give the same number.
                result = CDtGeneralDef.DEFAULT_RESOLUTION_OF_PRINTING_AS_IMAGE;
            }
            return result;
        }
        #endregion
    }

}
