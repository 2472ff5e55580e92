/*
 * Resolves conflicts between print settings of a binder document at document, chapter and page
 * level, writes the resolved values back, and turns the results into change notifications. Each
 * resolve builds before/current structures from the print settings handler and its change history,
 * re-initializes the shared resolve accessor with the current device, custom paper mode and print
 * mode, writes changed values back through the handler, and bookmarks the history. Results from
 * several passes are merged into one result set, then folded into a pending change event that
 * ApplyConflictResolutionResult hands out and resets. InitializeSettings supplies the cancellation
 * token, and nearly every step checks it and throws CDtCancelConflictException once cancellation
 * is requested. The static members pass printer and template cache requests straight to the
 * accessor.
 */
using Selnevel.iW.Common.Library.Log;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Threading;
using Selnevel.elroVo.Binder;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Common.PrintSettings;
using Selnevel.elroVo.Binder.Conflict;
using Selnevel.elroVo.Binder.Device;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler.Utility;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler.Handler.Conflict
{
    /// <summary>
    /// One instance is bound to one binder file and one print settings handler passed in by the
    /// caller. That handler is modified in place as conflicts are resolved, so its state changes
    /// under whoever else holds it. Dispose only records that it ran and releases nothing.
    /// </summary>
    internal class CDtConflictWorker : IDisposable
    {
        #region フィールド
        /// <summary>
        /// Class-name prefix the static methods use when they build log method names with
        /// CIwLogger.GetMethodName.
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtConflictWorker";
        /// <summary>コンフリクト解消のキャンセルトークン</summary>
        private CancellationToken m_cancelToken = CancellationToken.None;
        /// <summary>印刷設定のハンドラ</summary>
        private CDtPrintSettingsHandler m_printSettingsHandler = null;
        /// <summary>ビンダーライブラリ設定情報</summary>
        private CDtBinderLibrarySettings m_binderLibrarySettings = null;
        /// <summary>コンフリクト解消のアクセサ</summary>
        private CDtResolveConflictAccessor m_conflictAccessoer = null;
        /// <summary>デフォルト設定情報</summary>
        private CDtDefaultSettings m_defaultSettings = null;
        /// <summary>ドキュメント変更通知</summary>
        private CDtChangeIwbEventArgs m_changeEventArgs = null;
        /// <summary>iwbドキュメント</summary>
        private CDtBinderFile m_binderFile = null;
        /// <summary>
        /// 廃棄済みフラグ
        /// </summary>
        private bool m_disposed = false;
        /// <summary>印刷設定履歴</summary>
        private CDtPrintSettingsHandler.CDtChangeHistory PrintSettingsHistory
        {
            // Throws instead of returning null, so every history lookup fails at once if the
            // handler field is null. The constructor already rejects a null handler, so this
            // guards the field itself.
            get
            {
                if (m_printSettingsHandler == null)
                {
                    throw new InvalidOperationException("m_printSettingsHandlerがnull.");
                }
                return m_printSettingsHandler.HistoryPrintSettings;
            }
        }
        /// <summary>
        /// Alternative handler given at construction. The paper orientation optimization uses it to
        /// check whether the original staple position is still offered for the current device and
        /// print mode.
        /// </summary>
        private CDtAlternativeHandler m_alternativeHandler = null;
        #endregion

        #region コンストラクタ
        /// <summary>
        /// デフォルトのコンストラクタは呼び出せない
        /// </summary>
        public CDtConflictWorker(
            CDtBinderFile i_binderFile,
            CDtBinderLibrarySettings i_binderLibrarySettings,
            CDtPrintSettings i_defaultPrintSettings,
            CDtDefaultSettings i_defaultSettings,
            CDtPrintSettingsHandler io_printSettingsHandler,
            CDtAlternativeHandler i_alternativeHandler,
            DtCustomUnmaskAttributes i_unmaskAttributes)
        {
            // Every argument except i_unmaskAttributes is checked for null. The unmask attributes
            // go to the accessor exactly as given.
            if (null == i_binderFile)
            {
                throw new ArgumentNullException("i_binderFile");
            }

            if (null == i_binderLibrarySettings)
            {
                throw new ArgumentNullException("i_binderLibrarySettings");
            }

            if (null == i_defaultPrintSettings)
            {
                throw new ArgumentNullException("i_defaultPrintSettings");
            }

            if (null == i_defaultSettings)
            {
                throw new ArgumentNullException("i_defaultSettings");
            }

            if (null == i_alternativeHandler)
            {
                throw new ArgumentNullException("i_alternativeHandler");
            }

            if (null == io_printSettingsHandler)
            {
                throw new ArgumentNullException("io_printSettingsHandler");
            }

            m_binderLibrarySettings = i_binderLibrarySettings;
            m_printSettingsHandler = io_printSettingsHandler;
            // The accessor is created once here from the default print settings, default settings
            // and unmask attributes. Later calls only re-initialize it with device, custom paper
            // mode, print mode and cancel token. The default print settings are used only here and
            // are not kept in a field.
            m_conflictAccessoer = new CDtResolveConflictAccessor(i_defaultPrintSettings, i_defaultSettings, i_unmaskAttributes);
            m_defaultSettings = i_defaultSettings;
            // Empty pending event. Notifications merged by mergeNotifyChangedInformation collect
            // here until ApplyConflictResolutionResult or CancelAllPrintSettings replaces it.
            m_changeEventArgs = new CDtChangeIwbEventArgs();
            m_binderFile = i_binderFile;
            m_alternativeHandler = i_alternativeHandler;
            m_disposed = false;
        }
        #endregion

        /// <summary>
        /// 初期化する。
        /// </summary>
        /// <param name="i_cancelToken">コンフリクト解消処理のキャンセルトークン</param>
        public void InitializeSettings(CancellationToken i_cancelToken)
        {
            // Call this before any resolve if cancellation is wanted; until then the token is
            // CancellationToken.None and never fires. The same token is also handed to the
            // accessor on each of its InitializeSettings calls, so both this class and the
            // accessor watch one token.
            m_cancelToken = i_cancelToken;
        }

        /// <summary>
        /// 印刷設定すべてのコンフリクトを解消する。
        /// </summary>
        /// <returns>コンフリクトを解消した結果：true</returns>
        public bool ResolveConflictAllSettings()
        {
            // Stays false if an exception escapes. The finally block logs it as the return value
            // either way.
            bool isConflict = false;
            try
            {
                // Performance timing is opened here and closed in the finally block, so a
                // cancelled run is still timed.
                CDtDefines.LOGGER.LogPerformanceStart("CDtConflictWorker.ResolveConflictAllSettings");
                CDtDefines.LOGGER.LogFunctionStart("CDtConflictWorker.ResolveConflictAllSettings", null);
                // Checked again at every public entry point, which keeps the failure an
                // InvalidOperationException instead of a null dereference deeper down.
                if (null == m_printSettingsHandler)
                {
                    throw new InvalidOperationException("m_printSettingsHandlerがnull.");
                }
                throwExceptionIfCancelTokenOn();

                CDtConflictResultSet conflictResultSet = null;
                // When a print template has been applied, the print-mode orientation flip is
                // skipped and the template's orientation is kept. The optimization pass below may
                // still run for such a template.
                if (false == m_printSettingsHandler.HistoryPrintSettings.IsApplyPrintTemplate)
                {
                    // Flips Portrait and Landscape if the recorded print style moved into or out
                    // of booklet. No resolve runs inside it, so it must come before the full
                    // resolve that follows, which then reconciles the new orientation.
                    this.setPaperOrientByChangedPrintMode();
                }
                // コンフリクトを解消する。
                conflictResultSet = this.resolveConflictAllSettings(DtConflictMode.Normal);

                // 印刷テンプレートを使用したことによって、給紙方向が変わる場合は、給紙方向リサイクル最適化処理を行う。
                if (this.isMustPaperOrientOptimizationByPrintTemplate())
                {
                    // 給紙方向のコンフリクトを解消する。
                    CDtConflictResultSet paperOrientConflictResultSet = this.resolveConflictPaperOrientOptimization();
                    // 結果をマージする。
                    conflictResultSet.Merge(paperOrientConflictResultSet);
                }
                // Checked after the full resolve and the optional optimization, before the
                // read-only usability and alternative passes.
                throwExceptionIfCancelTokenOn();

                // 一選択肢のみの属性を取得する。
                CDtConflictResultSet usableAttributeResult = this.getUsableAttributeResult();
                // Adds usability flags for every document, chapter and page attribute. These
                // entries carry only AttributeID and IsValid, so they reach the
                // IsValidAttributeList of the notifications without changing any value.
                conflictResultSet.Merge(usableAttributeResult);

                // アルタネイティブの更新があった属性を取得する。
                CDtConflictResultSet updateAlternativeResult = this.getUpdateAlternativeResult();
                // Marks attributes whose values must be rounded for each target as
                // IsChangedAlternative. These become UpdateAlternativeList entries in the
                // notifications.
                conflictResultSet.Merge(updateAlternativeResult);

                // Checked before the merged results are turned into the pending notification
                // event.
                throwExceptionIfCancelTokenOn();

                // 印刷設定の通知情報をマージする
                mergeNotifyChangedInformation(conflictResultSet);
                // Checked once more after the notification merge and before the result flag is
                // worked out.
                throwExceptionIfCancelTokenOn();

                // A null or empty complement list means a normal open: any conflict at any level
                // counts. Otherwise the binder was opened from an imported conflict list, and only
                // changed document-level attributes outside that list count. Example: list
                // {PaperSize}; a changed PaperSize is ignored, but a changed Staple sets the
                // result to true.
                if (m_binderFile.ComplementAttrList == null ||
                    false == m_binderFile.ComplementAttrList.Any())
                {
                    // 通常のビンダー起動時
                    isConflict = conflictResultSet.IsConflict;
                }
                else
                {
                    // データセットインポートによるコンフリクトリストでのビンダー起動時
                    foreach (var conflictResult in conflictResultSet.Document.ConflictResultSet)
                    {
                        // コンフリクトリストで更新されていて、補完印刷設定一覧に無い場合
                        if (conflictResult.IsChangedValue &&
                            false == m_binderFile.ComplementAttrList.Contains(conflictResult.AttributeID))
                        {
                            // One changed attribute outside the list is enough. The list is still
                            // cleared after the loop, so a second call behaves as a normal open.
                            isConflict = true;
                            break;
                        }
                    }

                    // 全項目チェック後なので、ここでクリアしておく
                    m_binderFile.ComplementAttrList.Clear();
                }
            }
            finally
            {
                // Logs the flag as returned, which is false if the body threw.
                CDtDefines.LOGGER.LogFunctionEnd("CDtConflictWorker.ResolveConflictAllSettings", "Return = {0}", isConflict);
                // Closes the timing opened at the top of the method.
                CDtDefines.LOGGER.LogPerformanceEnd("CDtConflictWorker.ResolveConflictAllSettings");
            }
            // True means conflicts were reported and the caller has changes to apply or show.
            return isConflict;
        }

        /// <summary>
        /// 印刷設定すべてのコンフリクトを解消する。コンフリクト解消処理はすべて初期化する。
        /// </summary>
        /// <returns>コンフリクトを解消した結果：true</returns>
        public bool ResolveConflictResetAllSettings()
        {
            // Stays false if an exception escapes.
            bool isConflict = false;
            try
            {
                // Unlike ResolveConflictAllSettings, this reset path logs no performance timing.
                CDtDefines.LOGGER.LogFunctionStart("CDtConflictWorker.ResolveConflictResetAllSettings", null);
                // The handler is used for every step of the reset, so it is checked before any
                // removal runs.
                if (null == m_printSettingsHandler)
                {
                    throw new InvalidOperationException("m_printSettingsHandlerがnull.");
                }
                // Checked before anything is removed, so a cancel that is already pending leaves
                // the settings untouched.
                throwExceptionIfCancelTokenOn();

                // 印刷設定の状態により解消の結果
                CDtConflictResultSet conflictResultSet = new CDtConflictResultSet();
                // ページの印刷設定を削除する。
                m_printSettingsHandler.RemoveAllPagePrintSettings();
                // ページの印刷設定のコンフリクトを解消する。
                CDtConflictResultSet pageConflictResultSet = this.resolveConflictInPageOnlyChangedSettings();
                // コンフリクトの結果をマージする
                conflictResultSet.Merge(pageConflictResultSet);

                // チャプターの印刷設定を削除する。
                m_printSettingsHandler.RemoveAllChapterPrintSettings();
                // チャプターの印刷設定のコンフリクトを解消する。
                CDtConflictResultSet chapterConflictResultSet = this.resolveConflictInChapterOnlyChangedSettings();
                // コンフリクトの結果をマージする
                conflictResultSet.Merge(chapterConflictResultSet);
                // Page overrides were removed and resolved before chapter overrides. Both passes
                // merge into the same set, so changes at both levels reach the notifications.
                throwExceptionIfCancelTokenOn();

                // 既定の印刷設定をドキュメントの印刷設定に設定する。
                CDtPrintSettings documentPrintSetting = m_printSettingsHandler.EditDocumentCache.DefaultPrintSettings;
                // Every attribute of the default print settings is copied onto the document level,
                // putting the document back to defaults before the full resolve.
                foreach (DtAttribute attributeID in documentPrintSetting.GetAttributeList())
                {
                    // Stamps are not replaced wholesale. The document's current stamp manager
                    // takes the default stamp data through ReplaceStampData and is then set back.
                    if (attributeID.Equals(DtAttribute.StampSetting))
                    {
                        #region スタンプ用処理
                        // スタンプ設定は、現在の設定に既定のスタンプデータを置き換えて設定する。
                        CDtStampManager stampInformation = documentPrintSetting.GetValue(attributeID) as CDtStampManager;
                        // The document's own stamp manager object is updated in place and then
                        // written back as the document value.
                        CDtStampManager documentStampInformation = m_printSettingsHandler.GetDocumentValue(DtAttribute.StampSetting) as CDtStampManager;
                        documentStampInformation.ReplaceStampData(stampInformation);
                        m_printSettingsHandler.SetDocumentValue(DtAttribute.StampSetting, documentStampInformation);
                        #endregion
                    }
                    else
                    {
                        // Any other attribute takes the default value as is.
                        object value = documentPrintSetting.GetValue(attributeID);
                        m_printSettingsHandler.SetDocumentValue(attributeID, value);
                    }
                }
                // Full resolve over all levels now that the document holds defaults. It also
                // applies its results and bookmarks the history itself.
                CDtConflictResultSet resolveConflictResultSet = this.resolveConflictAllSettings(DtConflictMode.Normal);
                conflictResultSet.Merge(resolveConflictResultSet);
                // Checked after the full resolve and before the device settings are applied.
                throwExceptionIfCancelTokenOn();

                // デバイスの設定を反映する。
                this.ReflectDeviceSettings();
                // Device settings were applied after the defaults, so the device's color mode,
                // print style and page layout override them. Each of those steps runs its own
                // changed-only resolve, whose notifications go straight into the pending event,
                // not into this result set.
                throwExceptionIfCancelTokenOn();

                // 給紙方向リサイクル最適化処理を行う。
                CDtConflictResultSet paperOrientResultSet = this.resolveConflictPaperOrientOptimization();
                // 結果をマージする。
                conflictResultSet.Merge(paperOrientResultSet);
                // Unlike ResolveConflictAllSettings, the orientation optimization runs here every
                // time, not only after a print template.
                throwExceptionIfCancelTokenOn();

                // 一選択肢のみの属性を取得する。
                CDtConflictResultSet usableAttributeResult = this.getUsableAttributeResult();
                // Usability flags are gathered after every value change above, so they describe
                // the final settings.
                conflictResultSet.Merge(usableAttributeResult);

                // アルタネイティブの更新があった属性を取得する。
                CDtConflictResultSet updateAlternativeResult = this.getUpdateAlternativeResult();
                // Alternative update flags are added the same way as in the other full resolves.
                conflictResultSet.Merge(updateAlternativeResult);
                // Checked before the merged results are turned into the pending notification
                // event.
                throwExceptionIfCancelTokenOn();

                // 印刷設定の通知情報をマージする
                mergeNotifyChangedInformation(conflictResultSet);

                // The merged set covers the page pass, chapter pass, full resolve, optimization
                // and the two flag passes, but not the device reflection, which notified on its
                // own.
                isConflict = conflictResultSet.IsConflict;
            }
            finally
            {
                // Logs the flag as returned, which is false if the body threw.
                CDtDefines.LOGGER.LogFunctionEnd("CDtConflictWorker.ResolveConflictResetAllSettings", "Return = {0}", isConflict);
            }
            // True means the reset produced conflicts for the caller to apply or show.
            return isConflict;
        }

        /// <summary>
        /// 印刷設定すべてのコンフリクトを解消する。（IWD読込時専用処理）
        /// </summary>
        /// <param name="i_alternativeHandler">解消結果判定用オルタナティブハンドラ</param>
        /// <returns>コンフリクトを解消した結果：true</returns>
        public bool ResolveConflictIwdAllSettings(CDtAlternativeHandler i_alternativeHandler)
        {
            // Stays false if an exception escapes.
            bool isConflict = false;
            try
            {
                // This path runs when an iwd file is read.
                CDtDefines.LOGGER.LogFunctionStart("CDtConflictWorker.ResolveConflictIwdAllSettings", null);
                // The handler is needed both for the snapshot below and for every resolve, so it
                // is checked first.
                if (null == m_printSettingsHandler)
                {
                    throw new InvalidOperationException("m_printSettingsHandlerがnull.");
                }
                // This handler, not the one given to the constructor, supplies the hole punch
                // candidates during rounding.
                if (null == i_alternativeHandler)
                {
                    throw new ArgumentNullException("i_alternativeHandler");
                }
                // Checked before the snapshot and any change to the settings.
                throwExceptionIfCancelTokenOn();

                // Gathers every pass. The clone taken next keeps the settings as loaded, before
                // the orientation flip and full resolve change them, so hole punch rounding can
                // see the value the file asked for.
                CDtConflictResultSet conflictResultSet = new CDtConflictResultSet();

                // 現在の印刷設定を保持しておく
                IDtPrintSettings currentDocumentPrintSettings = m_printSettingsHandler.GetDocumentPrintSettings().Clone();

                // 印刷モードの変更に伴い給紙方向を変更する
                this.setPaperOrientByChangedPrintMode();

                // コンフリクトを解消する。
                CDtConflictResultSet resolveStapleResultSet = this.resolveConflictAllSettings(DtConflictMode.Normal);
                // Unlike ResolveConflictAllSettings, the print-mode orientation flip ran
                // regardless of template use, and no orientation optimization follows.
                conflictResultSet.Merge(resolveStapleResultSet);
                // Checked between the full resolve and the hole punch rounding.
                throwExceptionIfCancelTokenOn();

                // ホールパンチの値丸め処理
                CDtConflictResultSet resolveHolePunchResultSet = this.roundIwdHolePunch(i_alternativeHandler, currentDocumentPrintSettings);
                // The rounding may set a hole punch value and resolve the document again. When no
                // rounding applies, an empty set is merged.
                conflictResultSet.Merge(resolveHolePunchResultSet);
                // Checked after rounding and before the read-only flag passes.
                throwExceptionIfCancelTokenOn();

                // 一選択肢のみの属性を取得する。
                CDtConflictResultSet usableAttributeResult = this.getUsableAttributeResult();
                // Usability flags come after rounding, so they reflect the rounded hole punch
                // value.
                conflictResultSet.Merge(usableAttributeResult);
                // Checked between the usability pass and the alternative pass.
                throwExceptionIfCancelTokenOn();

                // アルタネイティブの更新があった属性を取得する。
                CDtConflictResultSet updateAlternativeResult = this.getUpdateAlternativeResult();
                // Alternative update flags are added as in the other full resolves.
                conflictResultSet.Merge(updateAlternativeResult);
                // Checked before the results are merged into the pending event.
                throwExceptionIfCancelTokenOn();

                // 印刷設定の通知情報をマージする
                mergeNotifyChangedInformation(conflictResultSet);
                // Checked again after the merge.
                throwExceptionIfCancelTokenOn();

                // The result covers the full resolve, the rounding and both flag passes.
                isConflict = conflictResultSet.IsConflict;
            }
            finally
            {
                // Logs the flag as returned, which is false if the body threw.
                CDtDefines.LOGGER.LogFunctionEnd("CDtConflictWorker.ResolveConflictIwdAllSettings", "Return = {0}", isConflict);
            }
            // True means the loaded file needed changes.
            return isConflict;
        }

        /// <summary>
        /// 出力印刷時に一括でコンフリクト解消を行う。
        /// </summary>
        /// <returns>コンフリクト解消結果セット</returns>
        public CDtConflictResultSet ResolveConflictOutputPrint()
        {
            // Returned to the caller. It stays null if an exception escapes before the full
            // resolve finishes.
            CDtConflictResultSet conflictResultSet = null;
            try
            {
                // Used when printing output; unlike the boolean entry points, the caller gets the
                // whole result set.
                CDtDefines.LOGGER.LogFunctionStart("CDtConflictWorker.ResolveConflictOutputPrint", null);
                // Checked before the accessor is initialized for the output-print resolve.
                if (null == m_printSettingsHandler)
                {
                    throw new InvalidOperationException("m_printSettingsHandlerがnull.");
                }
                // Checked before the full resolve starts.
                throwExceptionIfCancelTokenOn();

                // コンフリクトを解消する。
                conflictResultSet = this.resolveConflictAllSettings(DtConflictMode.OutputPrint);
                // OutputPrint mode goes to the accessor instead of Normal. Neither the print-mode
                // orientation flip nor the orientation optimization runs on this path.
                throwExceptionIfCancelTokenOn();

                // 1択属性のコンフリクトを解消する
                CDtConflictResultSet usableAttributeResult = this.getUsableAttributeResult();
                // Adds usability flags; they change no values.
                conflictResultSet.Merge(usableAttributeResult);

                // アルタネイティブの更新があった属性を取得する。
                CDtConflictResultSet updateAlternativeResult = this.getUpdateAlternativeResult();
                // Adds alternative update flags; they change no values.
                conflictResultSet.Merge(updateAlternativeResult);
                // Checked before the results are merged into the pending event.
                throwExceptionIfCancelTokenOn();

                // 印刷設定の通知情報をマージする
                mergeNotifyChangedInformation(conflictResultSet);
            }
            finally
            {
                // Logs the result set as returned, null if the body threw.
                CDtDefines.LOGGER.LogFunctionEnd("CDtConflictWorker.ResolveConflictOutputPrint", "Return = {0}", conflictResultSet);
            }
            // The caller gets the full set. Its notifications are also waiting in the pending
            // event.
            return conflictResultSet;
        }

        /// <summary>
        /// 変更されたドキュメント／チャプター／ページだけコンフリクトを解消する。
        /// </summary>
        /// <returns>コンフリクトを解消した結果：true</returns>
        public bool ResolveConflictOnlyChangedSettings()
        {
            // Stays false if an exception escapes.
            bool isConflict = false;
            try
            {
                // Also called from inside this class after ApplyConflictResolutionResult and each
                // device reflection step writes a value.
                CDtDefines.LOGGER.LogFunctionStart("CDtConflictWorker.ResolveConflictOnlyChangedSettings", null);
                // The history read below comes from the handler, so it is checked first.
                if (null == m_printSettingsHandler)
                {
                    throw new InvalidOperationException("m_printSettingsHandlerがnull.");
                }
                // Checked before the history is read.
                throwExceptionIfCancelTokenOn();

                // 印刷設定の状態により解消の結果
                CDtConflictResultSet conflictResultSet = new CDtConflictResultSet();
                // Only one level is resolved per call, in the order document, then chapter, then
                // page. If the document history has any change, chapter and page changes wait for
                // a later call. With no recorded change at all, the new empty set is passed on
                // unchanged.
                if (0 < PrintSettingsHistory.GetDocumentLatestChangedValues().Count)
                {
                    // Document changes may affect chapter and page values as well, since that
                    // resolve is given every level's structure.
                    conflictResultSet = this.resolveConflictInDocumentOnlyChangedSettings();
                }
                else if (0 < PrintSettingsHistory.ChangeChapterIndexList.Count)
                {
                    // Resolves each changed chapter in turn.
                    conflictResultSet = this.resolveConflictInChapterOnlyChangedSettings();
                }
                else if (0 < PrintSettingsHistory.ChangePageIndexList.Count)
                {
                    // Reached only when neither document nor chapter history has changes.
                    conflictResultSet = this.resolveConflictInPageOnlyChangedSettings();
                }
                // Checked after the one level is resolved.
                throwExceptionIfCancelTokenOn();

                // 印刷設定の通知情報をマージする
                mergeNotifyChangedInformation(conflictResultSet);
                // Checked after the notifications are merged.
                throwExceptionIfCancelTokenOn();

                // The flag comes only from the level that was resolved.
                isConflict = conflictResultSet.IsConflict;
            }
            finally
            {
                // Logs the flag as returned, which is false if the body threw.
                CDtDefines.LOGGER.LogFunctionEnd("CDtConflictWorker.ResolveConflictOnlyChangedSettings", "Return = {0}", isConflict);
            }
            // True means the resolved level had conflicts.
            return isConflict;
        }

        /// <summary>
        /// チャプターの印刷設定が変更された場合、コンフリクトを解消する。
        /// </summary>
        /// <param name="i_chapterIndex">チャプターのインデックス</param>
        /// <returns>コンフリクトを解消した結果：true</returns>
        public CDtConflictResultSet.CDtPrintSettingsConflictResult ResolveConflictInChapterOnlyChangedSettings(Int32 i_chapterIndex)
        {
            // An empty result is returned when the chapter has no recorded change or the resolve
            // finds no conflict.
            CDtConflictResultSet.CDtPrintSettingsConflictResult chapterResult = new CDtConflictResultSet.CDtPrintSettingsConflictResult();
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtConflictWorker.ResolveConflictInChapterOnlyChangedSettings", "Return = {0}", i_chapterIndex);
                // Negative indexes are rejected before any work.
                if (0 > i_chapterIndex)
                {
                    throw new ArgumentOutOfRangeException("i_chapterIndex");
                }
                // The history and settings read below come from the handler.
                if (null == m_printSettingsHandler)
                {
                    throw new InvalidOperationException("m_printSettingsHandlerがnull.");
                }
                // Checked before the chapter history is read.
                throwExceptionIfCancelTokenOn();

                // Latest recorded changes for this chapter. Nothing is resolved when the list is
                // empty.
                IList<CDtBeforeAfterAttributeValue> chapterHistoryPrintSettings = PrintSettingsHistory.GetChapterLatestChangedValues(i_chapterIndex);
                if (0 < chapterHistoryPrintSettings.Count())
                {
                    // The document structure is passed next to the chapter's so the resolve sees
                    // both levels.
                    CDtStructure documentSettings = getDocumentSettings();

                    // Holds the chapter's before and current settings and the size of its first
                    // page.
                    CDtStructure chapterSettings = getChapterSettings(i_chapterIndex);

                    // コンフリクト解消のインスタンスを生成する
                    m_conflictAccessoer.InitializeSettings(m_binderFile.CurrentDevice, m_binderLibrarySettings.CustomPaperMode, m_binderFile.GetPrintMode(), m_cancelToken);

                    // コンフリクトを解消する。
                    CDtConflictResultSet conflictResultSet = m_conflictAccessoer.ResolveConflictInChapterOnlyChangedSettings(i_chapterIndex,
                        chapterHistoryPrintSettings, DtConflictMode.Normal, documentSettings, chapterSettings);

                    // Results are applied and the history bookmarked only on conflict. The
                    // notifications are merged either way, so IsValid and alternative flags still
                    // reach the pending event.
                    if (conflictResultSet.IsConflict)
                    {
                        // 結果を反映する。
                        applyResolveConflictPrintSettingsResult(conflictResultSet);
                        // This chapter's entry is taken from the accessor's result as the value
                        // returned to the caller.
                        chapterResult = conflictResultSet.Chapters[i_chapterIndex];

                        // Bookmarked only after the result was written back, and only on conflict.
                        PrintSettingsHistory.SetBookmark();
                    }
                    // Checked before the notifications are merged.
                    throwExceptionIfCancelTokenOn();
                    // Merges into the pending event whether or not there was a conflict.
                    mergeNotifyChangedInformation(conflictResultSet);
                }
            }
            finally
            {
                // Logs the entry returned, empty if nothing conflicted.
                CDtDefines.LOGGER.LogFunctionEnd("CDtConflictWorker.ResolveConflictInChapterOnlyChangedSettings", "Return = {0}", chapterResult);
            }
            // Only this chapter's entry is returned; other levels reach the caller through the
            // pending event.
            return chapterResult;
        }

        /// <summary>
        /// ページの印刷設定が変更された場合、コンフリクトを解消する。
        /// </summary>
        /// <param name="i_pageIndex">ページのインデックス</param>
        public CDtConflictResultSet.CDtPrintSettingsConflictResult ResolveConflictInPageOnlyChangedSettings(Int32 i_pageIndex)
        {
            // An empty result is returned when the page has no recorded change or the resolve
            // finds no conflict.
            CDtConflictResultSet.CDtPrintSettingsConflictResult pageResult = new CDtConflictResultSet.CDtPrintSettingsConflictResult();
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtConflictWorker.ResolveConflictInChapterOnlyChangedSettings", "Return = {0}", i_pageIndex);
                // Negative indexes are rejected before any work.
                if (0 > i_pageIndex)
                {
                    throw new ArgumentOutOfRangeException("i_pageIndex");
                }
                // The history and settings read below come from the handler.
                if (null == m_printSettingsHandler)
                {
                    throw new InvalidOperationException("m_printSettingsHandlerがnull.");
                }
                // Checked before the page history is read.
                throwExceptionIfCancelTokenOn();

                // Latest recorded changes for this page. Nothing is resolved when the list is
                // empty.
                IList<CDtBeforeAfterAttributeValue> pageHistoryPrintSettings = PrintSettingsHistory.GetPageLatestChangedValues(i_pageIndex);
                if (0 < pageHistoryPrintSettings.Count())
                {
                    // The document structure gives the resolve the document level alongside this
                    // page.
                    CDtStructure documentSettings = getDocumentSettings();

                    // Holds the page's before and current settings and the page's own size.
                    CDtStructure pageSettings = getPageSettings(i_pageIndex);

                    // コンフリクト解消のインスタンスを生成する
                    m_conflictAccessoer.InitializeSettings(m_binderFile.CurrentDevice, m_binderLibrarySettings.CustomPaperMode, m_binderFile.GetPrintMode(), m_cancelToken);

                    // コンフリクトを解消する。
                    CDtConflictResultSet conflictResultSet = m_conflictAccessoer.ResolveConflictInPageOnlyChangedSettings(i_pageIndex,
                        pageHistoryPrintSettings, DtConflictMode.Normal, documentSettings, pageSettings);
                    // As for chapters, results are applied and bookmarked only on conflict.
                    if (conflictResultSet.IsConflict)
                    {
                        // 結果を反映する。
                        applyResolveConflictPrintSettingsResult(conflictResultSet);
                        // This page's entry is taken from the accessor's result as the value
                        // returned to the caller.
                        pageResult = conflictResultSet.Pages[i_pageIndex];

                        // Bookmarked only after the result was written back, and only on conflict.
                        PrintSettingsHistory.SetBookmark();
                    }
                    // Checked before the notifications are merged.
                    throwExceptionIfCancelTokenOn();
                    // The notifications are merged even when nothing conflicted.
                    mergeNotifyChangedInformation(conflictResultSet);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtConflictWorker.ResolveConflictInChapterOnlyChangedSettings", "Return = {0}", pageResult);
            }
            // Only this page's entry is returned; other levels reach the caller through the
            // pending event.
            return pageResult;
        }

        /// <summary>
        /// プリンターとテンプレート名を指定して、印刷テンプレートのキャッシュを取得する。
        /// </summary>
        /// <param name="i_printerName">プリンター名</param>
        /// <param name="i_templateName">テンプレート名</param>
        /// <returns>コンフリクト結果</returns>
        public static CDtConflictResultSet.CDtPrintSettingsConflictResult GetPrintTemplateCache(String i_printerName, String i_templateName)
        {
            // Static, so the method name for logging is built from the class-name constant instead
            // of an instance.
            String methodName = CDtConflictWorker.LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("GetPrintTemplateCache");
            CDtConflictResultSet.CDtPrintSettingsConflictResult result = null;
            try
            {
                // Logs both key parts, printer and template name.
                CDtDefines.LOGGER.LogFunctionStart(methodName, "Argument1 = {0} : Argument2 = {1}", i_printerName, i_templateName);
                // A cached result is returned when one exists for the printer and template pair.
                // Otherwise the accessor loads it. Whether that load also fills the cache is up to
                // the accessor.
                if (CDtResolveConflictAccessor.ExistsPrintTemplateCache(i_printerName, i_templateName))
                {
                    result = CDtResolveConflictAccessor.GetPrintTemplateCache(i_printerName, i_templateName);
                }
                else
                {
                    result = CDtResolveConflictAccessor.LoadPrintTemplateConflictResult(i_printerName, i_templateName);
                }
            }
            finally
            {
                // Logs the result, null if the body threw.
                CDtDefines.LOGGER.LogFunctionEnd(methodName, "Return = {0}", result);
            }
            // The cached or freshly loaded template result.
            return result;
        }

        /// <summary>
        /// プリンターとテンプレート名を指定して、印刷テンプレートのキャッシュを設定する。
        /// </summary>
        /// <param name="i_printerName">プリンター名</param>
        /// <param name="i_templateName">テンプレート名</param>
        /// <param name="i_conflictResult">コンフリクト結果</param>
        public static void SetPrintTemplateCache(String i_printerName, String i_templateName, CDtConflictResultSet.CDtPrintSettingsConflictResult i_conflictResult)
        {
            // Static, so the method name for logging is built from the class-name constant.
            String methodName = CDtConflictWorker.LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("SetPrintTemplateCache");
            try
            {
                // The start entry logs only a placeholder for the result object. Its full value
                // goes to the information log.
                CDtDefines.LOGGER.LogFunctionStart(methodName, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_printerName, i_templateName, "i_conflictResult");
                CDtDefines.LOGGER.LogInformation(methodName + " : Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_printerName, i_templateName, i_conflictResult);
                // Stores under the printer and template pair, so a later GetPrintTemplateCache for
                // the same pair finds it.
                CDtResolveConflictAccessor.SetPrintTemplateCache(i_printerName, i_templateName, i_conflictResult);
            }
            finally
            {
                // End is logged even if storing throws.
                CDtDefines.LOGGER.LogFunctionEnd(methodName);
            }
        }

        /// <summary>
        /// 印刷テンプレートに含まれる印刷設定情報から、コンフリクトを解消する。
        /// </summary>
        /// <param name="i_templatePrintSettings">印刷テンプレート内の印刷設定</param>
        /// <param name="i_isPresetTemplate">プリセットテンプレートかどうか</param>
        /// <returns>コンフリクト解消の結果</returns>
        public CDtConflictResultSet.CDtPrintSettingsConflictResult ResolveConflictPrintTemplate(IDtPrintSettings i_templatePrintSettings, bool i_isPresetTemplate)
        {
            // Stays null if an exception escapes.
            CDtConflictResultSet.CDtPrintSettingsConflictResult result = null;
            try
            {
                // The start entry names the settings argument instead of printing it. Its value
                // goes to the information log.
                CDtDefines.LOGGER.LogFunctionStart("CDtConflictWorker.ResolveConflictPrintTemplate", "Argument1 = {0} : Argument2 = {1}", "i_templatePrintSettings", i_isPresetTemplate);
                // Logs the template settings and the preset flag.
                CDtDefines.LOGGER.LogInformation("CDtConflictWorker.ResolveConflictPrintTemplate : Argument1 = {0} : Argument2 = {1}", i_templatePrintSettings, i_isPresetTemplate);
                // The template settings are checked before the accessor is initialized.
                if (null == i_templatePrintSettings)
                {
                    throw new ArgumentNullException("i_templatePrintSettings");
                }

                // コンフリクト解消のインスタンスを生成する。
                m_conflictAccessoer.InitializeSettings(m_binderFile.CurrentDevice, m_binderLibrarySettings.CustomPaperMode, m_binderFile.GetPrintMode(), m_cancelToken);

                // 印刷テンプレートの印刷設定を解消用のデータで用意する。
                IDtPrintSettings beforeSettings = i_templatePrintSettings.Clone();
                // The template is cloned and the clone used as both before and current settings
                // with no page size. The empty chapter and page dictionaries passed below mean
                // only the document level is resolved.
                CDtStructure templatePropertyList = new CDtStructure(beforeSettings, beforeSettings, null);
                // Checked before the template resolve.
                throwExceptionIfCancelTokenOn();

                // 印刷テンプレートの印刷設定のコンフリクトを解消する。
                CDtConflictResultSet resultSet = m_conflictAccessoer.ResolveConflictAllSettings(DtConflictMode.Normal, templatePropertyList, new Dictionary<Int32, CDtStructure>(), new Dictionary<Int32, CDtStructure>());
                // Nothing is written to the document: this result is never passed to
                // applyResolveConflictPrintSettingsResult, and the history is not bookmarked.
                throwExceptionIfCancelTokenOn();
                // Only document-level entries are kept, minus the ignore and skip lists worked out
                // from the original template settings.
                result = createTemplateResolveConflictResult(resultSet.Document.ConflictResultSet, i_templatePrintSettings, i_isPresetTemplate);
            }
            finally
            {
                // Logs the full result, which the end entry below only names by type.
                CDtDefines.LOGGER.LogInformation("CDtConflictWorker.ResolveConflictPrintTemplate : Return = {0}", result);
                // The end entry names the result type, not the value.
                CDtDefines.LOGGER.LogFunctionEnd("CDtConflictWorker.ResolveConflictPrintTemplate", "Return = {0}", "CDtPrintSettingsConflictResult");
            }
            // The filtered document-level result, or null if the body threw.
            return result;
        }

        /// <summary>
        /// 印刷テンプレート及びビンダーライブラリをインポートした時に
        /// ドキュメントが持つ印刷設定のコンフリクトを解消する。
        /// </summary>
        /// <param name="i_isPresetTemplate">プリセットテンプレートかどうか</param>
        /// <returns>コンフリクト解消の結果</returns>
        public CDtConflictResultSet ResolveConflictPrintTemplateByImport(bool i_isPresetTemplate)
        {
            // Stays null if an exception escapes.
            CDtConflictResultSet resultSet = null;
            try
            {
                // Used when a print template or binder library is imported.
                CDtDefines.LOGGER.LogFunctionStart("CDtConflictWorker.ResolveConflictPrintTemplateByImport", null);
                // The handler's history and settings are both used below.
                if (null == m_printSettingsHandler)
                {
                    throw new InvalidOperationException("m_printSettingsHandlerがnull.");
                }
                // Checked before the history is cleared.
                throwExceptionIfCancelTokenOn();

                // 変更履歴を残さないために、変更履歴をクリアする。
                m_printSettingsHandler.HistoryPrintSettings.Clear();

                // ドキュメントの印刷設定を解消する。
                resultSet = this.resolveConflictAllSettings(DtConflictMode.Normal);

                // Because the history was cleared first, the before settings built by the full
                // resolve equal the current ones. The resolve therefore checks the imported values
                // as they are, with nothing treated as a pending edit.
                CDtConflictResultSet.CDtPrintSettingsConflictResult result = null;
                // The ignore and skip lists come from the document's settings after the resolve
                // has written back.
                result = createTemplateResolveConflictResult(resultSet.Document.ConflictResultSet, m_printSettingsHandler.GetDocumentPrintSettings(), i_isPresetTemplate);
                // The document entry is replaced by the filtered template view. Chapter and page
                // entries stay as the full resolve produced them.
                resultSet.Document = result;
            }
            finally
            {
                // Logs the result set, null if the body threw.
                CDtDefines.LOGGER.LogFunctionEnd("CDtConflictWorker.ResolveConflictPrintTemplateByImport", "Return = {0}", resultSet);
            }
            // Returned without being merged into the pending event on this path.
            return resultSet;
        }

        /// <summary>
        /// 給紙方向リサイクル最適化のコンフリクトを解消する。
        /// </summary>
        public void ResolveConflictPaperOrientOptimization()
        {
            // Public wrapper that adds the handler check and the notification merge around the
            // private optimization.
            try
            {
                // Start and end are logged around the optimization.
                CDtDefines.LOGGER.LogFunctionStart("CDtConflictWorker.ResolveConflictPaperOrientOptimization", null);
                // The optimization reads and writes document values through the handler.
                if (null == m_printSettingsHandler)
                {
                    throw new InvalidOperationException("m_printSettingsHandlerがnull.");
                }
                // Checked before the optimization starts.
                throwExceptionIfCancelTokenOn();

                // 給紙方向リサイクル最適化処理を行う。
                CDtConflictResultSet conflictResultSet = resolveConflictPaperOrientOptimization();
                // The optimization's own results are not returned. The caller gets them through
                // the pending event via ApplyConflictResolutionResult.
                throwExceptionIfCancelTokenOn();

                // 印刷設定の通知情報をマージする
                mergeNotifyChangedInformation(conflictResultSet);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtConflictWorker.ResolveConflictPaperOrientOptimization");
            }
        }

        /// <summary>
        /// ドキュメント属性が現在の状態で使用可能であるかを判定するメソッドを取得する。
        /// </summary>
        /// <returns>判定するメソッド</returns>
        public IDictionary<DtAttribute, Boolean> GetUsableDocumentAttributes()
        {
            // Stays null if an exception escapes.
            IDictionary<DtAttribute, Boolean> result = null;
            try
            {
                // Start of the document-level usability check.
                CDtDefines.LOGGER.LogFunctionStart("CDtConflictWorker.GetUsableDocumentAttributes", null);
                // The handler supplies the document settings checked below.
                if (null == m_printSettingsHandler)
                {
                    throw new InvalidOperationException("m_printSettingsHandlerがnull.");
                }

                // コンフリクト解消のインスタンスを生成する
                m_conflictAccessoer.InitializeSettings(m_binderFile.CurrentDevice, m_binderLibrarySettings.CustomPaperMode, m_binderFile.GetPrintMode(), m_cancelToken);

                // 判定メソッドのセットする。
                result = m_conflictAccessoer.GetUsableDocumentAttributes(m_printSettingsHandler.GetDocumentPrintSettings() as IDtPrintSettings);
            }
            finally
            {
                // Logs the table type name, not its contents.
                CDtDefines.LOGGER.LogFunctionEnd("CDtConflictWorker.GetUsableDocumentAttributes", "Return = {0}", "Dictionary<DtAttribute, Boolean>");
            }
            // Maps each document attribute to whether it can be used now.
            return result;
        }

        /// <summary>
        /// チャプター属性が現在の状態で使用可能であるかを判定するメソッドを取得する。
        /// </summary>
        /// <param name="i_chapterIndex">指定されたチャプターインデックス</param>
        /// <returns>判定するメソッド</returns>
        public IDictionary<DtAttribute, Boolean> GetUsableChapterAttributes(Int32 i_chapterIndex)
        {
            // Stays null if an exception escapes.
            IDictionary<DtAttribute, Boolean> result = null;
            try
            {
                // Logs the chapter index.
                CDtDefines.LOGGER.LogFunctionStart("CDtConflictWorker.GetUsableChapterAttributes", "Argument1 = {0}", i_chapterIndex);
                // The handler supplies the document settings the chapter check is made against.
                if (null == m_printSettingsHandler)
                {
                    throw new InvalidOperationException("m_printSettingsHandlerがnull.");
                }

                // 判定メソッドのセットする。
                result = this.getUsableChapterAttributes(i_chapterIndex, m_printSettingsHandler.GetDocumentPrintSettings() as CDtPrintSettings);
            }
            finally
            {
                // Logs the table type name, not its contents.
                CDtDefines.LOGGER.LogFunctionEnd("CDtConflictWorker.GetUsableChapterAttributes", "Return = {0}", "Dictionary<DtAttribute, Boolean>");
            }
            // Maps each chapter attribute to whether it can be used now.
            return result;
        }

        /// <summary>
        /// ページ属性が現在の状態で使用可能であるかを判定するメソッドを取得する。
        /// </summary>
        /// <param name="i_pageIndex">指定されたページインデックス</param>
        /// <returns>判定するメソッド</returns>
        public IDictionary<DtAttribute, Boolean> GetUsablePageAttributes(Int32 i_pageIndex)
        {
            // Stays null if an exception escapes.
            IDictionary<DtAttribute, Boolean> result = null;
            try
            {
                // Logs the page index.
                CDtDefines.LOGGER.LogFunctionStart("CDtConflictWorker.GetUsablePageAttributes", "Argument1 = {0}", i_pageIndex);
                // The handler supplies the document settings the page check is made against.
                if (null == m_printSettingsHandler)
                {
                    throw new InvalidOperationException("m_printSettingsHandlerがnull.");
                }

                // 判定メソッドのセットする。
                result = this.getUsablePageAttributes(i_pageIndex, m_printSettingsHandler.GetDocumentPrintSettings() as CDtPrintSettings);
            }
            finally
            {
                // Logs the table type name, not its contents.
                CDtDefines.LOGGER.LogFunctionEnd("CDtConflictWorker.GetUsablePageAttributes", "Return = {0}", "Dictionary<DtAttribute, Boolean>");
            }
            // Maps each page attribute to whether it can be used now.
            return result;
        }

        /// <summary>
        /// 印刷設定のすべてが取り消しすされた場合の処理を行う。
        /// </summary>
        public void CancelAllPrintSettings()
        {
            // Called when every print setting edit is cancelled.
            try
            {
                // End is logged in the finally block even if the cancel throws.
                CDtDefines.LOGGER.LogFunctionStart("CDtConflictWorker.CancelAllPrintSettings", null);
                // The cancel itself runs on the handler.
                if (null == m_printSettingsHandler)
                {
                    throw new InvalidOperationException("m_printSettingsHandlerがnull.");
                }
                // ドキュメントの通知情報
                m_changeEventArgs = new CDtChangeIwbEventArgs();
                // The pending event was just replaced, dropping notifications gathered so far,
                // before the handler's own cancel runs.
                m_printSettingsHandler.CancelAllPrintSettings();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtConflictWorker.CancelAllPrintSettings", null);
            }
        }

        /// <summary>
        /// コンフリクト解消のインスタンスが持つ結果を反映する。
        /// </summary>
        /// <returns>ドキュメントの変更結果</returns>
        public CDtChangeIwbEventArgs ApplyConflictResolutionResult()
        {
            // Stays null if an exception escapes, and the pending event is then not reset.
            CDtChangeIwbEventArgs result = null;
            try
            {
                // Start of applying resolved settings to the document.
                CDtDefines.LOGGER.LogFunctionStart("CDtConflictWorker.ApplyConflictResolutionResult ", null);

                // Every step below reads or writes through the handler.
                if (null == m_printSettingsHandler)
                {
                    throw new InvalidOperationException("m_printSettingsHandlerがnull.");
                }

                // ドキュメントのカラーモードが白黒で、チャプター又はページにカラーモードが設定されている場合は、
                // ドキュメントのカラーモードを変更する。
                if ((DtColorMode)m_printSettingsHandler.GetDocumentValue(DtAttribute.ColorMode) == DtColorMode.Monochrome)
                {
                    // Set when any chapter or page has its own color mode. A non-null override at
                    // either level moves the document out of Monochrome.
                    bool has2ToneColorPage = false;
                    // チャプター属性にカラーモードが設定されているか確認する

                    if (!has2ToneColorPage)
                    {
                        // The chapter count is read once at loop start. The first chapter with a
                        // non-null color mode ends the scan.
                        for (int chapterIndex = 0, chapterCount = m_printSettingsHandler.EditDocumentCache.GetChapterCount(); chapterIndex < chapterCount; chapterIndex++)
                        {
                            // Any non-null chapter value counts, whatever its color.
                            if (null != m_printSettingsHandler.GetChapterValue(chapterIndex, DtAttribute.ColorMode))
                            {
                                // The page scan below is then skipped.
                                has2ToneColorPage = true;
                                // Stops at the first override found.
                                break;
                            }
                        }
                    }
                    // ページ属性にカラーモードが設定されているか確認する
                    if (!has2ToneColorPage)
                    {
                        // Pages are scanned only if no chapter had an override. Example: with no
                        // chapter override and only page 5 set, the scan stops at index 5.
                        for (int pageIndex = 0, pageCount = m_printSettingsHandler.EditDocumentCache.GetTotalPageCount(); pageIndex < pageCount; pageIndex++)
                        {
                            // Any non-null page value counts.
                            if (null != m_printSettingsHandler.GetPageValue(pageIndex, DtAttribute.ColorMode))
                            {
                                // Marks that an override exists at page level.
                                has2ToneColorPage = true;
                                // Stops at the first override found.
                                break;
                            }
                        }
                    }
                    // Switches the document to Color, then runs a changed-only resolve, so
                    // dependent settings are reconciled and their notifications join the pending
                    // event before it is returned.
                    if (has2ToneColorPage)
                    {
                        // チャプター又はページにカラーモードが設定されている場合、ドキュメント属性のカラーモードを変更する
                        m_printSettingsHandler.SetDocumentValue(DtAttribute.ColorMode, DtColorMode.Color);
                        // 変更された項目のコンフリクトを解消する
                        this.ResolveConflictOnlyChangedSettings();
                    }
                }

                // 印刷設定をドキュメントに反映する。
                m_printSettingsHandler.ApplyPrintSettings();

                // The collected event goes to the caller and a fresh one takes its place, so each
                // notification is handed out once.
                result = m_changeEventArgs;

                // ドキュメントの通知情報をクリアする
                m_changeEventArgs = new CDtChangeIwbEventArgs();
            }
            finally
            {
                // End is logged even if applying throws.
                CDtDefines.LOGGER.LogFunctionEnd("CDtConflictWorker.ApplyConflictResolutionResult ", "Return = {0}", "CDtChangeIwbEventArgs");
            }
            // Notifications collected since the last apply or cancel.
            return result;
        }

        /// <summary>
        /// デバイスの設定を反映する。
        /// </summary>
        public void ReflectDeviceSettings()
        {
            // Applies the current device's own settings to the document.
            try
            {
                // Performance timing is closed in the finally block.
                CDtDefines.LOGGER.LogPerformanceStart("CDtConflictWorker.ReflectDeviceSettings");
                CDtDefines.LOGGER.LogFunctionStart("CDtConflictWorker.ReflectDeviceSettings", null);
                // Checked before the device is read.
                throwExceptionIfCancelTokenOn();

                // カラーモードの設定を反映する。
                reflectColorModeDeviceSettings();
                // The order is color, then print style, then page layout. Each step resolves its
                // own change before the next one reads document values.
                throwExceptionIfCancelTokenOn();

                // 印刷設定情報の設定を反映する。
                reflectPrintStyleDeviceSettings();
                // Checked between print style and page layout.
                throwExceptionIfCancelTokenOn();

                // ページレイアウトの設定を反映する。
                reflectPageLayoutDeviceSettings();
            }
            finally
            {
                // End and timing are logged even on cancel.
                CDtDefines.LOGGER.LogFunctionEnd("CDtConflictWorker.ReflectDeviceSettings");
                CDtDefines.LOGGER.LogPerformanceEnd("CDtConflictWorker.ReflectDeviceSettings");
            }
        }

        /// <summary>
        /// プリンター名を指定して、印刷設定コントロールデータの保存ディレクトリパスを取得する。
        /// </summary>
        /// <param name="i_printerName">プリンター名</param>
        /// <returns>印刷設定コントロールデータの保存ディレクトリパス</returns>
        public static String GetPrinterDirectoryPath(String i_printerName)
        {
            // Static, so the method name for logging is built from the class-name constant.
            String methodName = CDtConflictWorker.LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("GetPrinterDirectoryPath");
            String result = String.Empty;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(methodName, "Argument1 = {0}", i_printerName);
                // Path worked out by the accessor for this printer.
                result = CDtResolveConflictAccessor.GetPrinterDirectoryPath(i_printerName);
            }
            finally
            {
                // Logs the path returned.
                CDtDefines.LOGGER.LogFunctionEnd(methodName, "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// プリンター名を指定して、印刷設定コントロールデータを既にロード済みかどうか判定する。
        /// </summary>
        /// <param name="i_printerName">プリンター名</param>
        /// <returns>ロード済みの場合はTrue</returns>
        public static bool IsLoadedDeviceCache(String i_printerName)
        {
            // Static, so the method name for logging is built from the class-name constant.
            String methodName = CDtConflictWorker.LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("IsLoadedDeviceCache");
            bool result = false;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(methodName, "Argument1 = {0}", i_printerName);
                // Asks the accessor whether this printer's device cache is already loaded.
                result = CDtResolveConflictAccessor.IsLoadedDeviceCache(i_printerName);
            }
            finally
            {
                // Logs the flag returned.
                CDtDefines.LOGGER.LogFunctionEnd(methodName, "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// プリンター名を指定して、印刷設定コントロールデータのキャッシュを取得又は作成し、ドキュメントの印刷設定に設定する。
        /// </summary>
        /// <param name="i_printerName">プリンター名</param>
        /// <returns>印刷設定コントロールデータの作成結果: True=正常終了、False=異常終了→ビンダー印刷設定画面の場合終了確認ダイアログ表示</returns>
        public bool LoadPrintSettingsConflictCache(String i_printerName)
        {
            // Static method name built for logging.
            String methodName = CDtConflictWorker.LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("LoadPrintSettingsConflictCache");
            bool result = false;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(methodName, "Argument1 = {0}", i_printerName);
                // This first check decides between reading the cache and loading. True means
                // cached data exists for the printer.
                result = CDtResolveConflictAccessor.IsLoadPrintSettingsConflictCache(i_printerName);

                CDtPrintSettings dtPrintSettings = null;
                // Cached settings are read without loading again.
                if (result)
                {
                    // キャッシュが存在する場合
                    dtPrintSettings = CDtResolveConflictAccessor.GetPrintSettingsConflictResult(i_printerName);
                }
                else
                {
                    // キャッシュが存在しない場合、印刷設定コントロールデータを読み込んで、最初にキャッシュに設定をする。
                    dtPrintSettings = CDtResolveConflictAccessor.LoadPrintSettingsConflictResult(i_printerName);

                    // キャッシュの存在有無をチェック
                    // 印刷設定コントロールデータ作成処理失敗
                    result = CDtResolveConflictAccessor.IsLoadPrintSettingsConflictCache(i_printerName);
                }

                // When no cache existed, the flag is read again after loading. False there means
                // the load did not create the cache, which the caller treats as failure, yet any
                // settings that came back are still applied here.
                if (null != dtPrintSettings)
                {
                    // スタンプがNullとなるため、Nullにならない様に適切な値を取得して設定
                    CDtStampManager stampInformation = m_printSettingsHandler.GetDocumentValue(DtAttribute.StampSetting) as CDtStampManager;
                    // The document's current stamp manager replaces the loaded stamp value, so
                    // replacing the document settings keeps the stamps it already has.
                    dtPrintSettings.SetValue(DtAttribute.StampSetting, stampInformation);

                    // Replaces all document settings, then applies them to the document at once.
                    // This does not go through the pending change event.
                    m_printSettingsHandler.SetDocumentPrintSettings(dtPrintSettings);
                    // Written to the document before the method returns, so the caller sees the
                    // new settings at once.
                    m_printSettingsHandler.ApplyPrintSettings();
                }

            }
            finally
            {
                // Logs the flag returned, false if the body threw.
                CDtDefines.LOGGER.LogFunctionEnd(methodName, "Return = {0}", result);
            }

            // False can still come with applied settings when the load returned data but left no
            // cache.
            return result;
        }

        /// <summary>
        /// プリンター名を指定して、印刷設定コントロールデータの作成結果を取得する。
        /// </summary>
        /// <param name="i_printerName">プリンター名</param>
        /// <returns>印刷設定コントロールデータの作成結果</returns>
        public static String GetPrintSettingsControlDataCreationResult(String i_printerName)
        {
            // Static method name built for logging.
            String methodName = CDtConflictWorker.LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("GetPrintSettingsControlDataCreationResult");
            String result = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(methodName, "Argument1 = {0}", i_printerName);

                // The accessor's stored creation result for this printer.
                result = CDtResolveConflictAccessor.GetPrintSettingsControlDataCreationResult(i_printerName);
            }
            finally
            {
                // Logs the returned string, then the usual end entry with the type name.
                CDtDefines.LOGGER.LogFunctionEnd(methodName +" : Return = {0}", result);
                CDtDefines.LOGGER.LogFunctionEnd(methodName, "Return = {0}", "String");
            }

            // Null if the body threw before the accessor returned.
            return result;
        }

        /// <summary>
        /// プリンター名と印刷設定コントロールデータ作成の結果を指定して、印刷設定コントロールデータのキャッシュに設定する。
        /// </summary>
        /// <param name="i_printerName">プリンター名</param>
        /// <param name="i_printSettingsControlDataCreationResult">印刷設定コントロールデータの作成結果キャッシュ</param>
        public static void SetPrintSettingsControlDataCreationResult(String i_printerName, String i_printSettingsControlDataCreationResult)
        {
            // Static method name built for logging.
            String methodName = CDtConflictWorker.LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("SetPrintSettingsControlDataCreationResult");
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(methodName, "Argument1 = {0} : Argument2 = {1}", i_printerName, i_printSettingsControlDataCreationResult);
                // Stored under the printer name, so GetPrintSettingsControlDataCreationResult can
                // read it back.
                CDtResolveConflictAccessor.SetPrintSettingsControlDataCreationResult(i_printerName, i_printSettingsControlDataCreationResult);
            }
            finally
            {
                // End is logged even if storing throws.
                CDtDefines.LOGGER.LogFunctionEnd(methodName);
            }
        }


        #region ToStringのオーバーライド
        /// <summary>
        /// このオブジェクトを表す文字列を返す。
        /// </summary>
        /// <returns>このインスタンスを表す文字列</returns>
        public override String ToString()
        {
            // Puts "Base:" in front of the default object text, which is the type name.
            return String.Format(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
        }
        #endregion

        #region Disposeメソッド

        /// <summary>
        /// リソースの破棄を行う補助メソッド
        /// </summary>
        public void Dispose()
        {
            // Disposes through the overload below, logging start and end.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtPrintSettingsHandler.Dispose ", null);
                // Disposing overload, followed by suppressing finalization, as in the standard
                // dispose pattern.
                Dispose(true);
                // Finalization is suppressed after the flag is set.
                GC.SuppressFinalize(this);
            }
            finally
            {
                // End is logged even if disposal throws.
                CDtDefines.LOGGER.LogFunctionEnd("CDtPrintSettingsHandler.Dispose ", null);
            }
        }

        #region リソースの開放処理

        /// <summary>
        /// リソースを開放する
        /// </summary>
        /// <param name="i_disposing">明示的な開放処理であるか</param>
        protected virtual void Dispose(bool i_disposing)
        {
            // Local start and end logging around the flag change.
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtPrintSettingsHandler.Dispose ", "Argument1 = {0}", i_disposing);
                // The only work is setting the flag. A second call finds it already true and does
                // nothing. No field is released, and no other member reads the flag.
                if (false == m_disposed)
                {
                    // Set once and never reset.
                    m_disposed = true;
                }
            }
            finally
            {
                // End is logged in the finally block.
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtPrintSettingsHandler.Dispose ");
            }

        }
        #endregion
        #endregion

        #region プライベートメソッド
        /// <summary>
        /// 印刷テンプレートを使用したことにより、給紙方向リサイクル最適化を行う必要があるかどうかを判断する。
        /// </summary>
        /// <returns>行う：true</returns>
        private bool isMustPaperOrientOptimizationByPrintTemplate()
        {
            // False unless a print template was applied.
            bool isMust = false;
            // Checked before the history is read.
            throwExceptionIfCancelTokenOn();
            // Only template use can require the optimization. Without it the result stays false.
            if (PrintSettingsHistory.IsApplyPrintTemplate)
            {
                // Preset templates and templates flagged for automatic orientation always require
                // it.
                if (true == PrintSettingsHistory.IsPresetPrintTemplate ||
                    true == PrintSettingsHistory.IsAutoPaperOrientPrintTemplate)
                {
                    // プリセットの印刷テンプレートは常にON。
                    isMust = true;
                }
                else
                {
                    // 用紙サイズのカテゴリIDが0ならON。
                    if ((Int32)m_printSettingsHandler.GetDocumentValue(DtAttribute.PaperSize) == 0)
                    {
                        // For other templates, a document paper size category ID of 0 also
                        // requires it.
                        isMust = true;
                    }
                }
            }
            // Read by ResolveConflictAllSettings to decide whether the optimization runs.
            return isMust;
        }

        /// <summary>
        /// コンフリクト解消する。
        /// </summary>
        /// <param name="i_conflictMode">コンフリクト解消のモード。</param>
        /// <returns>コンフリクト解消の結果。</returns>
        private CDtConflictResultSet resolveConflictAllSettings(DtConflictMode i_conflictMode)
        {
            // Stays null if an exception escapes.
            CDtConflictResultSet result = null;
            try
            {
                // Timing is closed in the finally block.
                CDtDefines.LOGGER.LogPerformanceStart("CDtConflictWorker.resolveConflictAllSettings");

                // Checked before any structure is built.
                throwExceptionIfCancelTokenOn();

                // ドキュメントの印刷設定をコンフリクト解消用のデータにする。
                CDtStructure documentStructProperty = getDocumentSettings();

                // チャプターの印刷設定をコンフリクト解消用のデータにする。
                IDictionary<Int32, CDtStructure> chapterStructPropertyList = getChapterSettingsList();

                // ページの印刷設定をコンフリクト解消用のデータにする。
                IDictionary<Int32, CDtStructure> pageStructPropertyList = getPageSettingsList();

                // コンフリクト解消のインスタンスを生成する
                m_conflictAccessoer.InitializeSettings(m_binderFile.CurrentDevice, m_binderLibrarySettings.CustomPaperMode, m_binderFile.GetPrintMode(), m_cancelToken);
                // Structures for the document, every chapter and every page were built first. Each
                // pairs the settings from before the latest recorded changes with the current
                // ones.
                throwExceptionIfCancelTokenOn();

                // コンフリクトを解消する。
                result = m_conflictAccessoer.ResolveConflictAllSettings(i_conflictMode, documentStructProperty, chapterStructPropertyList, pageStructPropertyList);
                // Checked between the accessor's resolve and writing back.
                throwExceptionIfCancelTokenOn();

                // 結果を反映する。
                applyResolveConflictPrintSettingsResult(result);
                // Checked after the results are written back.
                throwExceptionIfCancelTokenOn();

                // Unlike the changed-only paths, results are applied and the history bookmarked
                // every time, even when nothing conflicted.
                PrintSettingsHistory.SetBookmark();
            }
            finally
            {
                // Closes the timing opened at the top.
                CDtDefines.LOGGER.LogPerformanceEnd("CDtConflictWorker.resolveConflictAllSettings");
            }

            // Null only if the body threw.
            return result;
        }

        /// <summary>
        /// ドキュメントの印刷設定が変更された場合、コンフリクトを解消する。
        /// </summary>
        /// <returns>コンフリクト解消の結果。</returns>
        private CDtConflictResultSet resolveConflictInDocumentOnlyChangedSettings()
        {
            // Stays empty when the document history has no changes or the resolve finds no
            // conflict.
            CDtConflictResultSet result = new CDtConflictResultSet();
            try
            {
                // The paper orientation optimization calls this again after each document value it
                // sets.
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtConflictWorker.resolveConflictInDocumentOnlyChangedSettings");
                // Checked before the history is read.
                throwExceptionIfCancelTokenOn();

                // Latest recorded document-level changes. They decide whether anything is
                // resolved.
                IList<CDtBeforeAfterAttributeValue> chapterHistoryPrintSettings = PrintSettingsHistory.GetDocumentLatestChangedValues();

                // With no document change, the empty result is returned and nothing is written.
                if (0 < chapterHistoryPrintSettings.Count)
                {

                    // Document before and current settings plus the document's first page size.
                    CDtStructure documentSettings = getDocumentSettings();

                    // Chapter structures are included so the resolve can return results at that
                    // level too.
                    IDictionary<Int32, CDtStructure> chapterStructPropertyList = getChapterSettingsList();

                    // Page structures are included for the same reason.
                    IDictionary<Int32, CDtStructure> pageStructPropertyList = getPageSettingsList();

                    // コンフリクト解消のインスタンスを生成する
                    m_conflictAccessoer.InitializeSettings(m_binderFile.CurrentDevice, m_binderLibrarySettings.CustomPaperMode, m_binderFile.GetPrintMode(), m_cancelToken);
                    // Checked before the accessor's resolve.
                    throwExceptionIfCancelTokenOn();

                    // コンフリクトを解消する。
                    CDtConflictResultSet conflictResultSet = m_conflictAccessoer.ResolveConflictInDocumentOnlyChangedSettings(
                        chapterHistoryPrintSettings.ToList(),
                        DtConflictMode.Normal,
                        documentSettings,
                        chapterStructPropertyList,
                        pageStructPropertyList);
                    // Checked after the accessor's resolve.
                    throwExceptionIfCancelTokenOn();
                    // Merged into the empty result before applying, so the set returned is the
                    // same set that was written back.
                    if (conflictResultSet.IsConflict)
                    {
                        // Copies the accessor's entries into the result this method returns.
                        result.Merge(conflictResultSet);

                        // 結果を反映する。
                        applyResolveConflictPrintSettingsResult(result);

                        // Bookmarked after each conflicting document resolve. The optimization's
                        // chain of set-and-resolve steps depends on this happening after every
                        // step.
                        PrintSettingsHistory.SetBookmark();
                    }
                }
            }
            finally
            {
                // Logs the result, empty when nothing conflicted.
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtConflictWorker.resolveConflictInDocumentOnlyChangedSettings", "Return = {0}", result);
            }
            // Empty when there was no change or no conflict.
            return result;
        }

        /// <summary>
        /// チャプターの印刷設定が変更された場合、コンフリクトを解消する。
        /// </summary>
        /// <returns>コンフリクト解消の結果。</returns>
        private CDtConflictResultSet resolveConflictInChapterOnlyChangedSettings()
        {
            // Gathers the results of every changed chapter. It is applied once after the loop.
            CDtConflictResultSet result = new CDtConflictResultSet();
            try
            {
                // Start of the pass over changed chapters.
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtConflictWorker.resolveConflictInChapterOnlyChangedSettings");
                // Checked before any structure is built.
                throwExceptionIfCancelTokenOn();

                // The document structure is built once and shared by every chapter resolve in the
                // loop.
                CDtStructure documentSettings = getDocumentSettings();


                // Walks each chapter index recorded as changed.
                foreach (Int32 chapterIndex in PrintSettingsHistory.ChangeChapterIndexList)
                {
                    // 特定操作による処理遅延対策
                    throwExceptionIfCancelTokenOn();

                    // Latest changes recorded for this chapter.
                    IList<CDtBeforeAfterAttributeValue> chapterHistoryPrintSettings = PrintSettingsHistory.GetChapterLatestChangedValues(chapterIndex);
                    // A chapter that still has its own attributes is resolved by the accessor. One
                    // with none left gets a result built from its history instead.
                    if (0 < m_printSettingsHandler.GetChapterAttributeList(chapterIndex).Count)
                    {
                        // Chapter before and current settings plus its first page size.
                        CDtStructure chapterSettings = getChapterSettings(chapterIndex);

                        // コンフリクト解消のインスタンスを生成する。
                        m_conflictAccessoer.InitializeSettings(m_binderFile.CurrentDevice, m_binderLibrarySettings.CustomPaperMode, m_binderFile.GetPrintMode(), m_cancelToken);
                        // 特定操作による処理遅延対策
                        throwExceptionIfCancelTokenOn();

                        // コンフリクトを解消する。
                        CDtConflictResultSet conflictResultSet = m_conflictAccessoer.ResolveConflictInChapterOnlyChangedSettings(chapterIndex,
                            chapterHistoryPrintSettings.ToList(),
                            DtConflictMode.Normal, documentSettings, chapterSettings);
                        // 特定操作による処理遅延対策
                        throwExceptionIfCancelTokenOn();

                        // Only conflicting chapter results are kept.
                        if (conflictResultSet.IsConflict)
                        {
                            // Merged into the combined result for all changed chapters.
                            result.Merge(conflictResultSet);
                        }
                    }
                    else
                    {
                        // Each history entry becomes an attribute result with before and after
                        // copied, IsValid false and no alternative change. Example: a history
                        // entry ColorMode from Color to null gives one entry with those values.
                        CDtConflictResultSet.CDtPrintSettingsConflictResult chapterResult = null;
                        chapterResult = new CDtConflictResultSet.CDtPrintSettingsConflictResult();
                        foreach (CDtBeforeAfterAttributeValue prop in chapterHistoryPrintSettings)
                        {
                            // 特定操作による処理遅延対策
                            throwExceptionIfCancelTokenOn();

                            CDtConflictResultSet.CDtAttributeConflictResult attributeResult = null;
                            attributeResult = new CDtConflictResultSet.CDtAttributeConflictResult();
                            // The attribute, before and after values come straight from the
                            // history entry.
                            attributeResult.AttributeID = prop.AttributeID;
                            attributeResult.BeforeValue = prop.BeforeValue;
                            attributeResult.AfterValue = prop.AfterValue;
                            attributeResult.IsValid = false;
                            attributeResult.IsChangedAlternative = false;
                            // Collects the entries for this chapter.
                            chapterResult.Merge(attributeResult);
                        }
                        // Chaptersにチャプターページのインデックスがkeyに存在しない場合は、新規でキーを登録する。
                        if (result.Chapters.ContainsKey(chapterIndex))
                        {
                            // Merges when the index already has an entry; otherwise the entry is
                            // added.
                            result.Chapters[chapterIndex].Merge(chapterResult);
                        }
                        else
                        {
                            // Entry added under this chapter index.
                            result.Chapters.Add(chapterIndex, chapterResult);
                        }
                    }
                }
                // Checked once after the loop, before anything is written.
                throwExceptionIfCancelTokenOn();
                // Written back and bookmarked once after the loop, and only if the combined result
                // conflicts.
                if (result.IsConflict)
                {
                    applyResolveConflictPrintSettingsResult(result);
                    PrintSettingsHistory.SetBookmark();
                }
            }
            finally
            {
                // Logs the combined result.
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtConflictWorker.resolveConflictInChapterOnlyChangedSettings", "Return = {0}", result);
            }
            // Combined result for every changed chapter.
            return result;
        }

        /// <summary>
        /// ページの印刷設定が変更された場合、コンフリクトを解消する。
        /// </summary>
        /// <returns>コンフリクト解消の結果。</returns>
        private CDtConflictResultSet resolveConflictInPageOnlyChangedSettings()
        {
            // Gathers the results of every changed page. It is applied once after the loop.
            CDtConflictResultSet result = new CDtConflictResultSet();
            try
            {
                // Start of the pass over changed pages.
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtConflictWorker.resolveConflictInPageOnlyChangedSettings");
                // Checked before any structure is built.
                throwExceptionIfCancelTokenOn();

                // The document structure is built once and shared by every page resolve.
                CDtStructure documentSettings = getDocumentSettings();
                // Walks each page index recorded as changed.
                foreach (Int32 pageIndex in PrintSettingsHistory.ChangePageIndexList)
                {
                    // 特定操作による処理遅延対策
                    throwExceptionIfCancelTokenOn();

                    // Latest changes recorded for this page.
                    IList<CDtBeforeAfterAttributeValue> pageHistoryPrintSettings = PrintSettingsHistory.GetPageLatestChangedValues(pageIndex);
                    // A page with attributes of its own is resolved by the accessor. One with none
                    // left gets a result built from its history.
                    if (0 < m_printSettingsHandler.GetPageAttributeList(pageIndex).Count)
                    {
                        // Page before and current settings plus the page's own size.
                        CDtStructure pageSettings = getPageSettings(pageIndex);

                        // コンフリクト解消のインスタンスを生成する
                        m_conflictAccessoer.InitializeSettings(m_binderFile.CurrentDevice, m_binderLibrarySettings.CustomPaperMode, m_binderFile.GetPrintMode(), m_cancelToken);
                        // 特定操作による処理遅延対策
                        throwExceptionIfCancelTokenOn();

                        // コンフリクトを解消する。
                        CDtConflictResultSet conflictResultSet = m_conflictAccessoer.ResolveConflictInPageOnlyChangedSettings(pageIndex,
                            pageHistoryPrintSettings.ToList(),
                            DtConflictMode.Normal, documentSettings, pageSettings);
                        // Only conflicting page results are kept.
                        if (conflictResultSet.IsConflict)
                        {
                            // Merged into the combined result for all changed pages.
                            result.Merge(conflictResultSet);
                        }
                    }
                    else
                    {
                        // Same synthetic entries as for chapters: before and after copied from
                        // history, IsValid false, no alternative change.
                        CDtConflictResultSet.CDtPrintSettingsConflictResult chapterResult = null;
                        chapterResult = new CDtConflictResultSet.CDtPrintSettingsConflictResult();
                        foreach (CDtBeforeAfterAttributeValue prop in pageHistoryPrintSettings)
                        {
                            // 特定操作による処理遅延対策
                            throwExceptionIfCancelTokenOn();

                            CDtConflictResultSet.CDtAttributeConflictResult attributeResult = null;
                            attributeResult = new CDtConflictResultSet.CDtAttributeConflictResult();
                            // The attribute, before and after values come straight from the
                            // history entry.
                            attributeResult.AttributeID = prop.AttributeID;
                            attributeResult.BeforeValue = prop.BeforeValue;
                            attributeResult.AfterValue = prop.AfterValue;
                            attributeResult.IsValid = false;
                            attributeResult.IsChangedAlternative = false;
                            // Collects the entries for this page.
                            chapterResult.Merge(attributeResult);
                        }
                        // Pagesにチャプターページのインデックスがkeyに存在しない場合は、新規でキーを登録する。
                        if (result.Pages.ContainsKey(pageIndex))
                        {
                            // Merges when the index already has an entry; otherwise the entry is
                            // added.
                            result.Pages[pageIndex].Merge(chapterResult);
                        }
                        else
                        {
                            // Entry added under this page index.
                            result.Pages.Add(pageIndex, chapterResult);
                        }
                    }
                }

                // Checked once after the loop, before anything is written.
                throwExceptionIfCancelTokenOn();
                // Written back and bookmarked once, only if the combined result conflicts.
                if (result.IsConflict)
                {
                    applyResolveConflictPrintSettingsResult(result);
                    PrintSettingsHistory.SetBookmark();
                }
            }
            finally
            {
                // Logs the combined result.
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtConflictWorker.resolveConflictInPageOnlyChangedSettings", "Return = {0}", result);
            }
            // Combined result for every changed page.
            return result;
        }

        /// <summary>
        /// 一選択肢のみの属性を取得する。
        /// </summary>
        /// <returns>コンフリクト解消の表結果。</returns>
        private CDtConflictResultSet getUsableAttributeResult()
        {
            // Gathers usability flags for the document, every chapter and every page into one set.
            // The entries carry only AttributeID and IsValid.
            CDtConflictResultSet result = new CDtConflictResultSet();
            // Checked before any table is requested.
            throwExceptionIfCancelTokenOn();

            CDtConflictResultSet.CDtPrintSettingsConflictResult documentResult = null;
            // Goes through the public method, which re-initializes the accessor and throws if the
            // handler is null.
            IDictionary<DtAttribute, Boolean> documentTable = GetUsableDocumentAttributes();
            documentResult = this.getUsableAttributeResult(documentTable);
            // Document flags go into the document entry of the set.
            result.Document.Merge(documentResult);
            // Checked between the document table and the chapter loop.
            throwExceptionIfCancelTokenOn();

            CDtConflictResultSet.CDtPrintSettingsConflictResult chapterResult = null;
            // Chapter and page tables are checked against the edit document's settings from the
            // binder file. The document table above used the handler's document settings.
            CDtPrintSettings documentSettings = m_binderFile.EditDocument.GetDocumentPrintSettings() as CDtPrintSettings;
            // The chapter count comes from the edit document, read once at loop start.
            for (Int32 chapterIndex = 0, chapterCount = m_binderFile.EditDocument.GetChapterCount(); chapterIndex < chapterCount; chapterIndex++)
            {
                // 特定操作による処理遅延対策
                throwExceptionIfCancelTokenOn();

                // The accessor is re-initialized once per chapter inside this call.
                IDictionary<DtAttribute, Boolean> chapterTable = getUsableChapterAttributes(chapterIndex, documentSettings);

                // The table becomes a list of attribute results for this chapter.
                chapterResult = this.getUsableAttributeResult(chapterTable);
                // The set starts empty, so each index is added; a repeated key would be merged
                // instead.
                if (false == result.Chapters.ContainsKey(chapterIndex))
                {
                    result.Chapters.Add(chapterIndex, chapterResult);
                }
                else
                {
                    // Merged into the entry already under this chapter index.
                    result.Chapters[chapterIndex].Merge(chapterResult);
                }
            }
            // Checked between the chapter loop and the page loop.
            throwExceptionIfCancelTokenOn();

            CDtConflictResultSet.CDtPrintSettingsConflictResult pageResult = null;
            // The same edit-document settings are read again for the page loop.
            CDtPrintSettings documentPageSettings = m_binderFile.EditDocument.GetDocumentPrintSettings() as CDtPrintSettings;
            // The page count covers every page of the edit document.
            for (Int32 pageIndex = 0, pageCount = m_binderFile.EditDocument.GetTotalPageCount(); pageIndex < pageCount; pageIndex++)
            {
                // 特定操作による処理遅延対策
                throwExceptionIfCancelTokenOn();

                // The accessor is re-initialized once per page inside this call.
                IDictionary<DtAttribute, Boolean> pageTable = getUsablePageAttributes(pageIndex, documentPageSettings);

                // The table becomes a list of attribute results for this page.
                pageResult = this.getUsableAttributeResult(pageTable);
                // New pages are added; an index already present is merged.
                if (false == result.Pages.ContainsKey(pageIndex))
                {
                    result.Pages.Add(pageIndex, pageResult);
                }
                else
                {
                    // Merged into the entry already under this page index.
                    result.Pages[pageIndex].Merge(pageResult);
                }
            }
            // Flags for every level, with no values changed.
            return result;
        }

        /// <summary>
        /// チャプター属性が現在の状態で使用可能であるかを表で取得する。
        /// </summary>
        /// <param name="i_chapterIndex">指定されたチャプターインデックス</param>
        /// <param name="i_documentPrintSetting">指定されたドキュメントの印刷設定</param>
        /// <returns>判定表</returns>
        private IDictionary<DtAttribute, Boolean> getUsableChapterAttributes(Int32 i_chapterIndex, CDtPrintSettings i_documentPrintSetting)
        {
            // Stays null if an exception escapes.
            IDictionary<DtAttribute, Boolean> result = null;
            try
            {
                // Logs the chapter index and only the type name of the settings.
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtConflictWorker.getUsableChapterAttributes", "Argument1 = {0} : Argument2 = {1}", i_chapterIndex, "CDtPrintSettings");

                // コンフリクト解消のインスタンスを生成する
                m_conflictAccessoer.InitializeSettings(m_binderFile.CurrentDevice, m_binderLibrarySettings.CustomPaperMode, m_binderFile.GetPrintMode(), m_cancelToken);

                // 判定メソッドのセットする。
                result = m_conflictAccessoer.GetUsableChapterAttributes(i_documentPrintSetting, m_binderFile.EditDocument.GetChapterPrintSettings(i_chapterIndex));
            }
            finally
            {
                // Logs the table type name, not its contents.
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtConflictWorker.getUsableChapterAttributes", "Return = {0}", "Dictionary<DtAttribute, Boolean>");
            }
            // Usability table for the chapter.
            return result;
        }

        /// <summary>
        /// ページ属性が現在の状態で使用可能であるかを表で取得する。
        /// </summary>
        /// <param name="i_pageIndex">指定されたページインデックス</param>
        /// <param name="i_documentPrintSetting">指定されたドキュメントの印刷設定</param>
        /// <returns>判定表</returns>
        private IDictionary<DtAttribute, Boolean> getUsablePageAttributes(Int32 i_pageIndex, CDtPrintSettings i_documentPrintSetting)
        {
            // Stays null if an exception escapes.
            IDictionary<DtAttribute, Boolean> result = null;
            try
            {
                // Logs the page index.
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtConflictWorker.getUsablePageAttributes", "Argument1 = {0}", i_pageIndex);

                // コンフリクト解消のインスタンスを生成する
                m_conflictAccessoer.InitializeSettings(m_binderFile.CurrentDevice, m_binderLibrarySettings.CustomPaperMode, m_binderFile.GetPrintMode(), m_cancelToken);

                // 判定メソッドのセットする。
                result = m_conflictAccessoer.GetUsablePageAttributes(i_documentPrintSetting, m_binderFile.EditDocument.GetPagePrintSettings(i_pageIndex));
            }
            finally
            {
                // Logs the table type name, not its contents.
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtConflictWorker.getUsablePageAttributes", "Return = {0}", "Dictionary<DtAttribute, Boolean>");
            }
            // Usability table for the page.
            return result;
        }

        /// <summary>
        /// 一択属性結果リストを取得する。
        /// </summary>
        /// <returns>属性結果リスト</returns>
        private CDtConflictResultSet.CDtPrintSettingsConflictResult getUsableAttributeResult(IDictionary<DtAttribute, Boolean> i_usableTable)
        {
            // Built fresh on each call.
            CDtConflictResultSet.CDtPrintSettingsConflictResult result = null;

            // Checked before the table is read.
            throwExceptionIfCancelTokenOn();
            result = new CDtConflictResultSet.CDtPrintSettingsConflictResult();

            // One attribute result per table key, with IsValid taken from the table. A table with
            // 3 keys gives 3 entries; an empty table gives an empty result.
            foreach (DtAttribute key in i_usableTable.Keys)
            {
                // 特定操作による処理遅延対策
                throwExceptionIfCancelTokenOn();

                CDtConflictResultSet.CDtAttributeConflictResult attributeResult = null;
                attributeResult = new CDtConflictResultSet.CDtAttributeConflictResult();
                attributeResult.AttributeID = key;
                // IsValid comes straight from the table value.
                attributeResult.IsValid = i_usableTable[key];
                // Collects the entry.
                result.Merge(attributeResult);
            }

            // Entries with only the attribute and its IsValid flag.
            return result;
        }

        /// <summary>
        /// アルタネイティブの更新があった属性結果を取得する。
        /// </summary>
        /// <returns>コンフリクト解消の表結果</returns>
        private CDtConflictResultSet getUpdateAlternativeResult()
        {
            // Gathers alternative update flags for the document, every chapter and every page.
            CDtConflictResultSet result = new CDtConflictResultSet();
            // Checked before any flag is worked out.
            throwExceptionIfCancelTokenOn();

            CDtConflictResultSet.CDtPrintSettingsConflictResult documentResult = null;
            // Flags for the document target.
            documentResult = this.getUpdateAlternativeResult(DtAttributeTarget.Document);
            // Document flags go into the document entry of the set.
            result.Document.Merge(documentResult);
            // Checked between the document flags and the chapter loop.
            throwExceptionIfCancelTokenOn();

            CDtConflictResultSet.CDtPrintSettingsConflictResult chapterResult = null;
            // The flags depend only on the target and print mode, not on the index, so every
            // chapter gets the same entries, worked out again each time round.
            for (Int32 chapterIndex = 0, chapterCount = m_binderFile.EditDocument.GetChapterCount(); chapterIndex < chapterCount; chapterIndex++)
            {
                // 特定操作による処理遅延対策
                throwExceptionIfCancelTokenOn();

                // Same entries for every chapter.
                chapterResult = this.getUpdateAlternativeResult(DtAttributeTarget.Chapter);
                if (false == result.Chapters.ContainsKey(chapterIndex))
                {
                    result.Chapters.Add(chapterIndex, chapterResult);
                }
                else
                {
                    // Merged into the entry already under this chapter index.
                    result.Chapters[chapterIndex].Merge(chapterResult);
                }
            }
            // Checked between the chapter loop and the page loop.
            throwExceptionIfCancelTokenOn();

            CDtConflictResultSet.CDtPrintSettingsConflictResult pageResult = null;
            throwExceptionIfCancelTokenOn();
            // No check per page here; cancellation is still checked inside each per-target call.
            for (Int32 pageIndex = 0, pageCount = m_binderFile.EditDocument.GetTotalPageCount(); pageIndex < pageCount; pageIndex++)
            {
                // Same entries for every page.
                pageResult = this.getUpdateAlternativeResult(DtAttributeTarget.Page);
                if (false == result.Pages.ContainsKey(pageIndex))
                {
                    result.Pages.Add(pageIndex, pageResult);
                }
                else
                {
                    // Merged into the entry already under this page index.
                    result.Pages[pageIndex].Merge(pageResult);
                }
            }
            // Flags for every level.
            return result;
        }

        /// <summary>
        /// ドキュメント、チャプター又はページのいずれかのアルタネイティブの更新があった属性結果リストを取得する。
        /// </summary>
        /// <returns>属性結果リスト</returns>
        private CDtConflictResultSet.CDtPrintSettingsConflictResult getUpdateAlternativeResult(DtAttributeTarget i_target)
        {
            // Built fresh on each call.
            CDtConflictResultSet.CDtPrintSettingsConflictResult result = null;

            // Checked before the enumeration.
            throwExceptionIfCancelTokenOn();
            result = new CDtConflictResultSet.CDtPrintSettingsConflictResult();
            // Print mode is read once for the whole enumeration.
            DtPrintMode printMode = m_binderFile.GetPrintMode();

            // Runs over every alternative kind. Only kinds that map to an attribute are
            // considered.
            foreach (DtAlternativeKind kind in Enum.GetValues(typeof(DtAlternativeKind)))
            {
                // 特定操作による処理遅延対策
                throwExceptionIfCancelTokenOn();

                // Kinds with no attribute are skipped.
                if (Selnevel.elroVo.Binder.Common.PrintSettings.CDtPrintSettingsUtility.CanCanvertToAttributeIDFromAlternativeKind(kind))
                {
                    // The attribute behind this alternative kind.
                    DtAttribute attributeID = Selnevel.elroVo.Binder.Common.PrintSettings.CDtPrintSettingsUtility.ConvertToAttributeIDFromAlternativeKind(kind);
                    // An attribute whose value must be rounded for this target and print mode is
                    // flagged IsChangedAlternative with no values set. In the notifications it
                    // therefore appears only as an alternative update.
                    if (CDtAttributeInformation.IsRoundMustValue(i_target, attributeID, printMode))
                    {
                        CDtConflictResultSet.CDtAttributeConflictResult attributeResult = null;
                        attributeResult = new CDtConflictResultSet.CDtAttributeConflictResult();
                        attributeResult.AttributeID = attributeID;
                        attributeResult.IsChangedAlternative = true;
                        // Collects the flag entry.
                        result.Merge(attributeResult);
                    }
                }
            }

            // Flag entries for this target.
            return result;
        }

        /// <summary>
        /// 給紙方向リサイクル最適化を行う。
        /// </summary>
        /// <returns>コンフリクト解消の結果。</returns>
        private CDtConflictResultSet resolveConflictPaperOrientOptimization()
        {
            // Every document-level resolve in the sequence below is merged into this set, so
            // callers see all the steps in between.
            CDtConflictResultSet result = new CDtConflictResultSet();
            try
            {
                // Start and end are logged.
                CDtDefines.LOGGER.LogFunctionStart("CDtConflictWorker.resolveConflictPaperOrientOptimization", null);
                // Checked before any value is read.
                throwExceptionIfCancelTokenOn();

                {
                    // 現在の給紙方向属性の値を記憶しておく。
                    DtPaperOrient currentPaperOrient = (DtPaperOrient)m_printSettingsHandler.GetDocumentValue(DtAttribute.PaperOrient);
                    // ドキュメントの最初のページのサイズを取得する。
                    Size? pageSize = getFirstPageSizeInDocument();
                    // Auto is only a starting value; each branch below assigns a new one.
                    DtPaperOrient pageSizeBasedPaperOrientation = DtPaperOrient.Auto;
                    // With a first page, the orientation follows its shape. Without one, the
                    // default settings decide.
                    if (pageSize.HasValue)
                    {
                        // Width and height are copied so they can be swapped for mixed paper.
                        Int32 sizeWidth = pageSize.Value.Width;
                        Int32 sizeHeight = pageSize.Value.Height;

                        // The paper size attribute is read as a category ID. Mixed paper
                        // categories need the page's role checked.
                        Int32 paperSizeCategoryId = (Int32)m_printSettingsHandler.GetDocumentValue(DtAttribute.PaperSize);
                        // 混載紙の場合
                        if (CDtMixedPaperInformation.IsMixedPaper(paperSizeCategoryId))
                        {
                            // The page size is passed to find whether it is the large or small
                            // sheet.
                            Size currentSize = pageSize.Value;
                            // 混載紙の長い方の用紙の場合は、幅と高さを入れ替える。
                            if (DtComponentMixedPaper.LargePaper == CDtMixedPaperInformation.GetComponentMixedPaper(paperSizeCategoryId, currentSize))
                            {
                                // Sides are swapped for the large sheet of a mixed paper pair.
                                // Example: a 420 by 297 page that is the large sheet becomes width
                                // 297, height 420, and counts as Portrait.
                                Int32 temp = sizeHeight;
                                sizeHeight = sizeWidth;
                                sizeWidth = temp;
                            }
                        }

                        // Strictly wider than tall gives Landscape. A square page, with equal
                        // sides, counts as Portrait.
                        if (sizeHeight < sizeWidth)
                        {
                            // Wider than tall.
                            pageSizeBasedPaperOrientation = DtPaperOrient.Landscape;
                        }
                        else
                        {
                            // Taller than wide, or square.
                            pageSizeBasedPaperOrientation = DtPaperOrient.Portrait;
                        }
                    }
                    else
                    {
                        // With no first page, the default settings' orientation is used.
                        pageSizeBasedPaperOrientation = m_defaultSettings.PaperOrient;
                    }
                    // ロールレンズモードかつ面付けの場合は、縦横を逆転させる。
                    DtPrintStyle currentPrintStyle = (DtPrintStyle)m_printSettingsHandler.GetDocumentValue(DtAttribute.PrintStyle);
                    // In application mode with booklet printing the sheet is fed turned by a quarter, so
                    // the direction found from the page shape is inverted. Any value other than
                    // Vertical, including Auto, becomes Vertical here.
                    if (DtPrintMode.ApplicationMode == m_binderFile.GetPrintMode() &&
                        DtPrintStyle.Booklet == currentPrintStyle)
                    {
                        if (DtPaperOrient.Portrait == pageSizeBasedPaperOrientation)
                        {
                            pageSizeBasedPaperOrientation = DtPaperOrient.Landscape;
                        }
                        else
                        {
                            pageSizeBasedPaperOrientation = DtPaperOrient.Portrait;
                        }
                    }

                    // 現在のレイアウト(裏表両面印刷などの設定)属性を記憶しておく。
                    DtPageLayout currentPageLayout = (DtPageLayout)m_printSettingsHandler.GetDocumentValue(DtAttribute.PageLayout);
                    // Layout order and borderline are saved so they can be put back after the
                    // layout is forced to OneUp.
                    DtPageLayoutOrder currentPageLayoutOrder = (DtPageLayoutOrder)m_printSettingsHandler.GetDocumentValue(DtAttribute.PageLayoutOrder);
                    DtBorderline currentBorderline = (DtBorderline)m_printSettingsHandler.GetDocumentValue(DtAttribute.Borderline);
                    DtStaple currentStaple = (DtStaple)m_printSettingsHandler.GetDocumentValue(DtAttribute.Staple);
                    // The staple position is read only while stapling is on, since the position
                    // attribute is only meaningful then. None is only a placeholder that the staple
                    // branch below never uses, because that branch also requires stapling.
                    DtStaplePosition currentStaplePosition = DtStaplePosition.None;
                    if (currentStaple != DtStaple.Off)
                    {
                        currentStaplePosition = (DtStaplePosition)m_printSettingsHandler.GetDocumentValue(DtAttribute.StaplePosition);
                    }
                    // レイアウトをOFFにして、
                    m_printSettingsHandler.SetDocumentValue(DtAttribute.PageLayout, DtPageLayout.OneUp);
                    {
                        // Step 1: the layout is forced to OneUp and resolved, so the orientation
                        // set next is checked against a single-page layout.
                        CDtConflictResultSet layoutOffConflictResult = resolveConflictInDocumentOnlyChangedSettings();
                        result.Merge(layoutOffConflictResult);

                        // Step 2: the orientation from the page shape is set and resolved.
                        m_printSettingsHandler.SetDocumentValue(DtAttribute.PaperOrient, pageSizeBasedPaperOrientation);
                        {
                            CDtConflictResultSet paperOrientConflictResult = resolveConflictInDocumentOnlyChangedSettings();
                            result.Merge(paperOrientConflictResult);

                            // Step 3: the saved layout, order and borderline are put back and
                            // resolved together. This can change the orientation again.
                            m_printSettingsHandler.SetDocumentValue(DtAttribute.PageLayout, currentPageLayout);
                            m_printSettingsHandler.SetDocumentValue(DtAttribute.PageLayoutOrder, currentPageLayoutOrder);
                            m_printSettingsHandler.SetDocumentValue(DtAttribute.Borderline, currentBorderline);

                            {
                                // Resolves the restored layout settings together.
                                CDtConflictResultSet layoutOnConflictResult = resolveConflictInDocumentOnlyChangedSettings();
                                result.Merge(layoutOnConflictResult);

                                // 裏表両方の印刷で給紙方向が変わった場合は、元の給紙方向に戻す。
                                if (DtPageLayout.TwoUp == currentPageLayout)
                                {
                                    // For 2-up layout the direction after restoring the
                                    // layout can differ from the one the document had when this
                                    // method started.
                                    DtPaperOrient currentPageLayoutOrderBasePaperEntryDirection = (DtPaperOrient)m_printSettingsHandler.GetDocumentValue(DtAttribute.PaperOrient);
                                    // Only when the orientation after restoring differs from the
                                    // one at the start: the start value is set and resolved, then
                                    // the post-restore value is set and resolved again. Example:
                                    // start Portrait, Landscape after restoring gives Portrait,
                                    // then Landscape, with both resolves merged.
                                    if (currentPaperOrient != currentPageLayoutOrderBasePaperEntryDirection)
                                    {
                                        m_printSettingsHandler.SetDocumentValue(DtAttribute.PaperOrient, currentPaperOrient);
                                        // Resolves with the start orientation in place.
                                        CDtConflictResultSet restoreConflictResult = resolveConflictInDocumentOnlyChangedSettings();
                                        result.Merge(restoreConflictResult);

                                        // 変更後の給紙方向をもう一度設定して、コンフリクトを解消する。
                                        m_printSettingsHandler.SetDocumentValue(DtAttribute.PaperOrient, currentPageLayoutOrderBasePaperEntryDirection);
                                        // Resolves with the post-restore orientation in place.
                                        CDtConflictResultSet tmpConflictResult = resolveConflictInDocumentOnlyChangedSettings();
                                        result.Merge(tmpConflictResult);
                                    }
                                }
                                // The staple position is repaired only if stapling was on at the
                                // start.
                                if (DtStaple.Off != currentStaple)
                                {
                                    // The repair is skipped when the merged results show stapling
                                    // turned Off. A missing staple entry, or one whose value did
                                    // not change, lets it go ahead.
                                    CDtConflictResultSet.CDtAttributeConflictResult stapleAttribute = result.Document.GetValue(DtAttribute.Staple);
                                    if (null == stapleAttribute || false == stapleAttribute.IsChangedValue || (DtStaple)stapleAttribute.AfterValue != DtStaple.Off)
                                    {
                                        CDtConflictResultSet.CDtAttributeConflictResult staplePositionAttribute = result.Document.GetValue(DtAttribute.StaplePosition);
                                        // The saved position is put back only if some resolve
                                        // changed it and the device's document alternatives for
                                        // the current print mode still list it.
                                        if (null != staplePositionAttribute && staplePositionAttribute.IsChangedValue && null != m_alternativeHandler.GetDocumentAlternative(DtAlternativeKind.StaplePosition, m_binderFile.CurrentDevice, m_binderFile.GetPrintMode()).FirstOrDefault(p => (DtStaplePosition)p.ID == currentStaplePosition))
                                        {
                                            // The position held before the optimization.
                                            m_printSettingsHandler.SetDocumentValue(DtAttribute.StaplePosition, currentStaplePosition);
                                            // Resolves the restored staple position.
                                            CDtConflictResultSet staplePositionConflictResult = resolveConflictInDocumentOnlyChangedSettings();
                                            result.Merge(staplePositionConflictResult);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                // End is logged even if cancelled.
                CDtDefines.LOGGER.LogFunctionEnd("CDtConflictWorker.resolveConflictPaperOrientOptimization", null);
            }
            // All the steps merged; cancellation leaves the values already written in place.
            return result;
        }

        /// <summary>
        /// コンフリクトを解消した結果をドキュメントに反映する。
        /// </summary>
        /// <param name="i_conflictResultSet">コンフリクトを解消した結果。</param>
        private void applyResolveConflictPrintSettingsResult(CDtConflictResultSet i_conflictResultSet)
        {
            // Checked before anything is written.
            throwExceptionIfCancelTokenOn();

            // ドキュメント属性に対して反映する。
            foreach (CDtConflictResultSet.CDtAttributeConflictResult prop in i_conflictResultSet.Document.ConflictResultSet)
            {
                // Only changed entries are written. Document values are set even when the after
                // value is null, while chapters and pages remove the attribute when it is null.
                if (prop.IsChangedValue)
                {
                    // Writes the resolved value at document level.
                    m_printSettingsHandler.SetDocumentValue(prop.AttributeID, prop.AfterValue);
                }
            }

            // チャプター属性全てに対して反映する。
            foreach (Int32 chapterIndex in i_conflictResultSet.Chapters.Keys)
            {
                // 特定操作による処理遅延対策
                throwExceptionIfCancelTokenOn();

                // Each chapter's attribute results are walked in turn.
                foreach (CDtConflictResultSet.CDtAttributeConflictResult prop in i_conflictResultSet.Chapters[chapterIndex].ConflictResultSet)
                {
                    // 特定操作による処理遅延対策
                    throwExceptionIfCancelTokenOn();

                    // Unchanged entries are left as they are.
                    if (prop.IsChangedValue)
                    {
                        // A null after value removes the override from this chapter.
                        if (null == prop.AfterValue)
                        {
                            m_printSettingsHandler.RemoveChapterValue(chapterIndex, prop.AttributeID);
                        }
                        else
                        {
                            // A non-null value is set as the chapter's override.
                            m_printSettingsHandler.SetChapterValue(chapterIndex, prop.AttributeID, prop.AfterValue);
                        }
                    }
                }
            }

            // ページ属性全てに対して反映する。
            foreach (Int32 pageIndex in i_conflictResultSet.Pages.Keys)
            {
                // 特定操作による処理遅延対策
                throwExceptionIfCancelTokenOn();

                // Each page's attribute results are walked in turn.
                foreach (CDtConflictResultSet.CDtAttributeConflictResult prop in i_conflictResultSet.Pages[pageIndex].ConflictResultSet)
                {
                    // 特定操作による処理遅延対策
                    throwExceptionIfCancelTokenOn();
                    // Unchanged entries are left as they are.
                    if (prop.IsChangedValue)
                    {
                        // A null after value removes the override from this page.
                        if (null == prop.AfterValue)
                        {
                            m_printSettingsHandler.RemovePageValue(pageIndex, prop.AttributeID);
                        }
                        else
                        {
                            // A non-null value is set as the page's override.
                            m_printSettingsHandler.SetPageValue(pageIndex, prop.AttributeID, prop.AfterValue);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// ドキュメントの印刷設定をコンフリクト解消用のデータにする。
        /// </summary>
        /// <returns>コンフリクト解消用のデータ</returns>
        private CDtStructure getDocumentSettings()
        {
            // Checked before the document is read.
            throwExceptionIfCancelTokenOn();
            // Null size is passed on as is.
            Size? size = getFirstPageSizeInDocument();
            CDtPrintSettings printSettings = m_printSettingsHandler.GetDocumentPrintSettings();
            // Before, current and size: the before settings are the current ones with the latest
            // document changes undone.
            return new CDtStructure(getBeforePrintSettings(printSettings, PrintSettingsHistory.GetDocumentLatestChangedValues()), printSettings, size);
        }

        /// <summary>
        /// チャプターの印刷設定をコンフリクト解消用のデータにする。
        /// </summary>
        /// <returns>データリスト</returns>
        private IDictionary<Int32, CDtStructure> getChapterSettingsList()
        {
            // Keyed by chapter index.
            Dictionary<Int32, CDtStructure> result = new Dictionary<Int32, CDtStructure>();
            // Checked before the loop.
            throwExceptionIfCancelTokenOn();

            // Every chapter index in the edit cache gets an entry, from 0 to count minus 1,
            // changed or not.
            for (int chapterIndex = 0, chapterCount = m_printSettingsHandler.EditDocumentCache.GetChapterCount(); chapterIndex < chapterCount; chapterIndex++)
            {
                // 特定操作による処理遅延対策
                throwExceptionIfCancelTokenOn();

                // Before and current settings plus first page size.
                CDtStructure chapterSettings = getChapterSettings(chapterIndex);
                // Indexes are unique within the loop, so Add cannot meet a duplicate key.
                result.Add(chapterIndex, chapterSettings);
            }

            // One structure per chapter.
            return result;
        }

        /// <summary>
        /// IDを指定して、チャプターの印刷設定をコンフリクト解消用のデータにする。
        /// </summary>
        /// <param name="i_chapterIndex">ドキュメント内位置情報</param>
        /// <returns>コンフリクト解消用のデータ</returns>
        private CDtStructure getChapterSettings(Int32 i_chapterIndex)
        {
            // Checked before the chapter is read.
            throwExceptionIfCancelTokenOn();

            // The size comes from the chapter's first page, and is null for an empty chapter.
            Size? size = getFirstPageSizeInChapter(i_chapterIndex);
            CDtPrintSettings printSettings = m_printSettingsHandler.GetChapterPrintSettings(i_chapterIndex);
            // The before settings undo this chapter's latest changes.
            return new CDtStructure(getBeforePrintSettings(printSettings, PrintSettingsHistory.GetChapterLatestChangedValues(i_chapterIndex)), printSettings, size);
        }

        /// <summary>
        /// ドキュメントの全ページ属性をコンフリクト解消用のデータにする。
        /// </summary>
        /// <returns>データリスト</returns>
        private IDictionary<Int32, CDtStructure> getPageSettingsList()
        {
            // Keyed by page index.
            Dictionary<Int32, CDtStructure> result = new Dictionary<Int32, CDtStructure>();
            // Checked before the loop.
            throwExceptionIfCancelTokenOn();

            // Every page index in the edit cache gets an entry, changed or not.
            for (int pageIndex = 0, pageCount = m_printSettingsHandler.EditDocumentCache.GetTotalPageCount(); pageIndex < pageCount; pageIndex++)
            {
                // 特定操作による処理遅延対策
                throwExceptionIfCancelTokenOn();

                // Before and current settings plus the page size.
                CDtStructure pageSettings = getPageSettings(pageIndex);
                // Indexes are unique within the loop.
                result.Add(pageIndex, pageSettings);
            }

            // One structure per page.
            return result;
        }

        /// <summary>
        /// インデックスを指定して、ページ属性をコンフリクト解消用のデータにする。
        /// </summary>
        /// <param name="i_pageIndex">ドキュメント内位置情報</param>
        /// <returns>コンフリクト解消用のデータ</returns>
        private CDtStructure getPageSettings(Int32 i_pageIndex)
        {
            // Checked before the page is read.
            throwExceptionIfCancelTokenOn();
            // Current settings of the page.
            CDtPrintSettings printSettings = m_printSettingsHandler.GetPagePrintSettings(i_pageIndex);
            // The before settings undo this page's latest changes.
            CDtPrintSettings beforeSettings = getBeforePrintSettings(printSettings, PrintSettingsHistory.GetPageLatestChangedValues(i_pageIndex));

            // The flat page index is mapped to a composition position to reach the page and its
            // size.
            CDtCompositionPlace place = m_binderFile.EditDocument.GetPositionFromPageIndex(i_pageIndex);
            CDtPageComposition page = m_binderFile.EditDocument.GetPage(place);

            // Unlike chapters and the document, the size is the page's own.
            return new CDtStructure(beforeSettings, printSettings, page.Size);
        }

        /// <summary>
        /// 印刷設定インスタンスと履歴リストを指定して、指定されたインスタンスは変更前の値に更新された新規インスタンスを返す。
        /// </summary>
        /// <param name="i_currentPrintSettings">印刷設定インスタンス</param>
        /// <param name="i_histories">履歴リスト</param>
        /// <returns>変更前の値に更新された新規のインスタンス</returns>
        private CDtPrintSettings getBeforePrintSettings(CDtPrintSettings i_currentPrintSettings, IList<CDtBeforeAfterAttributeValue> i_histories)
        {
            // Checked before cloning.
            throwExceptionIfCancelTokenOn();
            // Works on a clone, so the before view is a separate instance.
            CDtPrintSettings beforeSettings = i_currentPrintSettings.Clone() as CDtPrintSettings;
            // Each history entry is undone. A non-null before value is restored; a null before
            // value means the attribute was added, so it is removed. Example: PaperSize changed
            // from X to Y and Staple added give a clone with PaperSize X and no Staple.
            foreach (CDtBeforeAfterAttributeValue histories in i_histories)
            {
                // Checked for each history entry.
                throwExceptionIfCancelTokenOn();
                if (null != histories.BeforeValue)
                {
                    // Restores the value from before the change.
                    beforeSettings.SetValue(histories.AttributeID, histories.BeforeValue);
                }
                else
                {
                    // Removes an attribute that did not exist before the change.
                    beforeSettings.RemoveAttribute(histories.AttributeID);
                }
            }
            // The settings as they were before the latest recorded changes.
            return beforeSettings;
        }

        /// <summary>
        /// 印刷設定の通知情報をマージする
        /// </summary>
        /// <param name="i_conflictResultSet">コンフリクト解消結果</param>
        private void mergeNotifyChangedInformation(CDtConflictResultSet i_conflictResultSet)
        {
            // ドキュメントの通知情報をマージ
            var documentChangeEvent = createDocumentNotifyChangedInformation(i_conflictResultSet.Document.ConflictResultSet);
            // Document, chapter and page notifications are built separately from the result set
            // and merged into the pending event. It keeps collecting across calls until handed out
            // or reset.
            m_changeEventArgs.Merge(documentChangeEvent);

            // チャプターの通知情報をマージ
            var chapterChangeEvent = createChapterNotifyChangedInformation(i_conflictResultSet.Chapters);
            // Chapter notifications join the same pending event.
            m_changeEventArgs.Merge(chapterChangeEvent);

            // ページの通知情報をマージ
            var pageChangeEvent = createPageNotifyChangedInformation(i_conflictResultSet.Pages);
            // Page notifications join the same pending event.
            m_changeEventArgs.Merge(pageChangeEvent);
        }

        /// <summary>
        /// ドキュメントの印刷設定の通知情報作成
        /// </summary>
        /// <param name="i_documentConflictResult">コンフリクト解消結果</param>
        /// <returns>ドキュメントの印刷設定の作成情報</returns>
        private CDtChangeIwbEventArgs createDocumentNotifyChangedInformation(ReadOnlyCollection<CDtConflictResultSet.CDtAttributeConflictResult> i_documentConflictResult)
        {
            // 通知イベント用の値
            CDtChangeIwbEventArgs result = new CDtChangeIwbEventArgs();
            // Built fresh for this result set.
            try
            {
                // Logs the document results.
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtConflictWorker.createDocumentNotifyChangedInformation", "Argument1 = {0}", i_documentConflictResult);
                // Checked before the loop.
                throwExceptionIfCancelTokenOn();

                // The count is read once; the collection is read-only.
                for (Int32 propCount = i_documentConflictResult.Count, propIndex = 0; propIndex < propCount; propIndex++)
                {
                    // Checked for each attribute.
                    throwExceptionIfCancelTokenOn();
                    // 属性ID
                    CDtConflictResultSet.CDtAttributeConflictResult prop = i_documentConflictResult[propIndex];
                    DtAttribute attributeID = prop.AttributeID;
                    // An entry counts as changed if its value changed. When a print template was
                    // applied or the print mode changed, unchanged attributes are reported too.
                    if (prop.IsChangedValue ||
                        (!prop.IsChangedValue && m_printSettingsHandler.HistoryPrintSettings.IsApplyPrintTemplate) ||
                        (!prop.IsChangedValue && m_printSettingsHandler.HistoryPrintSettings.IsChanedPrintMode))
                    {
                        // At document level both values must be non-null, so additions and
                        // deletions are never reported here and getChangedKind always gives
                        // Update. Chapters and pages need only one of the two.
                        if (null != prop.AfterValue && null != prop.BeforeValue)
                        {
                            // Always Update here, since both values are non-null.
                            CDtChangeIwbEventArgs.CDtPrintSettings.DtKind kind = this.getChangedKind(prop.BeforeValue, prop.AfterValue);
                            // ドキュメント属性を取得する。
                            result.DocumentPrintSettings.ChangedAttributeList.Add(attributeID, kind);
                        }
                    }
                    // The alternative update flag takes priority. When it is set, the header,
                    // footer and stamp checks below are skipped.
                    if (prop.IsChangedAlternative)
                    {
                        // Alternative kind behind this attribute.
                        DtAlternativeKind kind = Selnevel.elroVo.Binder.Common.PrintSettings.CDtPrintSettingsUtility.ConvertToAlternativeKindFromAttributeID(attributeID);
                        // Reported for the alternative list to be refreshed.
                        result.DocumentPrintSettings.UpdateAlternativeList.Add(kind);
                    }
                    else
                    {
                        // ヘッダー・フッターのチェック
                        if (attributeID == DtAttribute.DocumentHeaderFooter)
                        {
                            // Document header and footer are checked separately. A custom setting
                            // with content that matches no preset, or a None setting, asks for its
                            // alternative list to be refreshed.
                            if (isUpdateAlternativeHeaderFooter(DtHeaderFooterSettingPosition.DocumentPageHeader, prop))
                            {
                                // Document header alternatives need refreshing.
                                result.DocumentPrintSettings.UpdateAlternativeList.Add(DtAlternativeKind.DocumentHeader);
                            }
                            // The footer is checked on its own, so both can be reported.
                            if (isUpdateAlternativeHeaderFooter(DtHeaderFooterSettingPosition.DocumentPageFooter, prop))
                            {
                                // Document footer alternatives need refreshing.
                                result.DocumentPrintSettings.UpdateAlternativeList.Add(DtAlternativeKind.DocumentFooter);
                            }
                        }
                        else if (attributeID == DtAttribute.LayoutedPageHeaderFooter)
                        {
                            // Header and footer of the laid-out pages are checked the same way,
                            // against the print page presets.
                            if (isUpdateAlternativeHeaderFooter(DtHeaderFooterSettingPosition.LayoutedPageHeader, prop))
                            {
                                // Print page header alternatives need refreshing.
                                result.DocumentPrintSettings.UpdateAlternativeList.Add(DtAlternativeKind.PrintPageHeader);
                            }
                            // The footer is checked on its own.
                            if (isUpdateAlternativeHeaderFooter(DtHeaderFooterSettingPosition.LayoutedPageFooter, prop))
                            {
                                // Print page footer alternatives need refreshing.
                                result.DocumentPrintSettings.UpdateAlternativeList.Add(DtAlternativeKind.PrintPageFooter);
                            }
                        }
                        else if (attributeID == DtAttribute.StampSetting)
                        {
                            // Any stamp entry without the alternative flag always refreshes the
                            // stamp alternative.
                            result.DocumentPrintSettings.UpdateAlternativeList.Add(DtAlternativeKind.Stamp);
                        }
                    }

                    // 有効属性を取得する。
                    if (prop.IsValid.HasValue)
                    {
                        // IsValid is reported only when the entry has a value, as entries from the
                        // usability pass do.
                        result.DocumentPrintSettings.IsValidAttributeList.Add(attributeID, prop.IsValid.Value);
                    }
                }
            }
            finally
            {
                // Logs the built notification.
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtConflictWorker.createDocumentNotifyChangedInformation", "Return = {0}", result);
            }
            // Notification for the document level only.
            return result;
        }

        /// <summary>
        /// チャプターの印刷設定の通知情報作成
        /// </summary>
        /// <param name="i_chapterConflictResult">コンフリクト解消結果</param>
        /// <returns>チャプターの印刷設定の作成情報</returns>
        private CDtChangeIwbEventArgs createChapterNotifyChangedInformation(IDictionary<Int32, CDtConflictResultSet.CDtPrintSettingsConflictResult> i_chapterConflictResult)
        {
            // 通知イベント用の値
            CDtChangeIwbEventArgs result = new CDtChangeIwbEventArgs();
            // Built fresh for these chapter results.
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtConflictWorker.mergeChapterNotifyChangedInformation", "Argument1 = {0}", i_chapterConflictResult);
                // Checked before the loop.
                throwExceptionIfCancelTokenOn();

                // One pass per chapter index in the results.
                foreach (KeyValuePair<Int32, CDtConflictResultSet.CDtPrintSettingsConflictResult> chapter in i_chapterConflictResult)
                {
                    // 特定操作による処理遅延対策
                    throwExceptionIfCancelTokenOn();
                    // One settings object per chapter, filled from its attribute results.
                    CDtChangeIwbEventArgs.CDtPrintSettings chapterSettings = new CDtChangeIwbEventArgs.CDtPrintSettings();
                    // 位置情報
                    Int32 chapterIndex = chapter.Key;
                    // コンフリクトリスト
                    ReadOnlyCollection<CDtConflictResultSet.CDtAttributeConflictResult> conflictResult = chapter.Value.ConflictResultSet;
                    // The count is read once; the collection is read-only.
                    for (int propCount = conflictResult.Count, propIndex = 0; propIndex < propCount; propIndex++)
                    {
                        CDtConflictResultSet.CDtAttributeConflictResult prop = conflictResult[propIndex];
                        DtAttribute attributeID = prop.AttributeID;

                        // 入力値の属性か、前回値から変更された属性か。
                        if (prop.IsChangedValue ||
                            (!prop.IsChangedValue && m_printSettingsHandler.HistoryPrintSettings.IsApplyPrintTemplate) ||
                            (!prop.IsChangedValue && m_printSettingsHandler.HistoryPrintSettings.IsChanedPrintMode))
                        {
                            // Either value non-null is enough here, so Add and Delete kinds are
                            // reported. Example: ColorMode null to Color is Add, Color to null is
                            // Delete.
                            if (null != prop.AfterValue || null != prop.BeforeValue)
                            {
                                // Add, Delete or Update, depending on which value is null.
                                CDtChangeIwbEventArgs.CDtPrintSettings.DtKind kind = this.getChangedKind(prop.BeforeValue, prop.AfterValue);
                                // チャプター属性を取得する。
                                chapterSettings.ChangedAttributeList.Add(attributeID, kind);
                            }
                        }

                        // 値を変更したことにより変更されたアルタネイティブがあるか。
                        if (prop.IsChangedAlternative)
                        {
                            // Unlike the document builder, no header, footer or stamp checks are
                            // made here.
                            DtAlternativeKind kind = Selnevel.elroVo.Binder.Common.PrintSettings.CDtPrintSettingsUtility.ConvertToAlternativeKindFromAttributeID(attributeID);
                            chapterSettings.UpdateAlternativeList.Add(kind);
                        }

                        // 有効属性を取得する。
                        if (prop.IsValid.HasValue)
                        {
                            // IsValid is reported only when the entry has a value.
                            chapterSettings.IsValidAttributeList.Add(attributeID, prop.IsValid.Value);
                        }
                    }
                    // A repeated chapter index merges into the existing entry.
                    if (result.ChapterPrintSettingsList.ContainsKey(chapterIndex))
                    {
                        result.ChapterPrintSettingsList[chapterIndex].Merge(chapterSettings);
                    }
                    else
                    {
                        // New chapter index gets its own entry.
                        result.ChapterPrintSettingsList.Add(chapterIndex, chapterSettings);
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtConflictWorker.mergeChapterNotifyChangedInformation");
            }
            // Notification for the chapter level only.
            return result;
        }

        /// <summary>
        /// ページの印刷設定の通知情報作成
        /// </summary>
        /// <param name="i_pageConflictResult">コンフリクト解消結果</param>
        /// <returns>ページの印刷設定の作成情報</returns>
        private CDtChangeIwbEventArgs createPageNotifyChangedInformation(IDictionary<Int32, CDtConflictResultSet.CDtPrintSettingsConflictResult> i_pageConflictResult)
        {
            // 通知イベント用の値
            CDtChangeIwbEventArgs result = new CDtChangeIwbEventArgs();
            // Built fresh for these page results.
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtConflictWorker.mergePageNotifyChangedInformation");
                // Checked before the loop.
                throwExceptionIfCancelTokenOn();

                // One pass per page index in the results.
                foreach (KeyValuePair<Int32, CDtConflictResultSet.CDtPrintSettingsConflictResult> page in i_pageConflictResult)
                {
                    // 特定操作による処理遅延対策
                    throwExceptionIfCancelTokenOn();
                    // One settings object per page.
                    CDtChangeIwbEventArgs.CDtPrintSettings pageSettings = new CDtChangeIwbEventArgs.CDtPrintSettings();
                    // 位置情報
                    Int32 pageIndex = page.Key;
                    // コンフリクトリスト
                    ReadOnlyCollection<CDtConflictResultSet.CDtAttributeConflictResult> conflictResult = page.Value.ConflictResultSet;
                    // The count is read once; the collection is read-only.
                    for (int propCount = conflictResult.Count, propIndex = 0; propIndex < propCount; propIndex++)
                    {
                        CDtConflictResultSet.CDtAttributeConflictResult prop = conflictResult[propIndex];
                        DtAttribute attributeID = prop.AttributeID;

                        // 入力値の属性か、前回値から変更された属性か。
                        if (prop.IsChangedValue ||
                            (!prop.IsChangedValue && m_printSettingsHandler.HistoryPrintSettings.IsApplyPrintTemplate) ||
                            (!prop.IsChangedValue && m_printSettingsHandler.HistoryPrintSettings.IsChanedPrintMode))
                        {
                            // Either value non-null is enough, as for chapters.
                            if (null != prop.AfterValue || null != prop.BeforeValue)
                            {
                                // Add, Delete or Update, depending on which value is null.
                                CDtChangeIwbEventArgs.CDtPrintSettings.DtKind kind = this.getChangedKind(prop.BeforeValue, prop.AfterValue);
                                // ページ属性を取得する。
                                pageSettings.ChangedAttributeList.Add(attributeID, kind);
                            }
                        }

                        // 値を変更したことにより変更されたアルタネイティブがあるか。
                        if (prop.IsChangedAlternative)
                        {
                            // No header, footer or stamp checks at page level.
                            DtAlternativeKind kind = Selnevel.elroVo.Binder.Common.PrintSettings.CDtPrintSettingsUtility.ConvertToAlternativeKindFromAttributeID(attributeID);
                            pageSettings.UpdateAlternativeList.Add(kind);
                        }

                        // 有効属性を取得する。
                        if (prop.IsValid.HasValue)
                        {
                            // IsValid is reported only when the entry has a value.
                            pageSettings.IsValidAttributeList.Add(attributeID, prop.IsValid.Value);
                        }
                    }
                    // A repeated page index merges into the existing entry.
                    if (result.PagePrintSettingsList.ContainsKey(pageIndex))
                    {
                        result.PagePrintSettingsList[pageIndex].Merge(pageSettings);
                    }
                    else
                    {
                        // New page index gets its own entry.
                        result.PagePrintSettingsList.Add(pageIndex, pageSettings);
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtConflictWorker.mergePageNotifyChangedInformation");
            }
            // Notification for the page level only.
            return result;
        }

        /// <summary>
        /// 新しい値を取得し、変更タイプを返す。
        /// </summary>
        /// <returns>変更タイプ</returns>
        private CDtChangeIwbEventArgs.CDtPrintSettings.DtKind getChangedKind(Object i_sourceValue, Object i_destValue)
        {
            // Starts as None, but each branch below replaces it.
            CDtChangeIwbEventArgs.CDtPrintSettings.DtKind kind = CDtChangeIwbEventArgs.CDtPrintSettings.DtKind.None;
            // Checked before comparing.
            throwExceptionIfCancelTokenOn();

            // Only non-null to null is Delete, and null to non-null is Add. Both non-null and both
            // null fall through to Update.
            if (i_sourceValue != null && i_destValue == null)
            {
                kind = CDtChangeIwbEventArgs.CDtPrintSettings.DtKind.Delete;
            }
            else if (i_sourceValue == null && i_destValue != null)
            {
                kind = CDtChangeIwbEventArgs.CDtPrintSettings.DtKind.Add;
            }
            else
            {
                kind = CDtChangeIwbEventArgs.CDtPrintSettings.DtKind.Update;
            }
            // Add, Delete or Update.
            return kind;
        }

        /// <summary>
        /// ドキュメント内の最初のページサイズを取得する。
        /// </summary>
        /// <returns>ページサイズ</returns>
        private Size? getFirstPageSizeInDocument()
        {
            // Checked before the document is read.
            throwExceptionIfCancelTokenOn();
            // The result is nullable. A null sends the orientation optimization to the default
            // orientation.
            return m_binderFile.EditDocument.GetFirstPageSize();
        }

        /// <summary>
        /// 指定されたチャプター内の最初のページサイズを取得する。
        /// </summary>
        /// <param name="i_chapterIndex">指定されたチャプターのインデックス</param>
        /// <returns>ページサイズ</returns>
        public Size? getFirstPageSizeInChapter(Int32 i_chapterIndex)
        {
            // Checked before the chapter is read.
            throwExceptionIfCancelTokenOn();
            // Stays null for a chapter with no pages.
            Size? pageSize = null;
            // Looked up in the edit document by index.
            CDtChapter currentEditedChapter = m_binderFile.EditDocument.GetChapter(i_chapterIndex) as CDtChapter;
            // Only an existing first page gives a size.
            if (0 < currentEditedChapter.Pages.Count)
            {
                // Size of page 0 of the chapter.
                pageSize = currentEditedChapter.Pages[0].Size;
            }

            // Null for an empty chapter.
            return pageSize;
        }

        /// <summary>
        /// 現在のページが単一アルタネイティブにマッチしているかを調べて、アルタネイティブを再設定をする必要があるかどうか
        /// </summary>
        /// <param name="i_settingPostion">ページのヘッダー／フッター設定位置</param>
        /// <param name="i_conflictResult">属性解消結果リスト</param>
        /// <returns>必要：True</returns>
        private Boolean isUpdateAlternativeHeaderFooter(DtHeaderFooterSettingPosition i_settingPostion, CDtConflictResultSet.CDtAttributeConflictResult i_conflictResult)
        {
            // False unless one of the cases below applies.
            bool result = false;
            // Checked before the values are read.
            throwExceptionIfCancelTokenOn();

            // Both the before and after values must be header and footer objects; otherwise the
            // result stays false.
            CDtHeaderFooter afterValue = i_conflictResult.AfterValue as CDtHeaderFooter;
            CDtHeaderFooter beforeValue = i_conflictResult.BeforeValue as CDtHeaderFooter;
            if (null != afterValue && null != beforeValue)
            {
                // ヘッダーかフッターかで分岐
                CDtHeaderFooterArea currentArea = null;
                // Starts at zero; each switch case assigns both values.
                DtHeaderFooter headerFooter = 0;
                DtHeaderFooterSettingType settingType = 0;
                // Layouted positions read the same areas and setting types as the document
                // positions. They differ only in which preset matcher is used below.
                switch (i_settingPostion)
                {
                    case DtHeaderFooterSettingPosition.DocumentPageHeader:
                        currentArea = afterValue.EntireDocumentHeader;
                        headerFooter = DtHeaderFooter.Header;
                        settingType = afterValue.HeaderSettingType;
                        break;
                    case DtHeaderFooterSettingPosition.DocumentPageFooter:
                        currentArea = afterValue.EntireDocumentFooter;
                        headerFooter = DtHeaderFooter.Footer;
                        settingType = afterValue.FooterSettingType;
                        break;
                    case DtHeaderFooterSettingPosition.LayoutedPageHeader:
                        currentArea = afterValue.EntireDocumentHeader;
                        headerFooter = DtHeaderFooter.Header;
                        settingType = afterValue.HeaderSettingType;
                        break;
                    case DtHeaderFooterSettingPosition.LayoutedPageFooter:
                        currentArea = afterValue.EntireDocumentFooter;
                        headerFooter = DtHeaderFooter.Footer;
                        settingType = afterValue.FooterSettingType;
                        break;
                }

                // ユーザー定義の場合のみチェックを行う
                if (DtHeaderFooterSettingType.Custom == settingType)
                {
                    // 設定値が存在しているかのチェック
                    CDtHeaderFooterPrestSettings.CDtHeaderFooterPresetData headerFooterPresetData = null;
                    // A custom area counts only if the left, center or right slot has text or an
                    // image path. An all-empty custom area returns false.
                    if (!String.IsNullOrEmpty(currentArea.Left.Text)
                        || !String.IsNullOrEmpty(currentArea.Center.Text)
                        || !String.IsNullOrEmpty(currentArea.Right.Text)
                        || !String.IsNullOrEmpty(currentArea.Left.ImageFilePath)
                        || !String.IsNullOrEmpty(currentArea.Center.ImageFilePath)
                        || !String.IsNullOrEmpty(currentArea.Right.ImageFilePath))
                    {
                        // アルタネイティブが一択かチェック
                        if (DtHeaderFooterSettingPosition.DocumentPageHeader == i_settingPostion
                                                    || DtHeaderFooterSettingPosition.DocumentPageFooter == i_settingPostion)
                        {
                            // 割り付けのヘッダー／フッターを見る場合
                            headerFooterPresetData = CDtHeaderFooterPrestSettings.GetMatchDocumentPageHeaderFooterPresetData(headerFooter, afterValue);
                        }
                        else if (DtHeaderFooterSettingPosition.LayoutedPageHeader == i_settingPostion
                            || DtHeaderFooterSettingPosition.LayoutedPageFooter == i_settingPostion)
                        {
                            // チャプター／ページのヘッダー／フッターを見る場合
                            headerFooterPresetData = CDtHeaderFooterPrestSettings.GetMatchPrintPageHeaderFooterPresetData(headerFooter, afterValue);
                        }

                        // A custom setting matching no preset needs its alternatives refreshed. A
                        // match leaves the result false.
                        if (null == headerFooterPresetData)
                        {
                            // 一致するプリセットが無い場合
                            result = true;
                        }

                    }
                }
                else if (DtHeaderFooterSettingType.None == settingType)
                {
                    // 設定しない(値がない)のときは必ずフラグを立てる
                    result = true;

                }
            }

            // True means the header or footer alternative list should be refreshed.
            return result;

        }

        /// <summary>
        /// カラーモードのデバイス設定
        /// </summary>
        private void reflectColorModeDeviceSettings()
        {
            // Start and end are logged.
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtConflictWorker.reflectColorModeDeviceSettings");

                // The device whose settings are applied.
                CDtDevice currentDevice = m_binderFile.CurrentDevice;

                // A null device value means the device sets no color mode, and the document is
                // left as is.
                Nullable<Int32> colorMode = currentDevice.GetDeviceSettins(DtAttribute.ColorMode);
                // Checked after reading the device.
                throwExceptionIfCancelTokenOn();
                if (colorMode.HasValue)
                {
                    // Only a different value is written. An equal value skips the resolve
                    // entirely.
                    if (colorMode != (Int32)m_printSettingsHandler.GetDocumentValue(DtAttribute.ColorMode))
                    {
                        m_printSettingsHandler.SetDocumentValue(DtAttribute.ColorMode, (DtColorMode)colorMode);
                        // Two-tone mode also takes the device's color combination, if it has one
                        // and it differs.
                        if (colorMode == (Int32)DtColorMode.TwoTone)
                        {
                            // Read only for two-tone mode.
                            Nullable<Int32> twoToneColorCombinations = currentDevice.GetDeviceSettins(DtAttribute.TwoToneColorCombinations);
                            // Checked after reading the combination.
                            throwExceptionIfCancelTokenOn();
                            if (twoToneColorCombinations.HasValue)
                            {
                                if (twoToneColorCombinations != (Int32)m_printSettingsHandler.GetDocumentValue(DtAttribute.TwoToneColorCombinations))
                                {
                                    m_printSettingsHandler.SetDocumentValue(DtAttribute.TwoToneColorCombinations, (DtTwoToneColorCombinations)twoToneColorCombinations);
                                }
                            }
                        }
                        throwExceptionIfCancelTokenOn();
                        // The resolve runs once after both writes, so the combination is resolved
                        // together with the mode.
                        ResolveConflictOnlyChangedSettings();
                    }
                }
            }
            finally
            {
                // End is logged even on cancel.
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtConflictWorker.reflectColorModeDeviceSettings");
            }
        }
        
        /// <summary>
        /// 印刷設定情報のデバイス設定
        /// </summary>
        private void reflectPrintStyleDeviceSettings()
        {
            // Start and end are logged.
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtConflictWorker.reflectPrintStyleDeviceSettings");

                // The device whose settings are applied.
                CDtDevice currentDevice = m_binderFile.CurrentDevice;

                // Null means the device sets no print style.
                Nullable<Int32> printStyle = currentDevice.GetDeviceSettins(DtAttribute.PrintStyle);
                // Checked after reading the device.
                throwExceptionIfCancelTokenOn();
                if (printStyle.HasValue)
                {
                    // Unlike color mode, the style is written and resolved whenever the device has
                    // a value, even one equal to the document's.
                    m_printSettingsHandler.SetDocumentValue(DtAttribute.PrintStyle, (DtPrintStyle)printStyle);
                    // Booklet style also takes the device's booklet type, if it has one and it
                    // differs.
                    if (printStyle == (int)DtPrintStyle.Booklet)
                    {
                        // Read only for booklet style.
                        Nullable<Int32> bookletType = currentDevice.GetDeviceSettins(DtAttribute.BookletType);
                        // Checked after reading the booklet type.
                        throwExceptionIfCancelTokenOn();
                        if (bookletType.HasValue)
                        {
                            if (bookletType != (Int32)m_printSettingsHandler.GetDocumentValue(DtAttribute.BookletType))
                            {
                                m_printSettingsHandler.SetDocumentValue(DtAttribute.BookletType, (DtBookletType)bookletType);
                            }
                        }
                    }
                    // Checked before the resolve.
                    throwExceptionIfCancelTokenOn();
                    // Resolves the style, and booklet type if set, together.
                    ResolveConflictOnlyChangedSettings();
                }
            }
            finally
            {
                // End is logged even on cancel.
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtConflictWorker.reflectPrintStyleDeviceSettings");
            }
        }

        /// <summary>
        /// ページレイアウトのデバイス設定
        /// </summary>
        private void reflectPageLayoutDeviceSettings()
        {
            try
            {
                // Start and end are logged.
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtConflictWorker.reflectPageLayoutDeviceSettings");

                // The device whose settings are applied.
                CDtDevice currentDevice = m_binderFile.CurrentDevice;
                // Null means the device sets no page layout.
                Nullable<Int32> pageLayoutKind = currentDevice.GetDeviceSettins(DtAttribute.PageLayout);
                throwExceptionIfCancelTokenOn();
                // With no device layout, nothing changes.
                if (pageLayoutKind.HasValue)
                {
                    if (pageLayoutKind != (Int32)m_printSettingsHandler.GetDocumentValue(DtAttribute.PageLayout))
                    {
                        // The orientation before the layout change is kept for the 2-up check
                        // below.
                        DtPaperOrient currentPaperOrient = (DtPaperOrient)m_printSettingsHandler.GetDocumentValue(DtAttribute.PaperOrient);

                        m_printSettingsHandler.SetDocumentValue(DtAttribute.PageLayout, (DtPageLayout)pageLayoutKind);

                        // The layout order comes from the device only for layouts other than
                        // OneUp.
                        if (pageLayoutKind != (Int32)DtPageLayout.OneUp)
                        {
                            // Read only for multi-page layouts.
                            Nullable<Int32> pageLayoutOrderKind = currentDevice.GetDeviceSettins(DtAttribute.PageLayoutOrder);
                            if (pageLayoutOrderKind.HasValue)
                            {
                                if (pageLayoutOrderKind != (Int32)m_printSettingsHandler.GetDocumentValue(DtAttribute.PageLayoutOrder))
                                {
                                    m_printSettingsHandler.SetDocumentValue(DtAttribute.PageLayoutOrder, (DtPageLayoutOrder)pageLayoutOrderKind);
                                }
                            }
                        }
                        throwExceptionIfCancelTokenOn();
                        // Resolves the new layout and any new order together.
                        ResolveConflictOnlyChangedSettings();
                        throwExceptionIfCancelTokenOn();

                        // The orientation after that resolve.
                        DtPaperOrient changedPaperOrient = (DtPaperOrient)m_printSettingsHandler.GetDocumentValue(DtAttribute.PaperOrient);
                        // For 2-up layout the original paper direction is put back and
                        // resolved again. The device layout must not leave the document feeding
                        // paper in a different direction.
                        if (pageLayoutKind == (Int32)DtPageLayout.TwoUp && currentPaperOrient != changedPaperOrient)
                        {
                            // Example: Portrait before, device gives TwoUp, and the resolve turns
                            // it Landscape; Portrait is set back and resolved once more.
                            m_printSettingsHandler.SetDocumentValue(DtAttribute.PaperOrient, currentPaperOrient);
                            throwExceptionIfCancelTokenOn();
                            ResolveConflictOnlyChangedSettings();
                        }
                    }
                }
            }
            finally
            {
                // End is logged even on cancel.
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtConflictWorker.reflectPageLayoutDeviceSettings");
            }
        }

        /// <summary>
        /// 印刷テンプレートのコンフリクト解消結果のインスタンスを作成する。
        /// </summary>
        /// <param name="i_conflictResultSet">属性解消結果リスト</param>
        /// <param name="i_printSettings">印刷設定</param>
        /// <param name="i_isPresetTemplate">プリセットテンプレートかどうか</param>
        /// <returns>作成結果</returns>
        private CDtConflictResultSet.CDtPrintSettingsConflictResult createTemplateResolveConflictResult(ReadOnlyCollection<CDtConflictResultSet.CDtAttributeConflictResult> i_conflictResultSet, IDtPrintSettings i_printSettings, bool i_isPresetTemplate)
        {
            // Built fresh; only entries that pass both lists end up here.
            CDtConflictResultSet.CDtPrintSettingsConflictResult result = new CDtConflictResultSet.CDtPrintSettingsConflictResult();
            // The ignore and skip lists both come from the given settings. An attribute in either
            // list is left out.
            ReadOnlyCollection<DtAttribute> ignoreAttributeIdTable = CDtPrintSettingsUtility.GetIgnoreCompareTemplateSettings(i_printSettings, i_isPresetTemplate);
            // Checked between building the two lists.
            throwExceptionIfCancelTokenOn();
            ReadOnlyCollection<DtAttribute> skipAttributeIdTable = CDtPrintSettingsUtility.GetSkipTemplateSettings(i_printSettings);
            // 結果表から印刷テンプレートの比較評価の対象としないで属性を除いて、一つにする。
            foreach (CDtConflictResultSet.CDtAttributeConflictResult attributeConflictResult in i_conflictResultSet)
            {
                // 特定操作による処理遅延対策
                throwExceptionIfCancelTokenOn();
                // Kept only if in neither list.
                if (!ignoreAttributeIdTable.Contains(attributeConflictResult.AttributeID) && !skipAttributeIdTable.Contains(attributeConflictResult.AttributeID))
                {
                    // Merged into the filtered result.
                    result.Merge(attributeConflictResult);
                }
            }
            // The template's resolved entries without ignored or skipped attributes.
            return result;
        }

        /// <summary>
        /// コンフリクト解消処理のキャンセルが呼び出されたのであれば、CDtCancelConflictExceptionを投げる。
        /// </summary>
        /// <exception cref="CDtCancelConflictException">キャンセルが呼び出された場合</exception>
        private void throwExceptionIfCancelTokenOn()
        {
            // Called at nearly every step and inside loops, so cancellation takes effect between
            // steps, not in the middle of one. Values already written to the handler stay written.
            if (m_cancelToken.IsCancellationRequested)
            {
                // Thrown to end the whole resolve from wherever it is.
                throw new CDtCancelConflictException("コンフリクト解消処理のキャンセルが呼び出されました");
            }
        }

        /// <summary>
        /// iwd読込時のホールパンチ属性値を丸める
        /// </summary>
        /// <param name="i_alternativeHandler">解消結果判定用オルタナティブハンドラ</param>
        /// <param name="i_beforePrintSettings">解消前の印刷設定</param>
        private CDtConflictResultSet roundIwdHolePunch(CDtAlternativeHandler i_alternativeHandler, IDtPrintSettings i_beforePrintSettings)
        {
            // Returned empty when no rounding is needed.
            CDtConflictResultSet result = new CDtConflictResultSet();

            // The value comes from the snapshot taken before the full resolve, not from the
            // current document value.
            DtHolePunch currentSetVaule = (DtHolePunch)i_beforePrintSettings.GetValue(DtAttribute.HolePunch);
            // NoAssign is left as the full resolve produced it.
            if (DtHolePunch.NoAssign != currentSetVaule)
            {
                // 様式非選択の値を取得
                CDtDevice device = m_binderFile.CurrentDevice;
                // Rounding applies only when the device supports hole punching and the
                // loaded value is Off. In every other case, including NoAssign, the document keeps
                // what the full resolve produced.
                if (device.IsAvailableDeviceCapability(DtDeviceCapability.HolePunch)
                    && DtHolePunch.Off == currentSetVaule)
                {
                    // デバイスが様式非選択対応且つ、解消前の属性値がオフだったケース

                    // 変更候補のリスト作成
                    List<Int32> alternativeSource = new List<Int32>();
                    // Candidate IDs are the device's document alternatives for hole punch in the
                    // handler's print mode, without NoAssign.
                    foreach (var alternativeItem in i_alternativeHandler.GetDocumentAlternative(DtAlternativeKind.HolePunch, device, m_printSettingsHandler.GetPrintMode()))
                    {
                        if (DtHolePunch.NoAssign != (DtHolePunch)alternativeItem.ID)
                        {
                            // Collected as integers for the check below.
                            alternativeSource.Add((Int32)alternativeItem.ID);
                        }
                    }

                    // 変更候補外の値であれば、先頭値に入れ替える(解消結果の属性値は丸め処理のタイミングでは先頭値)
                    if (!alternativeSource.Contains((Int32)currentSetVaule)
                        && 0 < alternativeSource.Count)
                    {
                        // Off is replaced by the first candidate when Off is not offered and at
                        // least one candidate exists. Example: candidates A and B without Off give
                        // A.
                        DtHolePunch fixValue = (DtHolePunch)alternativeSource.First();
                        // Written as a document value change, so the changed-only resolve that
                        // follows picks it up.
                        m_printSettingsHandler.SetDocumentValue(DtAttribute.HolePunch, fixValue);
                        // Resolves the document level again for the new value.
                        result = this.resolveConflictInDocumentOnlyChangedSettings();
                    }
                }
            }

            // Empty unless rounding took place.
            return result;
        }

        /// <summary>
        /// 印刷モードに応じて給紙方向を設定する
        /// </summary>
        private void setPaperOrientByChangedPrintMode()
        {
            // Does nothing unless the oldest recorded print mode change really changed the value.
            CDtPrintSettingsHandler.CDtChangedPrintMode changedPrintMode = m_printSettingsHandler.HistoryPrintSettings.GetPrintModeOldestChangedValue();
            if (null != changedPrintMode && changedPrintMode.IsChangedValue)
            {
                // Also needs a recorded print style change. Its before and after values decide the
                // flip.
                CDtBeforeAfterAttributeValue changedPrintStyle = m_printSettingsHandler.HistoryPrintSettings.GetDocumentLatestChangedValue(DtAttribute.PrintStyle);
                if (null != changedPrintStyle)
                {
                    // Style before the change.
                    DtPrintStyle printStyleOldMode = (DtPrintStyle)changedPrintStyle.BeforeValue;
                    // Style after the change.
                    DtPrintStyle printStyleChangeMode = (DtPrintStyle)changedPrintStyle.AfterValue;

                    // The paper direction is flipped only when the print style moved into or out
                    // of booklet, because booklet printing turns the sheet by a quarter. A change
                    // between two non-booklet styles keeps the direction.
                    if ((DtPrintStyle.Booklet == printStyleOldMode && DtPrintStyle.Booklet != printStyleChangeMode)
                     || (DtPrintStyle.Booklet != printStyleOldMode && DtPrintStyle.Booklet == printStyleChangeMode))
                    {
                        // Portrait becomes Landscape. Landscape or any other value, Auto included,
                        // becomes Portrait. No resolve runs here; the callers resolve afterwards.
                        DtPaperOrient paperOrient = (DtPaperOrient)m_printSettingsHandler.GetDocumentValue(DtAttribute.PaperOrient);
                        if (DtPaperOrient.Portrait == paperOrient)
                        {
                            // Portrait turns to Landscape.
                            m_printSettingsHandler.SetDocumentValue(DtAttribute.PaperOrient, DtPaperOrient.Landscape);
                        }
                        else
                        {
                            // Any other orientation becomes Portrait.
                            m_printSettingsHandler.SetDocumentValue(DtAttribute.PaperOrient, DtPaperOrient.Portrait);
                        }
                    }
                }
            }
        }

        #endregion
    }
}
