/*
 * Resolves a chapter node's print settings against the document node's settings, which have
 * already been resolved. A caller first runs InitializeResolveConflict, which binds the document's
 * after-change settings and the chapter's before- and after-change settings, flags them read-only,
 * and clones the chapter's before-change settings into the only writable object, the result. Next
 * it runs ResolveConflictAllSettings or ResolveConflictOnlyChangedSettings, which log and hand the
 * work to the base class. The base class reaches this class's settings through the protected
 * overrides, and rounding commands may replace the result through a ref argument.
 * InitializeFinished clears the flags and drops every reference, so each run must begin with
 * InitializeResolveConflict again.
 */
using System;
using System.Threading;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Conflict.Command;
using Selnevel.elroVo.Binder.Device;
using Selnevel.elroVo.Common.PaperUtility;

namespace Selnevel.elroVo.Binder.Conflict
{
    /// <summary>
    /// 綴じのチャプター属性に対して共有化指定の整合性を取る処理を行うクラス。
    /// </summary>
    internal class CDtResolveConflictChapter:CDtResolveConflictBase
    {
        #region メンバ定数

        /// <summary>ログクラス名</summary>
        private const string LOG_CLASS_NAME = "CDtResolveConflictChapter";

        /// <summary>代替値参照XMLファイル名</summary>
        private const string ALTERNATIVE_XML_FILENAME = "ConflictChapterFromDocument.xml";

        #endregion

        #region メンバ変数


        /// <summary>
        /// 文書ノードの印刷設定
        /// </summary>
        private IDtPrintSettings m_documentPrintSettings;

        /// <summary>
        /// チャプターノードの共通化前の印刷設定
        /// </summary>
        private IDtPrintSettings m_changedBeforeChapterPrintSettings;

        /// <summary>
        /// チャプターノードの共通化後の印刷設定
        /// </summary>
        private IDtPrintSettings m_changedAfterChapterPrintSettings;

        /// <summary>
        /// 印刷設定の整合性処理結果を設定する
        /// </summary>
        private IDtPrintSettings m_conflictResutPrintSettings; 

        /// <summary>
        /// 代替値取得用クラスのインスタンス
        /// 遅延初期化
        /// </summary>
        private CDtAttributeAlternativeChapter ChapterAlternative
        {
            get
            {
                // The instance is built on its first read from DefaultSettings and then reused for
                // the life of this object. In this class only the device-capability rounding path
                // reads it.
                if(_chapterAlternative==null)
                {
                    _chapterAlternative=new CDtAttributeAlternativeChapter(DefaultSettings);
                }
                return _chapterAlternative;
            }
        }
        /// <summary>代替値取得用クラスのインスタンス</summary>
        private CDtAttributeAlternativeChapter _chapterAlternative = null; 

        #endregion

        #region パブリック メソッド

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_defaultPrintSettings">XML規定値</param>
        /// <param name="i_defaultSettings">デフォルト値</param>
        /// <param name="i_device">デバイス情報</param>
        /// <param name="i_unmaskAttributes">マスク解除</param>
        public CDtResolveConflictChapter(CDtPrintSettings i_defaultPrintSettings, CDtDefaultSettings i_defaultSettings, CDtDevice i_device, DtCustomUnmaskAttributes i_unmaskAttributes)
            :base(i_defaultPrintSettings, i_defaultSettings, i_device, DtAttributeTarget.Chapter, ALTERNATIVE_XML_FILENAME, i_unmaskAttributes)
        {
        }

        /// <summary>
        /// 整合性の処理に各情報をセットするメソッド
        /// </summary>
        /// <param name="i_customPaperMode">カスタム用紙の設定モード</param>
        /// <param name="i_printMode">切り出しモード(単票／束)</param>
        /// <param name="i_conflictMode">整合性の処理のモード</param>
        /// <param name="i_documentStructure">文書ノード情報</param>
        /// <param name="i_chapterStructure">チャプターノード情報</param>
        /// <param name="i_cancelToken">キャンセル要求の通知を受け取るトークン</param>

        public void InitializeResolveConflict(DtCustomPaperMode i_customPaperMode, DtPrintMode i_printMode,
            DtConflictMode i_conflictMode, CDtStructure i_documentStructure, CDtStructure i_chapterStructure,
            CancellationToken i_cancelToken)
        {
            // The token is stored before the first check so that ThrowExceptionIfCancelTokenOn
            // tests this call's token. If it is already cancelled, the throw happens before any
            // settings field is replaced.
            m_cancelToken = i_cancelToken;

            ThrowExceptionIfCancelTokenOn();

            // The chapter's paper size becomes the first-page size that every round, capability
            // and update command in this class receives.
            m_firstPageSize = i_chapterStructure.PaperSize;
            m_customPaperMode = i_customPaperMode;
            m_conflictMode = i_conflictMode;

            // The document settings stay flagged read-only from here until InitializeFinished. The
            // chapter rounding commands receive them only as a reference for comparison, and all
            // writes go to the result.
            m_documentPrintSettings = i_documentStructure.ChangedAfterPrintSettings;//整合性の為に他の属性値を参照する場合は変更後を参照する
            m_documentPrintSettings.IsReadOnly = true;

            // The structure's own before- and after-change objects are held by reference, so the
            // read-only flag is set on the objects the structure keeps.
            m_changedBeforeChapterPrintSettings = i_chapterStructure.ChangedBeforePrintSettings;
            m_changedBeforeChapterPrintSettings.IsReadOnly = true;

            m_changedAfterChapterPrintSettings = i_chapterStructure.ChangedAfterPrintSettings;
            m_changedAfterChapterPrintSettings.IsReadOnly = true;

            // The result starts as a copy of the chapter's pre-sharing values. Rounding therefore
            // changes this clone and not the structure's before-change object.
            m_conflictResutPrintSettings = i_chapterStructure.ChangedBeforePrintSettings.Clone();
            m_conflictResutPrintSettings.IsReadOnly = false;

            PrintMode = i_printMode;

        }


        /// <summary>
        /// 整合性の処理で処理を行った情報を破棄するメソッド
        /// </summary>
        public void InitializeFinished()
        {
            // Cancellation is checked before any cleanup. If the token is set, the flags stay on
            // and the references are kept.
            ThrowExceptionIfCancelTokenOn();

            //処理を行った情報を破棄する
            m_documentPrintSettings.IsReadOnly = false;
            // Each of the four flags is cleared before its reference is dropped. After the
            // nulling, the getters below return null until InitializeResolveConflict runs again.
            m_changedBeforeChapterPrintSettings.IsReadOnly = false;
            m_changedAfterChapterPrintSettings.IsReadOnly = false;
            m_conflictResutPrintSettings.IsReadOnly = false;
            m_documentPrintSettings = null;
            m_changedBeforeChapterPrintSettings = null;
            m_changedAfterChapterPrintSettings = null;
            m_conflictResutPrintSettings = null;

        }

        /// <summary>
        /// This wrapper logs entry and exit around the base class's full resolution. The empty
        /// result created first gives the exit log a value even when the base call throws.
        /// </summary>
        public override CDtConflictResultSet.CDtPrintSettingsConflictResult ResolveConflictAllSettings()
        {
            CDtConflictResultSet.CDtPrintSettingsConflictResult result = new CDtConflictResultSet.CDtPrintSettingsConflictResult();

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    LOG_CLASS_NAME + ".ResolveConflictAllSettings");

                // The base class drives the resolution and reads and writes through the overrides
                // in this class. Its return value replaces the placeholder.
                result = base.ResolveConflictAllSettings();

            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".ResolveConflictAllSettings"
                    , "Return = {0}", result);
            }

            return result;
        }


        /// <summary>
        /// 整合性の取りに一番影響を与えた変更された属性・値を指定し、整合性取りを行うメソッド
        /// </summary>
        /// <param name="i_changedValue">整合性処理の実行要因（トリガ）となる変更された属性と値</param>
        /// <returns>印刷設定の整合性処理結果</returns>
        public override CDtConflictResultSet.CDtPrintSettingsConflictResult ResolveConflictOnlyChangedSettings(
            CDtBeforeAfterAttributeValue i_changedValue)
        {
            // As above, the placeholder keeps the finally block's log valid if the base call
            // fails. Unlike the document class, no attribute is applied ahead of time here.
            CDtConflictResultSet.CDtPrintSettingsConflictResult result =
                new CDtConflictResultSet.CDtPrintSettingsConflictResult();

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    LOG_CLASS_NAME + ".ResolveConflictOnlyChangedSettings", "Argument1 = {0}", i_changedValue);
          
                result = base.ResolveConflictOnlyChangedSettings(i_changedValue);

            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    LOG_CLASS_NAME + ".ResolveConflictOnlyChangedSettings"
                    , "Return = {0}", result);
            }

            return result;
        }

        #endregion

        #region オーバーライド メソッド

        /// <summary>ダンプ情報を出力するメソッド</summary>
        /// <returns>
        /// dump情報文字列
        /// </returns>
        public override string ToString()
        {
            // The dump holds only the base class's ToString output, so none of the chapter fields
            // appear in it.
            return string.Format(System.Globalization.CultureInfo.CurrentCulture,"Base: {0}", base.ToString());
        }

        /// <summary>共通化後の印刷設定の処理を行うメソッド</summary>
        protected override void ApplyChangedAfterPrintSettings()
        {
            //整合性の処理中に途中で処理の中止があるか
            ThrowExceptionIfCancelTokenOn();

            //変更後のチャプタ印刷設定で整合性処理結果を書き換える
            m_conflictResutPrintSettings = m_changedAfterChapterPrintSettings.Clone();

            //変更前のチャプタ印刷設定で変更後のチャプター印刷設定と同じ値を代入する
            m_changedBeforeChapterPrintSettings = m_changedAfterChapterPrintSettings.Clone();
        }


        /// <summary>整合性処理実行要因となった属性のトリガー値を設定するメソッド</summary>
        /// <param name="i_changedValue">整合性処理の実行要因（トリガ）となる変更された属性と値</param>
        protected override void SetChangedValue(CDtBeforeAfterAttributeValue i_changedValue)
        {
            //変更なし
        }

        /// <summary>整合性処理でチャプター印刷設定整合性処理の結果を取得するメソッド</summary>
        /// <returns>
        /// チャプター印刷設定の整合性処理の結果
        /// </returns>
        protected override IDtPrintSettings GetPrintSettingsWithConflictResult()
        {
            // Each rounding method can replace this field through ref, so the value returned here
            // is whatever object the last command left.
            return m_conflictResutPrintSettings;
        }

        /// <summary>共有になっている印刷設定を取得する為もの印刷設定を取得するメソッド</summary>
        /// <returns>
        /// 共有中の印刷設定
        /// </returns>
        protected override IDtPrintSettings GetInfluencePrintSettings()
        {
            // The chapter's current result is combined with the document settings. The rules for
            // which value wins for each attribute belong to CDtConflictUtility.MergePrintSettings.
            ThrowExceptionIfCancelTokenOn();

            //各属性の整合性処理結果とする
            IDtPrintSettings settings = CDtConflictUtility.MergePrintSettings(
                m_conflictResutPrintSettings, m_documentPrintSettings);
            return settings;
        }

        /// <summary>整合性処理実行要因となった属性の属性と値を取得するメソッド</summary>
        /// <param name="i_attributeKey">属性ID</param>
        /// <returns>
        /// 変更前後の属性と値
        /// </returns>
        protected override CDtBeforeAfterAttributeValue GetTriggerChangedValue(DtAttribute i_attributeKey)
        {

            //文書印刷設定の属性値を整合性取りの実行要因（トリガ）対象の属性値とする

            object attributeValue = m_documentPrintSettings.GetValue(i_attributeKey);

            // The before and after values are the same document value, because for a chapter the
            // trigger is the document's settled value and not a change. For example, a document
            // value X gives (key, X, X).
            return new CDtBeforeAfterAttributeValue(i_attributeKey, attributeValue, attributeValue);
        }

        /// <summary>整合性の取りの実行要因（トリガ）となる印刷設定を取得するメソッド</summary>
        /// <returns>
        /// 整合性の取りの実行要因（トリガ）となる印刷設定
        /// </returns>
        /// <remarks>
        /// 整合性処理の実行要因（トリガ）を印刷設定とする場合はm_documentPrintSettingsとする
        /// </remarks>
        protected override IDtPrintSettings GetTriggerPrintSettings()
        {
            // Chapter resolution is triggered by the document, so the document's resolved settings
            // are returned and not the chapter result.
            return m_documentPrintSettings;
        }

        /// <summary>文書印刷設定を取得するメソッド</summary>
        /// <returns>
        /// 文書印刷設定
        /// </returns>
        protected override IDtPrintSettings GetDocumentPrintSettings()
        {
            // This is the same object as the trigger settings: the document's after-change
            // settings bound at initialization.
            return m_documentPrintSettings;
        }

        /// <summary>共通化の前のチャプター印刷設定を取得するメソッド</summary>
        /// <returns>
        /// 共通化の前のチャプター印刷設定
        /// </returns>
        /// <remarks>
        /// 属性値更新で印刷保証モード設定を利用する際に共通化前のチャプター印刷設定を取得する必要があります。
        /// </remarks>
        protected override IDtPrintSettings GetChangedBeforePrintSettings()
        {
            // After ApplyChangedAfterPrintSettings has run, this returns a clone of the
            // after-change settings and no longer the structure's own before-change object.
            return m_changedBeforeChapterPrintSettings;
        }

        /// <summary>属性値を丸めるメソッド</summary>
        /// <param name="i_roundArguments">丸め処理の引数</param>
        protected override void RoundAttributeValue(CDtRoundArguments i_roundArguments)
        {
            // The finally block is empty and has no effect. A failure is logged in the inner catch
            // and then propagates.
            try
            {
                //丸め処理コマンド取得
                CDtRoundCommand command = GetRoundCommand(i_roundArguments.TargetAttributeID);
                // A null command means the attribute has no rounding rule, and the result is left
                // as it is.
                if (command != null)
                {
                    //丸め処理の前準備
                    command.FirstPageSize = this.m_firstPageSize; //利用する丸め属性用にページサイズをセット
                    // The change history is passed only on this path. The device-capability and
                    // update paths leave it unset on the command.
                    command.ChangedHistory = i_roundArguments.ChangedAttributeHistory; //属性変更履歴
                    command.PrintMode = PrintMode;
                    command.CustomPaperMode = m_customPaperMode;
                    command.ConflictMode = m_conflictMode;

                    // Cancellation is checked after the command is configured and before the call
                    // that can change the result.
                    ThrowExceptionIfCancelTokenOn();

                    try
                    {
                        //文書印刷設定属性値の変更に伴うチャプター印刷設定属性値の丸め
                        command.RoundChapterValueByDocuemntAttributeModification(
                            i_roundArguments.TriggerAttributeData, //属性変更通知情報
                            m_documentPrintSettings, //文書印刷設定(整合性取り済み)
                            ref m_conflictResutPrintSettings //丸め処理結果
                            );
                    }
                    catch (Exception)
                    {
                        // The arguments are logged, and the bare throw rethrows the original
                        // exception with its stack intact.
                        CDtDefines.LOGGER.LogError(
                            LOG_CLASS_NAME + ".RoundAttributeValueメソッドでエラーが発生しました。パラメータ:{0}", i_roundArguments);
                        throw;
                    }
                }
            }
            finally
            {
            }
        }

        /// <summary>属性値をデバイス対応状態に応じて丸めるメソッド</summary>
        /// <param name="i_attribute">属性値</param>
        protected override void RoundAttributeValueDeviceCapablity(DtAttribute i_attribute)
        {
            // This is the same pattern for values the device cannot handle. Replacement values
            // come from the lazily built ChapterAlternative.
            try
            {
                //丸め処理コマンド取得
                CDtRoundCommand command = GetRoundCommand(i_attribute);
                // With no command, the attribute is not rounded for device capability.
                if (command != null)
                {
                    //丸め処理の前準備
                    command.FirstPageSize = this.m_firstPageSize; //利用する丸め属性用にページサイズをセット
                    command.PrintMode = PrintMode;
                    command.CustomPaperMode = m_customPaperMode;
                    command.ConflictMode = m_conflictMode;

                    ThrowExceptionIfCancelTokenOn();

                    try
                    {
                        //デバイス対応状態の変化に伴うチャプター印刷設定属性値の丸め
                        command.RoundChapterValueByNonDeviceCapability(
                            ChapterAlternative, //代替値取得用クラスのインスタンス
                            m_documentPrintSettings, //文書印刷設定(整合性取り済み)
                            ref m_conflictResutPrintSettings //丸め処理結果
                            );
                    }
                    catch (Exception)
                    {
                        // The failing attribute is logged before the exception is rethrown
                        // unchanged.
                        CDtDefines.LOGGER.LogError(
                            LOG_CLASS_NAME + ".RoundAttributeValueDeviceCapablityメソッドでエラーが発生しました。属性:{0}", i_attribute);
                        throw;
                    }
                }
            }
            finally
            {
            }
        }

        /// <summary>指定した属性の値を更新するメソッド</summary>
        /// <param name="i_attribute">属性値</param>
        protected override void UpdateAttributeValue(DtAttribute i_attribute)
        {
            // This is the update path. The command receives the document settings and the result,
            // but no trigger data or history.
            try
            {
                //丸め処理コマンド取得
                CDtRoundCommand command = GetRoundCommand(i_attribute);
                // With no command, the attribute is not updated.
                if (command != null)
                {
                    //丸め処理の前準備
                    command.FirstPageSize = this.m_firstPageSize; //利用する丸め属性用にページサイズをセット
                    command.PrintMode = PrintMode;
                    command.CustomPaperMode = m_customPaperMode;
                    command.ConflictMode = m_conflictMode;

                    ThrowExceptionIfCancelTokenOn();

                    try
                    {
                        //文書印刷設定属性値の変化に伴うチャプター印刷設定属性値の更新
                        command.UpdateChapterValue(
                            m_documentPrintSettings, //文書印刷設定(整合性取り済み)
                            ref m_conflictResutPrintSettings //更新処理結果
                            );
                    }
                    catch (Exception)
                    {
                        // The attribute is logged and the exception rethrown, as in the other
                        // command paths.
                        CDtDefines.LOGGER.LogError(
                            LOG_CLASS_NAME + ".UpdateAttributeValueメソッドでエラーが発生しました。属性:{0}", i_attribute);
                        throw;
                    }
                }
            }
            finally
            {
            }
        }

        /// <summary>選択値が有効かを判断するメソッド</summary>
        /// <param name="i_attribute">属性ID</param>
        /// <returns>TRUE:選択可能、FALSE:選択不可</returns>
        protected override bool IsValidAttribute(DtAttribute i_attribute)
        {
            //文書印刷設定の場合有効値の判定はIsValidDocumentAttributeメソッドによって個別に行われる為、
            //チャプターの場合はtrueで問題ない
            return true;
        }

        #endregion
    }
}
