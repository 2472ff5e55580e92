/*
 * Keeps annotation system settings in memory: profile values are read through
 * CDtAnnotationSystemSettingData into two static dictionaries, one for the annotation editor
 * (resolution, author mode, author name, fixed seal size) and one for the document browser (author
 * mode and name only). OpenSettings has to run before any getter, SetSettings or parameterless
 * ReloadSettings, because the dictionary properties throw InvalidOperationException while their
 * fields are still null. Open, reload and set take the shared write lock, and the cached getters
 * take the read lock, so readers never see a dictionary between Clear and the following Adds.
 * SetSettings replaces the editor cache and writes it back to the profile. Import and export work
 * on the settings file at the LocalApplicationDataNeutral path without touching the cache.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Security;
using System.Threading;
using System.Diagnostics.CodeAnalysis;
using Selnevel.iW.Common.Library.Exception;
using Selnevel.iW.Common.Library.IO;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.EditorSystemSettingsPlugin.Common;

namespace Selnevel.elroVo.Common.EditorSystemSettingsPlugin.AnnotationSystemSettings.Common
{
    using CDtDefines = Selnevel.elroVo.Common.EditorSystemSettingsPlugin.Common.CDtDefines;
    /// <summary>
    /// SettingsDictionaryの値の型
    /// 　- ResolutionOfSnippedPageImage =  int
    /// 　- AuthorMode　                　=　enum Selnevel.elroVo.Common.EditorSystemSettingsPlugin.AnnotationSystemSettings.Common.DtAuthorMode
    /// 　- FixedSealSize　                　=  bool
    /// 　- AuthorName　                =  string
    /// </summary>
    public static class CDtAnnotationSystemSettingsManager
    {
        private const string LOG_CLASS_NAME = "CDtAnnotationSystemSettingsManager";

        /// <summary>
        /// One lock guards both dictionaries. Open, reload and set take the write lock, and the
        /// cached getters take the read lock. With the default no-recursion policy a thread that
        /// already holds the lock cannot enter it again, so private helpers such as reloadSettings
        /// and getAnnotationSystemSettingsDataValue are called with the lock already held and never
        /// acquire it themselves.
        /// </summary>
        private static ReaderWriterLockSlim s_lockSlim = new ReaderWriterLockSlim();

        /// <summary>
        /// Translates cache kinds into profile tags for SetSettings.
        /// DtAnnotationSettingsKind.Default has no entry, so a Default key stays in the cache but
        /// is never written to the profile.
        /// </summary>
        private static IDictionary<DtAnnotationSettingsKind, SettingDatas> s_ApplicationSettingsKind
            = new Dictionary<DtAnnotationSettingsKind, SettingDatas>()
            {
                { DtAnnotationSettingsKind.ResolutionOfSnippedPageImage, SettingDatas.OP_ResolutionOfSnippedPageImage },
                { DtAnnotationSettingsKind.AuthorMode, SettingDatas.AuthorMode },
                { DtAnnotationSettingsKind.AuthorName, SettingDatas.AuthorName },
                { DtAnnotationSettingsKind.FixedSealSize, SettingDatas.FixedSealSize }
            };

        /// <summary>
        /// Stays null until OpenSettings runs. After an Annotation load it holds exactly four
        /// entries: a boxed int, a DtAuthorMode, a string and a bool. The getters unbox these with
        /// exact casts, so SetSettings callers have to supply values of those same types.
        /// </summary>
        private static IDictionary<DtAnnotationSettingsKind, object> s_settingsDictionary = null;

        /// <summary>
        /// Filled only when the load mode includes the Browser flag. It then holds just AuthorMode
        /// and AuthorName, which GetAnnotationAuthorName reads with the indexer.
        /// </summary>
        private static IDictionary<DtAnnotationSettingsKind, object> s_browserSettingsDictionary = null;

        /// <summary>
        /// システム設定アクセス用のDictionary(アノテーション編集画面用)
        /// </summary>
        private static IDictionary<DtAnnotationSettingsKind, object> SettingsDictionary
        {
            get
            {
                // A null field means OpenSettings has not run yet. Every cache access, including
                // reloadSettings and SetSettings, fails here with InvalidOperationException, and
                // the failure is also logged.
                if (s_settingsDictionary == null)
                {
                    InvalidOperationException exception = new InvalidOperationException("not open");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }
                else
                {
                    return s_settingsDictionary;
                }
            }
        }

        /// <summary>
        /// システム設定アクセス用のDictionary(文書ブラウザー画面用)
        /// </summary>
        private static IDictionary<DtAnnotationSettingsKind, object> BrowserSettingsDictionary
        {
            get
            {
                // Same guard as SettingsDictionary. It only checks that the dictionary exists, so
                // an empty dictionary created by an Annotation-only open gets past this check and
                // fails later at the key lookup.
                if (s_browserSettingsDictionary == null)
                {
                    InvalidOperationException exception = new InvalidOperationException("not open");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }
                else
                {
                    return s_browserSettingsDictionary;
                }
            }
        }

        /// <summary>
        /// アノテーション編集に関するシステム設定を使用するための準備・ロックをする
        /// (アプリ単位で１回実行すれば良い)
        /// </summary>
        public static void OpenSettings()
        {
            // Loads only the editor dictionary. The browser dictionary is created but stays empty,
            // so a later GetAnnotationAuthorName(Browser) call fails with KeyNotFoundException
            // unless a reload with the Browser flag runs first.
            OpenSettings(DtAnnotationSettingsLoadMode.Annotation);
        }

        /// <summary>
        /// アノテーション編集に関するシステム設定を使用するための準備・ロックをする
        /// </summary>
        /// <param name="i_settingsLoadMode">i_settingsLoadMode:次のケースに従う
        ///     (int)DtAnnotationSettingsLoadMode.Annotation = 1 : アノテーション編集画面起動時
        ///     (int)DtAnnotationSettingsLoadMode.Browser = 2 : 文書ブラウザー起動時
        ///     (int)DtAnnotationSettingsLoadMode.Gadget = 4 : アドインによるアノテーション系起動時
        ///     (int)DtAnnotationSettingsLoadMode.All = 7 : Export時
        /// </param>
        public static void OpenSettings(DtAnnotationSettingsLoadMode i_settingsLoadMode)
        {
            // The write lock is held across dictionary creation and the whole reload, so no reader
            // can observe the cleared, half-refilled state.
            s_lockSlim.EnterWriteLock();
            try
            {
                // Both dictionaries are created whatever the mode, so their properties stop
                // throwing from now on. Calling OpenSettings again reuses the existing instances
                // and only reloads them.
                if (s_settingsDictionary == null)
                {
                    // 初期化
                    s_settingsDictionary = new Dictionary<DtAnnotationSettingsKind, object>();
                }

                if (s_browserSettingsDictionary == null)
                {
                    // 初期化
                    s_browserSettingsDictionary = new Dictionary<DtAnnotationSettingsKind, object>();
                }

                // システム設定再読み込み
                reloadSettings(i_settingsLoadMode);
            }
            finally
            {
                s_lockSlim.ExitWriteLock();
            }
        }

        /// <summary>
        /// アプリで使用しているアノテーション編集に関するシステム設定一式の取得
        /// </summary>
        /// <returns>アノテーション編集に関するシステム設定一式が含まれたDictionary</returns>
        public static IDictionary<DtAnnotationSettingsKind, object> GetAllSettings()
        {
            Dictionary<DtAnnotationSettingsKind, object> result = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                s_lockSlim.EnterReadLock();
                try
                {
                    // システム設定を返却する
                    result = new Dictionary<DtAnnotationSettingsKind, object>(SettingsDictionary);
                }
                finally
                {
                    s_lockSlim.ExitReadLock();
                }
            }
            finally
            {
                // If SettingsDictionary threw because settings were never opened, result is still
                // null here, and null is what gets logged.
                CDtDefines.LOGGER.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// アノテーション編集に関するシステム設定をアプリに設定する
        /// </summary>
        /// <param name="i_settingsDatas">システム設定が含まれたDictionary</param>
        public static void SetSettings(IDictionary<DtAnnotationSettingsKind, object> i_settingsDatas)
        {
            IDtAnnotationSystemSettingData annotationSettingData = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}", i_settingsDatas);
                // Checked before the lock is taken, so a null argument never blocks readers.
                if (i_settingsDatas == null)
                {
                    ArgumentNullException exception = new ArgumentNullException("i_settingsDatas");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }

                s_lockSlim.EnterWriteLock();
                try
                {
                    // 引数の内容がアプリ保存の内容と異なれば、上書きする
                    bool isDifference = false;
                    // The first key that is missing from the cache or whose value is not Equal
                    // marks a difference. Cache keys that are absent from the argument do not
                    // count. Each argument value must be non-null because Equals is called on it.
                    // Example: cache {Resolution 96, AuthorName "A"} and argument {AuthorName "A"}
                    // gives no difference, while argument {AuthorName "B"} gives a difference.
                    foreach (KeyValuePair<DtAnnotationSettingsKind, object> kvp in i_settingsDatas)
                    {
                        if (!SettingsDictionary.ContainsKey(kvp.Key)
                            || (SettingsDictionary.ContainsKey(kvp.Key) && !kvp.Value.Equals(SettingsDictionary[kvp.Key])))
                        {
                            isDifference = true;
                            break;
                        }
                    }
                    // On a difference the cache becomes an exact copy of the argument. Using the
                    // example above, the cache ends up holding only AuthorName "B" and Resolution
                    // is dropped, so GetResolutionOfSnippedImage falls back to 96 until the next
                    // reload.
                    if (isDifference)
                    {
                        // 格納されている設定値の初期化
                        SettingsDictionary.Clear();

                        // 設定値の引継ぎ
                        foreach (KeyValuePair<DtAnnotationSettingsKind, object> kvp in i_settingsDatas)
                        {
                            SettingsDictionary.Add(kvp.Key, kvp.Value);
                        }
                    }

                    // ※UI依存処理はしない（テスト・メンテ性のため）
                    annotationSettingData = new CDtAnnotationSystemSettingData();

                    // The cache is written back to the profile even when no difference was found,
                    // so every mapped entry is rewritten on each call. Each value is stored with
                    // ToString: 150 becomes "150", SettingAuthor becomes "SettingAuthor" and true
                    // becomes "True", which the private readers parse back with int, Enum and bool
                    // TryParse.
                    foreach (KeyValuePair<DtAnnotationSettingsKind, object> kvp in SettingsDictionary)
                    {
                        // This starting value only satisfies the out parameter. TryGetValue
                        // overwrites it, and on a miss the converted flag skips the write.
                        SettingDatas settingskind = SettingDatas.OP_ResolutionOfSnippedPageImage;
                        bool converted = s_ApplicationSettingsKind.TryGetValue(kvp.Key, out settingskind);

                        // 現状保存できる設定値は4種類（解像度、設定値作成者、作成者名、封印サイズ固定）
                        // SettingsDictionaryから余分なkeyを持つ設定値を外して保存する
                        if (converted)
                        {
                            // The write happens inside the write lock, so a reload cannot run
                            // between updating the cache and persisting it.
                            annotationSettingData.Write(settingskind, kvp.Value.ToString());
                        }
                    }
                }
                finally
                {
                    s_lockSlim.ExitWriteLock();
                }
            }
            finally
            {
                // The setting data object is disposed even when a comparison, cast or write
                // throws, and the exception still propagates to the caller.
                if (annotationSettingData != null)
                {
                    annotationSettingData.Dispose();
                    annotationSettingData = null;
                }

                CDtDefines.LOGGER.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// アプリで使用しているアノテーション編集に関するシステム設定の値の再読み込みをする
        /// </summary>
        public static void ReloadSettings()
        {
            s_lockSlim.EnterWriteLock();

            try
            {
                // Equivalent to passing Annotation: only the editor dictionary is refreshed and
                // the browser dictionary keeps its earlier contents.
                reloadSettings(DtAnnotationSettingsLoadMode.Annotation);
            }
            finally
            {
                s_lockSlim.ExitWriteLock();
            }
        }

        /// <summary>
        /// アプリで使用しているアノテーション編集に関するシステム設定の値の再読み込みをする
        /// </summary>
        /// <param name="i_settingsLoadMode">i_settingsLoadMode:次のケースに従う
        ///     (int)DtAnnotationSettingsLoadMode.Annotation = 1 : アノテーション編集画面起動時
        ///     (int)DtAnnotationSettingsLoadMode.Browser = 2 : 文書ブラウザー起動時
        ///     (int)DtAnnotationSettingsLoadMode.Gadget = 4 : アドインによるアノテーション系起動時
        ///     (int)DtAnnotationSettingsLoadMode.All = 7 : Export時
        /// </param>
        public static void ReloadSettings(DtAnnotationSettingsLoadMode i_settingsLoadMode)
        {
            // The caller picks which dictionaries to refresh. OpenSettings must already have run,
            // because reloadSettings clears through the guarded properties.
            s_lockSlim.EnterWriteLock();

            try
            {
                // システム設定再読み込み
                reloadSettings(i_settingsLoadMode);
            }
            finally
            {
                s_lockSlim.ExitWriteLock();
            }
        }

        /// <summary>
        /// 指定された画像化解像度が有効かチェックする
        /// </summary>
        /// <param name="i_resoulutionValue">画像化解像度</param>
        /// <returns>true:有効 false:無効</returns>
        public static bool IsCorrectResolutionOfSnippedImage(int i_resoulutionValue)
        {
            bool result = false;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_resoulutionValue);

                // 有効範囲であればTrue
                if ((CDtAnnotationDef.MIN_RESOLUTION_OF_SNIPPED_PAGE_IMAGE <= i_resoulutionValue)
                    && (i_resoulutionValue <= CDtAnnotationDef.MAX_RESOLUTION_OF_SNIPPED_PAGE_IMAGE))
                {
                    result = true;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// アノテーション編集に関するシステム設定が含まれた
        /// 「画像化解像度の値」を取得する。
        /// </summary>
        /// <returns>画像化解像度の値</returns>
        public static int GetResolutionOfSnippedImage()
        {
            int result = 0;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                s_lockSlim.EnterReadLock();
                try
                {
                    // システム設定を返却する
                    int defaultResolutionOfSnipmgedImage = CDtAnnotationDef.DEFAULT_RESOLUTION_OF_SNIPPED_PAGE_IMAGE;
                    // The stored value is unboxed as int, so a resolution stored as any other type
                    // throws InvalidCastException here. The lock is released by the finally that
                    // follows.
                    getAnnotationSystemSettingsDataValue<int>(DtAnnotationSettingsKind.ResolutionOfSnippedPageImage, ref defaultResolutionOfSnipmgedImage);
                    result = defaultResolutionOfSnipmgedImage;
                }
                finally
                {
                    s_lockSlim.ExitReadLock();
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// アノテーション編集に関するシステム設定が含まれた
        /// 「作成者名の名称」を取得する。
        /// </summary>
        /// <returns>作成者名の名称</returns>
        public static string GetAuthorName()
        {
            string result = string.Empty;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                s_lockSlim.EnterReadLock();
                try
                {
                    // システム設定を返却する
                    string defaultAuthorName = CDtAnnotationDef.DEFAULT_AUTHOR_NAME;
                    getAnnotationSystemSettingsDataValue<string>(DtAnnotationSettingsKind.AuthorName, ref defaultAuthorName);
                    result = defaultAuthorName;
                }
                finally
                {
                    s_lockSlim.ExitReadLock();
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// アノテーション編集に関するシステム設定が含まれた
        /// 「作成者名の選択肢」を取得する。
        /// </summary>
        /// <returns>作成者名の選択肢</returns>
        public static DtAuthorMode GetAuthorMode()
        {
            DtAuthorMode result = DtAuthorMode.LogonName;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                s_lockSlim.EnterReadLock();
                try
                {
                    // システム設定を返却する
                    DtAuthorMode defaultAuthorMode = CDtAnnotationDef.DEFAULT_AUTHOR_MODE;
                    getAnnotationSystemSettingsDataValue<DtAuthorMode>(DtAnnotationSettingsKind.AuthorMode, ref defaultAuthorMode);
                    result = defaultAuthorMode;
                }
                finally
                {
                    s_lockSlim.ExitReadLock();
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// 設定を反映し作成者名を取得する。
        /// </summary>
        /// <returns>作成者名</returns>
        /// <remarks>文書ブラウザーから利用する。</remarks>
        public static string GetAnnotationAuthorName()
        {
            // Assumes the browser dictionary was loaded with the Browser flag, which
            // OpenSettings() without arguments does not do.
            return GetAnnotationAuthorName(DtAnnotationSettingsLoadMode.Browser);
        }

        /// <summary>
        /// 設定を反映し、指定したモードの作成者を返す
        /// </summary>
        /// <param name="i_settingsLoadMode">設定値読み込みモード</param>
        /// <returns>作成者</returns>
        public static string GetAnnotationAuthorName(DtAnnotationSettingsLoadMode i_settingsLoadMode)
        {
            string resultAuthorName = string.Empty;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}", i_settingsLoadMode);
                s_lockSlim.EnterReadLock();
                try
                {
                    // システム設定を返却する
                    DtAuthorMode authorMode = DtAuthorMode.LogonName;
                    // The switch matches exact values, so only Browser (2) and Gadget (4) are
                    // handled. Annotation (1), All (7) and any combination such as 6 reach the
                    // default branch and throw.
                    switch (i_settingsLoadMode)
                    {
                        case DtAnnotationSettingsLoadMode.Browser:
                            // The indexer throws KeyNotFoundException if the browser dictionary
                            // was never filled, and the cast requires a boxed DtAuthorMode.
                            authorMode = (DtAuthorMode)BrowserSettingsDictionary[DtAnnotationSettingsKind.AuthorMode];

                            switch (authorMode)
                            {
                                // LogonName ignores any stored author name and returns the current
                                // Windows user name of the process.
                                case DtAuthorMode.LogonName:
                                    resultAuthorName = GetAuthorNameOfLogonNameMode();
                                    break;
                                case DtAuthorMode.SettingAuthor:
                                    resultAuthorName = (string)BrowserSettingsDictionary[DtAnnotationSettingsKind.AuthorName];
                                    break;
                                // An author mode outside the two defined values leaves the result
                                // empty.
                                default:
                                    break;
                            }

                            break;

                        // This branch reads the profile directly through a fresh setting data
                        // object and does not touch either dictionary, so it works even before
                        // OpenSettings. It still holds the read lock while it reads.
                        case DtAnnotationSettingsLoadMode.Gadget:
                            IDtAnnotationSystemSettingData annotationSettingData = null;
                            try
                            {
                                annotationSettingData = new CDtAnnotationSystemSettingData();
                                authorMode = getAuthorMode(annotationSettingData);
                                switch (authorMode)
                                {
                                    case DtAuthorMode.LogonName:
                                        resultAuthorName = GetAuthorNameOfLogonNameMode();
                                        break;
                                    case DtAuthorMode.SettingAuthor:
                                        resultAuthorName = getAuthorName(annotationSettingData);
                                        break;
                                    default:
                                        break;
                                }
                            }
                            finally
                            {
                                if (annotationSettingData != null)
                                {
                                    annotationSettingData.Dispose();
                                    annotationSettingData = null;
                                }
                            }

                            break;

                        default:
                            // Thrown inside the read lock. The inner finally releases the lock and
                            // the outer finally logs the end of the call.
                            throw new InvalidOperationException("ご指定の設定値読み込みモードはサポートしていません");
                    }
                }
                finally
                {
                    s_lockSlim.ExitReadLock();
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Return = {0}", resultAuthorName);
            }

            return resultAuthorName;
        }

        /// <summary>
        /// 封印サイズ固定に関するシステム設定を取得する。
        /// </summary>
        /// <returns>true : 固定解除 false : 固定</returns>
        public static bool GetFixedSealSize()
        {
            bool result = false;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                s_lockSlim.EnterReadLock();
                try
                {
                    // システム設定を返却する
                    bool defaultFixedSealSize = result;
                    getAnnotationSystemSettingsDataValue<bool>(DtAnnotationSettingsKind.FixedSealSize, ref defaultFixedSealSize);
                    result = defaultFixedSealSize;
                }
                finally
                {
                    s_lockSlim.ExitReadLock();
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// システム設定エクスポート
        /// </summary>
        /// <param name="i_filePath">ファイルパス</param>
        /// <returns>エクスポート結果</returns>
        public static DtImportExportResultCode ExportSystemSetting(string i_filePath)
        {
            DtImportExportResultCode strResult = DtImportExportResultCode.Success;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + CIwLogger.GetMethodName(),
                    "Argument1 = {0}", i_filePath);

                string fullPath = string.Empty;

                // The setting data object is used only to resolve the path and is disposed before
                // the copy starts.
                using (CDtAnnotationSystemSettingData settingData = new CDtAnnotationSystemSettingData())
                {
                    // システム設定ファイルのパスを取得する
                    fullPath = settingData.GetAnnotationSystemSettingFilePath(DtAnnotationFolderControls.LocalApplicationDataNeutral);
                }

                try
                {
                    // 設定ファイルのエクスポート
                    CIwFile.Copy(fullPath, i_filePath);
                }
                catch (UnauthorizedAccessException exception)
                {
                    CDtDefines.LOGGER.LogErrorException(exception);
                    strResult = DtImportExportResultCode.SettingFileAccessError;
                }
            }
            catch (Exception exception)
            {
                CDtDefines.LOGGER.LogErrorException(exception);
                strResult = DtImportExportResultCode.UnknownError;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + CIwLogger.GetMethodName(), "Return = {0}", strResult);
            }

            return strResult;
        }

        /// <summary>
        /// システム設定インポート
        /// </summary>
        /// <param name="i_filePath">ファイルパス</param>
        /// <returns>インポート結果</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Known 3rd party exception possible")]
        public static DtImportExportResultCode ImportSystemSetting(string i_filePath)
        {
            DtImportExportResultCode strResult = DtImportExportResultCode.Success;

            CDtAnnotationSystemSettingData settingData = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + CIwLogger.GetMethodName(), "Argument1 = {0}", i_filePath);

                // One object serves both directions: Read is given the import file path as its
                // source, and Write is given the local neutral settings path as its target.
                settingData = new CDtAnnotationSystemSettingData();
                string writeFilePath = settingData.GetAnnotationSystemSettingFilePath(DtAnnotationFolderControls.LocalApplicationDataNeutral);

                Dictionary<SettingDatas, string> wrSettingDatas = new Dictionary<SettingDatas, string>();

                // 対象となる設定ファイルを読み込む
                try
                {
                    // Every SettingDatas tag is read from the import file, and only tags whose
                    // value is not null are collected. A tag that is missing from the file is
                    // therefore not written to the local file.
                    foreach (SettingDatas type in Enum.GetValues(typeof(SettingDatas)))
                    {
                        string strValue = settingData.Read(type, i_filePath);
                        if (strValue != null)
                        {
                            wrSettingDatas.Add(type, strValue);
                        }
                    }
                }
                catch (Exception exception) when (exception.GetType() == typeof(UnauthorizedAccessException) || exception.GetType() == typeof(SecurityException))
                {
                    CDtDefines.LOGGER.LogErrorException(exception);
                    strResult = DtImportExportResultCode.SettingFileAccessError;
                }

                // システム設定反映処理
                if (strResult == DtImportExportResultCode.Success)
                {
                    try
                    {
                        foreach (KeyValuePair<SettingDatas, string> settingpair in wrSettingDatas)
                        {
                            settingData.Write(settingpair.Key, settingpair.Value, writeFilePath);
                        }
                    }
                    catch (Exception exception) when (exception.GetType() == typeof(UnauthorizedAccessException) || exception.GetType() == typeof(SecurityException))
                    {
                        CDtDefines.LOGGER.LogErrorException(exception);
                        strResult = DtImportExportResultCode.SettingFileAccessError;
                    }
                    catch (Exception exception) when (exception.GetType() != typeof(OutOfMemoryException)
                                                     && exception.GetType() != typeof(System.IO.IOException)
                                                     && exception.GetType() != typeof(CIwDiskfullException))
                    {
                        CDtDefines.LOGGER.LogErrorException(exception);
                        strResult = DtImportExportResultCode.reflectSettingFileError;
                    }
                }
            }
            catch (Exception exception)
            {
                CDtDefines.LOGGER.LogErrorException(exception);
                strResult = DtImportExportResultCode.UnknownError;
            }
            finally
            {
                // Disposed on every path. The cached dictionaries are not updated here, so
                // imported values reach the getters only after a reload.
                if (settingData != null)
                {
                    settingData.Dispose();
                    settingData = null;
                }

                CDtDefines.LOGGER.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + CIwLogger.GetMethodName(), "Return = {0}", strResult);
            }

            return strResult;
        }

        internal static string GetAuthorNameOfLogonNameMode()
        {
            // Returns the user name of the current process's logon. Both author-name paths use
            // this when the mode is LogonName.
            return Environment.UserName;
        }

        #region プライベートメソッド
        /// <summary>
        /// アノテーション編集に関するシステム設定を再読み込む
        /// </summary>
        /// <param name="i_settingsLoadMode">i_settingsLoadMode:次のケースに従う
        ///     (int)DtAnnotationSettingsLoadMode.Annotation = 1 : アノテーション編集画面起動時
        ///     (int)DtAnnotationSettingsLoadMode.Browser = 2 : 文書ブラウザー起動時
        ///     (int)DtAnnotationSettingsLoadMode.Gadget = 4 : アドインによるアノテーション系起動時
        ///     (int)DtAnnotationSettingsLoadMode.All = 7 : Export時
        /// </param>
        private static void reloadSettings(DtAnnotationSettingsLoadMode i_settingsLoadMode)
        {
            IDtAnnotationSystemSettingData annotationSettingData = null;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // One setting data object serves the whole reload. Author mode and name are read
                // once and shared by both dictionaries, so the editor and browser caches agree
                // after a load that sets both flags.
                annotationSettingData = new CDtAnnotationSystemSettingData();
                DtAuthorMode authorMode = getAuthorMode(annotationSettingData);
                string authorName = getAuthorName(annotationSettingData);
                // HasFlag tests bits. All (7) and 3 refresh both dictionaries, Browser (2)
                // refreshes only the browser dictionary, and Gadget (4) refreshes neither,
                // although the profile is still read.
                if (i_settingsLoadMode.HasFlag(DtAnnotationSettingsLoadMode.Annotation))
                {
                    // 格納されている設定値の初期化
                    SettingsDictionary.Clear();

                    // プロファイルから再度設定値の情報を取得する
                    int resolutionOfSnippedImage = getResolutionOfSnippedImage(annotationSettingData);

                    // システム設定情報を再登録する
                    SettingsDictionary.Add(DtAnnotationSettingsKind.ResolutionOfSnippedPageImage, resolutionOfSnippedImage);

                    // 作成者の区分を登録する
                    SettingsDictionary.Add(DtAnnotationSettingsKind.AuthorMode, authorMode);

                    // 作成者名を登録する
                    SettingsDictionary.Add(DtAnnotationSettingsKind.AuthorName, authorName);

                    // 封印サイズ固定に関する設定値を取得する
                    bool isfixedSealSize = getFixedSealSize(annotationSettingData);

                    // システム設定情報を再登録する
                    SettingsDictionary.Add(DtAnnotationSettingsKind.FixedSealSize, isfixedSealSize);
                }

                if (i_settingsLoadMode.HasFlag(DtAnnotationSettingsLoadMode.Browser))
                {
                    // Cleared and refilled for the same reason. Only the two author entries are
                    // kept for the browser.
                    BrowserSettingsDictionary.Clear();

                    BrowserSettingsDictionary.Add(DtAnnotationSettingsKind.AuthorMode, authorMode);
                    BrowserSettingsDictionary.Add(DtAnnotationSettingsKind.AuthorName, authorName);
                }
            }
            finally
            {
                // Disposed even if reading or the guarded dictionary properties throw. The
                // exception then propagates to the public caller, which releases its write lock in
                // its own finally.
                if (annotationSettingData != null)
                {
                    annotationSettingData.Dispose();
                    annotationSettingData = null;
                }

                CDtDefines.LOGGER.LogLocalFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// アノテーション編集に関するシステム設定値を取得する
        /// </summary>
        /// <typeparam name="TValue">設定値の型</typeparam>
        /// <param name="i_key">システム設定値を含むSettingsDictionaryのKey</param>
        /// <param name="o_value">システム設定値</param>
        /// <returns>true : 取得成功 false : 取得失敗</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:CheckParametersForNull", Justification = "Current specifications")]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", Justification = "Current specifications")]
        private static bool getAnnotationSystemSettingsDataValue<TValue>(DtAnnotationSettingsKind i_key, ref TValue o_value)
        {
            bool bretGetValue = true;
            object objGetValue = null;

            // On a miss TryGetValue gives no value and the caller's default in o_value is left
            // unchanged. Example: a missing resolution keeps 96.
            bretGetValue = SettingsDictionary.TryGetValue(i_key, out objGetValue);

            if (bretGetValue)
            {
                // Unboxing needs the exact stored type: a boxed int cast as int works, while a
                // boxed long cast as int throws InvalidCastException.
                o_value = (TValue)objGetValue;
            }

            return bretGetValue;
        }

        /// <summary>
        /// 画像化解像度の値を取得する
        /// </summary>
        /// <param name="i_settingData">アノテーション系システム設定情報操作インターフェース</param>
        /// <returns>画像化解像度</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:CheckParametersForNull", Justification = "Current specifications")]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", Justification = "Current specifications")]
        private static int getResolutionOfSnippedImage(IDtAnnotationSystemSettingData i_settingData)
        {
            int resolution = 0;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_settingData);
                if (i_settingData == null)
                {
                    ArgumentNullException exception = new ArgumentNullException("i_settingData");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }

                string resolutionOfSnippedImage = i_settingData.Read(SettingDatas.OP_ResolutionOfSnippedPageImage);
                bool getValue = false;

                // A null or empty profile value skips parsing, so getValue stays false and the
                // default of 96 applies.
                if (!string.IsNullOrEmpty(resolutionOfSnippedImage))
                {
                    getValue = int.TryParse(resolutionOfSnippedImage, out resolution);
                }

                // Parsed values are clamped into range rather than rejected: 50 becomes 72, 1200
                // becomes 600 and 300 stays 300. Text that does not parse, such as "abc", gives
                // 96.
                if (getValue)
                {
                    // 有効範囲チェック
                    if (resolution < CDtAnnotationDef.MIN_RESOLUTION_OF_SNIPPED_PAGE_IMAGE)
                    {
                        resolution = CDtAnnotationDef.MIN_RESOLUTION_OF_SNIPPED_PAGE_IMAGE;
                    }
                    else if (resolution > CDtAnnotationDef.MAX_RESOLUTION_OF_SNIPPED_PAGE_IMAGE)
                    {
                        resolution = CDtAnnotationDef.MAX_RESOLUTION_OF_SNIPPED_PAGE_IMAGE;
                    }
                }
                else
                {
                    // 既定値
                    resolution = CDtAnnotationDef.DEFAULT_RESOLUTION_OF_SNIPPED_PAGE_IMAGE;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", resolution);
            }

            return resolution;
        }

        public static Version GetFileVersion()
        {
            return new Version(1, 0, 0, 0);
        }

        /// <summary>
        /// 作成者を選択している選択肢を取得する
        /// </summary>
        /// <param name="i_settingData">アノテーション系システム設定情報操作インターフェース</param>
        /// <returns>作成者を選択している選択肢</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:CheckParametersForNull", Justification = "Current specifications")]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", Justification = "Current specifications")]
        private static DtAuthorMode getAuthorMode(IDtAnnotationSystemSettingData i_settingData)
        {
            DtAuthorMode authorMode = DtAuthorMode.LogonName;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_settingData);
                if (i_settingData == null)
                {
                    ArgumentNullException exception = new ArgumentNullException("i_settingData");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }

                // A missing or empty value keeps LogonName.
                string strAuthorMode = i_settingData.Read(SettingDatas.AuthorMode);
                bool bConvert = false;
                if (!string.IsNullOrEmpty(strAuthorMode))
                {
                    // This overload of Enum.TryParse is case-sensitive and also accepts numbers.
                    // "SettingAuthor" and "1" both give SettingAuthor, "settingauthor" fails and
                    // falls back to LogonName, and "5" succeeds with an undefined value, which
                    // later makes GetAnnotationAuthorName return an empty name.
                    bConvert = Enum.TryParse(strAuthorMode, out authorMode);
                }

                if (!bConvert)
                {
                    authorMode = DtAuthorMode.LogonName;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", authorMode);
            }

            return authorMode;
        }

        /// <summary>
        /// 作成者名あるいは作成者名（文書ブラウザのみ）を取得する
        /// </summary>
        /// <param name="i_settingData">アノテーション系システム設定情報操作インターフェース</param>
        /// <returns>作成者あるいは作成者名（文書ブラウザのみ）</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:CheckParametersForNull", Justification = "Current specifications")]
        private static string getAuthorName(IDtAnnotationSystemSettingData i_settingData)
        {
            string authorName = string.Empty;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_settingData);
                if (i_settingData == null)
                {
                    ArgumentNullException exception = new ArgumentNullException("i_settingData");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }

                // 作成者名
                authorName = i_settingData.Read(SettingDatas.AuthorName);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", authorName);
            }

            return authorName;
        }

        /// <summary>
        /// プロファイルから封印サイズ固定を取得する
        /// </summary>
        /// <param name="i_settingData">アノテーション系システム設定情報操作インターフェース</param>
        /// <returns>true : 封印サイズ固定を行う false : 封印サイズ固定を行わない（既定値）</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:CheckParametersForNull", Justification = "Current specifications")]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", Justification = "Current specifications")]
        private static bool getFixedSealSize(IDtAnnotationSystemSettingData i_settingData)
        {
            bool result = false;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_settingData);
                if (i_settingData == null)
                {
                    ArgumentNullException exception = new ArgumentNullException("i_settingData");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }

                // A missing or empty value gives false.
                string strFixedSealSize = i_settingData.Read(SettingDatas.FixedSealSize);
                bool bConvert = false;
                if (!string.IsNullOrEmpty(strFixedSealSize))
                {
                    // bool.TryParse ignores case and surrounding white space, so "True", "false"
                    // and " TRUE " parse, while "1" and "yes" fail and give false.
                    bConvert = bool.TryParse(strFixedSealSize, out result);
                }

                if (!bConvert)
                {
                    result = false;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", result);
            }

            return result;
        }
        #endregion
    }
}
