/*
 * Resolves a document node's own print settings against sharing constraints, the device's
 * capabilities and the rounding rules. It follows the same lifecycle as the chapter resolver:
 * InitializeResolveConflict binds the before- and after-change settings and clones a writable
 * result, the public resolve methods log and delegate to the base class, and InitializeFinished
 * releases everything. Here the document is its own trigger. SetChangedValue writes the change
 * into the result, the trigger settings are the result itself, and validity and rounding are
 * decided by per-attribute commands. GetUsableAttributes sets up only the before-change and result
 * fields from a single settings object so the base class can report which attributes can be
 * resolved.
 */
using System;
using System.Threading;
using System.Collections.Generic;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Conflict.Command;
using Selnevel.elroVo.Binder.Device;
using Selnevel.elroVo.Common.PaperUtility;

namespace Selnevel.elroVo.Binder.Conflict
{
    /// <summary>
    /// 文書の印刷設定に対して共有化指定の整合性を取る処理を行うクラス。
    /// </summary>
    internal class CDtResolveConflictDocument : CDtResolveConflictBase
    {
        #region メンバ定数

        /// <summary>ログクラス名</summary>
        private const string LOG_CLASS_NAME = "CDtResolveConflictDocument";

        /// <summary>代替値参照XMLファイル名</summary>
        private const string ALTERNATIVE_XML_FILENAME = "ConflictDocument.xml";

        #endregion

        #region メンバ変数

        /// <summary>
        /// 文書ノードの共通化前の印刷設定
        /// </summary>
        private IDtPrintSettings m_changedBeforeDocumentPrintSettings;

        /// <summary>
        /// 文書ノードの共通化後の印刷設定
        /// </summary>
        private IDtPrintSettings m_changedAfterDocumentPrintSettings;

        /// <summary>
        /// 印刷設定の整合性処理結果を設定する
        /// </summary>
        private IDtPrintSettings m_conflictResutPrintSettings;

        /// <summary>
        /// 代替値取得用クラスのインスタンス
        /// 遅延初期化
        /// </summary>
        private CDtAttributeAlternativeDocument DocumentAlternative
        {
            get
            {
                // The instance is created on its first read from DefaultSettings and reused
                // afterwards. Rounding by other attributes and device-capability rounding both
                // read it.
                if(_documentAlternative==null)
                {
                    _documentAlternative=new CDtAttributeAlternativeDocument(DefaultSettings);
                }
                return _documentAlternative;
            }
        }
        /// <summary>代替値取得用クラスのインスタンス</summary>
        private CDtAttributeAlternativeDocument _documentAlternative=null; 

        #endregion

        #region パブリック メソッド

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_defaultPrintSettings">XML規定値</param>
        /// <param name="i_defaultSettings">デフォルト値</param>
        /// <param name="i_device">デバイス情報</param>
        /// <param name="i_unmaskAttributes">マスク解除</param>
        public CDtResolveConflictDocument(CDtPrintSettings i_defaultPrintSettings, CDtDefaultSettings i_defaultSettings, CDtDevice i_device, DtCustomUnmaskAttributes i_unmaskAttributes)
            :base(i_defaultPrintSettings, i_defaultSettings, i_device, DtAttributeTarget.Document, ALTERNATIVE_XML_FILENAME, i_unmaskAttributes)
        {
            
        }

        /// <summary>
        /// 整合性の処理に各情報をセットするメソッド
        /// </summary>
        /// <param name="i_customPaperMode">カスタム用紙の設定モード</param>
        /// <param name="i_printMode">切り出しモード(単票／束)</param>
        /// <param name="i_conflictMode">整合性の処理のモード</param>
        /// <param name="i_documentStructure">文書ノード情報</param>
        /// <param name="i_cancelToken">キャンセル要求の通知を受け取るトークン</param>
        public void InitializeResolveConflict(DtCustomPaperMode i_customPaperMode, DtPrintMode i_printMode, DtConflictMode i_conflictMode, CDtStructure i_documentStructure, CancellationToken i_cancelToken)
        {
            // The token is stored first so that the check that follows tests this call's token,
            // before any field is replaced.
            m_cancelToken = i_cancelToken;

            ThrowExceptionIfCancelTokenOn();

            // The document's paper size becomes the first-page size handed to every command in
            // this class.
            m_firstPageSize = i_documentStructure.PaperSize;
            m_customPaperMode = i_customPaperMode;
            m_conflictMode = i_conflictMode;

            // Both structure objects are held by reference and flagged read-only until
            // InitializeFinished.
            m_changedBeforeDocumentPrintSettings = i_documentStructure.ChangedBeforePrintSettings;
            m_changedBeforeDocumentPrintSettings.IsReadOnly = true;

            m_changedAfterDocumentPrintSettings = i_documentStructure.ChangedAfterPrintSettings;
            m_changedAfterDocumentPrintSettings.IsReadOnly = true;

            // The result is a clone of the before-change settings, so SetChangedValue and the
            // commands write to the copy and never to the structure's object.
            m_conflictResutPrintSettings = i_documentStructure.ChangedBeforePrintSettings.Clone();

            m_conflictResutPrintSettings.IsReadOnly = false;

            PrintMode = i_printMode;

        }


        /// <summary>
        /// 整合性の処理で処理を行った情報を破棄するメソッド
        /// </summary>
        public void InitializeFinished()
        {
            // Cancellation is checked before cleanup. If the token is set, the flags and
            // references remain.
            ThrowExceptionIfCancelTokenOn();

            //処理を行った情報を破棄する
            m_changedBeforeDocumentPrintSettings.IsReadOnly = false;
            // This dereferences the after-change field, which only InitializeResolveConflict sets.
            // If GetUsableAttributes was the only setup, that field may be null here.
            m_changedAfterDocumentPrintSettings.IsReadOnly = false;
            m_conflictResutPrintSettings.IsReadOnly = false;
            m_changedBeforeDocumentPrintSettings = null;
            m_changedAfterDocumentPrintSettings = null;
            m_conflictResutPrintSettings = null;

        }

        /// <summary>
        /// This wrapper logs around the base class's full resolution. The placeholder result keeps
        /// the exit log valid if the base call throws.
        /// </summary>
        public override CDtConflictResultSet.CDtPrintSettingsConflictResult ResolveConflictAllSettings()
        {
            CDtConflictResultSet.CDtPrintSettingsConflictResult result = new CDtConflictResultSet.CDtPrintSettingsConflictResult();

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    LOG_CLASS_NAME + ".ResolveConflictAllSettings");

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
            // The placeholder ensures the finally block's log has a value even when resolution
            // fails.
            CDtConflictResultSet.CDtPrintSettingsConflictResult result =
                new CDtConflictResultSet.CDtPrintSettingsConflictResult();

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    LOG_CLASS_NAME + ".ResolveConflictOnlyChangedSettings", "Argument1 = {0}", i_changedValue);
                // The && short-circuits, so AfterValue is cast to DtTabPaperFormat only when the
                // changed attribute is TabPaperFormat. For that attribute the boxed value must
                // unbox to that enum, or an InvalidCastException is thrown.
                if (DtAttribute.TabPaperFormat == i_changedValue.AttributeID
                    && DtTabPaperFormat.PaperType == (DtTabPaperFormat) i_changedValue.AfterValue)
                {
                    //タブ用紙形式の変更後の値を整合性処理結果に事前に反映する
                    SetChangedValue(new CDtBeforeAfterAttributeValue(DtAttribute.TabPaperType,
                        m_changedBeforeDocumentPrintSettings.GetValue(DtAttribute.TabPaperType),
                        m_changedAfterDocumentPrintSettings.GetValue(DtAttribute.TabPaperType)));
                }
                // This runs after any tab paper type pre-application, so the base class sees the
                // result already holding the after-change tab paper type.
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

        /// <summary>
        /// 整合性処理処理を行える属性と不可の属性を取得するメソッド
        /// </summary>
        /// <param name="i_printMode">切り出しモード(単票／束)</param>
        /// <param name="i_documentPrintSettings">文書印刷設定</param>
        /// <returns>
        /// 属性ID、整合性処理可否フラグのディクショナリ
        /// </returns>
        public IDictionary<DtAttribute, bool> GetUsableAttributes(DtPrintMode i_printMode,IDtPrintSettings i_documentPrintSettings)
        {
            // The result stays null if setup or the base call throws, and the exit log reports
            // that null.
            IDictionary<DtAttribute, bool> result = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    LOG_CLASS_NAME + ".GetUsableAttributes"
                    , "Argument1 = {0} : Argument2 = {1}", i_printMode, "IDtPrintSettings"); 

                // No token is set here, so cancellation checks during this call use whatever token
                // the last InitializeResolveConflict stored.
                this.m_changedBeforeDocumentPrintSettings = i_documentPrintSettings;
                // The caller's object stays flagged read-only until InitializeFinished clears the
                // flag.
                this.m_changedBeforeDocumentPrintSettings.IsReadOnly = true;
                // The result is a writable clone, so IsValidAttribute's command checks read this
                // copy and not the caller's object.
                this.m_conflictResutPrintSettings = i_documentPrintSettings.Clone();
                this.m_conflictResutPrintSettings.IsReadOnly = false;

                PrintMode = i_printMode;

                // The base class overload performs the evaluation for the document target and
                // returns one validity flag per attribute ID.
                result = GetUsableAttributes(DtAttributeTarget.Document);

            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetUsableAttributes"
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
            // The dump holds only the base class's ToString output.
            return string.Format(System.Globalization.CultureInfo.CurrentCulture,"Base: {0}", base.ToString());
        }


        /// <summary>共通化後の印刷設定の処理を行うメソッド</summary>
        protected override void ApplyChangedAfterPrintSettings()
        {
            //整合性の処理中に途中で処理の中止があるか
            ThrowExceptionIfCancelTokenOn();

            //変更後の文書印刷設定で整合性処理結果を書き換える
            m_conflictResutPrintSettings = m_changedAfterDocumentPrintSettings.Clone();

            //変更前の文書印刷設定で変更後の文書印刷設定と同じ値を代入する
            m_changedBeforeDocumentPrintSettings = m_changedAfterDocumentPrintSettings.Clone();

        }

        /// <summary>整合性処理実行要因となった属性のトリガー値を設定するメソッド</summary>
        /// <param name="i_changedValue">整合性処理の実行要因（トリガ）となる変更された属性と値</param>
        protected override void SetChangedValue(CDtBeforeAfterAttributeValue i_changedValue)
        {
            //整合性取りの実行要因（トリガ）となる属性の値を文書印刷設定で設定を行う
            m_conflictResutPrintSettings.SetValue(i_changedValue.AttributeID, i_changedValue.AfterValue);
        }

        /// <summary>整合性処理で文書印刷設定整合性処理の結果を取得するメソッド</summary>
        /// <returns>
        /// 文書印刷設定の整合性処理の結果
        /// </returns>
        protected override IDtPrintSettings GetPrintSettingsWithConflictResult()
        {
            // The commands can replace this field through ref, so the caller receives the current
            // object.
            return m_conflictResutPrintSettings;
        }

        /// <summary>共有になっている印刷設定を取得する為もの印刷設定を取得するメソッド</summary>
        /// <returns>
        /// 共有中の印刷設定
        /// </returns>
        protected override IDtPrintSettings GetInfluencePrintSettings()
        {
            //文書印刷設定自信に整合性処理を掛ける際は、整合性処理の実行要因となった設定値
            //（ユーザーによって共有中の値から変更された設定）を比較対象とします。
            return m_conflictResutPrintSettings;
        }

        /// <summary>整合性処理実行要因となった属性の属性と値を取得するメソッド</summary>
        /// <param name="i_attributeKey">属性ID</param>
        /// <returns>
        /// 変更前後の属性と値
        /// </returns>
        protected override CDtBeforeAfterAttributeValue GetTriggerChangedValue(DtAttribute i_attributeKey)
        {

            //文書自身が整合性取りの実行要因（トリガ）となる場合は変更前を文書の共有化前の印刷設定から
            //変更後の属性値は共有化指定の整合性取りを行なった後の結果を取得しなければならない
            return new CDtBeforeAfterAttributeValue(i_attributeKey,
                m_changedBeforeDocumentPrintSettings.GetValue(i_attributeKey),
                m_conflictResutPrintSettings.GetValue(i_attributeKey));

        }


        /// <summary>整合性の取りの実行要因（トリガ）となる印刷設定を取得するメソッド</summary>
        /// <returns>
        /// 整合性の取りの実行要因（トリガ）となる印刷設定
        /// </returns>
        /// <remarks>
        /// 文書印刷設定自信に整合性処理を掛ける際は、整合性処理の実行要因となった設定値
        /// （ユーザーによって共有中の値から変更された設定）を比較対象とします。
        /// 整合性処理の実行要因（トリガ）を印刷設定とする場合はm_conflictResutPrintSettingsとする
        /// </remarks>
        protected override IDtPrintSettings GetTriggerPrintSettings()
        {
            // Document resolution compares against the result, which already carries the user's
            // change that SetChangedValue wrote.
            return m_conflictResutPrintSettings;
        }

        /// <summary>文書印刷設定を取得するメソッド</summary>
        /// <returns>
        /// 文書印刷設定
        /// </returns>
        protected override IDtPrintSettings GetDocumentPrintSettings()
        {
            // Unlike the chapter resolver, which returns the document's after-change settings
            // here, this returns the document's own before-change settings.
            return m_changedBeforeDocumentPrintSettings;
        }

        /// <summary>共通化の前の文書印刷設定を取得するメソッド</summary>
        /// <returns>
        /// 共通化の前の文書印刷設定
        /// </returns>
        /// <remarks>
        /// 属性値更新で印刷保証モード設定を利用する際に共通化前の文書印刷設定を取得する必要があります。
        /// </remarks>
        protected override IDtPrintSettings GetChangedBeforePrintSettings()
        {
            // This is the same object as GetDocumentPrintSettings. After
            // ApplyChangedAfterPrintSettings has run, it is a clone of the after-change settings.
            return m_changedBeforeDocumentPrintSettings;
        }

        /// <summary>属性値を丸めるメソッド</summary>
        /// <param name="i_roundArguments">丸め処理の引数</param>
        protected override void RoundAttributeValue(CDtRoundArguments i_roundArguments)
        {
            // Here the command is fetched outside the try block. Because the finally block is
            // empty, this behaves the same as in the other methods.
            CDtRoundCommand command = GetRoundCommand(i_roundArguments.TargetAttributeID);
            try
            {

                //丸め処理コマンド取得
                if (command != null)
                {
                    //丸め処理の前準備
                    command.FirstPageSize = this.m_firstPageSize; //利用する丸め属性用にページサイズをセット
                    // The change history is passed only on this path.
                    command.ChangedHistory = i_roundArguments.ChangedAttributeHistory; //属性変更履歴
                    command.PrintMode = PrintMode;
                    command.CustomPaperMode = m_customPaperMode;
                    command.ConflictMode = m_conflictMode;

                    // Cancellation is checked after the command is configured and before the
                    // result can be changed.
                    ThrowExceptionIfCancelTokenOn();

                    try
                    {
                        //他の属性値値の変更に伴う文書印刷設定属性値の丸め
                        command.RoundDocumentValueByOtherAttributeModification(
                            DocumentAlternative, //代替値取得用クラスのインスタンス
                            i_roundArguments.TriggerAttributeData, //属性変更通知情報
                            ref m_conflictResutPrintSettings //丸め処理結果
                            );
                    }
                    catch (Exception)
                    {
                        // The arguments are logged and the original exception is rethrown
                        // unchanged.
                        CDtDefines.LOGGER.LogError(LOG_CLASS_NAME + ".RoundAttributeValueメソッドでエラーが発生しました。パラメータ:{0}", i_roundArguments);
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
            // The device-capability path passes only the alternative provider and the result to
            // the command.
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
                        //デバイス対応状態の変化に伴う文書印刷設定属性値の丸め
                        command.RoundDocumentValueByNonDeviceCapability(
                            DocumentAlternative, //代替値取得用クラスのインスタンス
                            ref m_conflictResutPrintSettings //丸め処理結果
                            );
                    }
                    catch (Exception)
                    {
                        // The attribute is logged, then the exception is rethrown.
                        CDtDefines.LOGGER.LogError(LOG_CLASS_NAME + ".RoundAttributeValueDeviceCapablityメソッドでエラーが発生しました。属性:{0}", i_attribute);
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
            // The update command receives only the result, which it may replace through ref.
            try
            {
                //丸め処理コマンド取得
                CDtRoundCommand command = GetRoundCommand(i_attribute);
                // With no command, nothing is updated.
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
                        //文書印刷設定属性値の変化に伴う文書印刷設定属性値の更新
                        command.UpdateDocumentValue(
                            ref m_conflictResutPrintSettings //更新処理結果
                            );
                    }
                    catch (Exception)
                    {
                        // The attribute is logged, then the exception is rethrown.
                        CDtDefines.LOGGER.LogError(LOG_CLASS_NAME + ".UpdateAttributeValueメソッドでエラーが発生しました。属性:{0}", i_attribute);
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
            //文書印刷設定の場合有効値の判定はIsValidDocumentAttributeメソッドによって個別に行われる
            bool isValid = false;
            // The flag starts false, so an attribute with no command counts as not valid. The
            // chapter resolver instead always returns true.
            try
            {
                //丸め処理コマンド取得
                CDtRoundCommand command = GetRoundCommand(i_attribute);
                // The command is configured like the rounding commands so that validity is judged
                // under the same page size, print mode, custom paper mode and conflict mode.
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
                        //文書印刷設定属性値の有効判定
                        isValid = command.IsValidDocumentAttribute(m_conflictResutPrintSettings);
                    }
                    catch (Exception)
                    {
                        // The attribute is logged and the exception rethrown, so no validity value
                        // is returned on failure.
                        CDtDefines.LOGGER.LogError(LOG_CLASS_NAME + ".IsValidAttributeメソッドでエラーが発生しました。属性:{0}", i_attribute);
                        throw;
                    }
                }
            }
            finally
            {
            }

            return isValid;
        }

        /// <summary>
        /// Availability is false unless the device is active. The capability name is parsed with
        /// Enum.Parse, which throws for a string that names no DtDeviceCapability member.
        /// </summary>
        protected override bool IsAvailableDeviceCapability(string itemIdString, CDtDevice i_device, int i_paperSize, IDtPrintSettings i_printSettings)
        {
            bool isAvailable = false;
            if (i_device.IsActive)
            {
                DtDeviceCapability deviceCapa = (DtDeviceCapability)System.Enum.Parse(typeof(DtDeviceCapability), itemIdString);
                // A paper size of 0 skips every size-dependent check and asks the device about the
                // capability alone.
                if (0 != i_paperSize)
                {
                    // Hole punch in bundle mode is decided by print style rather than a direct
                    // capability query. It is available only when the device, given this size,
                    // orientation and binding location, keeps one-sided printing. For example, if
                    // the device reports any style other than OneSide, the result is false.
                    if (DtDeviceCapability.HolePunch == deviceCapa && DtPrintMode.Bundle == PrintMode)
                    {
                        // Orientation and binding location are read from the settings passed in,
                        // so the answer follows the settings that the caller is evaluating.
                        DtPaperOrient paperOrient = (DtPaperOrient)i_printSettings.GetValue(DtAttribute.PaperOrient);
                        DtBindingLocation bindingLocation = (DtBindingLocation)i_printSettings.GetValue(DtAttribute.BindingLocation);

                        DtPrintStyle actPrintStyle = i_device.CheckPrintStyleChanged(i_paperSize, DtPrintStyle.OneSide, paperOrient, bindingLocation);
                        if (DtPrintStyle.OneSide == actPrintStyle)
                        {
                            isAvailable = true;
                        }
                    }
                    else
                    {
                        // Every other capability, and hole punch outside bundle mode, is checked
                        // against the device for this paper size.
                        isAvailable = i_device.IsAvailableDeviceCapability(deviceCapa, i_paperSize);
                    }
                }
                else
                {
                    isAvailable = i_device.IsAvailableDeviceCapability(deviceCapa);
                }
            }
            return isAvailable;
        }

        #endregion
    }
}
