/*
 * Resolves conflicts among a page's print settings by giving CDtResolveConflictBase page-specific
 * state and hooks, and wraps the base resolution calls with logging at entry and exit.
 * InitializeResolveConflict must come first. It records the cancel token, paper size and modes,
 * flags the document, before and after settings read-only, and clones a writable working copy that
 * all later steps change. The overrides share that working object: they merge it with document
 * settings for influence and pass it by ref to per-attribute round commands. InitializeFinished
 * resets the flags and releases the references, so it follows the final resolution call.
 */
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Conflict.Command;
using Selnevel.elroVo.Binder.Device;
using Selnevel.elroVo.Common.PaperUtility;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Threading;
using System.Timers;

namespace Selnevel.elroVo.Binder.Conflict
{
    /// <summary>
    /// ページの印刷設定の競合を解消するクラスです。
    /// </summary>
    internal class CDtResolveConflictInPage : CDtResolveConflictBase
    {
        #region 定数
        /// <summary>
        /// Prefix used in every log entry and error message written by this class.
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtResolveConflictInPage";
        /// <summary>
        /// Only passed to the base constructor together with DtAttributeTarget.Page; this class
        /// never opens the file itself.
        /// </summary>
        private const string ALTERNATIVE_XML_FILENAME = "ConflictInPage.xml";
        #endregion

        #region メンバ変数
        /// <summary>
        /// Document-level settings after the change. They are read-only during a run, merged as the
        /// second input in GetInfluencePrintSettings, and given to every round command.
        /// </summary>
        private IDtPrintSettings m_documentPrintSettings;
        /// <summary>
        /// Baseline for the page. GetTriggerChangedValue reads the before side of each pair from
        /// here, and ApplyChangedAfterPrintSettings swaps it for a clone of the after settings.
        /// </summary>
        private IDtPrintSettings m_changedBeforePagePrintSettings;
        /// <summary>
        /// Page settings as changed by the application. They are only read here, as the source
        /// ApplyChangedAfterPrintSettings clones.
        /// </summary>
        private IDtPrintSettings m_changedAfterPagePrintSettings;
        /// <summary>
        /// The single writable settings object during a run. SetChangedValue edits it, round
        /// commands may replace it via ref, and both GetPrintSettingsWithConflictResult and
        /// GetTriggerPrintSettings hand it out.
        /// </summary>
        private IDtPrintSettings m_conflictResutPrintSettings;
        #endregion

        #region プロパティ
        private CDtAttributeAlternativePage _pageAlternative = null;
        /// <summary>
        /// Created from DefaultSettings on first access and reused by every later
        /// RoundAttributeValue call, so it reflects DefaultSettings as they were at that first use.
        /// </summary>
        private CDtAttributeAlternativePage PageAlternative
        {
            get
            {
                if (_pageAlternative == null)
                {
                    _pageAlternative = new CDtAttributeAlternativePage(DefaultSettings);
                }
                return _pageAlternative;
            }
        }
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtResolveConflictInPage(
            CDtPrintSettings i_defaultPrintSettings,
            CDtDefaultSettings i_defaultSettings,
            CDtDevice i_device,
            DtCustomUnmaskAttributes i_unmaskAttributes)
            : base(
                i_defaultPrintSettings,
                i_defaultSettings,
                i_device,
                DtAttributeTarget.Page,
                ALTERNATIVE_XML_FILENAME,
                i_unmaskAttributes)
        {
        }
        #endregion

        #region パブリックメソッド
        /// <summary>
        /// 初期化処理です。
        /// </summary>
        /// <param name="i_customPaperMode">カスタム用紙設定処理モード指示</param>
        /// <param name="i_conflictMode">競合調整判定モード</param>
        /// <param name="i_documentStructure">文書部構造</param>
        /// <param name="i_pageStructure">ページ部構造</param>
        /// <param name="i_cancelToken">キャンセル判定が出来るトークン</param>
        public void InitializeResolveConflict(
            DtCustomPaperMode i_customPaperMode,
            DtPrintMode i_printMode,
            DtConflictMode i_conflictMode,
            CDtStructure i_documentStructure,
            CDtStructure i_pageStructure,
            CancellationToken i_cancelToken)
        {
            // The token is saved before the first check so that check tests this call's token, not
            // one kept from an earlier run.
            m_cancelToken = i_cancelToken;

            ThrowExceptionIfCancelTokenOn();

            // The page's paper size is later copied into FirstPageSize on each round command
            // before it runs.
            m_firstPageSize = i_pageStructure.PaperSize;
            m_customPaperMode = i_customPaperMode;
            m_conflictMode = i_conflictMode;

            // Every input set is marked read-only as soon as it is taken. Both structures and
            // their settings must be non-null, or this dereference throws.
            this.m_documentPrintSettings = i_documentStructure.ChangedAfterPrintSettings;
            this.m_documentPrintSettings.IsReadOnly = true;

            this.m_changedBeforePagePrintSettings = i_pageStructure.ChangedBeforePrintSettings;
            this.m_changedBeforePagePrintSettings.IsReadOnly = true;

            this.m_changedAfterPagePrintSettings = i_pageStructure.ChangedAfterPrintSettings;
            this.m_changedAfterPagePrintSettings.IsReadOnly = true;

            // The working result begins as a clone of the before settings, so edits during
            // resolution never touch the structure's own before object. It is the only set left
            // writable.
            this.m_conflictResutPrintSettings = i_pageStructure.ChangedBeforePrintSettings.Clone();
            this.m_conflictResutPrintSettings.IsReadOnly = false;

            PrintMode = i_printMode;
        }

        /// <summary>
        /// 初期化処理完了処理です。
        /// </summary>
        public void InitializeFinished()
        {
            // On a cancelled token the method throws here, and all flags stay read-only with every
            // reference kept.
            ThrowExceptionIfCancelTokenOn();

            // Needs all four fields set, as InitializeResolveConflict leaves them. If one is null,
            // for example when only GetUsableAttributes has run, the first access throws
            // NullReferenceException.
            this.m_documentPrintSettings.IsReadOnly = false;
            this.m_changedBeforePagePrintSettings.IsReadOnly = false;
            this.m_changedAfterPagePrintSettings.IsReadOnly = false;
            this.m_conflictResutPrintSettings.IsReadOnly = false;

            // Once the references are released, the overrides below would dereference null, so
            // resolution can only resume after InitializeResolveConflict runs again.
            this.m_documentPrintSettings = null;
            this.m_changedBeforePagePrintSettings = null;
            this.m_changedAfterPagePrintSettings = null;
            this.m_conflictResutPrintSettings = null;
        }

        /// <summary>
        /// アプリケーションから指定された新旧印刷設定情報を対象とし、全ての競合解消結果を返します。
        /// </summary>
        /// <returns>全ての印刷設定の競合解消結果</returns>
        public override CDtConflictResultSet.CDtPrintSettingsConflictResult ResolveConflictAllSettings()
        {
            // Starts as an empty result so the finally block always has something to log. If the
            // base call throws, this empty object is logged and the exception still propagates.
            CDtConflictResultSet.CDtPrintSettingsConflictResult printSettingsConflictResult
                = new CDtConflictResultSet.CDtPrintSettingsConflictResult();

            try
            {
                // ログ出力(関数開始)
                CDtDefines.LOGGER.LogFunctionStart(string.Format(@"{0}.{1}", LOG_CLASS_NAME, MethodBase.GetCurrentMethod().Name));

                // The resolution itself is in the base class; this override only adds the start
                // and end log entries around it.
                printSettingsConflictResult = base.ResolveConflictAllSettings();
            }
            finally
            {
                // ログ出力(関数終了)
                CDtDefines.LOGGER.LogFunctionEnd(
                    string.Format(@"{0}.{1}", LOG_CLASS_NAME, MethodBase.GetCurrentMethod().Name),
                    "Return = {0}", printSettingsConflictResult);
            }

            return printSettingsConflictResult;
        }

        /// <summary>
        /// 指定された変更後の印刷設定を起点に、競合解消結果を返します。
        /// </summary>
        /// <param name="i_changedValue">印刷設定の競合解消の起点となる変更後の値</param>
        /// <returns>指定された印刷設定を起点にした競合解消結果</returns>
        public override Selnevel.elroVo.Binder.Common.CDtConflictResultSet.CDtPrintSettingsConflictResult ResolveConflictOnlyChangedSettings(
            Selnevel.elroVo.Binder.Conflict.CDtBeforeAfterAttributeValue i_changedValue)
        {
            // Same fallback as above: the exit log shows an empty result when the base call
            // throws.
            CDtConflictResultSet.CDtPrintSettingsConflictResult printSettingsConflictResult
                = new CDtConflictResultSet.CDtPrintSettingsConflictResult();

            try
            {
                // ログ出力(関数開始)
                CDtDefines.LOGGER.LogFunctionStart(string.Format(@"{0}.{1}", LOG_CLASS_NAME, MethodBase.GetCurrentMethod().Name),
                    "Argument1 = {0}", i_changedValue);

                // i_changedValue goes to the base unchanged. When such a pair is applied,
                // SetChangedValue below treats a null AfterValue as a removal.
                printSettingsConflictResult = base.ResolveConflictOnlyChangedSettings(i_changedValue);
            }
            finally
            {
                // ログ出力(関数終了)
                CDtDefines.LOGGER.LogFunctionEnd(
                    string.Format(@"{0}.{1}", LOG_CLASS_NAME, MethodBase.GetCurrentMethod().Name),
                    "Return = {0}", printSettingsConflictResult);
            }

            return printSettingsConflictResult;
        }

        /// <summary>
        /// 指定された印刷設定を参照し使用可能な属性の一覧を返します。
        /// </summary>
        /// <param name="i_printMode">基準とする印刷の種類</param>
        /// <param name="i_documentPrintSettings">文書の印刷設定</param>
        /// <param name="i_pagePrintSettings">ページの印刷設定</param>
        /// <returns>指定された印刷設定を参照し使用可能な属性の一覧</returns>
        public IDictionary<DtAttribute, bool> GetUsableAttributes(DtPrintMode i_printMode, IDtPrintSettings i_documentPrintSettings, IDtPrintSettings i_pagePrintSettings)
        {
            // Stays null if anything throws before the base lookup returns, and the exit log then
            // reports null.
            IDictionary<DtAttribute, bool> usableAttributeDictionary = null;

            try
            {
                // ログ出力(関数開始)
                CDtDefines.LOGGER.LogFunctionStart(string.Format(@"{0}.{1}", LOG_CLASS_NAME, MethodBase.GetCurrentMethod().Name),
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_printMode, nameof(IDtPrintSettings), nameof(IDtPrintSettings));

                // Only the document settings and working result are replaced here. The before and
                // after fields, paper size and both modes keep earlier values. The caller's
                // document object remains flagged read-only after return.
                this.m_documentPrintSettings = i_documentPrintSettings;
                this.m_documentPrintSettings.IsReadOnly = true;

                // The clone keeps the caller's page settings unchanged while the checks run
                // against the working copy.
                this.m_conflictResutPrintSettings = i_pagePrintSettings.Clone();
                this.m_conflictResutPrintSettings.IsReadOnly = false;

                PrintMode = i_printMode;

                // Calls the base overload for the page target only once PrintMode and both
                // settings fields are set.
                usableAttributeDictionary = GetUsableAttributes(DtAttributeTarget.Page);
            }
            finally
            {
                // ログ出力(関数終了)
                CDtDefines.LOGGER.LogFunctionEnd(
                    string.Format(@"{0}.{1}", LOG_CLASS_NAME, MethodBase.GetCurrentMethod().Name),
                    "Return = {0}", usableAttributeDictionary);
            }

            return usableAttributeDictionary;
        }

        /// <summary>
        /// 指定された属性が使用可能かどうかを判定します。
        /// </summary>
        /// <param name="i_attribute">使用可否を判定するプリントパラトレーン属性</param>
        /// <returns>使用可能な場合はtrue、それ以外はfalse</returns>
        public bool IsUsableAttribute(DtAttribute i_attribute)
        {
            // Tests against the document and working settings that are current at the time of the
            // call, so an earlier initialization or GetUsableAttributes call is required. An
            // attribute with no round command reports false.
            return IsValidAttribute(
                i_attribute: i_attribute);
        }
        #endregion

        #region オーバーライド(Object)
        /// <summary>
        /// ToString()のオーバーライド
        /// </summary>
        /// <returns>ToString()の文字列</returns>
        public override string ToString()
        {
            // Adds only a "Base: " prefix to the base text and includes no page state.
            return string.Format(
                CultureInfo.CurrentCulture,
                "Base: {0}",
                base.ToString());
        }
        #endregion

        #region オーバーライド(CDtResolveConflictBase)
        /// <summary>
        /// 変更後の印刷設定を競合解消の印刷設定にセットします。
        /// </summary>
        protected override void ApplyChangedAfterPrintSettings()
        {
            // Checked before any state is replaced, so a cancelled run keeps the working and
            // baseline settings intact.
            ThrowExceptionIfCancelTokenOn();
            // Two independent clones are made. The working result and the new baseline start
            // equal, so any later edit to the working copy appears as a difference in
            // GetTriggerChangedValue.
            m_conflictResutPrintSettings = this.m_changedAfterPagePrintSettings.Clone();
            m_changedBeforePagePrintSettings = this.m_changedAfterPagePrintSettings.Clone();
        }

        /// <summary>
        /// 指定された変更後の値を競合解消結果の印刷設定に適用します。
        /// </summary>
        /// <param name="i_changedValue">適用する変更後の値</param>
        protected override void SetChangedValue(CDtBeforeAfterAttributeValue i_changedValue)
        {
            // A null AfterValue deletes the attribute from the working settings instead of storing
            // null; any other value overwrites the stored one.
            if (i_changedValue.AfterValue == null)
            {
                m_conflictResutPrintSettings.RemoveAttribute(i_changedValue.AttributeID);
            }
            else
            {
                m_conflictResutPrintSettings.SetValue(i_changedValue.AttributeID, i_changedValue.AfterValue);
            }
        }

        /// <summary>
        /// 競合解消結果の印刷設定を返します。
        /// </summary>
        /// <returns>競合解消結果の印刷設定</returns>
        protected override IDtPrintSettings GetPrintSettingsWithConflictResult()
        {
            // Returns the live working object itself, so later edits during resolution show
            // through this reference.
            return m_conflictResutPrintSettings;
        }

        /// <summary>
        /// 競合解消結果の印刷設定を返します。
        /// </summary>
        /// <returns>用紙サイズ関連属性を考慮した競合解消結果の印刷設定</returns>
        protected override IDtPrintSettings GetInfluencePrintSettings()
        {
            ThrowExceptionIfCancelTokenOn();
            // Merges the working page settings (first argument) with the document settings
            // (second). CDtConflictUtility.MergePrintSettings decides precedence on shared keys.
            IDtPrintSettings chapterInfluencePrintSettings
                 = CDtConflictUtility.MergePrintSettings(this.m_conflictResutPrintSettings, this.m_documentPrintSettings);

            return chapterInfluencePrintSettings;
        }

        /// <summary>
        /// 指定された属性の変更前と変更後の値を、変更前：ページ単位変更前の値、変更後：競合解消処理途中の印刷設定の値で取得し返します。
        /// </summary>
        /// <param name="i_attributeKey">変更前と変更後の値を取得する属性キー</param>
        /// <returns>指定された属性の変更前と変更後の値</returns>
        protected override CDtBeforeAfterAttributeValue GetTriggerChangedValue(DtAttribute i_attributeKey)
        {
            // Before comes from the baseline and after from the working copy. If the baseline
            // holds A for the key and the working copy now holds B, the pair is (key, A, B); an
            // untouched key yields equal sides.
            return new CDtBeforeAfterAttributeValue(i_attributeKey,
                this.m_changedBeforePagePrintSettings.GetValue(i_attributeKey),
                this.m_conflictResutPrintSettings.GetValue(i_attributeKey));
        }

        /// <summary>
        /// トリガーデータの印刷設定を返します。
        /// </summary>
        /// <returns>トリガーデータの印刷設定</returns>
        protected override IDtPrintSettings GetTriggerPrintSettings()
        {
            // Same object as the conflict result, so trigger data always shows the latest edit.
            return this.m_conflictResutPrintSettings;
        }

        /// <summary>
        /// 文書の印刷設定を返します。
        /// </summary>
        /// <returns>文書の印刷設定</returns>
        protected override IDtPrintSettings GetDocumentPrintSettings()
        {
            return this.m_documentPrintSettings;
        }

        /// <summary>
        /// ページ単位変更前の印刷設定を返します。
        /// </summary>
        /// <returns>ページ単位変更前の印刷設定</returns>
        protected override IDtPrintSettings GetChangedBeforePrintSettings()
        {
            return this.m_changedBeforePagePrintSettings;
        }

        /// <summary>
        /// 対象属性の競合調整処理を行います。
        /// </summary>
        /// <param name="i_roundArguments">調整処理の引数</param>
        protected override void RoundAttributeValue(CDtRoundArguments i_roundArguments)
        {
            try
            {
                // Looked up by the target attribute. A null command means there is nothing to
                // round, and the settings stay unchanged.
                CDtRoundCommand roundCommand = GetRoundCommand(i_roundArguments.TargetAttributeID);

                if (roundCommand != null)
                {
                    // Set just before use with this run's paper size, the argument's change
                    // history, print mode, custom paper mode and conflict mode.
                    roundCommand.FirstPageSize = m_firstPageSize;
                    roundCommand.ChangedHistory = i_roundArguments.ChangedAttributeHistory;
                    roundCommand.PrintMode = PrintMode;
                    roundCommand.CustomPaperMode = m_customPaperMode;
                    roundCommand.ConflictMode = m_conflictMode;

                    // The cancellation check comes after configuration and right before the only
                    // step that can change the settings.
                    ThrowExceptionIfCancelTokenOn();
                    try
                    {
                        // Passed by ref, so the command may store a different object in
                        // m_conflictResutPrintSettings. That object is then what all later steps
                        // and the result getters use.
                        roundCommand.RoundPageValueByOtherAttributeModification(
                            this.PageAlternative,
                            i_roundArguments.TriggerAttributeData,
                            this.m_documentPrintSettings,
                            ref this.m_conflictResutPrintSettings);
                    }
                    catch (Exception)
                    {
                        // The arguments are logged, and `throw;` rethrows the same exception with
                        // its stack trace intact.
                        CDtDefines.LOGGER.LogError(LOG_CLASS_NAME + @".RoundAttributeValueメソッドでエラーが発生しました。パラメータ:{0}",
                            i_roundArguments);

                        throw;
                    }
                }
            }
            finally
            {
            }
        }

        /// <summary>
        /// 指定された属性を調整対象外としてラウンド処理を行う属性をデバイス能力調整を行います。
        /// </summary>
        /// <param name="i_attribute">調整処理を行う属性</param>
        protected override void RoundAttributeValueDeviceCapablity(DtAttribute i_attribute)
        {
            // 何もしない
        }

        /// <summary>
        /// 指定された属性の値を特定条件で変更するラウンド処理を行います。
        /// </summary>
        /// <param name="i_attribute">調整処理を行う属性</param>
        protected override void UpdateAttributeValue(DtAttribute i_attribute)
        {
            try
            {
                // Same lookup by attribute. A null command leaves the working settings as they
                // are.
                CDtRoundCommand roundCommand = GetRoundCommand(i_attribute);

                if(roundCommand != null)
                {
                    // ChangedHistory is not set here, unlike in RoundAttributeValue, because
                    // UpdatePageValue receives only the document settings and the working result.
                    roundCommand.FirstPageSize = m_firstPageSize;
                    roundCommand.PrintMode = PrintMode;
                    roundCommand.CustomPaperMode = m_customPaperMode;
                    roundCommand.ConflictMode = m_conflictMode;

                    ThrowExceptionIfCancelTokenOn();
                    try
                    {
                        // Also by ref, so the command may replace the working object.
                        roundCommand.UpdatePageValue(
                            i_documentPrintSettings: this.m_documentPrintSettings,
                            io_pagePrintSettings: ref this.m_conflictResutPrintSettings);
                    }
                    catch (Exception)
                    {
                        // Logs the attribute and rethrows the original exception.
                        CDtDefines.LOGGER.LogError(LOG_CLASS_NAME + @".UpdateAttributeValueメソッドでエラーが発生しました。属性:{0}",
                            i_attribute);

                        throw;
                    }
                }
            }
            finally
            {
            }
        }

        /// <summary>
        /// 指定された属性値がコマンド内属性とコマンド間属性の値に対し有効であるかどうかを判定します。
        /// </summary>
        /// <param name="i_attribute">判定対象の属性キー</param>
        /// <returns>属性値が有効である場合はtrue、そうでなければfalse</returns>
        protected override bool IsValidAttribute(DtAttribute i_attribute)
        {
            // Defaults to false, so an attribute with no round command is reported as not valid.
            bool isValid = false;

            try
            {
                CDtRoundCommand roundCommand = GetRoundCommand(i_attribute);

                if (roundCommand != null)
                {
                    roundCommand.FirstPageSize = m_firstPageSize;
                    roundCommand.PrintMode = PrintMode;
                    roundCommand.CustomPaperMode = m_customPaperMode;
                    roundCommand.ConflictMode = m_conflictMode;

                    ThrowExceptionIfCancelTokenOn();
                    try
                    {
                        // Validity is judged against the document settings and the current working
                        // result, not against the before or after settings.
                        isValid = roundCommand.IsValidPageAttribute(this.m_documentPrintSettings, this.m_conflictResutPrintSettings);
                    }
                    catch (Exception)
                    {
                        CDtDefines.LOGGER.LogError(LOG_CLASS_NAME + @".IsValidAttributeメソッドでエラーが発生しました。属性:{0}",
                            i_attribute);

                        throw;
                    }
                }
            }
            finally
            {
            }

            return isValid;
        }
        #endregion
    }
}
