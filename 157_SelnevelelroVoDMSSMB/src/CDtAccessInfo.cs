/*
 * Registers shared-folder libraries for a host document-management framework through a WPF dialog,
 * and answers the host's related queries: name and path validation, library root creation, host
 * data, detail settings, capability and version. Each Execute overload passes its owner to
 * ShowDialog. ShowDialog resets the per-call state, then showRegisterDialog builds and pre-fills a
 * fresh dialog through initializeDialog. When the user confirms, it checks the entered folder,
 * writes the library settings file, and appends the result, with its root path in cabinet-ID form,
 * to AccessInformationList. DefaultAccessInformation, the lazily created validator and the
 * recycler warning flag persist across calls on one instance. The glossary dictionary is static
 * and shared by all instances.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows;
using System.Windows.Interop;
using System.Xml;
using System.Xml.XPath;
using Selnevel.iW.Common.Library.Data;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.DBManager;
using Selnevel.elroVo.DMS.DBManager.Utility;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.DMS.Utility;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.DMS.SMB
{
    /// <summary>
    /// One instance serves every listed interface version. Dialog, AccessInformationList,
    /// DefaultAccessInformation and the validator are per instance, while the glossary dictionary
    /// is cached in a static field.
    /// </summary>
    public  class CDtAccessInfo : IDtAccessInfoDMSV430, IDtAccessInfoDMSV420, IDtAccessInfoDMSV410, IDtAccessInfoDMSV340, IDtAccessInfoDMSV330, IDtAccessInfoDMSV310, IDtAccessInfoDMS
    {
        #region Fields

        /// <summary>
        /// Pixel width and height passed, together with RESOLUTION_Y, to every
        /// CDtIconManager.LoadIcon call in initializeDialog.
        /// </summary>
        private const int RESOLUTION_X = 16;

        private const int RESOLUTION_Y = 16;

        /// <summary>
        /// Relative plugin folder. It is appended to the common app-data root for the icon paths
        /// and passed to GetCommonAppDataPath when locating the capability file.
        /// </summary>
        private const string PLUGIN_FOLDER = @"Plugin\SMB";

        /// <summary>
        /// Computed once when the type is initialised, and every DEFAULT_*_ICON_PATH field below is
        /// built from it, so those paths stay fixed for the life of the process.
        /// </summary>
        private static readonly string PLUGIN_PATH = CIwAppEnvironment.GetAppDataRootPath(AppDataType.Common) + Path.DirectorySeparatorChar + PLUGIN_FOLDER;

        /// <summary>
        /// Connected-state default icon that initializeDialog loads when the default access
        /// information carries no "on" icon data; the other icon paths follow the same
        /// Neutral\Image layout.
        /// </summary>
        internal static readonly string DEFAULT_ICON_PATH_ON = PLUGIN_PATH + Path.DirectorySeparatorChar + "Neutral" + Path.DirectorySeparatorChar + "Image" + Path.DirectorySeparatorChar + "ico_share_library.png";

        /// <summary>
        /// Disconnected-state default icon used by initializeDialog when the "off" entry holds no
        /// icon data.
        /// </summary>
        internal static readonly string DEFAULT_ICON_PATH_OFF = PLUGIN_PATH + Path.DirectorySeparatorChar + "Neutral" + Path.DirectorySeparatorChar + "Image" + Path.DirectorySeparatorChar + "ico_share_library_off.png";

        internal static readonly string DEFAULT_ACTIVE_LIB_ICON_PATH_ON = PLUGIN_PATH + Path.DirectorySeparatorChar + "Neutral" + Path.DirectorySeparatorChar + "Image" + Path.DirectorySeparatorChar + "ico_share_active_library.png";

        internal static readonly string DEFAULT_ACTIVE_LIB_ICON_PATH_OFF = PLUGIN_PATH + Path.DirectorySeparatorChar + "Neutral" + Path.DirectorySeparatorChar + "Image" + Path.DirectorySeparatorChar + "ico_share_active_library_off.png";

        internal static readonly string DEFAULT_RECYCLEBIN_ICON_PATH_ON = PLUGIN_PATH + Path.DirectorySeparatorChar + "Neutral" + Path.DirectorySeparatorChar + "Image" + Path.DirectorySeparatorChar + "ico_share_recyclebin_library.png";

        internal static readonly string DEFAULT_RECYCLEBIN_ICON_PATH_OFF = PLUGIN_PATH + Path.DirectorySeparatorChar + "Neutral" + Path.DirectorySeparatorChar + "Image" + Path.DirectorySeparatorChar + "ico_share_recyclebin_library_off.png";

        internal static readonly string DEFAULT_ACTIVE_LIB_RECYCLEBIN_ICON_PATH_ON = PLUGIN_PATH + Path.DirectorySeparatorChar + "Neutral" + Path.DirectorySeparatorChar + "Image" + Path.DirectorySeparatorChar + "ico_share_active_recyclebin_library.png";

        internal static readonly string DEFAULT_ACTIVE_LIB_RECYCLEBIN_ICON_PATH_OFF = PLUGIN_PATH + Path.DirectorySeparatorChar + "Neutral" + Path.DirectorySeparatorChar + "Image" + Path.DirectorySeparatorChar + "ico_share_active_recyclebin_library_off.png";

        /// <summary>
        /// Resource name used both by LoadGlossary and by the lazy GlossaryResourceDic getter, so
        /// both reach the same glossary through the shared CDtPluginGlossary instance.
        /// </summary>
        private const string GLOSSARY_RESOURCE_NAME = "gl_elrovo_plugin_smb.xaml";

        /// <summary>
        /// Looked up under the neutral-locale plugin folder by GetCapability; when the file is
        /// absent, no capability is returned.
        /// </summary>
        private const string CAPABILITY_FILE_NAME = "AccessInfoCapability.xml";

        /// <summary>
        /// Returned by GetPluginVersion and also handed to GetHostDataForUri through GetHostData.
        /// </summary>
        private const string ADDIN_PLUGIN_VERSION = "3.1.3.0";

        /// <summary>
        /// ライブラリ名、ライブラリパスの登録可否判定機能
        /// </summary>
        private CDtLibraryValidator m_libraryValidator;

        /// <summary>
        /// iW.Base.IF 04.00定義のIDtConnectionManagerインスタンス型変換領域
        /// </summary>
        private IDtConnectionManager m_castedConnectionManger;

        /// <summary>
        /// SMBのprefix.grxに記載されている表示文字列情報
        /// </summary>
        private static ResourceDictionary s_glossaryResourceDic;

        /// <summary>
        /// Backing field for IsRecyclerAccessRightAndDeleteTimeWarningMessages. It is copied into
        /// each new dialog and refreshed from the dialog when the user enables the recycle bin, so
        /// the choice carries over to the next dialog shown by the same instance.
        /// </summary>
        private bool m_isRecyclerAccessRightAndDeleteTimeWarningMessages;

        #endregion //Fields

        #region Properties

        /// <summary>
        /// iW.Base.IF 04.00定義のIDtConnectionManagerインスタンスを項設定するプロパティ
        /// </summary>
        public object ConnectionManager { get; set; }
       
        /// <summary>
        /// 登録情報結果返却時に保存する領域
        /// </summary>
        protected IList<CDtLibraryAccessInfo> AccessInformationList { get; private set; }

        /// <summary>
        /// 情報登録ダイアログで初期表示に反映させる情報
        /// </summary>
        private CDtLibraryAccessInfo DefaultAccessInformation { get; set; }

        #endregion //Properties

        #region Properties Implements the elrovo.dms.smb.CDtAccessInfo

        /// <summary>
        /// iW.Base.IF 04.00定義のIDtConnectionManagerインスタンス型変換取得プロパティ
        /// </summary>
        internal IDtConnectionManager CastedConnectionManger
        {
            // Casts only while the cache is null. If ConnectionManager does not implement
            // IDtConnectionManager, the result stays null and the cast is retried on the next
            // read. Once a value is cached, later assignments to ConnectionManager are not picked
            // up.
            get
            {
                if (m_castedConnectionManger == null)
                {
                    m_castedConnectionManger = ConnectionManager as IDtConnectionManager;
                }

                return m_castedConnectionManger;
            }
        }

        /// <summary>
        /// ライブラリ情報登録・編集ダイアログ
        /// </summary>
        private CDtAccessInfoRegisterDialog Dialog { get; set; }

        #endregion //Properties Implements the elrovo.dms.smb.CDtAccessInfo

        #region Methods

        /// <summary>
        /// ライブラリ情報登録機能
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("SMB", "70")]
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, UnmanagedCode = true)]
        public IList<CDtLibraryAccessInfo> Execute()
        {
            // The current process's main window handle becomes the owner; being an IntPtr, it
            // takes the IntPtr branch of initializeDialog.
            var intPtr = Process.GetCurrentProcess().MainWindowHandle;
            // True does not guarantee a registered library: showRegisterDialog also returns true
            // when the library manager refuses the library or the settings file is not created,
            // leaving the list empty.
            if (this.ShowDialog(intPtr))
            {
                return this.AccessInformationList;
            }

            // Cancellation or a caught error yields a fresh empty list, never null.
            return new List<CDtLibraryAccessInfo>();
        }

        /// <summary>
        /// ライブラリ情報登録機能02.00以降
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("SMB", "70")]
        public IList<CDtLibraryAccessInfo> Execute(int i_owner)
        {
            // The int handle is boxed into ShowDialog's object parameter; initializeDialog
            // recognises it as int and wraps it in an IntPtr for WindowInteropHelper.
            if (this.ShowDialog(i_owner))
            {
                return this.AccessInformationList;
            }

            return new List<CDtLibraryAccessInfo>();
        }

        /// <summary>
        /// ライブラリ情報登録機能02.00以降
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("SMB", "70")]
        public IList<CDtLibraryAccessInfo> Execute(Window i_ownerWindow)
        {
            // A WPF Window owner is assigned directly to Dialog.Owner in initializeDialog.
            if (this.ShowDialog(i_ownerWindow))
            {
                return this.AccessInformationList;
            }

            return new List<CDtLibraryAccessInfo>();
        }

        /// <summary>
        /// ライブラリ情報編集機能
        /// </summary>
        /// <param name="i_libAccess">編集前のライブラリ情報</param>
        /// <param name="i_force">使用中のライブラリを変更するか</param>
        /// <returns>編集後のライブラリ情報(キャンセル時はnullを返す)</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("SMB", "70")]
        public CDtLibraryAccessInfo Execute(CDtLibraryAccessInfo i_libAccess, bool i_force)
        {
            // Editing an existing library is not offered by this class; every call throws.
            throw CDtDMSNotImplementedException.NewInstance("This method is not suppoerted by plugin.");
        }

        /// <summary>
        /// ライブラリ名の制限を設定する
        /// </summary>
        /// <param name="i_restricts">制限リスト</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("SMB", "70")]
        public void SetNameRestrict(IList<string> i_restricts)
        {
            // Stores the list on the shared validator instance, which initializeDialog later hands
            // to the dialog, so restrictions set before Execute apply to name checks in the
            // dialog.
            this.LibraryValidator().NameRestrict = i_restricts;
        }

        /// <summary>
        /// ライブラリ情報削除機能
        /// </summary>
        /// <param name="i_target">削除するライブラリ情報</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("SMB", "71")]
        public void Delete(CDtLibraryAccessInfo i_target)
        {
            // A null target is ignored without error.
            if (i_target is null)
            {
                return;
            }

            // Removes the library settings file through the utility, located by the stored root
            // path.
            CDtAccessInfoUtility.deleteSettingFile(i_target.LibraryRootPath);
        }

        /// <summary>
        /// バージョンアップ機能
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("SMB", "72")]
        public IList<XmlNode> Upgrade(IXPathNavigable i_optionsNode)
        {
            // No upgrade nodes are produced; callers receive null rather than an empty list.
            return null;
        }

        /// <summary>
        /// アドインプラグインのバージョン情報を取得する
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("SMB", "73")]
        public string GetPluginVersion()
        {
            return ADDIN_PLUGIN_VERSION;
        }

        /// <summary>
        ///アドインプラグインの機能情報を取得する
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("SMB", "74")]
        public CDtAccessInfoCapability GetCapability()
        {
            // Built from the neutral-locale common app-data path for the plugin folder plus the
            // capability file name.
            string capabilityFilePath = CIwAppEnvironment.GetCommonAppDataPath(PLUGIN_FOLDER, LocaleType.Neutral) + Path.DirectorySeparatorChar + CAPABILITY_FILE_NAME;

            // Check capability file exists
            if (System.IO.File.Exists(capabilityFilePath))
            {
                // Load capability
                return CDtAccessInfoCapabilityManager.GetCapability(capabilityFilePath, CDtAccessInfo.GlossaryResourceDic);
            }

            return null;  // No capability definition
        }

        /// <summary>
        /// ライブラリ名のValidation
        /// </summary>
        /// <param name="libraryName">Validationを行うライブラリ名</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("SMB", "75")]
        public bool IsValidLibraryName(string libraryName)
        {
            // Calls the static validator method, so the instance validator and its NameRestrict
            // list play no part in this check.
            return CDtLibraryValidator.IsValidLibraryName(libraryName);
        }

        /// <summary>
        /// ライブラリパスのValidation
        /// </summary>
        /// <param name="libraryPath">Validationを行うライブラリパス</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("SMB", "76")]
        public bool IsValidLibraryPath(string libraryPath)
        {
            // The location is first expanded to a full path, then checked by the same validator
            // instance that the dialog uses.
            string realPath = CDtLibraryValidator.LocationToPathFullName(libraryPath);
            return this.LibraryValidator().IsValidLibraryPath(realPath);
        }
        
        /// <summary>
        /// 引数のライブラリアクセス情報に基づきファイルシステムの初期化を行う
        /// DB利用の有無とDBフォルダを作成か入力されたフォルダに論理アイコンをコピーするか
        /// </summary>
        /// <param name="i_libAccess">編集後のライブラリ情報</param>
        /// <returns>ライブラリアクセス情報</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("SMB", "77")]
        public CDtLibraryAccessInfo CreateLibraryRoot(CDtLibraryAccessInfo i_libAccess)
        {
            // Null input returns null before the trial-connection flags are touched.
            if (null == i_libAccess)
            {
                return null;
            }

            try
            {
                CDtLibraryAccessInfo libAccessInfo = i_libAccess;
                // LibraryType is set to 3 on every access information passed through here, before
                // the root path is resolved.
                libAccessInfo.LibraryType = 3;

                // Pass the trial connection flag to the utility
                CDtAccessInfoUtility.IsTrialConnection = IsTrialConnection;

                // Set the path to the variable form and deposit
                libAccessInfo.LibraryRootPath = CDtAccessInfoUtility.GetLibRoot(i_libAccess, GlossaryResourceDic);
                // A null or empty root from GetLibRoot means no root was obtained, and the caller
                // receives null.
                if (string.IsNullOrEmpty(libAccessInfo.LibraryRootPath))
                {
                    // No library root was obtained
                    return null;
                }

                return libAccessInfo;
            }
            catch (CDtSecurityException exception)
            {
                //Displays /an access error message.
                CDtMessageBoxHelper.ShowMessageBox(false, "MG_FLV_0032", Dialog.SelectedPath, "ESMB070006");

                CDtLogging.LogErrorException(exception);
            }
            catch (IOException exception)
            {
                // Displays an access error message.
                CDtMessageBoxHelper.ShowMessageBox(false, "MG_FLV_0032", Dialog.SelectedPath, "ESMB070007");

                CDtLogging.LogErrorException(exception);
            }
            finally
            {
                // Runs on success and on every exception, so trial mode lasts for a single
                // CreateLibraryRoot call; the checks only skip writes when the flag is already
                // false.
                if (CDtAccessInfoUtility.IsTrialConnection)
                {
                    CDtAccessInfoUtility.IsTrialConnection = false;
                }

                if (IsTrialConnection)
                {
                    IsTrialConnection = false;
                }
            }

            // Reached only after a caught security or IO error, once the message box has been
            // shown and the error logged.
            return null;
        }

        /// <summary>
        /// ライブラリ格納フォルダからライブラリフォルダのローカルのパスに変換する
        /// </summary>
        /// <param name="i_libraryRoot">ライブラリ格納フォルダ(例：share¥DMSXXX)</param>
        /// <returns>ローカルのパス(例：Z:¥Working¥)</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("SMB", "78")]
        public string ChangePathFromLibrary(string i_libraryRoot)
        {
            try
            {
                // Only IOException is caught and logged, giving an empty string; other exceptions
                // reach the caller.
                return CDtCommonFunctions.ConvertFromCabinetIdToLocalPath(i_libraryRoot);
            }
            catch (IOException exception)
            {
                CDtLogging.LogErrorException(exception);
                return string.Empty;
            }
        }

        /// <summary>
        /// UNCのパスに対応してエンジン計上用のホストデータを取得する
        /// </summary>
        /// <param name="i_path">ファイルパスorライブラリパス</param>
        /// <param name="i_timeout">引数で指定したホストより応答がなかったとき何秒で処理を返しますか</param>
        /// <returns>ホストデータ</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("SMB", "79")]
        public CDtHostData GetHostData(string i_path, int i_timeout)
        {
            // Only the file URI scheme is passed as supported, together with this plugin's version
            // string.
            string[] supportUriScheme = new string[] { Uri.UriSchemeFile };
            return CDtCommonFunctions.GetHostDataForUri(i_path, i_timeout, supportUriScheme, GetPluginVersion());
        }

        /// <summary>
        /// 詳細設定要求を受け取る
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("SMB", "81")]
        public CDtDetailData ShowDetailConfigDialog(CDtDetailData i_detailData, Window i_owner)
        {
            // Starts from a new object, which is returned as-is when the input is null, so callers
            // never receive null here.
            CDtDetailData result = new CDtDetailData();

            if (i_detailData is null)
            {
                return result;
            }

            // The dialog is built with the shared glossary dictionary and pre-filled from the
            // input's thumbnail-cache flag and polling interval.
            CDtDetailConfigDialog dialog = new CDtDetailConfigDialog(GlossaryResourceDic);

            if (i_owner is null == false)
            {
                dialog.Owner = i_owner;
            }

            dialog.CheckBoxThmbnailCache.IsChecked = i_detailData.IsThumbCacheValid;
            dialog.SpinBoxInterval.Value = i_detailData.PoolingInterval;

            // If the dialog is not confirmed, the original input object is returned unchanged
            // instead of the new result.
            if (false == dialog.ShowDialog().Value)
            {
                return i_detailData;
            }

            // An indeterminate (null) checkbox leaves IsThumbCacheValid at the new object's
            // initial value.
            if (dialog.CheckBoxThmbnailCache.IsChecked.HasValue)
            {
                result.IsThumbCacheValid = dialog.CheckBoxThmbnailCache.IsChecked.Value;
            }

            // Only the cache flag and interval are editable; the recycle-bin size and usage are
            // carried over from the input unchanged.
            result.PoolingInterval = (int)dialog.SpinBoxInterval.Value;
            result.RecyclerDeleteSize = i_detailData.RecyclerDeleteSize;
            result.RecycleBinUsed = i_detailData.RecycleBinUsed;

            return result;
        }

        /// <summary>
        /// ライブラリの読み込み/復元が可能かチェックする
        /// ライブラリの読み込み/復元で失敗したときに、失敗原因に応じてエラーラベルを表示したり、例外をスローする
        /// </summary>
        /// <param name="i_libraryPath">読み込み/復元を行うライブラリパス</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("SMB", "82")]
        public void CheckLibraryImport(string i_libraryPath)
        {
        }

        /// <summary>
        /// 用語マスタ(用語解説を含んだXml説明書)の読み込み
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [CDtApiId("SMB", "83")]
        public void LoadGlossary()
        {
            // Loads the glossary into the shared CDtPluginGlossary instance; GlossaryResourceDic
            // later fetches its dictionary from that same instance by the same name.
            CDtPluginGlossary.Instance.LoadGlossary(GLOSSARY_RESOURCE_NAME);
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendFormat(CultureInfo.CurrentCulture, "ConnectionManager=[{0}],", this.ConnectionManager);
            sb.AppendFormat(CultureInfo.CurrentCulture, "IsTrialConnection=[{0}]", this.IsTrialConnection);
            sb.AppendFormat(CultureInfo.CurrentCulture, "IsRecyclerAccessRightAndDeleteTimeWarningMessages=[{0}]", this.IsRecyclerAccessRightAndDeleteTimeWarningMessages);
            // Reading CastedConnectionManger here runs its lazy cast, so ToString can populate
            // m_castedConnectionManger as a side effect.
            sb.AppendFormat(CultureInfo.CurrentCulture, "CastedConnectionManger=[{0}],", this.CastedConnectionManger);
            sb.AppendFormat(CultureInfo.CurrentCulture, "Dialog=[{0}],", this.Dialog);
            sb.AppendFormat(CultureInfo.CurrentCulture, "AccessInformationList=[{0}],", this.AccessInformationList);
            sb.AppendFormat(CultureInfo.CurrentCulture, "DefaultAccessInformation=[{0}],", this.DefaultAccessInformation);

            return sb.ToString();
        }

        /// <summary>
        /// ダイアログの表示(エントリーポイントで共通処理で使用)
        /// </summary>
        /// <param name="i_owner">ダイアログの親ウィンドウ</param>
        /// <returns>true：登録完了、false：キャンセル</returns>
        protected virtual bool ShowDialog(object i_owner)
        {
            // The start is logged on every call, while the security-exception path returns before
            // the end log at the bottom.
            CDtLogging.LogFunctionStart(MethodInfo.GetCurrentMethod().Name);

            // Runs before each dialog so that results from an earlier Execute are not returned
            // again; DefaultAccessInformation survives, which keeps values pre-filled across
            // calls.
            this.initializeInformation();

            bool ret = false;

            try
            {
                // Any exception thrown here leaves ret false, so both caught error types produce
                // false.
                ret = this.showRegisterDialog(i_owner);
            }
            //セキュリティ関与の例外catch
            catch (CDtSecurityException exception)
            {
                //Displays /an access error message.
                CDtMessageBoxHelper.ShowMessageBox(false, "MG_FLV_0032", Dialog.SelectedPath, "ESMB070006");

                // Output log
                CDtLogging.LogErrorException(exception);

                // Security errors return immediately, while IO errors fall through to the end log
                // with ret still false.
                return false;
            }
            //入出力に関与する例外catch
            catch (IOException exception)
            {
                //Displays an access error message.
                CDtMessageBoxHelper.ShowMessageBox(false, "MG_FLV_0032", Dialog.SelectedPath, "ESMB070007");

                // Output log
                CDtLogging.LogErrorException(exception);
            }
            finally
            {
                // Closes the most recently created dialog on every path, including exceptions.
                if (this.Dialog != null)
                {
                    this.Dialog.Close();
                }
            }

            CDtLogging.LogFunctionEnd(MethodInfo.GetCurrentMethod().Name);

            return ret;
        }

        /// <summary>
        /// DBファイル作成不備エラー等の表示時に使用するためライブラリだけでなくダイアログも保持
        /// </summary>
        private static CDtAccessInfoRegisterDialog NewDialog()
        {
            // A new dialog is built for each display, because a WPF window that has been closed
            // cannot be shown again.
            return new CDtAccessInfoRegisterDialog(GlossaryResourceDic);
        }

        /// <summary>
        /// 登録・編集情報を保持する型への変換を行う
        /// </summary>
        /// <param name="info">CabinetID</param>
        private void setCabinetAccessInfomation(CDtLibraryAccessInfo info)
        {
            // left information coverts cabinetid
            info.LibraryRootPath = CDtCommonFunctions.ConvertFromLocalPathToCabinetId(info.LibraryRootPath);

            // Information of which was left is saved in the return value
            this.AccessInformationList.Add(info);
        }

        /// <summary>
        /// 情報登録ダイアログの初期化
        /// </summary>
        private void initializeInformation()
        {
            // The transmission information returned to the framework in the initial state
            this.AccessInformationList = new List<CDtLibraryAccessInfo>();
            
            // Leave the information registration dialogue to be stored in the framework
            if (null == this.DefaultAccessInformation)
            {
                // Created only once per instance. The "on" and "off" entries are added with null
                // values so later lookups by those keys find entries, and being null they lead
                // initializeDialog to the default icons.
                this.DefaultAccessInformation = new CDtLibraryAccessInfo();
                this.DefaultAccessInformation.IconGroupEx.Add("on", null);
                this.DefaultAccessInformation.IconGroupEx.Add("off", null);
            }

            // Clears trial mode at the start of each registration, independently of
            // CreateLibraryRoot's own reset.
            this.IsTrialConnection = false;
        }

        /// <summary>
        /// ダイアログの表示と新規登録情報をライブラリマネージャに表示
        /// </summary>
        private bool showRegisterDialog(object owner)
        {
            // Replaces Dialog with a fresh, pre-filled instance; on a retry the previous instance
            // is simply replaced.
            this.initializeDialog(owner);

            // Reads the nullable result's Value; anything but true counts as cancellation and
            // nothing is saved.
            if (false == this.Dialog.ShowDialog().Value)
            {
                // Return without saving
                return false;
            }

            // Mode, recycle-bin and type-name changes below are made directly on this object,
            // which is the one later added to the list.
            CDtLibraryAccessInfo newLibInfo = this.Dialog.AccessInformation;
            CDtLibraryManager libraryManager = CDtLibraryManager.GetInstance();

            // Registration if the appropriate libraries that have already been
            CDtLibraryData library = new CDtLibraryData(
                null,
                null,
                CDtCommonFunctions.ConvertFromLocalPathToCabinetId(newLibInfo.LibraryRootPath),
                false,
                null,
                null);
            // On refusal, an error is shown and true is returned with nothing added, so Execute
            // returns an empty list.
            if (false == libraryManager.CanAddNewLibrary(library))
            {
                CDtMessageBoxHelper.ShowMessageBox(false, "MG_FLV_0026", library.LibraryRootPath, "ESMB070026");
                return true;
            }

            // arrangement of storage and cancellation, if the library deposited the setting file
            // Error should not be possible because the verification has been carried out in the library name
            if (CDtAccessInfoUtility.existsHiddenOrSystemItems(newLibInfo.LibraryRootPath))
            {
                // MG_FLV_0154 
                CDtMessageBoxHelper.ShowMessageBox(false, "MG_FLV_0154", "ESMB070025");

                // The entered values become the next defaults so the re-shown dialog keeps them
                // and the user can correct the folder or cancel.
                this.DefaultAccessInformation = this.Dialog.AccessInformation;
                // Stored in cabinet-ID form because initializeDialog converts
                // DefaultAccessInformation.LibraryRootPath back to a local path when pre-filling.
                this.DefaultAccessInformation.LibraryRootPath = CDtCommonFunctions.ConvertFromLocalPathToCabinetId(this.DefaultAccessInformation.LibraryRootPath);
                this.DefaultAccessInformation.IconGroupEx["on"] = this.Dialog.AccessInformation.IconGroupEx["on"];
                this.DefaultAccessInformation.IconGroupEx["off"] = this.Dialog.AccessInformation.IconGroupEx["off"];
                // Shows a new dialog recursively; the result of the retry becomes this call's
                // result, and each retry adds one stack frame.
                return this.showRegisterDialog(owner);
            }

            // An existing settings file in the target folder is deleted first, so
            // createLibrarySettings writes into a folder without a previous settings file.
            string settingFile = CDtAccessInfoUtility.getLibrarySettingFilePath(newLibInfo.LibraryRootPath);
            if (CDtAccessInfoUtility.existsLibrarySettings(settingFile))
            {
                CDtCommonItemOperation.DotnetFileDeleteWrapper(settingFile);
            }

            // A null or unchecked database box keeps isDataBaseUsed false and leaves LibraryMode
            // as the dialog set it; checked sets mode 1.
            bool isDataBaseUsed = false;
            if (null != this.Dialog.CheckBoxUsedDataBase.IsChecked)
            {
                if (this.Dialog.CheckBoxUsedDataBase.IsChecked.Value)
                {
                    isDataBaseUsed = true;
                    newLibInfo.LibraryMode = 1;
                }
            }

            // Checked takes RecycleBinUsed from the DB manager's detail data and captures the
            // dialog's warning flag; unchecked sets 0; an indeterminate box leaves RecycleBinUsed
            // untouched and isRecycleBinUsed false.
            var isRecycleBinUsed = false;
            if (null != this.Dialog.CheckBoxUsedRecycleBin.IsChecked)
            {
                if (true == this.Dialog.CheckBoxUsedRecycleBin.IsChecked)
                {
                    isRecycleBinUsed = true;
                    var detailData = CDtDBManagerUtility.GetDetailData();
                    newLibInfo.RecycleBinUsed = detailData.RecycleBinUsed;
                    this.m_isRecyclerAccessRightAndDeleteTimeWarningMessages = this.Dialog.IsRecyclerAccessRightAndDeleteTimeWarningMessages;
                }
                else
                {
                    newLibInfo.RecycleBinUsed = 0;
                }
            }

            // Only when at least one option is on are the type name and its glossary ID replaced
            // with the manager's entry for "SMB" and the two flags; otherwise the dialog's values
            // stay.
            if (isDataBaseUsed || isRecycleBinUsed)
            {
                var accessData = libraryManager.GetLibraryModeData("SMB", isDataBaseUsed, isRecycleBinUsed);
                newLibInfo.LibraryTypeName = accessData.DisplayName;
                newLibInfo.LibraryTypeNameGlossaryId = accessData.DisplayNameGlossaryId;
            }

            // To create a set file
            if (CDtAccessInfoUtility.createLibrarySettings(newLibInfo, isDataBaseUsed))
            {
                // Setting information to be managed by cabinet ID by the framework
                this.setCabinetAccessInfomation(newLibInfo);
            }

            // True is returned even if createLibrarySettings failed, in which case
            // AccessInformationList stays empty.
            return true;
        }

        /// <summary>
        /// 情報登録ダイアログの初期化
        /// </summary>
        private void initializeDialog(object owner)
        {
            // Owner dispatch: a boxed int is wrapped as an IntPtr, an IntPtr is used directly, and
            // a Window becomes the WPF owner; null or any other type leaves the dialog without an
            // owner.
            this.Dialog = CDtAccessInfo.NewDialog();
            if (owner is int)
            {
                WindowInteropHelper hlp = new WindowInteropHelper(this.Dialog);
                IntPtr ptr = new IntPtr((int)owner);
                hlp.Owner = ptr;
            }
            else if (owner is IntPtr)
            {
                WindowInteropHelper hlp = new WindowInteropHelper(this.Dialog);
                hlp.Owner = (IntPtr)owner;
            }
            else
            {
                Window w = owner as Window;
                if (w != null)
                {
                    this.Dialog.Owner = w;
                }
            }

            // The default root path is kept in cabinet-ID form, so it is converted back to a local
            // path for display.
            this.Dialog.TextBoxCabinetLocation.Text = CDtCommonFunctions.ConvertFromCabinetIdToLocalPath(this.DefaultAccessInformation.LibraryRootPath);
            this.Dialog.TextBoxCabinetName.Text = this.DefaultAccessInformation.DisplayName;

            // A null restriction list is replaced with an empty one before the shared validator is
            // handed to the dialog; SetNameRestrict and IsValidLibraryPath use the same instance.
            this.LibraryValidator().NameRestrict = this.LibraryValidator().NameRestrict ?? new List<string>();
            this.Dialog.LibraryValidator = this.LibraryValidator();

            // The cast yields null for the placeholder entries and for any non-icon value, which
            // selects the default connected icon.
            var onIconData = this.DefaultAccessInformation.IconGroupEx["on"] as CDtIconData;
            if (onIconData != null)
            {
                this.Dialog.ImageConnect.Source = CDtIconManager.LoadIcon(onIconData.Path, RESOLUTION_X, RESOLUTION_Y);
                // A user icon is loaded twice, once for the preview and once for IconImage_ON, and
                // only afterwards removed through RemoveUserIcon.
                if (onIconData.IsUserIcon)
                {
                    this.Dialog.IconImage_ON = CDtIconManager.LoadIcon(onIconData.Path, RESOLUTION_X, RESOLUTION_Y);
                    CDtIconManager.RemoveUserIcon(onIconData.Path);
                }
            }
            else
            {
                this.Dialog.ImageConnect.Source = CDtIconManager.LoadIcon(DEFAULT_ICON_PATH_ON, RESOLUTION_X, RESOLUTION_Y);
            }

            // Same selection for the disconnected icon: stored icon data if present, otherwise
            // DEFAULT_ICON_PATH_OFF.
            var offIconData = this.DefaultAccessInformation.IconGroupEx["off"] as CDtIconData;
            if (offIconData != null)
            {
                this.Dialog.ImageDisconnect.Source = CDtIconManager.LoadIcon(offIconData.Path, RESOLUTION_X, RESOLUTION_Y);
                if (offIconData.IsUserIcon)
                {
                    this.Dialog.IconImage_OFF = CDtIconManager.LoadIcon(offIconData.Path, RESOLUTION_X, RESOLUTION_Y);
                    CDtIconManager.RemoveUserIcon(offIconData.Path);
                }
            }
            else
            {
                this.Dialog.ImageDisconnect.Source = CDtIconManager.LoadIcon(DEFAULT_ICON_PATH_OFF, RESOLUTION_X, RESOLUTION_Y);
            }

            // The dialog receives the cast connection manager, which may be null, and the warning
            // flag stored from the previous confirmed run.
            this.Dialog.ConnectionManager = this.CastedConnectionManger;
            this.Dialog.IsRecyclerAccessRightAndDeleteTimeWarningMessages = this.m_isRecyclerAccessRightAndDeleteTimeWarningMessages;
        }

        /// <summary>
        /// 名称等の検証クラスのインスタンスを生成して返す(既存のインスタンスを利用する)
        /// </summary>
        /// <returns>名称等の検証クラス</returns>
        private CDtLibraryValidator LibraryValidator()
        {
            // Creates the validator once per instance and returns the same object afterwards, so
            // NameRestrict settings are kept between calls.
            if (null != this.m_libraryValidator)
            {
                return this.m_libraryValidator;
            }

            this.m_libraryValidator = new CDtLibraryValidator();
            return this.m_libraryValidator;
        }

        #endregion //Methods

        #region Methods Implements the elrovo.dms.plugin.IDtAccessInfoDMS v3.1.0


        /// <summary>
        /// トライアルコネクションか否かを判定するプロパティ
        /// </summary>
        public bool IsTrialConnection { get; set; }

        #endregion //Methods Implements the elrovo.dms.plugin.IDtAccessInfoDMS v3.1.0

        #region Properties Implements the elrovo.dms.plugin.IDtAccessInfoDMSV310

        /// <summary>
        /// SMBのprefix.grxに記載されている表示文字列情報取得プロパティ
        /// </summary>
        private static ResourceDictionary GlossaryResourceDic
        {
            get
            {
                // The static cache is filled on first access and shared by all instances; a null
                // result from GetGlossaryResource causes a retry on the next read.
                if (s_glossaryResourceDic is null)
                {
                    s_glossaryResourceDic = CDtPluginGlossary.Instance.GetGlossaryResource(GLOSSARY_RESOURCE_NAME);
                }

                return s_glossaryResourceDic;
            }
        }
        #endregion //Properties Implements the elrovo.dms.plugin.IDtAccessInfoDMSV310

        #region Properties Implements the elrovo.dms.plugin.IDtAccessInfoDMSV340

        /// <summary>
        /// Readable and settable by the host; showRegisterDialog also updates it from the dialog,
        /// and initializeDialog pushes it into each new dialog.
        /// </summary>
        public bool IsRecyclerAccessRightAndDeleteTimeWarningMessages
        {
            get
            {
                return this.m_isRecyclerAccessRightAndDeleteTimeWarningMessages;
            }

            set
            {
                this.m_isRecyclerAccessRightAndDeleteTimeWarningMessages = value;
            }
        }
        #endregion // Properties Implements the elrovo.dms.plugin.IDtAccessInfoDMSV340

    }
}
