/*
 * Resolves conflicts among a chapter's print settings by giving CDtResolveConflictBase
 * chapter-specific state and hooks, and wraps the base resolution calls with entry and exit
 * logging. InitializeResolveConflict must run first. It stores the cancel token, paper size and
 * modes, marks the document, before and after settings read-only, and builds a writable clone that
 * every later step edits. The overrides read and update that one working object, merge it with the
 * document settings for influence, and pass it by ref to a round command looked up per attribute.
 * InitializeFinished clears the flags and drops all four references, so it comes after the last
 * resolution call.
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
    /// 章の一括印刷設定の競合を解消するクラスです。
    /// </summary>
    internal class CDtResolveConflictInChapter : CDtResolveConflictBase
    {
        #region 定数
        /// <summary>
        /// Prefix used in every log entry and error message written by this class.
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtResolveConflictInChapter";
        /// <summary>
        /// Only handed to the base constructor together with DtAttributeTarget.Chapter; nothing in
        /// this class opens the file itself.
        /// </summary>
        private const string ALTERNATIVE_XML_FILENAME = "ConflictInChapter.xml";
        #endregion

        #region メンバ変数
        /// <summary>
        /// Document-level settings after the change. They are read-only during a run, are the
        /// second input to the merge in GetInfluencePrintSettings, and are passed to every round
        /// command.
        /// </summary>
        private IDtPrintSettings m_documentPrintSettings;
        /// <summary>
        /// Baseline for the chapter. GetTriggerChangedValue takes the before side of each pair from
        /// here, and ApplyChangedAfterPrintSettings replaces it with a clone of the after settings.
        /// </summary>
        private IDtPrintSettings m_changedBeforeChapterPrintSettings;
        /// <summary>
        /// Chapter settings as changed by the application. They are only read here, as the source
        /// cloned by ApplyChangedAfterPrintSettings.
        /// </summary>
        private IDtPrintSettings m_changedAfterChapterPrintSettings;
        /// <summary>
        /// The single writable settings object during a run. SetChangedValue edits it, round
        /// commands may replace it through ref, and both GetPrintSettingsWithConflictResult and
        /// GetTriggerPrintSettings return it.
        /// </summary>
        private IDtPrintSettings m_conflictResutPrintSettings;
        #endregion

        #region プロパティ
        private CDtAttributeAlternativeChapter _chapterAlternative = null;
        /// <summary>
        /// Built from DefaultSettings on first access and reused for every later
        /// RoundAttributeValue call, so it reflects DefaultSettings as they stood at that first
        /// use.
        /// </summary>
        private CDtAttributeAlternativeChapter ChapterAlternative
        {
            get
            {
                if (_chapterAlternative == null)
                {
                    _chapterAlternative = new CDtAttributeAlternativeChapter(DefaultSettings);
                }
                return _chapterAlternative;
            }
        }
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtResolveConflictInChapter(
            CDtPrintSettings i_defaultPrintSettings,
            CDtDefaultSettings i_defaultSettings,
            CDtDevice i_device,
            DtCustomUnmaskAttributes i_unmaskAttributes)
            : base(
                i_defaultPrintSettings,
                i_defaultSettings,
                i_device,
                DtAttributeTarget.Chapter,
                ALTERNATIVE_XML_FILENAME,
                i_unmaskAttributes)
        {
        }
        #endregion

        #region パブリックメソッド
        /// <summary>
        /// 初期化処理です。
        /// </summary>
        /// <param name="i_customPaperMode">カスタム用紙設定有効判定処理</param>
        /// <param name="i_conflictMode">競合調整判定モード</param>
        /// <param name="i_documentStructure">文書部構造</param>
        /// <param name="i_chapterStructure">章部構造</param>
        /// <param name="i_cancelToken">キャンセル判定が出来るトークン</param>
        public void InitializeResolveConflict(
            DtCustomPaperMode i_customPaperMode,
            DtPrintMode i_printMode,
            DtConflictMode i_conflictMode,
            CDtStructure i_documentStructure,
            CDtStructure i_chapterStructure,
            CancellationToken i_cancelToken)
        {
            // The token is stored before the first check so ThrowExceptionIfCancelTokenOn tests
            // this call's token rather than one left from an earlier run.
            m_cancelToken = i_cancelToken;

            ThrowExceptionIfCancelTokenOn();

            // The chapter's paper size is later copied into FirstPageSize on each round command
            // before it runs.
            m_firstPageSize = i_chapterStructure.PaperSize;
            m_customPaperMode = i_customPaperMode;
            m_conflictMode = i_conflictMode;

            // Each input set is flagged read-only as soon as it is taken. Both structures and
            // their settings must be non-null, or the dereference throws here.
            this.m_documentPrintSettings = i_documentStructure.ChangedAfterPrintSettings;
            this.m_documentPrintSettings.IsReadOnly = true;

            this.m_changedBeforeChapterPrintSettings = i_chapterStructure.ChangedBeforePrintSettings;
            this.m_changedBeforeChapterPrintSettings.IsReadOnly = true;

            this.m_changedAfterChapterPrintSettings = i_chapterStructure.ChangedAfterPrintSettings;
            this.m_changedAfterChapterPrintSettings.IsReadOnly = true;

            // The working result starts as a clone of the before settings, so edits made during
            // resolution never reach the structure's own before object. It is the only one left
            // writable.
            this.m_conflictResutPrintSettings = i_chapterStructure.ChangedBeforePrintSettings.Clone();
            this.m_conflictResutPrintSettings.IsReadOnly = false;

            PrintMode = i_printMode;
        }

        /// <summary>
        /// 初期化処理完了処理です。
        /// </summary>
        public void InitializeFinished()
        {
            // If the token is cancelled, the method throws here, and all flags stay read-only with
            // every reference still held.
            ThrowExceptionIfCancelTokenOn();

            // Needs all four fields set, as InitializeResolveConflict leaves them. If one is null,
            // for example when only GetUsableAttributes has run, the first dereference throws
            // NullReferenceException.
            this.m_documentPrintSettings.IsReadOnly = false;
            this.m_changedBeforeChapterPrintSettings.IsReadOnly = false;
            this.m_changedAfterChapterPrintSettings.IsReadOnly = false;
            this.m_conflictResutPrintSettings.IsReadOnly = false;

            // After the references are cleared, the overrides below would dereference null, so no
            // resolution call may follow until InitializeResolveConflict runs again.
            this.m_documentPrintSettings = null;
            this.m_changedBeforeChapterPrintSettings = null;
            this.m_changedAfterChapterPrintSettings = null;
            this.m_conflictResutPrintSettings = null;
        }

        /// <summary>
        /// アプリケーションから指定された新旧印刷設定情報を対象とし、全ての競合解消結果を返します。
        /// </summary>
        /// <returns>全ての印刷設定の競合解消結果</returns>
        public override CDtConflictResultSet.CDtPrintSettingsConflictResult ResolveConflictAllSettings()
        {
            // Starts as an empty result so the finally block always has something to log. If the
            // base call throws, the exit log shows this empty object and the exception still
            // propagates.
            CDtConflictResultSet.CDtPrintSettingsConflictResult printSettingsConflictResult
                = new CDtConflictResultSet.CDtPrintSettingsConflictResult();

            try
            {
                // ログ出力(関数開始)
                CDtDefines.LOGGER.LogFunctionStart(string.Format(@"{0}.{1}", LOG_CLASS_NAME, MethodBase.GetCurrentMethod().Name));

                // The resolution itself lives in the base class; this override only adds the start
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
            // Same fallback as above: an empty result is logged on exit when the base call throws.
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
        /// <param name="i_chapterPrintSettings">章の印刷設定</param>
        /// <returns>指定された印刷設定を参照し使用可能な属性の一覧</returns>
        public IDictionary<DtAttribute, bool> GetUsableAttributes(DtPrintMode i_printMode, IDtPrintSettings i_documentPrintSettings, IDtPrintSettings i_chapterPrintSettings)
        {
            // Remains null if anything throws before the base lookup returns, and the exit log
            // then reports null.
            IDictionary<DtAttribute, bool> usableAttributeDictionary = null;

            try
            {
                // ログ出力(関数開始)
                CDtDefines.LOGGER.LogFunctionStart(string.Format(@"{0}.{1}", LOG_CLASS_NAME, MethodBase.GetCurrentMethod().Name),
                    "Argument1 = {0} : Argument2 = {1}", i_printMode, nameof(IDtPrintSettings), nameof(IDtPrintSettings));

                // Unlike InitializeResolveConflict, only the document settings and the working
                // result are set here. The before and after fields, paper size and both modes keep
                // their earlier values. The caller's document object is still flagged read-only
                // when this method returns.
                this.m_documentPrintSettings = i_documentPrintSettings;
                this.m_documentPrintSettings.IsReadOnly = true;

                // Cloning leaves the caller's chapter settings untouched while the checks run
                // against the working copy.
                this.m_conflictResutPrintSettings = i_chapterPrintSettings.Clone();
                this.m_conflictResutPrintSettings.IsReadOnly = false;

                PrintMode = i_printMode;

                // Calls the base overload for the chapter target only after PrintMode and both
                // settings fields are in place.
                usableAttributeDictionary = GetUsableAttributes(DtAttributeTarget.Chapter);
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
            // Tests against whichever document and working settings are current, so an earlier
            // initialization or GetUsableAttributes call is required. An attribute without a round
            // command reports false.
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
            // Adds only a "Base: " prefix to the base text and includes no chapter state.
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
            // Checked before any state is replaced, so a cancelled run leaves the working and
            // baseline settings as they were.
            ThrowExceptionIfCancelTokenOn();
            // Two separate clones are made. The working result and the new baseline start equal
            // but are independent objects, so later edits to the working copy appear as
            // differences in GetTriggerChangedValue.
            m_conflictResutPrintSettings = this.m_changedAfterChapterPrintSettings.Clone();
            m_changedBeforeChapterPrintSettings = this.m_changedAfterChapterPrintSettings.Clone();
        }

        /// <summary>
        /// 指定された変更後の値を競合解消結果の印刷設定に適用します。
        /// </summary>
        /// <param name="i_changedValue">適用する変更後の値</param>
        protected override void SetChangedValue(CDtBeforeAfterAttributeValue i_changedValue)
        {
            // A null AfterValue removes the attribute from the working settings instead of storing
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
            // Returns the live working object itself, so any later edit during resolution is
            // visible through this reference.
            return m_conflictResutPrintSettings;
        }

        /// <summary>
        /// 競合解消結果の印刷設定を返します。
        /// </summary>
        /// <returns>用紙サイズ関連属性を考慮した競合解消結果の印刷設定</returns>
        protected override IDtPrintSettings GetInfluencePrintSettings()
        {
            // Merges the working chapter settings (first argument) with the document settings
            // (second). CDtConflictUtility.MergePrintSettings decides which side wins on shared
            // keys.
            ThrowExceptionIfCancelTokenOn();
            IDtPrintSettings chapterInfluencePrintSettings
                 = CDtConflictUtility.MergePrintSettings(this.m_conflictResutPrintSettings, this.m_documentPrintSettings);

            return chapterInfluencePrintSettings;
        }

        /// <summary>
        /// 指定された属性の変更前と変更後の値を、変更前：章単位変更前の値、変更後：競合解消処理途中の印刷設定の値で取得し返します。
        /// </summary>
        /// <param name="i_attributeKey">変更前と変更後の値を取得する属性キー</param>
        /// <returns>指定された属性の変更前と変更後の値</returns>
        protected override CDtBeforeAfterAttributeValue GetTriggerChangedValue(DtAttribute i_attributeKey)
        {
            // Before comes from the baseline and after from the working copy. If the baseline
            // holds A for the key and the working copy now holds B, the pair is (key, A, B); an
            // untouched key gives equal sides.
            return new CDtBeforeAfterAttributeValue(i_attributeKey,
                this.m_changedBeforeChapterPrintSettings.GetValue(i_attributeKey),
                this.m_conflictResutPrintSettings.GetValue(i_attributeKey));
        }

        /// <summary>
        /// トリガーデータの印刷設定を返します。
        /// </summary>
        /// <returns>トリガーデータの印刷設定</returns>
        protected override IDtPrintSettings GetTriggerPrintSettings()
        {
            // Same object as the conflict result, so trigger data always reflects the latest edit.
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
        /// 章単位変更前の印刷設定を返します。
        /// </summary>
        /// <returns>章単位変更前の印刷設定</returns>
        protected override IDtPrintSettings GetChangedBeforePrintSettings()
        {
            return this.m_changedBeforeChapterPrintSettings;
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
                // round for it, and the method returns with the settings unchanged.
                CDtRoundCommand roundCommand = GetRoundCommand(i_roundArguments.TargetAttributeID);

                if (roundCommand != null)
                {
                    // Set right before use with this run's paper size, the change history from the
                    // arguments, print mode, custom paper mode and conflict mode.
                    roundCommand.FirstPageSize = m_firstPageSize;
                    roundCommand.ChangedHistory = i_roundArguments.ChangedAttributeHistory;
                    roundCommand.PrintMode = PrintMode;
                    roundCommand.CustomPaperMode = m_customPaperMode;
                    roundCommand.ConflictMode = m_conflictMode;

                    // The cancellation check sits after configuration and immediately before the
                    // only step that can alter the settings.
                    ThrowExceptionIfCancelTokenOn();
                    try
                    {
                        // Passed by ref, so the command may put a different object into
                        // m_conflictResutPrintSettings. That object is then what every later step
                        // and the result getters use.
                        roundCommand.RoundChapterValueByOtherAttributeModification(
                            this.ChapterAlternative,
                            i_roundArguments.TriggerAttributeData,
                            this.m_documentPrintSettings,
                            ref this.m_conflictResutPrintSettings);
                    }
                    catch (Exception)
                    {
                        // The arguments are logged, and `throw;` then rethrows the same exception
                        // with its stack trace intact.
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
        /// 指定された属性を調整対象外としてラウンド処理を行う属性デバイス能力調整を行います。
        /// </summary>
        /// <param name="i_attribute">調整処理を行う属性</param>
        protected override void RoundAttributeValueDeviceCapablity(DtAttribute i_attribute)
        {
            // 何もしない
        }

        /// <summary>
        /// 指定された属性の値を特定条件で変更する処理を行います。
        /// </summary>
        protected override void UpdateAttributeValue(DtAttribute i_attribute)
        {
            try
            {
                // Same lookup by attribute. A null command leaves the working settings as they
                // are.
                CDtRoundCommand roundCommand = GetRoundCommand(i_attribute);

                if (roundCommand != null)
                {
                    // ChangedHistory is not assigned here, unlike in RoundAttributeValue, because
                    // UpdateChapterValue receives only the document settings and the working
                    // result.
                    roundCommand.FirstPageSize = m_firstPageSize;
                    roundCommand.PrintMode = PrintMode;
                    roundCommand.CustomPaperMode = m_customPaperMode;
                    roundCommand.ConflictMode = m_conflictMode;

                    ThrowExceptionIfCancelTokenOn();
                    try
                    {
                        // Also by ref, so the command may replace the working object.
                        roundCommand.UpdateChapterValue(this.m_documentPrintSettings, ref this.m_conflictResutPrintSettings);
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
            // Defaults to false, so an attribute with no round command counts as not valid.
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
                        isValid = roundCommand.IsValidChapterAttribute(this.m_documentPrintSettings, this.m_conflictResutPrintSettings);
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
