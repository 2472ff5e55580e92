/*
 * Registers a local folder as a library, either through a registration dialog or directly through
 * CreateLibraryRoot, and answers the host's questions about names, paths, capability, host data,
 * version and glossary. Every Execute overload goes through ShowDialog, which resets the result
 * list, runs showRegisterDialog and then closes the dialog. When a check rejects the chosen
 * folder, showRegisterDialog calls itself again and reopens the dialog, carrying the user's last
 * input in DefaultAccessInformation. Both registration paths run the same checks in the same order
 * before they create the folder's settings file or take over an existing one. Each accepted
 * library has its root path rewritten from a local path to a cabinet ID.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Permissions;
using System.Text;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Xml;
using System.Xml.XPath;
using Selnevel.iW.Common.Library.Data;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.Utility;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.DMS.Local
{
    using CDtLibraryValidator = Selnevel.elroVo.DMS.SampleLibrary.CDtLibraryValidator;
    /// <summary>ローカルフォルダ用ライブラリアクセスプラグインのクラス。</summary>
    public class CDtAccessInfo : IDtAccessInfoDMSV430
    {

        /// <summary>
        /// Written only by the setter of IsRecyclerAccessRightAndDeleteTimeWarningMessages and read
        /// only by ToString, because that property's getter returns a constant.
        /// </summary>
        private bool m_isRecyclerAccessRightAndDeleteTimeWarningMessages;

        #region CONSTANTS
        /// <summary>アイコンの解像度X</summary>
        private const int RESOLUTION_X = 16;
        /// <summary>アイコンの解像度Y</summary>
        private const int RESOLUTION_Y = 16;
        /// <summary>プラグイン用格納パス</summary>
        private const string PLUGIN_FOLDER = @"Plugin\Local";
        /// <summary>プラグイン用格納パス</summary>
        private static readonly string PLUGIN_PATH = Selnevel.iW.Common.Library.Data.CIwAppEnvironment.GetAppDataRootPath(AppDataType.Common) + Path.DirectorySeparatorChar + PLUGIN_FOLDER;
        /// <summary>接続時のデフォルトアイコンのパス</summary>
        internal static readonly string DEFAULT_ICON_PATH_ON = PLUGIN_PATH + Path.DirectorySeparatorChar + @"Neutral" + Path.DirectorySeparatorChar + @"Image" + Path.DirectorySeparatorChar + @"ico_library.png";
        /// <summary>未接続時のデフォルトアイコンのパス</summary>
        internal static readonly string DEFAULT_ICON_PATH_OFF = PLUGIN_PATH + Path.DirectorySeparatorChar + @"Neutral" + Path.DirectorySeparatorChar + @"Image" + Path.DirectorySeparatorChar + @"ico_library_off.png";
        /// <summary>用語集ファイル名</summary>
        private const string GLOSSARY_RESOURCE_NAME = "gl_elrovo_plugin_local.xaml";
        /// <summary>キャパビリティファイル名</summary>
        private const string CAPABILITY_FILE_NAME = "AccessInfoCapability.xml";
        #endregion

        #region インターフェイス実装
        /// <summary>[取り出し引数なし]ライブラリのアクセス情報を作成する。
        /// また、依存ファイルのコピーを実行する。</summary>
        /// <returns>ライブラリのアクセス情報</returns>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        [CDtApiId("DML", "70")]
        [SecurityPermissionAttribute(SecurityAction.Demand, UnmanagedCode = true)]
        public IList<CDtLibraryAccessInfo> Execute()
        {
            // MainWindowHandle is an IntPtr, so initializeDialog takes its IntPtr branch. It is
            // IntPtr.Zero when the process has no main window.
            IntPtr owner = System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle;
            // ShowDialog returns false on cancel or on a caught I/O, access or security error. An
            // empty list is then returned in place of AccessInformationList.
            if (this.ShowDialog(owner))
            {
                return this.AccessInformationList;
            }
            return new List<CDtLibraryAccessInfo>();
        }

        /// <summary>[取り出し引数なし]ライブラリのアクセス情報を作成する。
        /// また、依存ファイルのコピーを実行する。</summary>
        /// <param name="i_owner">親のウィンドウ</param>
        /// <returns>ライブラリのアクセス情報</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DML", "70")]
        public IList<CDtLibraryAccessInfo> Execute(int i_owner)
        {
            // The int is boxed into the object parameter, and initializeDialog turns it into an
            // IntPtr owner handle through WindowInteropHelper.
            if (this.ShowDialog(i_owner))
            {
                return this.AccessInformationList;
            }
            return new List<CDtLibraryAccessInfo>();
        }

        /// <summary>[取り出し引数なし]ライブラリのアクセス情報を作成する。
        /// また、依存ファイルのコピーを実行する。</summary>
        /// <param name="i_ownerWindow">ダイアログのオーナー ウィンドウ</param>
        /// <returns>ライブラリのアクセス情報</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DML", "70")]
        public IList<CDtLibraryAccessInfo> Execute(Window i_ownerWindow)
        {
            // A Window owner is set directly as the dialog's WPF Owner, without going through a
            // handle.
            if (this.ShowDialog(i_ownerWindow))
            {
                return this.AccessInformationList;
            }
            return new List<CDtLibraryAccessInfo>();
        }

        /// <summary>[取り出し引数あり]本プラグインではサポートしていない。</summary>
        /// <param name="i_libAccess">ライブラリアクセス情報</param>
        /// <param name="i_force">強制実行</param>
        /// <returns>常に例外を送出する</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DML", "70")]
        public CDtLibraryAccessInfo Execute(CDtLibraryAccessInfo i_libAccess, bool i_force)
        {
            // Always throws, so callers must not use this overload with this plugin.
            throw CDtDMSNotImplementedException.NewInstance("This method is not suppoerted by plugin.");
        }

        /// <summary>ライブラリの名前制限</summary>
        /// <param name="i_restricts">制限名</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DML", "70")]
        public void SetNameRestrict(IList<string> i_restricts)
        {
            // Goes through the lazily created validator shared with the dialog, so restrictions
            // set here before Execute are the ones the dialog checks against.
            this.LibraryValidator().NameRestrict = i_restricts;
        }

        /// <summary>ライブラリ削除のために設定ファイルを削除する</summary>
        /// <param name="i_target">ライブラリ情報</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DML", "71")]
        public void Delete(CDtLibraryAccessInfo i_target)
        {
            // A null target is ignored, with no error.
            if (i_target != null)
            {
                AccessInfoUtility.deleteMySettingFile(i_target.LibraryRootPath);
            }
        }

        /// <summary>接続管理のプロキシオブジェクト</summary>
        public object ConnectionManager { get; set; }

        /// <summary>
        /// 設定の移植処理
        /// 本プラグインでは移植処理は不要
        /// </summary>
        /// <param name="i_optionsNode">Optionノードのドキュメント</param>
        /// <returns>常にnull</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DML", "72")]
        public IList<System.Xml.XmlNode> Upgrade(System.Xml.XPath.IXPathNavigable i_optionsNode)
        {
            // Returns null rather than an empty list, so callers must handle null.
            return null;
        }

        /// <summary>デフォルトアクセスプラグインのバージョンを取得する。</summary>
        /// <returns>プラグインのバージョン文字列</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DML", "73")]
        public string GetPluginVersion()
        {
            // The same constant is also passed to GetHostDataForUri in GetHostData.
            return ADDIN_PLUGIN_VERSION;
        }

        private const string ADDIN_PLUGIN_VERSION = "3.1.1.0";

        /// <summary>
        /// AccessInfoCapability.xmlの記載内容を返す。
        /// </summary>
        /// <returns>CDtAccessInfoCapability</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DML", "74")]
        public CDtAccessInfoCapability GetCapability()
        {
            // The file is looked up under the plugin folder in the common app data path for the
            // neutral locale. If it is missing, the method returns null rather than throwing.
            string capabilityFilePath = Selnevel.iW.Common.Library.Data.CIwAppEnvironment.GetCommonAppDataPath(PLUGIN_FOLDER, LocaleType.Neutral) + Path.DirectorySeparatorChar + CAPABILITY_FILE_NAME;
            if (File.Exists(capabilityFilePath))
            {
                return CDtAccessInfoCapabilityManager.GetCapability(capabilityFilePath, GlossaryResourceDic);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// ライブラリ名チェック
        /// </summary>
        /// <param name="libraryName">ライブラリ名</param>
        /// <returns>true:ライブラリ名OK false:ライブラリ名NG</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DML", "75")]
        public bool IsValidLibraryName(string libraryName)
        {
            // Calls the validator's static check, unlike IsValidLibraryPath, so name restrictions
            // set by SetNameRestrict are not passed to this call.
            return CDtLibraryValidator.IsValidLibraryName(libraryName);
        }

        /// <summary>
        /// ライブラリパス妥当性チェック
        /// </summary>
        /// <param name="libraryPath">ライブラリパス</param>
        /// <returns>true:ライブラリパスOK false:ライブラリパスNG</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DML", "76")]
        public bool IsValidLibraryPath(string libraryPath)
        {
            // Uses the instance validator, so it sees whatever NameRestrict has been set on this
            // object.
            return this.LibraryValidator().IsValidLibraryPath(libraryPath);
        }

        /// <summary>
        /// ライブラリアクセス情報を生成する。
        /// </summary>
        /// <param name="i_libAccess">ライブラリアクセス情報</param>
        /// <returns>成功：ライブラリアクセス情報　失敗:null</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DML", "77")]
        public CDtLibraryAccessInfo CreateLibraryRoot(CDtLibraryAccessInfo i_libAccess)
        {
            // Every rejection and every caught error ends in null. A non-null result is always the
            // same object that was passed in.
            CDtLibraryAccessInfo accessInfo = null;

            try
            {
                // A null input returns null before anything is shown or logged, which also keeps
                // the catch blocks below from reading a null i_libAccess.
                if (i_libAccess == null)
                {
                    return null;
                }

                // accessInfo is the caller's own object, not a copy, so LibraryType and the later
                // rewrite of LibraryRootPath are visible to the caller even when null is returned.
                accessInfo = i_libAccess;
                accessInfo.LibraryType = 3;

                CDtLibraryManager libraryManager = CDtLibraryManager.GetInstance();
                // The library manager works with cabinet IDs, so the local root path is converted
                // before asking whether a new library can be added.
                CDtLibraryData inputData = new CDtLibraryData(null, null, CDtCommonFunctions.ConvertFromLocalPathToCabinetId(i_libAccess.LibraryRootPath), false, null, null);
                if (!libraryManager.CanAddNewLibrary(inputData))
                {
                    // The message shows the converted cabinet ID, not the local path the caller
                    // passed in.
                    CDtMessageBoxHelper.ShowMessageBox(false, "MG_FLV_0026", new object[] { inputData.LibraryRootPath });
                    return null;
                }

                // 相互参照チェックを省略する設定でなければチェックする
                if (!AccessInfoUtility.RelativeLibrariesCheckBreak)
                {
                    // 親子関係適合性のチェック
                    if (AccessInfoUtility.ExistsLibrarySettingsInParent(i_libAccess.LibraryRootPath, true) || AccessInfoUtility.ExistsLibrarySettingsInChildren(i_libAccess.LibraryRootPath, true))
                    {
                        // 相互参照です。アボート
                        return null;
                    }
                }

                // 上位、下位の階層に他ライブラリがあるかどうか。
                if (AccessInfoUtility.ExistsOtherLibraryInParent(i_libAccess.LibraryRootPath, GlossaryResourceDic, true) || AccessInfoUtility.ExistsOtherLibraryInChildren(i_libAccess.LibraryRootPath, GlossaryResourceDic, true))
                {
                    // No message box appears at this point. The checks are passed true here,
                    // whereas CheckLibraryImport passes false.
                    return null;
                }

                // 隠し属性・システム属性の項目の混在
                if (AccessInfoUtility.existsHiddenOrSystemItems(i_libAccess.LibraryRootPath))
                {
                    // Folders containing hidden or system items are refused, with the detail code
                    // shown in the message.
                    CDtMessageBoxHelper.ShowMessageBox(false, "MG_FLV_0056", new object[] { "EDML070025" });
                    return null;
                }

                // 包含関係にあるローカルフォルダが登録されていないかチェックする
                string inclusive = AccessInfoUtility.existsInclusive(i_libAccess.LibraryRootPath);
                // A non-empty result names an already registered folder that is in an inclusion
                // relationship with this one. Registration goes on only when the user answers Yes.
                if (!string.IsNullOrEmpty(inclusive))
                {
                    // 文言：{0}が登録済です。続けますか？を表示
                    CDtMessageBoxResultData ret = CDtMessageBoxHelper.ShowMessageBox(false, "MG_FLV_0152", new object[] { inclusive });

                    // The dialog result is logged before it is evaluated, so the log records every
                    // answer, including refusals.
                    CDtLogging.LogOperationComment("confirmed dialog result of library inclusion = {0}", ret);
                    // Any answer other than Yes, such as No or closing the box, aborts with null.
                    if (!ret.MessageResult.Equals(DtMessageResult.Yes))
                    {
                        return null;
                    }
                }

                // "設定ファイル(XML)作成"
                if (AccessInfoUtility.existsLibrarySettings(i_libAccess.LibraryRootPath))
                {
                    // オーナーの変更:XMLを確認する
                    if (AccessInfoUtility.tryChangeOwner(i_libAccess))
                    {
                        // The path is converted only on success, so on the null paths the caller's
                        // object keeps its local path.
                        accessInfo.LibraryRootPath = CDtCommonFunctions.ConvertFromLocalPathToCabinetId(i_libAccess.LibraryRootPath);
                        return accessInfo;
                    }
                }
                else
                {
                    // 新規作成
                    if (AccessInfoUtility.createLibrarySettings(i_libAccess))
                    {
                        accessInfo.LibraryRootPath = CDtCommonFunctions.ConvertFromLocalPathToCabinetId(i_libAccess.LibraryRootPath);
                        return accessInfo;
                    }
                }
            }
            catch (CDtSecurityException exp)
            {
                // Each of the three catch blocks below shows the same message with the local path
                // and a different detail code. After showing it, execution falls through to return
                // null.
                CDtMessageBoxHelper.ShowMessageBox(false, "MG_FLV_0032", new object[] { i_libAccess.LibraryRootPath, "EDMS070006" });
                CDtLogging.LogErrorException(exp);
            }
            catch (IOException ex)
            {
                CDtMessageBoxHelper.ShowMessageBox(false, "MG_FLV_0032", new object[] { i_libAccess.LibraryRootPath, "EDMS070007" });
                CDtLogging.LogErrorException(ex);
            }
            catch (UnauthorizedAccessException ex)
            {
                CDtMessageBoxHelper.ShowMessageBox(false, "MG_FLV_0032", new object[] { i_libAccess.LibraryRootPath, "EDMS070008" });
                CDtLogging.LogErrorException(ex);
            }
            catch (XmlException ex)
            {
                // An XmlException means the existing settings file could not be read. After the
                // message, settings are created from scratch as a second attempt.
                CDtLogging.LogErrorException(ex);
                CDtMessageBoxHelper.ShowMessageBox(false, "MG_FLV_0360", new object[] { "EDMS070009" });
                try
                {
                    // If createLibrarySettings returns false instead of throwing, control reaches
                    // return null with no further message.
                    if (AccessInfoUtility.createLibrarySettings(i_libAccess))
                    {
                        accessInfo.LibraryRootPath = CDtCommonFunctions.ConvertFromLocalPathToCabinetId(i_libAccess.LibraryRootPath);
                        return accessInfo;
                    }
                }
                catch (System.Exception ex2)
                {
                    CDtLogging.LogErrorException(ex2);
                    // Any exception from the second attempt is logged and reported, and the method
                    // returns null.
                    CDtMessageBoxHelper.ShowMessageBox(false, "MG_FLV_0019", new object[] { "EDMS070010" });
                }
            }
            return null;
        }

        /// <summary>ライブラリからパスを取得する。</summary>
        /// <param name="i_libraryRoot">ライブラリルートパス</param>
        /// <returns>パス</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DML", "78")]
        public string ChangePathFromLibrary(string i_libraryRoot)
        {
            try
            {
                // Only IOException is caught, which yields an empty string. Other exceptions from
                // the conversion leave the method.
                return CDtCommonFunctions.ConvertFromCabinetIdToLocalPath(i_libraryRoot);
            }
            catch (IOException ex)
            {
                CDtLogging.LogErrorException(ex);
            }
            return string.Empty;
        }

        /// <summary>ホストマシンの情報を取得する。</summary>
        /// <param name="i_path">対象パス</param>
        /// <param name="i_timeout">タイムアウト</param>
        /// <returns>ホスト情報</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DML", "79")]
        public CDtHostData GetHostData(string i_path, int i_timeout)
        {
            // Host data is looked up only for the file URI scheme, and the plugin version is
            // passed along.
            return CDtCommonFunctions.GetHostDataForUri(i_path, i_timeout, new string[] { Uri.UriSchemeFile }, GetPluginVersion());
        }

        /// <summary>詳細設定ダイアログの表示　※本プラグインではサポートしていない</summary>
        /// <param name="i_detailData">UIで編集する項目</param>
        /// <param name="i_owner">オーナーウィンドウ</param>
        /// <returns>常にnull</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DML", "81")]
        public CDtDetailData ShowDetailConfigDialog(CDtDetailData i_detailData, Window i_owner)
        {
            // Always returns null, so callers get no edited detail data back.
            return null;
        }

        /// <summary>ライブラリ取込みチェック</summary>
        /// <param name="i_libraryPath">ライブラリパス</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DML", "82")]
        public void CheckLibraryImport(string i_libraryPath)
        {
            // Returns nothing. Checks that succeed give no signal, and the exceptions caught below
            // are only logged.
            try
            {
                // "ローカルパス取得"
                string localPath = CDtCommonFunctions.ConvertFromCabinetIdToLocalPath(i_libraryPath);

                // "フォルダ存在チェック"
                if (Directory.Exists(localPath))
                {
                    // "上下関係チェック"
                    AccessInfoUtility.ExistsLibrarySettingsInParent(localPath, false);
                    // Each check is passed false and its return value is ignored. Any effect comes
                    // from what the check does itself.
                    AccessInfoUtility.ExistsLibrarySettingsInChildren(localPath, false);
                    // "上下の階層の他ライブラリチェック"
                    AccessInfoUtility.ExistsOtherLibraryInParent(localPath, GlossaryResourceDic, false);
                    // The order matches CreateLibraryRoot: related settings above and below first,
                    // then other libraries above and below.
                    AccessInfoUtility.ExistsOtherLibraryInChildren(localPath, GlossaryResourceDic, false);
                }
                else
                {
                    // "なければ例外"
                    throw new System.IO.DirectoryNotFoundException(i_libraryPath + " not exists.");
                }
            }
            catch (ArgumentException argExcep)
            {
                // Exceptions of types not caught here leave the method.
                CDtLogging.LogErrorException(argExcep);
            }
            catch (IOException ioExcep)
            {
                // DirectoryNotFoundException derives from IOException, so the missing-folder
                // exception thrown above is caught here and logged. It does not reach the caller.
                CDtLogging.LogErrorException(ioExcep);
            }
            catch (UnauthorizedAccessException unAuthExcep)
            {
                CDtLogging.LogErrorException(unAuthExcep);
            }
        }

        /// <summary>用語集のロード</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("DML", "83")]
        public void LoadGlossary()
        {
            // Loads the glossary by resource name. GlossaryResourceDic fetches its dictionary with
            // the same name.
            CDtPluginGlossary.Instance.LoadGlossary(GLOSSARY_RESOURCE_NAME);
        }
        #endregion

        /// <summary>文字列表現を返します。</summary>
        /// <returns>文字列表現</returns>
        public override string ToString()
        {
            // Formats with the current culture and includes both the raw recycler flag field and
            // the public properties.
            StringBuilder builder = new StringBuilder();
            builder.AppendFormat(CultureInfo.CurrentCulture, "ConnectionManager=[{0}],", this.ConnectionManager);
            builder.AppendFormat(CultureInfo.CurrentCulture, "IsTrialConnection=[{0}]", this.IsTrialConnection);
            builder.AppendFormat(CultureInfo.CurrentCulture, "IsRecyclerAccessRightAndDeleteTimeWarningMessages=[{0}]", this.m_isRecyclerAccessRightAndDeleteTimeWarningMessages);
            builder.AppendFormat(CultureInfo.CurrentCulture, "DefaultAccessInformation=[{0}],", this.DefaultAccessInformation);
            builder.AppendFormat(CultureInfo.CurrentCulture, "AccessInformationList=[{0}],", this.AccessInformationList);
            return builder.ToString();
        }

        /// <summary>ライブラリ登録ダイアログを表示する。</summary>
        /// <param name="i_owner">オーナー</param>
        /// <returns>実行成功：true, 実行失敗：false</returns>
        protected virtual bool ShowDialog(object i_owner)
        {
            // Start and end are logged. The end entry is skipped when the security catch returns
            // early.
            CDtLogging.LogFunctionStart(MethodInfo.GetCurrentMethod().Name);
            // Must run before showRegisterDialog, because setCabinetAccessInfomation adds to
            // AccessInformationList and initializeDialog reads DefaultAccessInformation.
            initializeInformation();
            bool ret = false;
            try
            {
                // This call can reopen the dialog any number of times through recursion, and
                // exceptions from any of those rounds arrive here.
                ret = this.showRegisterDialog(i_owner);
            }
            catch (CDtSecurityException exp)
            {
                // A security error returns false at once, but the finally block still closes the
                // dialog.
                CDtMessageBoxHelper.ShowMessageBox(false, "MG_FLV_0032", new object[] { this.Dialog.SelectedPath, "EDMS070006" });
                CDtLogging.LogErrorException(exp);
                return false;
            }
            catch (IOException ex)
            {
                // For I/O and access errors, ret stays false and the method goes on to log its end
                // and return false.
                CDtMessageBoxHelper.ShowMessageBox(false, "MG_FLV_0032", new object[] { this.Dialog.SelectedPath, "EDMS070007" });
                CDtLogging.LogErrorException(ex);
            }
            catch (UnauthorizedAccessException ex)
            {
                CDtMessageBoxHelper.ShowMessageBox(false, "MG_FLV_0032", new object[] { this.Dialog.SelectedPath, "EDMS070008" });
                CDtLogging.LogErrorException(ex);
            }
            finally
            {
                // Only the most recently created dialog is closed, because initializeDialog
                // replaces Dialog on each round.
                if (this.Dialog != null)
                {
                    this.Dialog.Close();
                }
            }
            CDtLogging.LogFunctionEnd(MethodInfo.GetCurrentMethod().Name);
            return ret;
        }

        /// <summary>Executeの流れに合わせてライブラリ登録ダイアログの処理を実施する。</summary>
        /// <param name="owner">オーナーのハンドル</param>
        /// <returns>処理成功の可否</returns>
        private bool showRegisterDialog(object owner)
        {
            // A fresh dialog is built on every call, prefilled from DefaultAccessInformation, so a
            // retry shows the folder, name and icons from the rejected attempt.
            this.initializeDialog(owner);

            // A cancelled dialog returns false, and AccessInformationList is not changed.
            if (!this.Dialog.ShowDialog().Value)
            {
                return false;
            }
            // From here on the root path is the local path the user picked. It is converted to a
            // cabinet ID only when stored.
            CDtLibraryAccessInfo accessInfo = this.Dialog.AccessInformation;

            CDtLibraryManager libraryManager = CDtLibraryManager.GetInstance();
            CDtLibraryData inputData = new CDtLibraryData(null, null, CDtCommonFunctions.ConvertFromLocalPathToCabinetId(accessInfo.LibraryRootPath), false, null, null);
            // When the library manager refuses the new library, the method returns true without
            // adding anything, so Execute still returns an empty list.
            if (!libraryManager.CanAddNewLibrary(inputData))
            {
                CDtMessageBoxHelper.ShowMessageBox(false, "MG_FLV_0026", new object[] { inputData.LibraryRootPath });
                // User icons picked in this dialog are removed, because no library will refer to
                // them.
                this.removeTemporaryIcon();
                return true;
            }
            // 相互参照チェックを省略する設定でなければチェックする
            if (!AccessInfoUtility.RelativeLibrariesCheckBreak)
            {
                // 親子関係適合性のチェック
                if (AccessInfoUtility.ExistsLibrarySettingsInParent(accessInfo.LibraryRootPath, true) || AccessInfoUtility.ExistsLibrarySettingsInChildren(accessInfo.LibraryRootPath, true))
                {
                    // 相互参照です。選択ダイアログが表示された状態からやり直し
                    this.DefaultAccessInformation = this.Dialog.AccessInformation;
                    this.DefaultAccessInformation.LibraryRootPath = CDtCommonFunctions.ConvertFromLocalPathToCabinetId(DefaultAccessInformation.LibraryRootPath);
                    DefaultAccessInformation.IconGroupEx["on"] = this.Dialog.AccessInformation.IconGroupEx["on"];
                    DefaultAccessInformation.IconGroupEx["off"] = this.Dialog.AccessInformation.IconGroupEx["off"];
                    // Recursion has no bound other than the user cancelling or choosing a folder
                    // that passes the checks.
                    return this.showRegisterDialog(owner);
                }
            }

            // 上位、下位の階層に他ライブラリがあるかどうか。
            if (AccessInfoUtility.ExistsOtherLibraryInParent(accessInfo.LibraryRootPath, GlossaryResourceDic, true) || AccessInfoUtility.ExistsOtherLibraryInChildren(accessInfo.LibraryRootPath, GlossaryResourceDic, true))
            {
                // 他ライブラリがあります。選択ダイアログが表示された状態からやり直し
                this.DefaultAccessInformation = this.Dialog.AccessInformation;
                this.DefaultAccessInformation.LibraryRootPath = CDtCommonFunctions.ConvertFromLocalPathToCabinetId(DefaultAccessInformation.LibraryRootPath);
                DefaultAccessInformation.IconGroupEx["on"] = this.Dialog.AccessInformation.IconGroupEx["on"];
                DefaultAccessInformation.IconGroupEx["off"] = this.Dialog.AccessInformation.IconGroupEx["off"];
                return this.showRegisterDialog(owner);
            }

            // 隠し属性・システム属性の項目の混在
            if (AccessInfoUtility.existsHiddenOrSystemItems(accessInfo.LibraryRootPath))
            {
                // The message is shown first, and then the dialog reopens with the same input.
                CDtMessageBoxHelper.ShowMessageBox(false, "MG_FLV_0056", new object[] { "EDML070025" });
                // 選択ダイアログが表示された状態からやり直し
                this.DefaultAccessInformation = this.Dialog.AccessInformation;
                this.DefaultAccessInformation.LibraryRootPath = CDtCommonFunctions.ConvertFromLocalPathToCabinetId(DefaultAccessInformation.LibraryRootPath);
                DefaultAccessInformation.IconGroupEx["on"] = this.Dialog.AccessInformation.IconGroupEx["on"];
                DefaultAccessInformation.IconGroupEx["off"] = this.Dialog.AccessInformation.IconGroupEx["off"];
                return this.showRegisterDialog(owner);
            }

            // 包含関係にあるローカルフォルダが登録されていないかチェックする
            string inclusive = AccessInfoUtility.existsInclusive(accessInfo.LibraryRootPath);
            // As in CreateLibraryRoot, an inclusion conflict needs a Yes answer. Any other answer
            // reopens the dialog instead of aborting.
            if (!string.IsNullOrEmpty(inclusive))
            {
                // 文言：{0}が登録済です。続けますか？を表示
                CDtMessageBoxResultData ret = CDtMessageBoxHelper.ShowMessageBox(false, "MG_FLV_0152", new object[] { inclusive });

                CDtLogging.LogOperationComment("confirmed dialog result of library inclusion = {0}", ret);
                if (!ret.MessageResult.Equals(DtMessageResult.Yes))
                {
                    // 包含フォルダが登録済のため再度登録画面を表示する
                    this.DefaultAccessInformation = this.Dialog.AccessInformation;
                    this.DefaultAccessInformation.LibraryRootPath = CDtCommonFunctions.ConvertFromLocalPathToCabinetId(DefaultAccessInformation.LibraryRootPath);
                    DefaultAccessInformation.IconGroupEx["on"] = this.Dialog.AccessInformation.IconGroupEx["on"];
                    DefaultAccessInformation.IconGroupEx["off"] = this.Dialog.AccessInformation.IconGroupEx["off"];
                    return this.showRegisterDialog(owner);
                }
            }

            // "設定ファイル(XML)作成"
            if (AccessInfoUtility.existsLibrarySettings(accessInfo.LibraryRootPath))
            {
                // tryChangeOwner is wrapped on its own so that an unreadable settings file can be
                // replaced, rather than ending the whole registration.
                bool tryChangeOwnerResult = false;
                try
                {
                    // オーナーの変更:XMLを確認する
                    tryChangeOwnerResult = AccessInfoUtility.tryChangeOwner(accessInfo);
                }
                catch (XmlException exp)
                {
                    CDtLogging.LogErrorException(exp);
                    // After the message, the settings file is created from scratch. true is
                    // returned even when creation returns false, in which case nothing is added to
                    // the list.
                    CDtMessageBoxHelper.ShowMessageBox(false, "MG_FLV_0360", new object[] { "EDMS070011" });
                    try
                    {
                        if (AccessInfoUtility.createLibrarySettings(accessInfo))
                        {
                            this.setCabinetAccessInfomation(accessInfo);
                        }
                        return true;
                    }
                    catch (System.Exception ex)
                    {
                        CDtLogging.LogErrorException(ex);
                        CDtMessageBoxHelper.ShowMessageBox(false, "MG_FLV_0019", new object[] { "EDMS070012" });
                    }
                    // Reached only when recreating the settings throws. The error is reported and
                    // the registration fails.
                    return false;
                }
                if (tryChangeOwnerResult)
                {
                    // Success adds the library, with its path converted to a cabinet ID, to the
                    // list that Execute returns.
                    this.setCabinetAccessInfomation(accessInfo);
                    return true;
                }
                else
                {
                    // When the owner change is not made, user icons chosen in this dialog are
                    // cleaned up and the method reports failure.
                    this.removeTemporaryIcon();
                    return false;
                }
            }
            else
            {
                // 新規作成
                if (AccessInfoUtility.createLibrarySettings(accessInfo))
                {
                    // Nothing is added if createLibrarySettings returns false, but the method
                    // still returns true.
                    this.setCabinetAccessInfomation(accessInfo);
                }
                // NewDialog clears this flag, so sample data is copied only if the dialog sets it
                // during the OK click.
                if (Dialog.ButtonOkClickedInspector.IHaveToDoCopySampleDatas)
                {
                    AccessInfoUtility.createSampleData(accessInfo.LibraryRootPath);
                }
                return true;
            }
        }

        /// <summary>不要になったテンポラリファイルを削除する。</summary>
        private void removeTemporaryIcon()
        {
            // Only user icons are removed. Default icons and entries that are null or not
            // CDtIconData are skipped by the as-cast and the checks.
            CDtIconData iconDataOn = this.Dialog.AccessInformation.IconGroupEx["on"] as CDtIconData;
            if (iconDataOn != null && iconDataOn.IsUserIcon)
            {
                CDtIconManager.RemoveUserIcon(iconDataOn.Path);
            }
            CDtIconData iconDataOff = this.Dialog.AccessInformation.IconGroupEx["off"] as CDtIconData;
            if (iconDataOff != null && iconDataOff.IsUserIcon)
            {
                CDtIconManager.RemoveUserIcon(iconDataOff.Path);
            }
        }

        /// <summary>ダイアログを初期化する。</summary>
        /// <param name="owner">オーナーウィンドウ</param>
        private void initializeDialog(object owner)
        {
            this.Dialog = NewDialog();

            // The owner arrives as object. An int is a handle from Execute(int), and an IntPtr is
            // the process main window handle.
            if (owner is int)
            {
                WindowInteropHelper helper = new WindowInteropHelper(this.Dialog);
                helper.Owner = new IntPtr((int)owner);
            }
            else if (owner is IntPtr)
            {
                WindowInteropHelper helper = new WindowInteropHelper(this.Dialog);
                helper.Owner = (IntPtr)owner;
            }
            else if (owner is Window)
            {
                var window = owner as Window;
                if (window != null)
                {
                    this.Dialog.Owner = window;
                }
            }

            // DefaultAccessInformation stores a cabinet ID, so it is converted back into a local
            // path before being shown.
            this.Dialog.TextBoxCabinetLocation.Text = CDtCommonFunctions.ConvertFromCabinetIdToLocalPath(DefaultAccessInformation.LibraryRootPath);
            this.Dialog.TextBoxCabinetName.Text = DefaultAccessInformation.DisplayName;

            CDtIconData iconDataOn = this.DefaultAccessInformation.IconGroupEx["on"] as CDtIconData;
            if (iconDataOn != null)
            {
                // The connected icon preview always loads at 16 by 16, using the saved icon or the
                // default.
                this.Dialog.ImageConnect.Source = (ImageSource)CDtIconManager.LoadIcon(iconDataOn.Path, RESOLUTION_X, RESOLUTION_Y);
                if (iconDataOn.IsUserIcon)
                {
                    // A user icon is loaded again into IconImage_ON, and then its file is removed
                    // through RemoveUserIcon.
                    this.Dialog.IconImage_ON = CDtIconManager.LoadIcon(iconDataOn.Path, RESOLUTION_X, RESOLUTION_Y);
                    CDtIconManager.RemoveUserIcon(iconDataOn.Path);
                }
            }
            else
            {
                // With no saved icon, which is always the case on the first round because
                // initializeInformation stores null under on, the default connected icon is used.
                this.Dialog.ImageConnect.Source = (ImageSource)CDtIconManager.LoadIcon(DEFAULT_ICON_PATH_ON, RESOLUTION_X, RESOLUTION_Y);
            }
            CDtIconData iconDataOff = this.DefaultAccessInformation.IconGroupEx["off"] as CDtIconData;
            if (iconDataOff != null)
            {
                this.Dialog.ImageDisconnect.Source = (ImageSource)CDtIconManager.LoadIcon(iconDataOff.Path, RESOLUTION_X, RESOLUTION_Y);
                if (iconDataOff.IsUserIcon)
                {
                    // Mirrors the connected icon: the user icon image is kept on the dialog and
                    // its file is removed.
                    this.Dialog.IconImage_OFF = CDtIconManager.LoadIcon(iconDataOff.Path, RESOLUTION_X, RESOLUTION_Y);
                    CDtIconManager.RemoveUserIcon(iconDataOff.Path);
                }
            }
            else
            {
                this.Dialog.ImageDisconnect.Source = (ImageSource)CDtIconManager.LoadIcon(DEFAULT_ICON_PATH_OFF, RESOLUTION_X, RESOLUTION_Y);
            }

            // Replaces a null NameRestrict with an empty list before the shared validator is
            // handed to the dialog. SetNameRestrict can store null.
            LibraryValidator().NameRestrict = LibraryValidator().NameRestrict ?? new List<string>();
            Dialog.LibraryValidator = LibraryValidator();
        }

        /// <summary>ダイアログを作る。</summary>
        /// <returns>ダイアログを返す</returns>
        private static CDtAccessInfoRegisterDialog NewDialog()
        {
            // The dialog's text comes from the static glossary dictionary, which is loaded on
            // first access.
            CDtAccessInfoRegisterDialog dialog = new CDtAccessInfoRegisterDialog(GlossaryResourceDic);
            // On OK, the dialog skips path validation, folder creation and sample copying. Path
            // validation runs when the browse dialog finishes instead.
            dialog.ButtonOkClickedInspector.IHaveToDoValidFolderPath = false;
            dialog.ButtonOkClickedInspector.IHaveToDoCreateFolder = false;
            dialog.ButtonOkClickedInspector.IHaveToDoCopySampleDatas = false;
            dialog.BrowseDialogRunOverInspector.IHaveToDoValidFolderPath = true;
            return dialog;
        }

        /// <summary>ダイアログのプロパティ</summary>
        private CDtAccessInfoRegisterDialog Dialog { get; set; }

        /// <summary>ライブラリの検証オブジェクト</summary>
        private CDtLibraryValidator m_libraryValidator;

        /// <summary>ライブラリの検証オブジェクトを返す。</summary>
        /// <returns>ライブラリの検証オブジェクト</returns>
        private CDtLibraryValidator LibraryValidator()
        {
            // Created on first use and then reused for the lifetime of this object, so
            // NameRestrict values persist across calls.
            if (this.m_libraryValidator != null)
            {
                return this.m_libraryValidator;
            }
            this.m_libraryValidator = new CDtLibraryValidator();
            return this.m_libraryValidator;
        }

        /// <summary>登録情報を初期化する。</summary>
        private void initializeInformation()
        {
            // Each Execute starts from a new list, so entries from an earlier registration on the
            // same instance are not returned again.
            this.AccessInformationList = new List<CDtLibraryAccessInfo>();
            // DefaultAccessInformation is created only once. Later Execute calls reuse whatever
            // input the previous run left in it.
            if (this.DefaultAccessInformation == null)
            {
                this.DefaultAccessInformation = new CDtLibraryAccessInfo();
                // on and off are stored as null so that initializeDialog's lookups take the
                // default-icon branch on the first round.
                this.DefaultAccessInformation.IconGroupEx.Add("on", null);
                this.DefaultAccessInformation.IconGroupEx.Add("off", null);
            }
        }

        /// <summary>保存先にライブラリ情報を追加する。</summary>
        /// <param name="info">ライブラリ情報</param>
        private void setCabinetAccessInfomation(CDtLibraryAccessInfo info)
        {
            // Changes the given object in place: the local path is replaced by its cabinet ID
            // before the object is stored.
            info.LibraryRootPath = CDtCommonFunctions.ConvertFromLocalPathToCabinetId(info.LibraryRootPath);
            // One entry is added per successful registration. The list is reset at the start of
            // each ShowDialog.
            this.AccessInformationList.Add(info);
        }

        #region PROPERTY
        /// <summary>登録処理のデフォルト値</summary>
        protected CDtLibraryAccessInfo DefaultAccessInformation { get; set; }

        /// <summary>登録したライブラリ情報</summary>
        protected IList<CDtLibraryAccessInfo> AccessInformationList { get; private set; }

        /// <summary>トライアル契約であるかどうか</summary>
        public bool IsTrialConnection { get; set; }

        /// <summary>リサイクラプロパティ警告用メッセージフラグ</summary>
        public bool IsRecyclerAccessRightAndDeleteTimeWarningMessages
        {
            // Always returns false. The value given to the setter goes to
            // m_isRecyclerAccessRightAndDeleteTimeWarningMessages.
            get { return false; }
            set { m_isRecyclerAccessRightAndDeleteTimeWarningMessages = value; }
        }

        /// <summary>用語集リソースディクショナリ</summary>
        private static ResourceDictionary s_glossaryResourceDic = null;

        /// <summary>用語集のリソースディクショナリ(LAZY)</summary>
        private static ResourceDictionary GlossaryResourceDic
        {
            get
            {
                // Loaded once and shared by all instances. If the lookup returns null, it is tried
                // again on the next access.
                if (s_glossaryResourceDic == null)
                {
                    s_glossaryResourceDic = CDtPluginGlossary.Instance.GetGlossaryResource(GLOSSARY_RESOURCE_NAME);
                }
                return s_glossaryResourceDic;
            }
        }
        #endregion
    }
}
