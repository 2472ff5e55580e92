/*
 * Holds one process-wide BinderEditorSettings instance behind a static ReaderWriterLockSlim and
 * exposes each setting as a static property whose getter runs under the read lock. Open must run
 * first: until it creates the instance, every property, Reset, Reload and any Save with a non-null
 * map fail with the InvalidOperationException raised by ApplicationSettings. The two Save
 * overloads apply a kind-to-value map through the private setters while holding the write lock,
 * then persist once through the inner save. SetSystemSettingValue and SetUserSettingValue write
 * single properties straight into a named file. ExportSystemSetting and ImportSystemSetting copy
 * the local UserConfig.xml out, or merge the keys listed by CDtBinderUtility into it, and report
 * the outcome as result codes instead of throwing.
 */
using Selnevel.elroVo.Common.EditorSystemSettingsPlugin.Common;
using Selnevel.elroVo.Common.EditorSystemSettingsPlugin.Properties;
using Selnevel.elroVo.Common.SystemSettings.Common;
using Selnevel.elroVo.Library.UI;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Threading;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Common.Library.IO;
using Selnevel.iW.Common.Library.Exception;

namespace Selnevel.elroVo.Common.EditorSystemSettingsPlugin.BinderSystemSettings.Common
{
    using CDtDefines = Selnevel.elroVo.Common.EditorSystemSettingsPlugin.Common.CDtDefines;
    /// <summary>
    /// Binder設定管理クラス
    /// </summary>
    public static class CDtBinderSystemSettingsManager
    {
        #region 変数

        /// <summary>クラス名</summary>
        private const string CLASS_NAME = "CDtBinderSystemSettingsManager";

        /// <summary>読み書きロック</summary>
        private static ReaderWriterLockSlim s_lockSlim = new ReaderWriterLockSlim();

        /// <summary>アプリケーション設定の実体</summary>
        private static BinderEditorSettings s_applicationSettings = null;

        /// <summary>アプリケーション設定</summary>
        private static BinderEditorSettings ApplicationSettings
        {
            // Every property, setter and the inner reload and save reach the settings through this
            // getter. It returns the instance Open created and never creates one itself.
            get
            {
                // Null means Open has not run yet. The error is logged and then thrown to the
                // caller, so calling anything before Open fails at once.
                if (s_applicationSettings == null)
                {
                    InvalidOperationException e = new InvalidOperationException("not open");
                    CDtDefines.LOGGER.LogError("{0}", e.Message);
                    throw e;
                }
                return s_applicationSettings;
            }
        }

        /// <summary>
        /// ズーム倍率
        /// </summary>
        public static double Zoom
        {
            get
            {
                // The read lock lets many threads read at once but waits while Open, Save, Reset
                // or Reload hold the write lock, so a reader never sees a map half applied.
                s_lockSlim.EnterReadLock();
                try
                {
                    // Before Open, ApplicationSettings throws here, and the finally below still
                    // releases the read lock, so the lock is never left held by a failed read.
                    return ApplicationSettings.Zoom;
                }
                finally
                {
                    s_lockSlim.ExitReadLock();
                }
            }
            // Private and lock-free: only Save assigns it, and Save already holds the write lock
            // around the call. Taking the lock here as well would fail, because the lock uses the
            // default no-recursion policy.
            private set
            {
                ApplicationSettings.Zoom = value;
            }
        }

        /// <summary>
        /// ズーム倍率補正モード
        /// </summary>
        public static string ZoomMode
        {
            get
            {
                s_lockSlim.EnterReadLock();
                try
                {
                    return ApplicationSettings.ZoomMode;
                }
                finally
                {
                    s_lockSlim.ExitReadLock();
                }
            }
            private set
            {
                // Save feeds this through an as-string conversion, so a non-string value in the
                // map stores null here rather than throwing.
                ApplicationSettings.ZoomMode = value;
            }
        }

        /// <summary>
        /// ページリストの表示状態
        /// </summary>
        public static Visibility PageListPanelVisiblity
        {
            get
            {
                s_lockSlim.EnterReadLock();
                try
                {
                    return ApplicationSettings.PageListPanelVisiblity;
                }
                finally
                {
                    s_lockSlim.ExitReadLock();
                }
            }
            private set
            {
                ApplicationSettings.PageListPanelVisiblity = value;
            }
        }

        /// <summary>
        /// ツリー表示の選択状態
        /// </summary>
        public static bool IsSelectedPageTree
        {
            get
            {
                s_lockSlim.EnterReadLock();
                try
                {
                    return ApplicationSettings.IsSelectedPageTree;
                }
                finally
                {
                    s_lockSlim.ExitReadLock();
                }
            }
            private set
            {
                ApplicationSettings.IsSelectedPageTree = value;
            }
        }

        /// <summary>
        /// ページリストの原稿一覧表示の選択状態
        /// </summary>
        public static bool IsSelectedOriginalDocumentList
        {
            get
            {
                s_lockSlim.EnterReadLock();
                try
                {
                    return ApplicationSettings.IsSelectedOriginalDocumentList;
                }
                finally
                {
                    s_lockSlim.ExitReadLock();
                }
            }
            private set
            {
                ApplicationSettings.IsSelectedOriginalDocumentList = value;
            }
        }

        /// <summary>
        /// ページリストの表示幅設定
        /// </summary>
        public static double PageListPanelWidth
        {
            get
            {
                s_lockSlim.EnterReadLock();
                try
                {
                    return ApplicationSettings.PageListPanelWidth;
                }
                finally
                {
                    s_lockSlim.ExitReadLock();
                }
            }
            private set
            {
                ApplicationSettings.PageListPanelWidth = value;
            }
        }

        /// <summary>
        /// ページリストの表示幅デフォルト設定
        /// </summary>
        public static double DefaultPageListPanelWidth
        {
            get
            {
                s_lockSlim.EnterReadLock();
                try
                {
                    // Read-only here: there is no setter and no Save case for it, so it only
                    // reports what the BinderEditorSettings instance holds.
                    return ApplicationSettings.DefaultPageListPanelWidth;
                }
                finally
                {
                    s_lockSlim.ExitReadLock();
                }
            }
        }

        /// <summary>
        /// 見開き状態での原稿をページの中央に配置
        /// </summary>
        public static bool IsCenterImpose
        {
            get
            {
                s_lockSlim.EnterReadLock();
                try
                {
                    return ApplicationSettings.IsCenterImpose;
                }
                finally
                {
                    s_lockSlim.ExitReadLock();
                }
            }
            private set
            {
                ApplicationSettings.IsCenterImpose = value;
            }
        }

        /// <summary>
        /// カラーモードで表示/出力するか
        /// </summary>
        public static bool IsPreviewWithColorMode
        {
            get
            {
                s_lockSlim.EnterReadLock();
                try
                {
                    return ApplicationSettings.IsPreviewWithColorMode;
                }
                finally
                {
                    s_lockSlim.ExitReadLock();
                }
            }
            // Unlike most setters in this class this one is public, but like them it takes no lock
            // of its own. Save assigns it while holding the write lock.
            set
            {
                ApplicationSettings.IsPreviewWithColorMode = value;
            }
        }

        /// <summary>
        /// 画像キャッシュしきい値設定
        /// </summary>
        public static int PreviewCacheThreshold
        {
            get
            {
                s_lockSlim.EnterReadLock();
                try
                {
                    // Save unboxes its value with an int cast, so only a boxed int can be stored
                    // through Save.
                    return ApplicationSettings.PreviewCacheThreshold;
                }
                finally
                {
                    s_lockSlim.ExitReadLock();
                }
            }
            private set
            {
                ApplicationSettings.PreviewCacheThreshold = value;
            }
        }

        /// <summary>
        /// 画像キャッシュしきい値設定デフォルト
        /// </summary>
        public static int DefaultPreviewCacheThreshold
        {
            get
            {
                s_lockSlim.EnterReadLock();
                try
                {
                    // Read-only like DefaultPageListPanelWidth: there is no setter and no Save
                    // case, so the value comes only from the settings instance.
                    return ApplicationSettings.DefaultPreviewCacheThreshold;
                }
                finally
                {
                    s_lockSlim.ExitReadLock();
                }
            }
        }

        /// <summary>
        /// 印刷設定パネル表示
        /// </summary>
        public static Visibility PrintSettingsPanelVisiblity
        {
            get
            {
                s_lockSlim.EnterReadLock();
                try
                {
                    return ApplicationSettings.PrintSettingsPanelVisiblity;
                }
                finally
                {
                    s_lockSlim.ExitReadLock();
                }
            }
            private set
            {
                ApplicationSettings.PrintSettingsPanelVisiblity = value;
            }
        }

        /// <summary>
        /// 原稿をインポートするか
        /// </summary>
        public static bool IsImportOriginalDocument
        {
            get
            {
                s_lockSlim.EnterReadLock();
                try
                {
                    return ApplicationSettings.IsImportOriginalDocument;
                }
                finally
                {
                    s_lockSlim.ExitReadLock();
                }
            }
            private set
            {
                ApplicationSettings.IsImportOriginalDocument = value;
            }
        }

        /// <summary>
        /// インポートダイアログを表示するか
        /// </summary>
        public static bool IsShowImportDialog
        {
            get
            {
                s_lockSlim.EnterReadLock();
                try
                {
                    return ApplicationSettings.IsShowImportDialog;
                }
                finally
                {
                    s_lockSlim.ExitReadLock();
                }
            }
            private set
            {
                ApplicationSettings.IsShowImportDialog = value;
            }
        }

        /// <summary>
        /// 文字を滑らかにして表示するか
        /// </summary>
        public static bool IsSmoothOfText
        {
            get
            {
                s_lockSlim.EnterReadLock();
                try
                {
                    return ApplicationSettings.IsSmoothOfText;
                }
                finally
                {
                    s_lockSlim.ExitReadLock();
                }
            }
            private set
            {
                ApplicationSettings.IsSmoothOfText = value;
            }
        }

        /// <summary>
        /// 画像を滑らかにして表示するか
        /// </summary>
        public static bool IsSmoothOfImage
        {
            get
            {
                s_lockSlim.EnterReadLock();
                try
                {
                    return ApplicationSettings.IsSmoothOfImage;
                }
                finally
                {
                    s_lockSlim.ExitReadLock();
                }
            }
            private set
            {
                ApplicationSettings.IsSmoothOfImage = value;
            }
        }

        /// <summary>
        /// 図を滑らかにして表示するか
        /// </summary>
        public static bool IsSmoothOfGraphics
        {
            get
            {
                s_lockSlim.EnterReadLock();
                try
                {
                    return ApplicationSettings.IsSmoothOfGraphics;
                }
                finally
                {
                    s_lockSlim.ExitReadLock();
                }
            }
            private set
            {
                ApplicationSettings.IsSmoothOfGraphics = value;
            }
        }

        /// <summary>
        /// 印刷可能領域でクリップするか
        /// </summary>
        public static bool IsClipByPrintableArea
        {
            get
            {
                s_lockSlim.EnterReadLock();
                try
                {
                    return ApplicationSettings.IsClipByPrintableArea;
                }
                finally
                {
                    s_lockSlim.ExitReadLock();
                }
            }
            private set
            {
                ApplicationSettings.IsClipByPrintableArea = value;
            }
        }

        /// <summary>
        /// 印刷設定の「リセット」「標準値に戻す」の確認メッセージを表示するか
        /// </summary>
        public static bool IsConfirmPrintSettingsReset
        {
            get
            {
                s_lockSlim.EnterReadLock();
                try
                {
                    return ApplicationSettings.IsConfirmPrintSettingsReset;
                }
                finally
                {
                    s_lockSlim.ExitReadLock();
                }
            }
            private set
            {
                ApplicationSettings.IsConfirmPrintSettingsReset = value;
            }
        }

        /// <summary>
        /// エコ製本の最大辺を越えた場合メッセージを表示するか
        /// </summary>
        public static bool IsShowEcoStapleMaximumOverSideMessage
        {
            get
            {
                s_lockSlim.EnterReadLock();
                try
                {
                    return ApplicationSettings.IsShowEcoStapleMaximumOverSideMessage;
                }
                finally
                {
                    s_lockSlim.ExitReadLock();
                }
            }
            private set
            {
                ApplicationSettings.IsShowEcoStapleMaximumOverSideMessage = value;
            }
        }


        /// <summary>
        /// 常に印刷時には通知する
        /// </summary>
        public static bool IsNotifyLayoutedPrint
        {
            get
            {
                s_lockSlim.EnterReadLock();
                try
                {
                    return ApplicationSettings.IsNotifyLayoutedPrint;
                }
                finally
                {
                    s_lockSlim.ExitReadLock();
                }
            }
            private set
            {
                ApplicationSettings.IsNotifyLayoutedPrint = value;
            }
        }

        /// <summary>
        /// PDF/A出力時確認ダイアログを表示するか
        /// </summary>
        public static bool IsConfirmExportPdfA
        {
            get
            {
                s_lockSlim.EnterReadLock();
                try
                {
                    return ApplicationSettings.IsConfirmExportPdfA;
                }
                finally
                {
                    s_lockSlim.ExitReadLock();
                }
            }
            private set
            {
                ApplicationSettings.IsConfirmExportPdfA = value;
            }
        }
        #endregion

        #region public関数

        /// <summary>
        /// Woker起動直後に一回だけ呼ぶこと。
        /// </summary>
        public static void Open()
        {
            // The write lock keeps every reader out while s_applicationSettings is being created
            // or reloaded.
            s_lockSlim.EnterWriteLock();
            try
            {
                // The first call builds the instance. Any later call reloads the existing one from
                // file instead of replacing it, so repeated Open calls never create a second
                // instance.
                if (s_applicationSettings == null)
                {
                    // The new instance goes through Synchronized and the result is cast back to
                    // BinderEditorSettings. The cast throws InvalidCastException if the returned
                    // object is not of that type.
                    s_applicationSettings = (BinderEditorSettings)BinderEditorSettings.Synchronized(new BinderEditorSettings());
                }
                else
                {
                    // Calls the lock-free inner reload, because this thread already holds the
                    // write lock and the public Reload would try to enter it again and throw
                    // LockRecursionException.
                    reload();
                }
            }
            finally
            {
                s_lockSlim.ExitWriteLock();
            }
        }

        /// <summary>
        /// 変更を保存
        /// </summary>
        /// <param name="i_settings">種類と値の対応</param>
        public static void Save(IDictionary<DtBinderSettingsKind, object> i_settings)
        {
            try
            {
                // The start and end log entries wrap the whole method, so the end entry is written
                // even when the argument check or a cast throws.
                CDtDefines.LOGGER.LogFunctionStart("CDtBinderSystemSettingsManager.Save", "Argument1 = {0}", i_settings);

                // Checked before the lock is taken, so a null map throws ArgumentNullException
                // without touching the lock or the settings.
                if (i_settings == null)
                {
                    throw new ArgumentNullException("i_settings");
                }
                // All assignments and the final save run under one write lock, so readers wait
                // until the whole map has been applied and saved.
                s_lockSlim.EnterWriteLock();
                try
                {
                    // Values are applied in the dictionary's enumeration order. If a cast fails
                    // partway, the keys already applied stay changed in memory, save is skipped,
                    // and the exception leaves the method after the finally releases the lock.
                    foreach (var key in i_settings.Keys)
                    {
                        switch (key)
                        {
                            case DtBinderSettingsKind.Zoom:
                                // Unboxing needs the exact type. A boxed double such as 1.5 works,
                                // a boxed int such as 2 throws InvalidCastException, and null
                                // throws NullReferenceException.
                                Zoom = (double)i_settings[key];
                                break;
                            case DtBinderSettingsKind.ZoomMode:
                                // The as-string conversion never throws. A value that is not a
                                // string stores null.
                                ZoomMode = i_settings[key] as string;
                                break;

                            case DtBinderSettingsKind.PageListPanelVisiblity:
                                PageListPanelVisiblity = (Visibility)i_settings[key];
                                break;
                            case DtBinderSettingsKind.IsSelectedPageTree:
                                IsSelectedPageTree = (bool)i_settings[key];
                                break;
                            case DtBinderSettingsKind.IsSelectedOriginalDocumentList:
                                IsSelectedOriginalDocumentList = (bool)i_settings[key];
                                break;
                            case DtBinderSettingsKind.PageListPanelWidth:
                                PageListPanelWidth = (double)i_settings[key];
                                break;

                            case DtBinderSettingsKind.IsCenterImpose:
                                IsCenterImpose = (bool)i_settings[key];
                                break;

                            case DtBinderSettingsKind.PreviewCacheThreshold:
                                // Int unboxing: a boxed long or double such as 500.0 throws
                                // InvalidCastException, which leaves the earlier assignments in
                                // place.
                                PreviewCacheThreshold = (int)i_settings[key];
                                break;
                            case DtBinderSettingsKind.PrintSettingsPanelVisiblity:
                                PrintSettingsPanelVisiblity = (Visibility)i_settings[key];
                                break;

                            case DtBinderSettingsKind.IsSmoothOfText:
                                IsSmoothOfText = (bool)i_settings[key];
                                break;
                            case DtBinderSettingsKind.IsSmoothOfImage:
                                IsSmoothOfImage = (bool)i_settings[key];
                                break;
                            case DtBinderSettingsKind.IsSmoothOfGraphics:
                                IsSmoothOfGraphics = (bool)i_settings[key];
                                break;
                            case DtBinderSettingsKind.IsPreviewWithColorMode:
                                IsPreviewWithColorMode = (bool)i_settings[key];
                                break;
                            // A kind with no case here is skipped without error, so passing it
                            // changes nothing.
                            default:
                                break;
                        }
                    }
                    // One save runs after all assignments, so the map is persisted in a single
                    // call. An empty map still reaches save.
                    save();
                }
                finally
                {
                    s_lockSlim.ExitWriteLock();
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtBinderSystemSettingsManager.Save");
            }
        }

        /// <summary>
        /// 変更を保存
        /// </summary>
        /// <param name="i_settings">種類と値の対応</param>
        public static void Save(IDictionary<DtBinderSystemSettingsKind, bool> i_settings)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtBinderSystemSettingsManager.Save", "Argument1 = {0}", i_settings);

                if (i_settings == null)
                {
                    throw new ArgumentNullException("i_settings");
                }
                s_lockSlim.EnterWriteLock();
                try
                {
                    // The values are already bool, so unlike the other overload no cast can fail.
                    // Kinds with no case fall to default and are skipped.
                    foreach (var key in i_settings.Keys)
                    {
                        switch (key)
                        {
                            case DtBinderSystemSettingsKind.IsImportOriginalDocument:
                                IsImportOriginalDocument = i_settings[key];
                                break;
                            case DtBinderSystemSettingsKind.IsShowImportDialog:
                                IsShowImportDialog = i_settings[key];
                                break;
                            case DtBinderSystemSettingsKind.IsClipByPrintableArea:
                                IsClipByPrintableArea = i_settings[key];
                                break;
                            case DtBinderSystemSettingsKind.IsConfirmPrintSettingsReset:
                                IsConfirmPrintSettingsReset = i_settings[key];
                                break;
                            case DtBinderSystemSettingsKind.IsShowEcoStapleMaximumOverSideMessage:
                                IsShowEcoStapleMaximumOverSideMessage = i_settings[key];
                                break;
                            case DtBinderSystemSettingsKind.IsNotifyLayoutedPrint:
                                IsNotifyLayoutedPrint = i_settings[key];
                                break;
                            case DtBinderSystemSettingsKind.IsConfirmExportPdfA:
                                IsConfirmExportPdfA = i_settings[key];
                                break;

                            default:
                                break;
                        }
                    }
                    // Persists through the same inner save as the other overload, inside the same
                    // write lock.
                    save();
                }
                finally
                {
                    s_lockSlim.ExitWriteLock();
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtBinderSystemSettingsManager.Save");
            }
        }

        /// <summary>
        /// バインダーシステム設定ファイルの値を書き換える
        /// </summary>
        public static void SetSystemSettingValue(string i_settingPath, string i_propertyName, string i_value)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    "CDtBinderSystemSettingsManager." + CIwLogger.GetMethodName("SetSystemSettingValue"),
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
                    i_settingPath, i_propertyName, i_value);

                // Writes one property straight into the file at i_settingPath through
                // CDtPropertySettings. It uses neither s_lockSlim nor s_applicationSettings, so it
                // works even before Open. SetUserSettingValue differs only in passing
                // USERSETTING_VERSION and false instead of SYSTEMSETTING_VERSION and true.
                CDtPropertySettings.SetPropertyValue(
                    i_settingPath,
                    true,
                    i_propertyName,
                    i_value,
                    CDtBinderEditorSettingsProvider.SYSTEMSETTING_VERSION,
                    true);
            }
            catch (Exception e)
            {
                // Failures are logged and rethrown unchanged, so callers still see the original
                // exception type.
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtBinderSystemSettingsManager." + CIwLogger.GetMethodName("SetSystemSettingValue"));
            }
        }

        /// <summary>
        /// バインダーユーザー設定ファイルの値を書き換える
        /// </summary>
        public static void SetUserSettingValue(string i_settingPath, string i_propertyName, string i_value)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    "CDtBinderSystemSettingsManager." + CIwLogger.GetMethodName("SetUserSettingValue"),
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
                    i_settingPath, i_propertyName, i_value);

                // Same call as SetSystemSettingValue but with the user setting version and false
                // as the last argument. It also leaves s_applicationSettings untouched.
                CDtPropertySettings.SetPropertyValue(
                    i_settingPath,
                    true,
                    i_propertyName,
                    i_value,
                    CDtBinderEditorSettingsProvider.USERSETTING_VERSION,
                    false);
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtBinderSystemSettingsManager." + CIwLogger.GetMethodName("SetUserSettingValue"));
            }
        }

        /// <summary>
        /// 初期値に戻す。
        /// 初期値はUserConfigの無い状態と同じ
        /// </summary>
        public static void Reset()
        {
            try
            {
                // GetCurrentMethod().Name yields Reset, so the entry reads
                // CDtBinderSystemSettingsManager.Reset.
                CDtDefines.LOGGER.LogFunctionStart("CDtBinderSystemSettingsManager." + MethodInfo.GetCurrentMethod().Name);
                s_lockSlim.EnterWriteLock();
                try
                {
                    // Delegates to the settings object's own Reset under the write lock, and no
                    // save() follows in this method. Before Open, ApplicationSettings throws
                    // InvalidOperationException here, which the getter logs and the catch below
                    // logs again before rethrowing.
                    ApplicationSettings.Reset();
                }
                finally
                {
                    s_lockSlim.ExitWriteLock();
                }
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtBinderSystemSettingsManager." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// ファイルにある最新の情報をロードする
        /// </summary>
        public static void Reload()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtBinderSystemSettingsManager." + MethodInfo.GetCurrentMethod().Name);
                s_lockSlim.EnterWriteLock();
                try
                {
                    // Uses the inner reload, which takes no lock, so it can run under this write
                    // lock. Open uses the same helper on its repeat calls.
                    reload();
                }
                finally
                {
                    s_lockSlim.ExitWriteLock();
                }
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtBinderSystemSettingsManager." + MethodInfo.GetCurrentMethod().Name);
            }
        }



        /// <summary>
        /// システム設定ファイルをエクスポートする。
        /// </summary>
        /// <param name="i_filePath">ファイルパス</param>
        /// <returns>実行結果</returns>
        public static DtImportExportResultCode ExportSystemSetting(string i_filePath)
        {
            // Starts as Success and is changed only inside a catch, so a copy that completes
            // returns Success.
            DtImportExportResultCode ret = DtImportExportResultCode.Success;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    "CDtBinderSystemSettingsManager." + CIwLogger.GetMethodName("ExportSystemSetting"),
                    "Argument1 = {0}",
                    i_filePath);

                // ファイルパスを取得
                string configPath = CIwAppEnvironment.GetLocalAppDataPath(
                    "BinderEditor", LocaleType.Neutral);
                // The path is joined with a literal backslash, giving the BinderEditor local app
                // data folder followed by \UserConfig.xml. ImportSystemSetting builds the same
                // path with Path.Combine.
                configPath = configPath + "\\UserConfig.xml";

                // Only UnauthorizedAccessException is mapped here, to SettingFileAccessError. Any
                // other exception from the copy, or from resolving the folder above, reaches the
                // outer catch and becomes UnknownError.
                try
                {
                    // システム設定ファイルコピー
                    CIwFile.Copy(configPath, i_filePath);
                }
                catch (UnauthorizedAccessException ex)
                {
                    // 設定ファイルへのアクセス権限エラー
                    CDtDefines.LOGGER.LogErrorException(ex);
                    ret = DtImportExportResultCode.SettingFileAccessError;
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                // Not rethrown: every failure comes back as a result code, so callers must check
                // the return value rather than expect an exception.
                ret = DtImportExportResultCode.UnknownError;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                  "CDtBinderSystemSettingsManager." + CIwLogger.GetMethodName("ExportSystemSetting"),
                  "Return = {0}", ret);
            }

            return ret;
        }

        /// <summary>
        /// システム設定ファイルをインポートする。
        /// </summary>
        /// <param name="i_filePath">ファイルパス</param>
        /// <returns>実行結果</returns>
        public static DtImportExportResultCode ImportSystemSetting(string i_filePath)
        {
            // Success is also returned when the imported file yields no usable value, because
            // nothing is written in that case.
            DtImportExportResultCode ret = DtImportExportResultCode.Success;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    "CDtBinderSystemSettingsManager." + CIwLogger.GetMethodName("ImportSystemSetting"),
                    "Argument1 = {0}",
                    i_filePath);

                // UserConfigの値を収集
                SortedList<string, string> userSystemSettingValues = new SortedList<string, string>();
                // Iterates a copy of the list CDtBinderUtility returns, so this loop never works
                // on the cached list itself.
                List<string> settingKeys = new List<string>(CDtBinderUtility.GetUserSystemSettingKeys());
                foreach (string key in settingKeys)
                {
                    // Reads each key from the file being imported. A null or empty result means
                    // the key is skipped and not written to UserConfig.xml.
                    string value = CDtPropertySettings.GetPropertyValues(i_filePath, key);
                    if (!string.IsNullOrEmpty(value))
                    {
                        // SortedList.Add throws on a duplicate key. The key list holds no
                        // duplicate names, so each key is added at most once.
                        userSystemSettingValues.Add(key, value);
                    }
                }

                // Example: a file holding only IsSmoothOfText and PreviewCacheThreshold gives a
                // count of 2, and both are written. A file holding none of the keys gives 0, and
                // Success is returned without opening UserConfig.xml.
                if (userSystemSettingValues.Count > 0)
                {
                    // ファイルパスを取得
                    string configPath = Path.Combine(CIwAppEnvironment.GetLocalAppDataPath(
                        "BinderEditor", LocaleType.Neutral), "UserConfig.xml");

                    try
                    {
                        // インポートした設定ファイルを反映する
                        CDtPropertySettings.SetPropertyValues(
                            configPath, userSystemSettingValues, true, 
                            CDtBinderEditorSettingsProvider.SYSTEMSETTING_VERSION, true);
                    }
                    catch (UnauthorizedAccessException ex)
                    {
                        // 設定ファイルへのアクセス権限エラー
                        CDtDefines.LOGGER.LogErrorException(ex);
                        // A permission error while writing UserConfig.xml is reported as
                        // SettingFileAccessError.
                        ret = DtImportExportResultCode.SettingFileAccessError;
                    }
                    catch (Exception ex)
                        when (ex.GetType() != typeof(IOException)
                           && ex.GetType() != typeof(OutOfMemoryException)
                           && ex.GetType() != typeof(CIwDiskfullException))
                    {
                        // OutOfMemory,DiskFull,IOException 以外の読み込みエラー
                        CDtDefines.LOGGER.LogErrorException(ex);
                        // The filter compares exact runtime types. Only exceptions whose type is
                        // exactly IOException, OutOfMemoryException or CIwDiskfullException skip
                        // this branch and reach the outer catch as UnknownError. A subclass such
                        // as FileNotFoundException has a different GetType(), so it lands here as
                        // reflectSettingFileError.
                        ret = DtImportExportResultCode.reflectSettingFileError;
                    }
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                // Any other failure, including reading the import file and the types the filter
                // excluded, becomes UnknownError, and nothing is rethrown.
                ret = DtImportExportResultCode.UnknownError;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtBinderSystemSettingsManager." + CIwLogger.GetMethodName("ImportSystemSetting"));
            }

            // The imported values go into the file only. s_applicationSettings is not reloaded
            // here.
            return ret;
        }

        #endregion // public関数

        #region 内部関数

        /// <summary>
        /// ファイルにある最新の情報をロードする
        /// </summary>
        private static void reload()
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtBinderSystemSettingsManager.reload");
                // Takes no lock of its own. Both callers, Open and Reload, hold the write lock
                // around it. Reached from Reload before Open, ApplicationSettings throws, and the
                // exception is logged again and rethrown.
                ApplicationSettings.Reload();
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtBinderSystemSettingsManager.reload." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 書式に沿ってファイルに保存する
        /// </summary>
        private static void save()
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtBinderSystemSettingsManager." + MethodInfo.GetCurrentMethod().Name);
                // Called only by the two Save overloads, inside their write lock and after every
                // assignment has been applied.
                ApplicationSettings.Save();
            }
            catch (OutOfMemoryException e)
            {
                // Out-of-memory and every other exception are handled alike: logged and rethrown,
                // so the calling Save's finally still releases the write lock.
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtBinderSystemSettingsManager." + MethodInfo.GetCurrentMethod().Name);
            }
        }
        #endregion // Local Methods
    }
}
