/*
 * Manages fax libraries as a singleton on top of CDtLibraryManager, keeping its cabinet
 * definitions in Cabinets/FaxCabinets.xml under the local app-data DMS folder, with at most one
 * registration. Creating, updating and removing a library first changes the cabinet definition
 * through base-class helpers. If that step fails, a system-error message box is shown and the
 * method returns null or false. Afterwards, DB-manager settings and notification providers are set
 * up or torn down, and failures there are only logged. The class also keeps a list of crawl
 * notifications that callers register and clear, starts diff crawls, and wraps every connection
 * manager it creates in CDtFaxConnectionManagerWrapper.
 */
#pragma warning disable 1591

using System;
using System.Windows;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.Utility;
using Selnevel.elroVo.DMS.DBManager.Utility;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.Utility;
using Selnevel.elroVo.DMS.Utility.DBManager.Fax;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.DMS {
    /// <summary>
    ///
    /// </summary>
    public class CDtFaxLibraryManager : CDtLibraryManager {

        #region インスタンス変数

        /// <summary>
        /// Created by the first GetFaxInstance call and returned by every later one.
        /// </summary>
        private static CDtFaxLibraryManager s_faxLibraryManager = null;

        /// <summary>ロガー</summary>
        private CIwLogger m_logger = CIwLogManager.GetLogger("DMS");

        #endregion インスタンス変数

        #region 定数

        /// <summary>FaxCabinets.xml で登録できる最大数</summary>
        internal readonly int ELROVO_MAX_FAX_LIBRARY_RESIST_COUNT = 1;

        #endregion 定数

        internal override string CabinetsXmlFilePath => m_cabinetsXmlFilePath;
        /// <summary>
        /// With a limit of 1, the base class is told only one fax library may be registered.
        /// </summary>
        internal override int LibraryMaxRegistCount => ELROVO_MAX_FAX_LIBRARY_RESIST_COUNT;

        /// <summary>
        /// Taken only around the cabinet XML save in CreateLibrary.
        /// </summary>
        private object lockObj = new object();

        /// <summary>
        /// Level passed to LogComment when FaxPlugin.xml is not found.
        /// </summary>
        private uint LOG_LEVEL = 1;

        private string m_cabinetsXmlFilePath;

        /// <summary>
        /// Protected so instances come from GetFaxInstance; the path is fixed at construction and
        /// reaches the base class through CabinetsXmlFilePath.
        /// </summary>
        protected CDtFaxLibraryManager() {
            this.m_cabinetsXmlFilePath = CIwAppEnvironment.GetLocalAppDataPath("DMS", LocaleType.Neutral)
                + Path.DirectorySeparatorChar + "Cabinets"
                + Path.DirectorySeparatorChar + "FaxCabinets.xml";
        }

        /// <summary>
        /// インスタンスを取得する
        /// </summary>
        public static CDtFaxLibraryManager GetFaxInstance() {
            if (s_faxLibraryManager == null) {
                s_faxLibraryManager = new CDtFaxLibraryManager();
                // Called once right after construction and its result discarded; CreateLibrary and
                // UpdateLibrary call it again for their own use.
                s_faxLibraryManager.GetAccessInfoDataList();
            }

            return s_faxLibraryManager;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="i_parentWindow"></param>
        /// <returns></returns>
        [CDtApiIdAttribute("DLM", "09")]
        public CDtLibraryData CreateLibrary(Window i_parentWindow) {
            // Declared outside the try so the setup loop after it can use the created list.
            IList<CDtLibraryData> releationLibraryList = null;
            try {
                // キャビネット定義ＸＭＬに登録
                var accessInfos = this.GetAccessInfoDataList();
                // With no access info nothing is created, and null is returned without any
                // message.
                if (accessInfos == null || accessInfos.Count == 0) {
                    return null;
                }
                var list = CDtBrowserReservedWords.Instance.GetBrowserReservedWords();
                // Only the first access info is used, matching the registration limit of 1.
                releationLibraryList = CreateLibraryList(accessInfos[0], i_parentWindow, list);
                // A null or empty list returns null with no message and nothing saved.
                if (releationLibraryList == null || releationLibraryList.Count == 0) {
                    return null;
                }

                lock (lockObj) {
                    // キャビネット定義ＸＭＬに登録
                    SaveLibraryData(releationLibraryList, this.CabinetsXmlFilePath);
                }
            } catch (System.Exception ex) {
                CDtLogging.LogErrorException(ex);
                CDtMessageBoxHelper.ShowMessageBox(i_parentWindow, false, "MG_FLV_0019", "FLM000001");
                return null;
            }

            // Each created library gets DB settings and notification providers; a failure for one
            // is logged and the loop continues, so the return value does not show whether setup
            // succeeded.
            foreach (var  relationLibrary in  releationLibraryList)
            {
                // Set before the try so the catch can log it; if the path conversion itself
                // throws, an empty path is logged.
                var localPath = string.Empty;
                try
                {
                    // Library情報クラスからLibraryDbmSettingファイル作成に必要な情報を作成
                    localPath = CDtCommonFunctions.ConvertFromCabinetIdToLocalPath(relationLibrary.LibraryRootPath);
                    // The library ID is read from the local library path and keys both the DB
                    // settings and the notification providers.
                    var libraryId = Selnevel.elroVo.DMS.Utility.IwzToolkit.Fax.CDtCabinetIwz.GetLibraryIdSetting(localPath, null);

                    var libType = CDtDBManagerUtility.GetLibType(relationLibrary.ProtoclolHandlerAssemblyFile);
                    // LibraryDbmSettings設定
                    CDtDBManagerFaxUtility.CreateLibrary(libraryId, localPath, libType);

                    // 差分監視起動
                    CDtDBManagerFaxUtility.StartNotificationProviders(libraryId, localPath);
                }
                catch (System.Exception ex)
                {
                    CDtLogging.LogError("FaxSendLog.JobMonitor Request Error: {0}", localPath);
                    CDtLogging.LogErrorException(ex);
                }
            }
            // Safe to index, since an empty list already returned null above.
            return releationLibraryList[0];
        }


        [CDtApiIdAttribute("DLM", "09")]
        public CDtLibraryData UpdateLibrary(Window i_parentWindow, CDtLibraryData i_libraryData)
        {
            // A null argument returns null before any dialog is shown.
            if (i_libraryData == null)
            {
                return null;
            }
            CDtLibraryData rCopyLibraryData = null;
            try
            {
                var accessInfos = this.GetAccessInfoDataList();
                if (accessInfos == null || accessInfos.Count == 0)
                {
                    return null;
                }
                // Unlike CreateLibrary, the adapter is built here directly, given the same
                // reserved-word list as its name restriction, and run against the parent window;
                // only its first result is used.
                var accessInfoAdapter = CreateAccessInfo(accessInfos[0]);
                var restricts = CDtBrowserReservedWords.Instance.GetBrowserReservedWords();
                accessInfoAdapter.SetNameRestrict(restricts);
                var result = ExecuteAccessInfo(accessInfoAdapter, i_parentWindow);
                if (result == null || result.Count == 0)
                {
                    return null;
                }
                rCopyLibraryData = CreateLibraryData(accessInfos[0], result[0]);
                // The two-argument overload applies the newly built data over the existing library
                // data.
                UpdateLibrary(i_libraryData, rCopyLibraryData);

            }
            catch (System.Exception ex)
            {
                // Failures up to this point are logged, shown with FLM000002, and give null.
                CDtLogging.LogErrorException(ex);
                CDtMessageBoxHelper.ShowMessageBox(i_parentWindow, false, "MG_FLV_0019", "FLM000002");
                return null;
            }

            // After an update only the notification providers are restarted, with no DB-settings
            // creation as in CreateLibrary; failures are logged and the new data is still
            // returned.
            var path = string.Empty;
            try
            {
                // Library情報クラスからLibraryDbmSettingファイル作成に必要な情報を作成
                path = CDtCommonFunctions.ConvertFromCabinetIdToLocalPath(rCopyLibraryData.LibraryRootPath);
                var libraryId = Selnevel.elroVo.DMS.Utility.IwzToolkit.Fax.CDtCabinetIwz.GetLibraryIdSetting(path, null);

                // コネクト
                CDtDBManagerFaxUtility.StartNotificationProviders(libraryId, path);
            }
            catch (System.Exception ex)
            {
                CDtLogging.LogError("FaxSendLog.JobMonitor Request Error: {0}", path);
                CDtLogging.LogErrorException(ex);
            }

            return rCopyLibraryData;
        }



        /// <summary>
        /// 
        /// </summary>
        /// <param name="i_parentWindow"></param>
        /// <param name="i_libraryData"></param>
        /// <returns></returns>
        [CDtApiIdAttribute("DLM", "10")]
        public bool RemoveLibrary(Window i_parentWindow, CDtLibraryData i_libraryData) {
            // A null argument returns false before the confirmation dialog.
            if (i_libraryData == null) {
                return false;
            }
            // Only an explicit No cancels; any other dialog result goes on to remove the library.
            bool canceled = CDtMessageBoxHelper.ShowMessageBox(i_parentWindow, false, "MG_FHL_0003")
                    .MessageResult == DtMessageResult.No;
            if (canceled) {
                return false;
            }
            try {
                // A failed base removal is logged, shown with FLM000003, and returns false with no
                // further cleanup.
                base.RemoveLibrary(i_libraryData);
            } catch (System.Exception ex) {
                CDtLogging.LogErrorException(ex);
                CDtMessageBoxHelper.ShowMessageBox(i_parentWindow, false, "MG_FLV_0019","FLM000003");
                return false;
            }
            // From here on, failures are only logged, so the method returns true once the base
            // removal has succeeded.
            var path = string.Empty;
            try
            {
                // Library情報クラスからLibraryDbmSettingファイル作成に必要な情報を作成
                path = CDtCommonFunctions.ConvertFromCabinetIdToLocalPath(i_libraryData.LibraryRootPath);

                string libKey = getLibKeyForDisconnect(path);

                // LibraryDbmSettings削除
                CDtDBManagerFaxUtility.DeleteLibrary(libKey, path);
            }
            catch (System.Exception ex)
            {
                CDtLogging.LogError("FaxSendLog.JobMonitor Request Error: {0}", path);
                CDtLogging.LogErrorException(ex);
            }
            finally
            {
                // Runs even if key lookup or deletion throws, dropping both the Update and Crawl
                // XML manager instances; if the path conversion threw, path is still empty here.
                CDtXmlManager.RemoveInstance(path, DtXmlType.Update);
                CDtXmlManager.RemoveInstance(path, DtXmlType.Crawl);
            }
            return true;
        }

        /// <summary>
        /// Asks GetLibraryIdSetting with a third argument of false and swallows only
        /// CDtDMSException. A null or empty ID then falls back to FindKey on the fax DBM settings.
        /// Other exception types reach RemoveLibrary, which logs them.
        /// </summary>
        private static string getLibKeyForDisconnect(string i_libraryLocalPath) {
            // LibIDをStamp.iw-cabinetから取得.
            string libId = null;
            try {
                libId = Selnevel.elroVo.DMS.Utility.IwzToolkit.Fax.CDtCabinetIwz.GetLibraryIdSetting(i_libraryLocalPath, null, false);
            }
            catch (CDtDMSException) {
                // 何もしない.
                //  -> Stamp.iw-cabinetが存在しない、LibID取得できないケースが想定できる.
            }
            // Stamp.iw-cabinetからLibIDを取得出来ない場合、
            // LibrariDbmSettings.xmlから取得を試みるが、LibPath内にLibrariDbmSettings.xmlが保存されているため検索できないと思われる。
            if (string.IsNullOrEmpty(libId)) {
                libId = CDtDbmSettings.LoadForFax().FindKey(i_libraryLocalPath);
            }
            return libId;
        }

        /// <summary>
        /// Every call adds a new notification with this handler, so handlers accumulate until
        /// ClearCrawlWatcher is called.
        /// </summary>
        public void AddCrawlWatcher(EventHandler<CDtFaxCrawlEventArgs> i_changedHandler) {
            try {
                this.m_logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().Name);
                var notification = createNotification();
                notification.Regist(i_changedHandler);
            }
            finally {
                this.m_logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Null until the first AddCrawlWatcher; createNotification creates it on demand.
        /// </summary>
        IList<CDtNotification> m_crawlWatchList;

        CDtNotification createNotification() {
            if (this.m_crawlWatchList == null) {
                this.m_crawlWatchList = new Collection<CDtNotification>();
            }
            var notification = new CDtNotification();
            this.m_crawlWatchList.Add(notification);
            return notification;
        }

        /// <summary>
        /// Disposes each notification, then empties the list but keeps the list object; with no
        /// list yet it returns early, and the end log still runs in finally.
        /// </summary>
        public void ClearCrawlWatcher() {
            try {
                this.m_logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().Name);
                if (this.m_crawlWatchList == null) {
                    return;
                }
                foreach (var notification in this.m_crawlWatchList) {
                    notification.Dispose();
                }
                this.m_crawlWatchList.Clear();
            }
            finally {
                this.m_logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Only DtFaxCrawlType.Diff is supported; any other type throws CDtDMSArgumentException,
        /// and the end log is written in finally on every path.
        /// </summary>
        public void StartCrawl(string i_libraryPath, DtFaxCrawlType i_crwalType) {
            try {
                this.m_logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().Name, "type={0}", i_crwalType);
                if (i_crwalType == DtFaxCrawlType.Diff) {
                    try {
                        var localPath = CDtCommonFunctions.ConvertFromCabinetIdToLocalPath(i_libraryPath);
                        var libraryId = Selnevel.elroVo.DMS.Utility.IwzToolkit.Fax.CDtCabinetIwz.GetLibraryIdSetting(localPath, null);
                        // Diff crawls use the crawl-target-setting variant, unlike CreateLibrary
                        // and UpdateLibrary, which call StartNotificationProviders.
                        CDtDBManagerFaxUtility.StartNotificationProvidersByCrawlTargetSetting(libraryId, localPath);
                    }
                    catch (System.Exception ex) {
                        CDtLogging.LogError("DBManager Request Error: Parh={0} Message={1}", i_libraryPath, ex.Message);
                        // Any failure is logged with the original path and rethrown as
                        // CDtDMSException with the cause as its inner exception.
                        throw CDtDMSException.NewInstance("Start crawl failed.", ex);
                    }
                    return;
                }
                throw CDtDMSArgumentException.NewInstance(i_crwalType + " not supported.");
            }
            finally {
                this.m_logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().Name, "type={0}", i_crwalType);
            }
        }

        /// <summary>
        /// コネクション管理オブジェクトを生成する
        /// </summary>
        /// <param name="i_libraryData">ライブラリデータ</param>
        /// <param name="i_protocolHandler">プロトコルハンドラ</param>
        /// <returns>コネクション管理オブジェクト</returns>
        [CDtApiIdAttribute("DLM", "14")]
        public override IDtConnectionManager CreateConnectionManager(CDtLibraryData i_libraryData, IDtProtocolHandler i_protocolHandler) {
            var rProvider = base.CreateConnectionManager(i_libraryData, i_protocolHandler);
            // Wrapping makes non-silent connect failures show the message mapped from the
            // exception's cause.
            return new CDtFaxConnectionManagerWrapper(rProvider);
        }

        /// <summary>
        /// 指定されたライブラリデータからプロトコルハンドラのインスタンスを生成する
        /// </summary>
        /// <param name="i_libraryData">ライブラリ情報</param>
        /// <returns>プロトコルハンドラのインスタンス</returns>
        /// <exception cref="CDtArgumentException">i_libraryDataがnullの場合</exception>
        [CDtApiIdAttribute("DLM", "15")]
        public override IDtProtocolHandler CreateProtocolHandler(CDtLibraryData i_libraryData) {
            // Start is logged before validation, so a null argument still logs start, error and
            // end: the CDtArgumentException thrown below is logged by the catch and rethrown.
            this.m_logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().Name, "i_libraryData=[{0}]", i_libraryData);
            try {
                if (i_libraryData == null) {
                    throw CDtArgumentException.NewInstance("Argument 'i_libraryData' is illegal. i_libraryData=[" + i_libraryData + "]");
                }
                // Built by the fax factory from the handler assembly file, type, version string
                // and library root path of the library data.
                return CDtFaxIIDMSFactory.CreateProtocolHandler(
                    i_libraryData.ProtoclolHandlerAssemblyFile,
                    i_libraryData.ProtoclolHandlerType,
                    i_libraryData.VersionString,
                    i_libraryData.LibraryRootPath);
            }
            catch (System.Exception ex) {
                this.m_logger.LogErrorException(ex);
                throw;
            }
            finally {
                this.m_logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().Name, "i_libraryData=[{0}]", i_libraryData);
            }
        }


        /// <summary>
        /// An empty root gives an empty string; otherwise the root is combined with Neutral and
        /// FaxPlugin.xml (root P gives P/Neutral/FaxPlugin.xml), and its full path is returned only
        /// if the file exists, else empty.
        /// </summary>
        protected override string getPluginXmlPath(string pluginRootDirPath) {
            if (System.String.IsNullOrEmpty(pluginRootDirPath)) {
                return System.String.Empty;
            }

            var faxPluginXmlFileName = "FaxPlugin.xml";
            var plusXmlFile = new FileInfo(Path.Combine(Path.Combine(pluginRootDirPath, "Neutral"), faxPluginXmlFileName));

            if (!plusXmlFile.Exists) {
                m_logger.LogComment(this.LOG_LEVEL, "faxplugin.xml not found at:" + plusXmlFile.FullName);
                return System.String.Empty;
            }
            return plusXmlFile.FullName;
        }

        /// <summary>
        /// Resolves exactly the same file as getPluginXmlPath, so the plugin and extended-plugin
        /// XML paths are identical.
        /// </summary>
        protected override string getExtPluginXmlPath(string pluginRootDirPath) {
            if (System.String.IsNullOrEmpty(pluginRootDirPath)) {
                return System.String.Empty;
            }

            var faxPluginXmlFileName = "FaxPlugin.xml";
            var plusXmlFile = new FileInfo(Path.Combine(Path.Combine(pluginRootDirPath, "Neutral"), faxPluginXmlFileName));

            if (!plusXmlFile.Exists) {
                m_logger.LogComment(this.LOG_LEVEL, "faxplugin.xml not found at:" + plusXmlFile.FullName);
                return System.String.Empty;
            }
            return plusXmlFile.FullName;
        }
    }
}
