/*
 * Registers a sample library with the DMS host by implementing its library access interfaces on
 * one class. The three Execute overloads all pass their owner window to registSampleLibrary. That
 * method takes the library name from the glossary, places the folder under the user's Personal
 * folder and hands both to registSampleLibraryCore, which creates the folder, runs a fixed chain
 * of checks, creates or repairs the settings file and sample data, and builds the returned access
 * info. CreateLibraryRoot runs a similar chain for a path the host supplies, showing message boxes
 * instead of throwing for expected failures. The glossary dictionary is cached in a static field
 * shared by every instance, while the validator is created lazily per instance, so restrictions
 * set through SetNameRestrict stay on the object that later checks paths.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;
using System.Text;
using System.Windows;
using System.Xml;
using System.Xml.XPath;
using Selnevel.iW.Common.Library.Data;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.Utility;
using Selnevel.elroVo.Library.UI;
using LocalType = Selnevel.iW.Common.Library.Data.LocaleType;

namespace Selnevel.elroVo.DMS.SampleLibrary
{
    /// <summary>
    /// ライブラリアクセスインターフェイスの実装
    /// ライブラリアクセスInterfaceの実装
    /// Implement of Library Access Interface
    /// </summary>
    public class CDtAccessInfo : IDtAccessInfoDMSV430, IDtAccessInfoDMSV420, IDtAccessInfoDMSV410, IDtAccessInfoDMSV340, IDtAccessInfoDMSV330, IDtAccessInfoDMSV310, IDtAccessInfoDMS
    {
        #region Const(Plugin Common)

        /// <summary>
        /// プラグインフォルダー
        /// プラグインフォルダ
        /// Plugin folder
        /// </summary>
        private const string PLUGIN_FOLDER = @"Plugin\Sample";

        /// <summary>
        /// アイコンイメージの推奨解像度 X
        /// アイコンイメージの推奨解像度 X
        /// Recommended resolution X of icon image
        /// </summary>
        private const int RESOLUTION_X = 16;

        /// <summary>
        /// 用語リソース名
        /// 用語リソース名
        /// Glossory resource name
        /// </summary>
        private const string GLOSSARY_RESOURCE_NAME = @"gl_elrovo_plugin_sample.xaml";

        /// <summary>
        /// ケーパビリティファイル名
        /// ケーパビリティファイル名
        /// Capability file name
        /// </summary>
        private const string CAPABILITY_FILE_NAME = @"AccessInfoCapability.xml";

        /// <summary>
        /// アドインのプラグインのバージョン用定数値
        /// アドインのプラグインのバージョン用定数値
        /// Constant value for version number of plugins in Add-in
        /// </summary>
        private const string ADDIN_PLUGIN_VERSION = "3.1.2.0";

        #endregion

        #region Const(Plugin Local)

        /// <summary>
        /// アイコンイメージの推奨解像度 Y
        /// アイコンイメージの推奨解像度 Y
        /// Recommended resolution Y of icon image
        /// </summary>
        private const int RESOLUTION_Y = 16;
        #endregion

        #region Private Field
        /// <summary>
        /// 削除保存機能と削除時刻に関する警告メッセージを表示する場合 true
        /// 削除保存機能と削除時刻に関する警告メッセージを表示する場合 true
        /// true to display warnings related to Delete and Save as function and Deleted Date
        /// </summary>
        private bool m_isRecyclerAccessRightAndDeleteTimeWarningMessages = false;

        /// <summary>
        /// 用語リソースDic
        /// 用語リソースDic
        /// Glossory resource dic
        /// </summary>
        private static ResourceDictionary s_glossaryResourceDic;

        /// <summary>
        /// LibraryValidatorのInstance
        /// LibraryValidatorのInstance
        /// Instance of LibraryValidator
        /// </summary>
        private CDtLibraryValidator m_libraryValidator = null;
        #endregion

        #region DMSV4 Interface Implement

        /// <summary>
        /// ライブラリを追加する。(IDMSV410)
        /// ライブラリを追加する。(IDMSV410)
        /// Add a library(IDMSV410)
        /// </summary>
        /// <returns>追加したライブラリ情報(明示ライブラリが無い場合は空配列を返戻する)</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DML", "70")]
        [SecurityPermission(SecurityAction.Demand, UnmanagedCode = true)]
        public IList<CDtLibraryAccessInfo> Execute()
        {
            // ダミーのオーナーウィンドウ情報を Process から取得する
            IntPtr owner = Process.GetCurrentProcess().MainWindowHandle;

            // サンプルライブラリを登録する 
            return this.registSampleLibrary(owner);
        }

        /// <summary>
        /// ライブラリを追加する。(IDMSV410)
        /// ライブラリを追加する。(IDMSV410)
        /// Add a library(IDMSV410)
        /// </summary>
        /// <param name="i_owner">メッセージ表示時に親にするウィンドウのハンドル</param>
        /// <returns>追加したライブラリ情報(明示ライブラリが無い場合は空配列を返戻する)</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DML", "70")]
        public IList<CDtLibraryAccessInfo> Execute(int i_owner)
        {
            // サンプルライブラリを登録する 
            return this.registSampleLibrary(i_owner);
        }

        /// <summary>
        /// ライブラリを追加する。(IDMSV410)
        /// ライブラリを追加する。(IDMSV410)
        /// Add a library(IDMSV410)
        /// </summary>
        /// <param name="i_ownerWindow">メッセージ表示時に親にするウィンドウ</param>
        /// <returns>追加したライブラリ情報(明示ライブラリが無い場合は空配列を返戻する)</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DML", "70")]
        public IList<CDtLibraryAccessInfo> Execute(Window i_ownerWindow)
        {
            // サンプルライブラリを登録する 
            return this.registSampleLibrary(i_ownerWindow);
        }

        /// <summary>
        /// DMS機能(取得)
        /// DMS機能(取得)
        /// DMS Function(get)
        /// </summary>
        /// <param name="i_libAccess">取得対象ライブラリ情報</param>
        /// <param name="i_force">trueの場合、既存ライブラリに対しても取得処理を行う</param>
        /// <returns>取得したライブラリ情報。</returns>
        /// <exception cref="CDtDMSNotImplementedException">サポートされていない操作を行った場合に発生する。</exception>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DML", "70")]
        public CDtLibraryAccessInfo Execute(CDtLibraryAccessInfo i_libAccess, bool i_force)
        {
            // The fetch-with-force operation is not offered by this plugin; every call throws,
            // whatever the arguments.
            throw CDtDMSNotImplementedException.NewInstance("This method is not suppoerted by plugin.");
        }

        /// <summary>
        /// DMS機能(名前制限)
        /// DMS機能(名前制限)
        /// DMS Function
        /// </summary>
        /// <param name="i_restricts">名前制限の正規表現</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DML", "70")]
        public void SetNameRestrict(IList<string> i_restricts)
        {
            // Goes through LibraryValidator() so the restrictions land on the per-instance
            // validator that IsValidLibraryPath and the registration path check later use; each
            // call replaces the previous list.
            LibraryValidator().NameRestrict = i_restricts;
        }

        /// <summary>
        /// DMS機能(削除)
        /// DMSfunction (delete)
        /// DMS function (delete)
        /// </summary>
        /// <param name="i_target">ライブラリ情報</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DML", "71")]
        public void Delete(CDtLibraryAccessInfo i_target)
        {
            // A null target is ignored without a message; otherwise only the settings folder the
            // plugin wrote under the library root is removed, not the library itself.
            if (i_target != null)
            {
                // 指定されたサンプルライブラリに作成した設定情報フォルダを削除する。
                CDtAccessInfoUtility.deleteMySettingFile(i_target.LibraryRootPath);
            }         
        }

        /// <summary>
        /// 通信マネージャー管理UIを表示する。
        /// 通信マネージャー管理UIを表示する。
        /// Show a window of Connection Manager
        /// </summary>
        public object ConnectionManager { get; set; }

        /// <summary>
        /// サポートされていないAPI呼び出しで例外が発生した場合は空のコレクションを返却してください。
        /// サポートされていないAPI呼び出しで例外が発生した場合は空のコレクションを返却してください。
        /// In the case of having occurred exceptions by calling API which isn't supported, please return the empty collections.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DML", "72")]
        public IList<XmlNode> Upgrade(IXPathNavigable i_optionsNode)
        {
            // No upgrade work is done here; the caller receives null, not a list.
            return null;
        }

        /// <summary>
        /// アドインのプラグインのバージョンを返す
        /// アドインのプラグインのバージョンを返す
        /// Return a version of plugins in Add-in
        /// </summary>
        /// <returns>アドインのプラグインのバージョン</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DML", "73")]
        public string GetPluginVersion()
        {
            // GetHostData also sends this same constant, so changing it changes both reported
            // values.
            return ADDIN_PLUGIN_VERSION;
        }

        /// <summary>
        /// プラグインのケーパビリティを返す。
        /// プラグインのケーパビリティを返する
        /// Return a capability of this plugin
        /// </summary>
        /// <returns>アクセス情報用ケーパビリティ情報</returns>
        /// <exception cref="CDtItemNotFoundException">
        /// ライブラリアクセス情報用ケーパビリティファイルが読み込めない場合</exception>
        /// <exception cref="XmlException">
        /// 読み込むプラグイン（ケーパビリティ）ファイルの内容が正しくない場合</exception>
        /// <exception cref="DirectoryNotFoundException">プラグインディレクトリが見つからない場合</exception>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DML", "74")]
        public CDtAccessInfoCapability GetCapability()
        {
            // Resolves the plugin folder under common application data for the current locale.
            // CDtAccessInfoCapabilityManager builds its default icon paths from the same relative
            // folder, written there as a literal, so the two must be kept equal.
            string pluginDirName = CIwAppEnvironment.GetCommonAppDataPath(CDtAccessInfo.PLUGIN_FOLDER, LocalType.Current);
            // Example: a resolved folder of X\Plugin\Sample gives
            // X\Plugin\Sample\AccessInfoCapability.xml.
            string sampleCapabilityFilePath = pluginDirName + Path.DirectorySeparatorChar.ToString() + CAPABILITY_FILE_NAME;
            // A missing file is not treated as an error and yields null; problems reading a file
            // that does exist surface as exceptions from the manager.
            if (File.Exists(sampleCapabilityFilePath) == true)
            {
                // The manager stores this glossary dictionary in its own static field and resolves
                // each label key through it. A malformed file raises XmlException, and other load
                // failures are rethrown as CDtItemNotFoundException.
                return CDtAccessInfoCapabilityManager.GetCapability(sampleCapabilityFilePath, GlossaryResourceDic);
            }

            return null;
        }

        /// <summary>
        /// ライブラリ名が妥当かの判定を行う
        /// ライブラリ名が妥当かの判定を行う
        /// Authenticate if the name of library is reasonable
        /// </summary>
        /// <param name="libraryName">判定を行いたいライブラリ名</param>
        /// <returns>true ：妥当、false ：妥当で無い</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DML", "75")]
        public bool IsValidLibraryName(string libraryName)
        {
            // Calls the validator's static method, so no validator instance is created for a name
            // check.
            return CDtLibraryValidator.IsValidLibraryName(libraryName);
        }

        /// <summary>
        /// ライブラリパスが妥当かの判定を行う
        /// ライブラリパスが妥当かの判定を行う
        /// Authenticate if the path of library is reasonable
        /// </summary>
        /// <param name="libraryPath">判定を行いたいライブラリパス</param>
        /// <returns>true ：妥当、false ：妥当で無い</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DML", "76")]
        public bool IsValidLibraryPath(string libraryPath)
        {
            // Runs on the lazily created instance, the same validator object that SetNameRestrict
            // configured.
            return LibraryValidator().IsValidLibraryPath(libraryPath);
        }

        /// <summary>
        /// ライブラリをDocuWorksキャビネットで作る処理を行う
        /// ライブラリをDocuWorksキャビネットで作る処理を行う
        /// Process to create a library with DocuWorks Cabinet
        /// </summary>
        /// <param name="i_libAccess">ライブラリ情報</param>
        /// <returns>作成したライブラリ情報。作成しなかった場合はnull</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DML", "77")]
        public CDtLibraryAccessInfo CreateLibraryRoot(CDtLibraryAccessInfo i_libAccess)
        {
            // Declared outside the try so the XmlException handler can still set its root path and
            // return it after recreating the settings.
            CDtLibraryAccessInfo libAccess = null;
            try
            {
                // Null input returns null before any dialog. Because of this early exit, the catch
                // blocks below can read i_libAccess.LibraryRootPath without a null check.
                if (i_libAccess == null)
                {
                    return null;
                }

                // libAccess refers to the caller's own object. The type set here and the cabinet
                // ID written to LibraryRootPath on success both change the argument the host
                // passed in.
                libAccess = i_libAccess;
                libAccess.LibraryType = 3;

                CDtLibraryManager libManager = CDtLibraryManager.GetInstance();
                // The manager receives the path in cabinet ID form, the same form that is written
                // back to LibraryRootPath on success.
                CDtLibraryData libraryData = new CDtLibraryData(null, null, CDtCommonFunctions.ConvertFromLocalPathToCabinetId(i_libAccess.LibraryRootPath), false, null, null);
                // On refusal the user sees the rejected path in cabinet ID form, and creation
                // stops with null.
                if (libManager.CanAddNewLibrary(libraryData) == false)
                {
                    // MG_FLV_0026 = フォルダ {0} を選択できません。ライブラリまたはその配下のフォルダが指定されています
                    CDtMessageBoxHelper.ShowMessageBox(false, "MG_FLV_0026", libraryData.LibraryRootPath);
                    return null;
                }

                // Parent and child library checks are skipped entirely when the utility's
                // RelativeLibrariesCheckBreak flag is set; the convert-library check that follows
                // always runs.
                if (CDtAccessInfoUtility.RelativeLibrariesCheckBreak == false)
                {
                    // 配下・親の検出
                    if (CDtAccessInfoUtility.existsLibrarySettingsInParent(i_libAccess.LibraryRootPath)
                        || CDtAccessInfoUtility.existsLibrarySettingsInChildren(i_libAccess.LibraryRootPath))
                    {
                        // 上位,下位ライブラリ存在時は処理を抜ける
                        return null;
                    }
                }

                // 変換ライブラリ（工程または文書ログ）の検出
                if (CDtAccessInfoUtility.ExistsConvertLibraryInParent(i_libAccess.LibraryRootPath, GlossaryResourceDic)
                    || CDtAccessInfoUtility.ExistsConvertLibraryInChildren(i_libAccess.LibraryRootPath, GlossaryResourceDic))
                {
                    // 変換ライブラリ（工程または文書ログ）存在時は処理を抜ける
                    return null;
                }

                // Any hidden or system item found in the folder blocks creation; the message
                // carries a fixed error code next to the key.
                if (CDtAccessInfoUtility.existsHiddenOrSystemItems(i_libAccess.LibraryRootPath))
                {
                    //MG_FLV_0056 = フォルダ内に隠し属性またはシステム属性のアイテムが検出されました。
                    CDtMessageBoxHelper.ShowMessageBox(false, "MG_FLV_0056", "EDML070025");
                    return null;
                }

                // existsInclusive returns text that is shown in the confirmation dialog; null or
                // empty means nothing was found and no question is asked.
                string confirmedDocuWorksLibrary = CDtAccessInfoUtility.existsInclusive(i_libAccess.LibraryRootPath);
                if (string.IsNullOrEmpty(confirmedDocuWorksLibrary) == false)
                {
                    //MG_FLV_0152 = 内包ライブラリがあります。
                    CDtMessageBoxResultData messageBoxResultData = CDtMessageBoxHelper.ShowMessageBox(false, "MG_FLV_0152", confirmedDocuWorksLibrary);
                    // The dialog result is logged before it is acted on, so the operation log
                    // records declines as well as approvals.
                    CDtLogging.LogOperationComment("confirmed dialog result of library inclusion = {0}", messageBoxResultData);

                    // Any result other than Yes abandons creation with null.
                    if (messageBoxResultData.MessageResult.Equals(DtMessageResult.Yes) == false)
                    {
                        return null;
                    }
                }

                // Existing settings are taken over by changing their owner rather than
                // overwritten; only a folder without settings gets a new settings file.
                if (CDtAccessInfoUtility.existsLibrarySettings(i_libAccess.LibraryRootPath))
                {
                    // If the owner change fails, control leaves the try and the method ends with
                    // null.
                    if (CDtAccessInfoUtility.tryChangeOwner(i_libAccess))
                    {
                        // The returned path is in cabinet ID form, not the local path the host
                        // supplied; ChangePathFromLibrary converts it back.
                        libAccess.LibraryRootPath = CDtCommonFunctions.ConvertFromLocalPathToCabinetId(i_libAccess.LibraryRootPath);
                        return libAccess;
                    }
                }
                else
                {
                    // A false result here also ends at the final return null.
                    if (CDtAccessInfoUtility.createLibrarySettings(i_libAccess))
                    {
                        libAccess.LibraryRootPath = CDtCommonFunctions.ConvertFromLocalPathToCabinetId(i_libAccess.LibraryRootPath);
                        return libAccess;
                    }
                }
            }
            // ---AccessRightException---
            catch (CDtSecurityException ex)
            {
                // Every handled exception type uses the same message key with its own error code,
                // so the code shown identifies which failure occurred; the exception is logged
                // after the message box.
                CDtMessageBoxHelper.ShowMessageBox(false, "MG_FLV_0032", i_libAccess.LibraryRootPath, "EDMS070006");
                CDtLogging.LogErrorException(ex);
            }
            catch (IOException ex)
            {
                CDtMessageBoxHelper.ShowMessageBox(false, "MG_FLV_0032", i_libAccess.LibraryRootPath, "EDMS070007");
                CDtLogging.LogErrorException(ex);
            }
            catch (UnauthorizedAccessException ex)
            {
                CDtMessageBoxHelper.ShowMessageBox(false, "MG_FLV_0032", i_libAccess.LibraryRootPath, "EDMS070008");
                CDtLogging.LogErrorException(ex);
            }
            catch (XmlException ex)
            {
                // A malformed settings file is treated as recoverable: it is logged, the user is
                // told defaults will be written, and a fresh settings file replaces the damaged
                // one.
                CDtLogging.LogErrorException(ex);
                // ---MG_FLV_0360=設定ファイルに異常なデータを検知しました。既定値で上書きします。---
                CDtMessageBoxHelper.ShowMessageBox(false, "MG_FLV_0360", "EDMS070009");

                // The retry has its own catch-all so that a failure of any type while rewriting
                // ends in a registration-failed message instead of escaping the handler.
                try
                {
                    if (CDtAccessInfoUtility.createLibrarySettings(i_libAccess))
                    {
                        // libAccess was assigned before any call that could throw XmlException, so
                        // it is non-null here.
                        libAccess.LibraryRootPath = CDtCommonFunctions.ConvertFromLocalPathToCabinetId(i_libAccess.LibraryRootPath);
                        return libAccess;
                    }
                }
                catch (System.Exception ex2)
                {
                    CDtLogging.LogErrorException(ex2);
                    // ---MG_FLV_0019=ライブラリの登録に失敗しました
                    CDtMessageBoxHelper.ShowMessageBox(false, "MG_FLV_0019", "EDMS070010");
                }
            }
            // Reached by every path that did not return a library: a refused owner change or
            // settings creation, the security, I/O and access cases, and a failed recovery.
            return null;
        }

        /// <summary>
        /// ライブラリのパスをプラグイン側の形式に変換する
        /// ライブラリのパスをプラグイン側の形式に変換する
        /// Convert a path of library to plugin format
        /// </summary>
        /// <param name="i_libraryRoot">ライブラリパス</param>
        /// <returns>プラグイン側の形式に変換したパス</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DML", "78")]
        public string ChangePathFromLibrary(string i_libraryRoot)
        {
            try
            {
                // The inverse of the ConvertFromLocalPathToCabinetId calls used when creating and
                // registering libraries.
                return CDtCommonFunctions.ConvertFromCabinetIdToLocalPath(i_libraryRoot);
            }
            catch (IOException ex)
            {
                // Only I/O failures are absorbed, and the host then receives an empty string;
                // other exception types still propagate.
                CDtLogging.LogErrorException(ex);
            }

            return string.Empty;
        }

        /// <summary>
        /// 指定したアイテム先のホスト情報を返却する
        /// 指定したアイテム先のホスト情報を返却する
        /// Return host information of a target item.
        /// </summary>
        /// <param name="i_path">アイテム先のパス</param>
        /// <param name="i_timeout">接続情報取得に費やす時間の上限（単位：秒）</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DML", "79")]
        public CDtHostData GetHostData(string i_path, int i_timeout)
        {
            // Only the file URI scheme is allowed, which fits the local-folder libraries this
            // plugin registers. i_timeout is passed through in seconds, together with the plugin
            // version.
            return CDtCommonFunctions.GetHostDataForUri(i_path, i_timeout, new string[] { Uri.UriSchemeFile }, GetPluginVersion());
        }

        /// <summary>
        /// ライブラリ登録ダイアログの詳細設定ボタン押下時に表示される
        /// ライブラリ登録ダイアログの詳細設定ボタン押下時に表示される
        /// Show when pressing details setting button on library registration dialog
        /// </summary>
        /// <param name="i_detailData">詳細設定情報</param>
        /// <param name="i_owner">ダイアログのオーナーウィンドウ(nullの場合プラグインは親ウィンドウを作成する必要がある)</param>
        /// <returns>データベースアクセス用の詳細設定情報(nullの場合はキャンセル)</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DML", "81")]
        public CDtDetailData ShowDetailConfigDialog(CDtDetailData i_detailData, Window i_owner)
        {
            // This plugin has no detail settings dialog, so it always returns null, the documented
            // cancel result.
            return null;
        }

        /// <summary>
        /// ライブラリ取り込み前に指定したライブラリに対して接続可能であるか等チェックする
        /// ライブラリ取り込み前に指定したライブラリに対して接続可能であるか等チェックする
        /// Check if a plugin is connectable before importing the library.
        /// </summary>
        /// <param name="i_libraryPath">チェック対象ライブラリのパス</param>
        /// <exception cref="CDtDMSCheckLibraryException">
        /// 何らかの理由により指定ライブラリに対して有効な処理を行うことが出来ない
        /// To be able to execute invalid processing for more, for some reason the specified library.
        /// </exception>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DML", "82")]
        public void CheckLibraryImport(string i_libraryPath)
        {
        }

        /// <summary>
        /// プラグイン内で使用可能な用語リソースファイルから用語定義を取得します。
        /// プラグイン内で使用可能な用語リソースファイルから用語定義を取得します。
        /// Get glossary definition from available glossary resource files within plugin.
        /// <para>【実装例】（記述は必須では有りません）</para>
        /// <para>[Implementation sample] (It is not mandatory to describe)</para>
        /// <para>
        /// InitializeComponent();
        /// Resources.MergedDictionaries.Add(Selnevel.elroVo.DMS.Utility.CDtPluginGlossary.Instance.GetGlossaryResource("gl_dmsv4_plugin_hoge_access_sp1_implementation_elements.xaml"));
        /// </para>
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DML", "83")]
        public void LoadGlossary()
        {
            // Loads the same resource name that the GlossaryResourceDic property fetches lazily.
            Selnevel.elroVo.DMS.Utility.CDtPluginGlossary.Instance.LoadGlossary(GLOSSARY_RESOURCE_NAME);
        }

        #endregion

        #region Method

        /// <summary>
        /// オブジェクトの内容をを文字列にして返す
        /// オブジェクト内容を文字列にして返す
        /// Convert object's information to string and return it.
        /// </summary>
        /// <returns>オブジェクトの内容の文字列</returns>
        public override string ToString()
        {
            // A new builder on each call; every value is formatted with the current culture.
            StringBuilder builder = new StringBuilder();

            builder.AppendFormat(CultureInfo.CurrentCulture, "ConnectionManager=[{0}],", this.ConnectionManager);
            builder.AppendFormat(CultureInfo.CurrentCulture, "IsTrialConnection=[{0}]", this.IsTrialConnection);
            // Reads the backing field, which holds the last value assigned through the property
            // setter.
            builder.AppendFormat(CultureInfo.CurrentCulture, "IsRecyclerAccessRightAndDeleteTimeWarningMessages=[{0}]", this.m_isRecyclerAccessRightAndDeleteTimeWarningMessages);

            return builder.ToString();
        }

        /// <summary>
        /// LibraryValidatorのInstanceを返す
        /// LibraryValidatorのInstanceを返す
        /// Return the static instance of the LibraryPathValidator.
        /// </summary>
        /// <returns>設定情報チェッククラスのsingletonインスタンス</returns>
        private CDtLibraryValidator LibraryValidator()
        {
            // The validator is built on first use and kept for the life of this object, so
            // settings applied to it, such as name restrictions, carry over to later calls.
            if (this.m_libraryValidator != null)
            {
                return this.m_libraryValidator;
            }

            this.m_libraryValidator = new CDtLibraryValidator();
            return this.m_libraryValidator;
        }

        /// <summary>
        /// サンプルライブラリを登録する
        /// サンプルライブラリを登録する
        /// Regist a new library
        /// </summary>
        /// <param name="i_owner">メッセージ表示時のオーナーウィンドウ</param>
        /// <returns>登録した新ライブラリのリスト</returns>
        /// <exception cref="CDtDMSAddLibraryException">追加時にエラーが発生した場合</exception>
        /// <exception cref="CDtDMSSearchLibraryException">ライブラリを検索するときにエラーが発生した場合</exception>
        private IList<CDtLibraryAccessInfo> registSampleLibrary(object i_owner)
        {
            // Starts empty, and at most the one sample library is added, so callers get zero or
            // one entry.
            IList<CDtLibraryAccessInfo> registableLibrariesInfo = new List<CDtLibraryAccessInfo>();

            // Declared outside the try so the catch blocks can include the path in their messages.
            string mylibraryName = string.Empty;
            string myLibraryPath = string.Empty;

            // The name comes from the glossary key that the capability data also uses as the
            // default library folder name. The path is that name under the user's Personal folder;
            // for example, name N under Personal folder P gives P\N.
            try
            {
                // MyLibraryのライブラリ名をダミーに設定する
                mylibraryName = GlossaryResourceDic["GL_NAV_0016_0007"].ToString();
                // MyLibraryのフォルダパスを作成する
                myLibraryPath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), mylibraryName);

                // MyLibraryを登録する
                CDtLibraryAccessInfo registedLibrary = this.registSampleLibraryCore(i_owner, myLibraryPath, mylibraryName);

                // MyLibraryの登録に成功した場合はリストに入れる
                if (registedLibrary != null)
                {
                    // registSampleLibraryCore returns null whenever a check rejects the folder, so
                    // null only means there is nothing to add.
                    registableLibrariesInfo.Add(registedLibrary);
                }
            }
            // ---AccessRightException---
            catch (CDtSecurityException ex)
            {
                // A security failure returns a new empty list. The I/O and access cases below fall
                // through to the shared return, which is also empty because Add is the last step
                // in the try.
                CDtAccessInfoUtility.ShowMessageBox(i_owner, "MG_FLV_0238", myLibraryPath, "EDMS070030");
                CDtLogging.LogErrorException(ex);
                // 異常系は空のリストを返却する
                return new List<CDtLibraryAccessInfo>();
            }
            catch (IOException ex)
            {
                // The codes EDMS070030 to EDMS070032 tell the three failure kinds apart in the
                // message shown for the same key.
                CDtAccessInfoUtility.ShowMessageBox(i_owner, "MG_FLV_0238", myLibraryPath, "EDMS070031");
                CDtLogging.LogErrorException(ex);
            }
            catch (UnauthorizedAccessException ex)
            {
                CDtAccessInfoUtility.ShowMessageBox(i_owner, "MG_FLV_0238", myLibraryPath, "EDMS070032");
                CDtLogging.LogErrorException(ex);
            }

            return registableLibrariesInfo;
        }

        /// <summary>
        /// サンプルライブラリを登録する
        /// サンプルライブラリを登録する
        /// Regist a new library
        /// </summary>
        /// <param name="i_owner">メッセージ表示時のオーナーウィンドウ</param>
        /// <param name="i_myLibraryPath">登録対象のライブラリパス</param>
        /// <param name="i_myLibraryName">登録対象のライブラリ名</param>
        /// <returns>登録が成功した場合はライブラリ情報、登録が失敗した場合はnull</returns>
        /// <exception cref="CDtDMSAddLibraryException">追加時にエラーが発生した場合</exception>
        /// <exception cref="CDtDMSSearchLibraryException">ライブラリを検索するときにエラーが発生した場合</exception>
        private CDtLibraryAccessInfo registSampleLibraryCore(object i_owner, string i_myLibraryPath, string i_myLibraryName)
        {
            // Computed once at the start. The cabinet ID goes to the library manager check and
            // becomes the returned LibraryRootPath, while the local path is used for every file
            // system check.
            string cabinetId = CDtCommonFunctions.ConvertFromLocalPathToCabinetId(i_myLibraryPath);
            CDtLogging.LogComment("SampleLibrary Path = [{0}], LibraryName = [{1}]", i_myLibraryPath, i_myLibraryName);

            // フォルダを作成する
            if (createFolder(i_owner, i_myLibraryPath) == false)
            {
                // The folder is created before validation so the checks below have a real folder
                // to inspect; an existing folder counts as success.
                return null;
            }

            // 特定のライブラリからは選択することが出来ないという判定を行う
            if (LibraryValidator().IsValidLibraryPathForRegist(i_owner, i_myLibraryPath) == false)
            {
                // Rejection by the validator, which receives the owner window, ends registration
                // with null.
                return null;
            }

            // 指定された場所に新しいライブラリを作成することができるという判定を行う
            CDtLibraryManager libraryManager = CDtLibraryManager.GetInstance();
            CDtLibraryData newLibraryData = new CDtLibraryData(null, null, cabinetId, false, null, null);
            if (libraryManager.CanAddNewLibrary(newLibraryData) == false)
            {
                // Registration messages go through CDtAccessInfoUtility.ShowMessageBox with the
                // owner passed down from Execute, unlike CreateLibraryRoot, which calls the
                // message box helper without an owner.
                CDtAccessInfoUtility.ShowMessageBox(i_owner, "MG_FLV_0238", i_myLibraryPath, "EDMS070038");
                return null;
            }

            // 配下・親の検出
            if (CDtAccessInfoUtility.existsLibrarySettingsInParentForRegist(i_owner, i_myLibraryPath)
                    || CDtAccessInfoUtility.existsLibrarySettingsInChildrenForRegist(i_owner, i_myLibraryPath))
            {
                // 上位,下位ライブラリ存在時は処理を抜ける
                return null;
            }

            // 変換ライブラリ（工程または文書ログ）の検出
            if (CDtAccessInfoUtility.ExistsConvertLibraryInParentForRegist(i_owner, i_myLibraryPath)
                    || CDtAccessInfoUtility.ExistsConvertLibraryInChildrenForRegist(i_owner, i_myLibraryPath))
            {
                // 変換ライブラリ（工程または文書ログ）存在時は処理を抜ける
                return null;
            }

            // 隠し属性、システム属性の検出
            if (CDtAccessInfoUtility.existsHiddenOrSystemItems(i_myLibraryPath))
            {
                // Hidden or system items reject the folder outright with their own message key.
                CDtAccessInfoUtility.ShowMessageBox(i_owner, "MG_FLV_0242", i_myLibraryPath, "EDMS070041");
                return null;
            }

            // 内包ライブラリの検出
            if (string.IsNullOrEmpty(CDtAccessInfoUtility.existsInclusive(i_myLibraryPath)) == false)
            {
                // A contained library rejects registration with an error code; there is no
                // confirmation step here, unlike CreateLibraryRoot.
                CDtAccessInfoUtility.ShowMessageBox(i_owner, "MG_FLV_0238", i_myLibraryPath, "EDMS070042");
                return null;
            }

            // isCreateSetting rewrites the settings file with the current user as owner, and
            // isRetrySetting then creates the sample data. Every path that reaches the end of this
            // block without returning has set isRetrySetting.
            bool isCreateSetting = false;
            bool isRetrySetting = false;

            // 違うライブラリのInstanceIdを使用しないよう、InstanceIdがあるかどうか確認して、ある場合はバックアップを取りつつ制御する必要がある
            if (CDtAccessInfoUtility.existsLibrarySettings(i_myLibraryPath))
            {
                try
                {
                    // Settings that record a different owner are refused with EDMS070043 and are
                    // left untouched.
                    if (CDtAccessInfoUtility.isOwnerLibrary(CDtAccessInfoUtility.getOwnerName(i_myLibraryPath)) == false)
                    {
                        CDtAccessInfoUtility.ShowMessageBox(i_owner, "MG_FLV_0238", i_myLibraryPath, "EDMS070043");
                        return null;
                    }

                    // Example: "1.0.3" and "1.1" start with an old prefix and force a rebuild, and
                    // so does "1.10", because the test is a plain prefix match; "2.0" keeps the
                    // file.
                    string version = CDtAccessInfoUtility.getVersion(i_myLibraryPath);
                    if (version.StartsWith("1.0", StringComparison.OrdinalIgnoreCase) || version.StartsWith("1.1", StringComparison.OrdinalIgnoreCase))
                    {
                        // 「v1.0またはv1.1」の場合は設定ファイルを作り直す
                        isCreateSetting = true;
                    }
                    else if (CDtAccessInfoUtility.getLibraryName(i_myLibraryPath).Equals(i_myLibraryName, StringComparison.Ordinal) == false)
                    {
                        // For other versions only the stored library name is brought in line with
                        // the glossary name. The comparison is ordinal, so a difference in case
                        // alone also triggers an update.
                        CDtAccessInfoUtility.updateSettingFile(i_myLibraryPath, i_myLibraryName);
                    }
                    // Sample data is created for every accepted existing library, whether or not
                    // the file was rebuilt or renamed.
                    isRetrySetting = true;
                }
                catch (XmlException ex)
                {
                    // An unreadable settings file is logged, reported with EDMS070044, and then
                    // replaced as if none had existed; other exception types propagate to
                    // registSampleLibrary.
                    CDtLogging.LogErrorException(ex);
                    CDtAccessInfoUtility.ShowMessageBox(i_owner, "MG_FLV_0360", "EDMS070044");

                    isCreateSetting = true;
                    isRetrySetting = true;
                }
            }
            else
            {
                isCreateSetting = true;
                isRetrySetting = true;
            }
            if (isCreateSetting)
            {
                string ownerName = System.Environment.UserDomainName + "\\" + System.Environment.UserName;
                CDtAccessInfoUtility.createSettingFile(i_myLibraryPath, ownerName, i_myLibraryName);
            }

            if (isRetrySetting)
            {
                // Runs only after the settings file step has finished.
                CDtAccessInfoUtility.createSampleData(i_myLibraryPath);
            }

            CDtLibraryAccessInfo libraryAccess = new CDtLibraryAccessInfo();
            // Both icon keys are registered with null images; default icon paths for the connected
            // and disconnected states come from the capability data instead.
            libraryAccess.IconGroupEx.Add("on", null);
            libraryAccess.IconGroupEx.Add("off", null);
            libraryAccess.DisplayName = i_myLibraryName;
            // The cabinet ID computed at the start, the same form that CreateLibraryRoot returns.
            libraryAccess.LibraryRootPath = cabinetId;
            return libraryAccess;
        }

        /// <summary>
        /// フォルダを作成する。
        /// フォルダを作成する。
        /// Create a target folder.
        /// </summary>
        /// <param name="i_owner">メッセージ表示時のオーナーウィンドウ</param>
        /// <param name="target">作成対象のフォルダ</param>
        /// <returns>作成に成功した場合はtrue、それ以外の場合はfalse</returns>
        private static bool createFolder(object i_owner, string target)
        {
            try
            {
                // Also creates any missing parent folders, and succeeds when the folder already
                // exists.
                Directory.CreateDirectory(target);
                return true;
            }
            catch (IOException)
            {
                // Each failure kind shows the same message key with its own error code and returns
                // false. IOException also covers missing-directory and path-too-long errors;
                // exception types not caught here, such as argument errors from a malformed path,
                // propagate to the caller.
                CDtAccessInfoUtility.ShowMessageBox(i_owner, "MG_FLV_0239", target, "EDMS070033");
            }
            catch (SecurityException)
            {
                CDtAccessInfoUtility.ShowMessageBox(i_owner, "MG_FLV_0239", target, "EDMS070034");
            }
            catch (UnauthorizedAccessException)
            {
                CDtAccessInfoUtility.ShowMessageBox(i_owner, "MG_FLV_0239", target, "EDMS070035");
            }
            return false;
        }
        #endregion

        #region DMSV4 Interface Implement
        /// <summary>
        /// TrialConnection 通信中であることを示すフラグ
        /// </summary>
        public bool IsTrialConnection { get; set; }

        /// <summary>
        /// 削除保存機能と削除時刻に関する警告メッセージを表示する場合 true
        /// 削除保存機能と削除時刻に関する警告メッセージを表示する場合 true
        /// True to display warnings related to Delete and Save as function and Deleted Date
        /// </summary>
        public bool IsRecyclerAccessRightAndDeleteTimeWarningMessages 
        { 
            get 
            {
                // The getter returns false whatever was assigned; the value set is kept in the
                // field and appears only in ToString.
                return false;
            }
            set
            {
                m_isRecyclerAccessRightAndDeleteTimeWarningMessages = value;
            }
        }
        #endregion


        #region プロパティ
        /// <summary>
        /// 用語リソースDic
        /// 用語リソースDic
        /// Glossory resource dic
        /// </summary>
        private static ResourceDictionary GlossaryResourceDic
        {
            get
            {
                // Loaded on first access and then shared by every instance because the field is
                // static; CreateLibraryRoot, GetCapability and registSampleLibrary all read it
                // through this property.
                if (CDtAccessInfo.s_glossaryResourceDic == null)
                {
                    // If the lookup returns null, the field stays null and the next access tries
                    // again.
                    CDtAccessInfo.s_glossaryResourceDic = CDtPluginGlossary.Instance.GetGlossaryResource(GLOSSARY_RESOURCE_NAME);
                }
                return s_glossaryResourceDic;
            }
        }
        #endregion
    }
}
