/*
 * Keeps one device-capabilities object per printer name and hands it out with a reference count.
 * The object is built either by restoring a serialized copy from the printer cache files or by
 * querying the driver. GetDeviceCapabilities fills the cache and raises the count, and
 * ReleaseDeviceCapabilities lowers it. deleteMemoryCache disposes an unused entry, or parks a used
 * one in a pending-deletion list that ReleaseDeviceCapabilities empties at count zero. One
 * recursive reader/writer lock guards all the dictionaries, so methods that hold it can call each
 * other. Most lookups need Initialize to have run, though GetDeviceCapabilities runs it itself.
 * Terminate saves every entry to the cache files and disposes it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Common.PaperUtility;
using Selnevel.elroVo.Common.PrinterCacheManager;
using Selnevel.elroVo.DocumentModel.Common;

namespace Selnevel.elroVo.Binder.Device
{
    /// <summary>
    /// デバイス情報キャッシュ管理クラス
    /// </summary>
    public static class CDtDeviceManager
    {
        /// <summary>
        /// Log Class Name
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtDeviceManager";

        /// <summary>
        /// Device Capabilities Cache Storage area
        /// </summary>
        static Dictionary<string, CDtDeviceCacheInfo> s_deviceCacheInfoList = null;

        /// <summary>
        /// Read/write access objects per printer (also used to control disposal of unmanaged resources).
        /// </summary>
        static Dictionary<string, CDtReadWriteAccess> s_cacheReadWriteAccessList = new Dictionary<string, CDtReadWriteAccess>();

        /// <summary>
        /// Device Capabilities Cache Storage area (pending deletion)
        /// </summary>
        static Dictionary<string, CDtDeviceCacheInfo> s_deletionDeviceCacheInfoList = null;

        /// <summary>
        /// Thread Lock Object
        /// </summary>
        private static ReaderWriterLockSlim s_lockObject = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);

        /// <summary>
        /// デバイス情報変更通知コールバック
        /// </summary>
        public static NotifyChangedDeviceCapabilities NotifyChangedDeviceCapabilitiesCallback { get; private set; }

        /// <summary>
        /// プリンタキャッシュ
        /// </summary>
        public static ICollection<string> CachePrinters {
            get {
                var cacheList = new List<string>();
                // Builds a snapshot under the read lock, keeping only printers whose restore flag,
                // set by GetDeviceCapabilities, says the entry came from the cache file. The
                // returned list is a copy, so callers can iterate it without the lock. The keys
                // are read without a null check, so Initialize must have run first.
                using (new CDtUsingLocker(CDtUsingLocker.DtAction.Read, s_lockObject)) {
                    foreach (string printerName in s_deviceCacheInfoList.Keys) {
                        if (CDtPrinterCacheFileManager.IsLoadedDeviceCache(printerName)) {
                            cacheList.Add(printerName);
                        }
                    }
                }

                return cacheList;
            }
        }

        /// <summary>
        /// デバイス情報キャッシュ管理クラスを初期化します.
        /// </summary>
        public static void Initialize()
        {
            var func = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();
            using (new CDtUsingLocker(CDtUsingLocker.DtAction.Write, s_lockObject)) {
                try {
                    CDtDefines.LOGGER.LogFunctionStart(func);
                    // The one-time setup runs only while the cache dictionary is null. Terminate
                    // clears the dictionaries but does not null them, so a later call skips this
                    // block and only repeats the check-controller setup below.
                    if (s_deviceCacheInfoList == null) {
                        s_deviceCacheInfoList = new Dictionary<string, CDtDeviceCacheInfo>();
                        s_deletionDeviceCacheInfoList = new Dictionary<string, CDtDeviceCacheInfo>();
                        CDtPrinterCacheFileManager.Initialize();

                        // プリンタプロパティキャッシュの有効無効判定.
                        var printerList = CDtDeviceUtility.GetInstalledPrinters();
                        // The printer-ID list is built only when the installed-printer query
                        // returns a list; a null result leaves the file manager without one.
                        if (printerList != null) {
                            CDtPrinterCacheFileManager.CreatePrinterIdList(printerList);
                        }
                    }

                    // The check controller starts only when the printer cache is enabled. It
                    // receives a lambda that routes its change reports into
                    // NotifyChangedDeviceCapabilities, which drops the printer's memory and file
                    // caches and forwards the name to the registered callback.
                    if (CDtPrinterCacheFileManager.IsEnablePrinterCache) {
                        // デバイスキャパビリティキャッシュチェック制御を実行.
                        Action<string> changedDeviceCapabilitiesCallback = (printerName) => {
                            NotifyChangedDeviceCapabilities(printerName);
                        };

                        CDtDeviceCapabilityCacheCheckController.Initialize(changedDeviceCapabilitiesCallback);
                    }
                } finally {
                    CDtDefines.LOGGER.LogFunctionEnd(func);
                }
            }
        }

        /// <summary>
        /// デバイス情報キャッシュ管理クラスを終了します.
        /// </summary>
        public static void Terminate()
        {
            var func = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();

            // キャッシュ有効判定処理が有効の場合、キャッシュ有効判定処理を終了する.
            if (CDtPrinterCacheFileManager.IsEnablePrinterCache) {
                // Stopped before the write lock is taken, under the same cache-enabled condition
                // under which Initialize started it.
                CDtDeviceCapabilityCacheCheckController.Terminate();
            }

            using (new CDtUsingLocker(CDtUsingLocker.DtAction.Write, s_lockObject)) {
                try {
                    CDtDefines.LOGGER.LogFunctionStart(func);
                    if (s_deviceCacheInfoList != null) {
                        // プリンタキャッシュをファイルに書き込み.
                        foreach (var deviceCacheInfo in s_deviceCacheInfoList) {
                            // For each cached printer the driver name and driver type are written
                            // first, then the capabilities are serialized to the cache file.
                            // Disposal comes last because both saves read from the live object.
                            CDtPrinterCacheFileManager.SavePrinterInfo(deviceCacheInfo.Key,
                                deviceCacheInfo.Value.DeviceCapabilities.DriverName,
                                CDtDeviceUtility.GetDriverType(deviceCacheInfo.Key).ToString());

                            var deviceCapabilities = deviceCacheInfo.Value.DeviceCapabilities;
                            CDtPrinterCacheFileManager.SaveDeviceCapabilities(
                                deviceCacheInfo.Key, deviceCapabilities);
                            DeleteDeviceCapabilities(deviceCapabilities);
                            deviceCapabilities = null;
                        }

                        // Every entry was disposed in the loop above, so the dictionary is cleared
                        // without further cleanup; it stays non-null.
                        s_deviceCacheInfoList.Clear();

                        // Dispose CReadWriteAccess object.
                        foreach (var readWriteAccess in s_cacheReadWriteAccessList) {
                            // The shared read/write access objects are disposed in a separate pass
                            // after all capabilities objects that reference them have been
                            // disposed.
                            var rwa = readWriteAccess.Value;
                            rwa.Dispose();
                            rwa = null;
                        }

                        s_cacheReadWriteAccessList.Clear();
                    }

                    // Clearing the callback lets a later ConnectNotifyChangedDeviceCapabilities
                    // register a new one, since that method only sets it while it is null.
                    if (NotifyChangedDeviceCapabilitiesCallback != null) {
                        NotifyChangedDeviceCapabilitiesCallback = null;
                    }
                } finally {
                    CDtDefines.LOGGER.LogFunctionEnd(func);
                }
            }
        }

        #region Public

        /// <summary>
        /// キャッシュDevMode復元完了イベント処理
        /// </summary>
        /// <param name="i_printerName"></param>
        /// <returns></returns>
        public static bool IsLoadedDeviceCache(string i_printerName)
        {
            var func = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();
            bool isLoaded = false;
            using (new CDtUsingLocker(CDtUsingLocker.DtAction.Read, s_lockObject)) {
                try {
                    CDtDefines.LOGGER.LogFunctionStart(func, "Argument1 = {0}", i_printerName);
                    // Returns the restore flag that GetDeviceCapabilities stored for this printer:
                    // true when the capabilities came from the cache file, false when they were
                    // rebuilt from the driver. An ArgumentNullException is logged and yields
                    // false.
                    isLoaded = CDtPrinterCacheFileManager.GetDeviceCapabilitiesRestoreCacheFile(i_printerName);
                } catch (ArgumentNullException e) {
                    CDtDefines.LOGGER.LogErrorException(e);
                } finally {
                    CDtDefines.LOGGER.LogFunctionEnd(func, "Return = {0}", isLoaded);
                }
            }

            return isLoaded;
        }

        /// <summary>
        /// プリンタDevMode復元
        /// </summary>
        /// <param name="i_printerName">プリンタ名</param>
        /// <returns>true。復元成功／false。復元失敗</returns>
        public static bool ResetDevMode(string i_printerName)
        {
            var func = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();
            var ret = false;
            using (new CDtUsingLocker(CDtUsingLocker.DtAction.Write, s_lockObject)) {
                try {
                    CDtDefines.LOGGER.LogFunctionStart(func, "Argument1 = {0}",
                                                       i_printerName);
                    // A printer not yet in the memory cache returns false without touching the
                    // driver. Otherwise the result comes from the cached capabilities object's own
                    // ResetDevMode.
                    if (s_deviceCacheInfoList.ContainsKey(i_printerName)) {
                        ret = s_deviceCacheInfoList[i_printerName].DeviceCapabilities.ResetDevMode(i_printerName);
                    }
                } catch (ArgumentNullException e) {
                    CDtDefines.LOGGER.LogErrorException(e);
                } finally {
                    CDtDefines.LOGGER.LogFunctionEnd(func, "Return = {0}", ret);
                }
            }

            return ret;
        }

        /// <summary>
        /// プリンタDevMode初期化
        /// </summary>
        /// <param name="i_printerName">プリンタ名</param>
        public static void SaveResetDevMode(string i_printerName)
        {
            var func = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();
            using (new CDtUsingLocker(CDtUsingLocker.DtAction.Write, s_lockObject)) {
                try {
                    if (s_deviceCacheInfoList.ContainsKey(i_printerName)) {
                        // Persists the cached object's current DEVMODE in the ResetDevMode slot,
                        // separate from the InitialDevMode slot that restoreDeviceCapabilities
                        // validates against. An uncached printer is skipped silently.
                        CDtPrinterCacheFileManager.SaveDevMode(i_printerName,
                            CDtPrinterCacheFileManager.DevModeType.ResetDevMode,
                            s_deviceCacheInfoList[i_printerName].DeviceCapabilities.DevModeHandle.GetDevMode());
                    }
                } catch (ArgumentNullException e) {
                    CDtDefines.LOGGER.LogErrorException(e);
                } finally {
                    CDtDefines.LOGGER.LogFunctionEnd(func);
                }
            }
        }

        /// <summary>
        /// 全デバイスキャパビリティキャッシュ削除
        /// </summary>
        public static void ClearAllDeviceCapabilitiesCache()
        {
            var func = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();
            using (new CDtUsingLocker(CDtUsingLocker.DtAction.Write, s_lockObject)) {
                try {
                    CDtDefines.LOGGER.LogFunctionStart(func);
                    // The keys are copied first because deleteMemoryCache removes each entry from
                    // the dictionary, and removing while enumerating the live key collection would
                    // throw.
                    var printList = new List<string>(s_deviceCacheInfoList.Keys);
                    foreach (var printerName in printList) {
                        deleteMemoryCache(printerName);
                    }
                } finally {
                    CDtDefines.LOGGER.LogFunctionEnd(func);
                }
            }
        }

        #endregion Public

        #region Internal

        /// <summary>
        /// デバイス情報変更通知コールバック 設定イベント
        /// </summary>
        /// <param name="i_notifyChangedDeviceCapabilities">コールバック</param>
        internal static void ConnectNotifyChangedDeviceCapabilities(NotifyChangedDeviceCapabilities
                                                                    i_notifyChangedDeviceCapabilities)
        {
            var func = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();
            using (new CDtUsingLocker(CDtUsingLocker.DtAction.Write, s_lockObject)) {
                try {
                    CDtDefines.LOGGER.LogFunctionStart(func, "Argument1 = {0}",
                                                       i_notifyChangedDeviceCapabilities);
                    // Only the first callback is kept; later calls are ignored until Terminate
                    // resets the property to null.
                    if (NotifyChangedDeviceCapabilitiesCallback == null) {
                        NotifyChangedDeviceCapabilitiesCallback = i_notifyChangedDeviceCapabilities;
                    }
                } finally {
                    CDtDefines.LOGGER.LogFunctionEnd(func);
                }
            }
        }

        /// <summary>
        /// DeviceCapabilities取得イベント
        /// </summary>
        /// <param name="i_printerName">プリンタ名</param>
        /// <param name="i_driverName">ドライバ名</param>
        /// <returns>DeviceCapabilities</returns>
        internal static CDtDeviceCapabilities GetDeviceCapabilities(string i_printerName, string i_driverName)
        {
            var func = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();
            CDtDeviceCapabilities cacheCapabilities = null;
            using (new CDtUsingLocker(CDtUsingLocker.DtAction.Write, s_lockObject)) {
                try {
                    CDtDefines.LOGGER.LogFunctionStart(func, "Argument1 = {0} : Argument2 = {1}",
                                                       i_printerName, i_driverName);

                    // A lookup before Initialize triggers it here; the recursive lock lets
                    // Initialize take the write lock again.
                    if (s_deviceCacheInfoList == null) {
                        Initialize();
                    }

                    // On a miss the cache is filled in two stages. restoreDeviceCapabilities tries
                    // the serialized copy, and returns false for no file, a DEVMODE mismatch or
                    // any exception. In that case getDeviceCapabilities queries the driver and
                    // saves a fresh initial DEVMODE. The outcome is stored as the restore flag
                    // that IsLoadedDeviceCache and CachePrinters read later.
                    if (s_deviceCacheInfoList.ContainsKey(i_printerName) == false) {
                        // プリンターのデバイスキャパビリティキャッシュが無い.
                        // デバイスキャパビリティキャッシュの復元を有効にするか判定
                        bool isEnableRestore = restoreDeviceCapabilities(i_printerName, i_driverName);
                        if (isEnableRestore == false) {
                            // デバイスキャパビリティキャッシュの復元を有効にできなかった場合、取得しにいく.
                            getDeviceCapabilities(i_printerName, i_driverName);
                        }

                        // DeviceCapabilitiesのキャッシュ作成が完了したときに挙げておくフラグ
                        CDtPrinterCacheFileManager.SetDeviceCapabilitiesRestoreCacheFile(i_printerName, isEnableRestore);
                    }

                    // この時点であるはず。
                    cacheCapabilities = s_deviceCacheInfoList[i_printerName].DeviceCapabilities;
                    // Each successful call raises the reference count by one and must be balanced
                    // by ReleaseDeviceCapabilities. For example, two callers leave the count at 2,
                    // and a deleteMemoryCache in between then moves the entry to the
                    // pending-deletion list instead of disposing it.
                    if (cacheCapabilities != null) {
                        var cache = s_deviceCacheInfoList[i_printerName];
                        ++cache.ReferenceCount;
                    }
                } finally {
                    CDtDefines.LOGGER.LogFunctionEnd(func, "Return = {0}", cacheCapabilities);
                }
            }

            return cacheCapabilities;
        }

        /// <summary>
        /// プリンタドライバ仕様変更通知
        /// </summary>
        /// <param name="i_printerName">プリンタ名</param>
        internal static void NotifyChangedDeviceCapabilities(string i_printerName)
        {
            var func = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();
            using (new CDtUsingLocker(CDtUsingLocker.DtAction.Write, s_lockObject)) {
                try {
                    CDtDefines.LOGGER.LogFunctionStart(func, "Argument1 = {0}", i_printerName);
                    // The in-memory entry is dropped and then the cache files are deleted, so the
                    // next GetDeviceCapabilities finds neither and rebuilds from the driver. The
                    // callback runs last, while the write lock is still held.
                    deleteMemoryCache(i_printerName);
                    CDtPrinterCacheFileManager.DeletePrinterCache(i_printerName);
                    if (NotifyChangedDeviceCapabilitiesCallback != null) {
                        NotifyChangedDeviceCapabilitiesCallback(i_printerName);
                    }
                } finally {
                    CDtDefines.LOGGER.LogFunctionEnd(func);
                }
            }
        }

        /// <summary>
        /// 使用を終了したことを知らせ、リソースを開放可能にする
        /// </summary>
        /// <param name="i_printerName">対象プリンタ</param>
        /// <param name="i_isDeletionCache">削除対象キャッシュか？</param>
        internal static void ReleaseDeviceCapabilities(string i_printerName, bool i_isDeletionCache)
        {
            var func = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();
            using (new CDtUsingLocker(CDtUsingLocker.DtAction.Write, s_lockObject)) {
                try {
                    CDtDefines.LOGGER.LogFunctionStart(func, "Argument1 = {0}", i_printerName);

                    // When the caller passes true and a pending entry exists, that entry's count
                    // is lowered, and the entry is disposed and removed once it reaches zero.
                    // Otherwise only the live entry's count is lowered; live entries are never
                    // disposed here. Example: pending count 1 goes to 0, and the entry is disposed
                    // and removed.
                    if (i_isDeletionCache && s_deletionDeviceCacheInfoList.ContainsKey(i_printerName)) {
                        // ガベージキャッシュか？
                        if (s_deletionDeviceCacheInfoList[i_printerName].ReferenceCount != 0) {
                            // 利用数減算
                            var cache = s_deletionDeviceCacheInfoList[i_printerName];
                            // The count is unsigned and is lowered only when nonzero, so an extra
                            // release leaves it at 0 instead of wrapping to UInt32.MaxValue.
                            --cache.ReferenceCount;
                        }

                        // A pending entry whose count is already zero on arrival is also disposed
                        // and removed here.
                        if (s_deletionDeviceCacheInfoList[i_printerName].ReferenceCount == 0) {
                            // 利用数ゼロのであれば、再生やキャパビリティを削除できるので削除する.
                            CDtDeviceCapabilities deviceCapabilities = s_deletionDeviceCacheInfoList[i_printerName]
                                                                       .DeviceCapabilities;
                            DeleteDeviceCapabilities(deviceCapabilities);
                            deviceCapabilities = null;
                            s_deletionDeviceCacheInfoList.Remove(i_printerName);
                        }
                    } else if (s_deviceCacheInfoList.ContainsKey(i_printerName)) {
                        // 通常物はキャッシュ管理から利用数の操作のみとする.
                        if (s_deviceCacheInfoList[i_printerName].ReferenceCount != 0) {
                            // 利用数減算
                            var cache = s_deviceCacheInfoList[i_printerName];
                            --cache.ReferenceCount;
                        }
                    }
                } catch (CDtDeviceCapabilityException de) {
                    // Only CDtDeviceCapabilityException is caught and logged; any other exception
                    // leaves the method after the finally block logs the end.
                    CDtDefines.LOGGER.LogErrorException(de);
                } finally {
                    CDtDefines.LOGGER.LogFunctionEnd(func);
                }
            }
        }

        /// <summary>
        /// プリンタのキャッシュ情報（デバイスキャパビリティ）を保持しているか？
        /// </summary>
        /// <param name="i_printerName">プリンタ名</param>
        /// <returns>true:保持。false:未保持</returns>
        internal static bool HasSpecifiedPrinterCacheData(string i_printerName)
        {
            var func = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();
            bool ret = false;
            using (new CDtUsingLocker(CDtUsingLocker.DtAction.Read, s_lockObject)) {
                try {
                    CDtDefines.LOGGER.LogFunctionStart(func, "Argument1 = {0}",
                                                       i_printerName);

                    // Can be called before Initialize, since a null dictionary yields false. True
                    // means an in-memory entry exists, whatever its reference count and whether or
                    // not it was restored from file.
                    if (s_deviceCacheInfoList != null) {
                        if (s_deviceCacheInfoList.ContainsKey(i_printerName)) {
                            ret = true;
                        }
                    }
                } finally {
                    CDtDefines.LOGGER.LogFunctionEnd(func, "Return = {0}", ret);
                }
            }

            return ret;
        }

        /// <summary>
        /// 指定DevModeとデバイスから取得したDevModeを比較する
        /// </summary>
        /// <param name="i_targetDevmode">ResetDevModeに対して比較するDevMode</param>
        /// <param name="i_printerName">プリンタ名</param>
        /// <returns>true:一致 false:不一致</returns>
        internal static bool CompareRealDevmode(
            CDtDevModeHandle i_targetDevmode, string i_printerName)
        {
            bool ret = false;
            // The live DEVMODE is fetched fresh from the driver and disposed at the end of the
            // inner using block. When called from restoreDeviceCapabilities, the read lock is
            // entered recursively while that caller already holds the write lock.
            using (new CDtUsingLocker(CDtUsingLocker.DtAction.Read, s_lockObject)) {
                using (CDtDevModeHandle tempDevmode =
                        CDtDevModeManager.GetDevmodeHandle(i_printerName)) {
                    // 比較対象のDevModeとデバイスから取得したDevMode
                    IntPtr ptr1 = i_targetDevmode.GetDevMode();
                    IntPtr ptr2 = tempDevmode.GetDevMode();

                    // デバイスから取得した初期DevModeと戻してよさそうなDevModeを比較する。
                    DT_DEVMODE tempTarget = (DT_DEVMODE) Marshal.PtrToStructure(ptr1, typeof(DT_DEVMODE));
                    DT_DEVMODE tempReal = (DT_DEVMODE) Marshal.PtrToStructure(ptr2, typeof(DT_DEVMODE));

                    // The DEVMODE length is the public part (DmSize) plus the driver-private tail
                    // (DmDriverExtra), e.g. 220 + 1000 = 1220 bytes. If the two totals differ, the
                    // result stays false and nothing is copied.
                    int length1 = tempTarget.DmSize + tempTarget.DmDriverExtra;
                    int length2 = tempReal.DmSize + tempReal.DmDriverExtra;
                    if (length1 == length2) {
                        var devMode1 = new byte[tempTarget.DmSize + tempTarget.DmDriverExtra];
                        var devMode2 = new byte[tempReal.DmSize + tempReal.DmDriverExtra];

                        // DevModeをバイト配列にする。
                        Marshal.Copy(ptr1, devMode1, 0, length1);
                        // Both blocks are copied into managed arrays and compared byte for byte,
                        // so any difference in the public fields or in the driver-private data
                        // makes the result false.
                        Marshal.Copy(ptr2, devMode2, 0, length2);

                        // DevModeを比較する。
                        ret = devMode1.SequenceEqual(devMode2);
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// CDtDeviceCapabilities作成
        /// </summary>
        /// <param name="i_printerName">プリンタ名</param>
        /// <param name="i_driverName">ドライバ名</param>
        /// <param name="i_devmodeHandle">デバイスモード</param>
        /// <returns>CDtDeviceCapabilities</returns>
        internal static CDtDeviceCapabilities CreateDeviceCapabilities(
            string i_printerName, string i_driverName, CDtDevModeHandle i_devmodeHandle)
        {
            // DisposeするときにかわるReferenceCountが増減を利用数を同期するために、CDtDeviceCapabilitiesとリンクを取る.
            CDtReadWriteAccess readWriteAccess = null;
            // A named printer reuses the read/write access object registered for that name, so
            // every capabilities object built for one printer shares it. A null or empty name gets
            // a fresh instance that is never registered. getDeviceCapabilities calls this while
            // holding the write lock.
            if (string.IsNullOrEmpty(i_printerName) == false) {
                // プリンタ名あり
                if (s_cacheReadWriteAccessList.ContainsKey(i_printerName) == false) {
                    // ない場合は作る.
                    readWriteAccess = new CDtReadWriteAccess();
                    s_cacheReadWriteAccessList.Add(i_printerName, readWriteAccess);
                } else {
                    // ある場合は取る.
                    readWriteAccess = s_cacheReadWriteAccessList[i_printerName];
                }
            } else {
                // 無題
                readWriteAccess = new CDtReadWriteAccess();
            }

            var deviceCapabilities = new CDtDeviceCapabilities();
            deviceCapabilities.Initialize(i_printerName, i_driverName, i_devmodeHandle, readWriteAccess);

            return deviceCapabilities;
        }

        /// <summary>
        /// CDtDeviceCapabilities破棄
        /// </summary>
        /// <param name="i_deviceCapabilities">CDtDeviceCapabilities</param>
        internal static void DeleteDeviceCapabilities(CDtDeviceCapabilities i_deviceCapabilities)
        {
            // Every disposal path in this class (Terminate, deleteMemoryCache and
            // ReleaseDeviceCapabilities) goes through this method.
            i_deviceCapabilities.Dispose();
        }

        #endregion Internal

        #region Private

        /// <summary>
        /// キャッシュからDevMode復元
        /// </summary>
        /// <param name="i_printerName"></param>
        /// <param name="i_driverName"></param>
        /// <returns>true:復元成功 false:復元失敗</returns>
        private static bool restoreDeviceCapabilities(string i_printerName, string i_driverName)
        {
            bool ret = false;
            CDtDevModeHandle cachedResetDevMode = null;
            try {
                // キャッシュファイルからドライバ初期DevModeを読み込む.
                byte[] saveResetDevMode = CDtPrinterCacheFileManager.LoadDevMode(
                    i_printerName, CDtPrinterCacheFileManager.DevModeType.InitialDevMode);
                // The saved InitialDevMode bytes are copied into a newly allocated global memory
                // block of the same size. CopyDevMode's result is kept in cachedResetDevMode,
                // which outlives the using block and is disposed in the finally.
                if (saveResetDevMode != null) {
                    using (CDtDevModeHandle restoreResetDevMode = new CDtDevModeHandle()) {
                        restoreResetDevMode.HDevMode = NativeMethods.GlobalAlloc(
                            0x42u,
                            (UIntPtr)saveResetDevMode.Length);
                        // If the allocation returns a zero handle, no DEVMODE is produced,
                        // validation is skipped and the cache files are deleted below.
                        if (restoreResetDevMode.HDevMode != IntPtr.Zero) {
                            IntPtr ptr = restoreResetDevMode.GetDevMode();
                            Marshal.Copy(saveResetDevMode, 0, ptr, saveResetDevMode.Length);
                            cachedResetDevMode = CDtDeviceCapabilities.CopyDevMode(restoreResetDevMode);
                        }
                    }
                }

                bool isvalidation = false;
                // Validation compares the cached initial DEVMODE with the one the driver reports
                // now. A missing file, a failed allocation or any byte difference counts as
                // invalid, and all of this printer's cache files are deleted.
                if (cachedResetDevMode != null) {
                    // バリデーション
                    isvalidation = CompareRealDevmode(cachedResetDevMode, i_printerName);
                }

                if (isvalidation) {
                    // The serialized capabilities object is read only after validation. The stream
                    // is rewound to the start before BinaryFormatter deserializes it, and a null
                    // stream leaves ret false so the caller rebuilds from the driver.
                    using (Stream stream = CDtPrinterCacheFileManager.LoadDeviceCapabilities(i_printerName)) {
                        if (stream != null) {
                            stream.Seek(0, SeekOrigin.Begin);
                            BinaryFormatter binaryFormatter = new BinaryFormatter();
                            CDtDeviceCapabilities deviceCapabilities =
                                (CDtDeviceCapabilities) binaryFormatter.Deserialize(stream);
                            if (deviceCapabilities != null) {
                                //プリンタ固有の情報をキャッシュから読み込んだ情報に差し替える
                                CDtDeviceCapabilities restoredCdt = deviceCapabilities;

                                // プリンタ名、ドライバ名、DevModeを設定して初期化する.
                                CDtReadWriteAccess readWriteAccess = new CDtReadWriteAccess();
                                // The deserialized object is re-initialized with the current
                                // printer and driver names and the validated DEVMODE. It gets its
                                // own new read/write access object, not the shared one in
                                // s_cacheReadWriteAccessList.
                                restoredCdt.Initialize(i_printerName, i_driverName, cachedResetDevMode,
                                                       readWriteAccess);

                                var cache = new CDtDeviceCacheInfo(restoredCdt);
                                s_deviceCacheInfoList.Add(i_printerName, cache);
                                // ret becomes true only after the entry is in the dictionary,
                                // which the finally block relies on when it looks the printer up.
                                ret = true;
                            }
                        }
                    }
                } else {
                    // バリデーション失敗したらキャッシュは削除
                    CDtPrinterCacheFileManager.DeletePrinterCache(i_printerName);
                }
            } catch (Exception e) {
                // Any failure, including a deserialization error, is logged and leaves ret false,
                // so GetDeviceCapabilities falls back to the driver.
                CDtDefines.LOGGER.LogErrorException(e);
                CDtDefines.LOGGER.LogError("restoreDeviceCapabilities()");
            } finally {
                // Registration with the check controller happens only for a successful restore and
                // only when caching is enabled. The handle built from the file is disposed in
                // every path.
                if (CDtPrinterCacheFileManager.IsEnablePrinterCache) {
                    // キャッシュ有効判定処理が有効の場合.
                    if (ret) {
                        // デバイスキャパビリティキャッシュチェック制御を登録
                        CDtDeviceCapabilityCacheCheckController.AddCheckTargetPrinterName(
                            i_printerName, s_deviceCacheInfoList[i_printerName].DeviceCapabilities);
                    }
                }

                // 対象としたDevModeは、新しく作ることになったため破棄しておく。
                if (cachedResetDevMode != null) {
                    cachedResetDevMode.Dispose();
                    cachedResetDevMode = null;
                }
            }

            return ret;
        }

        /// <summary>
        /// キャッシュからのDevMode復元に失敗した場合にデバイスキャパビリティを再取得する
        /// </summary>
        /// <param name="i_printerName"></param>
        /// <param name="i_driverName"></param>
        /// <returns>true:正常 false:異常</returns>
        private static bool getDeviceCapabilities(string i_printerName, string i_driverName)
        {
            bool ret = false;
            // Reached inside GetDeviceCapabilities' write lock, which the recursive lock lets it
            // enter again.
            using (new CDtUsingLocker(CDtUsingLocker.DtAction.Write, s_lockObject)) {
                // キャッシュ作る.
                CDtDeviceCapabilities deviceCapabilities = CreateDeviceCapabilities(
                    i_printerName, i_driverName, null);
                var cache = new CDtDeviceCacheInfo(deviceCapabilities);
                // Add throws on a duplicate key, so this relies on the caller having checked that
                // the printer is not cached. The new entry starts at count 0, which the caller
                // then raises.
                s_deviceCacheInfoList.Add(i_printerName, cache);

                // 戻してよそうなDevMode.
                CDtDevModeHandle devmodeHandle = deviceCapabilities.CloneInitialDevmodeHandle();
                // The initial DEVMODE is saved so that the next restoreDeviceCapabilities has
                // something to validate against; when the clone is null nothing is saved.
                if (devmodeHandle != null) {
                    CDtPrinterCacheFileManager.SaveDevMode(i_printerName,
                                                           CDtPrinterCacheFileManager.DevModeType.
                                                               InitialDevMode, devmodeHandle.GetDevMode());
                }
            }

            return ret;
        }

        /// <summary>
        /// メモリキャッシュ削除
        /// </summary>
        /// <param name="i_printerName">プリンタ名</param>
        private static void deleteMemoryCache(string i_printerName)
        {
            var func = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();
            using (new CDtUsingLocker(CDtUsingLocker.DtAction.Write, s_lockObject)) {
                try {
                    CDtDefines.LOGGER.LogFunctionStart(func, "Argument1 = {0}", i_printerName);
                    // An uncached printer is a no-op. Otherwise the entry always leaves the live
                    // dictionary at the end, either disposed now or handed to the pending list.
                    if (s_deviceCacheInfoList.ContainsKey(i_printerName)) {
                        // 一度古い削除対象アイテムが残っていれば削除する.
                        if (s_deletionDeviceCacheInfoList.ContainsKey(i_printerName)) {
                            // An older pending entry for the same printer is removed from the list
                            // first, so the Add below cannot fail on a duplicate key.
                            s_deletionDeviceCacheInfoList.Remove(i_printerName);
                        }

                        // 新しい削除対象アイテムを追加する.
                        if (s_deviceCacheInfoList[i_printerName].ReferenceCount != 0) {
                            // 誰か使っているので、ガベージアイテムに投げて、いずれ削除されるようにしておく.
                            s_deviceCacheInfoList[i_printerName].DeviceCapabilities.IsDeletionCache = true;
                            // The flag is set on the shared object so its holders can tell it is
                            // pending. ReleaseDeviceCapabilities called with true finds it in the
                            // pending list and disposes it at count 0; for example, a count of 2
                            // needs two releases.
                            s_deletionDeviceCacheInfoList.Add(i_printerName,
                                                              s_deviceCacheInfoList[i_printerName]);
                        } else {
                            // 誰も使っていないので、開放してしまう.
                            CDtDeviceCapabilities deviceCapabilities = s_deviceCacheInfoList[i_printerName]
                                                                       .DeviceCapabilities;
                            // With no holders, the object is disposed at once and never enters the
                            // pending list.
                            DeleteDeviceCapabilities(deviceCapabilities);
                            deviceCapabilities = null;
                        }

                        s_deviceCacheInfoList.Remove(i_printerName);
                    }
                } finally {
                    CDtDefines.LOGGER.LogFunctionEnd(func);
                }
            }
        }

        #endregion Private

        #region Classes

        /// <summary>
        /// デバイスキャパビリティーキャッシュ情報クラス
        /// </summary>
        private class CDtDeviceCacheInfo
        {
            /// <summary>
            /// コンストラクタ
            /// </summary>
            /// <param name="i_deviceCapabilities">generic device capabilities</param>
            internal CDtDeviceCacheInfo(CDtDeviceCapabilities i_deviceCapabilities)
            {
                DeviceCapabilities = i_deviceCapabilities;
                // A new entry starts unreferenced; GetDeviceCapabilities increments the count
                // after insertion.
                ReferenceCount = 0;
            }

            /// <summary>
            /// generic device capabilities
            /// </summary>
            internal CDtDeviceCapabilities DeviceCapabilities { get; set; }

            #region Reference Count

            /// <summary>
            /// 利用数
            /// </summary>
            internal uint ReferenceCount { get; set; }

            #endregion Reference Count

            #region Object

            /// <summary>
            /// 文字列を取得する。
            /// </summary>
            /// <returns>文字列</returns>
            public override string ToString()
            {
                return String.Format(
                    System.Globalization.CultureInfo.CurrentCulture,
                    "{0}:{1} {2}:{3}",
                    "DeviceCapabilities", this.DeviceCapabilities,
                    "ReferenceCount", this.ReferenceCount);
            }

            #endregion Object
        }

        #endregion Classes
    }
}
