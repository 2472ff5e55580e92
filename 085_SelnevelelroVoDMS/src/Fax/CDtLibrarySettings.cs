/*
 * Holds the state of one cabinet for the Fax handler: its capability flags, its path and a handle
 * to the cabinet's definition file. The constructor fixes the capability defaults. Setting
 * CabinetPath builds the file path and creates m_cabinetIwz, which every member that reads the
 * cabinet needs, so CabinetPath must be set first. Property definitions, cabinet properties and
 * the aBox flag are cached on first read, and writes go through UpdateCabinetProperties, which
 * saves and then reloads. A glossary dictionary is loaded once and shared by all instances, and
 * SetCanFileSystemWatcher can later turn file-system notifications off for the cabinet.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows.Controls;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.Fax.IwzToolkit;
using Selnevel.elroVo.DMS.Utility;
using Selnevel.elroVo.DMS.Utility.IwzToolkit;
using UiUTIL = Selnevel.elroVo.Library.UI;
using UTIL = Selnevel.elroVo.DMS.Utility;
using System.Windows;

namespace Selnevel.elroVo.DMS.Fax
{
    /// <summary>
    /// DMSライブラリ環境クラス<br/>
    /// 
    /// <para>DMSライブラリ操作を行うために必要な、
    /// 操作対象のキャビネット位置内容の情報を保持する</para>
    /// </summary>
    internal class CDtLibrarySettings
    {
        #region 定数

        /// <summary>
        /// abox管理可能アイテム数
        /// </summary>
        internal const int ABOX_ITEM_MAX_COUNT = 1000;

        /// <summary>
        /// abox管理可能fax用アイテム数
        /// </summary>
        internal const int ABOX_FAX_ITEM_MAX_COUNT = 960;

        /// <summary>ページキー分割用文字</summary>
				internal const char FOLDER_INDEX_PREFIX = '(';
				internal const char FOLDER_INDEX_SUFFIX = ')';
				/// <summary>
				/// Name of the glossary resource that is merged into the shared dictionary the
				/// first time GlossaryResourceDic is read.
				/// </summary>
				internal const string GLOSSARY_RESOURCE_NAME = "gl_elrovo_plugin_fax.xaml";
        #endregion

        #region メンバ

        /// <summary>
        /// キャビネット列挙ファイルインスタンス
        /// </summary>
        private CDtPropertyDefinableCabinetIwz m_cabinetIwz;

        /// <summary>ログＩＦ</summary>
        private CIwLogger m_logger = CIwLogManager.GetLogger("Selnevel.elroVo.DMS");

        /// <summary>
        /// キャビネットパス
        /// </summary>
        private string m_cabinetPath;

        /// <summary>
        /// 操作対象がabox - データかどうか
        /// </summary>
        private bool? m_isABox;

        /// <summary>属性定義情報保持</summary>
        private CDtCabinetItemPropertyDefinition m_propertyDescriptions;

        /// <summary>キャビネット属性情報保持</summary>
        private IList<CDtItemProperty> m_cabinetProperties;

        /// <summary>
        /// GetItemPropertyDefinitionで「m_propertyDescriptions」にロックをかけるためのクラス
        /// </summary>
        private object m_lockObjOfPropertyDescriptions = new Object();

        /// <summary>
        /// GetCabinetPropertiesで「m_cabinetProperties」へのアクセスにロックをかけるためのクラス
        /// </summary>
        private object lockObjOfCabinetProperties = new Object();

        /// <summary>
        /// ファイルシステム変更監視初期化フラグ
        /// </summary>
        private bool m_isInitFileSystemWatcher = false;

        /// <summary>
        /// 用語集リソース辞書
        /// </summary>
        private static ResourceDictionary s_glossaryResourceDic = null;

        /// <summary>
        /// 用語集リソース辞書を読込する時のロック用オブジェクト
        /// </summary>
        private static object s_glLoadLock = new object();

        #endregion

        #region コンストラクタ

        /// <summary>
        /// デフォルトのライブラリ環境設定<br/>
        /// 拡張属性：フォルダー
        /// </summary>
        public CDtLibrarySettings()
        {
            //ケイパビリティ情報の初期化
            this.CabinetCapability = new CDtCabinetCapability();

            //チェックアウトチェックイン管理の有無
            this.CabinetCapability.CheckinManagement = false;

            //チェックアウトの有無
            this.CabinetCapability.RequireCheckout = false;

            //履歴管理の有無
            this.CabinetCapability.HistoryManagement = DtHistoryManagementType.NONE;

            //ライセンス管理の有無
            this.CabinetCapability.LicenseManagement = true;

            //追加機能認証の有無
            this.CabinetCapability.AuthorizedFunction = false;

            //ファイルへの直接参照機能の有無
            this.CabinetCapability.FileDirectReference = true;

            //異なるIPアドレス環境のサポート
            this.CabinetCapability.AcceptIPAddress = true;

            //Locationの大文字小文字を無視するかの設定
            this.CabinetCapability.LocationIgnorecase = true;

            //Locationの相対パスを利用するかの設定
            this.CabinetCapability.AcceptLocationSharing = true;

            //プロパティ項目のセット
            this.CabinetCapability.PropertySet = DtPropertySet.None;

            // フォルダーのカラー管理
            this.CabinetCapability.FolderColorManagement = false;

            // ごみ箱機能
            this.CabinetCapability.RecycleBinManagement = false;

            // 注釈文字列の管理
            this.CabinetCapability.AnnotationStringManagement = false;

            // 要求できるアイテムの最大数
            this.CabinetCapability.ItemListMaxCount = 5000;

            // サムネイル機能をサポートの有無
            this.CabinetCapability.ThumbnailManagement = DtAccessibility.Gettable;

            // ログオンユーザー名の参照機能の有無
            this.CabinetCapability.ViewLogOnUserName = false;

            //簡易検索対応
            this.CabinetCapability.CanSimpleSearch = true;

            //属性検索対応
            this.CabinetCapability.CanAttributeSearch = true;

            //ファイルシステム変更通知対応
            this.CabinetCapability.CanFileSystemWatcher = true;

            //ポーリング対応
            this.CabinetCapability.CanPolling = true;

            //完全削除機能
            this.CabinetCapability.CompleteDeleteManagement = false;
        }

        /// <summary>
        /// デストラクタ
        /// </summary>
        ~CDtLibrarySettings()
        {
            // This runs only when the garbage collector finalizes the instance, so an opened
            // cabinet file can stay open until then. The null test covers a CabinetPath that was
            // never set.
            if ((null != m_cabinetIwz) && (m_cabinetIwz.IsFileOpened))
            {
                m_cabinetIwz.CloseFile();
            }
        }

        #endregion

        #region プロパティ

        /// <summary>
        /// 対象キャビネットのケイパビリティ情報 (固定)
        /// </summary>
        public CDtCabinetCapability CabinetCapability { set; get; }

        /// <summary>
        /// キャビネットのパス<br/>
        /// トランザクションで指定されたファイルシステムのパス
        /// </summary>
        public string CabinetPath
        {
            // Example: a value whose converted form ends in '//' loses every trailing slash, while
            // a value ending in ':/' keeps that slash so that a drive root stays a root.
            set
            {
                //末尾の「/」文字群を削除
                string cabinetPath = CDtCommonFunctions.ReplaceSlashFromEn(value);
                if (!cabinetPath.EndsWith(":/", StringComparison.OrdinalIgnoreCase))
                {
                    cabinetPath = cabinetPath.TrimEnd('/');
                }

                // LocationStringをキャビネットのパスに直す
                string cabinetPathConv = CDtItemTransfer.GetAbsoluteFilePath(cabinetPath);

                // After trimming, only a path ending in ':/' still ends with '/', so every other
                // path gets a directory separator before the file name is appended.
                if (!cabinetPath.EndsWith("/", StringComparison.OrdinalIgnoreCase))
                {
                    cabinetPathConv += Path.DirectorySeparatorChar;
                }

                // The result is the full path of the cabinet file inside the cabinet folder, and
                // it is passed to the new CDtPropertyDefinableCabinetIwz.
                cabinetPathConv += CDtPropertyDefinableCabinetIwz.IWZC_FILE_NAME;

                m_cabinetIwz = new CDtPropertyDefinableCabinetIwz(cabinetPathConv, GetType());

                // 用語集リソースの設定を行う
                m_cabinetIwz.SetGlossaryResourceDictionary(GlossaryResourceDic);

                // The trimmed, slash-converted form is stored, so the getter returns it rather
                // than the caller's value. Nothing is stored if GetAbsoluteFilePath threw above.
                m_cabinetPath = cabinetPath;
            }
            get { return this.m_cabinetPath; }
        }

        /// <summary>
        /// キャビネットｉｗｕファイルが隠しファイルかどうか<br/>
        /// IsIwuHiddenBreakが有効な場合は常にtrueを返却する。
        /// </summary>
        public bool IsIwuHidden
        {
            get
            {
                // When the handler-wide IsIwuHiddenBreak flag is true, the file's attribute is not
                // read at all.
                if (CDtProtocolHandlerFax.IsIwuHiddenBreak == true)
                {
                    return true;
                }
                // This needs m_cabinetIwz, which exists only after CabinetPath has been set.
                return m_cabinetIwz.IsHidden;
            }
        }

        /// <summary>
        /// 操作対象(キャビネットのパス) がabox - データかどうか
        /// </summary>
        /// <value>ABOXの場合true</value>
        public bool IsABox
        {
            get
            {
                // A result is cached only when the check below completes. The exception paths
                // return false without caching, so the next read checks again.
                if (m_isABox.HasValue)
                {
                    return (bool)m_isABox;
                }

                try
                {
                    // Fileにhiddenがついている状態で上書きするとhiddenが外されてしまう対策であり
                    if (IsIwuHidden)
                    {
                        // A hidden file is treated as not aBox without touching its attributes,
                        // and that answer is cached.
                        m_isABox = false;
                    }
                    else
                    {
                        System.IO.FileAttributes attr1 = System.IO.File.GetAttributes(m_cabinetIwz.FilePath);
                        // This writes Hidden onto the file and does not restore the earlier
                        // attributes, so after a successful check the file stays hidden.
                        System.IO.File.SetAttributes(m_cabinetIwz.FilePath, attr1 | System.IO.FileAttributes.Hidden);

                        // hidden属性が設定できなかった場合はABOXと判定する
                        System.IO.FileAttributes attr2 = System.IO.File.GetAttributes(m_cabinetIwz.FilePath);
                        // Example: if the second read still lacks Hidden, the storage ignored the
                        // write and m_isABox becomes true; if Hidden is present, it becomes false.
                        m_isABox = (attr2 & System.IO.FileAttributes.Hidden) != System.IO.FileAttributes.Hidden;
                    }
                    return (bool)m_isABox;
                }
                catch (ArgumentException)
                {
                }
                catch (IOException)
                {
                }
                catch (NotSupportedException)
                {
                }
                catch (UnauthorizedAccessException)
                {
                }
                // Each of the four caught exceptions leads here and reports false.
                return false;
            }
        }

        /// <summary>
        /// キャビネットのプロパティ定義情報<br/>
        /// 
        /// <para>未取得の場合はキャビネットから取得する</para>
        /// </summary>
        internal CDtCabinetItemPropertyDefinition PropertyDefinition
        {
            get
            {
                // The null test is outside the lock, so concurrent first reads can each reload the
                // definitions; each one stores a complete result under the lock.
                if (null == m_propertyDescriptions)
                {
                    GetItemPropertyDefinitions();
                }
                return m_propertyDescriptions;
            }
        }

        /// <summary>
        /// キャビネット全体の属性名一覧の取得
        /// </summary>
        internal IList<CDtItemProperty> CabinetProperties
        {
            get
            {
                // The properties are loaded only when none are cached yet. A later change to the
                // cabinet is picked up only through GetCabinetProperties or
                // UpdateCabinetProperties.
                CheckCabinetExists();
                return this.m_cabinetProperties;
            }
        }

        /// <summary>
        /// DBManagerライブラリ設定用　Keyプロパティ情報
        /// </summary>
        internal string LibraryKeyForDBManager { set; get; }

        /// <summary>
        /// DBManagerライブラリ設定用　タイプ（file、abox）パス情報
        /// </summary>
        internal string LibraryTypeForDBManager { set; get; }
        #endregion
        #region メソッド
        /// <summary>
        /// キャビネットのプロパティ情報の取得
        /// </summary>
        /// <returns>『キャビネット』から取得した結果一覧</returns>
        internal virtual IList<CDtItemProperty> GetCabinetProperties()
        {
            // The first call loads the cabinet file; later calls reset the property description
            // node of the loaded file before reading it again.
            if (!m_cabinetIwz.IsLoaded)
            {
                m_cabinetIwz.Load();
            }
            else
            {
                m_cabinetIwz.InitializePropertyDescriptionNode();
            }
            IList<CDtItemProperty> cabinetProperties = m_cabinetIwz.GetCabinetProperties();
            lock (lockObjOfCabinetProperties)
            {
                // The lock covers only the assignment. The return below reads the field again, so
                // it can return a value that another thread stored in the meantime.
                m_cabinetProperties = cabinetProperties;
            }
            return m_cabinetProperties;
        }

        /// <summary>
        /// 導入機能固有属性の取得
        /// </summary>
        /// <returns>導入機能固有情報</returns>
        internal virtual IList<CDtItemProperty> GetExtensionItemProperties()
        {
            // This reloads the definitions every time instead of using the cached
            // PropertyDefinition, and it refreshes that cache as a side effect.
            return GetItemPropertyDefinitions().ExtensionProperties;
        }

        /// <summary>
        /// キャビネットのプロパティ情報を更新する
        /// </summary>
        /// <param name="i_requestingProperties">キャビネットＩＷＵへ書き込むプロパティ情報</param>
        internal virtual void UpdateCabinetProperties(IList<CDtItemProperty> i_requestingProperties)
        {
            // Both validations run before anything is written to the cabinet file.
            CDtArgumentValidator.ValidateArgument(i_requestingProperties);
            CDtArgumentValidator.ValidateDateTimeArgument(i_requestingProperties);
            m_cabinetIwz.SetCabinetProperty(i_requestingProperties);
            // The file is saved before the reload, so the refreshed m_cabinetProperties reflects
            // what is on disk.
            m_cabinetIwz.Save();
            GetCabinetProperties();
        }

        /// <summary>
        /// プロパティ情報の取得
        /// </summary>
        /// <returns>各項目のプロパティ情報</returns>
        internal virtual CDtCabinetItemPropertyDefinition GetItemPropertyDefinitions()
        {
            // 『プロパティ情報』の取得
            if (!m_cabinetIwz.IsLoaded)
            {
                m_cabinetIwz.Load();
            }
            else
            {
                m_cabinetIwz.InitializePropertyDescriptionNode();
            }
            // This follows the same load-or-reset rule as GetCabinetProperties, so every call
            // rereads the definitions from the file.
            CDtCabinetItemPropertyDefinition propDesc = m_cabinetIwz.GetPropertyDescriptions();
            lock (m_lockObjOfPropertyDescriptions)
            {
                m_propertyDescriptions = propDesc;
            }
            return m_propertyDescriptions;
        }

        /// <summary>
        /// 属性情報の整合性確認
        /// </summary>
        internal void CheckCabinetExists()
        {
            // The properties are loaded once; after that the cached list is kept until
            // GetCabinetProperties runs again.
            if (this.m_cabinetProperties == null)
            {
                this.GetCabinetProperties();
            }
        }

        /// <summary>
        /// キャビネットのパスにアイテムパスが含まれているか
        /// </summary>
        /// <param name="itemPath">アイテムパス</param>
        /// <returns>キャビネットに含まれているか</returns>
        internal bool isCabinetItem(string itemPath)
        {
            string iPathString = CDtCommonFunctions.ReplaceSlashFromEn(itemPath);
            string cPathString = CDtCommonFunctions.ReplaceSlashFromEn(CDtItemTransfer.GetAbsoluteFilePath(CabinetPath));
            // This is a case-insensitive prefix match of the two slash-converted strings. The
            // cabinet side goes through GetAbsoluteFilePath first, so CabinetPath must be set and
            // must be a well-formed URI.
            return iPathString.StartsWith(cPathString, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// 用語集リソース辞書
        /// </summary>
        internal static ResourceDictionary GlossaryResourceDic
        {
            get
            {
                // The outer test skips the lock once the dictionary exists; the inner test stops a
                // thread that was waiting on the lock from loading it a second time.
                if (null == s_glossaryResourceDic)
                {
                    lock (s_glLoadLock)
                    {
                        if (null == s_glossaryResourceDic)
                        {
                            s_glossaryResourceDic = new ResourceDictionary();
                            // The dictionary is static, so this single load serves every instance.
                            UiUTIL.CDtGlossaryHelper.AddGlossaryResource(s_glossaryResourceDic.MergedDictionaries, GLOSSARY_RESOURCE_NAME);
                        }
                    }
                }
                return s_glossaryResourceDic;
            }
        }

        /// <summary>
        /// glossaryResourceDicからGlIdに対応するデータを取得
        /// </summary>
        /// <param name="i_glId">glId</param>
        internal static string GetGlossaryDicValue(string i_glId)
        {
            if (null == i_glId)
            {
                // A null id throws instead of being looked up.
                throw CDtDMSException.NewInstance("GetGlossaryDicValue:Argument parameter is null");
            }

            // The ResourceDictionary indexer returns null for a missing key, so an unknown id
            // comes back unchanged.
            if (null == GlossaryResourceDic[i_glId])
            {
                // 該当なしの場合はglIdをそのまま返す
                return i_glId;
            }

            // The lookup is repeated here; a value that is not a string yields null through the as
            // cast.
            return GlossaryResourceDic[i_glId] as string;
        }
        #endregion

        #region ファイルシステム
        /// <summary>
        /// ファイルシステム変更通知設定を行う
        /// </summary>
        internal void SetCanFileSystemWatcher()
        {
            // This runs once per instance. The flag is set even when detection fails, so a failed
            // detection is not retried.
            if (!this.m_isInitFileSystemWatcher)
            {
                // This needs CabinetPath to be set, because the file-system name is looked up from
                // the cabinet's location.
                CDtFileSystemData fsData = CDtCommonFunctions.GetFileSystemName(CabinetPath);
                if (null == fsData)
                {
                    this.m_logger.LogWarning("CanFileSystemWatcher = false. [GetFileSystemName is failed]");
                    this.CabinetCapability.CanFileSystemWatcher = false;
                }
                else
                {
                    // Only the name in EVENT_NOTIFY_FILESYSTEM_NAME, compared ignoring case, keeps
                    // notifications on; any other name turns off the constructor's default of
                    // true.
                    if (CDtCommonFunctions.EVENT_NOTIFY_FILESYSTEM_NAME.Equals(fsData.FileSystemName, StringComparison.OrdinalIgnoreCase))
                    {
                        this.CabinetCapability.CanFileSystemWatcher = true;
                    }
                    else
                    {
                        this.m_logger.LogWarning("CanFileSystemWatcher = false. [FileSystemName isn't {0}]", CDtCommonFunctions.EVENT_NOTIFY_FILESYSTEM_NAME);
                        this.CabinetCapability.CanFileSystemWatcher = false;
                    }
                }
                this.m_isInitFileSystemWatcher = true;
            }
        }
        #endregion
    }
}
