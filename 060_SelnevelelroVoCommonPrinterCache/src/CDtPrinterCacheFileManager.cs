/*
 * Keeps a per-printer disk cache and an in-memory map from printer name to CDtCacheInfo. The disk
 * cache holds driver type, DevMode, device capabilities, print settings and template conflict
 * results, and control data XML, all under a local application data folder. Initialize must run
 * first: it creates the map, reads the enable flag and the stored version and locale from the
 * metadata XML, and clears the cache if they no longer match. Load methods read files, Set methods
 * hold results in memory, and Terminate writes those results out and records the current version
 * and locale. One recursive reader/writer lock guards every public method, and exceptions are
 * logged rather than thrown.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Globalization;
using System.Collections.ObjectModel;
using System.Security;
using System.Xml;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.IO;
using Selnevel.iW.Common.Library.Language;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Common.PrinterCacheManager
{
    /// <summary>
    /// キャッシュファイル管理
    /// </summary>
    public static class CDtPrinterCacheFileManager
    {
        /// <summary>
        /// DevModeの種類
        /// </summary>
        public enum DevModeType
        {
            /// <summary>
            /// Only InitialDevMode and ResetDevMode select a file in LoadDevMode, SaveDevMode and
            /// DeleteDevMode. With None, the switch there leaves the path as it was initialised.
            /// </summary>
            None = 0,
            InitialDevMode = 1,
            ResetDevMode = 2,
        }

        /// <summary>
        /// キャッシュ情報格納クラス
        /// </summary>
        private class CDtCacheInfo
        {
            /// <summary>
            /// Printer Directory Name
            /// </summary>
            internal string PrinterDirectoryName
            {
                // Name of this printer's numbered subfolder under the cache root, such as 00003.
                // getPrinterDirectoryName returns it, and every cache file path for the printer is
                // built from it.
                get;
                set;
            }

            /// <summary>
            /// Device Capabilities Restore Cache File
            /// </summary>
            internal bool IsDeviceCapabilitiesRestoreCacheFile
            {
                // Written only by SetDeviceCapabilitiesRestoreCacheFile and read back through
                // GetDeviceCapabilitiesRestoreCacheFile. No file read in this class sets it.
                get;
                set;
            }

            /// <summary>
            /// Print Settings Conflict Result Restore Cache File
            /// </summary>
            internal bool IsPrintSettingsConflictResultRestoreCacheFile
            {
                // Written by SetPrintSettingsConflictResult together with
                // PrintSettingsConflictResult, and returned by IsLoadPrintSettingsConflictCache.
                get;
                set;
            }

            /// <summary>
            /// Print Settings Conflict Result
            /// </summary>
            internal object PrintSettingsConflictResult
            {
                // Held in memory until Terminate. Terminate serializes it to PrinterSettings.bin
                // only when PrintSettingsControlDataCreationResult is also non-empty for the same
                // printer.
                get;
                set;
            }

            /// <summary>
            /// Print Settings Control Data Creation Result
            /// </summary>
            internal string PrintSettingsControlDataCreationResult
            {
                // XML text that savePrintSettingsControlDataCreationResult parses with XmlDocument
                // before writing. Text that does not parse is logged and not saved.
                get;
                set;
            }

            /// <summary>
            /// Print Template Conflict Result List
            /// </summary>
            internal Dictionary<string, object> PrintTemplateConflictResultList
            {
                // Keyed by template name exactly as callers pass it. The file path drops the
                // extension, so names that differ only in extension map to one file on disk.
                get;
                set;
            }

            /// <summary>
            /// コンストラクタ
            /// </summary>
            internal CDtCacheInfo()
            {
                // The template map starts as an empty dictionary rather than null, so Terminate
                // and DeleteTemplateConflictResult can iterate it without a null check.
                this.PrinterDirectoryName = string.Empty;
                this.IsPrintSettingsConflictResultRestoreCacheFile = false;
                this.PrintSettingsConflictResult = null;
                this.PrintSettingsControlDataCreationResult = string.Empty;
                this.PrintTemplateConflictResultList = new Dictionary<string, object>();
            }

            /// <summary>
            /// ToString
            /// </summary>
            /// <returns>文字列</returns>
            public override string ToString()
            {
                // Formats the template dictionary through its own ToString, which prints only the
                // type name, not the entries.
                return ((FormattableString)$"{nameof(PrinterDirectoryName)}:{PrinterDirectoryName} {nameof(IsPrintSettingsConflictResultRestoreCacheFile)}:{IsPrintSettingsConflictResultRestoreCacheFile} {nameof(PrintSettingsConflictResult)}:{PrintSettingsConflictResult} {nameof(PrintSettingsControlDataCreationResult)}:{PrintSettingsControlDataCreationResult} {nameof(PrintTemplateConflictResultList)}:{PrintTemplateConflictResultList}").ToString(CultureInfo.CurrentCulture);
            }
        }

        #region フィールド
        /// <summary>
        /// Prefix for the method names passed to the logger's start and end entries.
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtPrinterCacheFileManager";
        /// <summary>
        /// Lives directly in the cache root, beside the numbered printer folders. It is not inside
        /// any of them, so deleting subdirectories leaves it in place.
        /// </summary>
        private const string META_DATA_FILE_XML = "PrinterCacheMetaData.xml";
        /// <summary>
        /// Each printer folder's DriverType.xml records the printer name and folder name.
        /// CreatePrinterIdList uses these two values to rebuild the name-to-folder map on startup.
        /// </summary>
        private const string DRIVER_TYPE_CACHE_FILE = "DriverType.xml";
        private const string DEVICE_CAPABILITIES_CACHE_FILE = "DeviceCapabilities.bin";
        private const string INITIAL_DEVMODE_CACHE_FILE = "InitialDevMode.bin";
        private const string RESET_DEVMODE_CACHE_FILE = "ResetDevMode.bin";
        private const string PRINT_SETTINGS_CONFLICT_RESULT_CACHE_FILE = "PrinterSettings.bin";
        /// <summary>
        /// Stored as XML, so it is checked through validateXMLCacheFile rather than the .tmp marker
        /// scheme used for the .bin files.
        /// </summary>
        private const string PRINT_SETTINGS_CONTROL_DATA_CREATION_RESULT_CACHE_FILE_NAME = "PrintSettingsControlDataCreationResult.xml";
        /// <summary>
        /// Subfolder inside each printer folder that holds one file per template name.
        /// </summary>
        private const string TEMPLATE_FOLDER = "Template";
        /// <summary>
        /// Inserted before the extension by getBakFilePath. For example, DriverType.xml pairs with
        /// DriverType_bak.xml.
        /// </summary>
        private const string BAK_FILE_NAME = "_bak";
        private const string XML_FILE_EXTENSION = ".xml";
        /// <summary>
        /// Replaces the cache file's extension to name the marker written before a binary save. For
        /// example, InitialDevMode.bin pairs with InitialDevMode.tmp.
        /// </summary>
        private const string TMP_FILE_EXTENSION = ".tmp";
        /// <summary>
        /// Upper bound of the folder-number loop in createSerialNumberFolderName. Candidate names
        /// therefore run from 00000 to 99998.
        /// </summary>
        private const int SERIAL_NUMBER_MAX_VALUE = 99999;

        /// <summary>
        /// Null until Initialize creates it. Methods that reach it before then hit a
        /// NullReferenceException, which their catch blocks log.
        /// </summary>
        private static Dictionary<string, CDtCacheInfo> s_cacheInfoList = null;             // キャッシュ情報
        /// <summary>
        /// Copied from the metadata file in Initialize. While false, nearly every public method
        /// skips its work and returns its default.
        /// </summary>
        private static bool s_isEnablePrinterCache = false;                                  // キャッシュ情報を利用するか
        /// <summary>
        /// Read in Initialize and written back in Terminate. Terminate recreates it from disk if it
        /// is still null.
        /// </summary>
        private static CDtPrinterCacheMetaData s_metaDataFile = null;                       // メタデータファイル
        /// <summary>
        /// SupportsRecursion lets a method that holds the write lock call other public methods that
        /// take it again. Terminate calling the Save methods and Initialize calling DeleteAllCache
        /// both rely on this.
        /// </summary>
        private static ReaderWriterLockSlim s_lockObject = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);    // lockオブジェクト
        #endregion

        #region プロパティ
        /// <summary>
        /// キャッシュファイルが配置されるフォルダのフルパスを取得する
        /// ※本プロパティはアプリ起動時のみに使用する事
        /// </summary>
        /// <returns>キャッシュファイルが配置されるフォルダのフルパス</returns>
        private static string launchCacheRootFolderPath
        {
            // Recomputed on each access: asks CIwAppEnvironment for the local app data path and
            // creates the folder if it is missing. On an exception it logs and returns whatever
            // was assigned so far, which is empty if the path lookup itself threw.
            get
            {
                string launchCacheRootFolderPath = string.Empty;

                try
                {
                    // Path.Combine with a single argument returns that argument unchanged.
                    launchCacheRootFolderPath = Path.Combine(CIwAppEnvironment.GetLocalAppDataPath("PrinterCacheManager", LocaleType.Neutral));

                    if (!Directory.Exists(launchCacheRootFolderPath))
                    {
                        Directory.CreateDirectory(launchCacheRootFolderPath);
                    }
                }
                catch (Exception ex)
                {
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogErrorException(ex);
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogError("launchCacheRootFolderPath getter");
                }
                return launchCacheRootFolderPath;
            }
        }

        /// <summary>
        /// キャッシュ情報を利用するか判定
        /// </summary>
        /// <returns>判定結果</returns>
        public static bool IsEnablePrinterCache
        {
            get {
                // Returns the cached flag only. It does not reread the metadata file.
                return s_isEnablePrinterCache;
            }
        }
        #endregion

        #region 外部公開メソッド

        /// <summary>
        /// キャッシュファイル管理初期化
        /// </summary>
        public static void Initialize()
        {
            string strMethodName = $"{LOG_CLASS_NAME}.{CIwLogger.GetMethodName()}";
            // The write lock is held for the whole method, including the nested DeleteAllCache
            // calls.
            using (new CDtUsingLocker(CDtUsingLocker.DtAction.Write, s_lockObject))
            {
                try
                {
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogFunctionStart(strMethodName);

                    // Reusing an existing map keeps any entries already added if Initialize is
                    // called a second time.
                    if (s_cacheInfoList == null)
                    {
                        s_cacheInfoList = new Dictionary<string, CDtCacheInfo>();
                    }

                    // Loads the metadata XML from the cache root. The enable flag must be set
                    // right away, because DeleteAllCache below does nothing while it is false.
                    s_metaDataFile = new CDtPrinterCacheMetaData(Path.Combine(launchCacheRootFolderPath, META_DATA_FILE_XML));
                    s_isEnablePrinterCache = s_metaDataFile.IsEnablePrinterCache;

                    CIwProductInfo productInfo = CIwAppEnvironment.GetProductInfo();
                    // Builds a three-part Version from the product info. For example, 2.1.5
                    // against a stored 2.1.4 is not equal and triggers the wipe below.
                    Version version = new Version(productInfo.MajorVersion, productInfo.MinorVersion, productInfo.Revision);

                    CIwLocaleData localeData = CIwLanguage.GetCurrentLocale();

                    // 言語情報が取得失敗
                    if (localeData == null)
                    {
                        Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogError("言語情報が取得できなかったためキャッシュを削除。");
                        DeleteAllCache();
                    }
                    // アプリケーションのバージョンか言語が変更されていたらキャッシュの再作成を行うため削除
                    else if (!version.Equals(s_metaDataFile.Version) || !string.Equals(localeData.LocaleId, s_metaDataFile.LocaleID))
                    {
                        DeleteAllCache();
                    }
                }
                catch (Exception ex)
                {
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogErrorException(ex);
                    // Failures while reading metadata or product info also clear the cache. If the
                    // metadata object was never read, the flag keeps its earlier value, and
                    // DeleteAllCache acts only when it is true.
                    DeleteAllCache();
                }
                finally
                {
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogFunctionEnd(strMethodName);
                }
            }
        }

        /// <summary>
        /// キャッシュファイル管理終了
        /// </summary>
        public static void Terminate()
        {
            string strMethodName = $"{LOG_CLASS_NAME}.{CIwLogger.GetMethodName()}";
            // Meant to run once at shutdown. It flushes memory to disk, clears the map and stamps
            // the metadata.
            using (new CDtUsingLocker(CDtUsingLocker.DtAction.Write, s_lockObject)) 
            {
                try
                {
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogFunctionStart(strMethodName);

                    if (s_cacheInfoList != null)
                    {
                        foreach (var printerId in s_cacheInfoList)
                        {
                            // The conflict result and the control data XML are saved as a pair. If
                            // either is missing, neither file is written for that printer.
                            if (printerId.Value.PrintSettingsConflictResult != null &&
                                !string.IsNullOrEmpty(printerId.Value.PrintSettingsControlDataCreationResult))
                            {
                                SavePrintSettingsConflictResult(printerId.Key, printerId.Value.PrintSettingsConflictResult);
                                savePrintSettingsControlDataCreationResult(printerId.Key, printerId.Value.PrintSettingsControlDataCreationResult);
                            }

                            // Each template result is written separately, and null entries are
                            // skipped. SavePrintTemplateConflictResult would reject a null value
                            // anyway.
                            foreach (var result in printerId.Value.PrintTemplateConflictResultList)
                            {
                                if (result.Value != null)
                                {
                                    SavePrintTemplateConflictResult(printerId.Key, result.Key, result.Value);
                                }
                            }
                        }
                        // Clearing after the loop keeps the enumeration valid. Removing entries
                        // inside the foreach would invalidate it.
                        s_cacheInfoList.Clear();
                    }

                    // The metadata is written only while caching is enabled, so a disabled cache
                    // keeps its old version and locale on disk.
                    if (s_isEnablePrinterCache)
                    {
                        // Covers the case where Initialize failed before the metadata object was
                        // created.
                        if (s_metaDataFile == null)
                        {
                            s_metaDataFile = new CDtPrinterCacheMetaData(Path.Combine(launchCacheRootFolderPath, META_DATA_FILE_XML));
                        }

                        CIwLocaleData localeData = CIwLanguage.GetCurrentLocale();

                        // If no locale is available the metadata is not saved. The next Initialize
                        // then compares against the previously stored values.
                        if (localeData != null)
                        {
                            CIwProductInfo productInfo = CIwAppEnvironment.GetProductInfo();
                            s_metaDataFile.Version = new Version(productInfo.MajorVersion, productInfo.MinorVersion, productInfo.Revision);
                            s_metaDataFile.LocaleID = localeData.LocaleId;

                            // メタファイルを保存する
                            s_metaDataFile.Save();
                        }
                    }
                }
                catch (Exception ex)
                {
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogErrorException(ex);
                }
                finally
                {
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogFunctionEnd(strMethodName);
                }
            }
        }

        /// <summary>
        /// キャッシュ情報リストの生成
        /// </summary>
        /// <param name="i_installedPrinterList">インストールプリンタ一覧</param>
        public static void CreatePrinterIdList(ReadOnlyCollection<string> i_installedPrinterList)
        {
            string strMethodName = $"{LOG_CLASS_NAME}.{CIwLogger.GetMethodName()}";
            using (new CDtUsingLocker(CDtUsingLocker.DtAction.Write, s_lockObject))
            {
                try
                {
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogFunctionStart(strMethodName, "Argument1 = {0}", i_installedPrinterList);
                    // A null installed-printer list leaves the map and the folders untouched.
                    if (s_isEnablePrinterCache && i_installedPrinterList != null)
                    {
                        // Each direct subdirectory of the cache root is treated as one printer
                        // folder. Subdirectories that fail the checks below are deleted.
                        var subDirectoryList = Directory.GetDirectories(launchCacheRootFolderPath);
                        foreach (var subDirectory in subDirectoryList)
                        {
                            var driverTypeFile = Path.Combine(subDirectory, DRIVER_TYPE_CACHE_FILE);
                            var isSuccess = false;

                            try
                            {
                                var driverTypeInfo = new CDtDriverTypeFile(driverTypeFile);
                                // A folder is kept only when its DriverType.xml names both a
                                // printer and a folder and the printer appears in the installed
                                // list. For example, if folder 00002 names printer P1 but P1 is
                                // not installed, 00002 is removed.
                                if (!string.IsNullOrEmpty(driverTypeInfo.PrinterName) && !string.IsNullOrEmpty(driverTypeInfo.PrinterDirectoryName) && i_installedPrinterList.Contains(driverTypeInfo.PrinterName))
                                {
                                    var printerName = driverTypeInfo.PrinterName;
                                    // If two folders name the same printer, the one enumerated
                                    // first becomes the map entry. The second still counts as a
                                    // success and is not deleted.
                                    if (!s_cacheInfoList.ContainsKey(printerName))
                                    {
                                        CDtCacheInfo cacheInfo = new CDtCacheInfo();
                                        cacheInfo.PrinterDirectoryName = driverTypeInfo.PrinterDirectoryName;
                                        s_cacheInfoList.Add(printerName, cacheInfo);
                                    }
                                    // Set only on the path that keeps the folder. A read exception
                                    // or a failed check leaves it false.
                                    isSuccess = true;
                                }
                            }
                            catch (Exception ex)
                            {
                                Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogErrorException(ex);
                                Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogError("CreatePrinterIdList() DriverType.xml Read Error");
                            }

                            // 読み込みの失敗または対象のプリンタが取得した一覧に存在しない場合
                            // 該当のキャッシュを削除
                            if (!isSuccess)
                            {
                                // Removes the whole folder, including DevMode, capabilities and
                                // template files, through a recursive delete.
                                directoryDelete(subDirectory);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogErrorException(ex);
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogError("CreatePrinterIdList()");
                }
                finally
                {
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogFunctionEnd(strMethodName);
                }
            }
        }

        /// <summary>
        /// プリンタ情報キャッシュ取得
        /// </summary>
        /// <param name="i_printerName">プリンタ名</param>
        /// <returns>プリンタ情報</returns>
        public static CDtDriverTypeFile LoadPrinterInfo(string i_printerName)
        {
            string strMethodName = $"{LOG_CLASS_NAME}.{CIwLogger.GetMethodName()}";
            CDtDriverTypeFile cacheData = null;
            // Takes the write lock even though it reads. Resolving the folder name can add a map
            // entry and create a numbered folder for an unknown printer.
            using (new CDtUsingLocker(CDtUsingLocker.DtAction.Write, s_lockObject))
            {
                try
                {
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogFunctionStart(strMethodName, "Argument1 = {0}", i_printerName);
                    if (s_isEnablePrinterCache)
                    {
                        string drivreTypeFileFullPath = getDriverTypeFilePath(i_printerName);

                        // The XML check deletes a cache file it cannot load, so a corrupt
                        // DriverType.xml yields null here and is gone afterwards.
                        if (validateXMLCacheFile(drivreTypeFileFullPath))
                        {
                            cacheData = new CDtDriverTypeFile(drivreTypeFileFullPath);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogErrorException(ex);
                }
                finally
                {
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogFunctionEnd(strMethodName, "Return = {0}", cacheData);
                }
            }
            return cacheData;
        }

        /// <summary>
        /// DevMode(InitialDevMode/ResetDevMode)キャッシュ取得
        /// </summary>
        /// <param name="i_printerName">プリンタ名</param>
        /// <param name="i_devmodeType">DevModeの種類</param>
        /// <returns>DevMode</returns>
        public static byte[] LoadDevMode(string i_printerName, DevModeType i_devmodeType)
        {
            string strMethodName = $"{LOG_CLASS_NAME}.{CIwLogger.GetMethodName()}";
            byte[] devmode = null;
            using (new CDtUsingLocker(CDtUsingLocker.DtAction.Write, s_lockObject))
            {
                try
                {
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogFunctionStart(strMethodName, "Argument1 = {0} : Argument2 = {1}", i_printerName, i_devmodeType);
                    if (s_isEnablePrinterCache)
                    {
                        string devmodeFileFullPath = string.Empty;
                        // Picks the file for the requested DevMode type. Any other value leaves
                        // devmodeFileFullPath as initialised.
                        switch (i_devmodeType)
                        {
                            case DevModeType.InitialDevMode:
                                devmodeFileFullPath = getInitialDevModeFilePath(i_printerName);
                                break;
                            case DevModeType.ResetDevMode:
                                devmodeFileFullPath = getResetDevModeFilePath(i_printerName);
                                break;
                        }

                        // Fails and deletes the file when its .tmp marker is still present, which
                        // means a save did not complete.
                        if (validateBinaryCacheFile(devmodeFileFullPath))
                        {
                            using (System.IO.FileStream fs = System.IO.File.OpenRead(devmodeFileFullPath))
                            {
                                // Convert.ToInt32 throws OverflowException for files of 2 GB or
                                // more. The catch logs it, and the method returns null.
                                int length = Convert.ToInt32(fs.Length);
                                BinaryReader br = new BinaryReader(fs);
                                devmode = new byte[length];
                                // A short read returns null rather than a partly filled buffer.
                                if (br.Read(devmode, 0, length) != length)
                                {
                                    devmode = null;
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogErrorException(ex);
                }
                finally
                {
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogFunctionEnd(strMethodName);
                }
            }
            return devmode;
        }

        /// <summary>
        /// Device Capabilitiesキャッシュ取得
        /// </summary>
        /// <param name="i_printerName">プリンタ名</param>
        /// <returns>Device Capabilities</returns>
        public static Stream LoadDeviceCapabilities(string i_printerName)
        {
            string strMethodName = $"{LOG_CLASS_NAME}.{CIwLogger.GetMethodName()}";
            Stream deviceCapabilitiesStream = null;
            using (new CDtUsingLocker(CDtUsingLocker.DtAction.Write, s_lockObject))
            {
                try
                {
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogFunctionStart(strMethodName, "Argument1 = {0}", i_printerName);
                    if (s_isEnablePrinterCache)
                    {
                        string deviceCapabilitiesFileFullPath = getDeviceCapabilitiesFilePath(i_printerName);
                        // Returns the serialized bytes as written by SaveDeviceCapabilities,
                        // without deserializing them. The stream's position is left at the end of
                        // the copied data.
                        if (validateBinaryCacheFile(deviceCapabilitiesFileFullPath))
                        {
                            using (var fs = new System.IO.FileStream(deviceCapabilitiesFileFullPath, System.IO.FileMode.Open))
                            {
                                deviceCapabilitiesStream = new MemoryStream();
                                fs.CopyTo(deviceCapabilitiesStream);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogErrorException(ex);
                }
                finally
                {
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogFunctionEnd(strMethodName);
                }
            }
            return deviceCapabilitiesStream;
        }

        /// <summary>
        /// Print Settingsコンフリクト解消結果キャッシュ取得
        /// </summary>
        /// <param name="i_printerName">プリンタ名</param>
        /// <returns>Print Settingsコンフリクト解消結果</returns>
        public static Stream LoadPrintSettingsConflictResult(string i_printerName)
        {
            string strMethodName = $"{LOG_CLASS_NAME}.{CIwLogger.GetMethodName()}";
            Stream stream = null;
            // Like LoadDeviceCapabilities, it returns raw BinaryFormatter bytes in a MemoryStream
            // whose position is at the end. A partly built stream is disposed if an exception
            // follows.
            using (new CDtUsingLocker(CDtUsingLocker.DtAction.Write, s_lockObject))
            {
                try
                {
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogFunctionStart(strMethodName, "Argument1 = {0}", i_printerName);
                    if (s_isEnablePrinterCache)
                    {
                        string printSettingsConflictResultFileFullPath = getPrintSettingsConflictResultFilePath(i_printerName);
                        if (validateBinaryCacheFile(printSettingsConflictResultFileFullPath))
                        {
                            using (var fs = new System.IO.FileStream(printSettingsConflictResultFileFullPath, System.IO.FileMode.Open))
                            {
                                stream = new MemoryStream();
                                fs.CopyTo(stream);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogErrorException(ex);
                    if (stream != null)
                    {
                        stream.Dispose();
                        stream = null;
                    }
                }
                finally
                {
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogFunctionEnd(strMethodName, "Return = {0}", stream);
                }
            }
            return stream;
        }

        /// <summary>
        /// 印刷設定制御データ生成結果キャッシュ取得
        /// </summary>
        /// <param name="i_printerName">プリンタ名</param>
        /// <returns>印刷設定制御データ生成結果</returns>
        public static string LoadPrintSettingsControlDataCreationResult(string i_printerName)
        {
            string strMethodName = $"{LOG_CLASS_NAME}.{CIwLogger.GetMethodName()}";
            string printSettingsControlDataCreationResult = null;

            using (new CDtUsingLocker(CDtUsingLocker.DtAction.Write, s_lockObject))
            {
                try
                {
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogFunctionStart(strMethodName, "Argument1 = {0}", i_printerName);
                    if (s_isEnablePrinterCache)
                    {
                        string printSettingsControlDataCreationResultFileFullPath =
                            getPrintSettingsControlDataCreationResultFilePath(i_printerName);
                        // Only a file that loads as XML is returned. A file that fails is deleted
                        // by the check, and the method returns null.
                        if (validateXMLCacheFile(printSettingsControlDataCreationResultFileFullPath))
                        {
                            XmlDocument xmlDoc = new XmlDocument();
                            CIwFile.Load(ref xmlDoc, printSettingsControlDataCreationResultFileFullPath, false);
                            // Returns the document's InnerXml, which can differ in whitespace and
                            // formatting from the file text.
                            printSettingsControlDataCreationResult = xmlDoc.InnerXml;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogErrorException(ex);
                }
                finally
                {
                    // Logs the full XML text at information level. The function-end entry records
                    // only the type name.
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogInformation($"{strMethodName} : Return = {{0}}", printSettingsControlDataCreationResult);
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogFunctionEnd(strMethodName, "Return = {0}", nameof(String));
                }
            }

            return printSettingsControlDataCreationResult;
        }

        /// <summary>
        /// プリンタ毎のPrint Settings Control Data Creation Resultの取得
        /// </summary>
        /// <param name="i_printerName">プリンタ名</param>
        /// <returns>Print Settings Control Data Creation Result</returns>
        public static string GetPrintSettingsControlDataCreationResult(string i_printerName)
        {
            string strMethodName = $"{LOG_CLASS_NAME}.{CIwLogger.GetMethodName()}";
            string printSettingsControlDataCreationResult = null;
            using (new CDtUsingLocker(CDtUsingLocker.DtAction.Read, s_lockObject))
            {
                try
                {
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogFunctionStart(strMethodName, "Argument1 = {0}", i_printerName);

                    // Reads only the in-memory value set by
                    // SetPrintSettingsControlDataCreationResult. It never loads the file, so
                    // LoadPrintSettingsControlDataCreationResult must be used for disk data.
                    if (s_isEnablePrinterCache && s_cacheInfoList.ContainsKey(i_printerName))
                    {
                        printSettingsControlDataCreationResult = s_cacheInfoList[i_printerName].PrintSettingsControlDataCreationResult;
                    }
                }
                catch (Exception ex)
                {
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogErrorException(ex);
                }
                finally
                {
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogFunctionEnd(strMethodName, "Return = {0}", printSettingsControlDataCreationResult);
                }
            }
            return printSettingsControlDataCreationResult;
        }

        /// <summary>
        /// 印刷設定制御データの設定
        /// </summary>
        /// <param name="i_printerName">プリンタ名</param>
        /// <param name="i_printSettingsControlDataCreationResult">印刷設定制御データ</param>
        public static void SetPrintSettingsControlDataCreationResult(string i_printerName, string i_printSettingsControlDataCreationResult)
        {
            string strMethodName = $"{LOG_CLASS_NAME}.{CIwLogger.GetMethodName()}";
            using (new CDtUsingLocker(CDtUsingLocker.DtAction.Write, s_lockObject))
            {
                try
                {
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogFunctionStart(strMethodName, "Argument1 = {0} : Argument2 = {1}", i_printerName, i_printSettingsControlDataCreationResult);

                    if (s_isEnablePrinterCache)
                    {
                        // Overwrites any earlier value. The text is held in memory only and
                        // reaches disk at Terminate.
                        if (s_cacheInfoList.ContainsKey(i_printerName))
                        {
                            s_cacheInfoList[i_printerName].PrintSettingsControlDataCreationResult = i_printSettingsControlDataCreationResult;
                        }
                        else
                        {
                            CDtCacheInfo cacheInfo = new CDtCacheInfo();
                            cacheInfo.PrinterDirectoryName = getPrinterDirectoryName(i_printerName);
                            cacheInfo.PrintSettingsControlDataCreationResult = i_printSettingsControlDataCreationResult;
                            s_cacheInfoList.Add(i_printerName, cacheInfo);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogErrorException(ex);
                }
                finally
                {
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogFunctionEnd(strMethodName);
                }
            }
        }

        /// <summary>
        /// テンプレートコンフリクト解消結果キャッシュ取得
        /// </summary>
        /// <param name="i_printerName">プリンタ名</param>
        /// <param name="i_templateName">テンプレート名</param>
        /// <returns>Print Template Conflict Result</returns>
        public static Stream LoadPrintTemplateConflictResult(string i_printerName, string i_templateName)
        {
            string strMethodName = $"{LOG_CLASS_NAME}.{CIwLogger.GetMethodName()}";
            Stream stream = null;
            using (new CDtUsingLocker(CDtUsingLocker.DtAction.Write, s_lockObject))
            {
                try
                {
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogFunctionStart(strMethodName, "Argument1 = {0} : Argument2 = {1}", i_printerName, i_templateName);
                    if (s_isEnablePrinterCache)
                    {
                        // The template name's extension is dropped when the path is built, so
                        // Report.abc and Report.def read the same file.
                        string printTemplateConflictResultFileFullPath = getPrintTemplateConflictResultFilePath(i_printerName, i_templateName);
                        if (validateBinaryCacheFile(printTemplateConflictResultFileFullPath))
                        {
                            using (var fs = new System.IO.FileStream(printTemplateConflictResultFileFullPath, System.IO.FileMode.Open))
                            {
                                stream = new MemoryStream();
                                fs.CopyTo(stream);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogErrorException(ex);
                    if (stream != null)
                    {
                        stream.Dispose();
                        stream = null;
                    }
                }
                finally
                {
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogFunctionEnd(strMethodName, "Return = {0}", stream);
                }
            }
            return stream;
        }

        /// <summary>
        /// プリンタ情報キャッシュの保存先フォルダのフルパスを取得
        /// </summary>
        /// <param name="i_printerName">プリンタ名</param>
        /// <returns>キャッシュファイルが配置されるフォルダのフルパス</returns>
        public static string GetPrinterDirectoryPath(string i_printerName)
        {
            string strMethodName = $"{LOG_CLASS_NAME}.{CIwLogger.GetMethodName()}";
            string folderFullPath = string.Empty;
            using (new CDtUsingLocker(CDtUsingLocker.DtAction.Write, s_lockObject))
            {
                try
                {
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogFunctionStart(strMethodName, "Argument1 = {0}", i_printerName);
                    if (s_isEnablePrinterCache)
                    {
                        // Asking for a printer not yet in the map assigns it a new numbered folder
                        // and creates that folder on disk.
                        folderFullPath = Path.Combine(launchCacheRootFolderPath, getPrinterDirectoryName(i_printerName));
                    }
                }
                catch (Exception ex)
                {
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogErrorException(ex);
                }
                finally
                {
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogFunctionEnd(strMethodName, "Return = {0}", folderFullPath);
                }
            }
            return folderFullPath;
        }

        /// <summary>
        /// Device Capabitiliesキャッシュが有効か
        /// </summary>
        /// <param name="i_printerName">プリンタ名</param>
        /// <returns>判定結果</returns>
        public static bool IsLoadedDeviceCache(string i_printerName)
        {
            string strMethodName = $"{LOG_CLASS_NAME}.{CIwLogger.GetMethodName()}";
            bool isLoaded = false;
            using (new CDtUsingLocker(CDtUsingLocker.DtAction.Read, s_lockObject))
            {
                try
                {
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogFunctionStart(strMethodName, "Argument1 = {0}", i_printerName);
                    if (s_isEnablePrinterCache)
                    {
                        // Delegates to GetDeviceCapabilitiesRestoreCacheFile, which takes the read
                        // lock again. This works because the lock allows recursion.
                        isLoaded = GetDeviceCapabilitiesRestoreCacheFile(i_printerName);
                    }
                }
                catch (Exception ex)
                {
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogErrorException(ex);
                }
                finally
                {
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogFunctionEnd(strMethodName, "Return = {0}", isLoaded);
                }
            }
            return isLoaded;
        }

        /// <summary>
        /// Print Settingsコンフリクト解消結果キャッシュが有効か
        /// </summary>
        /// <param name="i_printerName">プリンタ名</param>
        /// <returns>判定結果</returns>
        public static bool IsLoadPrintSettingsConflictCache(string i_printerName)
        {
            string strMethodName = $"{LOG_CLASS_NAME}.{CIwLogger.GetMethodName()}";
            bool isLoaded = false;
            using (new CDtUsingLocker(CDtUsingLocker.DtAction.Read, s_lockObject))
            {
                try
                {
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogFunctionStart(strMethodName, "Argument1 = {0}", i_printerName);
                    // Returns the flag passed with the last SetPrintSettingsConflictResult call,
                    // or false for unknown printers.
                    if (s_isEnablePrinterCache && s_cacheInfoList.ContainsKey(i_printerName))
                    {
                        isLoaded = s_cacheInfoList[i_printerName].IsPrintSettingsConflictResultRestoreCacheFile;
                    }
                }
                catch (Exception ex)
                {
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogErrorException(ex);
                }
                finally
                {
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogFunctionEnd(strMethodName, "Return = {0}", isLoaded);
                }
            }
            return isLoaded;
        }

        /// <summary>
        /// テンプレートコンフリクト解消結果のキャッシュが存在するか判定
        /// </summary>
        /// <param name="i_printerName">プリンタ名</param>
        /// <param name="i_templateName">テンプレート名</param>
        /// <returns>判定結果</returns>
        public static bool ExistsPrintTemplateConflictResultCache(string i_printerName, string i_templateName)
        {
            string strMethodName = $"{LOG_CLASS_NAME}.{CIwLogger.GetMethodName()}";
            bool isLoaded = false;
            using (new CDtUsingLocker(CDtUsingLocker.DtAction.Read, s_lockObject))
            {
                try
                {
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogFunctionStart(strMethodName, "Argument1 = {0} : Argument2 = {1}", i_printerName, i_templateName);
                    // Checks the in-memory map only, not the Template folder on disk. There is no
                    // catch here, so an exception, such as from a null key, reaches the caller
                    // after the finally logs.
                    if (s_isEnablePrinterCache && s_cacheInfoList.ContainsKey(i_printerName)) {
                        if (s_cacheInfoList[i_printerName].PrintTemplateConflictResultList.ContainsKey(i_templateName))
                        {
                            isLoaded = true;
                        }
                    }
                }
                finally
                {
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogFunctionEnd(strMethodName, "Return = {0}", isLoaded);
                }
            }
            return isLoaded;
        }

        /// <summary>
        /// Print Settings Conflict Result取得
        /// </summary>
        /// <returns>Print Settings Conflict Result</returns>
        public static object GetPrintSettingsConflictResult(string i_printerName)
        {
            string strMethodName = $"{LOG_CLASS_NAME}.{CIwLogger.GetMethodName()}";
            object printSettings = null;
            using (new CDtUsingLocker(CDtUsingLocker.DtAction.Read, s_lockObject))
            {
                try
                {
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogFunctionStart(strMethodName, "Argument1 = {0}", i_printerName);
                    if (s_isEnablePrinterCache && s_cacheInfoList.ContainsKey(i_printerName))
                    {
                        // Returns the object reference held in the map, not a copy.
                        printSettings = s_cacheInfoList[i_printerName].PrintSettingsConflictResult;
                    }
                }
                catch (Exception ex)
                {
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogErrorException(ex);
                }
                finally
                {
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogFunctionEnd(strMethodName, "Return = {0}", printSettings);
                }
            }
            return printSettings;
        }

        /// <summary>
        /// Print Settingsコンフリクト解消結果の設定
        /// </summary>
        /// <param name="i_printerName">プリンタ名</param>
        /// <param name="i_printSettings">Print Settings</param>
        /// <param name="i_isRestoreCacheFile">キャシュを復元かどうか</param>
        /// <returns>Printer settings control data creation result</returns>
        public static bool SetPrintSettingsConflictResult(string i_printerName, object i_printSettings, bool i_isRestoreCacheFile)
        {
            string strMethodName = $"{LOG_CLASS_NAME}.{CIwLogger.GetMethodName()}";
            bool isSetInPrintSettingsConflictResult = false;

            using (new CDtUsingLocker(CDtUsingLocker.DtAction.Write, s_lockObject))
            {
                try
                {
                    // The first log entry records the literal text "i_printSettings" as the
                    // argument. The information entry that follows logs the object itself.
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogFunctionStart(strMethodName, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_printerName, "i_printSettings", i_isRestoreCacheFile);
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogInformation(strMethodName + " : Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_printerName, i_printSettings, i_isRestoreCacheFile);
                    if (s_isEnablePrinterCache)
                    {
                        if (s_cacheInfoList.ContainsKey(i_printerName))
                        {
                            s_cacheInfoList[i_printerName].PrintSettingsConflictResult = i_printSettings;
                            s_cacheInfoList[i_printerName].IsPrintSettingsConflictResultRestoreCacheFile = i_isRestoreCacheFile;
                        }
                        else
                        {
                            CDtCacheInfo cacheInfo = new CDtCacheInfo();
                            cacheInfo.PrinterDirectoryName = getPrinterDirectoryName(i_printerName);
                            cacheInfo.PrintSettingsConflictResult = i_printSettings;
                            cacheInfo.IsPrintSettingsConflictResultRestoreCacheFile = i_isRestoreCacheFile;
                            s_cacheInfoList.Add(i_printerName, cacheInfo);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogErrorException(ex);
                }
                finally
                {
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogFunctionEnd(strMethodName, "Return = {0}", isSetInPrintSettingsConflictResult);
                }
            }
            return isSetInPrintSettingsConflictResult;
        }

        /// <summary>
        /// テンプレートコンフリクト解消結果キャッシュの取得
        /// </summary>
        /// <param name="i_printerName">プリンタ名</param>
        /// <param name="i_templateName">テンプレート名</param>
        /// <returns>Print Template Conflict Result</returns>
        public static object GetPrintTemplateConflictResultCache(string i_printerName, string i_templateName)
        {
            string strMethodName = $"{LOG_CLASS_NAME}.{CIwLogger.GetMethodName()}";
            object printTemplateConflictResultStream = null;
            using (new CDtUsingLocker(CDtUsingLocker.DtAction.Read, s_lockObject))
            {
                try
                {
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogFunctionStart(strMethodName, "Argument1 = {0} : Argument2 = {1}", i_printerName, i_templateName);
                    if (s_isEnablePrinterCache && s_cacheInfoList.ContainsKey(i_printerName))
                    {
                        // Returns whatever object SetPrintTemplateConflictResultCache stored, or
                        // null when the printer or template is unknown.
                        if (s_cacheInfoList[i_printerName].PrintTemplateConflictResultList.ContainsKey(i_templateName))
                        {
                            printTemplateConflictResultStream = s_cacheInfoList[i_printerName].PrintTemplateConflictResultList[i_templateName];
                        }
                    }
                }
                catch (Exception ex)
                {
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogErrorException(ex);
                }
                finally
                {
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogFunctionEnd(strMethodName);
                }
            }
            return printTemplateConflictResultStream;
        }
        #endregion

        #region 保存メソッド
        /// <summary>
        /// プリンタ情報キャッシュ保存
        /// </summary>
        /// <param name="i_printerName">プリンタ名</param>
        /// <param name="i_deviceName">ドライバ名</param>
        /// <param name="i_deviceType">ドライバ種別</param>
        public static void SavePrinterInfo(string i_printerName, string i_deviceName, string i_deviceType)
        {
            string strMethodName = $"{LOG_CLASS_NAME}.{CIwLogger.GetMethodName()}";
            using (new CDtUsingLocker(CDtUsingLocker.DtAction.Write, s_lockObject))
            {
                try
                {
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogFunctionStart(strMethodName, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_printerName, i_deviceName, i_deviceType);
                    if (s_isEnablePrinterCache && !string.IsNullOrEmpty(i_printerName))
                    {
                        // Resolving the path may assign and create a new numbered folder for the
                        // printer. directoryCreate then covers a folder that has since been
                        // removed.
                        string driverTypeFileFullPath = getDriverTypeFilePath(i_printerName);
                        directoryCreate(driverTypeFileFullPath);
                        CDtDriverTypeFile driverTypeFile = new CDtDriverTypeFile(driverTypeFileFullPath);
                        driverTypeFile.PrinterName = i_printerName;
                        if (s_cacheInfoList.ContainsKey(i_printerName)) {
                            // Records the folder name so CreatePrinterIdList can map this folder
                            // back to the printer on the next start.
                            driverTypeFile.PrinterDirectoryName = s_cacheInfoList[i_printerName].PrinterDirectoryName;
                        }
                        driverTypeFile.DriverName = i_deviceName;
                        driverTypeFile.DriverType = i_deviceType;
                        // No .tmp marker is used for this XML file. Corruption is instead detected
                        // by validateXMLCacheFile when it is read.
                        driverTypeFile.Save();
                    }
                }
                catch (Exception ex)
                {
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogErrorException(ex);
                }
                finally
                {
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogFunctionEnd(strMethodName);
                }
            }
        }

        /// <summary>
        /// DevMode(InitialDevMode/ResetDevMode)キャッシュ保存
        /// </summary>
        /// <param name="i_printerName">プリンタ名</param>
        /// <param name="i_devmodeType">DevModeの種類</param>
        /// <param name="i_devmode">DevMode</param>
        public static void SaveDevMode(string i_printerName, DevModeType i_devmodeType, IntPtr i_devmode)
        {
            string strMethodName = $"{LOG_CLASS_NAME}.{CIwLogger.GetMethodName()}";
            string devmodeFileFullPath = string.Empty;
            using (new CDtUsingLocker(CDtUsingLocker.DtAction.Write, s_lockObject))
            {
                try {
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogFunctionStart(strMethodName, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_printerName, i_devmodeType, i_devmode);
                    if (s_isEnablePrinterCache && !string.IsNullOrEmpty(i_printerName))
                    {
                        switch (i_devmodeType)
                        {
                            case DevModeType.InitialDevMode:
                                devmodeFileFullPath = getInitialDevModeFilePath(i_printerName);
                                break;
                            case DevModeType.ResetDevMode:
                                devmodeFileFullPath = getResetDevModeFilePath(i_printerName);
                                break;
                        }

                        directoryCreate(devmodeFileFullPath);

                        // The marker is created empty before the data is written and removed
                        // after. If it survives, validateBinaryCacheFile rejects the .bin on the
                        // next read.
                        string tmpFileFullPath = Path.ChangeExtension(devmodeFileFullPath, TMP_FILE_EXTENSION);
                        File.Create(tmpFileFullPath).Close();
                        using (System.IO.FileStream fs = System.IO.File.Create(devmodeFileFullPath))
                        {
                            BinaryWriter bw = new BinaryWriter(fs);
                            // The byte count is taken from GlobalSize on the handle. For example,
                            // a 1,220-byte block yields a 1,220-byte file.
                            UIntPtr bufsize = NativeMethods.GlobalSize(i_devmode);
                            byte[] data = new byte[bufsize.ToUInt32()];
                            System.Runtime.InteropServices.Marshal.Copy(i_devmode, data, 0, data.Length);
                            bw.Write(data);
                        }
                        // Removing the marker only after the using block has closed the stream
                        // marks the file as complete.
                        fileDelete(tmpFileFullPath);
                    }
                }
                catch (Exception ex)
                {
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogErrorException(ex);
                    // On failure the partial target file is deleted, with any error ignored. A
                    // leftover marker is cleaned up by the next validateBinaryCacheFile call.
                    fileDelete(devmodeFileFullPath, true);
                }
                finally
                {
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogFunctionEnd(strMethodName);
                }
            }
        }

        /// <summary>
        /// Device Capabitilies保存
        /// </summary>
        /// <param name="i_printerName">プリンタ名</param>
        /// <param name="i_deviceCapabilitiesStream">Device Capabitilies</param>
        public static void SaveDeviceCapabilities(string i_printerName, object i_deviceCapabilitiesStream)
        {
            string strMethodName = $"{LOG_CLASS_NAME}.{CIwLogger.GetMethodName()}";
            string capabilitiesFileFullPath = string.Empty;

            using (new CDtUsingLocker(CDtUsingLocker.DtAction.Write, s_lockObject))
            {
                try
                {
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogFunctionStart(strMethodName, "Argument1 = {0} : Argument2 = {1}", i_printerName, i_deviceCapabilitiesStream);
                    if (s_isEnablePrinterCache && !string.IsNullOrEmpty(i_printerName))
                    {
                        capabilitiesFileFullPath = getDeviceCapabilitiesFilePath(i_printerName);
                        directoryCreate(capabilitiesFileFullPath);

                        // Uses the same .tmp marker protocol as SaveDevMode, so
                        // LoadDeviceCapabilities can spot an interrupted write.
                        string tmpFileFullPath = Path.ChangeExtension(capabilitiesFileFullPath, TMP_FILE_EXTENSION);
                        File.Create(tmpFileFullPath).Close();
                        using (var fs = new System.IO.FileStream(capabilitiesFileFullPath, System.IO.FileMode.Create))
                        {
                            BinaryFormatter serializeData = new BinaryFormatter();
                            // The object is written with BinaryFormatter, so it must be
                            // serializable. Otherwise Serialize throws, and the catch below
                            // deletes the file.
                            serializeData.Serialize(fs, i_deviceCapabilitiesStream);
                        }
                        fileDelete(tmpFileFullPath);
                    }
                }
                catch (Exception ex)
                {
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogErrorException(ex);
                    fileDelete(capabilitiesFileFullPath, true);
                }
                finally
                {
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogFunctionEnd(strMethodName);
                }
            }
        }

        /// <summary>
        /// Print Settingsコンフリクト解消結果保存
        /// </summary>
        /// <param name="i_printerName">プリンタ名</param>
        /// <param name="i_stream">Print Settingsコンフリクト解消結果</param>
        public static void SavePrintSettingsConflictResult(string i_printerName, object i_stream)
        {
            string strMethodName = $"{LOG_CLASS_NAME}.{CIwLogger.GetMethodName()}";
            string printSettingsConflictResultFileFullPath = string.Empty;

            using (new CDtUsingLocker(CDtUsingLocker.DtAction.Write, s_lockObject))
            {
                try
                {
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogFunctionStart(strMethodName, "Argument1 = {0} : Argument2 = {1}", i_printerName, "i_stream");
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogInformation(strMethodName + " : Argument1 = {0} : Argument2 = {1}", i_printerName, i_stream);

                    if (s_isEnablePrinterCache && !string.IsNullOrEmpty(i_printerName))
                    {
                        // Called directly by callers and by Terminate for each printer that has
                        // both a conflict result and control data.
                        printSettingsConflictResultFileFullPath = getPrintSettingsConflictResultFilePath(i_printerName);
                        directoryCreate(printSettingsConflictResultFileFullPath);

                        string tmpFileFullPath = Path.ChangeExtension(printSettingsConflictResultFileFullPath, TMP_FILE_EXTENSION);
                        File.Create(tmpFileFullPath).Close();
                        using (var fs = new System.IO.FileStream(printSettingsConflictResultFileFullPath, System.IO.FileMode.Create))
                        {
                            BinaryFormatter serializeData = new BinaryFormatter();
                            serializeData.Serialize(fs, i_stream);
                        }
                        fileDelete(tmpFileFullPath);
                    }
                }
                catch (Exception ex)
                {
                    // No file is deleted here. If the marker was created before the failure it
                    // remains, and the next read through validateBinaryCacheFile discards the
                    // file.
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogErrorException(ex);
                }
                finally
                {
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogFunctionEnd(strMethodName);
                }
            }
        }

        /// <summary>
        /// テンプレートコンフリクト解消結果を設定
        /// </summary>
        /// <param name="i_printerName">プリンタ名</param>
        /// <param name="i_templateName">テンプレート名</param>
        /// <param name="i_conflictResult">Print Template Conflict Result</param>
        public static void SetPrintTemplateConflictResultCache(string i_printerName, string i_templateName, object i_conflictResult)
        {
            string strMethodName = $"{LOG_CLASS_NAME}.{CIwLogger.GetMethodName()}";
            using (new CDtUsingLocker(CDtUsingLocker.DtAction.Write, s_lockObject))
            {
                try
                {
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogFunctionStart(strMethodName, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_printerName, i_templateName, i_conflictResult);

                    if (s_isEnablePrinterCache && !string.IsNullOrEmpty(i_printerName))
                    {
                        // Missing printers get an entry before the template map is updated, so the
                        // indexer below always finds a key.
                        if (!s_cacheInfoList.ContainsKey(i_printerName))
                        {
                            CDtCacheInfo info = new CDtCacheInfo();
                            info.PrinterDirectoryName = getPrinterDirectoryName(i_printerName);
                            s_cacheInfoList.Add(i_printerName, info);
                        }
                        // Replaces an existing result for the same template name, which avoids the
                        // ArgumentException that Dictionary.Add throws on duplicate keys.
                        if (s_cacheInfoList[i_printerName].PrintTemplateConflictResultList.ContainsKey(i_templateName)) {
                            s_cacheInfoList[i_printerName].PrintTemplateConflictResultList[i_templateName] = i_conflictResult;
                        }
                        else
                        {
                            s_cacheInfoList[i_printerName].PrintTemplateConflictResultList.Add(i_templateName, i_conflictResult);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogErrorException(ex);
                }
                finally
                {
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogFunctionEnd(strMethodName);
                }
            }
        }

        /// <summary>
        /// テンプレートコンフリクト解消結果を保存
        /// </summary>
        /// <param name="i_printerName">プリンタ名</param>
        /// <param name="i_templateName">テンプレート名</param>
        /// <param name="i_conflictResult">Print Template Conflict Result</param>
        public static void SavePrintTemplateConflictResult(string i_printerName, string i_templateName, object i_conflictResult)
        {
            string strMethodName = $"{LOG_CLASS_NAME}.{CIwLogger.GetMethodName()}";
            using (new CDtUsingLocker(CDtUsingLocker.DtAction.Write, s_lockObject))
            {
                string printTemplateConflictResultFileFullPath = string.Empty;
                try
                {
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogFunctionStart(strMethodName, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_printerName, i_templateName, "i_conflictResult");
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogInformation(strMethodName + " : Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_printerName, i_templateName, i_conflictResult);

                    // A null result is rejected before any path is resolved. The
                    // ArgumentNullException is caught and logged, so nothing is written.
                    if (i_conflictResult == null)
                    {
                        throw new ArgumentNullException(nameof(i_conflictResult));
                    }

                    if (s_isEnablePrinterCache && !string.IsNullOrEmpty(i_printerName))
                    {
                        // Writes BinaryFormatter bytes into a file with the .xml extension inside
                        // the Template folder.
                        printTemplateConflictResultFileFullPath = getPrintTemplateConflictResultFilePath(i_printerName, i_templateName);
                        directoryCreate(printTemplateConflictResultFileFullPath);

                        string tmpFileFullPath = Path.ChangeExtension(printTemplateConflictResultFileFullPath, TMP_FILE_EXTENSION);
                        File.Create(tmpFileFullPath).Close();
                        using (var fs = new System.IO.FileStream(printTemplateConflictResultFileFullPath, System.IO.FileMode.Create))
                        {
                            BinaryFormatter serializeData = new BinaryFormatter();
                            serializeData.Serialize(fs, i_conflictResult);
                        }
                        fileDelete(tmpFileFullPath);
                    }
                }
                catch (Exception ex)
                {
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogErrorException(ex);
                }
                finally
                {
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogFunctionEnd(strMethodName);
                }
            }
        }
        #endregion

        #region 削除メソッド
        /// <summary>
        /// プリンタ情報キャッシュ削除(個別)
        /// </summary>
        /// <param name="i_printerName">プリンタ名</param>
        public static void DeletePrinterInfo(string i_printerName)
        {
            string strMethodName = $"{LOG_CLASS_NAME}.{CIwLogger.GetMethodName()}";
            using (new CDtUsingLocker(CDtUsingLocker.DtAction.Write, s_lockObject))
            {
                try
                {
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogFunctionStart(strMethodName, "Argument1 = {0}", i_printerName);
                    if (s_isEnablePrinterCache)
                    {
                        // Removes only DriverType.xml. The printer folder, its other files and the
                        // map entry stay.
                        fileDelete(getDriverTypeFilePath(i_printerName));
                    }
                }
                catch (Exception ex)
                {
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogErrorException(ex);
                }
                finally
                {
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogFunctionEnd(strMethodName);
                }
            }
        }

        /// <summary>
        /// DevMode(InitialDevMode/ResetDevMode)キャッシュ削除
        /// </summary>
        /// <param name="i_printerName">プリンタ名</param>
        /// <param name="i_devmodeType">DevModeの種類</param>
        public static void DeleteDevMode(string i_printerName, DevModeType i_devmodeType)
        {
            string strMethodName = $"{LOG_CLASS_NAME}.{CIwLogger.GetMethodName()}";
            using (new CDtUsingLocker(CDtUsingLocker.DtAction.Write, s_lockObject))
            {
                try
                {
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogFunctionStart(strMethodName, "Argument1 = {0} : Argument2 = {1}", i_printerName, i_devmodeType);
                    if (s_isEnablePrinterCache)
                    {
                        string devmodeFileFullPath = string.Empty;
                        switch (i_devmodeType)
                        {
                            case DevModeType.InitialDevMode:
                                devmodeFileFullPath = getInitialDevModeFilePath(i_printerName);
                                break;
                            case DevModeType.ResetDevMode:
                                devmodeFileFullPath = getResetDevModeFilePath(i_printerName);
                                break;
                        }
                        // Also deletes the .tmp marker so that no stale marker is left next to a
                        // later save.
                        fileDeleteWithTmp(devmodeFileFullPath);
                    }
                }
                catch (Exception ex)
                {
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogErrorException(ex);
                }
                finally
                {
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogFunctionEnd(strMethodName);
                }
            }
        }

        /// <summary>
        /// Device Capabilitiesキャッシュ削除(個別)
        /// </summary>
        /// <param name="i_printerName">プリンタ名</param>
        public static void DeleteDeviceCapabilities(string i_printerName)
        {
            string strMethodName = $"{LOG_CLASS_NAME}.{CIwLogger.GetMethodName()}";
            using (new CDtUsingLocker(CDtUsingLocker.DtAction.Write, s_lockObject))
            {
                try
                {
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogFunctionStart(strMethodName, "Argument1 = {0}", i_printerName);
                    if (s_isEnablePrinterCache)
                    {
                        fileDeleteWithTmp(getDeviceCapabilitiesFilePath(i_printerName));
                    }
                }
                catch (Exception ex)
                {
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogErrorException(ex);
                }
                finally
                {
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogFunctionEnd(strMethodName);
                }
            }
        }

        /// <summary>
        /// Print Settingsコンフリクト解消結果キャッシュ削除(個別)
        /// </summary>
        /// <param name="i_printerName">プリンタ名</param>
        public static void DeletePrintSettingsConflictResult(string i_printerName)
        {
            string strMethodName = $"{LOG_CLASS_NAME}.{CIwLogger.GetMethodName()}";
            using (new CDtUsingLocker(CDtUsingLocker.DtAction.Write, s_lockObject))
            {
                try
                {
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogFunctionStart(strMethodName, "Argument1 = {0}", i_printerName);
                    if (s_isEnablePrinterCache)
                    {
                        // Deletes only PrinterSettings.bin, not its .tmp marker.
                        // validateBinaryCacheFile removes a leftover marker the next time the file
                        // is read.
                        fileDelete(getPrintSettingsConflictResultFilePath(i_printerName));
                    }
                }
                catch (Exception ex)
                {
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogErrorException(ex);
                }
                finally
                {
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogFunctionEnd(strMethodName);
                }
            }
        }

        /// <summary>
        /// テンプレートコンフリクト解消結果キャッシュ削除(個別)
        /// </summary>
        /// <param name="i_printerName">プリンタ名</param>
        /// <param name="i_templateName">テンプレート名</param>
        public static void DeletePrintTemplateConflictResult(string i_printerName, string i_templateName)
        {
            string strMethodName = $"{LOG_CLASS_NAME}.{CIwLogger.GetMethodName()}";
            using (new CDtUsingLocker(CDtUsingLocker.DtAction.Write, s_lockObject))
            {
                try
                {
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogFunctionStart(strMethodName, "Argument1 = {0} : Argument2 = {1}", i_printerName, i_templateName);
                    if (s_isEnablePrinterCache) {
                        // Removes only the disk file. The in-memory entry for that template
                        // remains until DeleteTemplateConflictResult or Terminate.
                        fileDelete(getPrintTemplateConflictResultFilePath(i_printerName, i_templateName));
                    }
                }
                catch (Exception ex)
                {
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogErrorException(ex);
                }
                finally
                {
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogFunctionEnd(strMethodName);
                }
            }
        }

        /// <summary>
        /// キャッシュ削除（全消し）
        /// </summary>
        public static void DeleteAllCache()
        {
            string strMethodName = $"{LOG_CLASS_NAME}.{CIwLogger.GetMethodName()}";
            using (new CDtUsingLocker(CDtUsingLocker.DtAction.Write, s_lockObject))
            {
                try
                {
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogFunctionStart(strMethodName);
                    // Does nothing while caching is disabled. The metadata XML in the root is not
                    // a directory, so the loop leaves it in place.
                    if (s_isEnablePrinterCache)
                    {
                        if (s_cacheInfoList != null)
                        {
                            s_cacheInfoList.Clear();
                        }
                        // Every subdirectory of the root is deleted recursively. An exception on
                        // one folder stops the loop and leaves the rest.
                        var subDirectoryList = Directory.GetDirectories(launchCacheRootFolderPath);
                        foreach (var subDirectory in subDirectoryList)
                        {
                            directoryDelete(subDirectory);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogErrorException(ex);
                }
                finally
                {
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogFunctionEnd(strMethodName);
                }
            }
        }

        /// <summary>
        /// プリンタキャッシュ削除(個別)
        /// </summary>
        /// <param name="i_printerName">プリンタ名</param>
        public static void DeletePrinterCache(string i_printerName)
        {
            string strMethodName = $"{LOG_CLASS_NAME}.{CIwLogger.GetMethodName()}";
            using (new CDtUsingLocker(CDtUsingLocker.DtAction.Write, s_lockObject)) {
                try {
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogFunctionStart(strMethodName, "Argument1 = {0}", i_printerName);
                    // Only printers already in the map are handled. For those,
                    // getPrinterDirectoryName returns the stored folder name rather than creating
                    // a new folder.
                    if (s_isEnablePrinterCache && s_cacheInfoList.ContainsKey(i_printerName))
                    {
                        // The folder is deleted before the map entry is removed. If the delete
                        // throws, the entry stays and the catch logs the error.
                        directoryDelete(Path.Combine(launchCacheRootFolderPath, getPrinterDirectoryName(i_printerName)));
                        s_cacheInfoList.Remove(i_printerName);
                    }
                }
                catch (Exception ex)
                {
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogErrorException(ex);
                }
                finally
                {
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogFunctionEnd(strMethodName);
                }
            }
        }

        /// <summary>
        /// テンプレートコンフリクト解消結果キャッシュ削除
        /// </summary>
        /// <param name="i_templateName">テンプレート名</param>
        public static void DeleteTemplateConflictResult(string i_templateName)
        {
            string strMethodName = $"{LOG_CLASS_NAME}.{CIwLogger.GetMethodName()}";
            using (new CDtUsingLocker(CDtUsingLocker.DtAction.Write, s_lockObject))
            {
                try
                {
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogFunctionStart(strMethodName, "Argument1 = {0}", i_templateName);
                    if (s_isEnablePrinterCache)
                    {
                        // Removes the template from every printer's in-memory map, not just one
                        // printer's.
                        foreach (var printerInfo in s_cacheInfoList)
                        {
                            if (printerInfo.Value.PrintTemplateConflictResultList.ContainsKey(i_templateName))
                            {
                                printerInfo.Value.PrintTemplateConflictResultList.Remove(i_templateName);
                            }
                        }
                        var subDirectoryList = Directory.GetDirectories(launchCacheRootFolderPath);
                        foreach (var subDirectory in subDirectoryList)
                        {
                            // Builds the same file name as getPrintTemplateConflictResultFilePath,
                            // with the extension dropped and .xml added. The file is deleted in
                            // every printer folder, whether or not it is in the map.
                            fileDelete(Path.Combine(subDirectory, TEMPLATE_FOLDER, Path.GetFileNameWithoutExtension(i_templateName) + XML_FILE_EXTENSION));
                        }
                    }
                }
                catch (Exception ex)
                {
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogErrorException(ex);
                }
                finally
                {
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogFunctionEnd(strMethodName);
                }
            }
        }

        /// <summary>
        /// 印刷設定制御データ生成結果キャッシュ削除
        /// </summary>
        /// <param name="i_printerName">printer name</param>
        public static void DeletePrintSettingsControlDataCreationResult(string i_printerName)
        {
            string strMethodName = $"{LOG_CLASS_NAME}.{CIwLogger.GetMethodName()}";
            using (new CDtUsingLocker(CDtUsingLocker.DtAction.Write, s_lockObject))
            {
                try
                {
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogFunctionStart(strMethodName, "Argument1 = {0}", i_printerName);

                    if (s_isEnablePrinterCache)
                    {
                        string printSettingsControlDataCreationResultFileFullPath =
                            getPrintSettingsControlDataCreationResultFilePath(i_printerName);
                        // fileDelete already checks that the file exists. This outer check only
                        // skips that call.
                        if (File.Exists(printSettingsControlDataCreationResultFileFullPath))
                        {
                            // ファイルを削除する
                            fileDelete(printSettingsControlDataCreationResultFileFullPath);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogErrorException(ex);
                }
                finally
                {
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogFunctionEnd(strMethodName);
                }
            }
        }
        #endregion

        #region キャッシュ取得メソッド
        /// <summary>
        /// テンプレートコンフリクト解消結果を保存している全テンプレート名一覧を取得
        /// </summary>
        /// <returns>テンプレート名一覧</returns>
        public static IList<string> GetPrintTemplateCacheFileNameList()
        {
            string strMethodName = $"{LOG_CLASS_NAME}.{CIwLogger.GetMethodName()}";
            List<string> templateNameList = null;
            // Returns null rather than an empty list when caching is off or no template files
            // exist.
            using (new CDtUsingLocker(CDtUsingLocker.DtAction.Write, s_lockObject))
            {
                try
                {
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogFunctionStart(strMethodName);
                    if (s_isEnablePrinterCache)
                    {
                        // Scans every printer folder's Template subfolder, so the list covers all
                        // printers on disk, not just those in the map.
                        var directoryNameList = Directory.GetDirectories(launchCacheRootFolderPath);
                        foreach (var directoryName in directoryNameList)
                        {
                            var printTemplateFolder = Path.Combine(directoryName, TEMPLATE_FOLDER);
                            if (Directory.Exists(printTemplateFolder))
                            {
                                var printTemplateFullPathList = Directory.GetFiles(printTemplateFolder);
                                if (printTemplateFullPathList.Length != 0)
                                {
                                    foreach (var printTemplateFile in printTemplateFullPathList)
                                    {
                                        if (templateNameList == null)
                                        {
                                            templateNameList = new List<string>();
                                        }
                                        var templateName = Path.GetFileNameWithoutExtension(printTemplateFile);
                                        // Duplicates are dropped with a linear search. For
                                        // example, Report.xml in folders 00000 and 00001 adds
                                        // Report once.
                                        if (!templateNameList.Contains(templateName))
                                        {
                                            templateNameList.Add(templateName);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogErrorException(ex);
                }
                finally
                {
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogFunctionEnd(strMethodName, "Return = {0}", templateNameList);
                }
            }
            return templateNameList;
        }

        /// <summary>
        /// プリンタ情報キャッシュ取得(全件)
        /// </summary>
        /// <returns>プリンタ情報</returns>
        public static IList<CDtDriverTypeFile> GetDriverTypeDataList()
        {
            string strMethodName = $"{LOG_CLASS_NAME}.{CIwLogger.GetMethodName()}";
            List<CDtDriverTypeFile> list = new List<CDtDriverTypeFile>();
            using (new CDtUsingLocker(CDtUsingLocker.DtAction.Write, s_lockObject))
            {
                try
                {
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogFunctionStart(strMethodName);
                    // Runs even while caching is disabled. It reads the DriverType.xml of every
                    // folder that has one, and a failure in one stops the loop, returning the
                    // entries read so far.
                    var subDirectoryList = Directory.GetDirectories(launchCacheRootFolderPath);
                    foreach (var subDirectory in subDirectoryList)
                    {
                        var driverTypeFile = Path.Combine(subDirectory, DRIVER_TYPE_CACHE_FILE);
                        if (Directory.Exists(subDirectory) && File.Exists(driverTypeFile))
                        {
                            var cacheData = new CDtDriverTypeFile(driverTypeFile);
                            if (cacheData != null)
                            {
                                list.Add(cacheData);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogErrorException(ex);
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogError("GetDriverTypeDataList()");
                }
                finally
                {
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogFunctionEnd(strMethodName, "Return = {0}", list);
                }
            }
            return list;
        }

        /// <summary>
        /// Device Capabilitiesキャッシュ復元状態の設定
        /// </summary>
        /// <param name="i_printerName">プリンタ名</param>
        /// <param name="i_isDeviceCapabilitiesRestoreCacheFile">キャッシュから復元したか</param>
        public static void SetDeviceCapabilitiesRestoreCacheFile(string i_printerName, bool i_isDeviceCapabilitiesRestoreCacheFile)
        {
            string strMethodName = $"{LOG_CLASS_NAME}.{CIwLogger.GetMethodName()}";
            using (new CDtUsingLocker(CDtUsingLocker.DtAction.Write, s_lockObject))
            {
                try
                {
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogFunctionStart(strMethodName, "Argument1 = {0} : Argument2 = {1}", i_printerName, i_isDeviceCapabilitiesRestoreCacheFile);
                    if (s_isEnablePrinterCache)
                    {
                        // Sets the flag on the printer's map entry. The value is read back by
                        // IsLoadedDeviceCache.
                        if (s_cacheInfoList.ContainsKey(i_printerName))
                        {
                            s_cacheInfoList[i_printerName].IsDeviceCapabilitiesRestoreCacheFile = i_isDeviceCapabilitiesRestoreCacheFile;
                        }
                        else
                        {
                            CDtCacheInfo cacheInfo = new CDtCacheInfo();
                            cacheInfo.PrinterDirectoryName = getPrinterDirectoryName(i_printerName);
                            cacheInfo.IsDeviceCapabilitiesRestoreCacheFile = i_isDeviceCapabilitiesRestoreCacheFile;
                            s_cacheInfoList.Add(i_printerName, cacheInfo);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogErrorException(ex);
                }
                finally
                {
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogFunctionEnd(strMethodName);
                }
            }
        }

        /// <summary>
        /// Device Capabilitiesキャッシュが有効か
        /// </summary>
        /// <param name="i_printerName">プリンタ名</param>
        /// <returns>判定結果</returns>
        public static bool GetDeviceCapabilitiesRestoreCacheFile(string i_printerName) {
            string strMethodName = $"{LOG_CLASS_NAME}.{CIwLogger.GetMethodName()}";
            bool isLoaded = false;
            using (new CDtUsingLocker(CDtUsingLocker.DtAction.Read, s_lockObject)) {
                try {
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogFunctionStart(strMethodName, "Argument1 = {0}", i_printerName);
                    // Only the in-memory flag is returned. A printer missing from the map reads as
                    // false.
                    if (s_isEnablePrinterCache && s_cacheInfoList.ContainsKey(i_printerName)) {
                        isLoaded = s_cacheInfoList[i_printerName].IsDeviceCapabilitiesRestoreCacheFile;
                    }
                }
                catch (Exception ex)
                {
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogErrorException(ex);
                }
                finally
                {
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogFunctionEnd(strMethodName);
                }
            }
            return isLoaded;
        }
        #endregion

        #region キャッシュファイルのパス生成メソッド
        /// <summary>
        /// Device Capabilitiesフルパスを生成
        /// </summary>
        /// <param name="i_printerName">プリンタ名</param>
        /// <returns>Device Capabilitiesフルパス</returns>
        private static string getDeviceCapabilitiesFilePath(string i_printerName)
        {
            // Every path builder goes through getPrinterDirectoryName, so building a path for an
            // unknown printer assigns and creates a numbered folder as a side effect.
            return Path.Combine(Path.Combine(launchCacheRootFolderPath, getPrinterDirectoryName(i_printerName)), DEVICE_CAPABILITIES_CACHE_FILE);
        }

        /// <summary>
        /// InitialDevModeフルパスを生成
        /// </summary>
        /// <param name="i_printerName">プリンタ名</param>
        /// <returns>InitialDevModeフルパス</returns>
        private static string getInitialDevModeFilePath(string i_printerName)
        {
            return Path.Combine(Path.Combine(launchCacheRootFolderPath, getPrinterDirectoryName(i_printerName)), INITIAL_DEVMODE_CACHE_FILE);
        }

        /// <summary>
        /// ResetDevModeフルパスを生成
        /// </summary>
        /// <param name="i_printerName">プリンタ名</param>
        /// <returns>ResetDevModeフルパス</returns>
        private static string getResetDevModeFilePath(string i_printerName)
        {
            return Path.Combine(Path.Combine(launchCacheRootFolderPath, getPrinterDirectoryName(i_printerName)), RESET_DEVMODE_CACHE_FILE);
        }

        /// <summary>
        /// Print Settingsコンフリクト解消結果フルパスを生成
        /// </summary>
        /// <param name="i_printerName">プリンタ名</param>
        /// <returns>Print Settingsコンフリクト解消結果フルパス</returns>
        private static string getPrintSettingsConflictResultFilePath(string i_printerName)
        {
            return Path.Combine(Path.Combine(launchCacheRootFolderPath, getPrinterDirectoryName(i_printerName)), PRINT_SETTINGS_CONFLICT_RESULT_CACHE_FILE);
        }

        /// <summary>
        /// 印刷設定制御データ生成結果ファイルフルパスを生成
        /// </summary>
        /// <param name="i_printerName">プリンタ名</param>
        /// <returns>印刷設定制御データ生成結果ファイルフルパス</returns>
        private static string getPrintSettingsControlDataCreationResultFilePath(string i_printerName)
        {
            return Path.Combine(Path.Combine(launchCacheRootFolderPath, getPrinterDirectoryName(i_printerName)),
                PRINT_SETTINGS_CONTROL_DATA_CREATION_RESULT_CACHE_FILE_NAME);
        }
        
        /// <summary>
        /// テンプレートコンフリクト解消結果フルパスを生成
        /// </summary>
        /// <param name="i_printerName">プリンタ名</param>
        /// <param name="i_templateName">テンプレート名</param>
        /// <returns>テンプレートコンフリクト解消結果ファイルフルパス</returns>
        private static string getPrintTemplateConflictResultFilePath(string i_printerName, string i_templateName)
        {
            // Adds the Template subfolder between the printer folder and the file name.
            var tmplitateFolder = Path.Combine(launchCacheRootFolderPath, getPrinterDirectoryName(i_printerName), TEMPLATE_FOLDER);
            var templateName = Path.GetFileNameWithoutExtension(i_templateName);
            // For example, template Report.abc for a printer in folder 00001 becomes
            // 00001\Template\Report.xml under the cache root.
            return Path.Combine(tmplitateFolder, templateName + XML_FILE_EXTENSION);
        }

        /// <summary>
        /// DriverTypeフルパスを生成
        /// </summary>
        /// <param name="i_printerName">プリンタ名</param>
        /// <returns>DriverTypeフルパス</returns>
        private static string getDriverTypeFilePath(string i_printerName)
        {
            return Path.Combine(Path.Combine(launchCacheRootFolderPath, getPrinterDirectoryName(i_printerName)), DRIVER_TYPE_CACHE_FILE);
        }

        /// <summary>
        /// ファイル名からバックアップファイル名を取得
        /// </summary>
        /// <param name="i_filePath">対象ファイルフルパス</param>
        /// <returns>バックアップファイルフルパス</returns>
        private static string getBakFilePath(string i_filePath)
        {
            // Example: C:\x\DriverType.xml becomes C:\x\DriverType_bak.xml. The backup stays in
            // the same folder with the same extension.
            return Path.Combine(Path.GetDirectoryName(i_filePath), Path.GetFileNameWithoutExtension(i_filePath) + BAK_FILE_NAME + Path.GetExtension(i_filePath));
        }
        #endregion

        #region 汎用メソッド
        /// <summary>
        /// 指定したプリンタ名でキャッシュ管理しているフォルダ名を取得
        /// </summary>
        /// <param name="i_printerName">プリンタ名</param>
        /// <returns>キャッシュフォルダ名</returns>
        private static string getPrinterDirectoryName(string i_printerName)
        {
            string folderName = string.Empty;
            // Reads the map without taking a lock itself. Every caller shown already holds the
            // write lock on s_lockObject.
            if (s_cacheInfoList.ContainsKey(i_printerName))
            {
                folderName = s_cacheInfoList[i_printerName].PrinterDirectoryName;
            }
            else
            {
                // A printer not yet in the map gets the first free numbered folder, which is
                // created on disk and recorded in a new map entry.
                using (new CDtUsingLocker(CDtUsingLocker.DtAction.Write, s_lockObject)) {
                    folderName = createSerialNumberFolderName();
                    CDtCacheInfo cacheInfo = new CDtCacheInfo();
                    cacheInfo.PrinterDirectoryName = folderName;
                    s_cacheInfoList.Add(i_printerName, cacheInfo);
                }
            }
            return folderName;
        }

        /// <summary>
        /// 連番フォルダを作成する
        /// </summary>
        /// <returns>作成フォルダ</returns>
        private static string createSerialNumberFolderName()
        {
            // フォルダの作成結果
            string name = string.Empty;

            // フォルダ作成が成功するまで繰り返す
            for (int index = 0; index < SERIAL_NUMBER_MAX_VALUE; index++)
            {

                // フォルダ名を作る
                string folder = string.Format(CultureInfo.CurrentCulture, "{0:D5}", index);

                // フォルダのフルパスを作る
                string path = Path.Combine(launchCacheRootFolderPath, folder);

                // フォルダが存在しない
                if (!Directory.Exists(path))
                {
                    // Names are tried in order: if 00000 and 00001 exist, 00002 is created and
                    // returned. A folder made between the existence check and the create still
                    // passes the check below.
                    Directory.CreateDirectory(path);

                    // 成功している
                    if (Directory.Exists(path))
                    {
                        name = folder;
                        break; // 処理を抜ける
                    }
                }
            }
            // Returns an empty string when every name up to 99998 already exists. Paths built from
            // it then point at the cache root itself.
            return name;
        }

        /// <summary>
        /// ファイルを削除する
        /// </summary>
        /// <param name="i_filePath">削除対象のファイルパス</param>
        private static void fileDeleteWithTmp(string i_filePath)
        {
            // Deletes the data file first, then its .tmp marker. An error on the first delete is
            // rethrown, so the marker is then left in place.
            fileDelete(i_filePath);
            fileDelete(Path.ChangeExtension(i_filePath, TMP_FILE_EXTENSION));
        }

        /// <summary>
        /// ファイルを削除する
        /// </summary>
        /// <param name="i_filePath">削除対象のファイルパス</param>
        private static void fileDelete(string i_filePath)
        {
            // The default rethrows deletion errors to the caller after logging them.
            fileDelete(i_filePath, false);
        }

        /// <summary>
        /// ファイルを削除する
        /// </summary>
        /// <param name="i_filePath">削除対象のファイルパス</param>
        private static void fileDelete(string i_filePath, bool i_absorbException)
        {
            try
            {
                // A missing file is not an error, so deleting an already deleted cache file is
                // harmless.
                if (File.Exists(i_filePath))
                {
                    CIwFile.Delete(i_filePath);
                }
            }
            catch (Exception ex)
            {
                Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogErrorException(ex);
                Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogError("fileDelete()");
                // When i_absorbException is true the error is only logged. The validate helpers
                // and the save rollbacks rely on this so that cleanup never masks the original
                // result.
                if (!i_absorbException)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// フォルダを削除する
        /// </summary>
        /// <param name="i_directoryPath">削除対象のフォルダパス</param>
        private static void directoryDelete(string i_directoryPath)
        {
            if (Directory.Exists(i_directoryPath))
            {
                // Recursive delete removes the folder with all files and subfolders, including
                // Template.
                Directory.Delete(i_directoryPath, true);
            }
        }

        /// <summary>
        /// フォルダを作成する
        /// </summary>
        /// <param name="i_filePath">作成対象のファイルパス</param>
        private static void directoryCreate(string i_filePath)
        {
            // Takes a file path and creates its parent folder, so callers pass the target file
            // path, not the folder path.
            var directory = Path.GetDirectoryName(i_filePath);
            if (!Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }
        }

        /// <summary>
        /// XMLタイプのキャッシュ読み込み処理(バックアップファイルで処理含む)
        /// </summary>
        /// <param name="i_cacheFilePath">対象ファイルフルパス</param>
        /// <returns>判定結果</returns>
        private static bool validateXMLCacheFile(string i_cacheFilePath)
        {
            string strMethodName = $"{LOG_CLASS_NAME}.{CIwLogger.GetMethodName()}";
            bool isLoaded = false;
            string bakFileFullPath = string.Empty;

            try
            {
                Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogLocalFunctionStart(strMethodName, "Argument1 = {0}", i_cacheFilePath);

                // The backup path is computed first so the finally block can delete it whether or
                // not the try succeeded.
                bakFileFullPath = getBakFilePath(i_cacheFilePath);

                // ファイルが存在することを確認
                if (File.Exists(i_cacheFilePath))
                {
                    // バックアップファイルが存在している場合は:以前読み込みに失敗している
                    if (File.Exists(bakFileFullPath))
                    {
                        // Deleted before the load. This method writes no backup itself.
                        File.Delete(bakFileFullPath);
                    }

                    // Xmlで読み込みできるか確認 → できなければ例外
                    XmlDocument xmlDoc = new XmlDocument();
                    // A load failure throws into the catch and leaves isLoaded false. The finally
                    // then deletes the cache file.
                    CIwFile.Load(ref xmlDoc, i_cacheFilePath, true);

                    isLoaded = File.Exists(bakFileFullPath);
                }
            }
            catch (Exception ex)
            {
                Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogErrorException(ex);
            }
            finally {

                // 読み込みが失敗している場合
                if (!isLoaded)
                {
                    // 壊れているファイルを削除する(エラーでも無視)
                    fileDelete(i_cacheFilePath, true);
                }

                // バックアップファイルを削除(エラーでも無視)
                fileDelete(bakFileFullPath, true);

                // Uses the local-function log variants, unlike the public methods, which use
                // LogFunctionStart and LogFunctionEnd.
                Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogLocalFunctionEnd(strMethodName, "Return = {0}", isLoaded);
            }
            return isLoaded;
        }

        /// <summary>
        /// binaryタイプのキャッシュ読み込み処理
        /// </summary>
        /// <param name="i_cacheFilePath">対象ファイルフルパス</param>
        /// <returns>判定結果</returns>
        private static bool validateBinaryCacheFile(string i_cacheFilePath) {
            // Checks the .tmp marker that the binary save methods create before writing and delete
            // afterwards. A leftover marker means the last write did not finish.
            string strMethodName = $"{LOG_CLASS_NAME}.{CIwLogger.GetMethodName()}";
            bool isLoaded = false;
            // Example: PrinterSettings.bin is checked against PrinterSettings.tmp in the same
            // folder.
            string tmpFileFullPath = Path.ChangeExtension(i_cacheFilePath, TMP_FILE_EXTENSION);

            try
            {
                // No catch block is present, so an exception from the existence checks reaches the
                // caller after the finally runs. The Load methods log it there.
                Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogLocalFunctionStart(strMethodName, "Argument1 = {0}", i_cacheFilePath);

                // ファイルが存在することを確認
                if (File.Exists(i_cacheFilePath))
                {
                    // テンポラリファイルがなければ正常
                    isLoaded = !File.Exists(tmpFileFullPath);
                }
            }
            finally
            {
                // 読み込みが失敗している場合
                if (!isLoaded)
                {
                    // 壊れているファイルを削除する(エラーでも無視)
                    fileDelete(i_cacheFilePath, true);
                }

                // テンポラリファイルを削除(エラーでも無視)
                fileDelete(tmpFileFullPath, true);

                // By this point the marker has been removed in every case, and the cache file too
                // if it was rejected.
                Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogLocalFunctionEnd(strMethodName, "Return = {0}", isLoaded);
            }
            return isLoaded;
        }
        #endregion

        /// <summary>
        /// Print Settings Control Data Creation Resultを保存する。
        /// </summary>
        /// <param name="i_printerName">Printer name</param>
        /// <param name="i_printSettingsControlDataCreationResult">Print Settings Control Data Creation Result</param>
        private static void savePrintSettingsControlDataCreationResult(string i_printerName, string i_printSettingsControlDataCreationResult)
        {
            string strMethodName = $"{LOG_CLASS_NAME}.{CIwLogger.GetMethodName()}";
            using (new CDtUsingLocker(CDtUsingLocker.DtAction.Write, s_lockObject))
            {
                try
                {
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogFunctionStart(strMethodName, "Argument1 = {0} : Argument2 = {1}", i_printerName, "i_printSettingsControlDataCreationResult");
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogInformation(strMethodName + " : Argument1 = {0} : Argument2 = {1}", i_printerName, i_printSettingsControlDataCreationResult);

                    // Reached from Terminate, which passes only non-empty text. A value that is
                    // not XML makes Load throw, and the catch only logs it.
                    if (s_isEnablePrinterCache && !string.IsNullOrEmpty(i_printerName))
                    {
                        string printSettingsControlDataCreationResultFileFullPath = getPrintSettingsControlDataCreationResultFilePath(i_printerName);
                        // Parsing before saving means an invalid string never replaces a valid
                        // file already on disk.
                        using (StringReader stringReader = new StringReader(i_printSettingsControlDataCreationResult))
                        {
                            XmlDocument xmlDoc = new XmlDocument();
                            // The parent folder is created only after parsing succeeds, so invalid
                            // input leaves no empty folder behind.
                            xmlDoc.Load(stringReader);
                            var directoryPath = Path.GetDirectoryName(printSettingsControlDataCreationResultFileFullPath);
                            if (!Directory.Exists(directoryPath))
                            {
                                Directory.CreateDirectory(directoryPath);
                            }
                            // Print Settings Control Data Creation Resultを保存する
                            CIwFile.Save(xmlDoc, printSettingsControlDataCreationResultFileFullPath);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogErrorException(ex);
                }
                finally
                {
                    Selnevel.elroVo.Common.PrinterCacheManager.CDtDefines.LOGGER.LogFunctionEnd(strMethodName);
                }
            }
        }
    }
}
