/*
 * Describes one network-drive cabinet: which features it supports, where it lives, and the cabinet
 * and item property definitions kept in a per-cabinet .iwu file under local app data. The
 * constructor builds the capability set from CabinetCapability.xml, or from built-in defaults when
 * that file is missing or unreadable. Setting CabinetPath picks the .iwu file and reads the search
 * option, so Mode must be set before CabinetPath. After that, the property getters load the .iwu
 * contents lazily and cache them in fields whose assignments are guarded by locks. The glossary
 * dictionary is static and shared by all instances.
 */
using System.Xml.Serialization;
using System.Windows;

using System;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.SMB.IwzToolkit;
using System.Reflection;
using System.Collections.Generic;
using Selnevel.elroVo.DMS.DBManager.DAO.SMB.ProtocolHandler;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.Utility;
using Selnevel.elroVo.DMS.Utility.IwzToolkit;
using Selnevel.iW.Common.Library.Log;
using System.IO;
using Selnevel.iW.Common.Library.Data;
using System.Threading;
using Selnevel.elroVo.DMS.DBManager.Utility;

namespace Selnevel.elroVo.DMS.SMB
{
    /// <summary>
    /// Folder cabinetの環境を表現します．
    /// </summary>
    internal class CDtNetworkDriveCabinetEnvironment : IDisposable
    {

        #region 定数

        /// <summary>
        /// Shared, locale-neutral location of the capability file, resolved once when the type is
        /// initialised; it is not per cabinet.
        /// </summary>
        internal static readonly string CAPABILITY_CONFIG_XML_PATH = CIwAppEnvironment.GetCommonAppDataPath("Plugin\\SMB", LocaleType.Neutral) + Path.DirectorySeparatorChar + "CabinetCapability.xml";
        internal const string GLOSSARY_RESOURCE_NAME = "gl_elrovo_plugin_smb.xaml";

        #endregion

        #region メンバ変数

        private static readonly CIwLogger s_logger = CIwLogManager.GetLogger("tocolHandlerSMB");

        /// <summary>
        /// Stays "0" unless the library settings for this cabinet give a "SearchOption" value when
        /// CabinetPath is set.
        /// </summary>
        private string m_searchOption = "0";

        /// <summary>
        /// Network Cabinetのパス
        /// </summary>
        private string m_CabinetPath;
        /// <summary>
        /// CabinetのIwzファイルを操作するクラス
        /// </summary>
        private CDtPropertyDefinableCabinetIwz m_CabinetIwz;
        /// <summary>
        /// CabinetのpluginConfigファイルのパス
        /// </summary>
        private string m_capabilityConfigFilePath;
        /// <summary>
        /// Iwzに記述されている属性定義
        /// </summary>
        private CDtCabinetItemPropertyDefinition m_propertyDescriptions;
        /// <summary>
        /// Cabinetに記述されているプロパティ一覧
        /// </summary>
        private IList<CDtItemProperty> m_cabinetProperties;
        /// <summary>
        /// Cabinetに記述されている属性定義を使用するためのロックオブジェクト
        /// </summary>
        private object lockObjOfPropertyDescriptions = new object();
        /// <summary>
        /// Cabinetに記述されているプロパティを使用するためのロックオブジェクト
        /// </summary>
        private object lockObjOfCabinetProperties = new object();
        /// <summary>
        /// Cabinetの環境がファイルシステムがFAT32かどうか
        /// </summary>
        private bool m_isFat32;
        /// <summary>
        /// DB検索なのか、直接リストを扱う検索なのか
        /// </summary>
        private CDtCustomDBManager m_dbm;

        #endregion

        /// <summary>
        /// コンストラクタ
        /// Capability設定ファイル(CabinetCapability.xml)が読み込めればその内容を利用し、
        /// 読み込めない場合は既定値を設定します．
        /// </summary>
        public CDtNetworkDriveCabinetEnvironment()
        {
            // A fresh capability object is created first so that the default branch below has an
            // instance to fill in.
            this.CabinetCapability = new CDtCabinetCapability();
            // Null means the file is absent, or it failed to load and the error was logged; both
            // cases fall through to the defaults.
            CDtXmlSerializableDictionary setting = this.TryLoadConfig();
            // Default capability set, used when no valid config file exists: checkout, history,
            // licensing and recycle-bin management are off, simple and attribute search are on,
            // and item lists are capped at 5000 entries.
            if (setting == null)
            {
                this.CabinetCapability.CheckinManagement = false;
                this.CabinetCapability.RequireCheckout = false;
                this.CabinetCapability.HistoryManagement = DtHistoryManagementType.NONE;
                this.CabinetCapability.LicenseManagement = false;
                this.CabinetCapability.AuthorizedFunction = false;
                this.CabinetCapability.FileDirectReference = true;
                this.CabinetCapability.AcceptIPAddress = true;
                this.CabinetCapability.LocationIgnorecase = true;
                this.CabinetCapability.AcceptLocationSharing = true;
                this.CabinetCapability.PropertySet = DtPropertySet.Local;
                this.CabinetCapability.FolderColorManagement = false;
                this.CabinetCapability.RecycleBinManagement = false;
                this.CabinetCapability.AnnotationStringManagement = false;
                this.CabinetCapability.ItemListMaxCount = 5000;
                this.CabinetCapability.ThumbnailManagement = DtAccessibility.Gettable;
                this.CabinetCapability.ViewLogOnUserName = false;
                this.CabinetCapability.CanSimpleSearch = true;
                this.CabinetCapability.CanAttributeSearch = true;
                this.CabinetCapability.CanFileSystemWatcher = true;
            }
            else
            {
                // Replaces the default instance with one built entirely from the deserialized
                // dictionary.
                this.CabinetCapability = new CDtCabinetCapability(setting);
            }
            // Created uninitialised; the DBManager getter calls Intialize with the cabinet path
            // when the manager reports it cannot use or search DB data.
            this.m_dbm = new CDtCustomDBManager();

            // レシーバ削除サイズ
            int delsize = CDtDBManagerUtility.GetDetailData().RecyclerDeleteSize;
            // Always applied last, so the configured detail setting overrides any recycler delete
            // size from the XML or the defaults.
            this.CabinetCapability.RecyclerDeleteSize = delsize;
        }

        /// <summary>
        /// 読込Config設定値取得
        /// </summary>
        private CDtXmlSerializableDictionary TryLoadConfig()
        {
            // The path is resolved lazily from the shared constant on the first call.
            if (m_capabilityConfigFilePath == null)
            {
                m_capabilityConfigFilePath = CAPABILITY_CONFIG_XML_PATH;
            }

            if (String.IsNullOrEmpty(m_capabilityConfigFilePath))
            {
                return null;
            }

            try
            {
                return loadCapability(m_capabilityConfigFilePath);
            }
            catch (CDtDMSException ex)
            {
                s_logger.LogErrorException(ex);
                // Clearing the path to empty makes every later call return null at the
                // IsNullOrEmpty check without trying the broken file again.
                m_capabilityConfigFilePath = string.Empty;
                return null;
            }
        }

        /// <summary>
        /// CabinetCapability.xmlの読込
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        private static CDtXmlSerializableDictionary loadCapability(string filePath)
        {
            // A missing file is not an error: it returns null, and the caller then applies the
            // defaults.
            if (!File.Exists(filePath))
            {
                return null;
            }

            CDtXmlSerializableDictionary capability = null;
            XmlSerializer serializer = new XmlSerializer(typeof(CDtXmlSerializableDictionary));
            try
            {
                // Opened read-only with FileShare.Read so that other readers of the same file are
                // not blocked; any deserialization failure is wrapped in a CDtDMSException.
                using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    capability = (CDtXmlSerializableDictionary)serializer.Deserialize(fs);
                    fs.Close();
                }
            }
            catch (System.Exception ex)
            {
                throw CDtDMSException.NewInstance("Couldnt load file. You have to make sure this file format is correct. [" + filePath + "]", ex);
            }

            try
            {
                // Building a CDtCabinetCapability from the dictionary also serves as a validity
                // check: if required entries are missing, the constructor throws, and the
                // exception is reported as a missing definition.
                s_logger.LogComment(2, "loaded template. [{0}]", new CDtCabinetCapability(capability).ToString());
            }
            catch (System.Exception e)
            {
                throw CDtDMSException.NewInstance("Couldnt load file. You have to add MUST Capability's Definition. [" + filePath + "]", e);
            }

            return capability;
        }

        /// <summary>
        /// CDtNetworkDriveCabinetEnvironmentデストラクタ
        /// </summary>
        ~CDtNetworkDriveCabinetEnvironment()
        {
            // Runs only when Dispose has not suppressed finalization; it closes the .iwu file only
            // if one was created and is still open.
            if (this.m_CabinetIwz != null && this.m_CabinetIwz.IsFileOpened)
            {
                this.m_CabinetIwz.CloseFile();
            }
        }

        #region プロパティ

        public CDtCabinetCapability CabinetCapability { get; set; }

        /// <summary>
        /// Network Cabinetのパス
        /// </summary>
        public string CabinetPath
        {
            get
            {
                return this.m_CabinetPath;
            }

            set
            {
                // The value must be an absolute URI, or the Uri constructor throws. It is turned
                // into a local path string, and the hash and cache id below are derived from this
                // form.
                string path = CDtCommonFunctions.ReplaceSlashFromEn(CDtCommonFunctions.GetLocalUriString(new Uri(value)));
                // A drive root such as "C:/" keeps its slash; any other path loses its trailing
                // slashes, so "C:/docs/" becomes "C:/docs" and both spellings map to the same .iwu
                // file.
                if (!path.EndsWith(":/", StringComparison.OrdinalIgnoreCase))
                {
                    path = path.TrimEnd('/');
                }

                string iwzPath = CIwAppEnvironment.GetLocalAppDataPath("Plugin\\SMB", LocaleType.Neutral);
                // The file name is the string hash of the upper-cased path plus ".iwu", so paths
                // that differ only in case share one file.
                iwzPath = iwzPath + "\\" + path.ToUpper(System.Globalization.CultureInfo.CurrentCulture).GetHashCode() + ".iwu";

                // The cache id keys the library settings that hold this cabinet's search option.
                string cacheId = CDtCommonFunctions.GetCabinetsHashCode(path);

                // 検索オプションを取得
                CDtDbmLibrarySettings libSetting = CDtDbmSettings.LoadFromOtherThanDBM(cacheId).Library(cacheId);
                // When no library settings exist for this cabinet, the previous search option is
                // kept, which is "0" on a new instance.
                if (libSetting != null)
                {
                    this.m_searchOption = libSetting["SearchOption"];
                }

                // IWU作成
                if (!this.Mode.Equals(1))
                {
                    // The Mode value read here decides the constructor overload: when Mode equals
                    // 1, the one-argument form is used; otherwise false is passed explicitly. Mode
                    // must therefore be set before this setter runs.
                    this.m_CabinetIwz = new CDtPropertyDefinableCabinetIwz(iwzPath, false);
                }
                else
                {
                    this.m_CabinetIwz = new CDtPropertyDefinableCabinetIwz(iwzPath);
                }

                // プロパティ設定
                string entryValue = CDtCommonFunctions.ReplaceSlashFromEn(value);
                // The stored path is built from the raw value, not from the local-URI form used
                // for hashing, but it gets the same trailing-slash rule.
                if (!entryValue.EndsWith(":/", StringComparison.OrdinalIgnoreCase))
                {
                    entryValue = entryValue.TrimEnd('/');
                }
                // Assigned last, so if any earlier step throws, the previous path and .iwu handler
                // remain.
                this.m_CabinetPath = entryValue;
            }
        }

        /// <summary>
        /// Read only by the CabinetPath setter; changing it afterwards has no effect until the path
        /// is set again.
        /// </summary>
        public int Mode{ get;set;}

        #region 取得専用

        /// <summary>
        /// 属性情報。共通属性も含む。GetItemsに設置を変更すると、この属性は廃止。
        /// </summary>
        internal CDtCabinetItemPropertyDefinition PropertyDefinition
        {
            get
            {
                // Lazy load: the first access reads the .iwu file through
                // GetItemPropertyDefinitions, and later reads return the cached object.
                if (this.m_propertyDescriptions == null)
                {
                    this.GetItemPropertyDefinitions();
                }
                return this.m_propertyDescriptions;
            }
        }

        /// <summary>
        /// 現在の拡張属性の値のリスト。
        /// </summary>
        internal IList<CDtItemProperty> CabinetProperties
        {
            get
            {
                // Loads the values only when the field is still null; after
                // UpdateCabinetProperties the field already holds the refreshed list.
                this.CheckCabinetExists();
                return this.m_cabinetProperties;
            }
        }

        /// <summary>
        /// ファイルシステム判別結果
        /// </summary>
        public bool IsFat32
        {
            get
            {
                return this.m_isFat32;
            }
        }

        /// <summary>
        /// DB検索対応のCabinetであれば。
        /// </summary>
        public CDtCustomDBManager DBManager
        {
            get
            {
                // Reinitialises the manager for the current CabinetPath on each access while it
                // reports that DB data cannot be used or searched.
                if (this.m_dbm == null || !this.m_dbm.CanUseDBData || !this.m_dbm.CanSearchDBData  )
                {
                    m_dbm.Intialize(CabinetPath);
                }
                return this.m_dbm;
            }
        }
        /// <summary>
        /// 検索オプション
        /// </summary>
        public string SearchOption
        {
            get
            {
                return this.m_searchOption;
            }
        }
        #endregion

        #endregion

        #region プロパティ取得メソッド

        /// <summary>
        /// IWZから、属性情報リストを取得します
        /// </summary>
        /// <returns></returns>
        internal virtual IList<CDtItemProperty> GetCabinetProperties()
        {
            // The .iwu file is read into memory at most once; the file is opened only for that
            // load and closed in finally, even if loading throws.
            if (!m_CabinetIwz.IsLoaded)
            {
                m_CabinetIwz.OpenFile(DtIwzFileOpenMode.Read);
                try
                {
                    m_CabinetIwz.LoadToMemory();
                }
                finally
                {
                    m_CabinetIwz.CloseFile();
                }
            }

            // Fetched outside the lock so that the lock covers only the assignment of the cached
            // field.
            IList<CDtItemProperty> tmpCabinetProperties = m_CabinetIwz.GetCabinetProperties();

            lock (lockObjOfCabinetProperties)
            {
                this.m_cabinetProperties = tmpCabinetProperties;
            }

            return m_cabinetProperties;
        }

        /// <summary>
        /// 拡張プロパティ定義リストを返します。
        /// </summary>
        internal virtual IList<CDtItemProperty> GetExtensionItemProperties()
        {
            return this.GetItemPropertyDefinitions().ExtensionProperties;
        }

        #endregion

        #region プロパティ更新メソッド

        /// <summary>
        /// Cabinetのプロパティを更新する
        /// </summary>
        /// <param name="i_requestingProperties"></param>
        internal virtual void UpdateCabinetProperties(IList<CDtItemProperty> i_requestingProperties)
        {
            // Both validators run before anything is changed, so invalid input leaves both the
            // memory copy and the file as they were.
            CDtArgumentValidator.ValidateArgument(i_requestingProperties);
            CDtArgumentValidator.ValidateDateTimeArgument(i_requestingProperties);

            // The in-memory copy is changed first; SaveToFile then writes the whole loaded content
            // back while the file is open for writing.
            this.m_CabinetIwz.SetCabinetProperty(i_requestingProperties);
            this.m_CabinetIwz.OpenFile(DtIwzFileOpenMode.Write);
            try
            {
                this.m_CabinetIwz.SaveToFile();
            }
            finally
            {
                this.m_CabinetIwz.CloseFile();
            }

            // Reads the properties back from the in-memory model to refresh m_cabinetProperties,
            // so CabinetProperties shows the new values.
            this.GetCabinetProperties();
        }

        #endregion

        #region IWZ操作

        /// <summary>
        /// Iwzから属性情報を取得
        /// </summary>
        /// <returns></returns>
        internal virtual CDtCabinetItemPropertyDefinition GetItemPropertyDefinitions()
        {
            // Same single-load pattern as GetCabinetProperties, and both share the loaded model,
            // so whichever method runs first does the file read.
            if (!this.m_CabinetIwz.IsLoaded)
            {
                this.m_CabinetIwz.OpenFile(DtIwzFileOpenMode.Read);
                try
                {
                    this.m_CabinetIwz.LoadToMemory();
                }
                finally
                {
                    this.m_CabinetIwz.CloseFile();
                }
            }

            // Each call refreshes the cache, so this method always assigns m_propertyDescriptions,
            // while the PropertyDefinition getter only calls it when the cache is null.
            CDtCabinetItemPropertyDefinition tmpPropertyDescriptions = this.m_CabinetIwz.GetPropertyDescriptions();

            lock (lockObjOfPropertyDescriptions)
            {
                this.m_propertyDescriptions = tmpPropertyDescriptions;
            }

            return this.m_propertyDescriptions;
        }

        #endregion

        #region その他

        /// <summary>
        /// Cabinetに属性情報と拡張属性情報を取得・読み込みする
        /// </summary>
        internal void CheckCabinetExists()
        {
            // A null check without a lock: two threads may both load, and the later assignment
            // under the lock wins.
            if (this.m_cabinetProperties == null)
            {
                this.GetCabinetProperties();
            }
        }

        #endregion

        #region 補助

        /// <summary>
        /// 新規iwu作成
        /// </summary>
        /// <returns></returns>
        internal bool tryCraeteNewIwu()
        {
            // Returns true only if CreateNewIwz succeeds; after a failure it still returns false
            // even when the leftover file is deleted.
            bool result = false;
            try
            {
                m_CabinetIwz.CreateNewIwz();
                result = true;
            }
            catch (System.Exception ex)
            {
                s_logger.LogComment(2, "Ignore Exception : method={0} : ex={1} : message={2}", MethodBase.GetCurrentMethod().Name,ex.GetType().Name,ex.Message);
                // Up to 10 delete attempts with a 500 ms pause after each failure, about 5 seconds
                // at most. The loop stops at the first delete that succeeds, and if all attempts
                // fail the file is left in place.
                for (int i = 0; i < 10; i++)
                {
                    try
                    {
                        File.Delete(m_CabinetIwz.FilePath);
                        break;
                    }
                    catch (System.Exception e)
                    {
                        Thread.Sleep(500);
                        s_logger.LogComment(2, "iwu clear failed. : method={0} : ex={1} : message={2}", MethodBase.GetCurrentMethod().Name, e.GetType().Name, e.Message);
                    }
                }
            }
            return result;
        }

        #endregion

        #region Glossary関連
        /// <summary>
        /// Glossaryリソースファイル登録時のロックオブジェクト
        /// </summary>
        private static object s_glLoadLock = new object();

        /// <summary>
        /// Glossaryリソースファイルの外部ファイルの取得メソッドを実装しているため必要
        /// </summary>
        internal static ResourceDictionary GlossaryResourceDic
        {
            get
            {
                // Double-checked locking: the outer check skips the lock once the dictionary is
                // loaded, and the inner check stops two threads that both passed the outer check
                // from loading it twice.
                if (s_glossaryResourceDic == null)
                {
                    lock (s_glLoadLock)
                    {
                        if (s_glossaryResourceDic == null)
                        {
                            // Shared by every instance; it is loaded once per process from the
                            // named XAML resource.
                            s_glossaryResourceDic = CDtPluginGlossary.Instance.GetGlossaryResource(GLOSSARY_RESOURCE_NAME);
                        }
                   }
                }
                return s_glossaryResourceDic;
            }
        }
        private static System.Windows.ResourceDictionary s_glossaryResourceDic = null;

        /// <summary>
        /// c.f CDtPluginGlossary
        /// </summary>
        /// <param name="i_glId"></param>
        /// <returns></returns>
        internal static string GetGlossaryDicValue(string i_glId)
        {
            if (i_glId == null)
            {
                throw CDtDMSException.NewInstance("GetGlossaryDicValue:Argument parameter is null");
            }
            // A key that is not in the dictionary returns the id itself, so callers always get
            // displayable text instead of null.
            if (GlossaryResourceDic[i_glId] == null)
            {
                return i_glId;
            }
            // A value that exists but is not a string becomes null through the as cast.
            return GlossaryResourceDic[i_glId] as System.String;
        }

        #endregion

        #region ファイルシステム監視

        /// <summary>
        /// ファイルシステム監視用の初期化用メソッド
        /// FileSystem::NTFSだった場合、FileSystemWatcherを有効にする
        /// </summary>
        internal void SetCanFileSystemWatcher()
        {
            // Runs its check only once per instance; later calls leave CanFileSystemWatcher as it
            // was set by the first call.
            if (!m_isInitFileSystemWatcher)
            {
                //このCabinetのドライブのファイルシステムを取得する。
                CDtFileSystemData data = CDtCommonFunctions.GetFileSystemName(CabinetPath);
                // If the file system of the cabinet's drive cannot be found out, watching is
                // turned off instead of being guessed.
                if (data == null)
                {
                    s_logger.LogWarning("CanFileSystemWatcher = false. [GetFileSystemName is failed]");
                    this.CabinetCapability.CanFileSystemWatcher = false;
                }
                else
                {
                    //ファイルシステムが"NTFS"だったら、FileSystemWatcherを有効にする
                    if (CDtCommonFunctions.EVENT_NOTIFY_FILESYSTEM_NAME.Equals(data.FileSystemName, StringComparison.OrdinalIgnoreCase))
                    {
                        // Watching is enabled only when the name matches
                        // EVENT_NOTIFY_FILESYSTEM_NAME, compared without regard to case.
                        this.CabinetCapability.CanFileSystemWatcher = true;
                    }
                    else
                    {
                        //ローカルフラグ
                        if (CDtCommonFunctions.FILESYSTEM_NAME_FAT32.Equals(data.FileSystemName, StringComparison.OrdinalIgnoreCase))
                        {
                            // IsFat32 is only ever set here, so it stays false until
                            // SetCanFileSystemWatcher has run on a FAT32 drive.
                            this.m_isFat32 = true;
                        }
                        s_logger.LogWarning("CanFileSystemWatcher = false. [FileSystemName isn't {0}]", CDtCommonFunctions.EVENT_NOTIFY_FILESYSTEM_NAME);
                        this.CabinetCapability.CanFileSystemWatcher = false;
                    }
                }
                // Set on every path through the block, including the failure path, so a failed
                // lookup is not retried.
                this.m_isInitFileSystemWatcher = true;
            }
        }

        /// <summary>
        /// ファイルシステム監視の初期化済フラグ
        /// </summary>
        private bool m_isInitFileSystemWatcher = false;

        #endregion

        #region for Dispose Patern

        /// <summary>
        /// 処理済フラグ。
        /// </summary>
        private bool m_disposed = false;


        // Dispose(bool disposing) executes in two distinct scenarios.
        // If disposing equals true, the method has been called directly
        // or indirectly by a user's code. Managed and unmanaged resources
        // can be disposed.
        // If disposing equals false, the method has been called by the
        // runtime from inside the finalizer and you should not reference
        // other objects. Only unmanaged resources can be disposed.
        protected virtual void Dispose(bool disposing)
        {
            // Check to see if Dispose has already been called.
            if (!this.m_disposed)
            {

                // The flag is set before any resources are released, so a second Dispose call does
                // nothing.
                m_disposed = true;

                // If disposing equals true, dispose all managed
                // and unmanaged resources.
                if (disposing)
                {

                    // Only the DB manager is released here; the .iwu file is closed by the
                    // finalizer instead.
                    if (m_dbm != null)
                        m_dbm.Dispose();

                }
            }
        }
        /// <summary>
        /// 呼び出し側が接続情報を殺す。
        /// </summary>
        public void Dispose()
        {
            // Dispose of the managed and unmanaged resources in this instance.
            Dispose(true);

            // Take yourself off of the finalization queue
            // to prevent finalization code for this object
            // from executing a second time.
            GC.SuppressFinalize(this);
        }
        #endregion

    }
}
