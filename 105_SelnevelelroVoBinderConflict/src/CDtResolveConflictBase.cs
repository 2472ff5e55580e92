/*
 * Settles conflicts between print-setting attributes by driving subclass rounding and update
 * operations with rules read from a conflict table XML. Subclasses supply the settings views
 * (current with conflict result, trigger, influence, document, changed-before) and the
 * per-attribute round, update and validity operations. The base class chooses which attributes to
 * touch and in what order, and collects before/after pairs into a CDtPrintSettingsConflictResult.
 * A single change is resolved by selecting ConflictPattern nodes for the changed attribute,
 * filtering them by InfluenceAttribute and InfluenceDeviceCapability conditions, rounding each
 * affected attribute and recursing on every value that rounding altered. A full pass rounds
 * attributes against device capability, replays each trigger attribute through that single-change
 * path, and updates a fixed attribute list last. The change history is cleared at the start of
 * each public resolve call, and a cancellation token is checked between steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Globalization;
using System.IO;
using System.Reflection;

using System.Diagnostics.CodeAnalysis;
using System.Collections.ObjectModel;
using Selnevel.elroVo.Common.PaperUtility;
using Selnevel.iW.Common.Exception;
using System.Drawing;
using System.Threading;

using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Device;
using Selnevel.elroVo.Binder.Common.PrintSettings;
using Selnevel.elroVo.Binder.Conflict.Command;
using Selnevel.elroVo.Binder.Conflict;
using Selnevel.iW.Common.Library.Log;

using Selnevel.elroVo.Common.PrinterCacheManager;
using Selnevel.iW.Common.Library.Data;

namespace Selnevel.elroVo.Binder.Conflict
{
    using Convert = System.Convert;
    /// <summary>
    /// コンフリクト解消基底クラス
    /// </summary>
    internal abstract class CDtResolveConflictBase
    {
        #region Fields
        /// <summary>
        /// Class name used to build the function-start and function-end log labels in the
        /// constructor.
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtResolveConflictBase";

        /// <summary>
        /// 属性データXML
        /// </summary>
        private string m_xmlPath = null;

        /// <summary>
        /// 変更履歴
        /// </summary>
        private List<CDtBeforeAfterAttributeValue> m_changedHistory = null;

        /// <summary>
        /// 印刷指定と丸め対象の属性値による丸め編集コマンドリスト
        /// </summary>
        private CDtRoundCommandParameter _roundCommandParameter = null;

        /// <summary>
        /// 初期値印刷指定
        /// </summary>
        private CDtPrintSettings _defaultPrintSettings = null;

        /// <summary>
        /// デフォルト設定値
        /// </summary>
        private CDtDefaultSettings _defaultSettings = null;

        /// <summary>
        /// プリンタ情報
        /// </summary>
        private CDtDevice _device = null;

        /// <summary>
        /// 印刷モード
        /// </summary>
        private DtPrintMode _printMode = DtPrintMode.ApplicationMode;

        /// <summary>
        /// コンフリクトの対象範囲
        /// </summary>
        private DtAttributeTarget _attributeTarget = DtAttributeTarget.None;

        /// <summary>
        /// 丸め編集コマンドの一覧
        /// </summary>
        private IDictionary<DtAttribute, CDtRoundCommand> m_roundCommandList = null;
        #endregion

        #region protected Fields
        /// <summary>
        /// 1ページ目のサイズ
        /// </summary>
        protected Size? m_firstPageSize = null;

        /// <summary>
        /// ユーザー定義サイズ解析モード
        /// </summary>
        protected DtCustomPaperMode m_customPaperMode = DtCustomPaperMode.Use;

        /// <summary>
        /// コンフリクト解像対象
        /// </summary>
        protected DtConflictMode m_conflictMode = DtConflictMode.None;

        /// <summary>
        /// コンフリクト処理キャンセル要求
        /// </summary>
        protected CancellationToken m_cancelToken = CancellationToken.None;

        /// <summary>
        /// 印刷制約解除属性
        /// </summary>
        private DtCustomUnmaskAttributes m_unmaskAttribute;
        #endregion
        #region Constructors
        /// <summary>
        /// 仕様変更とコンフリクト調停の変更のため、Privateに
        /// </summary>
        private CDtResolveConflictBase()
        { }

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="i_defaultPrintSettings">初期値印刷指定</param>
        /// <param name="i_defaultSettings">デフォルト設定値</param>
        /// <param name="i_device">プリンタ情報</param>
        /// <param name="i_attributeTarget">対象アプリケーション</param>
        /// <param name="i_xmlFileName">XMLファイル名</param>
        /// <param name="i_unmaskAttribute">制約解除属性</param>
        public CDtResolveConflictBase(CDtPrintSettings i_defaultPrintSettings, CDtDefaultSettings i_defaultSettings, CDtDevice i_device, DtAttributeTarget i_attributeTarget, string i_xmlFileName, DtCustomUnmaskAttributes i_unmaskAttribute)
        {
            // The try/finally makes sure the end-of-function log entry is written even when an
            // argument check throws.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + LOG_CLASS_NAME, "CDtPrintSettings", i_defaultSettings, "CDtDevice", i_attributeTarget, i_xmlFileName);

                #region 引数検査
                // All four reference arguments are checked before any field is assigned, so a
                // failing check throws before the instance holds any settings.
                if (i_defaultPrintSettings == null)
                {
                    throw new ArgumentNullException("i_defaultPrintSettings");
                }
                if (i_defaultSettings == null)
                {
                    throw new ArgumentNullException("i_defaultSettings");
                }
                if (i_device == null)
                {
                    throw new ArgumentNullException("i_device");
                }
                // Only a null file name is rejected; an empty one is accepted, and then m_xmlPath
                // stays null.
                if (i_xmlFileName == null)
                {
                    throw new ArgumentNullException("i_xmlFileName");
                }
                #endregion

                //設定を保持する
                if (i_xmlFileName.Length > 0)
                {
                    // The conflict table path is the file name joined to the shared
                    // application-data folder for BinderLib. It is later the key passed to
                    // CDtSharedConflictXmlDocuments when conflict patterns are looked up.
                    m_xmlPath = Path.Combine(Selnevel.iW.Common.Library.Data.CIwAppEnvironment.GetCommonAppDataPath("BinderLib", Selnevel.iW.Common.Library.Data.LocaleType.Neutral), i_xmlFileName);
                }

                // The history starts empty, and each public resolve call clears it again, so
                // entries never carry over from one run to the next.
                this.m_changedHistory = new List<CDtBeforeAfterAttributeValue>();

                // These objects are held by reference and passed to RoundCommandParameter the
                // first time it is read; every round command built afterwards shares that single
                // parameter object.
                this._defaultPrintSettings = i_defaultPrintSettings;
                this._defaultSettings = i_defaultSettings;
                this._device = i_device;

                // First-page size, custom paper mode and conflict mode are reset to their declared
                // defaults; as protected fields, subclasses can change them afterwards.
                m_firstPageSize = null;

                this._attributeTarget = i_attributeTarget;

                m_customPaperMode = DtCustomPaperMode.Use;
                m_conflictMode = DtConflictMode.None;
                //unmaskの要素数が0の時はDtCustomUnmaskAttributes.None
                m_unmaskAttribute = i_unmaskAttribute;
            }
            finally
            {
                // Logged with a null result whether construction succeeded or threw.
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + LOG_CLASS_NAME, null);
            }
        }
        #endregion

        #region Properties

        /// <summary>
        /// 印刷指定と丸め対象の属性値による丸め編集コマンドリスト
        /// </summary>
        private CDtRoundCommandParameter RoundCommandParameter
        {
            get
            {
                // Built on first read rather than in the constructor, from the stored print
                // settings, default settings, device and unmask attribute; every command created
                // by GetRoundCommand receives this same instance.
                if (_roundCommandParameter == null)
                {
                    _roundCommandParameter = new CDtRoundCommandParameter(this.DefaultPrintSettings, this.DefaultSettings, this.CurrentDevice, m_unmaskAttribute);
                }
                return _roundCommandParameter;
            }
        }
        /// <summary>
        /// 初期値印刷指定
        /// </summary>
        protected CDtPrintSettings DefaultPrintSettings
        {
            get { return _defaultPrintSettings; }
        }

        /// <summary>
        /// デフォルト設定値
        /// </summary>
        protected CDtDefaultSettings DefaultSettings
        {
            get { return _defaultSettings; }
        }

        /// <summary>
        /// プリンタ情報
        /// </summary>
        protected CDtDevice CurrentDevice
        {
            get { return _device; }
        }

        /// <summary>
        /// 印刷モード
        /// </summary>
        protected DtPrintMode PrintMode
        {
            // Defaults to ApplicationMode, and subclasses change it through this setter.
            // DriverMode changes how resolveConflictOnlyChangedSettings marks validity and how
            // checkUpdateAlternative sets the alternative flag.
            get { return _printMode; }
            set { _printMode = value; }
        }

        /// <summary>
        /// コンフリクトの対象範囲
        /// </summary>
        protected DtAttributeTarget AttributeTarget
        {
            // Fixed at construction and passed to every IsRoundMustValue and
            // TryGetAttributeProperty call, so it decides which attributes take part in
            // resolution.
            get { return _attributeTarget; }
        }

        #endregion

        #region public Methods
        /// <summary>
        /// コンフリクト解消処理(命令をすべて再参照)
        /// </summary>
        /// <returns>コンフリクト結果</returns>
        public virtual CDtConflictResultSet.CDtPrintSettingsConflictResult ResolveConflictAllSettings()
        {
            // Created outside the try so it can be returned after the logging finally. It
            // accumulates device-capability rounding, replayed trigger changes, filler entries and
            // the last-update pass, in that order.
            CDtConflictResultSet.CDtPrintSettingsConflictResult conflictResult = new CDtConflictResultSet.CDtPrintSettingsConflictResult();
            try
            {
                CDtDefines.LOGGER.LogPerformanceStart("ResolveConflictAllSettings");

                this.ThrowExceptionIfCancelTokenOn();
                // Clearing first means the history handed to rounding commands holds only changes
                // made during this run.
                this.m_changedHistory.Clear();

                // The subclass applies the already-decided new values before anything is read, so
                // the rounding below starts from the post-change settings.
                this.ApplyChangedAfterPrintSettings();

                #region 丸め処理実施、コンフリクト解消処理結果作成
                // printSettings is read again after each rounding call, so it must reflect what
                // the subclass rounding wrote; beforePrintSettings supplies the comparison value
                // for the same attribute.
                IDtPrintSettings printSettings = this.GetPrintSettingsWithConflictResult();
                // Attributes in this list are skipped by all three loops below and are handled
                // only by UpdateAttributeValues at the end.
                IList<DtAttribute> ignoreAttributeList = this.getLastUpdateAttributes();
                IDtPrintSettings beforePrintSettings = this.GetChangedBeforePrintSettings();
                IList<DtAttribute> tempAttributeList = printSettings.GetAttributeList();

                //現在の印刷設定属性IDを指定して丸め編集を実行する
                foreach (DtAttribute attributeKey in tempAttributeList)
                {
                    // Checked once per attribute, so a cancellation stops the pass between two
                    // rounding calls.
                    this.ThrowExceptionIfCancelTokenOn();
                    //丸め処理の対象属性では無い場合
                    if (!CDtAttributeInformation.IsRoundMustValue(this.AttributeTarget, attributeKey, this.PrintMode))
                    {
                        // Only attributes that CDtAttributeInformation marks as round-must for
                        // this target and print mode take part.
                        continue;
                    }

                    if (ignoreAttributeList.Contains(attributeKey))
                    {
                        continue;
                    }

                    // Captured before rounding because the rounding call writes into the settings
                    // instead of returning the new value.
                    object beforeValue = beforePrintSettings.GetValue(attributeKey);
                    //コンフリクト機能を呼び出さないように丸め機能だけを呼び出す
                    this.RoundAttributeValueDeviceCapablity(attributeKey);
                    object afterValue = printSettings.GetValue(attributeKey);

                    // An entry is produced only when rounding changed the value; attributes
                    // rounding left alone receive a filler entry further down.
                    bool isSameValue = CDtPrintSettingsUtility.AttributeValueEquals(beforeValue, afterValue);

                    if (isSameValue == false)
                    {
                        CDtConflictResultSet.CDtAttributeConflictResult result = null;
                        result = new CDtConflictResultSet.CDtAttributeConflictResult();
                        result.AttributeID = attributeKey;
                        result.BeforeValue = beforeValue;
                        result.AfterValue = afterValue;

                        // Merged into the overall result under its attribute ID, alongside entries
                        // from the later steps.
                        conflictResult.Merge(result);
                    }
                }

                //変更前まで現在の印刷設定を下がる印刷設定を読み込み、変更前の属性情報に一致するものがあるかを確認
                if (printSettings.GetAttributeCount() > 0)
                {
                    // When the settings hold at least one attribute, each attribute of the trigger
                    // settings is replayed as a single change with the recursive flag off. Each
                    // replayed change is therefore also added to the change history. The same
                    // round-must and last-update filters apply as in the first loop.
                    IList<DtAttribute> list = this.GetTriggerPrintSettings().GetAttributeList();
                    foreach (DtAttribute attributID in list)
                    {
                        this.ThrowExceptionIfCancelTokenOn();
                        //丸め処理の対象属性では無い場合
                        if (!CDtAttributeInformation.IsRoundMustValue(this.AttributeTarget, attributID, this.PrintMode))
                        {
                            continue;
                        }

                        if (ignoreAttributeList.Contains(attributID))
                        {
                            continue;
                        }
                        // The subclass provides the before/after pair for this trigger, with
                        // conflict results already applied.
                        CDtBeforeAfterAttributeValue beforeAfterAttributeValue = this.GetTriggerChangedValue(attributID);

                        CDtConflictResultSet.CDtPrintSettingsConflictResult tempConflictResult = null;
                        // Each replay may round further attributes and recurse, so later replays
                        // see settings already changed by earlier ones.
                        tempConflictResult = this.resolveConflictOnlyChangedSettings(beforeAfterAttributeValue, false);

                        conflictResult.Merge(tempConflictResult);
                    }
                }
                //解消された属性を設定する
                foreach (DtAttribute keyAttribute in printSettings.GetAttributeList())
                {
                    //丸め処理の対象属性では無い場合
                    if (!CDtAttributeInformation.IsRoundMustValue(this.AttributeTarget, keyAttribute, this.PrintMode))
                    {
                        continue;
                    }

                    if (ignoreAttributeList.Contains(keyAttribute))
                    {
                        continue;
                    }
                    // Returns the entry already merged for this attribute, or null when none
                    // exists; in the null case a fresh entry carrying only the ID is built.
                    CDtConflictResultSet.CDtAttributeConflictResult attributeResult = conflictResult.GetValue(keyAttribute);

                    if (attributeResult == null)
                    {
                        attributeResult = new CDtConflictResultSet.CDtAttributeConflictResult();
                        attributeResult.AttributeID = keyAttribute;
                    }

                    //丸露では変更されていない属性情報の場合
                    if (attributeResult.AfterValue == null && attributeResult.BeforeValue == null)
                    {
                        // An attribute with neither a before nor an after value gets its current
                        // value on both sides, so the result lists round-must attributes that
                        // nothing changed. For example, an attribute whose value is 2 gets Before
                        // 2 and After 2.
                        attributeResult.AfterValue = printSettings.GetValue(keyAttribute);
                        attributeResult.BeforeValue = attributeResult.AfterValue;
                        conflictResult.Merge(attributeResult);
                    }
                }

                CDtConflictResultSet.CDtPrintSettingsConflictResult tempResult = null;

                // The last-update attributes are processed after every other attribute has been
                // rounded and replayed, so UpdateAttributeValue sees the settings after all that
                // rounding.
                tempResult = this.UpdateAttributeValues();

                conflictResult.Merge(tempResult);
                #endregion
            }
            finally
            {
                CDtDefines.LOGGER.LogPerformanceEnd("ResolveConflictAllSettings");
            }
            return conflictResult;
        }

        /// <summary>
        /// コンフリクト解消処理(変更属性のみ参照)
        /// </summary>
        /// <param name="i_changedValue">変更属性情報</param>
        /// <returns>コンフリクト結果</returns>
        public virtual CDtConflictResultSet.CDtPrintSettingsConflictResult ResolveConflictOnlyChangedSettings(CDtBeforeAfterAttributeValue i_changedValue)
        {
            // Single-change entry point: clears the history, then resolves the change as a
            // top-level trigger. The change is therefore recorded in the history, and its knock-on
            // changes are resolved recursively.
            CDtConflictResultSet.CDtPrintSettingsConflictResult conflictResult = new CDtConflictResultSet.CDtPrintSettingsConflictResult();
            try
            {
                this.ThrowExceptionIfCancelTokenOn();
                this.m_changedHistory.Clear();
                CDtConflictResultSet.CDtPrintSettingsConflictResult tempResult = null;
                // The recursive flag is false here; only the nested calls made for
                // rounding-produced changes pass true.
                tempResult = this.resolveConflictOnlyChangedSettings(i_changedValue, false);
                conflictResult.Merge(tempResult);
            }
            finally
            {
            }
            return conflictResult;
        }

        /// <summary>
        /// 属性値の更新
        /// </summary>
        /// <returns>属性値の更新結果</returns>
        public CDtConflictResultSet.CDtPrintSettingsConflictResult UpdateAttributeValues()
        {
            // Holds only the last-update attributes whose value UpdateAttributeValue actually
            // changed.
            CDtConflictResultSet.CDtPrintSettingsConflictResult result = new CDtConflictResultSet.CDtPrintSettingsConflictResult();
            try
            {
                this.ThrowExceptionIfCancelTokenOn();
                // The fixed list decides both which attributes are updated and their order: paper
                // width and height first, Stamp last.
                IList<DtAttribute> ignoreAttributeList = this.getLastUpdateAttributes();
                foreach (DtAttribute attributeKey in ignoreAttributeList)
                {
                    this.ThrowExceptionIfCancelTokenOn();
                    //丸め処理の対象属性では無い場合
                    if (!CDtAttributeInformation.IsRoundMustValue(this.AttributeTarget, attributeKey, this.PrintMode))
                    {
                        // Last-update attributes that are not round-must for this target and mode
                        // are left untouched.
                        continue;
                    }
                    // Read through getPrintSettingsValueWithConflictResult, so an attribute absent
                    // from the settings reads as null on either side.
                    object beforeValue = this.getPrintSettingsValueWithConflictResult(attributeKey);

                    this.UpdateAttributeValue(attributeKey);

                    object afterValue = this.getPrintSettingsValueWithConflictResult(attributeKey);

                    // Only a real difference produces a merged entry, so unchanged attributes do
                    // not appear in this result.
                    if (!CDtPrintSettingsUtility.AttributeValueEquals(beforeValue, afterValue))
                    {
                        CDtConflictResultSet.CDtAttributeConflictResult attributeResult = null;
                        attributeResult = new CDtConflictResultSet.CDtAttributeConflictResult();
                        attributeResult.AttributeID = attributeKey;
                        attributeResult.AfterValue = afterValue;
                        attributeResult.BeforeValue = beforeValue;
                        result.Merge(attributeResult);
                    }
                }
            }
            finally
            {
            }

            return result;
        }

        /// <summary>
        /// 文字列表現を取得する
        /// </summary>
        /// <returns>文字列表現</returns>
        public override string ToString()
        {
            // object.ToString gives the runtime type's full name, so a derived instance prints as
            // Base: followed by its own type name.
            return string.Format(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
        }

        #endregion

        #region protected Method
        /// <summary>
        /// 調停後の値を設定する
        /// </summary>
        protected abstract void ApplyChangedAfterPrintSettings();

        /// <summary>
        /// 変更値を設定する
        /// </summary>
        /// <param name="i_changedValue">変更後属性変更情報</param>
        protected abstract void SetChangedValue(CDtBeforeAfterAttributeValue i_changedValue);

        /// <summary>
        /// コンフリクト調停有効の印刷設定情報を取得する
        /// </summary>
        /// <returns>コンフリクト調停有効の印刷設定</returns>
        protected abstract IDtPrintSettings GetPrintSettingsWithConflictResult();

        /// <summary>
        /// コンフリクト結果が反映された、トリガーとなる属性IDの変更後の属性変更情報
        /// </summary>
        /// <param name="i_attributeKey">属性ID</param>
        /// <returns>属性変更情報</returns>
        protected abstract CDtBeforeAfterAttributeValue GetTriggerChangedValue(DtAttribute i_attributeKey);

        /// <summary>
        /// 変更前の属性変更情報
        /// </summary>
        /// <returns>変更前の印刷設定情報</returns>
        protected abstract IDtPrintSettings GetTriggerPrintSettings();

        /// <summary>
        /// 属性値への編集先の印刷設定情報
        /// </summary>
        /// <returns>関連属性値への編集先の印刷設定情報</returns>
        protected abstract IDtPrintSettings GetInfluencePrintSettings();

        /// <summary>
        /// コンフリクトテーブルXMLによる属性値への編集先の印刷設定情報
        /// </summary>
        /// <returns>コンフリクトテーブルXMLの関連属性値への編集先の印刷設定情報</returns>
        protected abstract IDtPrintSettings GetDocumentPrintSettings();

        /// <summary>
        /// 変更属性を反映後の変更前の印刷設定情報
        /// </summary>
        /// <returns>属性値は変更前の値で、それ以外は変更が反映された後の印刷設定情報</returns>
        protected abstract IDtPrintSettings GetChangedBeforePrintSettings();

        /// <summary>
        /// 属性の丸め処理
        /// </summary>
        /// <param name="i_roundArguments">属性値の丸め属性引数</param>
        protected abstract void RoundAttributeValue(CDtRoundArguments i_roundArguments);

        /// <summary>
        /// 現在属性値がプリンタ能力範囲を外れているかどうかを設定する
        /// </summary>
        /// <param name="i_attribute">属性ID</param>
        protected abstract void RoundAttributeValueDeviceCapablity(DtAttribute i_attribute);

        /// <summary>
        /// 現在属性値がプリンタ能力範囲を外れているかどうかを設定する
        /// </summary>
        /// <param name="i_attribute">属性ID</param>
        protected abstract void UpdateAttributeValue(DtAttribute i_attribute);

        /// <summary>
        /// 属性値が選択可能かどうかを取得する
        /// </summary>
        /// <param name="i_attribute">属性ID</param>
        /// <returns>属性値が選択可能かどうか</returns>
        protected abstract bool IsValidAttribute(DtAttribute i_attribute);

        /// <summary>
        /// 丸め編集コマンドを取得する
        /// </summary>
        /// <param name="i_attributeKey">属性ID</param>
        /// <returns>丸め編集コマンド</returns>
        protected CDtRoundCommand GetRoundCommand(DtAttribute i_attributeKey)
        {
            // Round commands are created once per attribute and cached in m_roundCommandList for
            // the life of the instance.
            CDtRoundCommand comannd = null;
            try
            {
                this.ThrowExceptionIfCancelTokenOn();

                // The cache dictionary is created on first use.
                if (m_roundCommandList == null)
                {
                    m_roundCommandList = new Dictionary<DtAttribute, CDtRoundCommand>();
                }
                if (!m_roundCommandList.ContainsKey(i_attributeKey))
                {
                    // Each case builds the command class for its attribute. An attribute without a
                    // case leaves comannd null, and that null is cached too, so callers can
                    // receive null.
                    switch (i_attributeKey)
                    {
                        case DtAttribute.BackCoverPrintMode: comannd = new CDtBackCoverPrintModeRoundCommand(this.RoundCommandParameter); break;
                        case DtAttribute.BackCover: comannd = new CDtBackCoverRoundCommand(this.RoundCommandParameter); break;
                        case DtAttribute.BackCoverSource: comannd = new CDtBackCoverSourceRoundCommand(this.RoundCommandParameter); break;
                        case DtAttribute.BindingLocation: comannd = new CDtBindingLocationRoundCommand(this.RoundCommandParameter); break;
                        case DtAttribute.BindingMarginWidth: comannd = new CDtBindingMarginWidthRoundCommand(this.RoundCommandParameter); break;
                        case DtAttribute.BookletManuscriptAdjustment: comannd = new CDtBookletManuscriptAdjustmentRoundCommand(this.RoundCommandParameter); break;
                        case DtAttribute.BookletPrintMethod: comannd = new CDtBookletPrintMethodRoundCommand(this.RoundCommandParameter); break;
                        case DtAttribute.BookletSheetsPerSet: comannd = new CDtBookletSheetsPerSetRoundCommand(this.RoundCommandParameter); break;
                        case DtAttribute.BookletType: comannd = new CDtBookletTypeRoundCommand(this.RoundCommandParameter); break;
                        case DtAttribute.BookOpening: comannd = new CDtBookOpeningRoundCommand(this.RoundCommandParameter); break;
                        case DtAttribute.ChapterEnd: comannd = new CDtChapterEndRoundCommand(this.RoundCommandParameter); break;
                        case DtAttribute.ColorMode: comannd = new CDtColorModeRoundCommand(this.RoundCommandParameter); break;
                        case DtAttribute.DecoretionPaperOrder: comannd = new CDtDecoretionPaperOrderRoundCommand(this.RoundCommandParameter); break;
                        case DtAttribute.FaceUpDown: comannd = new CDtFaceUpDownRoundCommand(this.RoundCommandParameter); break;
                        // Command class names do not always repeat the attribute name; for
                        // example, FoldPattern maps to the folding-pattern command and
                        // ScaleAccordingPrintArea to the manuscript scaling-mode command.
                        case DtAttribute.FoldPattern: comannd = new CDtFoldingPatternRoundCommand(this.RoundCommandParameter); break;
                        case DtAttribute.Folding: comannd = new CDtFoldingRoundCommand(this.RoundCommandParameter); break;
                        case DtAttribute.FrontCoverPrintMode: comannd = new CDtFrontCoverPrintModeRoundCommand(this.RoundCommandParameter); break;
                        case DtAttribute.FrontCover: comannd = new CDtFrontCoverRoundCommand(this.RoundCommandParameter); break;
                        case DtAttribute.FrontCoverSource: comannd = new CDtFrontCoverSourceRoundCommand(this.RoundCommandParameter); break;
                        case DtAttribute.HeaderFooterDocumentPage: comannd = new CDtHeaderFooterDocumentPageRoundCommand(this.RoundCommandParameter); break;
                        case DtAttribute.HeaderFooterLayoutedPage: comannd = new CDtHeaderFooterLayoutedPageRoundCommand(this.RoundCommandParameter); break;
                        case DtAttribute.HeaderFooterCustomSettings: comannd = new CDtHeaderFooterCustomSettingsRoundCommand(this.RoundCommandParameter); break;
                        case DtAttribute.HolePunchNumber: comannd = new CDtHolePunchNumberRoundCommand(this.RoundCommandParameter); break;
                        case DtAttribute.HolePunch: comannd = new CDtHolePunchRoundCommand(this.RoundCommandParameter); break;
                        case DtAttribute.TabPaperFormat: comannd = new CDtIndexTabPaperFormatRoundCommand(this.RoundCommandParameter); break;
                        case DtAttribute.TabPaper: comannd = new CDtIndexTabPaperRoundCommand(this.RoundCommandParameter); break;
                        case DtAttribute.TabPrintSettings: comannd = new CDtIndexTabPaperSettingsRoundCommand(this.RoundCommandParameter); break;
                        case DtAttribute.TabPaperSource: comannd = new CDtIndexTabPaperSourceRoundCommand(this.RoundCommandParameter); break;
                        case DtAttribute.TabPaperType: comannd = new CDtIndexTabTypeRoundCommand(this.RoundCommandParameter); break;
                        case DtAttribute.TabPaperOrder: comannd = new CDtTabPaperOrderRoundCommand(this.RoundCommandParameter); break;
                        case DtAttribute.TabCustomData: comannd = new CDtTabPaperCustomSettingsRoundCommand(this.RoundCommandParameter); break;
                        case DtAttribute.InsertedSheetPrintMode: comannd = new CDtInsertedSheetPrintModeRoundCommand(this.RoundCommandParameter); break;
                        case DtAttribute.InsertedSheet: comannd = new CDtInsertedSheetRoundCommand(this.RoundCommandParameter); break;
                        case DtAttribute.InsertedSheetSource: comannd = new CDtInsertedSheetSourceRoundCommand(this.RoundCommandParameter); break;
                        case DtAttribute.LargePaperHeight: comannd = new CDtLargePaperHeightRoundCommand(this.RoundCommandParameter); break;
                        case DtAttribute.LargePaperWidth: comannd = new CDtLargePaperWidthRoundCommand(this.RoundCommandParameter); break;
                        case DtAttribute.LargePrintableArea: comannd = new CDtLargePrintableAreaRoundCommand(this.RoundCommandParameter); break;
                        case DtAttribute.ManuscriptAdjustment: comannd = new CDtManuscriptAdjustmentRoundCommand(this.RoundCommandParameter); break;
                        case DtAttribute.NumberOfCopiesForOffset: comannd = new CDtNumberOfCopiesForOffsetRoundCommand(this.RoundCommandParameter); break;
                        case DtAttribute.OutputBin: comannd = new CDtOutputBinRoundCommand(this.RoundCommandParameter); break;
                        case DtAttribute.OutputMethod: comannd = new CDtOutputMethodRoundCommand(this.RoundCommandParameter); break;
                        case DtAttribute.OutputOffset: comannd = new CDtOutputOffsetRoundCommand(this.RoundCommandParameter); break;
                        case DtAttribute.OutputRotate: comannd = new CDtOutputRotateRoundCommand(this.RoundCommandParameter); break;
                        case DtAttribute.PageLayoutColumns: comannd = new CDtPageLayoutColumnsRoundCommand(this.RoundCommandParameter); break;
                        case DtAttribute.PageLayoutOrder: comannd = new CDtPageLayoutOrderRoundCommand(this.RoundCommandParameter); break;
                        case DtAttribute.PageLayout: comannd = new CDtPageLayoutRoundCommand(this.RoundCommandParameter); break;
                        case DtAttribute.PageLayoutRows: comannd = new CDtPageLayoutRowsRoundCommand(this.RoundCommandParameter); break;
                        case DtAttribute.PaperHeight: comannd = new CDtPaperHeightRoundCommand(this.RoundCommandParameter); break;
                        case DtAttribute.PaperOrient: comannd = new CDtPaperOrientRoundCommand(this.RoundCommandParameter); break;
                        case DtAttribute.PaperSize: comannd = new CDtPaperSizeRoundCommand(this.RoundCommandParameter); break;
                        case DtAttribute.PaperSource: comannd = new CDtPaperSourceRoundCommand(this.RoundCommandParameter); break;
                        case DtAttribute.PaperWidth: comannd = new CDtPaperWidthRoundCommand(this.RoundCommandParameter); break;
                        case DtAttribute.PrintableArea: comannd = new CDtPrintableAreaRoundCommand(this.RoundCommandParameter); break;
                        case DtAttribute.PrintStyle: comannd = new CDtPrintStyleRoundCommand(this.RoundCommandParameter); break;
                        case DtAttribute.SecurityPrint: comannd = new CDtSecurityPrintRoundCommand(this.RoundCommandParameter); break;
                        case DtAttribute.Stamp: comannd = new CDtStampRoundCommand(this.RoundCommandParameter); break;
                        case DtAttribute.StaplePosition: comannd = new CDtStaplePositionRoundCommand(this.RoundCommandParameter); break;
                        case DtAttribute.Staple: comannd = new CDtStapleRoundCommand(this.RoundCommandParameter); break;
                        case DtAttribute.TwoToneColorCombinations: comannd = new CDtTwoToneColorCombinationsRoundCommand(this.RoundCommandParameter); break;
                        case DtAttribute.ManuscriptArrange: comannd = new CDtManuscriptArrangeRoundCommand(this.RoundCommandParameter); break;
                        case DtAttribute.Borderline: comannd = new CDtBorderlineRoundCommand(this.RoundCommandParameter); break;
                        case DtAttribute.ScaleAccordingPrintArea: comannd = new CDtManuscriptScalingModeRoundCommand(this.RoundCommandParameter); break;
                        case DtAttribute.PrintAreaType: comannd = new CDtPrintAreaTypeRoundCommand(this.RoundCommandParameter); break;
                        case DtAttribute.ManuscriptScaleRate: comannd = new CDtManuscriptScaleRateRoundCommand(this.RoundCommandParameter); break;
                        case DtAttribute.ManuscriptArrangeOffset: comannd = new CDtManuscriptArrangeOffsetRoundCommand(this.RoundCommandParameter); break;
                        case DtAttribute.IsHeaderLayoutedPage: comannd = new CDtIsHeaderLayoutedPageRoundCommand(this.RoundCommandParameter); break;
                        case DtAttribute.IsFooterLayoutedPage: comannd = new CDtIsFooterLayoutedPageRoundCommand(this.RoundCommandParameter); break;
                        case DtAttribute.IsHeaderDocumentPage: comannd = new CDtIsHeaderDocumentPageRoundCommand(this.RoundCommandParameter); break;
                        case DtAttribute.IsFooterDocumentPage: comannd = new CDtIsFooterDocumentPageRoundCommand(this.RoundCommandParameter); break;
                        case DtAttribute.IsHeaderLayoutedPageCount: comannd = new CDtIsHeaderLayoutedPageCountRoundCommand(this.RoundCommandParameter); break;
                        case DtAttribute.IsFooterLayoutedPageCount: comannd = new CDtIsFooterLayoutedPageCountRoundCommand(this.RoundCommandParameter); break;
                        case DtAttribute.IsHeaderDocumentPageCount: comannd = new CDtIsHeaderDocumentPageCountRoundCommand(this.RoundCommandParameter); break;
                        case DtAttribute.IsFooterDocumentPageCount: comannd = new CDtIsFooterDocumentPageCountRoundCommand(this.RoundCommandParameter); break;
                        case DtAttribute.IsHeaderLayoutedPageChapterPageCount: comannd = new CDtIsHeaderLayoutedPageChapterPageCountRoundCommand(this.RoundCommandParameter); break;
                        case DtAttribute.IsFooterLayoutedPageChapterPageCount: comannd = new CDtIsFooterLayoutedPageChapterPageCountRoundCommand(this.RoundCommandParameter); break;
                        case DtAttribute.IsHeaderDocumentPageChapterPageCount: comannd = new CDtIsHeaderDocumentPageChapterPageCountRoundCommand(this.RoundCommandParameter); break;
                        case DtAttribute.IsFooterDocumentPageChapterPageCount: comannd = new CDtIsFooterDocumentPageChapterPageCountRoundCommand(this.RoundCommandParameter); break;
                        case DtAttribute.PrintFirstPage: comannd = new CDtPrintFirstPageRoundCommand(this.RoundCommandParameter); break;
                        case DtAttribute.PrintLastPage: comannd = new CDtPrintLastPageRoundCommand(this.RoundCommandParameter); break;
                        case DtAttribute.IsManuscriptZoom: comannd = new CDtIsManuscriptZoom(this.RoundCommandParameter); break;
                    }
                    // Added only when the key is absent, so Add never meets a duplicate key.
                    m_roundCommandList.Add(i_attributeKey, comannd);

                }
                // Read back from the cache, so the first call and every later call for the same
                // attribute return the same object.
                comannd = m_roundCommandList[i_attributeKey];
            }
            finally
            {
            }
            return comannd;
        }

        /// <summary>
        /// 有効な属性リストを取得する
        /// </summary>
        /// <param name="i_attributeTarget">対象アプリケーション</param>
        /// <returns>印刷モードに対応した印刷制約の属性DtAttributeとtrue、またはfalseのリスト</returns>
        protected IDictionary<DtAttribute, bool> GetUsableAttributes(DtAttributeTarget i_attributeTarget)
        {
            // Maps every usable attribute ID for the given target to the subclass's validity
            // answer; Dictionary.Add throws if GetUsableIDList returns the same ID twice.
            Dictionary<DtAttribute, bool> returnValue = new Dictionary<DtAttribute, bool>();

            ReadOnlyCollection<DtAttribute> list = CDtAttributeInformation.GetUsableIDList(i_attributeTarget);
            foreach (DtAttribute attribute in list)
            {
                // Validity is decided by the subclass per attribute at the time of the call.
                bool isValid = this.IsValidAttribute(attribute);
                returnValue.Add(attribute, isValid);
            }
            return returnValue;
        }

        /// <summary>
        /// コンフリクト解消処理を無効にする
        /// </summary>
        protected void ThrowExceptionIfCancelTokenOn()
        {
            // m_cancelToken defaults to CancellationToken.None, which never reports cancellation.
            // A cancellation surfaces as CDtCancelConflictException from the next step that
            // checks, and nothing in this class undoes settings already changed.
            if (m_cancelToken.IsCancellationRequested)
            { throw new CDtCancelConflictException("コンフリクト解消処理のキャンセルが呼び出されました"); }
        }
        /// <summary>
        /// デバイスキャパビリティの利用可否チェック
        /// </summary>
        /// <param name="itemIdString">オプションキャパビリティ名</param>
        /// <param name="i_device">プリンタ情報</param>
        /// <param name="i_paperSize">用紙サイズ</param>
        /// <param name="i_printSettings">印刷指定</param>
        /// <returns>プリンタ能力が利用可能ならtrue</returns>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "int", Justification = "Because of being against intents design form DLL, this was not corrected.")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Because it is not allowed to perform the modification except an addition by DLL specification.")]
        protected virtual bool IsAvailableDeviceCapability(string itemIdString, CDtDevice i_device, int i_paperSize, IDtPrintSettings i_printSettings)
        {
            // An inactive device reports every capability as unavailable, without parsing the
            // name.
            bool isAvailable = false;
            if (i_device.IsActive)
            {
                // itemIdString must be an exact DtDeviceCapability member name; Enum.Parse throws
                // ArgumentException for any other text.
                DtDeviceCapability deviceCapability = (DtDeviceCapability)Enum.Parse(typeof(DtDeviceCapability), itemIdString);

                // A paper size of 0 selects the device overload that takes no paper size.
                if (i_paperSize != 0)
                {
                    isAvailable = i_device.IsAvailableDeviceCapability(deviceCapability, i_paperSize);
                }
                else
                {
                    isAvailable = i_device.IsAvailableDeviceCapability(deviceCapability);
                }
            }
            return isAvailable;
        }
        #endregion
        #region private Method
        /// <summary>
        /// Resolves one attribute change and its chain of knock-on changes. Affected attributes
        /// come from the conflict table and are rounded in ID order; every value the rounding
        /// altered is then resolved again as a new trigger.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Because of being able to regulation on normal implementation, this was not corrected.")]
        private CDtConflictResultSet.CDtPrintSettingsConflictResult resolveConflictOnlyChangedSettings(CDtBeforeAfterAttributeValue i_changedValue, bool i_isRecursiveConflict)
        {
            // Each recursion level checks cancellation on entry.
            this.ThrowExceptionIfCancelTokenOn();

            CDtConflictResultSet.CDtPrintSettingsConflictResult conflictResult = new CDtConflictResultSet.CDtPrintSettingsConflictResult();

            //コンフリクト解消処理対象属性の場合
            CDtBeforeAfterAttributeValue convertChangedValue = null;
            // Only changes to enum or Boolean attributes go through the conflict table. For any
            // other type, or an attribute unknown to CDtAttributeInformation, the else branch only
            // applies the change and returns an empty result.
            if (this.tryConvertInt32Value(i_changedValue, out convertChangedValue))
            {
                //初期値印刷指定情報を取得
                IDtPrintSettings influencePrintSettings = this.GetInfluencePrintSettings();
                // The clone may receive a complemented AfterValue for the table lookup, while
                // convertChangedValue keeps the converted value used as trigger data for rounding.
                CDtBeforeAfterAttributeValue cloneChangedValue = convertChangedValue.Clone();

                // A null new value is replaced for the lookup: by the document settings' value
                // when that attribute exists there, otherwise by a default from
                // getChapterPageOnlySettingsComplementValue.
                if (convertChangedValue.AfterValue == null)
                {
                    IDtPrintSettings printSettings = this.GetDocumentPrintSettings();
                    if (!printSettings.IsExistAttribute(convertChangedValue.AttributeID))
                    {
                        cloneChangedValue.AfterValue = getChapterPageOnlySettingsComplementValue(convertChangedValue);
                    }
                    else
                    {
                        cloneChangedValue.AfterValue = printSettings.GetValue(convertChangedValue.AttributeID);
                    }
                }

                // Paper size for the capability checks is the new value when the change is itself
                // a paper-size change, otherwise the influence settings' current paper size. Both
                // are unboxed as int, so they must be boxed Int32 values.
                int paperSize = 0;
                if (cloneChangedValue.AttributeID == DtAttribute.PaperSize)
                {
                    //変更属性は「用紙サイズ」なら、変更された用紙サイズをその後の調停で使用する。
                    paperSize = (int)cloneChangedValue.AfterValue;
                }
                else
                {
                    paperSize = (int)influencePrintSettings.GetValue(DtAttribute.PaperSize);
                }

                // The affected attributes are gathered from the conflict table before
                // SetChangedValue applies the change itself.
                IList<CDtAffectedAttributeData> beforeAndAfterAttributes = this.getAffectedAttributeData(cloneChangedValue, this.CurrentDevice, paperSize, influencePrintSettings);


                //値変更情報を反映する
                this.SetChangedValue(i_changedValue);
                // Only the top-level change is recorded here; a recursive trigger was already
                // added to the history when rounding produced it.
                if (!i_isRecursiveConflict)
                {
                    // The history keeps the unconverted change object, while rounding-produced
                    // entries carry values read back from the settings.
                    this.m_changedHistory.Add(i_changedValue);
                }
                IOrderedEnumerable<CDtAffectedAttributeData> attributeDataList = null;
                // Affected attributes are processed in ascending numeric ID order, so the rounding
                // order does not follow the order of patterns in the XML.
                attributeDataList = beforeAndAfterAttributes.OrderBy(p => (int)p.AttributeID);
                // Changes made by rounding are collected here and resolved only after every
                // affected attribute at this level has been handled.
                List<CDtBeforeAfterAttributeValue> recusiveTargetList = new List<CDtBeforeAfterAttributeValue>();

                foreach (CDtAffectedAttributeData attributeData in attributeDataList)
                {
                    this.ThrowExceptionIfCancelTokenOn();

                    CDtConflictResultSet.CDtAttributeConflictResult attributeResult = null;
                    attributeResult = new CDtConflictResultSet.CDtAttributeConflictResult();
                    attributeResult.AttributeID = attributeData.AttributeID;
                    // IsRoundValue comes from the pattern's InvalidValue flag. Only then, and only
                    // for round-must attributes, is the subclass asked to round.
                    if (attributeData.IsRoundValue)
                    {
                        if (CDtAttributeInformation.IsRoundMustValue(this.AttributeTarget, attributeData.AttributeID, this.PrintMode))
                        {
                            object beforeValue = this.getPrintSettingsValueWithConflictResult(attributeData.AttributeID);
                            CDtRoundArguments roundArguments = new CDtRoundArguments();
                            roundArguments.TargetAttributeID = attributeData.AttributeID;
                            // The arguments name the affected attribute, the trigger ID with its
                            // converted new value, and the history so far, so a command can take
                            // earlier changes in this run into account.
                            roundArguments.TriggerAttributeData = new CDtAttributeData(convertChangedValue.AttributeID, convertChangedValue.AfterValue);

                            roundArguments.RegistChangedAttributeHistory(this.m_changedHistory);
                            this.RoundAttributeValue(roundArguments);

                            object afterValue = this.getPrintSettingsValueWithConflictResult(attributeData.AttributeID);

                            // A change is recorded three ways: in the attribute's result entry, as
                            // a recursion target, and in the history seen by later rounding calls.
                            if (!CDtPrintSettingsUtility.AttributeValueEquals(beforeValue, afterValue))
                            {
                                attributeResult.AfterValue = afterValue;
                                attributeResult.BeforeValue = beforeValue;
                                recusiveTargetList.Add(new CDtBeforeAfterAttributeValue(attributeData.AttributeID, beforeValue, afterValue));
                                m_changedHistory.Add(new CDtBeforeAfterAttributeValue(attributeData.AttributeID, beforeValue, afterValue));
                            }
                        }
                    }

                    // Computed after rounding, so checkUpdateAlternative sees this entry's before
                    // and after values, which stay null when rounding changed nothing.
                    attributeResult.IsChangedAlternative = checkUpdateAlternative(attributeData.IsUpdateAlternative, cloneChangedValue, attributeResult);

                    // In driver mode, an affected attribute whose property has neither the
                    // Layouted nor the PageSettings flag is forced to Invalid, overriding the
                    // state from the XML. Attributes without a known property keep their XML
                    // state.
                    if (this.PrintMode == DtPrintMode.DriverMode)
                    {
                        DtAttributeProperty porperty = DtAttributeProperty.NoSetting;
                        if (CDtAttributeInformation.TryGetAttributeProperty(this.AttributeTarget, attributeData.AttributeID, out porperty))
                        {
                            if (!porperty.HasFlag(DtAttributeProperty.Layouted))
                            {
                                if (!porperty.HasFlag(DtAttributeProperty.PageSettings))
                                {
                                    attributeData.AttributeState = CDtAffectedAttributeData.AttributeStateKind.Invalid;
                                }
                            }
                        }
                    }
                    // Valid and Invalid set IsValid directly, Condition asks the subclass through
                    // IsValidAttribute, and None leaves IsValid null.
                    switch (attributeData.AttributeState)
                    {
                        case CDtAffectedAttributeData.AttributeStateKind.Valid:
                            attributeResult.IsValid = true;
                            break;
                        case CDtAffectedAttributeData.AttributeStateKind.Invalid:
                            attributeResult.IsValid = false;
                            break;
                        case CDtAffectedAttributeData.AttributeStateKind.Condition:
                            attributeResult.IsValid = this.IsValidAttribute(attributeData.AttributeID);
                            break;
                        case CDtAffectedAttributeData.AttributeStateKind.None:
                            attributeResult.IsValid = null;
                            break;
                    }

                    this.ThrowExceptionIfCancelTokenOn();
                    // Every affected attribute adds an entry, even when rounding changed nothing;
                    // such an entry carries only validity and the alternative flag.
                    conflictResult.Merge(attributeResult);
                }
                // Each value changed by rounding becomes a new trigger and is resolved with the
                // recursive flag set, and a change whose new value is null is skipped. For
                // example, trigger A rounds B from 1 to 2; B's change is then looked up in the
                // table and may round C, which is resolved in turn.
                foreach (CDtBeforeAfterAttributeValue beforeAfterValue in recusiveTargetList)
                {
                    this.ThrowExceptionIfCancelTokenOn();
                    if (beforeAfterValue.AfterValue == null)
                    {
                        continue;
                    }
                    CDtConflictResultSet.CDtPrintSettingsConflictResult tmepConflictResult = null;
                    tmepConflictResult = this.resolveConflictOnlyChangedSettings(beforeAfterValue, true);
                    #region 再帰的に実施したコンフリクト結果を、元の結果に反映する
                    this.ThrowExceptionIfCancelTokenOn();
                    // Results from deeper levels are merged into this level's result, so the
                    // top-level caller gets the whole chain.
                    conflictResult.Merge(tmepConflictResult);
                    #endregion
                }
            }
            //用紙サイズ変更か頁レイアウトの列/行数変更のとき
            else
            {
                //値変更情報を反映する
                this.SetChangedValue(i_changedValue);
            }

            // For changes that are not enum or Boolean, the result stays empty.
            return conflictResult;
        }

        /// <summary>
        /// 最終属性のみの属性リストを取得する
        /// </summary>
        /// <returns>最終属性ごとに最終値を更新するべき属性リスト</returns>
        private IList<DtAttribute> getLastUpdateAttributes()
        {
            // A fresh list is built on every call. Its attributes are skipped by the rounding
            // loops in ResolveConflictAllSettings and are updated instead by
            // UpdateAttributeValues, in this order.
            List<DtAttribute> ignoreAttributeList = new List<DtAttribute>();
            try
            {
                this.ThrowExceptionIfCancelTokenOn();
                // Eleven attributes in total: paper and large-paper width, height and printable
                // area; page layout rows and columns; hole punch number; booklet manuscript
                // adjustment; and stamp.
                ignoreAttributeList.Add(DtAttribute.PaperWidth);
                ignoreAttributeList.Add(DtAttribute.PaperHeight);
                ignoreAttributeList.Add(DtAttribute.PrintableArea);
                ignoreAttributeList.Add(DtAttribute.LargePaperWidth);
                ignoreAttributeList.Add(DtAttribute.LargePaperHeight);
                ignoreAttributeList.Add(DtAttribute.LargePrintableArea);
                ignoreAttributeList.Add(DtAttribute.PageLayoutRows);
                ignoreAttributeList.Add(DtAttribute.PageLayoutColumns);
                ignoreAttributeList.Add(DtAttribute.HolePunchNumber);
                ignoreAttributeList.Add(DtAttribute.BookletManuscriptAdjustment);
                ignoreAttributeList.Add(DtAttribute.Stamp);
            }
            finally
            {
            }
            return ignoreAttributeList;
        }
        /// <summary>
        /// 属性値の更新実行
        /// </summary>
        /// <param name="i_attribute">属性ID</param>
        /// <returns>更新された属性の属性値</returns>
        private object getPrintSettingsValueWithConflictResult(DtAttribute i_attribute)
        {
            this.ThrowExceptionIfCancelTokenOn();

            object returnReult = null;
            // Reads from the subclass's settings with conflict result applied; an attribute that
            // is not present gives null without GetValue being called.
            IDtPrintSettings returnPrintSettings = this.GetPrintSettingsWithConflictResult();
            if (returnPrintSettings.IsExistAttribute(i_attribute))
            {
                returnReult = returnPrintSettings.GetValue(i_attribute);
            }
            return returnReult;
        }

        /// <summary>
        /// 引数Int32型変換
        /// </summary>
        /// <param name="i_beforeAfterAttributeValue">変更前の属性値変更情報</param>
        /// <param name="o_convertAttributeValue">引数属性値変換後の属性値変更情報</param>
        /// <returns>処理の成否</returns>
        private bool tryConvertInt32Value(CDtBeforeAfterAttributeValue i_beforeAfterAttributeValue, out CDtBeforeAfterAttributeValue o_convertAttributeValue)
        {
            this.ThrowExceptionIfCancelTokenOn();

            // Only enum and Boolean attribute types are converted; other types, or an attribute
            // without a known value type, return false with the output left null.
            bool result = false;
            o_convertAttributeValue = null;
            Type valueType;
            if (CDtAttributeInformation.TryGetAttributeValueType(i_beforeAfterAttributeValue.AttributeID, out valueType))
            {
                if (valueType.IsEnum || valueType.Equals(typeof(Boolean)))
                {
                    o_convertAttributeValue = new CDtBeforeAfterAttributeValue();
                    o_convertAttributeValue.AttributeID = i_beforeAfterAttributeValue.AttributeID;
                    // Non-null values go through Convert.ToInt32 with the invariant culture, so
                    // true becomes 1, false becomes 0 and an enum becomes its underlying number; a
                    // null side stays null.
                    if (i_beforeAfterAttributeValue.BeforeValue != null)
                    {
                        o_convertAttributeValue.BeforeValue = Convert.ToInt32(i_beforeAfterAttributeValue.BeforeValue, CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        o_convertAttributeValue.BeforeValue = null;
                    }
                    if (i_beforeAfterAttributeValue.AfterValue != null)
                    {
                        o_convertAttributeValue.AfterValue = Convert.ToInt32(i_beforeAfterAttributeValue.AfterValue, CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        o_convertAttributeValue.AfterValue = null;
                    }
                    // Success means the output holds Int32 or null on each side, the form that the
                    // XML lookup and trigger data expect.
                    result = true;
                }
            }
            return result;
        }
        /// <summary>
        /// 章頁印刷の設定項目
        /// </summary>
        /// <param name="i_changedValue">ユーザーが変更した属性と変更された値の変更前後の内容</param>
        /// <returns>章頁印刷の設定項目</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Because of being able to regulation on normal implementation, this was not corrected.")]
        private object getChapterPageOnlySettingsComplementValue(CDtBeforeAfterAttributeValue i_changedValue)
        {
            this.ThrowExceptionIfCancelTokenOn();

            // Supplies the default used when a change has no new value and the document settings
            // lack the attribute.
            object result = null;
            switch (i_changedValue.AttributeID)
            {
                case DtAttribute.HeaderFooterLayoutedPageCountMode:
                case DtAttribute.HeaderFooterDocumentPageCountMode:
                    // Count-mode attributes default to the numeric value of AllPage, converted to
                    // int to match the Int32 form of other converted values.
                    result = Convert.ToInt32(DtHeaderFooterCountMode.AllPage, CultureInfo.InvariantCulture);
                    break;
                case DtAttribute.ManuscriptScaleRate:
                    // The manuscript scale rate defaults to 100.
                    result = 100;
                    break;
                case DtAttribute.ManuscriptArrangeOffset:
                    // The arrange offset defaults to a newly constructed offset object.
                    result = new CDtManuscriptArrangeOffset();
                    break;
                case DtAttribute.IsHeaderLayoutedPage:
                case DtAttribute.IsFooterLayoutedPage:
                case DtAttribute.IsHeaderDocumentPage:
                case DtAttribute.IsFooterDocumentPage:
                case DtAttribute.IsHeaderLayoutedPageCount:
                case DtAttribute.IsFooterLayoutedPageCount:
                case DtAttribute.IsHeaderDocumentPageCount:
                case DtAttribute.IsFooterDocumentPageCount:
                case DtAttribute.IsHeaderLayoutedPageChapterPageCount:
                case DtAttribute.IsFooterLayoutedPageChapterPageCount:
                case DtAttribute.IsHeaderDocumentPageChapterPageCount:
                case DtAttribute.IsFooterDocumentPageChapterPageCount:
                case DtAttribute.IsManuscriptZoom:
                    // All the header, footer and zoom flags default to true.
                    result = true;
                    break;
                case DtAttribute.ManuscriptArrange: //hiedに添付されないんのため、セットには必要はない
                    break;
                case DtAttribute.Borderline: //hiedに添付されないんのため、セットには必要はない
                    break;
                case DtAttribute.PrintFirstPage: //hiedに添付されないんのため、セットには必要はない
                    break;
                case DtAttribute.PrintLastPage: //hiedに添付されないんのため、セットには必要はない
                    break;
            }
            // Any attribute not listed, and the four with explicit breaks, yields null.
            return result;
        }

        /// <summary>
        /// 属性ID、変更属性値、用紙サイズ、印刷指定から他に変更必要となる属性データを取得する
        /// </summary>
        /// <param name="i_beforeAfterAttributeValue">用紙サイズ変更属性がトリガの場合は、変更前用紙サイズ</param>
        /// <param name="i_device">プリンタ情報</param>
        /// <param name="i_paperSize">
        /// 用紙サイズ変更属性がトリガの場合は、変更後用紙サイズ
        /// それ以外の属性がトリガの場合は、現在の用紙サイズ
        /// </param>
        /// <param name="i_printSettings">現在の用紙サイズ設定</param>
        /// <returns>影響を受けて変更されるべき属性情報</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Because it is not allowed to perform the modification except an addition by DLL specification.")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Because of being able to regulation on normal implementation, this was not corrected.")]
        private IList<CDtAffectedAttributeData> getAffectedAttributeData(CDtBeforeAfterAttributeValue i_beforeAfterAttributeValue, CDtDevice i_device, int i_paperSize, IDtPrintSettings i_printSettings)
        {
            // Filters the ConflictPattern nodes for the changed attribute and value down to those
            // whose influence-attribute and device-capability conditions all hold, then turns each
            // into a CDtAffectedAttributeData in XML order.
            this.ThrowExceptionIfCancelTokenOn();

            IList<CDtAffectedAttributeData> attributeList = new List<CDtAffectedAttributeData>();

            List<XmlNode> xmlNodeList = this.getAccordingInChangeAttributeXmlNodes(i_beforeAfterAttributeValue.AttributeID, i_beforeAfterAttributeValue.AfterValue);

            foreach (XmlNode patternXmlNode in xmlNodeList)
            {
                this.ThrowExceptionIfCancelTokenOn();

                // The flag starts true, so the first test always runs, and each later test runs
                // only if the earlier one held.
                bool isMatchXmlNode = true;

                if (isMatchXmlNode)
                {
                    //コンフリクト構成属性を参照にするものに一致するかどうかを取得する
                    isMatchXmlNode = this.isMatchInfluenceAttribute(patternXmlNode, i_printSettings);
                }

                if (isMatchXmlNode)
                {
                    //コンフリクト構成プリンタ能力を参照するものに一致するかどうかを取得する
                    isMatchXmlNode = this.isMatchInfluenceDeviceCapability(patternXmlNode, i_device, i_paperSize, i_printSettings);
                }

                if (isMatchXmlNode)
                {
                    //影響を受けて変更されるべき属性情報を取得する
                    CDtAffectedAttributeData attributeData = this.getAffectedAttributeList(patternXmlNode);

                    // A pattern without a usable AffectedAttribute node still adds a
                    // default-constructed entry.
                    attributeList.Add(attributeData);
                }
            }

            return attributeList;
        }

        /// <summary>
        /// 属性値変更設定として合致するXmlNodeを取得する。
        /// </summary>
        /// <param name="i_attribute">変更属性ID</param>
        /// <param name="i_changeValue">変更後属性値</param>
        /// <returns>属性値変更設定として合致するXmlNode</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Because of being able to regulation on normal implementation, this was not corrected.")]
        private List<XmlNode> getAccordingInChangeAttributeXmlNodes(DtAttribute i_attribute, object i_changeValue)
        {
            // Returns the ConflictPattern nodes of the changed attribute that are selected for
            // this new value.
            this.ThrowExceptionIfCancelTokenOn();

            List<XmlNode> returnNodes = new List<XmlNode>();

            Type valueType;
            string convertString = string.Empty;
            // The new value is turned into the text that the table stores in ChangedValue: the
            // enum member name, True or False for Boolean, otherwise ToString.
            if (CDtAttributeInformation.TryGetAttributeValueType(i_attribute, out valueType))
            {
                //enumの場合
                if (valueType.IsEnum)
                {
                    // Enum.GetName accepts the Int32 produced by tryConvertInt32Value and returns
                    // null when no member has that number; the fallback then uses ToString, so 3
                    // with no matching member becomes 3.
                    convertString = Enum.GetName(valueType, i_changeValue);
                }
                //boolの場合
                else if (valueType.Equals(typeof(Boolean)))
                {
                    // Convert.ToBoolean maps any non-zero number to true, so 1 gives True and 0
                    // gives False.
                    convertString = Convert.ToBoolean(i_changeValue, CultureInfo.InvariantCulture) ? Boolean.TrueString : Boolean.FalseString;
                }
                //上記以外の値だったときに対応
                if (string.IsNullOrEmpty(convertString))
                {
                    convertString = i_changeValue.ToString();
                }
            }
            else
            {
                // An attribute without a known value type is rejected as an argument error before
                // the XML is read.
                string message = string.Format(CultureInfo.InvariantCulture, "想定外の属性({0})です", i_attribute);
                throw new ArgumentException(message, "i_attribute");
            }

            // Pattern nodes sit under AttributeConflictTable, then an element named after the
            // attribute's enum name, then ConflictPattern.
            string xmlNodePath = string.Format(CultureInfo.InvariantCulture, "AttributeConflictTable/{0}/ConflictPattern", i_attribute.ToString());

            // Documents come from a shared singleton keyed by m_xmlPath, so instances using the
            // same table share one XmlDocument.
            XmlDocument xmlDocument = CDtSharedConflictXmlDocuments.Instance.GetXmlDocument(this.m_xmlPath);

            // Locking the shared document serialises node selection and attribute reads across all
            // instances that use it.
            lock (xmlDocument)
            {
                //XMLファイル属性値変更設定項目のリストを取得する
                XmlNodeList nodeList = xmlDocument.SelectNodes(xmlNodePath);
                foreach (XmlNode node in nodeList)
                {
                    this.ThrowExceptionIfCancelTokenOn();
                    //属性値変更設定ノードが内包する属性値を取得
                    bool xmlNodeValue = node.Attributes["ChangedValue"].Value.Equals(convertString, StringComparison.OrdinalIgnoreCase);
                    //属性値変更設定ノードの条件が真以外の時、条件判定を反転する
                    bool conditionValue = bool.Parse(node.Attributes["Condition"].Value);
                    //属性値と条件判定を以降の比較用の値とする
                    if (conditionValue == xmlNodeValue)
                    {
                        // A pattern is selected when its Condition equals the match result.
                        // Condition true selects patterns whose ChangedValue equals the new value;
                        // false selects those whose ChangedValue differs. For example,
                        // ChangedValue X with Condition false is selected for new value Y but not
                        // for X.
                        returnNodes.Add(node);
                    }
                }
            }
            return returnNodes;
        }

        /// <summary>
        /// 変更設定属性の設定に一致するかを調べる
        /// </summary>
        /// <param name="i_patternXmlNode">エラー調停対象パターンの影響を受けて変更される属性の定義が記述されているXMLノード</param>
        /// <param name="i_printSettings">印刷指定</param>
        /// <returns>変更設定属性の設定に一致するかを調べる結果</returns>
        [SuppressMessage("Microsoft.Security", "CA2131:SecurityTransparentCodeShouldNotReferenceNonpublicSecurityCriticalCode", MessageId = "Enum.Parse", Justification = "Because agree to be accessed by the regulation that carries out an Enum.Parse order.")]
        [SuppressMessage("Microsoft.Security", "CA2131:SecurityTransparentCodeShouldNotReferenceNonpublicSecurityCriticalCode", MessageId = "Enum.Parse", Justification = "Because agree to be accessed by the regulation that carries out an Enum.Parse order.")]
        [SuppressMessage("Microsoft.Security", "CA2131:SecurityTransparentCodeShouldNotReferenceNonpublicSecurityCriticalCode", MessageId = "Enum.Parse", Justification = "Because agree to be accessed by the regulation that carries out an Enum.Parse order.")]
        [SuppressMessage("Microsoft.Security", "CA2131:SecurityTransparentCodeShouldNotReferenceNonpublicSecurityCriticalCode", MessageId = "Enum.Parse", Justification = "Because agree to be accessed by the regulation that carries out an Enum.Parse order.")]
        [SuppressMessage("Microsoft.Security", "CA2131:SecurityTransparentCodeShouldNotReferenceNonpublicSecurityCriticalCode", MessageId = "Enum.Parse", Justification = "Because agree to be accessed by the regulation that carries out an Enum.Parse order.")]
        private bool isMatchInfluenceAttribute(XmlNode i_patternXmlNode, IDtPrintSettings i_printSettings)
        {
            // Tests InfluenceAttribute1, InfluenceAttribute2 and so on in order; a pattern with
            // none of them matches.
            this.ThrowExceptionIfCancelTokenOn();

            bool isMatchXml = true;

            int index = 1;
            while (true)
            {
                this.ThrowExceptionIfCancelTokenOn();
                // Numbering starts at 1 and must be contiguous, because the first missing number
                // ends the scan.
                string influenceAttributePath = string.Format(CultureInfo.InvariantCulture, "InfluenceAttribute{0}", index);
                XmlNode influenceAttributeNode = i_patternXmlNode.SelectSingleNode(influenceAttributePath);
                if (influenceAttributeNode == null)
                {
                    break; //ループをbreakする。
                }

                // Name, Value and Condition must all be non-empty; an empty one ends the scan, and
                // the result so far stands.
                string attributeName = influenceAttributeNode.Attributes["Name"].Value;
                string attributeValue = influenceAttributeNode.Attributes["Value"].Value;
                string condition = influenceAttributeNode.Attributes["Condition"].Value;

                if (!string.IsNullOrEmpty(attributeName) && !string.IsNullOrEmpty(attributeValue) && !string.IsNullOrEmpty(condition))
                {
                    // Name must be a DtAttribute member name. Value is converted to the
                    // attribute's Int32 form by CDtConflictUtility and compared with the current
                    // setting converted to Int32.
                    DtAttribute attribute = (DtAttribute)Enum.Parse(typeof(DtAttribute), attributeName);

                    int convertAttributeValue = CDtConflictUtility.ConvertToAttributeValueInt32(attribute, attributeValue);

                    int nowValue = Convert.ToInt32(i_printSettings.GetValue(attribute), CultureInfo.InvariantCulture);

                    bool xmlValue = Convert.ToBoolean(condition, CultureInfo.InvariantCulture);

                    // Condition true requires the current value to equal Value; false requires it
                    // to differ. The first failed condition makes the whole pattern fail; for
                    // example, Value 2, current 2 and Condition false gives false.
                    bool settings = convertAttributeValue == nowValue;

                    if (settings != xmlValue)
                    {
                        isMatchXml = false;
                        break;
                    }
                }
                else
                {
                    break; //ループをbreakする。
                }

                // The checked block makes the counter throw OverflowException rather than wrap
                // around.
                checked { ++index; }
            }
            return isMatchXml;
        }

        /// <summary>
        /// 変更設定プリンタ能力の設定に一致するかを調べる
        /// </summary>
        /// <param name="i_patternXmlNode">エラー調停対象パターンの影響を受けて変更される属性の定義が記述されているXMLノード</param>
        /// <param name="i_device">プリンタ情報</param>
        /// <param name="i_paperSize">用紙サイズ</param>
        /// <param name="i_printSettings">印刷指定</param>
        /// <returns>変更設定プリンタ能力の設定に一致するかを調べる結果</returns>
        private bool isMatchInfluenceDeviceCapability(XmlNode i_patternXmlNode, CDtDevice i_device, int i_paperSize, IDtPrintSettings i_printSettings)
        {
            // Uses the same numbered scan for InfluenceDeviceCapability1, 2 and so on, comparing
            // the printer's answer with each node's Invalidity flag.
            this.ThrowExceptionIfCancelTokenOn();

            bool isMatchXml = true;

            int index = 1;
            while (true)
            {
                this.ThrowExceptionIfCancelTokenOn();
                string influenceAttributePath = string.Format(CultureInfo.InvariantCulture, "InfluenceDeviceCapability{0}", index);
                XmlNode deviceCapabilityNode = i_patternXmlNode.SelectSingleNode(influenceAttributePath);
                if (deviceCapabilityNode == null)
                {
                    break; //ループをbreakする。
                }

                // ItemID names a DtDeviceCapability member, and an empty ItemID or Invalidity ends
                // the scan.
                string itemID = deviceCapabilityNode.Attributes["ItemID"].Value;
                string invalidity = deviceCapabilityNode.Attributes["Invalidity"].Value;

                if (!string.IsNullOrEmpty(itemID) && !string.IsNullOrEmpty(invalidity))
                {
                    // Availability comes from the overridable IsAvailableDeviceCapability with the
                    // paper size chosen by the caller, and an inactive device yields false.
                    bool nowValue = this.IsAvailableDeviceCapability(itemID, i_device, i_paperSize, i_printSettings);
                    bool xmlValue = Convert.ToBoolean(invalidity, CultureInfo.InvariantCulture);

                    // The node matches only when availability equals the parsed Invalidity value,
                    // so Invalidity true needs the capability available and false needs it
                    // unavailable.
                    if (xmlValue != nowValue)
                    {
                        isMatchXml = false;
                        break;
                    }
                }
                else
                {
                    break; //ループをbreakする。
                }

                // The checked block makes the counter throw OverflowException rather than wrap
                // around.
                checked { ++index; }
            }
            return isMatchXml;
        }

        /// <summary>
        /// 対象属性と調停の種類
        /// </summary>
        /// <param name="i_patternXmlNode">エラー調停対象のXmlNode情報</param>
        /// <returns>影響を受けて変更されるべき属性情報</returns>
        [SuppressMessage("Microsoft.Security", "CA2131:SecurityTransparentCodeShouldNotReferenceNonpublicSecurityCriticalCode", MessageId = "System.Enum.Parse(System.Type,System.String)", Justification = "Because it is an internal issue and because there is no risk.")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Because of being able to regulation on normal implementation, this was not corrected.")]
        private CDtAffectedAttributeData getAffectedAttributeList(XmlNode i_patternXmlNode)
        {
            // Reads the AffectedAttribute child of a pattern; if the child is missing or any of
            // its five XML attributes is empty, the default-constructed object is returned.
            this.ThrowExceptionIfCancelTokenOn();

            CDtAffectedAttributeData attributeData = new CDtAffectedAttributeData();

            XmlNode affectedAttributeNode = i_patternXmlNode.SelectSingleNode("AffectedAttribute");

            if (affectedAttributeNode != null)
            {
                string nameAttrinuteValue = affectedAttributeNode.Attributes["Name"].Value;
                string invalidAttrinuteValue = affectedAttributeNode.Attributes["InvalidValue"].Value;
                string alternativeAttrinuteValue = affectedAttributeNode.Attributes["AlternativeChange"].Value;
                string disableSettingValue = affectedAttributeNode.Attributes["DisableSetting"].Value;
                string enableSettingValue = affectedAttributeNode.Attributes["EnableSetting"].Value;

                if (!string.IsNullOrEmpty(nameAttrinuteValue) && !string.IsNullOrEmpty(invalidAttrinuteValue) && !string.IsNullOrEmpty(alternativeAttrinuteValue) && !string.IsNullOrEmpty(disableSettingValue) && !string.IsNullOrEmpty(enableSettingValue))
                {
                    // Name gives the affected attribute, InvalidValue whether it is rounded, and
                    // AlternativeChange the alternative-change flag.
                    attributeData.AttributeID = (DtAttribute)Enum.Parse(typeof(DtAttribute), nameAttrinuteValue);
                    attributeData.IsRoundValue = Convert.ToBoolean(invalidAttrinuteValue, CultureInfo.InvariantCulture);
                    attributeData.IsUpdateAlternative = Convert.ToBoolean(alternativeAttrinuteValue, CultureInfo.InvariantCulture);

                    // DisableSetting and EnableSetting together pick the state. Null with anything
                    // but True gives Condition; True with False gives Invalid; False with null
                    // gives Condition, False gives None, True gives Valid. Other pairings throw; a
                    // DisableSetting outside null, True and False leaves the default state.
                    if (disableSettingValue.Equals("null", StringComparison.OrdinalIgnoreCase))
                    {
                        if (!enableSettingValue.Equals(Boolean.TrueString, StringComparison.OrdinalIgnoreCase))
                        {
                            attributeData.AttributeState = CDtAffectedAttributeData.AttributeStateKind.Condition;
                        }
                        else
                        {
                            // An inconsistent pair stops the whole resolution with
                            // InvalidOperationException rather than guessing a state.
                            throw new InvalidOperationException("XMLファイルの設定が不正です.");
                        }
                    }
                    else if (disableSettingValue.Equals(Boolean.TrueString, StringComparison.OrdinalIgnoreCase))
                    {
                        if (enableSettingValue.Equals(Boolean.FalseString, StringComparison.OrdinalIgnoreCase))
                        {
                            attributeData.AttributeState = CDtAffectedAttributeData.AttributeStateKind.Invalid;
                        }
                        else
                        {
                            throw new InvalidOperationException("XMLファイルの設定が不正です.");
                        }
                    }
                    else if (disableSettingValue.Equals(Boolean.FalseString, StringComparison.OrdinalIgnoreCase))
                    {
                        if (enableSettingValue.Equals("null", StringComparison.OrdinalIgnoreCase))
                        {
                            attributeData.AttributeState = CDtAffectedAttributeData.AttributeStateKind.Condition;
                        }
                        else if (enableSettingValue.Equals(Boolean.FalseString, StringComparison.OrdinalIgnoreCase))
                        {
                            attributeData.AttributeState = CDtAffectedAttributeData.AttributeStateKind.None;
                        }
                        else if (enableSettingValue.Equals(Boolean.TrueString, StringComparison.OrdinalIgnoreCase))
                        {
                            attributeData.AttributeState = CDtAffectedAttributeData.AttributeStateKind.Valid;
                        }
                        else
                        {
                            throw new InvalidOperationException("XMLファイルの設定が不正です.");
                        }
                    }
                }
            }
            return attributeData;
        }

        /// <summary>
        /// 付随変更が引数属性の変更時に実施されるかどうか判断する
        /// </summary>
        /// <param name="i_isUpdate">Xmlの属性にて変更が必要かどうか</param>
        /// <param name="i_cloneChangedValue">現在の変更属性情報のインスタンス</param>
        /// <param name="i_attributeConflictResult">付随変更の変更属性のインスタンス</param>
        /// <returns>現在の変更属性情報の付随変更可否</returns>
        private bool checkUpdateAlternative(bool i_isUpdate, CDtBeforeAfterAttributeValue i_cloneChangedValue, CDtConflictResultSet.CDtAttributeConflictResult i_attributeConflictResult)
        {

            // The XML AlternativeChange flag is the answer unless the driver-mode PrintStyle rule
            // below raises it to true; the rule never clears it.
            bool isChangedAlternative = i_isUpdate;
            if (this.PrintMode == DtPrintMode.DriverMode)
            {
                // Applies only in driver mode, and only when both the trigger and the affected
                // attribute are PrintStyle. The trigger's before and after, and the entry's before
                // and after, must each be unequal under the object operators.
                if (DtAttribute.PrintStyle == i_cloneChangedValue.AttributeID)
                {
                    //変更した属性が印刷スタイルの場合
                    if (DtAttribute.PrintStyle == i_attributeConflictResult.AttributeID)
                    {
                        //付随変更の変更属性項目が印刷スタイルの場合
                        if (i_cloneChangedValue.BeforeValue != i_cloneChangedValue.AfterValue)
                        {
                            // The entry's before and after values are set only when rounding
                            // changed the attribute; otherwise both stay null, which keeps the XML
                            // flag.
                            if (!(i_attributeConflictResult.BeforeValue == i_attributeConflictResult.AfterValue))
                            {
                                isChangedAlternative = true;
                            }
                        }
                    }
                }
            }
            return isChangedAlternative;
        }
        #endregion
    }

}
