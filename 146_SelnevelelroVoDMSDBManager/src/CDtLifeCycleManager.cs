/*
 * Keeps one library instance per library key and passes each per-library request (initialize,
 * change, delete, update, start or stop of notification providers) to the instance under that key.
 * Initializer builds the instances from the cabinet list for the current CDtDBManager.Mode and
 * loads m_settings, which every instance receives and which several operations save afterwards.
 * Initializer must run first, because instance creation and the Save calls use the settings it
 * loads. A key with no instance turns any per-library request into a logged no-op. Dispose
 * releases every instance and leaves the object unusable.
 */
using System;
using System.Collections.Generic;
using Selnevel.elroVo.DMS.DBManager.Utility;
using Selnevel.elroVo.DMS.Utility;
using Selnevel.elroVo.DMS.Utility.DBManager;
using System.Security.Permissions;
using Selnevel.elroVo.DMS.Exception;
using System.Diagnostics;
using System.ComponentModel;

namespace Selnevel.elroVo.DMS.DBManager
{
    using Exception = System.Exception;
    /// <summary>
    /// CDtLifeCycleManager
    /// </summary>
    public class CDtLifeCycleManager : IDisposable
    {
        /// <summary>
        /// One logger shared by all objects of this class; the first argument 2u passed to
        /// LogComment throughout is its level.
        /// </summary>
        private static readonly CDtDbmLogging s_log = CDtDbmLogging.GetInstance();

        // Library Linker Classの状態設定、取得する
        Selnevel.elroVo.DMS.DBManager.Utility.CDtDbmSettings m_settings;
        /// <summary>
        /// Library key to instance. Adds are guarded by existsLibraryInstance, so a duplicate key
        /// is skipped rather than making Dictionary.Add throw.
        /// </summary>
        private Dictionary<string, CDtLibraryInstance> m_libraries = new Dictionary<string, CDtLibraryInstance>();

        /// <summary>
        /// Constructor
        /// </summary>
        internal CDtLifeCycleManager()
        {
        }

        #region Initialization関連
        /// <summary>
        /// Initializeを行います。
        /// </summary>
        internal void Initializer()
        {
            IDictionary<string, CDtCabinetsInfo> libraryDic = null;

            // The mode picks both the cabinet source and the settings loader: Browser reads the
            // normal cabinets, FaxJob reads the fax cabinets and the fax settings.
            if (CDtDBManager.Mode == DtDBManagerMode.Browser)
            {
                libraryDic = CDtDbmCommonUtility.ReadCabinets();
                m_settings = CDtDbmSettings.Load();
            }
            else if (CDtDBManager.Mode == DtDBManagerMode.FaxJob)
            {
                libraryDic = CDtDbmCommonUtility.ReadFaxCabinets();
                m_settings = CDtDbmSettings.LoadForFax();
                // Must run after LoadForFax, because it looks up replacement keys in m_settings,
                // and before newInstanceLibraries, so instances are registered under the replaced
                // keys.
                replaceLibrarySettings(libraryDic);
            }

            // 20161213_CEN_DR5_020 CPU優先度を設定する
            // 20161213_CEN_DR5_020 CPU優先度を設定する（Start）
            setProcessPriority(m_settings.ProcessPriorityClass);
            // 20161213_CEN_DR5_020 CPU優先度を設定する（End）

            newInstanceLibraries(libraryDic);

            // Runs only after every cabinet has been given an instance; Save then writes the
            // settings as they stand.
            m_settings.RemoveNotExists();
            m_settings.Save();
        }

        // 20161213_CEN_DR5_020 CPU優先度を設定する（Start）
        /// <summary>
        /// 20161213_CEN_DR5_020 CPU優先度を設定する
        /// </summary>
        [SecurityPermission(SecurityAction.Demand)]
        private static void setProcessPriority(ProcessPriorityClass priorityClass)
        {
            // Failing to set the priority is logged and swallowed, so startup goes on at the
            // current priority.
            try
            {
                // The setter throws InvalidEnumArgumentException for a value outside the enum and
                // Win32Exception when the OS refuses the change; both land in the catches below.
                Process.GetCurrentProcess().PriorityClass = priorityClass;
                s_log.LogComment(2u,
                                 "set process priority = {0}", priorityClass);
            }
            catch (Win32Exception ex)
            {
                s_log.LogErrorException(ex);
            }
            catch (NotSupportedException ex)
            {
                s_log.LogErrorException(ex);
            }
            catch (InvalidOperationException ex)
            {
                s_log.LogErrorException(ex);
            }
            catch (InvalidEnumArgumentException ex)
            {
                s_log.LogErrorException(ex);
            }
        }
        // 20161213_CEN_DR5_020 CPU優先度を設定する（End）

        /// <summary>
        /// Libraryのインスタンスを作成します。
        /// </summary>
        private void newInstanceLibraries(IDictionary<string, CDtCabinetsInfo> libDic)
        {
            // Each cabinet is handled on its own: an exception from one is logged and the loop
            // goes on to the next.
            foreach (CDtCabinetsInfo cabinet in libDic.Values)
            {
                try
                {
                    string assemblyFile = cabinet.ProtoclolHandlerAssemblyFile;
                    string type = CDtDBManagerUtility.GetLibType(assemblyFile);
                    // A cabinet whose assembly file yields no library type is skipped without a
                    // log entry.
                    if (type == null) continue;

                    string libKey = cabinet.LibraryKey;
                    string libPath = cabinet.LibraryRootPath;
                    int libMode = cabinet.LibraryMode;

                    s_log.LogComment(2u,
                        " library key={0}, path={1}", libKey, libPath);

                    // If the key already has an instance, this call does nothing and the existing
                    // instance is kept.
                    NewInstanceLibrary(libKey, type, libPath, libMode);
                }
                catch (Exception e)
                {
                    s_log.LogErrorException(e);
                    continue;                 
                }
            }
        }

        /// <summary>
        /// Librayのパスを使い、Collectionから情報をを置き換えます。
        /// </summary>
        /// <param name="io_libDic"></param>
        private void replaceLibrarySettings(IDictionary<string, CDtCabinetsInfo> io_libDic)
        {
            if (io_libDic == null)
            {
                return;
            }

            // Replacements are collected first because adding to or removing from io_libDic while
            // enumerating its Keys would throw InvalidOperationException.
            IDictionary<string, string> replaceKeyDic = new Dictionary<string, string>();

            // replace
            foreach (string key in io_libDic.Keys)
            {
                // Only entries keyed by their own root path, ignoring case, are rewritten. For
                // example, key "D:\Lib" with root path "d:\lib" matches and is looked up with
                // m_settings.FindKey.
                if (key.Equals(io_libDic[key].LibraryRootPath, StringComparison.OrdinalIgnoreCase))
                {
                    string keyStr = m_settings.FindKey(key);
                    replaceKeyDic.Add(key, keyStr);
                }
            }

            // remove old & set new
            foreach (string key in replaceKeyDic.Keys)
            {
                // When FindKey gives null or empty, the entry is removed without a replacement, so
                // that cabinet gets no instance. For example, {"D:\Lib" -> null} only removes
                // "D:\Lib".
                if (!String.IsNullOrEmpty(replaceKeyDic[key]))
                {
                    // add new key
                    s_log.LogComment(2u,
                        "replace key before={0} after={1}", key, replaceKeyDic[key]);

                    CDtCabinetsInfo libInfo = io_libDic[key];
                    // LibraryKey is updated before the re-add so the info object and its
                    // dictionary key agree; newInstanceLibraries reads the key from LibraryKey.
                    libInfo.LibraryKey = replaceKeyDic[key];
                    io_libDic.Add(replaceKeyDic[key], libInfo);
                }

                // remove old key
                io_libDic.Remove(key);
            }
        }
        #endregion

        #region Instance関連
        /// <summary>
        /// Libraryのインスタンスを作成します。
        /// </summary>
        internal void NewInstanceLibrary(string libKey, string type, string libPath, int libMode)
        {
            // 初期化追加
            if (existsLibraryInstance(libKey))
            {
                // The type, path and mode arguments are ignored when the key already exists.
                return;
            }

            // Every instance gets the same m_settings object, so changes made through any of them
            // reach one shared Save.
            CDtLibraryInstance libraryInstance = new CDtLibraryInstance(libKey, type, libPath, libMode, m_settings);
            m_libraries.Add(libKey, libraryInstance);
        }

        /// <summary>
        /// Libraryのインスタンスを削除します
        /// </summary>
        internal void DisposeInstanceLibrary(string libKey)
        {
            CDtLibraryInstance libraryInstance = getLibraryInstance(libKey);

            if (libraryInstance == null) return;

            // The instance is disposed before it leaves the dictionary, so nothing in the map is
            // ever disposed.
            libraryInstance.Dispose();
            m_libraries.Remove(libKey);
        }

        /// <summary>
        /// 指定されたKeyのインスタンスが存在するか調査します
        /// </summary>
        /// <param name="libKey">Key</param>
        /// <returns>true：存在する false：存在しない</returns>
        private bool existsLibraryInstance(string libKey)
        {
            // A hit is logged at level 2 because callers treat an existing key as a reason to skip
            // creation.
            if(m_libraries.ContainsKey(libKey))
            {
                s_log.LogComment(2u,
                                 "exists library:{0}", libKey);
                return true;
            }
            return false;
        }
        /// <summary>
        /// インスタンスを取得します
        /// </summary>
        /// <param name="libKey">Key</param>
        /// <returns>LibraryInstance</returns>
        private CDtLibraryInstance getLibraryInstance(string libKey)
        {
            CDtLibraryInstance libraryInstance = null;
            // TryGetValue leaves null on a missing key; the error is logged here, and every caller
            // returns on null.
            m_libraries.TryGetValue(libKey, out libraryInstance);

            if (libraryInstance == null)
            {
                s_log.LogError("not exists library:{0}", libKey);
            }
            return libraryInstance;
        }
        #endregion

        #region Method
        /// <summary>
        /// Libraryを初期化します
        /// </summary>
        internal void InitializeLibrary(string libKey)
        {
            CDtLibraryInstance libraryInstance = getLibraryInstance(libKey);
            if (libraryInstance == null) return;

            libraryInstance.Initialize();
        }

        /// <summary>
        /// Libraryを作成します
        /// </summary>
        internal void CreateLibrary(string libKey, string type, string libPath, int libMode)
        {
            // 初期化追加
            if (existsLibraryInstance(libKey))
            {
                return;
            }

            // Same creation as NewInstanceLibrary, except that the settings are saved right away
            // because the library is new at runtime.
            CDtLibraryInstance libraryInstance = new CDtLibraryInstance(libKey, type, libPath, libMode, m_settings);
            m_libraries.Add(libKey, libraryInstance);

            m_settings.Save();
        }

        /// <summary>
        /// Libraryを変更します
        /// </summary>
        internal void ChangeLibrary(string libKey, int libraryMode)
        {
            CDtLibraryInstance libraryInstance = getLibraryInstance(libKey);
            if (libraryInstance == null) return;

            libraryInstance.Change(libraryMode);
            // The key's temporary data in the settings is dropped after the mode change; nothing
            // is saved here.
            m_settings.DeleteLibraryTemporaryData(libKey);
        }

        /// <summary>
        /// Libraryを使用しないものとします
        /// </summary>
        internal void DeleteLibrary(string libKey)
        {
            CDtLibraryInstance libraryInstance = getLibraryInstance(libKey);
            if (libraryInstance == null) return;

            // Delete removes the library's tables and settings; the instance is then disposed like
            // in DisposeInstanceLibrary (its notifier's timer and workers), and the settings are
            // saved because the library leaves the stored configuration.
            libraryInstance.Delete();
            libraryInstance.Dispose();
            m_libraries.Remove(libKey);

            m_settings.Save();
        }

        /// <summary>
        /// Libraryを更新
        /// </summary>
        internal void Update(string libKey, CDtMessage msg)
        {
            CDtLibraryInstance libraryInstance = getLibraryInstance(libKey);
            if (libraryInstance == null) return;

            libraryInstance.Update(msg);
        }

        /// <summary>
        /// Cache等を無効にします
        /// </summary>
        internal void SetInvalidThumbCache()
        {
            // Keys come from the dictionary itself, so the lookup always finds an instance. The
            // null check only guards against the error log.
            foreach (string libKey in m_libraries.Keys)
            {
                CDtLibraryInstance libraryInstance = getLibraryInstance(libKey);
                if (libraryInstance != null)
                {
                    libraryInstance.SetInvalidCacheToUpdate(true);
                }
            }
        }

        /// <summary>
        /// Change from message
        /// </summary>
        internal void ChangeParameter(DtMessageType type, object data)
        {
            // Each instance applies the message to the shared settings, and one Save afterwards
            // persists all of their changes.
            foreach (CDtLibraryInstance instanceInfo in m_libraries.Values)
            {
                instanceInfo.ChangeParameter(type, data, m_settings);
            }

            m_settings.Save();
        }

        /// <summary>
        /// Providerを始動した状態にします(常に新規に始動する)
        /// </summary>
        internal void StartNewNotificationProviders(string libKey)
        {
            CDtLibraryInstance libraryInstance = getLibraryInstance(libKey);
            if (libraryInstance == null)
            {
                return;
            }

            // This always starts fresh. It passes false, whereas the start paths below pass true.
            libraryInstance.StartNewNotificationProviders(false);
        }

        /// <summary>
        /// Providerを始動した状態にします(RunningのProvider以外を始動する)
        /// </summary>
        internal void StartNotificationProviders(string libKey)
        {
            CDtLibraryInstance libraryInstance = getLibraryInstance(libKey);
            if (libraryInstance == null)
            {
                return;
            }

            if (libraryInstance.IsFirstNotificationProviders)
            {
                // 初回起動時はfileCRCの突き合わせを行わないので、想定外のHashAgainが実行されないように、
                // ProviderのClear後に起動するようにする
                libraryInstance.StartNewNotificationProviders(true);
            }
            else
            {
                // After the first start, only providers that are not already running are started.
                libraryInstance.StartNotificationProviders(true);
            }
        }

        /// <summary>
        /// 設定情報により、Providerを始動した状態にします(crawltarget指定時はそのパスのみ実行する)
        /// </summary>
        internal void StartNotificationProvidersByCrawlTargetSetting(string libKey)
        {
            CDtLibraryInstance libraryInstance = getLibraryInstance(libKey);
            if (libraryInstance == null)
            {
                return;
            }

            // Passing true matches the other start paths; which paths are crawled depends on the
            // crawl-target setting.
            libraryInstance.StartNotificationProvidersByCrawlTargetSetting(true);
        }

        /// <summary>
        /// Providerを停止した状態にします(Running or Pause状態のProviderが停止状態になります)
        /// </summary>
        internal void StopNotificationProviders(string libKey)
        {
            CDtLibraryInstance libraryInstance = getLibraryInstance(libKey);
            if (libraryInstance == null)
            {
                return;
            }

            libraryInstance.StopNotificationProviders();
        }
        #endregion

        #region IDisposable
        /// <summary>
        /// DisPose
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // Suppressing finalization lets a derived class with a finalizer skip it after
            // explicit disposal.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// DisPose対応。
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The null check makes a second Dispose harmless, since the first one sets
                // m_libraries to null.
                if (m_libraries != null)
                {
                    foreach (CDtLibraryInstance node in m_libraries.Values)
                    {
                        node.Dispose();
                    }
                    m_libraries.Clear();
                }
                // After this, any other method that touches m_libraries throws
                // NullReferenceException, so the manager must not be used after Dispose.
                m_libraries = null;
            }
        }
        #endregion
    }
}
