/*
 * Keeps per-thread caches of binder, general and editor-common system settings, copied from three
 * shared setting managers, and exposes them as typed static properties. Open must run first on the
 * thread that reads the properties. It opens the three managers and then fills the caches from
 * them. Reload later refills the binder or general cache on request. Getters read only the cached
 * values, while the binder setters write through to the shared binder store before updating the
 * cache. The caches are dictionaries keyed by private enums: binder items hold bool, and the
 * others hold boxed values that the getters cast back to their types.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CDtEditorCommonGeneralSystemSettings = Selnevel.elroVo.Common.SystemSettings.GeneralSystemSettings.Common;
using CDtEditorCommonBinderSystemSettings = Selnevel.elroVo.Common.EditorSystemSettingsPlugin.BinderSystemSettings.Common;
using CDtEditorCommonEditorSystemSettigns = Selnevel.elroVo.Common.EditorSystemSettingsPlugin.EditorSystemSettings;
using Selnevel.elroVo.Common.SystemSettings.SystemSettings;
using System.Windows.Media;
using Selnevel.elroVo.Common.SystemSettings.GeneralSystemSettings.Common;
using Selnevel.elroVo.Common.PaperUtility;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Configuration
{
    /// <summary>
    /// システム設定管理クラス
    /// </summary>
    public static class CDtSystemSettingsManager
    {
        /// <summary>ログ出力用クラス名</summary>
        private const string LOG_CLASS_NAME = "CDtSystemSettingsManager";

        // 連携側が必要とする設定項目を管理するDictionary
        [ThreadStatic]
        private static IDictionary<DtBinderSystemSettingsItems, bool> s_binderSystemSettingsDictionary;
        /// <summary>
        /// Because of [ThreadStatic], each thread has its own copy of these dictionaries, starting
        /// as null. A property read on a thread where Open has not run indexes a null dictionary
        /// and throws NullReferenceException.
        /// </summary>
        [ThreadStatic]
        private static IDictionary<DtGeneralSystemSettingsItems, object> s_generalSystemSettingsDictionary;
        /// <summary>
        /// Only Open fills this dictionary; Reload never refreshes it, whatever targets it is
        /// given.
        /// </summary>
        [ThreadStatic]
        private static IDictionary<DtEditorCommonSystemSettingsItems, object> s_EditorCommonSystemSettingsDictionary;

        /// <summary>排他用オブジェクト</summary>
        private static object s_lockObject = new object();

        #region Binder設定プロパティ定義
        /// <summary>
        /// 原本取込する ／ しない
        /// </summary>
        /// <returns></returns>
        public static bool IsImportOriginalDocument
        {
            get
            {
                // This reads the value cached at the last Open or Binder reload, not the shared
                // store. A value saved elsewhere shows up only after Reload is called with
                // DtApplicationType.EditorOption.
                return s_binderSystemSettingsDictionary[DtBinderSystemSettingsItems.IsImportOriginalDocument];
            }
        }

        /// <summary>
        /// インポートダイアログを表示する ／ しない
        /// </summary>
        /// <returns></returns>
        public static bool IsShowImportDialog
        {
            get
            {
                // Every DtBinderSystemSettingsItems key is added by loadBinderSystemSettings, so
                // after Open this lookup cannot throw KeyNotFoundException.
                return s_binderSystemSettingsDictionary[DtBinderSystemSettingsItems.IsShowImportDialog];
            }
        }

        /// <summary>
        /// エコステープル後処理時にEcoの Maximum Overside 制限枚数にかかるときのメッセージダイアログを表示する ／ しない
        /// </summary>
        public static bool IsShowEcoStapleMaximumOverSideMessage
        {
            get
            {
                return s_binderSystemSettingsDictionary[DtBinderSystemSettingsItems.IsShowEcoStapleMaximumOverSideMessage];
            }
            // The setter reloads the shared binder store, saves a dictionary holding only this one
            // item, and only then updates the cache. If Reload or Save throws, the cache keeps its
            // old value.
            set
            {
                // 事前に最新情報を取得しておく
                CDtEditorCommonBinderSystemSettings.CDtBinderSystemSettingsManager.Reload();
                // 保存
                CDtEditorCommonBinderSystemSettings.CDtBinderSystemSettingsManager.Save(new Dictionary<CDtEditorCommonBinderSystemSettings.DtBinderSystemSettingsKind, bool>() { { CDtEditorCommonBinderSystemSettings.DtBinderSystemSettingsKind.IsShowEcoStapleMaximumOverSideMessage, value } });

                // Only this entry is changed in the cache, so the other binder items keep the
                // values read at the last load.
                s_binderSystemSettingsDictionary[DtBinderSystemSettingsItems.IsShowEcoStapleMaximumOverSideMessage] = value;
            }
        }

        /// <summary>
        /// 出力後の通知ダイアログを表示する ／ しない
        /// </summary>
        public static bool IsNotifyLayoutedPrint
        {
            get
            {
                return s_binderSystemSettingsDictionary[DtBinderSystemSettingsItems.IsNotifyLayoutedPrint];
            }
            // Same write-through order as IsShowEcoStapleMaximumOverSideMessage: the shared store
            // first, the cache second.
            set
            {
                // 事前に最新情報を取得しておく
                CDtEditorCommonBinderSystemSettings.CDtBinderSystemSettingsManager.Reload();
                // 保存
                CDtEditorCommonBinderSystemSettings.CDtBinderSystemSettingsManager.Save(new Dictionary<CDtEditorCommonBinderSystemSettings.DtBinderSystemSettingsKind, bool>() { { CDtEditorCommonBinderSystemSettings.DtBinderSystemSettingsKind.IsNotifyLayoutedPrint, value } });

                s_binderSystemSettingsDictionary[DtBinderSystemSettingsItems.IsNotifyLayoutedPrint] = value;
            }
        }

        /// <summary>
        /// ドキュメント出力時に PDF/A 出力の確認ダイアログを表示する ／ しない
        /// </summary>
        public static bool IsConfirmExportPdfA
        {
            get
            {
                // Unlike the other binder properties, both accessors here take s_lockObject, the
                // same lock Open and Reload hold. This read or write therefore cannot run while
                // another thread is inside them or inside this setter.
                lock (s_lockObject)
                {
                    return s_binderSystemSettingsDictionary[DtBinderSystemSettingsItems.IsConfirmExportPdfA];
                }
            }
            set
            {
                // The reload, save and cache update run as one locked step, so another thread's
                // Reload cannot fall between them.
                lock (s_lockObject)
                {
                    // 事前に最新情報を取得しておく
                    CDtEditorCommonBinderSystemSettings.CDtBinderSystemSettingsManager.Reload();
                    // 保存
                    CDtEditorCommonBinderSystemSettings.CDtBinderSystemSettingsManager.Save(new Dictionary<CDtEditorCommonBinderSystemSettings.DtBinderSystemSettingsKind, bool>() { { CDtEditorCommonBinderSystemSettings.DtBinderSystemSettingsKind.IsConfirmExportPdfA, value } });

                    s_binderSystemSettingsDictionary[DtBinderSystemSettingsItems.IsConfirmExportPdfA] = value;
                }
            }
        }
        #endregion

        #region プロパティ定義
        public static bool AlwaysShowPrintDialog
        {
            get
            {
                // The stored value is unboxed as bool; if the output manager supplied any other
                // type, this throws InvalidCastException rather than returning false.
                return (bool)s_generalSystemSettingsDictionary[DtGeneralSystemSettingsItems.AlwaysShowPrintDialog];
            }
        }

        public static bool IsUseCustomPaper
        {
            get
            {
                // Only DtCustomPaperMode.Use counts as true; any other mode gives false.
                return ((DtCustomPaperMode)s_generalSystemSettingsDictionary[DtGeneralSystemSettingsItems.CustomPaperSetting]).Equals(DtCustomPaperMode.Use);
            }
        }

        public static IList<int> PaperSizeListToSearch
        {
            get
            {
                // A new list is built on every call, so callers may change it without touching the
                // cache.
                List<int> retList = new List<int>();

                // The as cast gives null when the stored value is null or is not an
                // IList<CDtMatchingPaper>, and the property then returns an empty list instead of
                // throwing.
                var outputPaperItems = s_generalSystemSettingsDictionary[DtGeneralSystemSettingsItems.OutputPaperItems] as IList<CDtMatchingPaper>;

                if (outputPaperItems != null)
                {
                    foreach (var paper in outputPaperItems)
                    {
                        // Selected papers are kept in their stored order. For example, PaperID 3
                        // selected, 5 unselected and 9 selected give [3, 9].
                        if (paper.IsSelected)
                        {
                            retList.Add(paper.PaperID);
                        }
                    }
                }

                return retList;
            }
        }

        public static bool PrintingAsImage
        {
            get
            {
                return (bool)s_generalSystemSettingsDictionary[DtGeneralSystemSettingsItems.PrintingAsImage];
            }
        }

        public static int ResolutionOfPrintingAsImage
        {
            get
            {
                // The value is unboxed as int and returned as cached, with no range check here.
                return (int)s_generalSystemSettingsDictionary[DtGeneralSystemSettingsItems.ResolutionOfPrintingAsImage];
            }
        }

        public static CDtImportPaper ImportPaper
        {
            get
            {
                // Because as is used, a stored value of another type comes back as null instead of
                // throwing.
                return s_generalSystemSettingsDictionary[DtGeneralSystemSettingsItems.ImportPaper] as CDtImportPaper;
            }
        }

        public static bool DisplayExtension
        {
            get
            {
                // This value comes from the basic settings manager's IsExtensionChecked, not from
                // the output settings manager.
                return (bool)s_generalSystemSettingsDictionary[DtGeneralSystemSettingsItems.DisplayExtension];
            }
        }

        public static BitmapScalingMode PreviewImageScalingMode
        {
            get
            {
                return (BitmapScalingMode)s_generalSystemSettingsDictionary[DtGeneralSystemSettingsItems.PreviewImageScalingMode];
            }
        }

        public static DtThemeColor WindowColor
        {
            get
            {
                return (DtThemeColor)s_generalSystemSettingsDictionary[DtGeneralSystemSettingsItems.WindowColor];
            }
        }

        /// <summary>
        /// 代理店アプリケーションで拡張子無がある場合の表示を変える
        /// </summary>
        public static bool IsIgnoreReaderExtension
        {
            get
            {
                return (bool)s_generalSystemSettingsDictionary[DtGeneralSystemSettingsItems.IsIgnoreReaderExtension];
            }
        }
        #endregion

        #region プロパティ定義
        public static bool IsIgnoreMsgPdfHasInfoOfOnlyIwbScope
        {
            get
            {
                // Because only Open fills the editor-common cache, a change to this setting is not
                // seen here until Open runs again on this thread.
                return (bool)s_EditorCommonSystemSettingsDictionary[DtEditorCommonSystemSettingsItems.IsIgnoreMsgPdfHasInfoOfOnlyIwbScope];
            }
        }
        #endregion
        /// <summary>
        /// システム設定を設定ファイルから読み込む
        /// </summary>
        public static void Open()
        {

            // The finally block logs the end even when a manager's Open or a load throws, and the
            // exception still reaches the caller. If any Open throws, no load has run yet, so this
            // thread's caches keep their earlier contents.
            try
            {
                // ログ出力
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + "." + nameof(Open), null);

                // All three managers are opened before any load method runs, because the load
                // methods read their properties.
                lock (s_lockObject)
                {
                    // 設定値を読み込む準備を行う
                    CDtEditorCommonBinderSystemSettings.CDtBinderSystemSettingsManager.Open();
                    CDtEditorCommonGeneralSystemSettings.CDtOutputSystemSettingsManager.Open();
                    CDtEditorCommonEditorSystemSettigns.CDtEditorCommonSystemSettingManager.Open();

                    // 設定値を読み込む
                    loadBinderSystemSettings();
                    loadGeneralSystemSettings();
                    loadEditorCommonSystemSettings();
                }
            }
            finally
            {
                // ログ出力
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + "." + nameof(Open), null);
            }
        }

        /// <summary>
        /// システム設定情報再読み込み
        /// </summary>
        /// <param name="i_reloadTargetList">再読み込み対象のシステム設定の種別一覧</param>
        public static void Reload(IList<DtApplicationType> i_reloadTargetList)
        {
            // The finally block logs the end on every path, including the early return for a null
            // or empty list.
            try
            {
                // ログ出力
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + "." + nameof(Reload), null);

                // 再読み込み対象が無い場合は、帰る
                if ((null == i_reloadTargetList)
                    || (0 == i_reloadTargetList.Count))
                {
                    return;
                }
                // Only the EditorOption and General entries are acted on; any other DtApplicationType
                // value in the list is ignored.
                lock (s_lockObject)
                {
                    // Binderシステム設定を再度読み込む
                    if (i_reloadTargetList.Contains(DtApplicationType.EditorOption))
                    {
                        // The shared binder store is reloaded before loadBinderSystemSettings
                        // copies from it, so the cache picks up values saved meanwhile, such as by
                        // a setter on another thread.
                        CDtEditorCommonBinderSystemSettings.CDtBinderSystemSettingsManager.Reload();
                        loadBinderSystemSettings();
                    }
                    //GeneralSystemSettingをだめもとてReloadしておく
                    if (i_reloadTargetList.Contains(DtApplicationType.General))
                    {
                        // The General target refreshes only the general settings; the editor-common
                        // dictionary keeps the values read at Open.
                        CDtEditorCommonGeneralSystemSettings.CDtOutputSystemSettingsManager.Refresh(false); // Novel UCD - UC011 ダイアログを起動した際にシステム設定の内容は最新に更新しない
                        // Runs after Refresh(false) and copies what the output and basic managers
                        // now report into a new general dictionary.
                        loadGeneralSystemSettings();
                    }
                }
            }
            finally
            {
                // ログ出力
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + "." + nameof(Reload), null);
            }
        }

        /// <summary>
        /// Binderシステム設定読込処理
        /// </summary>
        private static void loadBinderSystemSettings()
        {
            // The dictionary is replaced rather than updated entry by entry, so afterwards it
            // holds exactly the five binder keys, with values read at this moment.
            try
            {
                // ログ出力
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + "." + nameof(loadBinderSystemSettings), null);

                if (s_binderSystemSettingsDictionary != null)
                {
                    s_binderSystemSettingsDictionary.Clear();
                    s_binderSystemSettingsDictionary = null;
                }
                // The collection initializer calls Add for each entry, so a key listed twice would
                // throw ArgumentException at load time.
                s_binderSystemSettingsDictionary = new Dictionary<DtBinderSystemSettingsItems, bool>
                {
                    {DtBinderSystemSettingsItems.IsImportOriginalDocument, CDtEditorCommonBinderSystemSettings.CDtBinderSystemSettingsManager.IsImportOriginalDocument},
                    {DtBinderSystemSettingsItems.IsShowImportDialog, CDtEditorCommonBinderSystemSettings.CDtBinderSystemSettingsManager.IsShowImportDialog},
                    {DtBinderSystemSettingsItems.IsShowEcoStapleMaximumOverSideMessage, CDtEditorCommonBinderSystemSettings.CDtBinderSystemSettingsManager.IsShowEcoStapleMaximumOverSideMessage},
                    {DtBinderSystemSettingsItems.IsNotifyLayoutedPrint, CDtEditorCommonBinderSystemSettings.CDtBinderSystemSettingsManager.IsNotifyLayoutedPrint},
                    {DtBinderSystemSettingsItems.IsConfirmExportPdfA, CDtEditorCommonBinderSystemSettings.CDtBinderSystemSettingsManager.IsConfirmExportPdfA}
                };
            }
            finally
            {
                // ログ出力
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + "." + nameof(loadBinderSystemSettings), null);
            }
        }

        /// <summary>
        /// 全体設定読込処理
        /// </summary>
        private static void loadGeneralSystemSettings()
        {
            try
            {
                // ログ出力
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + "." + nameof(loadGeneralSystemSettings), null);

                if (s_generalSystemSettingsDictionary != null)
                {
                    s_generalSystemSettingsDictionary.Clear();
                    s_generalSystemSettingsDictionary = null;
                }
                // Values are stored boxed, and each getter unboxes with one exact type: bool,
                // DtCustomPaperMode, IList<CDtMatchingPaper>, int, CDtImportPaper,
                // BitmapScalingMode or DtThemeColor. Each value placed here must match its
                // getter's cast.
                s_generalSystemSettingsDictionary = new Dictionary<DtGeneralSystemSettingsItems, object>
                {
                    {DtGeneralSystemSettingsItems.AlwaysShowPrintDialog, CDtEditorCommonGeneralSystemSettings.CDtOutputSystemSettingsManager.AlwaysShowPrintDialog},
                    {DtGeneralSystemSettingsItems.CustomPaperSetting, CDtEditorCommonGeneralSystemSettings.CDtOutputSystemSettingsManager.CustomPaperSetting},
                    {DtGeneralSystemSettingsItems.OutputPaperItems, CDtEditorCommonGeneralSystemSettings.CDtOutputSystemSettingsManager.OutputPaperItems},
                    {DtGeneralSystemSettingsItems.PrintingAsImage, CDtEditorCommonGeneralSystemSettings.CDtOutputSystemSettingsManager.PrintingAsImage},
                    {DtGeneralSystemSettingsItems.ResolutionOfPrintingAsImage, CDtEditorCommonGeneralSystemSettings.CDtOutputSystemSettingsManager.ResolutionOfPrintingAsImage},
                    {DtGeneralSystemSettingsItems.ImportPaper, CDtEditorCommonGeneralSystemSettings.CDtOutputSystemSettingsManager.ImportPaper},
                    {DtGeneralSystemSettingsItems.DisplayExtension, CDtEditorCommonGeneralSystemSettings.CDtBasicSystemSettingManager.IsExtensionChecked},
                    {DtGeneralSystemSettingsItems.PreviewImageScalingMode, CDtEditorCommonGeneralSystemSettings.CDtBasicSystemSettingManager.PreviewImageScalingMode},
                    {DtGeneralSystemSettingsItems.WindowColor, CDtEditorCommonGeneralSystemSettings.CDtBasicSystemSettingManager.GetEditorWindowColor},
                    {DtGeneralSystemSettingsItems.IsIgnoreReaderExtension, CDtEditorCommonGeneralSystemSettings.CDtBasicSystemSettingManager.IsIgnoreReaderExtension}
                };
            }
            finally
            {
                // ログ出力
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + "." + nameof(loadGeneralSystemSettings), null);
            }
        }

        /// <summary>
        /// Editor共通システム設定読込処理
        /// </summary>
        private static void loadEditorCommonSystemSettings()
        {
            try
            {
                // ログ出力
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + "." + nameof(loadEditorCommonSystemSettings), null);

                if (s_EditorCommonSystemSettingsDictionary != null)
                {
                    s_EditorCommonSystemSettingsDictionary.Clear();
                    s_EditorCommonSystemSettingsDictionary = null;
                }
                // Holds the single editor-common item, read once per Open.
                s_EditorCommonSystemSettingsDictionary = new Dictionary<DtEditorCommonSystemSettingsItems, object>
                {
                    {DtEditorCommonSystemSettingsItems.IsIgnoreMsgPdfHasInfoOfOnlyIwbScope, CDtEditorCommonEditorSystemSettigns.CDtEditorCommonSystemSettingManager.IsIgnoreMsgPdfHasInfoOfOnlyIwbScope}
                };
            }
            finally
            {
                // ログ出力
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + "." + nameof(loadEditorCommonSystemSettings), null);
            }
        }

        /// <summary>
        /// Binderシステム設定項目
        /// </summary>
        private enum DtBinderSystemSettingsItems : int
        {
            /// <summary>
            /// These are the keys of the binder cache. A new member needs an entry in
            /// loadBinderSystemSettings, or any property indexing it throws KeyNotFoundException.
            /// </summary>
            IsImportOriginalDocument = 0,
            IsShowImportDialog = 1,
            IsShowEcoStapleMaximumOverSideMessage = 2,
            IsNotifyLayoutedPrint = 3,
            IsConfirmExportPdfA = 4,
        }

        /// <summary>
        /// Editor共通システム設定項目
        /// </summary>
        private enum DtEditorCommonSystemSettingsItems : int
        {
            /// <summary>
            /// This is the only key of the editor-common cache.
            /// </summary>
            IsIgnoreMsgPdfHasInfoOfOnlyIwbScope = 0,
        }

        /// <summary>
        /// 全体設定項目
        /// </summary>
        private enum DtGeneralSystemSettingsItems : int
        {
            /// <summary>
            /// These are the keys of the general cache. The explicit values only identify entries,
            /// and loadGeneralSystemSettings adds all ten.
            /// </summary>
            AlwaysShowPrintDialog = 0,
            CustomPaperSetting = 1,
            OutputPaperItems = 2,
            PrintingAsImage = 3,
            ResolutionOfPrintingAsImage = 4,
            ImportPaper = 5,
            DisplayExtension = 6,
            PreviewImageScalingMode = 7,
            WindowColor = 8,
            IsIgnoreReaderExtension = 9,
        }
    }
}
