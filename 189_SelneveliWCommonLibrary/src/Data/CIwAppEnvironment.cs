/*
 * Resolves and caches the program's environment: install, temp, documents, application-data,
 * plugin and language-pack folders, product information and locale data, mostly by having
 * NativeMethods calls fill StringBuilder buffers. Each path getter fetches its root once and
 * caches it on success, while a failure leaves the cache null so a later call retries; component,
 * version and locale folders are then appended with Path.DirectorySeparatorChar. GetProductInfo
 * builds one shared CIwProductInfo under a lock, and DetermineLocaleType, GetLocale and
 * GetResourcePath read it to choose the locale folder and base path. The temp-file helpers build
 * names from a prefix and a hex number, and in random mode they create the file. Most public
 * methods log their start and end only until their first completed call, keyed by method name in a
 * shared concurrent dictionary.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Selnevel.iW.Common.Library.Log;
using System.Text;
using System.IO;
using Selnevel.iW.Common.Library.IO;
using System.Security;
using System.Globalization;


namespace Selnevel.iW.Common.Library.Data
{
    /// <summary>
    /// All state is static and shared by every caller in the process. Caches are set by plain
    /// assignment, and only the product info is built under a lock.
    /// </summary>
    public static class CIwAppEnvironment
    {
        // -----------------------------------------------------------
        #region 定数宣言

        /// <summary>
        /// ログ用識別子
        /// </summary>
        private const string moduleId = "IWLCommonLib";
        /// <summary>
        /// Folder names and edition codes. STR_C, STR_ELROVO and STR_PLUGIN form the local plugin
        /// path in GetAppDataPluginPath, STR_ALL names the version-independent folder, and
        /// GetEdition compares the native edition string against STR_STANDARD and STR_LITE.
        /// </summary>
        private const string STR_C = "Selnevel";
        private const string STR_ELROVO = "elroVo";
        private const string STR_PLUGIN = "Plugin";
        private const string STR_ALL = "All";
        private const string STR_PLUGINMANAGER = "PluginManager";
        private const string STR_LIBRARY = "Library";
        private const string STR_STANDARD = "1000";
        private const string STR_LITE = "2000";

        /// <summary>
        /// Keys passed to IwLib_GetProductInfo, one per product-information field.
        /// getSingleProductInfoForString hands a key to the native side unchanged, and GetLocale
        /// reuses the locale keys to fill its per-type cache.
        /// </summary>
        private const uint PRODUCT_INFO_MINOR_VERSION = 0;
        private const uint PRODUCT_INFO_MAJOR_VERSION = 1;
        private const uint PRODUCT_INFO_REVISION_VERSION = 2;
        private const uint PRODUCT_INFO_BUILD_NUMBER = 3;
        private const uint PRODUCT_INFO_PRODUCT_NAME = 4;
        private const uint PRODUCT_INFO_PRODUCT_EDITION = 5;
        private const uint PRODUCT_INFO_PACKAGE_NAME = 6;
        private const uint PRODUCT_INFO_PACKAGE_EDITION = 7;
        private const uint PRODUCT_INFO_LOCALE_ID = 8;
        private const uint PRODUCT_INFO_LOCALE_CODE = 9;
        private const uint PRODUCT_INFO_ORIGINAL_LOCALE_CODE = 10;
        private const uint PRODUCT_INFO_ORIGINAL_LOCALE_ID = 12;
        private const uint PRODUCT_INFO_SELECTED_LANGUAGE_CODE = 13;
        private const uint PRODUCT_INFO_SELECTED_LANGUAGE_ID = 14;

        #endregion

        // -----------------------------------------------------------
        #region 変数宣言

        private static CIwLogger logger = CIwLogManager.GetLogger(moduleId);

        /// <summary>
        /// Shared by GetUniqueNumberString, which adds a value from 0 to 9998 to the current tick
        /// count before keeping four hex digits.
        /// </summary>
        private static Random rand = new Random();

        /// <summary>
        /// Cached native paths. Each starts null and is set only when its native call succeeds, so
        /// a failed lookup is retried on the next call. Once set, nothing in this class clears it.
        /// </summary>
        private static String s_installPath = null;
        private static String s_localTempPath = null;
        private static String s_localAppDataPath = null;
        private static String s_commonTempPath = null;
        private static String s_commonAppDataPath = null;

        private static String s_localMyDocumentsPath = null;
        /// <summary>
        /// Built once by GetProductInfo inside s_productInfoLock, after which the same instance is
        /// returned to every caller.
        /// </summary>
        private static CIwProductInfo s_productInfo = null;
        private static readonly object s_productInfoLock = new object();

        /// <summary>
        /// Cached result of GetSupportedPluginVersions. It stays null until the native call
        /// succeeds.
        /// </summary>
        private static string[] arraySupportedPluginVersion = null;
        /// <summary>
        /// Common plugin root from IwLib_GetCommonAppDataPluginPath, cached by getAppDataPath after
        /// its first successful read.
        /// </summary>
        private static String s_commonAppDataPluginPath = null;

        private static String s_langPackInstallPath = null;
        /// <summary>
        /// Has three states. It is null until GetResourcePath first resolves a LocaleString base
        /// path. It then becomes true if the language-pack path was found and false if that call
        /// fell back to the install path. Once set, later calls choose the base from it without
        /// testing again.
        /// </summary>
        private static Nullable<bool> s_isExistLangPack = null;

        /// <summary>
        /// Number of names in RegistryLocaleType, used to size s_localeData so that each enum value
        /// cast to uint indexes one slot. GetLocale's indexing therefore requires every enum value
        /// used there to be below this count.
        /// </summary>
        private static int localeTypeNum = Enum.GetNames(typeof(RegistryLocaleType)).Length;

        /// <summary>
        /// Per-type locale cache filled by GetLocale. The LocaleString and OriginalLocaleString
        /// slots are filled once, while the SelectedLanguageString slot is refreshed in place on
        /// every call.
        /// </summary>
        private static CIwLocaleData[] s_localeData = new CIwLocaleData[localeTypeNum];

        /// <summary>
        /// Locale list filled once by GetLocaleList. It stays empty after a failed or zero-count
        /// native call, which makes the next call query again.
        /// </summary>
        private static List<CIwLocaleData> s_localeDataList = new List<CIwLocaleData>();

        /// <summary>
        /// Selected-language install path. Unlike the other caches, it is reset to null when a
        /// forced refresh fails.
        /// </summary>
        private static String s_selectLanguageInstallPath = null;

        /// <summary>
        /// Guards the exists-check and the file creation in GetTempFileStream, so two threads in
        /// this process cannot both claim the same random name.
        /// </summary>
        private static System.Object tempFileStreamLockObj = new System.Object();

        /// <summary>
        /// Holds the log keys of methods whose first call has already been logged. Nothing in this
        /// class removes entries, so a method's start and end are logged once per process. A key is
        /// added only in the end step, so a call that re-enters before the first one finishes logs
        /// again. Any thread may reach it, so it is a concurrent dictionary used as a set.
        /// </summary>
        private static ConcurrentDictionary<string, bool> s_calledMehodHashSet = new ConcurrentDictionary<string, bool>();

        #endregion
        /// <summary>
        /// Validates both strings, picks the base path for the native call and returns false when
        /// IwLib_SetSelectedLanguage does not report SUCCESS. A null or empty argument throws
        /// before any native call. The install path is used when i_lcId equals the product's
        /// OriginalLocaleId. Any other id gets the language-pack path, or the install path when no
        /// language-pack path is known. Each string is copied into a builder with a 256-character
        /// initial capacity for the call.
        /// </summary>
        public static bool SetSelectedLanguage(string i_localeStr, string i_lcId)
        {
            string logMethod = CIwLogger.GetMethodName("SetSelectedLanguage");
            // Start and end are logged only while this key is absent from s_calledMehodHashSet.
            // The end step adds the key, so from the next call on the method runs without trace
            // logging. The same pattern appears in most methods below.
            bool isLogStart = !s_calledMehodHashSet.ContainsKey(logMethod);
            if (isLogStart)
            {
                logger.LogFunctionStart("CIwAppEnvironment." + logMethod);
            }

            bool makeResult = true;

            try
            {
                if (i_localeStr == null)
                {
                    String szMessage = "i_localeString is Null";
                    throw new ArgumentNullException("i_localeStr", szMessage);
                }

                if (i_localeStr.Length == 0)
                {
                    throw new ArgumentException("i_localeString is Empty");
                }

                if (i_lcId == null)
                {
                    String szMessage = "i_lcId is Null";
                    throw new ArgumentNullException("i_lcId", szMessage);
                }

                if (i_lcId.Length == 0)
                {
                    throw new ArgumentException("i_lcId is Empty");
                }

                string szInstallPath = null;

                CIwProductInfo productInfo = CIwAppEnvironment.GetProductInfo();
                // String.Equals here is an ordinal, case-sensitive comparison. A null
                // OriginalLocaleId, which results from a failed native read, never matches, so the
                // language-pack branch runs.
                if (i_lcId.Equals(productInfo.OriginalLocaleId))
                {
                    szInstallPath = CIwAppEnvironment.GetInstallPath();
                }
                else
                {
                    szInstallPath = CIwAppEnvironment.GetLangPackInstallPath();
                    if (szInstallPath == null)
                    {
                        szInstallPath = CIwAppEnvironment.GetInstallPath();
                    }
                }

                StringBuilder pathBuilder = new StringBuilder(256);
                pathBuilder.Append(szInstallPath);

                StringBuilder localeBuilder = new StringBuilder(256);
                localeBuilder.Append(i_localeStr);

                StringBuilder lcIdBuilder = new StringBuilder(256);
                lcIdBuilder.Append(i_lcId);

                uint nativeResult = NativeMethods.IwLib_SetSelectedLanguage(
                    localeBuilder,
                    lcIdBuilder,
                    pathBuilder);
                // Returning from inside try still runs the finally block, which logs result=False
                // for this path.
                if (nativeResult != (uint)NativeMethods.NativeResult.SUCCESS)
                {
                    makeResult = false;
                    return makeResult;
                }

                makeResult = true;
            }
            finally
            {
                // Because the end log is in finally, it also runs when a validation exception
                // propagates, and the key is then added even though the call threw.
                if (isLogStart)
                {
                    logger.LogFunctionEnd("CIwAppEnvironment." + logMethod, "result={0}", makeResult.ToString());
                    s_calledMehodHashSet.TryAdd(logMethod, true);
                }
            }

            return makeResult;
        }

        /// <summary>
        /// Same validation, base-path choice and builder setup as SetSelectedLanguage. The only
        /// difference is that the strings go to IwLib_SetTempSelectedLanguage.
        /// </summary>
        public static bool SetTempSelectedLanguage(string i_localeStr, string i_lcId)
        {
            string logMethod = CIwLogger.GetMethodName("SetTempSelectedLanguage");
            bool isLogStart = !s_calledMehodHashSet.ContainsKey(logMethod);
            if (isLogStart)
            {
                logger.LogFunctionStart("CIwAppEnvironment." + logMethod);
            }

            bool makeResult = true;

            try
            {
                if (i_localeStr == null)
                {
                    String szMessage = "i_localeString is Null";
                    throw new ArgumentNullException("i_localeStr", szMessage);
                }

                if (i_localeStr.Length == 0)
                {
                    throw new ArgumentException("i_localeString is Empty");
                }

                if (i_lcId == null)
                {
                    String szMessage = "i_lcId is Null";
                    throw new ArgumentNullException("i_lcId", szMessage);
                }

                if (i_lcId.Length == 0)
                {
                    throw new ArgumentException("i_lcId is Empty");
                }

                string szInstallPath = null;

                CIwProductInfo productInfo = CIwAppEnvironment.GetProductInfo();
                if (i_lcId.Equals(productInfo.OriginalLocaleId))
                {
                    szInstallPath = CIwAppEnvironment.GetInstallPath();
                }
                else
                {
                    szInstallPath = CIwAppEnvironment.GetLangPackInstallPath();
                    if (szInstallPath == null)
                    {
                        szInstallPath = CIwAppEnvironment.GetInstallPath();
                    }
                }

                StringBuilder pathBuilder = new StringBuilder(256);
                pathBuilder.Append(szInstallPath);

                StringBuilder localeBuilder = new StringBuilder(256);
                localeBuilder.Append(i_localeStr);

                StringBuilder lcIdBuilder = new StringBuilder(256);
                lcIdBuilder.Append(i_lcId);

                uint nativeResult = NativeMethods.IwLib_SetTempSelectedLanguage(
                    localeBuilder,
                    lcIdBuilder,
                    pathBuilder);
                if (nativeResult != (uint)NativeMethods.NativeResult.SUCCESS)
                {
                    makeResult = false;
                    return makeResult;
                }

                makeResult = true;
            }
            finally
            {
                if (isLogStart)
                {
                    logger.LogFunctionEnd("CIwAppEnvironment." + logMethod, "result={0}", makeResult.ToString());
                    s_calledMehodHashSet.TryAdd(logMethod, true);
                }
            }

            return makeResult;
        }

        /// <summary>
        /// Returns the cached CIwLocaleData for one of three locale types, reading its id and code
        /// through IwLib_GetProductInfo. Any other RegistryLocaleType value throws
        /// ArgumentException. The returned object is the cached instance itself, so all callers
        /// share it.
        /// </summary>
        public static CIwLocaleData GetLocale(RegistryLocaleType i_localeType)
        {
            string logMethod = CIwLogger.GetMethodName("GetLocale");
            bool isLogStart = !s_calledMehodHashSet.ContainsKey(logMethod);
            if (isLogStart)
            {
                logger.LogFunctionStart("CIwAppEnvironment." + logMethod);
            }

            uint localeTypeVal = 0;

            try
            {
                if (!i_localeType.Equals(RegistryLocaleType.OriginalLocaleString)
                    && !i_localeType.Equals(RegistryLocaleType.LocaleString)
                    && !i_localeType.Equals(RegistryLocaleType.SelectedLanguageString))
                {
                    throw new ArgumentException("i_localeType is Wrong");
                }

                localeTypeVal = (uint)i_localeType;

                // The block runs when the slot is empty or when the type is
                // SelectedLanguageString. The inner test creates a new object only when the slot
                // is empty or the type is not the selected language. LocaleString and
                // OriginalLocaleString are therefore read once. A filled selected-language slot
                // keeps its object and has its fields overwritten on each call, and earlier
                // holders of that object see the new values.
                if (s_localeData[localeTypeVal] == null
                    || i_localeType.Equals(RegistryLocaleType.SelectedLanguageString))
                {
                    if (s_localeData[localeTypeVal] == null
                        || !i_localeType.Equals(RegistryLocaleType.SelectedLanguageString))
                    {
                         s_localeData[localeTypeVal] = new CIwLocaleData();
                    }

                    if (i_localeType.Equals(RegistryLocaleType.LocaleString))
                    {
                        // A key whose native read fails yields null here, so LocaleId or
                        // LocaleCode can be null and callers must check for that.
                        s_localeData[localeTypeVal].LocaleId = getSingleProductInfoForString(PRODUCT_INFO_LOCALE_ID);
                        s_localeData[localeTypeVal].LocaleCode = getSingleProductInfoForString(PRODUCT_INFO_LOCALE_CODE);
                    }
                    else if (i_localeType.Equals(RegistryLocaleType.OriginalLocaleString))
                    {
                        s_localeData[localeTypeVal].LocaleId = getSingleProductInfoForString(PRODUCT_INFO_ORIGINAL_LOCALE_ID);
                        s_localeData[localeTypeVal].LocaleCode = getSingleProductInfoForString(PRODUCT_INFO_ORIGINAL_LOCALE_CODE);
                    }
                    else if (i_localeType.Equals(RegistryLocaleType.SelectedLanguageString))
                    {
                        s_localeData[localeTypeVal].LocaleId = getSingleProductInfoForString(PRODUCT_INFO_SELECTED_LANGUAGE_ID);
                        s_localeData[localeTypeVal].LocaleCode = getSingleProductInfoForString(PRODUCT_INFO_SELECTED_LANGUAGE_CODE);
                    }
                }
            }
            finally
            {
                if (isLogStart)
                {
                    logger.LogFunctionEnd("CIwAppEnvironment." + logMethod);
                    s_calledMehodHashSet.TryAdd(logMethod, true);
                }
            }

            return s_localeData[localeTypeVal];
        }

        /// <summary>
        /// Fills the shared list from IwLib_GetLocaleList on the first call that finds it empty. It
        /// returns that same List instance, so callers see the cache itself and can alter it.
        /// </summary>
        public static IList<CIwLocaleData> GetLocaleList()
        {
            
            string logMethod = CIwLogger.GetMethodName("GetLocaleList");
            bool isLogStart = !s_calledMehodHashSet.ContainsKey(logMethod);
            if (isLogStart)
            {
                logger.LogFunctionStart("CIwAppEnvironment." + logMethod);
            }

            try
            {
                if(s_localeDataList.Count == 0)
                {
                    StringBuilder localeSb = new StringBuilder(4 * 1024);
                    // Size handed to the native side: (4096 + 1) * 2 = 8194. It is passed by
                    // reference together with the id buffer's size and a count the callee fills.
                    uint localeDataSize = ((uint)localeSb.Capacity + 1) * 2;

                    StringBuilder localeIdSb = new StringBuilder(4 * 1024);
                    uint localeIdSize = ((uint)localeIdSb.Capacity + 1) * 2;

                    uint localeCount = 0;
                    uint nativeRet = NativeMethods.IwLib_GetLocaleList(localeSb, localeIdSb, ref localeDataSize,
                            ref localeIdSize, ref localeCount);
                    // A native failure or a zero count leaves the list empty, so the whole query
                    // is repeated on the next call.
                    if (nativeRet == (uint)NativeMethods.NativeResult.SUCCESS && localeCount != 0)// SUCCESS
                    {
                        // Both buffers hold comma-separated values, and entry i of the ids is
                        // paired with entry i of the codes. For example, codes A,B and ids 1,2
                        // with a count of 2 give the pairs (1,A) and (2,B). The count must not
                        // exceed the number of entries in either array.
                        string[] localeDataArray = localeSb.ToString().Split(',');
                        string[] localeIdArray = localeIdSb.ToString().Split(',');

                        for (uint i = 0; i < localeCount; i++)
                        {
                            CIwLocaleData localeData = new CIwLocaleData();
                            localeData.LocaleId = localeIdArray[i];
                            localeData.LocaleCode = localeDataArray[i];
                            s_localeDataList.Add(localeData);
                        }
                    }
                }
            }
            finally
            {
                if (isLogStart)
                {
                    logger.LogFunctionEnd("CIwAppEnvironment." + logMethod);
                    s_calledMehodHashSet.TryAdd(logMethod, true);
                }
            }

            return s_localeDataList;
        }

        /// <summary>
        /// Returns the cached selected-language install path. It calls
        /// IwLib_GetSelectedLanguageInstallPath when nothing is cached or when isForce is true. A
        /// forced call that fails clears the cache to null, so a later unforced call queries again.
        /// checkSelectedLanguagePath forces a refresh, while GetResourcePath does not. The end log
        /// is not in a finally block, so an exception leaves the key unset.
        /// </summary>
        private static String GetSelectedLanguageInstallPath(bool isForce)
        {

            string logMethod = CIwLogger.GetMethodName("GetSelectedLanguageInstallPath");
            bool isLogStart = !s_calledMehodHashSet.ContainsKey(logMethod);
            if (isLogStart)
            {
                logger.LogFunctionStart("CIwAppEnvironment." + logMethod);
            }

            if (s_selectLanguageInstallPath == null || isForce)
            {
                StringBuilder pathBuilder = new StringBuilder(256);

                // (256 + 1) * 2 = 514 is the size handed to the native call. It is passed by
                // reference, so the callee may change it. The same formula recurs in the other
                // native getters below.
                uint capacity = ((uint)pathBuilder.Capacity + 1) * 2;

                uint nativeResult = NativeMethods.IwLib_GetSelectedLanguageInstallPath(pathBuilder, ref capacity, true);
                if (nativeResult != (uint)NativeMethods.NativeResult.SUCCESS)
                {
                    s_selectLanguageInstallPath = null;
                }
                else
                {
                    s_selectLanguageInstallPath = pathBuilder.ToString();
                }
            }

            if (isLogStart)
            {
                logger.LogFunctionEnd("CIwAppEnvironment." + logMethod, s_selectLanguageInstallPath);
                s_calledMehodHashSet.TryAdd(logMethod, true);
            }


            return s_selectLanguageInstallPath;
        }

        // ------------------------------
        #region インストールパス

        // ------------------------

        public static String GetInstallPath()
        {

            // The #1 suffix gives this overload its own key in s_calledMehodHashSet, separate from
            // the component overload's #2.
            string logMethod = CIwLogger.GetMethodName("GetInstallPath") + "#1";
            bool isLogStart = !s_calledMehodHashSet.ContainsKey(logMethod);
            if (isLogStart)
            {
                logger.LogFunctionStart("CIwAppEnvironment." + logMethod);
            }

            // Only a successful call fills the cache. On failure null is returned, and the next
            // call asks native code again.
            if (s_installPath == null)
            {
                StringBuilder pathBuilder = new StringBuilder(256);

                uint capacity = ((uint)pathBuilder.Capacity + 1) * 2;

                uint nativeResult = NativeMethods.IwLib_GetInstallPath(pathBuilder, ref capacity);
                if (nativeResult != (uint)NativeMethods.NativeResult.SUCCESS)
                {
                    s_installPath = null;
                }
                else
                {
                    s_installPath = pathBuilder.ToString();
                }
            }

            if (isLogStart)
            {
                logger.LogFunctionEnd("CIwAppEnvironment." + logMethod, s_installPath);
                s_calledMehodHashSet.TryAdd(logMethod, true);
            }


            return s_installPath;
        }

        // ------------------------

        public static String GetInstallPath(String szComponent)
        {

            string logMethod = CIwLogger.GetMethodName("GetInstallPath") + "#2";
            bool isLogStart = !s_calledMehodHashSet.ContainsKey(logMethod);
            if (isLogStart)
            {
                logger.LogFunctionStart("CIwAppEnvironment." + logMethod, "Component={0}", szComponent);
            }

            // The component is only validated and logged. The returned value is the plain install
            // path, unchanged by szComponent, and a null or empty component throws before that
            // path is read.
            checkArgComponent(szComponent);

            String szPath = GetInstallPath();

            if (isLogStart)
            {
                logger.LogFunctionEnd("CIwAppEnvironment." + logMethod, szPath);
                s_calledMehodHashSet.TryAdd(logMethod, true);
            }

            return szPath;
        }

        #endregion

        // ------------------------------
        #region 一時フォルダ

        // ------------------------

        /// <summary>
        /// アプリケーション毎のローカル（非ローミング）一時フォルダを返します
        /// </summary>
        public static String GetLocalTempPath()
        {

            string logMethod = CIwLogger.GetMethodName("GetLocalTempPath") + "#1";
            bool isLogStart = !s_calledMehodHashSet.ContainsKey(logMethod);
            if (isLogStart)
            {
                logger.LogFunctionStart("CIwAppEnvironment." + logMethod);
            }

            if (s_localTempPath == null)
            {
                StringBuilder pathBuilder = new StringBuilder(256);

                uint capacity = 0;

                // Unlike the other getters, the buffer size (514) is passed by value as the first
                // argument, and capacity starts at 0 as a separate by-reference value.
                uint nativeResult = NativeMethods.IwLib_GetTempPath((uint)((pathBuilder.Capacity + 1) * 2), pathBuilder, ref capacity);
                if (nativeResult != (uint)NativeMethods.NativeResult.SUCCESS)
                {
                    s_localTempPath = null;
                }
                else
                {
                    s_localTempPath = pathBuilder.ToString();
                }
            }

            if (isLogStart)
            {
                logger.LogFunctionEnd("CIwAppEnvironment." + logMethod, s_localTempPath);
                s_calledMehodHashSet.TryAdd(logMethod, true);
            }


            return s_localTempPath;
        }

        // ------------------------

        /// <summary>
        /// アプリケーション毎のローカル（非ローミング）一時フォルダを返します（指定コンポーネント）
        /// </summary>
        public static String GetLocalTempPath(String szComponent)
        {

            string logMethod = CIwLogger.GetMethodName("GetLocalTempPath") + "#2";
            bool isLogStart = !s_calledMehodHashSet.ContainsKey(logMethod);
            if (isLogStart)
            {
                logger.LogFunctionStart("CIwAppEnvironment." + logMethod, "Component={0}", szComponent);
            }

            checkArgComponent(szComponent);

            String szPath = null;

            String szParentDir = GetLocalTempPath();

            // When the root is unknown, the result stays null rather than becoming a bare
            // component name. Example: root R and component Viewer give R\Viewer on Windows.
            if (szParentDir != null)
            {
                StringBuilder pathBuilder = new StringBuilder(szParentDir);

                pathBuilder.Append(Path.DirectorySeparatorChar);
                pathBuilder.Append(szComponent);

                szPath = pathBuilder.ToString();
            }

            if (isLogStart)
            {
                logger.LogFunctionEnd("CIwAppEnvironment." + logMethod, szPath);
                s_calledMehodHashSet.TryAdd(logMethod, true);
            }


            return szPath;
        }


        #endregion

        // ------------------------------
        #region アプリケーションデータフォルダ

        // ------------------------

        /// <summary>
        /// アプリケーション毎のローカル（非ローミング）アプリケーションデータフォルダを返します（指定コンポーネント）
        /// </summary>
        public static String GetLocalAppDataPath(String szComponent)
        {

            string logMethod = CIwLogger.GetMethodName("GetLocalAppDataPath") + "#1";
            bool isLogStart = !s_calledMehodHashSet.ContainsKey(logMethod);
            if (isLogStart)
            {
                logger.LogFunctionStart("CIwAppEnvironment." + logMethod, "Component={0}", szComponent);
            }

            checkArgComponent(szComponent);

            // Example: with local root L and product version 1.0, component Viewer becomes
            // L\1.0\Viewer\Neutral. The last folder is the LocaleType.Neutral name written by
            // StringBuilder.Append. A null root from GetAppDataRootPath yields null.
            String szPath = makeAppDataCompPath(GetAppDataRootPath(AppDataType.Local), szComponent);

            if (isLogStart)
            {
                logger.LogFunctionEnd("CIwAppEnvironment." + logMethod, szPath);
                s_calledMehodHashSet.TryAdd(logMethod, true);
            }


            return szPath;
        }

        /// <summary>
        /// Same as the public one-argument overload, except that the path is rooted in the given
        /// version folder instead of the product's Major.Minor. The three-argument overload calls
        /// it for its Neutral case.
        /// </summary>
        private static String getLocalAppDataPath(String szComponent, string i_version)
        {

            string logMethod = CIwLogger.GetMethodName("getLocalAppDataPath");
            bool isLogStart = !s_calledMehodHashSet.ContainsKey(logMethod);
            if (isLogStart)
            {
                logger.LogFunctionStart("CIwAppEnvironment." + logMethod, "Component={0}", szComponent);
            }

            checkArgComponent(szComponent);

            String szPath = makeAppDataCompPath(GetAppDataRootPath(AppDataType.Local, i_version), szComponent);

            if (isLogStart)
            {
                logger.LogFunctionEnd("CIwAppEnvironment." + logMethod, szPath);
                s_calledMehodHashSet.TryAdd(logMethod, true);
            }


            return szPath;
        }

        // ------------------------

        /// <summary>
        /// アプリケーション毎のローカル（非ローミング）アプリケーションデータフォルダを返します（指定コンポーネント）
        /// </summary>
        public static String GetLocalAppDataPath(String szComponent, LocaleType localeType)
        {
            string logMethod = CIwLogger.GetMethodName("GetLocalAppDataPath") + "#2";
            bool isLogStart = !s_calledMehodHashSet.ContainsKey(logMethod);
            if (isLogStart)
            {
                logger.LogFunctionStart("CIwAppEnvironment." + logMethod, "Component={0};LocaleType={1}", szComponent, localeType);
            }

            String szPath = string.Empty;

            try
            {
                // Neutral delegates to the one-argument overload, which logs under its own key.
                // Current uses the locale code of the type chosen by DetermineLocaleType, giving
                // for example L\1.0\Viewer\<code>. Any other LocaleType value throws
                // InvalidOperationException, which the finally block logs with an empty path.
                if (localeType.Equals(LocaleType.Neutral))
                {
                    szPath = CIwAppEnvironment.GetLocalAppDataPath(szComponent);
                    return szPath;
                }
                else if (localeType.Equals(LocaleType.Current))
                {
                    checkArgComponent(szComponent);
                    String szLocale = CIwAppEnvironment.GetLocale(CIwAppEnvironment.DetermineLocaleType()).LocaleCode;
                    szPath = makeAppDataCompPath(
                        GetAppDataRootPath(AppDataType.Local), szComponent, szLocale);
                    return szPath;
                }

                throw new System.InvalidOperationException("Invalid LocaleType");
            }
            finally
            {
                if (isLogStart)
                {
                    logger.LogFunctionEnd("CIwAppEnvironment." + logMethod, szPath);
                    s_calledMehodHashSet.TryAdd(logMethod, true);
                }
            }
        }

        // ------------------------

        /// <summary>
        /// アプリケーション毎のローカル（非ローミング）アプリケーションデータフォルダを返します（指定コンポーネント）
        /// </summary>
        public static String GetLocalAppDataPath(String szComponent, LocaleType localeType, string i_version)
        {

            string logMethod = CIwLogger.GetMethodName("GetLocalAppDataPath") + "#3";
            bool isLogStart = !s_calledMehodHashSet.ContainsKey(logMethod);
            if (isLogStart)
            {
                logger.LogFunctionStart("CIwAppEnvironment." + logMethod, "Component={0};LocaleType={1};version={2}", szComponent, localeType, i_version);
            }

            String szPath = string.Empty;

            try
            {
                // Behaves like the two-argument overload, except that i_version replaces the
                // product version in the root, so another version's folders can be addressed. For
                // version 2.1, the Current case gives L\2.1\Viewer\<code>.
                if (localeType.Equals(LocaleType.Neutral))
                {
                    szPath = getLocalAppDataPath(szComponent, i_version);
                    return szPath;
                }
                else if (localeType.Equals(LocaleType.Current))
                {
                    checkArgComponent(szComponent);
                    String szLocale = CIwAppEnvironment.GetLocale(CIwAppEnvironment.DetermineLocaleType()).LocaleCode;
                    szPath = makeAppDataCompPath(GetAppDataRootPath(AppDataType.Local, i_version), szComponent, szLocale);
                    return szPath;
                }

                throw new System.InvalidOperationException("Invalid LocaleType");
            }
            finally
            {
                if (isLogStart)
                {
                    logger.LogFunctionEnd("CIwAppEnvironment." + logMethod, szPath);
                    s_calledMehodHashSet.TryAdd(logMethod, true);
                }
            }
        }

        // ------------------------

        /// <summary>
        /// バージョン共通のローカルアプリケーションデータフォルダを返します（指定コンポーネント）
        /// </summary>
        public static String GetAppDataAllPath(String szComponent)
        {

            string logMethod = CIwLogger.GetMethodName("GetAppDataAllPath");
            bool isLogStart = !s_calledMehodHashSet.ContainsKey(logMethod);
            if (isLogStart)
            {
                logger.LogFunctionStart("CIwAppEnvironment." + logMethod, "Component={0}", szComponent);
            }

            checkArgComponent(szComponent);

            // Example: local root L and component Viewer give L\All\Viewer, with no version or
            // locale folder. Overload resolution sends GetAppDataAllPath(AppDataType.Local) to the
            // enum overload, not back to this method.
            String szPath = makeAppDataAllCompPath(GetAppDataAllPath(AppDataType.Local), szComponent);

            if (isLogStart)
            {
                logger.LogFunctionEnd("CIwAppEnvironment." + logMethod, szPath);
                s_calledMehodHashSet.TryAdd(logMethod, true);
            }

            return szPath;
        }


        #endregion

        // ------------------------------
        #region 共有の一時ファイル

        // ------------------------

        /// <summary>
        /// 共有一時フォルダを返します
        /// </summary>
        public static String GetCommonTempPath()
        {

            string logMethod = CIwLogger.GetMethodName("GetCommonTempPath") + "#1";
            bool isLogStart = !s_calledMehodHashSet.ContainsKey(logMethod);
            if (isLogStart)
            {
                logger.LogFunctionStart("CIwAppEnvironment." + logMethod);
            }

            if (s_commonTempPath == null)
            {
                StringBuilder pathBuilder = new StringBuilder(256);

                uint capacity = 0;

                // Same size convention as GetLocalTempPath, but against IwLib_GetCommonTempPath
                // and its own cache.
                uint nativeResult = NativeMethods.IwLib_GetCommonTempPath((uint)((pathBuilder.Capacity + 1) * 2), pathBuilder, ref capacity);
                if (nativeResult != (uint)NativeMethods.NativeResult.SUCCESS)
                {
                    s_commonTempPath = null;
                }
                else
                {
                    s_commonTempPath = pathBuilder.ToString();
                }
            }

            if (isLogStart)
            {
                logger.LogFunctionEnd("CIwAppEnvironment." + logMethod, s_commonTempPath);
                s_calledMehodHashSet.TryAdd(logMethod, true);
            }


            return s_commonTempPath;
        }

        // ------------------------

        /// <summary>
        /// 共有一時フォルダを返します（指定コンポーネント）
        /// </summary>
        public static String GetCommonTempPath(String szComponent)
        {

            string logMethod = CIwLogger.GetMethodName("GetCommonTempPath") + "#2";
            bool isLogStart = !s_calledMehodHashSet.ContainsKey(logMethod);
            if (isLogStart)
            {
                logger.LogFunctionStart("CIwAppEnvironment." + logMethod, "Component={0}", szComponent);
            }

            checkArgComponent(szComponent);

            String szPath = null;

            String szParentDir = GetCommonTempPath();

            // Example: common temp root C and component Viewer give C\Viewer. A null root leaves
            // the result null.
            if (szParentDir != null)
            {
                StringBuilder pathBuilder = new StringBuilder(szParentDir);

                pathBuilder.Append(Path.DirectorySeparatorChar);

                pathBuilder.Append(szComponent);

                szPath = pathBuilder.ToString();
            }

            if (isLogStart)
            {
                logger.LogFunctionEnd("CIwAppEnvironment." + logMethod, szPath);
                s_calledMehodHashSet.TryAdd(logMethod, true);
            }


            return szPath;
        }

        // ------------------------

        /// <summary>
        /// 共有アプリケーションデータフォルダを返します（指定コンポーネント）
        /// </summary>
        public static String GetCommonAppDataPath(String szComponent)
        {

            string logMethod = CIwLogger.GetMethodName("GetCommonAppDataPath") + "#1";
            bool isLogStart = !s_calledMehodHashSet.ContainsKey(logMethod);
            if (isLogStart)
            {
                logger.LogFunctionStart("CIwAppEnvironment." + logMethod, "Component={0}", szComponent);
            }

            checkArgComponent(szComponent);

            // Same layout as the local overload, but rooted in the native common application-data
            // path, for example C\1.0\Viewer\Neutral.
            String szPath = makeAppDataCompPath(GetAppDataRootPath(AppDataType.Common), szComponent);

            if (isLogStart)
            {
                logger.LogFunctionEnd("CIwAppEnvironment." + logMethod, szPath);
                s_calledMehodHashSet.TryAdd(logMethod, true);
            }

            return szPath;
        }

        private static String getCommonAppDataPath(String szComponent, string i_version)
        {

            string logMethod = CIwLogger.GetMethodName("getCommonAppDataPath");
            bool isLogStart = !s_calledMehodHashSet.ContainsKey(logMethod);
            if (isLogStart)
            {
                logger.LogFunctionStart("CIwAppEnvironment." + logMethod, "Component={0}", szComponent);
            }

            checkArgComponent(szComponent);

            // Roots the path in the given version instead of the product version. The
            // three-argument common overload calls it for its Neutral case.
            String szPath = makeAppDataCompPath(GetAppDataRootPath(AppDataType.Common, i_version), szComponent);

            if (isLogStart)
            {
                logger.LogFunctionEnd("CIwAppEnvironment." + logMethod, szPath);
                s_calledMehodHashSet.TryAdd(logMethod, true);
            }

            return szPath;
        }

        // ------------------------

        /// <summary>
        /// 共有アプリケーションデータフォルダを返します（指定コンポーネント）
        /// </summary>
        public static String GetCommonAppDataPath(String szComponent, LocaleType localeType)
        {

            string logMethod = CIwLogger.GetMethodName("GetCommonAppDataPath") + "#2";
            bool isLogStart = !s_calledMehodHashSet.ContainsKey(logMethod);
            if (isLogStart)
            {
                logger.LogFunctionStart("CIwAppEnvironment." + logMethod, "Component={0};LocaleType={1}", szComponent, localeType);
            }

            String szPath = string.Empty;

            try
            {
                // Neutral and Current behave as in GetLocalAppDataPath(String, LocaleType), with
                // the common root in place of the local one. Any other value throws
                // InvalidOperationException.
                if (localeType.Equals(LocaleType.Neutral))
                {
                    szPath = CIwAppEnvironment.GetCommonAppDataPath(szComponent);
                    return szPath;
                }
                else if (localeType.Equals(LocaleType.Current))
                {
                    checkArgComponent(szComponent);
                    String szLocale = CIwAppEnvironment.GetLocale(CIwAppEnvironment.DetermineLocaleType()).LocaleCode;
                    szPath = makeAppDataCompPath(
                        GetAppDataRootPath(AppDataType.Common), szComponent, szLocale);
                    return szPath;
                }

                throw new System.InvalidOperationException("Invalid LocaleType");
            }
            finally
            {
                if (isLogStart)
                {
                    logger.LogFunctionEnd("CIwAppEnvironment." + logMethod, szPath);
                    s_calledMehodHashSet.TryAdd(logMethod, true);
                }
            }
        }

        // ------------------------

        /// <summary>
        /// 共有アプリケーションデータフォルダを返します（指定コンポーネント）
        /// </summary>
        public static String GetCommonAppDataPath(String szComponent, LocaleType localeType, string i_version)
        {

            string logMethod = CIwLogger.GetMethodName("GetCommonAppDataPath") + "#3";
            bool isLogStart = !s_calledMehodHashSet.ContainsKey(logMethod);
            if (isLogStart)
            {
                logger.LogFunctionStart("CIwAppEnvironment." + logMethod, "Component={0};LocaleType={1};version={2}", szComponent, localeType, i_version);
            }

            String szPath = string.Empty;

            try
            {
                // Same as the two-argument common overload, with i_version replacing the product's
                // Major.Minor in the root.
                if (localeType.Equals(LocaleType.Neutral))
                {
                    szPath = getCommonAppDataPath(szComponent, i_version);
                    return szPath;
                }
                else if (localeType.Equals(LocaleType.Current))
                {
                    checkArgComponent(szComponent);
                    String szLocale = CIwAppEnvironment.GetLocale(CIwAppEnvironment.DetermineLocaleType()).LocaleCode;
                    szPath = makeAppDataCompPath(GetAppDataRootPath(AppDataType.Common, i_version), szComponent, szLocale);
                    return szPath;
                }

                throw new System.InvalidOperationException("Invalid LocaleType");
            }
            finally
            {
                if (isLogStart)
                {
                    logger.LogFunctionEnd("CIwAppEnvironment." + logMethod, szPath);
                    s_calledMehodHashSet.TryAdd(logMethod, true);
                }
            }
        }

        #endregion

        // ------------------------------
        #region 一時ファイル

        // ------------------------

        /// <summary>
        /// ユニークな一時ファイルを作成し、そのファイルパスを返します
        /// </summary>
        [CLSCompliant(false)]
        public static String GetTempFileName(String szFolder, String szPrefix, uint unique)
        {

            string logMethod = CIwLogger.GetMethodName("GetTempFileName");
            bool isLogStart = !s_calledMehodHashSet.ContainsKey(logMethod);
            if (isLogStart)
            {
                logger.LogFunctionStart("CIwAppEnvironment." + logMethod, "Path={0};Prefix={1};Unique={2}", szFolder, szPrefix, unique);
            }

            // A null folder throws before anything touches the file system. A null prefix is
            // allowed and adds nothing to the name.
            if (szFolder == null)
            {
                throw new ArgumentNullException("szFolder");
            }

            // Seems to be required to get around a problem doing a CreateFile() inside a 
            // GetFiles() directory listing.
            Directory.GetFiles(szFolder);

            // Ensures exactly one separator between folder and file name: D becomes D\, while D\
            // stays as it is.
            if (!szFolder.EndsWith(Path.DirectorySeparatorChar.ToString(CultureInfo.InvariantCulture), StringComparison.OrdinalIgnoreCase))
            {
                szFolder = szFolder + Path.DirectorySeparatorChar.ToString();
            }

            FileStream fileStream = null;
            bool bReady = false;

            String szFullPath = null;

            try
            {
                while (bReady == false)
                {
                    String szUnique = null;

                    // Zero, or any value of 65536 or more, selects random mode. Each pass draws
                    // four hex digits and repeats until a name not yet on disk is found and
                    // created. A value from 1 to 65535 is used directly as hex, and setting bReady
                    // here ends the loop after one pass. That name is returned without an
                    // existence check and without creating the file.
                    if (unique == 0 || unique >= 65536)
                    {
                        szUnique = GetUniqueNumberString();
                    }
                    else
                    {
                        szUnique = Convert.ToString(unique, 16);
                        bReady = true;
                    }

                    // Example: folder D\, prefix tmp and unique 255 give D\tmpFF.tmp. A random
                    // draw of 3f0a gives D\tmp3F0A.tmp after upper-casing.
                    szFullPath = szFolder + szPrefix + szUnique.ToUpper(CultureInfo.InvariantCulture) + ".tmp";

                    if ((File.Exists(szFullPath) == false) && (bReady == false))
                    {
                        // The stream is created only to reserve the name. The finally block closes
                        // it, so the caller gets an empty file that nothing holds open.
                        fileStream = File.Create(szFullPath);
                        bReady = true;
                    }
                }
            }
            finally
            {
                // Close the file stream if we opened it inside the function:
                if (fileStream != null)
                {
                    fileStream.Close();
                }
            }

            // Unlike the methods above, this end log is outside the finally block. An exception
            // from the directory listing or the file creation skips it, and the method keeps
            // logging on later calls.
            if (isLogStart)
            {
                logger.LogFunctionEnd("CIwAppEnvironment." + logMethod, szFullPath);
                s_calledMehodHashSet.TryAdd(logMethod, true);
            }


            return szFullPath;
        }

        // ------------------------

        [CLSCompliant(false)]
        public static CIwFileStreamData GetTempFileStream(String szFolder, String szPrefix, uint unique)
        {

            string logMethod = CIwLogger.GetMethodName("GetTempFileStream");
            bool isLogStart = !s_calledMehodHashSet.ContainsKey(logMethod);
            if (isLogStart)
            {
                logger.LogFunctionStart("CIwAppEnvironment." + logMethod, "Path={0};Prefix={1};Unique={2}", szFolder, szPrefix, unique);
            }

            // Follows the same naming rules as GetTempFileName, but opens the file through
            // createFileStream and returns it with its name in a CIwFileStreamData. The stream is
            // left open, and closing it is the caller's job.
            CIwFileStreamData resultData = new CIwFileStreamData();

            if (szFolder == null)
            {
                throw new ArgumentNullException("szFolder");
            }


            // Seems to be required to get around a problem doing a CreateFile() inside a 
            // GetFiles() directory listing.
            Directory.GetFiles(szFolder);

            if (!szFolder.EndsWith(Path.DirectorySeparatorChar.ToString(CultureInfo.InvariantCulture), StringComparison.OrdinalIgnoreCase))
            {
                szFolder = szFolder + Path.DirectorySeparatorChar.ToString();
            }

            bool bReady = false;
            String szFullPath = null;

            while (bReady == false)
            {
                String szUnique = null;

                // In random mode the loop repeats until an unused name is opened. For a unique
                // value from 1 to 65535, bReady is already true at the locked test, so no file is
                // opened. resultData then keeps the Name and FileStream its constructor left.
                if (unique == 0 || unique >= 65536)
                {
                    szUnique = GetUniqueNumberString();
                }
                else
                {
                    szUnique = Convert.ToString(unique, 16);
                    bReady = true;
                }

                szFullPath = szFolder + szPrefix + szUnique.ToUpper(CultureInfo.InvariantCulture) + ".tmp";

                //排他制御をかける
                lock (tempFileStreamLockObj)
                {
                    // The test and the creation sit in one lock, so within this process the name
                    // that was checked is the name that gets opened. createFileStream uses
                    // FileMode.Create.
                    if ((File.Exists(szFullPath) == false) && (bReady == false))
                    {
                        resultData.Name = szFullPath;
                        resultData.FileStream = createFileStream(szFullPath);
                        bReady = true;
                    }
                }
            }

            if (isLogStart)
            {
                logger.LogFunctionEnd("CIwAppEnvironment." + logMethod, szFullPath);
                s_calledMehodHashSet.TryAdd(logMethod, true);
            }


            return resultData;
        }

        #endregion

        // ------------------------------
        #region 検図アプリ情報

        // ------------------------

        private static bool isLangInit = false;

        /// <summary>
        /// 検図アプリケーション情報を返します
        /// </summary>
        public static CIwProductInfo GetProductInfo()
        {
            // CIwLanguage.InitializeSetLocale runs before the first product lookup. The flag is
            // set only after it returns, so an exception there lets the next call try again.
            if (!isLangInit)
            {
                // CIwLanguageの初期化
                Library.Language.CIwLanguage.InitializeSetLocale();

                isLangInit = true;
            }

            string logMethod = CIwLogger.GetMethodName("GetProductInfo");
            bool isLogStart = !s_calledMehodHashSet.ContainsKey(logMethod);
            if (isLogStart)
            {
                logger.LogFunctionStart("CIwAppEnvironment." + logMethod, null, null);
            }

            // Filled under a lock: another thread must not see the info before its versions are read.
            lock (s_productInfoLock)
            {
            // The null test inside the lock lets only the first caller fill the info. Later
            // callers, including those that waited on the lock, get the finished object.
            if (s_productInfo == null)
            {
                s_productInfo = new CIwProductInfo();

                // マイナーバージョン
                s_productInfo.MinorVersion = getSingleProductInfoForInt(PRODUCT_INFO_MINOR_VERSION);

                // メジャーバージョン
                s_productInfo.MajorVersion = getSingleProductInfoForInt(PRODUCT_INFO_MAJOR_VERSION);

                // リビジョンバージョン
                s_productInfo.Revision = getSingleProductInfoForInt(PRODUCT_INFO_REVISION_VERSION);

                // ビルド番号
                s_productInfo.BuildNumber = getSingleProductInfoForInt(PRODUCT_INFO_BUILD_NUMBER);

                // 製品名
                s_productInfo.ProductName = getSingleProductInfoForString(PRODUCT_INFO_PRODUCT_NAME);

                // エディション名
                s_productInfo.ProductEditionName = getSingleProductInfoForString(PRODUCT_INFO_PRODUCT_EDITION);

                // パッケージ名
                s_productInfo.PackageName = getSingleProductInfoForString(PRODUCT_INFO_PACKAGE_NAME);

                // パッケージエディション
                s_productInfo.PackageEditionName = getSingleProductInfoForString(PRODUCT_INFO_PACKAGE_EDITION);

                // 現在ロケール
                s_productInfo.LocaleID = getSingleProductInfoForString(PRODUCT_INFO_LOCALE_ID);

                // 現在ロケール文字列
                s_productInfo.LocaleString = getSingleProductInfoForString(PRODUCT_INFO_LOCALE_CODE);

                // オリジナルロケール文字列
                s_productInfo.OriginalLocaleString = getSingleProductInfoForString(PRODUCT_INFO_ORIGINAL_LOCALE_CODE);

                // オリジナルロケールID
                s_productInfo.OriginalLocaleId = getSingleProductInfoForString(PRODUCT_INFO_ORIGINAL_LOCALE_ID);

                // インストールパス選択言語文字列
                s_productInfo.SelectedLanguageString = getSingleProductInfoForString(PRODUCT_INFO_SELECTED_LANGUAGE_CODE);

                // インストールパス選択言語ID
                s_productInfo.SelectedLanguageId = getSingleProductInfoForString(PRODUCT_INFO_SELECTED_LANGUAGE_ID);

                // After all fields are read, checkSelectedLanguagePath tests the selected-language
                // folder. When it reports the language missing or unsupported, both
                // selected-language fields are cleared, so DetermineLocaleType falls back to
                // LocaleString or the original locale. That check may also delete the
                // selected-language registry setting through native code.
                if (checkSelectedLanguagePath())
                {
                    s_productInfo.SelectedLanguageString = null;
                    s_productInfo.SelectedLanguageId = null;
                }
            }
            }

            if (isLogStart)
            {
                logger.LogFunctionEnd("CIwAppEnvironment." + logMethod, "result={0}", s_productInfo.ToString());
                s_calledMehodHashSet.TryAdd(logMethod, true);
            }


            return s_productInfo;
        }

        // ------------------------
        private static string getSingleProductInfoForString(uint regKey)
        {
            // Reads one product field by key into a 256-character buffer. A native failure returns
            // null rather than throwing, so any string field of CIwProductInfo or CIwLocaleData
            // may be null.
            StringBuilder pathBuilder = new StringBuilder(256);
            uint capacity = ((uint)pathBuilder.Capacity + 1) * 2;

            uint nativeResult = NativeMethods.IwLib_GetProductInfo(
                    regKey, pathBuilder, ref capacity);
            if (nativeResult != (uint)NativeMethods.NativeResult.SUCCESS)
            {
                return null;
            }
            return pathBuilder.ToString();
        }

        // ------------------------
        private static int getSingleProductInfoForInt(uint regKey)
        {
            // Missing and non-numeric values both become 0. "12" yields 12, while null or "1a"
            // yields 0, so a zero version cannot be told apart from a failed read.
            string pathBuilder = getSingleProductInfoForString(regKey);
            if (pathBuilder == null)
            {
                return 0;
            }
            int intVal = 0;
            bool isNumber = int.TryParse(pathBuilder, out intVal);
            if (!isNumber)
            {
                return 0;
            }
            return intVal;
        }

        #endregion

        // ------------------------------

        #region プラグイン

        // ------------------------

        public static String[] GetPluginVersionStrings()
        {

            string logMethod = CIwLogger.GetMethodName("GetPluginVersionStrings");
            bool isLogStart = !s_calledMehodHashSet.ContainsKey(logMethod);
            if (isLogStart)
            {
                logger.LogFunctionStart("CIwAppEnvironment." + logMethod, null, null);
            }

            String[] arrayVersionStrings = new String[1];
            String szVersionString = "1.0.0.0";
            arrayVersionStrings[0] = szVersionString;

            if (isLogStart)
            {
                logger.LogFunctionEnd("CIwAppEnvironment." + logMethod, "result = {0}", arrayVersionStrings);
                s_calledMehodHashSet.TryAdd(logMethod, true);
            }


            return arrayVersionStrings;
        }


        #endregion

        // ------------------------------
        #region ドキュメントフォルダ

        // ------------------------

        public static String GetLocalMyDocumentsPath()
        {

            string logMethod = CIwLogger.GetMethodName("GetLocalMyDocumentsPath");
            bool isLogStart = !s_calledMehodHashSet.ContainsKey(logMethod);
            if (isLogStart)
            {
                logger.LogFunctionStart("CIwAppEnvironment." + logMethod, null, null);
            }

            // Cached like the install path: it is filled only on success and queried again after a
            // failure.
            if (s_localMyDocumentsPath == null)
            {
                StringBuilder pathBuilder = new StringBuilder(256);

                uint capacity = ((uint)pathBuilder.Capacity + 1) * 2;

                uint nativeResult = NativeMethods.IwLib_GetMyDocumentsPath(pathBuilder, ref capacity);
                if (nativeResult != (uint)NativeMethods.NativeResult.SUCCESS)
                {
                    s_localMyDocumentsPath = null;
                }
                else
                {
                    s_localMyDocumentsPath = pathBuilder.ToString();
                }
            }

            if (isLogStart)
            {
                logger.LogFunctionEnd("CIwAppEnvironment." + logMethod, "result = {0}", s_localMyDocumentsPath);
                s_calledMehodHashSet.TryAdd(logMethod, true);
            }


            return s_localMyDocumentsPath;
        }


        #endregion

        //---------------------------------------
        #region averron
        private class VersionCompare : IComparer
        {
            #region IComparer メンバ

            public int Compare(object x, object y)
            {
                // Orders DirectoryInfo objects by Name using ordinal, case-insensitive comparison;
                // any other object fails the cast with InvalidCastException. Ordinal order matches
                // version order while names share one shape, such as 1.0 and 2.1.
                return String.Compare(((DirectoryInfo)x).Name, ((DirectoryInfo)y).Name, StringComparison.OrdinalIgnoreCase);
            }

            #endregion
        }

        /// <summary>
        /// Finds the nearest lower version folder beside this version's local application-data
        /// folder and returns its name. It returns an empty string when there is no such folder,
        /// when the root is unknown, or when one of the caught exceptions occurs.
        /// </summary>
        public static String GetPreviousVersion()
        {

            string logMethod = CIwLogger.GetMethodName("GetPreviousVersion");
            bool isLogStart = !s_calledMehodHashSet.ContainsKey(logMethod);
            if (isLogStart)
            {
                logger.LogFunctionStart("CIwAppEnvironment." + logMethod, null, null);
            }

            String szPrevVer = String.Empty;
            try
            {
                String szLocalAppRootDir = GetAppDataRootPath(AppDataType.Local);

                if (String.IsNullOrEmpty(szLocalAppRootDir) == true)
                {
                    return szPrevVer;
                }

                DirectoryInfo localDirInfo = new DirectoryInfo(szLocalAppRootDir);

                // localDirInfo is the versioned folder. Its parent is the shared local root that
                // holds one folder per version.
                if (localDirInfo.Parent.Exists == false)
                {
                    return szPrevVer;
                }

                // Sibling folders matching ?.? are sorted with VersionCompare, the same comparer
                // used in the scan below.
                DirectoryInfo[] localDirInfos = localDirInfo.Parent.GetDirectories("?.?");
                VersionCompare compare = new VersionCompare();
                Array.Sort(localDirInfos, compare);
                String szBuffer = String.Empty; // 前バージョンチェック用
                // Because the array is sorted, szBuffer ends as the largest name below the current
                // version. Example: folders 1.0, 1.1 and 2.0 with current 1.1 give 1.0, and with
                // current 1.0 nothing is smaller, so the result stays empty. The break only stops
                // the scan early; if the current folder is absent, the scan still ends with the
                // largest smaller name.
                foreach (DirectoryInfo info in localDirInfos)
                {
                    if (compare.Compare(info, localDirInfo) < 0)
                    {
                        szBuffer = info.Name;
                    }

                    // ソートされているので自バージョンが比較対象に来たらもう見る必要はない
                    if (compare.Compare(info, localDirInfo) == 0)
                    {
                        break;
                    }
                }

                // 前バージョン格納
                if (String.IsNullOrEmpty(szBuffer) == false)
                {
                    szPrevVer = szBuffer;
                }

                return szPrevVer;
            }
            catch (ArgumentException ex)
            {
                // Each listed exception is logged and control falls through to return the empty
                // string. Any other exception type propagates to the caller.
                logger.LogErrorException(ex);
            }
            catch (DirectoryNotFoundException ex)
            {
                logger.LogErrorException(ex);
            }
            catch (PathTooLongException ex)
            {
                logger.LogErrorException(ex);
            }
            catch (UnauthorizedAccessException ex)
            {
                logger.LogErrorException(ex);
            }
            catch (RankException ex)
            {
                logger.LogErrorException(ex);
            }
            catch (InvalidOperationException ex)
            {
                logger.LogErrorException(ex);
            }
            catch (SecurityException ex)
            {
                logger.LogErrorException(ex);
            }
            catch (NotSupportedException ex)
            {
                logger.LogErrorException(ex);
            }
            finally
            {
                if (isLogStart)
                {
                    logger.LogFunctionEnd("CIwAppEnvironment." + logMethod, "result={0}", szPrevVer);
                    s_calledMehodHashSet.TryAdd(logMethod, true);
                }
            }

            return szPrevVer;
        }

        /// <summary>
        /// Joins a base path, a locale folder and a file name into a resource path for one of three
        /// locale types. It returns null when the needed base path is unavailable. A null or empty
        /// file name throws, and any other RegistryLocaleType throws InvalidOperationException.
        /// </summary>
        public static String GetResourcePath(String i_fileName, RegistryLocaleType i_localeType)
        {
            string logMethod = CIwLogger.GetMethodName("GetResourcePath");
            bool isLogStart = !s_calledMehodHashSet.ContainsKey(logMethod);
            if (isLogStart)
            {
                logger.LogFunctionStart("CIwAppEnvironment." + logMethod, "FileName={0};RegistryLocaleType={1}", i_fileName, i_localeType);
            }

            String szPath = string.Empty;

            try
            {
                // Nullチェック
                if (i_fileName == null)
                {
                    String szMessage = "i_fileName is Null";
                    throw new ArgumentNullException("i_fileName", szMessage);
                }

                // 空文字チェック
                if (i_fileName.Length == 0)
                {
                    throw new ArgumentException("i_fileName is Empty");
                }

                String szLocalePath;
                String szLocaleFolder;

                if (i_localeType.Equals(RegistryLocaleType.LocaleString))
                {
                    szLocaleFolder = GetProductInfo().LocaleString;

                    // On the first LocaleString call, the language-pack path is preferred, with
                    // the install path as the fallback, and s_isExistLangPack records which one
                    // was used. If both are missing, null is returned and the flag stays unset, so
                    // the choice is made again next time.
                    if (s_isExistLangPack == null)
                    {
                        szLocalePath = CIwAppEnvironment.GetLangPackInstallPath();
                        if (szLocalePath == null)
                        {
                            // なければ
                            szLocalePath = CIwAppEnvironment.GetInstallPath();
                            if (szLocalePath == null)
                            {
                                return null;
                            }

                            s_isExistLangPack = false;
                        }
                        else
                        {
                            s_isExistLangPack = true;
                        }
                    }
                    else
                    {
                        // Later calls follow the stored choice. Both getters return their cached
                        // paths here.
                        if ((bool)s_isExistLangPack)
                        {
                            szLocalePath = CIwAppEnvironment.GetLangPackInstallPath();
                        }
                        else
                        {
                            szLocalePath = CIwAppEnvironment.GetInstallPath();
                        }
                    }
                }
                else if (i_localeType.Equals(RegistryLocaleType.OriginalLocaleString))
                {
                    szLocaleFolder = GetProductInfo().OriginalLocaleString;
                    szLocalePath = CIwAppEnvironment.GetInstallPath();
                    if (szLocalePath == null)
                    {
                        return null;
                    }
                }
                else if (i_localeType.Equals(RegistryLocaleType.SelectedLanguageString))
                {
                    // The selected language uses the cached selected-language path without forcing
                    // a refresh. GetProductInfo clears SelectedLanguageString when its check
                    // reports the language missing or unsupported.
                    szLocaleFolder = GetProductInfo().SelectedLanguageString;
                    szLocalePath = GetSelectedLanguageInstallPath(false);
                    if (szLocalePath == null)
                    {
                        return null;
                    }
                }
                else
                {
                    throw new System.InvalidOperationException("LocaleType");
                }

                StringBuilder pathBuilder = new StringBuilder();

                pathBuilder.Append(szLocalePath);
                // A separator is added after the base only when the base lacks one, and one is
                // always added after the locale folder. Example: base B, folder X and file f.txt
                // give B\X\f.txt, and base B\ gives the same result.
                if (szLocalePath[szLocalePath.Length - 1] != Path.DirectorySeparatorChar)
                {
                    pathBuilder.Append(Path.DirectorySeparatorChar);
                }
                pathBuilder.Append(szLocaleFolder);

                pathBuilder.Append(Path.DirectorySeparatorChar);
                pathBuilder.Append(i_fileName);

                szPath = pathBuilder.ToString();

                return szPath;
            }
            finally
            {
                if (isLogStart)
                {
                    logger.LogFunctionEnd("CIwAppEnvironment." + logMethod, "result={0}", szPath);
                    s_calledMehodHashSet.TryAdd(logMethod, true);
                }
            }
        }
        #endregion

        #region マニュアル

        // ------------------------

        /// <summary>
        /// 対応マニュアルバージョンを返します
        /// </summary>
        public static String GetSupportedManualVersion()
        {

            string logMethod = CIwLogger.GetMethodName("GetSupportedManualVersion");
            bool isLogStart = !s_calledMehodHashSet.ContainsKey(logMethod);
            if (isLogStart)
            {
                logger.LogFunctionStart("CIwAppEnvironment." + logMethod);
            }

            // The value is fetched from native code on every call, with no cache. On failure an
            // error is logged and an empty string, not null, is returned. GetManualVersion,
            // GetManualLanguage and GetManualInstallPath follow the same pattern.
            String szManualVersion = String.Empty;
            StringBuilder versionStringBuilder = new StringBuilder(256);
            uint capacity = ((uint)versionStringBuilder.Capacity + 1) * 2;

            uint nativeResult = NativeMethods.IwLib_GetSupportedManualVersion(versionStringBuilder, ref capacity);
            if (nativeResult != (uint)NativeMethods.NativeResult.SUCCESS)
            {
                logger.LogError("IwLib_GetSupportedManualVersion Failed. nativeResult = {0}", nativeResult);
            }
            else
            {
                szManualVersion = versionStringBuilder.ToString();
            }


            if (isLogStart)
            {
                logger.LogFunctionEnd("CIwAppEnvironment." + logMethod, szManualVersion);
                s_calledMehodHashSet.TryAdd(logMethod, true);
            }


            return szManualVersion;
        }


        /// <summary>
        /// 選択マニュアルバージョンを返します
        /// </summary>
        public static String GetManualVersion()
        {

            string logMethod = CIwLogger.GetMethodName("GetManualVersion");
            bool isLogStart = !s_calledMehodHashSet.ContainsKey(logMethod);
            if (isLogStart)
            {
                logger.LogFunctionStart("CIwAppEnvironment." + logMethod);
            }

            // Read fresh on each call. A native failure gives an empty string and an error log
            // entry.
            String szManualVersion = String.Empty;
            StringBuilder versionStringBuilder = new StringBuilder(256);
            uint capacity = ((uint)versionStringBuilder.Capacity + 1) * 2;

            uint nativeResult = NativeMethods.IwLib_GetManualVersion(versionStringBuilder, ref capacity);
            if (nativeResult != (uint)NativeMethods.NativeResult.SUCCESS)
            {
                logger.LogError("IwLib_GetManualVersion Failed. nativeResult = {0}", nativeResult);
            }
            else
            {
                szManualVersion = versionStringBuilder.ToString();
            }


            if (isLogStart)
            {
                logger.LogFunctionEnd("CIwAppEnvironment." + logMethod, szManualVersion);
                s_calledMehodHashSet.TryAdd(logMethod, true);
            }


            return szManualVersion;
        }

        /// <summary>
        /// 選択マニュアル言語を返します
        /// </summary>
        public static String GetManualLanguage()
        {

            string logMethod = CIwLogger.GetMethodName("GetManualLanguage");
            bool isLogStart = !s_calledMehodHashSet.ContainsKey(logMethod);
            if (isLogStart)
            {
                logger.LogFunctionStart("CIwAppEnvironment." + logMethod);
            }

            // Same uncached fetch-and-log pattern as the other manual getters, returning an empty
            // string on failure.
            String szManualLanguage = String.Empty;
            StringBuilder languageStringBuilder = new StringBuilder(256);
            uint capacity = ((uint)languageStringBuilder.Capacity + 1) * 2;

            uint nativeResult = NativeMethods.IwLib_GetManualLanguage(languageStringBuilder, ref capacity);
            if (nativeResult != (uint)NativeMethods.NativeResult.SUCCESS)
            {
                logger.LogError("IwLib_GetManualLanguage Failed. nativeResult = {0}", nativeResult);
            }
            else
            {
                szManualLanguage = languageStringBuilder.ToString();
            }


            if (isLogStart)
            {
                logger.LogFunctionEnd("CIwAppEnvironment." + logMethod, szManualLanguage);
                s_calledMehodHashSet.TryAdd(logMethod, true);
            }


            return szManualLanguage;
        }

        /// <summary>
        /// 選択マニュアルのインストールパスを返します
        /// </summary>
        public static String GetManualInstallPath()
        {

            string logMethod = CIwLogger.GetMethodName("GetManualInstallPath");
            bool isLogStart = !s_calledMehodHashSet.ContainsKey(logMethod);
            if (isLogStart)
            {
                logger.LogFunctionStart("CIwAppEnvironment." + logMethod);
            }

            // Same uncached pattern. The result is an empty string when IwLib_GetManualInstallPath
            // fails.
            String szManualInstallPath = String.Empty;
            StringBuilder pathBuilder = new StringBuilder(256);
            uint capacity = ((uint)pathBuilder.Capacity + 1) * 2;

            uint nativeResult = NativeMethods.IwLib_GetManualInstallPath(pathBuilder, ref capacity);
            if (nativeResult != (uint)NativeMethods.NativeResult.SUCCESS)
            {
                logger.LogError("IwLib_GetManualInstallPath Failed. nativeResult = {0}", nativeResult);
            }
            else
            {
                szManualInstallPath = pathBuilder.ToString();
            }


            if (isLogStart)
            {
                logger.LogFunctionEnd("CIwAppEnvironment." + logMethod, szManualInstallPath);
                s_calledMehodHashSet.TryAdd(logMethod, true);
            }


            return szManualInstallPath;
        }

        /// <summary>
        /// 指定した言語のマニュアルインストールパスを返します
        /// </summary>
        public static String GetLanguageManualInstallPath(string i_lcId)
        {

            string logMethod = CIwLogger.GetMethodName("GetLanguageManualInstallPath");
            bool isLogStart = !s_calledMehodHashSet.ContainsKey(logMethod);
            if (isLogStart)
            {
                logger.LogFunctionStart("CIwAppEnvironment." + logMethod);
            }

            // Validation comes after the start log and outside any finally block. An invalid id
            // therefore leaves the end unlogged and the key unadded, and the next call logs its
            // start again.
            if (i_lcId == null)
            {
                String szMessage = "i_lcId is Null";
                throw new ArgumentNullException("i_lcId", szMessage);
            }

            if (i_lcId.Length == 0)
            {
                throw new ArgumentException("i_lcId is Empty");
            }

            String szLanguageManualInstallPath = String.Empty;
            StringBuilder pathBuilder = new StringBuilder(256);
            uint capacity = ((uint)pathBuilder.Capacity + 1) * 2;

            StringBuilder lcidBuilder = new StringBuilder(256);
            // The test looks for 0x anywhere, but Remove always drops the first two characters, so
            // the prefix is expected at the start. For example, 0x1A is passed as 1A, and an id
            // without 0x is passed unchanged.
            if(i_lcId.Contains("0x"))
            {
                i_lcId = i_lcId.Remove(0, 2);
            }
            lcidBuilder.Append(i_lcId);

            uint nativeResult = NativeMethods.IwLib_GetLanguageManualInstallPath(pathBuilder, ref capacity, lcidBuilder);
            if (nativeResult != (uint)NativeMethods.NativeResult.SUCCESS)
            {
                logger.LogError("IwLib_GetLanguageManualInstallPath Failed. nativeResult = {0}", nativeResult);
            }
            else
            {
                szLanguageManualInstallPath = pathBuilder.ToString();
            }


            if (isLogStart)
            {
                logger.LogFunctionEnd("CIwAppEnvironment." + logMethod, szLanguageManualInstallPath);
                s_calledMehodHashSet.TryAdd(logMethod, true);
            }


            return szLanguageManualInstallPath;
        }
        public static String GetLanguageManualVersion(string i_lcId)
        {

            string logMethod = CIwLogger.GetMethodName("GetLanguageManualVersion");
            bool isLogStart = !s_calledMehodHashSet.ContainsKey(logMethod);
            if (isLogStart)
            {
                logger.LogFunctionStart("CIwAppEnvironment." + logMethod);
            }

            // Same id validation and 0x handling as GetLanguageManualInstallPath, but this fetches
            // the manual version for that language. A failure gives an empty string.
            if (i_lcId == null)
            {
                String szMessage = "i_lcId is Null";
                throw new ArgumentNullException("i_lcId", szMessage);
            }

            if (i_lcId.Length == 0)
            {
                throw new ArgumentException("i_lcId is Empty");
            }

            String szLanguageManualVersion = String.Empty;
            StringBuilder pathBuilder = new StringBuilder(256);
            uint capacity = ((uint)pathBuilder.Capacity + 1) * 2;

            StringBuilder lcidBuilder = new StringBuilder(256);
            if (i_lcId.Contains("0x"))
            {
                i_lcId = i_lcId.Remove(0, 2);
            }
            lcidBuilder.Append(i_lcId);

            uint nativeResult = NativeMethods.IwLib_GetLanguageManualVersion(pathBuilder, ref capacity, lcidBuilder);
            if (nativeResult != (uint)NativeMethods.NativeResult.SUCCESS)
            {
                logger.LogError("IwLib_GetLanguageManualVersion Failed. nativeResult = {0}", nativeResult);
            }
            else
            {
                szLanguageManualVersion = pathBuilder.ToString();
            }


            if (isLogStart)
            {
                logger.LogFunctionEnd("CIwAppEnvironment." + logMethod, szLanguageManualVersion);
                s_calledMehodHashSet.TryAdd(logMethod, true);
            }


            return szLanguageManualVersion;
        }

        #endregion

        #region 言語パック

        // ------------------------

        /// <summary>
        /// 言語パックのインストールパスを返します
        /// </summary>
        public static String GetLangPackInstallPath()
        {

            string logMethod = CIwLogger.GetMethodName("GetLangPackInstallPath");
            bool isLogStart = !s_calledMehodHashSet.ContainsKey(logMethod);
            if (isLogStart)
            {
                logger.LogFunctionStart("CIwAppEnvironment." + logMethod);
            }

            // Cached after the first success. Each failed call logs an error and returns null,
            // which SetSelectedLanguage and GetResourcePath take as no language pack and answer
            // with the install path.
            if ( s_langPackInstallPath == null)
            {
                StringBuilder pathBuilder = new StringBuilder(256);
                uint capacity = ((uint)pathBuilder.Capacity + 1) * 2;

                uint nativeResult = NativeMethods.IwLib_GetLangPackInstallPath(pathBuilder, ref capacity);
                if (nativeResult != (uint)NativeMethods.NativeResult.SUCCESS)
                {
                    logger.LogError("IwLib_GetLangPackInstallPath Failed. nativeResult = {0}", nativeResult);
                }
                else
                {
                    s_langPackInstallPath = pathBuilder.ToString();
                }
            }


            if (isLogStart)
            {
                logger.LogFunctionEnd("CIwAppEnvironment." + logMethod);
                s_calledMehodHashSet.TryAdd(logMethod, true);
            }


            return s_langPackInstallPath;
        }



        #endregion

        #region エディション

        // ------------------------

        /// <summary>
        /// エディションを返します
        /// </summary>
        public static EditionType GetEdition()
        {

            string logMethod = CIwLogger.GetMethodName("GetEdition");
            bool isLogStart = !s_calledMehodHashSet.ContainsKey(logMethod);
            if (isLogStart)
            {
                logger.LogFunctionStart("CIwAppEnvironment." + logMethod);
            }

            String szEdition = String.Empty;
            StringBuilder editionStringBuilder = new StringBuilder(256);
            uint capacity = ((uint)editionStringBuilder.Capacity + 1) * 2;

            uint nativeResult = NativeMethods.IwLib_GetEdition(editionStringBuilder, ref capacity);
            if (nativeResult != (uint)NativeMethods.NativeResult.SUCCESS)
            {
                logger.LogError("IwLib_GetEdition Failed. nativeResult = {0}", nativeResult);
            }
            else
            {
                szEdition = editionStringBuilder.ToString();
            }


            if (isLogStart)
            {
                logger.LogFunctionEnd("CIwAppEnvironment." + logMethod, szEdition);
                s_calledMehodHashSet.TryAdd(logMethod, true);
            }


            // The edition string is fetched on every call and compared, ordinal and
            // case-insensitive, against STR_STANDARD and STR_LITE. A native failure leaves it
            // empty, so it maps to EditionType.None like any unrecognized value.
            if( szEdition.Equals(STR_STANDARD, StringComparison.OrdinalIgnoreCase) )
            {
                return EditionType.Standard;
            }
            else if (szEdition.Equals(STR_LITE, StringComparison.OrdinalIgnoreCase))
            {
                return EditionType.Lite;
            }
            else
            {
                return EditionType.None;
            }

        }



        #endregion

        // ------------------------
        #region static プライベートメソッド

        // ------------------------

        private static String makeAppDataCompPath(String rootPath, String szComponent)
        {
            // Appends the component and the LocaleType.Neutral name to a root, and gives null when
            // the root is null. Example: R gives R\Viewer\Neutral. Callers validate the component
            // first.
            String szPath = null;

            if (rootPath != null)
            {
                StringBuilder pathBuilder = new StringBuilder(rootPath);
                pathBuilder.Append(Path.DirectorySeparatorChar);
                pathBuilder.Append(szComponent);
                pathBuilder.Append(Path.DirectorySeparatorChar);
                pathBuilder.Append(LocaleType.Neutral);

                szPath = pathBuilder.ToString();
            }

            return szPath;
        }

        // ------------------------

        private static String makeAppDataCompPath(String basePath, String szComponent, string locale)
        {
            // Same as the neutral overload, but the last folder is the given locale code, as in
            // R\Viewer\<code>.
            String szPath = null;

            if (basePath != null)
            {
                StringBuilder pathBuilder = new StringBuilder(basePath);
                pathBuilder.Append(Path.DirectorySeparatorChar);
                pathBuilder.Append(szComponent);
                pathBuilder.Append(Path.DirectorySeparatorChar);
                pathBuilder.Append(locale);

                szPath = pathBuilder.ToString();
            }

            return szPath;
        }

        // ------------------------

        private static String makeAppDataAllCompPath(String rootPath, String szComponent)
        {
            // Appends only the component, with no locale folder. It is used with the All root from
            // GetAppDataAllPath.
            String szPath = null;

            if (rootPath != null)
            {
                StringBuilder pathBuilder = new StringBuilder(rootPath);
                pathBuilder.Append(Path.DirectorySeparatorChar);
                pathBuilder.Append(szComponent);

                szPath = pathBuilder.ToString();
            }

            return szPath;
        }

        // ------------------------

        private static String getAppDataPath(AppDataType appType)
        {
            StringBuilder pathBuilder = new StringBuilder(256);

            // Local comes from .NET's LocalApplicationData folder, not from the native local root
            // that GetAppDataRootPath uses. Common comes from the native plugin root, cached after
            // its first success. A failed native call returns null and leaves the cache empty.
            if (appType.Equals(AppDataType.Local))
            {
                return System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData);
            }
            else
            {
                if (s_commonAppDataPluginPath == null)
                {
                    uint capacity = ((uint)pathBuilder.Capacity + 1) * 2;

                    uint nativeResult = NativeMethods.IwLib_GetCommonAppDataPluginPath(pathBuilder, ref capacity);
                    if (nativeResult != (uint)NativeMethods.NativeResult.SUCCESS)
                    {
                        return null;
                    }

                    s_commonAppDataPluginPath = pathBuilder.ToString();
                }
                else
                {
                    pathBuilder = new StringBuilder(s_commonAppDataPluginPath);
                }
            }

            // pathBuilder holds either the newly fetched root or a copy of the cached one, so both
            // cases return the same string.
            return pathBuilder.ToString();
        }

        #region バージョン単位DIR

        // ------------------------

        public static String GetAppDataRootPath(AppDataType appType)
        {
            // The default version is the product's Major.Minor, such as 1.0, so this overload
            // reads product info and may trigger its first load.
            return GetAppDataRootPath(appType, getProductVersion());
        }

        // ------------------------

        public static String GetAppDataRootPath(AppDataType appType, string i_version)
        {
            StringBuilder pathBuilder = new StringBuilder(256);

            // Fetches and caches the native local or common root, then appends the version: root L
            // and version 2.1 give L\2.1. Any value other than Local takes the common branch. On
            // native failure null is returned and nothing is cached.
            if (appType == AppDataType.Local)
            {
                if (s_localAppDataPath == null)
                {
                    uint capacity = ((uint)pathBuilder.Capacity + 1) * 2;

                    uint nativeResult = NativeMethods.IwLib_GetLocalAppDataPath(pathBuilder, ref capacity);
                    if (nativeResult != (uint)NativeMethods.NativeResult.SUCCESS)
                    {
                        return null;
                    }

                    s_localAppDataPath = pathBuilder.ToString();
                }
                else
                {
                    pathBuilder = new StringBuilder(s_localAppDataPath);
                }
            }
            else
            {
                if (s_commonAppDataPath == null)
                {
                    uint capacity = ((uint)pathBuilder.Capacity + 1) * 2;

                    uint nativeResult = NativeMethods.IwLib_GetCommonAppDataPath(pathBuilder, ref capacity);
                    if (nativeResult != (uint)NativeMethods.NativeResult.SUCCESS)
                    {
                        return null;
                    }

                    s_commonAppDataPath = pathBuilder.ToString();
                }
                else
                {
                    pathBuilder = new StringBuilder(s_commonAppDataPath);
                }
            }

            pathBuilder.Append(Path.DirectorySeparatorChar);
            pathBuilder.Append(i_version);

            return pathBuilder.ToString();
        }

        // ------------------------

        public static String GetAppDataPluginPath(AppDataType appType, string i_version)
        {
            string logMethod = CIwLogger.GetMethodName("GetAppDataPluginPath");
            bool isLogStart = !s_calledMehodHashSet.ContainsKey(logMethod);
            if (isLogStart)
            {
                logger.LogFunctionStart("CIwAppEnvironment." + logMethod, "i_version={0}", i_version);
            }

            // The root comes from getAppDataPath, so the local plugin path starts at .NET's local
            // application-data folder, while the common one starts at the native plugin root. This
            // end log is outside any finally block.
            String szRootPath = getAppDataPath(appType);

            String szRetPath = null;

            if (szRootPath != null && szRootPath.Length > 0 && appType.Equals(AppDataType.Local))
            {
                // The local layout is LocalApplicationData\STR_C\STR_ELROVO\STR_PLUGIN\version. The
                // common layout below is plugin root\version. A null or empty root gives null.
                szRetPath = new StringBuilder(szRootPath).Append(Path.DirectorySeparatorChar).Append(STR_C).Append(
                    Path.DirectorySeparatorChar).Append(STR_ELROVO).Append(Path.DirectorySeparatorChar).Append(
                    STR_PLUGIN).Append(Path.DirectorySeparatorChar).Append(i_version).ToString();
            }
            else if (szRootPath != null && szRootPath.Length > 0 && appType.Equals(AppDataType.Common))
            {
                szRetPath = new StringBuilder(szRootPath).Append(Path.DirectorySeparatorChar).Append(i_version).ToString();
            }
            else
            {
                szRetPath = null;
            }


            if (isLogStart)
            {
                logger.LogFunctionEnd("CIwAppEnvironment." + logMethod, szRetPath);
                s_calledMehodHashSet.TryAdd(logMethod, true);
            }


            return szRetPath;
        }

        // ------------------------

        public static String GetAppDataAllPath(AppDataType appType)
        {
            // Shares its root caches with GetAppDataRootPath, so whichever runs first fills them.
            // It appends All instead of a version, so L gives L\All.
            StringBuilder pathBuilder = new StringBuilder(256);

            if (appType == AppDataType.Local)
            {
                if (s_localAppDataPath == null)
                {
                    uint capacity = ((uint)pathBuilder.Capacity + 1) * 2;

                    uint nativeResult = NativeMethods.IwLib_GetLocalAppDataPath(pathBuilder, ref capacity);
                    if (nativeResult != (uint)NativeMethods.NativeResult.SUCCESS)
                    {
                        return null;
                    }

                    s_localAppDataPath = pathBuilder.ToString();
                }
                else
                {
                    pathBuilder = new StringBuilder(s_localAppDataPath);
                }
            }
            else
            {
                if (s_commonAppDataPath == null)
                {
                    uint capacity = ((uint)pathBuilder.Capacity + 1) * 2;

                    uint nativeResult = NativeMethods.IwLib_GetCommonAppDataPath(pathBuilder, ref capacity);
                    if (nativeResult != (uint)NativeMethods.NativeResult.SUCCESS)
                    {
                        return null;
                    }

                    s_commonAppDataPath = pathBuilder.ToString();
                }
                else
                {
                    pathBuilder = new StringBuilder(s_commonAppDataPath);
                }
            }

            pathBuilder.Append(Path.DirectorySeparatorChar);
            pathBuilder.Append(STR_ALL);

            return pathBuilder.ToString();
        }

        // ------------------------

        private static String getProductVersion()
        {
            CIwProductInfo productInfo = CIwAppEnvironment.GetProductInfo();

            // Formatted with the invariant culture, so major 3 and minor 2 give 3.2. Failed reads
            // give 0, so missing info yields 0.0.
            return String.Format(CultureInfo.InvariantCulture, "{0}.{1}", productInfo.MajorVersion, productInfo.MinorVersion);
        }

        #endregion

        // ------------------------

        private static void checkArgComponent(String szComponent)
        {
            // A null value throws ArgumentNullException and an empty string throws
            // ArgumentException. Whitespace or separators inside the name pass and end up in the
            // path.
            if (szComponent == null)
            {
                throw new ArgumentNullException("szComponent");
            }

            if (szComponent.Length == 0)
            {
                throw new ArgumentException("szComponent is Empty");
            }
        }


        #endregion

        // ------------------------------
        #region static パブリックメソッド

        // ------------------------

        public static String GetUniqueNumberString()
        {
            // Adds 0 to 9998 from the shared Random to DateTime.Now.Ticks, formats the sum as
            // lowercase hex with at least four digits, and keeps the last four. Example: a sum
            // ending in hex 3f0a yields 3f0a. Only 65536 results exist, and GetTempFileName
            // retries when a name is already taken.
            String result = String.Format(CultureInfo.InvariantCulture, "{0,4:x4}", DateTime.Now.Ticks + rand.Next(9999));

            return result.Substring(result.Length - 4, 4);
        }

        // ------------------------

        /// <summary>
        /// 対応プラグインバージョンを返します
        /// </summary>
        public static String[] GetSupportedPluginVersions()
        {

            string logMethod = CIwLogger.GetMethodName("GetSupportedPluginVersions");
            bool isLogStart = !s_calledMehodHashSet.ContainsKey(logMethod);
            if (isLogStart)
            {
                logger.LogFunctionStart("CIwAppEnvironment." + logMethod);
            }

            // Fetched once and cached, and the same array instance goes to every caller. The
            // native string is split on semicolons, so 1.0;2.0 becomes two entries and an empty
            // string becomes one empty entry. A failed call leaves null, and the next call queries
            // again.
            if (arraySupportedPluginVersion == null)
            {
                StringBuilder versionStringBuilder = new StringBuilder(256);
                uint capacity = ((uint)versionStringBuilder.Capacity + 1) * 2;

                uint nativeResult = NativeMethods.IwLib_GetSupportedPluginVersions(versionStringBuilder, ref capacity);
                if (nativeResult != (uint)NativeMethods.NativeResult.SUCCESS)
                {
                    arraySupportedPluginVersion = null;
                }
                else
                {
                    arraySupportedPluginVersion = versionStringBuilder.ToString().Split(';');
                }
            }


            string makeResult = (arraySupportedPluginVersion == null) ? "not version registry" : "success";
            if (isLogStart)
            {
                logger.LogFunctionEnd("CIwAppEnvironment." + logMethod, "result={0}", makeResult);
                s_calledMehodHashSet.TryAdd(logMethod, true);
            }


            return arraySupportedPluginVersion;
        }

        /// <summary>
        /// 格納ロケールフォルダチェック
        /// </summary>
        public static bool checkSelectedLanguagePath()
        {
            // Returns true when the selected language must be treated as absent: its install path
            // or code is unknown, the folder path\code does not exist, or the code is not among
            // the supported locales. The path is refreshed by force and GetLocale rereads the
            // code, so the check sees current native values. In the last two cases it also asks
            // native code to delete the selected-language registry entry and logs a warning if
            // that fails.
            uint nativeResult = 0;

            string szPath = GetSelectedLanguageInstallPath(true);
            string szLocale = GetLocale(RegistryLocaleType.SelectedLanguageString).LocaleCode;
            if (szPath == null || szLocale == null)
            {
                return true;
            }
            szPath = szPath + @"\" + szLocale;

            // The || operator short-circuits, so the supported-locale check, which may load the
            // locale list, runs only when the folder exists.
            if (Directory.Exists(szPath) == false
                || IsSupporttedLocale(szLocale) == false)
            {
                // なければ
                logger.LogWarning(@"checkSelectedLanguagePath NotFound SelectedLanguage to be delete Registry({0},{1})", szPath, szLocale);

                    // レジストリを削除する
                    nativeResult = NativeMethods.IwLib_DeleteRegistrySelectedLanguage();
                if (nativeResult != (uint)NativeMethods.NativeResult.SUCCESS)
                {
                    logger.LogWarning("IwLib_DeleteRegistrySelectedLanguage failed.({0})", nativeResult.ToString(CultureInfo.InvariantCulture));
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// 「現在表示ロケール」を判定する
        /// </summary>
        public static RegistryLocaleType DetermineLocaleType()
        {
            RegistryLocaleType localeType;

            // Chooses the RegistryLocaleType that names the current display locale, in priority
            // order: a set selected language, then a set locale string, then the original locale.
            // Either of the first two maps to OriginalLocaleString when it equals the original
            // locale string. Example: selected empty, locale X and original Y give LocaleString.
            // Selected Y with original Y gives OriginalLocaleString, and so do both empty.
            if (string.IsNullOrEmpty(GetProductInfo().SelectedLanguageString) == false)
            {
                // 「格納言語」の指定がある場合
                if (GetProductInfo().SelectedLanguageString.Equals(GetProductInfo().OriginalLocaleString))
                {
                    // 格納言語と原語が同一の場合は原語として扱う
                    localeType = RegistryLocaleType.OriginalLocaleString;
                }
                else
                {
                    localeType = RegistryLocaleType.SelectedLanguageString;
                }
            }
            else if (string.IsNullOrEmpty(GetProductInfo().LocaleString) == false)
            {
                // 「格納言語」の指定がない場合、localeStringの指定をみる
                if (GetProductInfo().LocaleString.Equals(GetProductInfo().OriginalLocaleString))
                {
                    // 原語と一致した場合は 原語レジストリ
                    localeType = RegistryLocaleType.OriginalLocaleString;
                }
                else
                {
                    localeType = RegistryLocaleType.LocaleString;
                }
            }
            else
            {
                // 一致しない場合は原語レジストリ
                localeType = RegistryLocaleType.OriginalLocaleString;
            }

            return localeType;
        }

        /// <summary>
        /// 指定した言語がOIW-ⅡTLで現在対応している言語かどうかを判定します
        /// </summary>
        /// <returns>対応していたらtrue</returns>
        private static bool IsSupporttedLocale(string szCheckLocale)
        {
            // Matches case-sensitively against the current locale code, then the original code,
            // then each code in the native locale list. szCheckLocale must not be null, and
            // checkSelectedLanguagePath screens for that first.
            if (szCheckLocale.Equals(GetLocale(RegistryLocaleType.LocaleString).LocaleCode)
                || szCheckLocale.Equals(GetLocale(RegistryLocaleType.OriginalLocaleString).LocaleCode))
                return true;
            else
            {
                foreach (CIwLocaleData ld in CIwAppEnvironment.GetLocaleList())
                {
                    if (szCheckLocale.Equals(ld.LocaleCode))
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// FileStreamの生成
        /// CreateFileはFILE_FLAG_HIDDENが使えないので、CreateFileを使用しない方式で生成する
        /// </summary>
        private static FileStream createFileStream(String i_filePath)
        {
            // Opens the path as a hidden file for exclusive read-write through
            // CIwFile.CreateHiddenFile with FileMode.Create. Its failure is turned into standard
            // exceptions: path-not-found becomes DirectoryNotFoundException, access-denied becomes
            // UnauthorizedAccessException, and anything else becomes IOException carrying the
            // error code. These pass through the outer Exception handler, which logs and rethrows
            // them. A SecurityException is logged and wrapped in UnauthorizedAccessException.
            FileStream fs = null;

            try
            {
                // Logged at release level on every call, unlike the once-only trace logging in the
                // rest of the class.
                logger.LogComment((int)CIwLogLevel.LL_RELEASE, "Create File and FileHandle :{0} at {1}", i_filePath, "CIwAppEnvironment." + CIwLogger.GetMethodName("createFileStream"));

                try
                {
                    // ファイルHANDLEの生成
                    fs = CIwFile.CreateHiddenFile(i_filePath, FileAccess.ReadWrite, FileShare.None, FileMode.Create);
                }
                catch (CIwHiddenFileCreateFailedException ex)
                {
                    // パスが存在しない
                    if (ex.LastError.Equals((int)NativeMethods.SystemErrorCode.PATH_NOT_FOUND))
                    {
                        // 例外内でexは書き出されるので、エラーコードだけ書き出す
                        throw new DirectoryNotFoundException(
                            String.Format(CultureInfo.InvariantCulture, "Failed CreateFile. path={0}", i_filePath));
                    }
                    else if (ex.LastError.Equals((int)NativeMethods.SystemErrorCode.ACCESS_DENIED))
                    {
                        // 指定したパスに権限がなかった場合
                        throw new UnauthorizedAccessException(
                            String.Format(CultureInfo.InvariantCulture, "Failed CreateFile. path={0}", i_filePath));
                    }
                    else
                    {
                        // その他の例外
                        throw new IOException(
                            String.Format(CultureInfo.InvariantCulture, "Failed CreateFile. path={0}, LastError={1}", i_filePath, ex.LastError));
                    }
                }
            }
            catch (System.Security.SecurityException ex)
            {
                logger.LogErrorException(ex);

                // Closes a stream only if one had already been assigned before the failure, then
                // drops the reference before throwing.
                if (fs != null)
                {
                    fs.Close();

                    fs = null;
                }

                throw new UnauthorizedAccessException("SecurityException", ex);
            }
            catch (System.Exception ex)
            {
                logger.LogErrorException(ex);

                if (fs != null)
                {
                    fs.Close();

                    fs = null;
                }
                throw;
            }

            return fs;
        }
        #endregion

        //---------------------------------------
    }
}
