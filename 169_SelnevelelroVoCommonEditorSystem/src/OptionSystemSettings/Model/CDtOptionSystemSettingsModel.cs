/*
 * Holds the option-screen settings as editable boolean flags. Seven flags are kept in a dictionary
 * keyed by DtBinderSystemSettingsKind and three in one keyed by DtEditorCommonSystemSettingsKind.
 * Reload fills both dictionaries from the static values on CDtBinderSystemSettingsManager and
 * CDtEditorCommonSystemSettingManager, and the constructor calls it, so the dictionaries exist
 * before any property is read. Each property getter reads its dictionary entry and falls back to
 * the manager value if the key is missing. Each setter writes to the dictionary and passes the
 * property-name constant to NotifyPropertyChanged. Update raises that call for all ten names
 * without changing any value.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.EditorSystemSettingsPlugin.BinderSystemSettings.Common;
using Selnevel.elroVo.Common.EditorSystemSettingsPlugin.Common;
using Selnevel.elroVo.Common.EditorSystemSettingsPlugin.EditorSystemSettings;
using Selnevel.elroVo.Common.Therefore;
using SystemSettingsDefines = Selnevel.elroVo.Common.SystemSettings.Common.CDtDefines;

namespace Selnevel.elroVo.Common.EditorSystemSettingsPlugin.OptionSystemSettings.Model
{
    using CDtDefines = Selnevel.elroVo.Common.EditorSystemSettingsPlugin.Common.CDtDefines;
    /// <summary>
    /// オプション-システム設定モデルクラスを表すクラスです。
    /// </summary>
    public class CDtOptionSystemSettingsModel : CDtEditorSystemSettingsModelBase
    {
        #region メンバ

        /// <summary>
        /// プロパティ名: インポート原稿自動追加
        /// </summary>
        public const string PREPERTY_NAME_IS_IMPORT_ORIGINAL_DOCUMENT = "IsImportOriginalDocument";

        /// <summary>
        /// プロパティ名: インポート確認ダイアログ表示
        /// </summary>
        public const string PREPERTY_NAME_IS_SHOW_IMPORT_DIALOG = "IsShowImportDialog";

        /// <summary>
        /// プロパティ名: 印刷を印刷可能領域内に制限
        /// </summary>
        public const string PREPERTY_NAME_IS_CLIP_BY_PRINTABLE_AREA = "IsClipByPrintableArea";

        /// <summary>
        /// プロパティ名: 印刷設定初期化確認
        /// </summary>
        public const string PROPERTY_NAME_IS_CONFIRM_PRINT_SETTINGS_RESET = "IsConfirmPrintSettingsReset";

        /// <summary>
        /// プロパティ名: maxScaleOverSheetArea指定確認
        /// </summary>
        public const string PROPERTY_NAME_IS_SHOW_ECO_STAPLE_MAXIMUM_OVER_SIDE_MESSAGE = "IsShowEcoStapleMaximumOverSideMessage";

        /// <summary>
        /// プロパティ名: 印刷生成通知
        /// </summary>
        public const string PROPERTY_NAME_IS_NOTIFY_LAYOUTED_PRINT = "IsNotifyLayoutedPrint";

        /// <summary>
        /// プロパティ名: PDFA形式での出力実施確認
        /// </summary>
        public const string PROPERTY_NAME_IS_CONFIRM_EXPORT_PDFA = "IsConfirmExportPdfA";

        /// <summary>
        /// プロパティ名: ライブラリを保存先に表示
        /// </summary>
        public const string PROPERTY_NAME_IS_VISIBLE_LIBRARY_DESTINATION = "IsVisibleLibraryDestination";

        /// <summary>
        /// プロパティ名: Windowsフォルダーを保存先に表示
        /// </summary>
        public const string PROPERTY_NAME_IS_VISIBLE_WINDOWSFOLDER_DESTINATION = "IsVisibleWindowsFolderDestination";

        /// <summary>
        /// プロパティ名: ThereforeTMを保存先に表示
        /// </summary>
        public const string PROPERTY_NAME_IS_VISIBLE_THEREFORE_DESTINATION = "IsVisibleThereforeDestination";

        /// <summary>
        /// システム設定辞書
        /// </summary>
        private Dictionary<DtBinderSystemSettingsKind, bool> m_settingsDictionary;

        /// <summary>
        /// Editor共通システム設定辞書
        /// </summary>
        private Dictionary<DtEditorCommonSystemSettingsKind, bool> m_EditorCommonSettingsDictionary;

        #endregion メンバ

        #region プロパティ

        #region field

        /// <summary>
        /// システム設定辞書
        /// </summary>
        internal IDictionary<DtBinderSystemSettingsKind, bool> SettingsDictionary
        {
            // Returns the live field, not a copy, so code in the same assembly can change entries
            // directly, bypassing the property setters and their NotifyPropertyChanged calls.
            get
            {
                return this.m_settingsDictionary;
            }
        }

        /// <summary>
        /// Editor共通システム設定辞書
        /// </summary>
        internal IDictionary<DtEditorCommonSystemSettingsKind, bool> EditorCommonSettingsDictionary
        {
            // Like SettingsDictionary, this exposes the field itself, so direct edits skip change
            // notification for the three destination-visibility flags.
            get
            {
                return this.m_EditorCommonSettingsDictionary;
            }
        }
        #endregion field

        /// <summary>
        /// インポート原稿自動追加のアクセサです。
        /// </summary>
        public bool IsImportOriginalDocument
        {
            // The seven binder-setting getters share this pattern: a value in m_settingsDictionary
            // wins, and a missing key falls back to the current CDtBinderSystemSettingsManager
            // value.
            get
            {
                bool isImportOriginalDocument = false;
                // TryGetValue sets the out variable to false on a miss, so the initial false above
                // never reaches the caller; the fallback branch always replaces it.
                if (!this.m_settingsDictionary.TryGetValue(
                    DtBinderSystemSettingsKind.IsImportOriginalDocument,
                    out isImportOriginalDocument))
                {
                    // The fallback is read live on each call, so a key missing after an external
                    // removal tracks whatever the manager reports at that moment.
                    isImportOriginalDocument = CDtBinderSystemSettingsManager.IsImportOriginalDocument;
                }
                return isImportOriginalDocument;
            }
            set
            {
                // Compares against the effective value, fallback included, not only the stored
                // entry. Example: if the key is absent, the manager reports true and true is
                // assigned, nothing is written and no notification is sent.
                if (!this.IsImportOriginalDocument.Equals(value))
                {
                    // The indexer adds the key if it is absent and overwrites it otherwise, so a
                    // setter never throws on a missing entry, unlike Add in Reload.
                    this.m_settingsDictionary[DtBinderSystemSettingsKind.IsImportOriginalDocument] = value;
                    // Notification comes after the dictionary write, so a listener that reads the
                    // property back sees the new value.
                    this.NotifyPropertyChanged(PREPERTY_NAME_IS_IMPORT_ORIGINAL_DOCUMENT);
                }
            }
        }

        /// <summary>
        /// インポート確認ダイアログ表示のアクセサです。
        /// </summary>
        public bool IsShowImportDialog
        {
            get
            {
                bool isShowImportDialog = false;
                if (!this.m_settingsDictionary.TryGetValue(
                    DtBinderSystemSettingsKind.IsShowImportDialog,
                    out isShowImportDialog))
                {
                    isShowImportDialog = CDtBinderSystemSettingsManager.IsShowImportDialog;
                }
                return isShowImportDialog;
            }
            set
            {
                // Same change-only rule as IsImportOriginalDocument; assigning the current value
                // raises no notification.
                if (!this.IsShowImportDialog.Equals(value))
                {
                    this.m_settingsDictionary[DtBinderSystemSettingsKind.IsShowImportDialog] = value;
                    this.NotifyPropertyChanged(PREPERTY_NAME_IS_SHOW_IMPORT_DIALOG);
                }
            }
        }

        /// <summary>
        /// 印刷設定初期化確認アクセサです。
        /// </summary>
        public bool IsConfirmPrintSettingsReset
        {
            get
            {
                bool       isConfirmPrintSettingsReset = false;

                // Parameters wrap onto new lines here, but the logic matches the other binder
                // getters: stored value first, manager value second.
                if (!this.m_settingsDictionary.TryGetValue(
                     DtBinderSystemSettingsKind.IsConfirmPrintSettingsReset,
                     out isConfirmPrintSettingsReset))
                {
                    isConfirmPrintSettingsReset = CDtBinderSystemSettingsManager.IsConfirmPrintSettingsReset;
                }
                return isConfirmPrintSettingsReset;
            }
            set
            {
                if (!this.IsConfirmPrintSettingsReset.Equals(value))
                {
                    this.m_settingsDictionary[DtBinderSystemSettingsKind.IsConfirmPrintSettingsReset] = value;
                    this.NotifyPropertyChanged(PROPERTY_NAME_IS_CONFIRM_PRINT_SETTINGS_RESET);
                }
            }
        }

        /// <summary>
        /// maxScaleOverSheetArea指定確認アクセサです。
        /// </summary>
        public bool IsShowEcoStapleMaximumOverSideMessage
        {
            get
            {
                bool       isShowEcoStapleMaximumOverSideMessage = false;

                if (!this.m_settingsDictionary.TryGetValue(
                     DtBinderSystemSettingsKind.IsShowEcoStapleMaximumOverSideMessage,
                     out isShowEcoStapleMaximumOverSideMessage))
                {
                    isShowEcoStapleMaximumOverSideMessage = CDtBinderSystemSettingsManager.IsShowEcoStapleMaximumOverSideMessage;
                }
                return isShowEcoStapleMaximumOverSideMessage;
            }
            set
            {
                // Uses PROPERTY_NAME_IS_SHOW_ECO_STAPLE_MAXIMUM_OVER_SIDE_MESSAGE; each setter
                // must pass the constant whose text matches its own property name, or bound
                // listeners will refresh the wrong property.
                if (!this.IsShowEcoStapleMaximumOverSideMessage.Equals(value))
                {
                    this.m_settingsDictionary[DtBinderSystemSettingsKind.IsShowEcoStapleMaximumOverSideMessage] = value;
                    this.NotifyPropertyChanged(PROPERTY_NAME_IS_SHOW_ECO_STAPLE_MAXIMUM_OVER_SIDE_MESSAGE);
                }
            }
        }

        /// <summary>
        /// 印刷生成通知のアクセサです。
        /// </summary>
        public bool IsNotifyLayoutedPrint
        {
            get
            {
                bool       isNotifyLayoutedPrint = false;

                if (!this.m_settingsDictionary.TryGetValue(
                     DtBinderSystemSettingsKind.IsNotifyLayoutedPrint,
                     out isNotifyLayoutedPrint))
                {
                    isNotifyLayoutedPrint = CDtBinderSystemSettingsManager.IsNotifyLayoutedPrint;
                }
                return isNotifyLayoutedPrint;
            }
            set
            {
                // Writes only into the model's dictionary; this class has no path that pushes the
                // new value back to CDtBinderSystemSettingsManager.
                if (!this.IsNotifyLayoutedPrint.Equals(value))
                {
                    this.m_settingsDictionary[DtBinderSystemSettingsKind.IsNotifyLayoutedPrint] = value;
                    this.NotifyPropertyChanged(PROPERTY_NAME_IS_NOTIFY_LAYOUTED_PRINT);
                }
            }
        }

        /// <summary>
        /// PDFA形式での出力実施確認のアクセサです。
        /// </summary>
        public bool IsConfirmExportPdfA
        {
            get
            {
                bool isConfirmExportPdfA = false;

                if (!this.m_settingsDictionary.TryGetValue(
                     DtBinderSystemSettingsKind.IsConfirmExportPdfA,
                     out isConfirmExportPdfA))
                {
                    isConfirmExportPdfA = CDtBinderSystemSettingsManager.IsConfirmExportPdfA;
                }
                return isConfirmExportPdfA;
            }
            set
            {
                // Unchanged input is ignored here too, so repeated assignments of the same value
                // do not flood listeners with notifications.
                if (!this.IsConfirmExportPdfA.Equals(value))
                {
                    this.m_settingsDictionary[DtBinderSystemSettingsKind.IsConfirmExportPdfA] = value;
                    this.NotifyPropertyChanged(PROPERTY_NAME_IS_CONFIRM_EXPORT_PDFA);
                }
            }
        }

        /// <summary>
        /// ライブラリを保存先に表示のアクセサです。
        /// </summary>
        public bool IsVisibleLibraryDestination
        {
            get
            {
                bool isVisibleLibraryDestination = false;

                // The three destination-visibility flags read m_EditorCommonSettingsDictionary and
                // fall back to CDtEditorCommonSystemSettingManager instead of the binder manager.
                if (!this.m_EditorCommonSettingsDictionary.TryGetValue(
                     DtEditorCommonSystemSettingsKind.IsVisibleLibraryDestination,
                     out isVisibleLibraryDestination))
                {
                    isVisibleLibraryDestination = CDtEditorCommonSystemSettingManager.IsVisibleLibraryDestination;
                }
                return isVisibleLibraryDestination;
            }
            set
            {
                if (!this.IsVisibleLibraryDestination.Equals(value))
                {
                    // The value is stored in the Editor-common dictionary; putting it in
                    // m_settingsDictionary would hide it from this getter, which checks only the
                    // Editor-common one.
                    this.m_EditorCommonSettingsDictionary[DtEditorCommonSystemSettingsKind.IsVisibleLibraryDestination] = value;
                    this.NotifyPropertyChanged(PROPERTY_NAME_IS_VISIBLE_LIBRARY_DESTINATION);
                }
            }
        }

        /// <summary>
        /// Windowsフォルダーを保存先に表示のアクセサです。
        /// </summary>
        public bool IsVisibleWindowsFolderDestination
        {
            get
            {
                bool isVisibleWindowsFolderDestination = false;

                if (!this.m_EditorCommonSettingsDictionary.TryGetValue(
                     DtEditorCommonSystemSettingsKind.IsVisibleWindowsFolderDestination,
                     out isVisibleWindowsFolderDestination))
                {
                    isVisibleWindowsFolderDestination = CDtEditorCommonSystemSettingManager.IsVisibleWindowsFolderDestination;
                }
                return isVisibleWindowsFolderDestination;
            }
            set
            {
                // Same effective-value comparison as the other setters, so a value equal to the
                // manager default on a missing key is not stored.
                if (!this.IsVisibleWindowsFolderDestination.Equals(value))
                {
                    this.m_EditorCommonSettingsDictionary[DtEditorCommonSystemSettingsKind.IsVisibleWindowsFolderDestination] = value;
                    this.NotifyPropertyChanged(PROPERTY_NAME_IS_VISIBLE_WINDOWSFOLDER_DESTINATION);
                }
            }
        }

        /// <summary>
        /// ThereforeTMを保存先に表示のアクセサです。
        /// </summary>
        public bool IsVisibleThereforeDestination
        {
            get
            {
                bool isVisibleThereforeDestination = false;

                if (!this.m_EditorCommonSettingsDictionary.TryGetValue(
                     DtEditorCommonSystemSettingsKind.IsVisibleThereforeDestination,
                     out isVisibleThereforeDestination))
                {
                    isVisibleThereforeDestination = CDtEditorCommonSystemSettingManager.IsVisibleThereforeDestination;
                }
                return isVisibleThereforeDestination;
            }
            set
            {
                // After this write, the stored value shadows the manager value until Reload clears
                // the dictionary.
                if (!this.IsVisibleThereforeDestination.Equals(value))
                {
                    this.m_EditorCommonSettingsDictionary[DtEditorCommonSystemSettingsKind.IsVisibleThereforeDestination] = value;
                    this.NotifyPropertyChanged(PROPERTY_NAME_IS_VISIBLE_THEREFORE_DESTINATION);
                }
            }
        }

        /// <summary>
        /// 印刷を印刷可能領域内に制限のアクセサです。
        /// </summary>
        public bool IsClipByPrintableArea
        {
            get
            {
                bool isClipByPrintableArea = false;
                // Declared last among the properties, yet Reload inserts its entry third, so
                // dictionary order does not follow declaration order.
                if (!this.m_settingsDictionary.TryGetValue(
                    DtBinderSystemSettingsKind.IsClipByPrintableArea,
                    out isClipByPrintableArea))
                {
                    isClipByPrintableArea = CDtBinderSystemSettingsManager.IsClipByPrintableArea;
                }
                return isClipByPrintableArea;
            }
            set
            {
                if (!this.IsClipByPrintableArea.Equals(value))
                {
                    this.m_settingsDictionary[DtBinderSystemSettingsKind.IsClipByPrintableArea] = value;
                    this.NotifyPropertyChanged(PREPERTY_NAME_IS_CLIP_BY_PRINTABLE_AREA);
                }
            }
        }

        /// <summary>
        /// Thereforeが入っているか
        /// </summary>
        public bool IsExistTherefore { get; set; }

        /// <summary>
        /// スタンダード版か？
        /// </summary>
        public bool IsStandardEdition { get; set; } = true;

        #endregion プロパティ

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public CDtOptionSystemSettingsModel()
        {
            // Builds a name such as "CDtOptionSystemSettingsModel." plus the name returned by
            // CIwLogger.GetMethodName, so the start and end log lines pair up.
            String methodName = nameof(CDtOptionSystemSettingsModel) + "." + CIwLogger.GetMethodName();
            // The finally block writes the end log even if CheckThereforeVersion or Reload throws;
            // the exception still propagates to the caller.
            try
            {
                // Steps run in order: edition flag, then the Therefore check, then Reload.
                // IsStandardEdition's initializer value of true is replaced here by
                // SystemSettingsDefines.IsStandardEdition.
                CDtDefines.LOGGER.LogFunctionStart(methodName);

                // スタンダード版か？
                this.IsStandardEdition = SystemSettingsDefines.IsStandardEdition;

                // Thereforeが入っているか
                this.IsExistTherefore = CDtThereforeUtility.CheckThereforeVersion();

                // システム設定をロードし、ビューモデルにセット
                Reload();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(methodName);
            }
        }

        #endregion コンストラクタ

        #region メソッド

        /// <summary>
        /// 各システム設定をUI側より再取得、再セットする。
        /// </summary>
        internal void Reload()
        {
            // Reload can run more than once; clearing an existing dictionary instead of replacing
            // it keeps the same instance that SettingsDictionary hands out. Without the clear, the
            // Add calls below would throw on a second run because the keys already exist.
            if (m_settingsDictionary == null)
            {
                m_settingsDictionary = new Dictionary<DtBinderSystemSettingsKind, bool>();
            }
            else
            {
                m_settingsDictionary.Clear();
            }

            // 各システム設定の前回値取得
            m_settingsDictionary.Add(DtBinderSystemSettingsKind.IsImportOriginalDocument, CDtBinderSystemSettingsManager.IsImportOriginalDocument);
            // Each Add snapshots the manager value at reload time and discards any unsaved edits
            // made through the setters. Values are not notified here; Update is the call that
            // refreshes listeners.
            m_settingsDictionary.Add(DtBinderSystemSettingsKind.IsShowImportDialog, CDtBinderSystemSettingsManager.IsShowImportDialog);
            m_settingsDictionary.Add(DtBinderSystemSettingsKind.IsClipByPrintableArea, CDtBinderSystemSettingsManager.IsClipByPrintableArea);
            m_settingsDictionary.Add(DtBinderSystemSettingsKind.IsConfirmPrintSettingsReset, CDtBinderSystemSettingsManager.IsConfirmPrintSettingsReset);
            m_settingsDictionary.Add(DtBinderSystemSettingsKind.IsShowEcoStapleMaximumOverSideMessage, CDtBinderSystemSettingsManager.IsShowEcoStapleMaximumOverSideMessage);
            m_settingsDictionary.Add(DtBinderSystemSettingsKind.IsNotifyLayoutedPrint, CDtBinderSystemSettingsManager.IsNotifyLayoutedPrint);
            m_settingsDictionary.Add(DtBinderSystemSettingsKind.IsConfirmExportPdfA, CDtBinderSystemSettingsManager.IsConfirmExportPdfA);

            // Editor共通システム設定辞書
            if (m_EditorCommonSettingsDictionary == null)
            {
                // Handled like m_settingsDictionary: created on first use, cleared on later
                // reloads, so the following Add calls never meet a duplicate key.
                m_EditorCommonSettingsDictionary = new Dictionary<DtEditorCommonSystemSettingsKind, bool>();
            }
            else
            {
                m_EditorCommonSettingsDictionary.Clear();
            }
            // Only these three kinds are loaded; any other DtEditorCommonSystemSettingsKind key
            // stays absent until a setter or direct dictionary edit adds it.
            m_EditorCommonSettingsDictionary.Add(DtEditorCommonSystemSettingsKind.IsVisibleLibraryDestination, CDtEditorCommonSystemSettingManager.IsVisibleLibraryDestination);
            m_EditorCommonSettingsDictionary.Add(DtEditorCommonSystemSettingsKind.IsVisibleWindowsFolderDestination, CDtEditorCommonSystemSettingManager.IsVisibleWindowsFolderDestination);
            m_EditorCommonSettingsDictionary.Add(DtEditorCommonSystemSettingsKind.IsVisibleThereforeDestination, CDtEditorCommonSystemSettingManager.IsVisibleThereforeDestination);
        }

        /// <summary>
        /// システム設定モデルのプロパティ情報を表す文字列を返す。
        /// </summary>
        /// <returns>システム設定モデルのプロパティ情報</returns>
        public override string ToString()
        {
            // Placeholders {0} to {10} match the eleven arguments in order; adding a setting means
            // extending both the format text and the argument list. Bools are written as True or
            // False, and IsExistTherefore and IsStandardEdition are not included.
            return string.Format(
                           CultureInfo.CurrentCulture,
                           "Base: {0}, IsImportOriginalDocument: {1}, IsShowImportDialog: {2}, IsClipByPrintableArea: {3}, IsConfirmPrintSettingsReset: {4}, IsShowEcoStapleMaximumOverSideMessage: {5}, IsNotifyLayoutedPrint: {6}, IsConfirmExportPdfA: {7}, IsVisibleLibraryDestination: {8}, IsVisibleWindowsFolderDestination: {9}, IsVisibleThereforeDestination: {10}",
                           base.ToString(), this.IsImportOriginalDocument, this.IsShowImportDialog, this.IsClipByPrintableArea, this.IsConfirmPrintSettingsReset, this.IsShowEcoStapleMaximumOverSideMessage, this.IsNotifyLayoutedPrint, this.IsConfirmExportPdfA, this.IsVisibleLibraryDestination, this.IsVisibleWindowsFolderDestination, this.IsVisibleThereforeDestination);
        }

        /// <summary>
        /// 現在持っている情報を画面へ反映させます
        /// </summary>
        public void Update()
        {
            // Announces all ten dictionary-backed property names whether or not their values
            // changed, for example after Reload. IsExistTherefore and IsStandardEdition are not
            // announced.
            this.NotifyPropertyChanged(PREPERTY_NAME_IS_SHOW_IMPORT_DIALOG);
            this.NotifyPropertyChanged(PREPERTY_NAME_IS_IMPORT_ORIGINAL_DOCUMENT);
            this.NotifyPropertyChanged(PREPERTY_NAME_IS_CLIP_BY_PRINTABLE_AREA);
            this.NotifyPropertyChanged(PROPERTY_NAME_IS_CONFIRM_PRINT_SETTINGS_RESET);
            this.NotifyPropertyChanged(PROPERTY_NAME_IS_SHOW_ECO_STAPLE_MAXIMUM_OVER_SIDE_MESSAGE);
            this.NotifyPropertyChanged(PROPERTY_NAME_IS_NOTIFY_LAYOUTED_PRINT);
            this.NotifyPropertyChanged(PROPERTY_NAME_IS_CONFIRM_EXPORT_PDFA);
            this.NotifyPropertyChanged(PROPERTY_NAME_IS_VISIBLE_LIBRARY_DESTINATION);
            this.NotifyPropertyChanged(PROPERTY_NAME_IS_VISIBLE_WINDOWSFOLDER_DESTINATION);
            this.NotifyPropertyChanged(PROPERTY_NAME_IS_VISIBLE_THEREFORE_DESTINATION);
        }
        #endregion メソッド
    }
}
