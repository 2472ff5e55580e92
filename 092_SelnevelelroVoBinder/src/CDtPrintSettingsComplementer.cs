/*
 * Fills in and converts print settings saved by older converter versions so that they match the
 * current attribute set. Complement walks the document-usable attribute list. It keeps each stored
 * value, rewriting some when the major/minor version falls in set ranges, and it derives or
 * defaults each missing one, optionally recording which attributes were filled.
 * ComplementOfChapter and ComplementOfPage do the same for chapter and page settings, and read the
 * document settings for stamp presence. GetDifferencePrintSettings, ComplementV5_1Later and
 * ComplementV5 handle page layout order, staple, colour mode and margin fit for 5.0/5.1. All
 * methods are static and keep no state between calls.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;

using Selnevel.elroVo.Binder.Common;

namespace Selnevel.elroVo.Binder
{
    /// <summary>
    /// 印刷設定補完クラス
    /// </summary>
    public static class CDtPrintSettingsComplementer
    {
        #region 定数
        /// <summary>
        /// ●印刷エリアに合わせる補完: メジャーバージョン
        /// </summary>
        const uint COMPLEMENT_FIT_PRINTABLE_AREA_MAJOR_VERSION = 5;

        /// <summary>
        /// ●印刷エリアに合わせる補完: マイナーバージョン
        /// </summary>
        const uint COMPLEMENT_FIT_PRINTABLE_AREA_MINOR_VERSION = 0;

        /// <summary>
        /// ●刻印の有無補完: メジャーバージョン
        /// </summary>
        const uint COMPLEMENT_STAMP_MAJOR_VERSION = 5;

        /// <summary>
        /// ●刻印の有無補完: マイナーバージョン
        /// </summary>
        const uint COMPLEMENT_STAMP_MINOR_VERSION = 6;

        /// <summary>
        /// ●ヘッダ/フッタの有無補完: メジャーバージョン
        /// </summary>
        const uint COMPLEMENT_HEADER_FOOTER_MAJOR_VERSION = 5;

        /// <summary>
        /// ●ヘッダ/フッタの有無補完: マイナーバージョン
        /// </summary>
        const uint COMPLEMENT_HEADER_FOOTER_MINOR_VERSION = 5;

        /// <summary>
        /// ●ヘッダ/フッタの有無補完属性削除: メジャーバージョン
        /// </summary>
        const uint ATTRIBUTE_HEADERFOOTER_REMOVE_MAJOR_VERSION = 5;

        /// <summary>
        /// ●ヘッダ/フッタの有無補完属性削除: マイナーバージョン
        /// </summary>
        const uint ATTRIBUTE_HEADERFOOTER_REMOVE_MINOR_VERSION = 3;

        /// <summary>
        /// ●ヘッダ/フッタのデフォルトフォントサイズ
        /// </summary>
        const double COMPLEMENT_HEADER_FOOTER_V3_DEFAULT_FONT_SIZE = 8.0;

        /// <summary>
        /// ログに出力するときのクラス名
        /// </summary>
        const string LOG_CLASS_NAME = "CDtPrintSettingsComplementer";
        #endregion

        #region パブリック関数
        /// <summary>
        /// 印刷設定を補完する。（プロパティ画面表示用）
        /// </summary>
        /// <param name="i_targetPrintSettings">補完対象印刷設定</param>
        /// <param name="i_defaultPrintSettings">デフォルト印刷設定</param>
        /// <param name="i_majorVersion">再変換対象のバージョン（メジャー）</param>
        /// <param name="i_minorVersion">再変換対象のバージョン（マイナー）</param>
        /// <returns>補完された印刷設定</returns>
        [CLSCompliant(false)]
        public static CDtPrintSettings Complement(CDtPrintSettings i_targetPrintSettings, CDtPrintSettings i_defaultPrintSettings,
            uint i_majorVersion, uint i_minorVersion)
        {
            // Stays null if complement throws, so the finally block logs a null return before the
            // exception propagates to the caller.
            CDtPrintSettings Result = null;

            try
            {
                // Entry and exit logging use the reflected declaring type and method name, so both
                // overloads log under the same method name and differ only in argument count.
                CDtDefines.LOGGER.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    System.Reflection.MethodBase.GetCurrentMethod().Name,
                    @"Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_targetPrintSettings, i_defaultPrintSettings, i_majorVersion, i_minorVersion);

                // Passing null as the list makes complement skip all recording of filled-in
                // attributes; only the merged settings come back.
                Result = complement(i_targetPrintSettings, i_defaultPrintSettings, i_majorVersion, i_minorVersion, null);
            }
            finally
            {
                // Runs on both normal return and exception, so every logged start has a matching
                // logged end.
                CDtDefines.LOGGER.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    System.Reflection.MethodBase.GetCurrentMethod().Name, @"Return = {0}", Result);
            }

            return Result;
        }

        /// <summary>
        /// 印刷設定を補完する。（ジョブ投入用）
        /// </summary>
        /// <param name="i_targetPrintSettings">補完対象印刷設定</param>
        /// <param name="i_defaultPrintSettings">デフォルト印刷設定</param>
        /// <param name="i_majorVersion">再変換対象のバージョン（メジャー）</param>
        /// <param name="i_minorVersion">再変換対象のバージョン（マイナー）</param>
        /// <param name="o_complementAttributeList">not null：補完された属性</param>
        /// <returns></returns>
        [CLSCompliant(false)]
        public static CDtPrintSettings Complement(CDtPrintSettings i_targetPrintSettings, CDtPrintSettings i_defaultPrintSettings,
            uint i_majorVersion, uint i_minorVersion, Collection<DtAttribute> o_complementAttributeList)
        {
            // Null until complement returns, so a thrown exception leaves nothing but the log
            // entry behind.
            CDtPrintSettings Result = null;

            try
            {
                // The collection is logged before complement clears it, so this entry shows
                // whatever the caller passed in.
                CDtDefines.LOGGER.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    System.Reflection.MethodBase.GetCurrentMethod().Name,
                    @"Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}",
                    i_targetPrintSettings, i_defaultPrintSettings, i_majorVersion, i_minorVersion, o_complementAttributeList);

                // complement clears o_complementAttributeList first, so any entries the caller put
                // there are lost. Afterwards it holds only the attributes filled from defaults or
                // forced values in this call.
                Result = complement(i_targetPrintSettings, i_defaultPrintSettings, i_majorVersion, i_minorVersion, o_complementAttributeList);
            }
            finally
            {
                // Logs the list after it has been filled, which shows exactly which attributes
                // were supplied rather than taken from the target.
                CDtDefines.LOGGER.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    System.Reflection.MethodBase.GetCurrentMethod().Name, @"Return = {0} : Result1 = {1}", Result, o_complementAttributeList);
            }

            return Result;
        }

        /// <summary>
        /// 章印刷設定を補完する（V5.5以前対象）
        /// </summary>
        /// <param name="i_documentPrintSettings">文書印刷設定</param>
        /// <param name="i_targetPrintSettings">補完対象章印刷設定</param>
        /// <param name="i_majorVersion">再変換対象のバージョン（メジャー）</param>
        /// <param name="i_minorVersion">再変換対象のバージョン（マイナー）</param>
        /// <returns>補完された印刷設定</returns>
        [CLSCompliant(false)]
        public static CDtPrintSettings ComplementOfChapter(CDtPrintSettings i_documentPrintSettings, CDtPrintSettings i_targetPrintSettings, 
            uint i_majorVersion, uint i_minorVersion)
        {
            // Remains null when i_targetPrintSettings is null, which is how a chapter with no
            // settings of its own is reported back.
            CDtPrintSettings Result = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    System.Reflection.MethodBase.GetCurrentMethod().Name,
                    @"Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_documentPrintSettings, i_targetPrintSettings, i_majorVersion, i_minorVersion);

                // Checked before the target, so a null document throws even when the target is
                // also null and there would be nothing to complement.
                if (i_documentPrintSettings == null)
                {
                    throw new System.ArgumentNullException("i_documentPrintSettings");
                }

                // A null target is not an error: the method returns null without looking at the
                // attribute lists.
                if(i_targetPrintSettings != null)
                {
                    // Built fresh so that only chapter-usable attributes end up in the result.
                    // Stored attributes outside that list are dropped.
                    CDtPrintSettings Complemented = new CDtPrintSettings();
                    // A target with zero attributes skips the loop, and the caller gets an empty
                    // settings object instead of null.
                    if ((i_targetPrintSettings.GetAttributeCount() > 0))
                    {
                        //章のみの対応属性補完
                        ReadOnlyCollection<DtAttribute> usables = CDtAttributeInformation.GetUsableIDList(DtAttributeTarget.Chapter);
                        // The chapter-usable list decides which attributes can appear in the
                        // result. Each is either copied, recomputed by the stamp rule, or derived
                        // from an older attribute.
                        foreach (DtAttribute attribute in usables)
                        {
                            object Value = null;
                            // Stored attributes are kept, except the stamp flag, which is
                            // recomputed from the document settings for versions 5.0 through 5.5.
                            if (i_targetPrintSettings.IsExistAttribute(attribute))
                            {
                                // This gate covers the same versions as the one in complement.
                                if (attribute == DtAttribute.AddSeparateStampBooklet && i_majorVersion == COMPLEMENT_STAMP_MAJOR_VERSION && i_minorVersion < COMPLEMENT_STAMP_MINOR_VERSION)
                                {
                                    //刻印の有無の補完
                                    Value = complementStamp(i_documentPrintSettings, i_targetPrintSettings);
                                    // complementStamp returns a value only when the chapter stores
                                    // false and the document has a Valid stamp. A stored true, or
                                    // false with no Valid document stamp, gives null, and the
                                    // attribute is then left out of the result.
                                    if (Value != null)
                                    {
                                        Complemented.SetValue(attribute, Value);
                                    }
                                }
                                else
                                {
                                    // Any version outside 5.0–5.5 (for example 5.6 or 6.0), and
                                    // every other attribute, is copied from the target as stored.
                                    Value = i_targetPrintSettings.GetValue(attribute);
                                    Complemented.SetValue(attribute, Value);
                                }
                            }
                            else
                            {
                                // Missing attributes are looked up under an older attribute of the
                                // same target. The helper writes into Complemented only when it
                                // finds that source, so otherwise the attribute stays absent.
                                complementHeaderFooterSettingsOfChapter(attribute, i_targetPrintSettings, Complemented, i_majorVersion, i_minorVersion);
                            }
                        }
                    }
                    // The Clone result, cast with as, is what is returned, rather than the working
                    // object built in this method.
                    Result = Complemented.Clone() as CDtPrintSettings;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    System.Reflection.MethodBase.GetCurrentMethod().Name, @"Return = {0}", Result);
            }

            return Result;
        }

        /// <summary>
        /// ページ印刷設定を補完する
        /// </summary>
        /// <param name="i_documentPrintSettings">文書印刷設定</param>
        /// <param name="i_targetPrintSettings">補完対象ページ印刷設定</param>
        /// <param name="i_majorVersion">再変換対象のバージョン（メジャー）</param>
        /// <param name="i_minorVersion">再変換対象のバージョン（マイナー）</param>
        /// <returns>補完された印刷設定</returns>
        [CLSCompliant(false)]
        public static CDtPrintSettings ComplementOfPage(CDtPrintSettings i_documentPrintSettings, CDtPrintSettings i_targetPrintSettings,
            uint i_majorVersion, uint i_minorVersion)
        {
            // Null is returned for a null target. An empty settings object comes back when the
            // target holds no attributes.
            CDtPrintSettings Result = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    System.Reflection.MethodBase.GetCurrentMethod().Name,
                    @"Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_documentPrintSettings, i_targetPrintSettings, i_majorVersion, i_minorVersion);

                // The document settings are required even though they are only read for the stamp
                // rule, so a null always throws before any work is done.
                if (i_documentPrintSettings == null)
                {
                    throw new System.ArgumentNullException("i_documentPrintSettings");
                }

                // Same flow as ComplementOfChapter, but driven by the page-usable list and without
                // deriving missing attributes.
                if (i_targetPrintSettings != null)
                {
                    CDtPrintSettings Complemented = new CDtPrintSettings();
                    // With zero stored attributes the loop is skipped and an empty settings object
                    // is cloned and returned.
                    if ((i_targetPrintSettings.GetAttributeCount() > 0))
                    {
                        //ページのみの対応属性補完
                        ReadOnlyCollection<DtAttribute> usables = CDtAttributeInformation.GetUsableIDList(DtAttributeTarget.Page);
                        // Only attributes the page level supports are considered. Anything else
                        // stored on the page settings is dropped from the result.
                        foreach (DtAttribute attribute in usables)
                        {
                            object Value = null;
                            // Only stored attributes reach the result. A page never receives
                            // defaults here, so it carries only the values it already had.
                            if (i_targetPrintSettings.IsExistAttribute(attribute))
                            {
                                // Same version gate as the chapter case: major 5 with minor below
                                // 6, so 5.0 through 5.5 recompute the stamp flag.
                                if (attribute == DtAttribute.AddSeparateStampBooklet && i_majorVersion == COMPLEMENT_STAMP_MAJOR_VERSION && i_minorVersion < COMPLEMENT_STAMP_MINOR_VERSION)
                                {
                                    //刻印の有無の補完
                                    Value = complementStamp(i_documentPrintSettings, i_targetPrintSettings);
                                    // A null from complementStamp means the flag is left out of
                                    // the page result, not set to false.
                                    if (Value != null)
                                    {
                                        Complemented.SetValue(attribute, Value);
                                    }
                                }
                                else
                                {
                                    // Values outside the stamp rule are copied unchanged from the
                                    // page settings.
                                    Value = i_targetPrintSettings.GetValue(attribute);
                                    Complemented.SetValue(attribute, Value);
                                }
                            }
                            else
                            {
                                //補完無し
                            }
                        }
                    }
                    // Returns the Clone result, cast with as, rather than the object assembled
                    // above.
                    Result = Complemented.Clone() as CDtPrintSettings;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    System.Reflection.MethodBase.GetCurrentMethod().Name, @"Return = {0}", Result);
            }

            return Result;
        }

        /// <summary>
        /// 章の印刷設定から章プロパティ画面で独自設定できる項目を取得し、CDtPrintSettingsの形式で取得する。
        /// </summary>
        /// <param name="i_attributeTarget"></param>
        /// <param name="i_printSettings"></param>
        /// <returns>V5.2以降プロパティ画面独自設定項目を取得（取得出来ない場合は空のCDtPrintSettings形式）</returns>
        public static CDtPrintSettings GetDifferencePrintSettings(DtAttributeTarget i_attributeTarget, CDtPrintSettings i_printSettings)
        {
            // Starts empty. If neither attribute is stored or neither value qualifies, this empty
            // object is returned rather than null.
            CDtPrintSettings retSetting = new CDtPrintSettings();
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "."
                        + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_attributeTarget, "i_printSettings");

                // Unlike the chapter and page methods, a null input is an error here, and the
                // catch block logs it before rethrowing.
                if (i_printSettings == null)
                {
                    throw new ArgumentNullException("i_printSettings");
                }
                // Only these two attributes are examined. They are the same two that
                // ComplementV5_1Later rewrites.
                DtAttribute[] usableIDList = { DtAttribute.PrintLayout, DtAttribute.FinishingStaple };
                foreach (DtAttribute att in usableIDList)
                {
                    // Attributes that are not stored are skipped, so they never appear in the
                    // result.
                    bool checkId = i_printSettings.IsExistAttribute(att);
                    if (checkId == true)
                    {
                        // The two branches are mutually exclusive, and each attribute has its own
                        // rule about which targets it applies to.
                        if (att == DtAttribute.PrintLayout)
                        {
                            // A page target never yields a PrintLayout entry, because only chapter
                            // and document settings are read for it.
                            if ((i_attributeTarget == DtAttributeTarget.Chapter) || (i_attributeTarget == DtAttributeTarget.Document))
                            {
                                // The unboxing cast requires the stored value to be a
                                // DtPageLayoutOrder. Any other type throws InvalidCastException,
                                // which is logged and rethrown.
                                DtPageLayoutOrder order = (DtPageLayoutOrder)i_printSettings.GetValue(att);
                                // Exactly the four orders that ComplementV5_1Later replaces are
                                // kept here. Called before that method on the same settings, this
                                // captures the values it would overwrite.
                                switch (order)
                                {
                                    case DtPageLayoutOrder.FrontToBack2Pages:
                                    case DtPageLayoutOrder.FrontToBack4Pages:
                                    case DtPageLayoutOrder.FrontLeftBackNup:
                                    case DtPageLayoutOrder.FrontNupBackRight:
                                        retSetting.SetValue(DtAttribute.PrintLayout, order);
                                        break;
                                    default:
                                        break;
                                }
                            }
                        }
                        else if (att == DtAttribute.FinishingStaple)
                        {
                            // The staple position is captured only at document level. Chapter and
                            // page staples are ignored.
                            if (i_attributeTarget == DtAttributeTarget.Document)
                            {
                                DtStaple staple = (DtStaple)i_printSettings.GetValue(att);
                                // TopLeft and Left are the two values ComplementV5_1Later turns
                                // into Off, so these are the ones preserved.
                                switch (staple)
                                {
                                    case DtStaple.TopLeft:
                                    case DtStaple.Left:
                                        retSetting.SetValue(DtAttribute.FinishingStaple, staple);
                                        break;
                                    default:
                                        break;
                                }
                            }
                        }
                        else
                        {
                            //ここには来ない。
                        }
                    }
                }
            }
            catch (System.Exception exp)
            {
                // Logs the failure and rethrows with throw; so the original stack trace is kept
                // for the caller.
                CDtDefines.LOGGER.LogErrorException(exp);
                throw;
            }
            finally
            {
                // The log passes a literal type name instead of the object, so the returned
                // settings' contents are not written to the log.
                CDtDefines.LOGGER.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "."
                        + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", "CDtPrintSettings");
            }
            return retSetting;
        }

        /// <summary>
        /// V5.1以降の印刷設定の印字面レイアウト、ステイプル位置をデフォルト設定へ転写する。
        /// </summary>
        /// <param name="i_attributeTarget"></param>
        /// <param name="io_printSettings"></param>
        public static void ComplementV5_1Later(DtAttributeTarget i_attributeTarget, CDtPrintSettings io_printSettings)
        {

            // Modifies io_printSettings in place and returns nothing. The caller sees the
            // rewritten PrintLayout and FinishingStaple on the same object.
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "."
                        + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_attributeTarget, "io_printSettings");

                // A null settings object throws ArgumentNullException, which the catch block logs
                // and rethrows.
                if (io_printSettings == null)
                {
                    throw new ArgumentNullException("io_printSettings");
                }
                // Example: PrintLayout FrontToBack2Pages becomes FrontLeft when PageLayout is
                // TwoUp and FrontTop for any other layout, which needs PageLayout stored for
                // the unboxing cast. The other three listed orders become FrontTop. All other
                // orders are written back unchanged.
                DtAttribute[] usableIDList = { DtAttribute.PrintLayout, DtAttribute.FinishingStaple };
                // Each of the two attributes is handled only if stored; missing ones are neither
                // added nor defaulted.
                foreach (DtAttribute att in usableIDList)
                {
                    bool checkId = io_printSettings.IsExistAttribute(att);
                    // Nothing is written for an attribute that is not stored, so this method never
                    // introduces new attributes.
                    if (checkId == true)
                    {
                        // The PrintLayout check and the FinishingStaple check below are separate
                        // if statements, so each attribute is tested against both.
                        if (att == DtAttribute.PrintLayout)
                        {
                            // As in GetDifferencePrintSettings, a page target leaves PrintLayout
                            // untouched.
                            if ((i_attributeTarget == DtAttributeTarget.Chapter) || (i_attributeTarget == DtAttributeTarget.Document))
                            {
                                // Unboxing requires a stored DtPageLayoutOrder; a value of another
                                // type throws here.
                                DtPageLayoutOrder order = (DtPageLayoutOrder)io_printSettings.GetValue(att);
                                switch (order)
                                {
                                    case DtPageLayoutOrder.FrontToBack2Pages:
                                        DtPageLayout layout = (DtPageLayout)io_printSettings.GetValue(DtAttribute.PageLayout);
                                        if (layout == DtPageLayout.TwoUp)
                                        {
                                            order = DtPageLayoutOrder.FrontLeft;
                                        }
                                        else
                                        {
                                            order = DtPageLayoutOrder.FrontTop;
                                        }
                                        break;
                                    case DtPageLayoutOrder.FrontToBack4Pages:
                                    case DtPageLayoutOrder.FrontLeftBackNup:
                                    case DtPageLayoutOrder.FrontNupBackRight:
                                        order = DtPageLayoutOrder.FrontTop;
                                        break;
                                    default:
                                        break;
                                }
                                io_printSettings.SetValue(DtAttribute.PrintLayout, order);
                            }
                        }
                        if (att == DtAttribute.FinishingStaple)
                        {
                            // Staple values are only rewritten at document level; chapter and page
                            // staples keep their stored value.
                            if (i_attributeTarget == DtAttributeTarget.Document)
                            {
                                // Unboxing requires the stored value to be a DtStaple.
                                DtStaple staple = (DtStaple)io_printSettings.GetValue(att);
                                switch (staple)
                                {
                                    case DtStaple.TopLeft:
                                    case DtStaple.Left:
                                        // TopLeft and Left both become Off. Other staple values
                                        // are written back as they were, and only at document
                                        // level.
                                        staple = DtStaple.Off;
                                        break;
                                    default:
                                        break;
                                }
                                // Written back even when unchanged, which leaves other staple
                                // values as they were.
                                io_printSettings.SetValue(DtAttribute.FinishingStaple, staple);
                            }
                        }
                        else
                        {
                            //ここには来ない。
                        }
                    }
                }
            }
            catch (System.Exception exp)
            {
                // Any failure, including a bad cast or a missing PageLayout, is logged here and
                // rethrown unchanged.
                CDtDefines.LOGGER.LogErrorException(exp);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "."
                        + System.Reflection.MethodBase.GetCurrentMethod().Name, "Result1 = {0}", "io_printSettings");
            }
            
        }

        /// <summary>
        /// 章の印刷設定の転記元（プロパティ情報のみ）から転記先（補完対象プロパティのみ）を補完する
        /// </summary>
        /// <param name="io_editDocument">補完対象 文書構成編集用オブジェクト</param>
        /// <param name="i_defaultPrintSettings">デフォルト印刷設定（V5.1時点で作成されたもの）</param>
        public static void ComplementV5(CDtDocumentStructureEditor io_editDocument, CDtPrintSettings i_defaultPrintSettings)
        {

            // Rewrites the editor's document, chapter and page settings in place. The order is
            // document first, then chapters, then clearing of every page's settings.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "."
                        + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}",
                         "CDtDocumentStructure", "CDtPrintSettings");

                // Both arguments are validated up front. Each failure is logged with its message
                // before being thrown, and the outer catch then logs the exception as well.
                if (io_editDocument == null)
                {
                    ArgumentNullException ex = new ArgumentNullException("io_editDocument");
                    CDtDefines.LOGGER.LogError(ex.Message);
                    throw ex;
                }

                // The defaults are required because every attribute missing from the document
                // settings is taken from them.
                if (i_defaultPrintSettings == null)
                {
                    ArgumentNullException ex = new ArgumentNullException("i_defaultPrintSettings");
                    CDtDefines.LOGGER.LogError(ex.Message);
                    throw ex;
                }

                ReadOnlyCollection<DtAttribute> usables = null;
                DtAttributeTarget attributeTarget;

                // The document settings are read once and modified by the calls below before being
                // replaced.
                CDtPrintSettings documentPrintSettings = io_editDocument.GetDocumentPrintSettings();
                // Removes FitPrintableAreaMargin from the document settings before the loop. If
                // the 5.0 usable list contains it, the loop finds it missing and takes the default
                // value instead.
                complementAttributeValueV5(DtAttributeTarget.Document, DtAttribute.FitPrintableAreaMargin, documentPrintSettings);

                //文書レベルの処理
                CDtPrintSettings complementedPrintSettings = new CDtPrintSettings();
                attributeTarget = DtAttributeTarget.Document;
                // The usable list is requested with the arguments 5 and 0, so the rebuilt settings
                // hold only the attributes in that list.
                usables = CDtAttributeInformation.GetUsableIDList(attributeTarget, 5, 0);
                foreach (DtAttribute att in usables)
                {
                    object newValue = null;
                    // Stored values are first converted in place by complementAttributeValueV5 and
                    // then read back. The result therefore holds the converted value, not the
                    // original.
                    if (documentPrintSettings.IsExistAttribute(att))
                    {
                        //属性変換からの属性を変更する
                        complementAttributeValueV5(attributeTarget, att, documentPrintSettings);
                        newValue = documentPrintSettings.GetValue(att);
                    }
                    else
                    {
                        //デフォルト印刷設定値
                        newValue = i_defaultPrintSettings.GetValue(att);
                    }
                    // Every attribute in the list is written, so the new document settings are
                    // complete with respect to that list.
                    complementedPrintSettings.SetValue(att, newValue);
                }
                // Replaces the editor's document settings wholesale. Attributes that were stored
                // but are not in the 5.0 list are dropped.
                io_editDocument.SetDocumentPrintSettings(complementedPrintSettings);

                //章レベルの処理
                attributeTarget = DtAttributeTarget.Chapter;
                // Chapters use their own 5.0 usable list, which can differ from the document's
                // list.
                usables = CDtAttributeInformation.GetUsableIDList(attributeTarget, 5, 0);
                // The count is read once; the loop assumes the chapter count does not change while
                // settings are replaced.
                int count = io_editDocument.GetChapterCount();
                for (int chapterCount = 0; chapterCount < count; chapterCount++)
                {
                    CDtPrintSettings chapterPrintSettings = io_editDocument.GetChapterPrintSettings(chapterCount);
                    // Chapters with no settings, or with an empty set, are left untouched and keep
                    // inheriting from the document.
                    if (chapterPrintSettings != null && chapterPrintSettings.GetAttributeCount() > 0)
                    {
                        CDtPrintSettings complementedChapterPrintSettings = new CDtPrintSettings();
                        foreach (DtAttribute att in usables)
                        {
                            // Chapter attributes are converted only if stored. Missing ones are
                            // not filled from defaults, so a chapter keeps only its own overrides.
                            if (chapterPrintSettings.IsExistAttribute(att))
                            {
                                //属性変換からの属性を変更する
                                complementAttributeValueV5(attributeTarget, att, chapterPrintSettings);
                                complementedChapterPrintSettings.SetValue(att, chapterPrintSettings.GetValue(att));
                            }                            
                        }
                        // Each chapter's settings are replaced by the filtered copy, which drops
                        // any attribute not in the chapter list.
                        io_editDocument.SetChapterPrintSettings(chapterCount, complementedChapterPrintSettings);
                    }
                }

                //ページレベルの処理
                count = io_editDocument.GetTotalPageCount();
                // Every page that has its own settings has them cleared, whatever they contain.
                // Pages therefore fall back to chapter or document settings.
                for (int pageCount = 0; pageCount < count; pageCount++)
                {
                    CDtPrintSettings pagePrintSettings = io_editDocument.GetPagePrintSettings(pageCount);
                    if (pagePrintSettings != null)
                    {
                        // Clearing is done per index, and only when settings were returned, so
                        // pages without settings are not touched.
                        io_editDocument.ClearPagePrintSettings(pageCount);
                    }
                }

            }
            catch (System.Exception exp)
            {
                // Any failure part-way leaves the editor partly converted: for example, the
                // document level may already be replaced while chapters are not.
                CDtDefines.LOGGER.LogErrorException(exp);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "."
                        + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Converts one attribute of io_printSettings in place for 5.0 compatibility.
        /// FitPrintableAreaMargin is removed at document level. PrintLayout uses the same mapping
        /// as ComplementV5_1Later at document and chapter level. At document level only, ColorMode
        /// TwoTone becomes Monochrome and staple TopLeft or Left becomes Off. Other attributes and
        /// targets are left alone.
        /// </summary>
        private static void complementAttributeValueV5(DtAttributeTarget i_target, DtAttribute i_attribute, 
            CDtPrintSettings io_printSettings)
        {
             // Works entirely by side effect on io_printSettings. Callers read the converted value
             // back with GetValue afterwards.
             try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "."
                        + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", 
                        i_target, i_attribute, "io_printSettings");

                // For FitPrintableAreaMargin nothing is read; at document level the attribute is
                // simply removed. At other levels it is kept.
                if (i_attribute == DtAttribute.FitPrintableAreaMargin)
                {
                    // Only the document level removes it; chapter and page targets leave the
                    // stored value in place.
                    if (i_target == DtAttributeTarget.Document)
                    {
                        //文書レベルでは属性を削除する
                        io_printSettings.RemoveAttribute(DtAttribute.FitPrintableAreaMargin);
                    }
                }
                else if (i_attribute == DtAttribute.PrintLayout)
                {

                    // Chapter and document targets share the PrintLayout mapping; page targets are
                    // ignored.
                    if ((i_target == DtAttributeTarget.Chapter) || (i_target == DtAttributeTarget.Document))
                    {
                        // The unboxing cast requires PrintLayout to be stored as a
                        // DtPageLayoutOrder. Callers only reach here for stored attributes.
                        DtPageLayoutOrder beforeValue = (DtPageLayoutOrder)io_printSettings.GetValue(DtAttribute.PrintLayout);
                        DtPageLayoutOrder newValue = beforeValue;

                        switch (beforeValue)
                        {
                            case DtPageLayoutOrder.FrontToBack2Pages:
                                // PageLayout is read only for FrontToBack2Pages, and the cast
                                // needs it stored. TwoUp gives FrontLeft, and anything else gives
                                // FrontTop.
                                DtPageLayout layout = (DtPageLayout)io_printSettings.GetValue(DtAttribute.PageLayout);
                                if (layout == DtPageLayout.TwoUp)
                                {
                                    newValue = DtPageLayoutOrder.FrontLeft;
                                }
                                else 
                                {
                                    newValue = DtPageLayoutOrder.FrontTop;
                                }
                                break;
                            case DtPageLayoutOrder.FrontToBack4Pages:
                            case DtPageLayoutOrder.FrontLeftBackNup:
                            case DtPageLayoutOrder.FrontNupBackRight:
                                newValue = DtPageLayoutOrder.FrontTop;
                                break;
                            default:
                                break;
                        }
                        // Always written back, even when newValue equals beforeValue, unlike the
                        // colour and staple cases below.
                        io_printSettings.SetValue(DtAttribute.PrintLayout, newValue);
                    }
                }
                else if (i_attribute == DtAttribute.ColorMode)
                {
                    if (i_target == DtAttributeTarget.Document)
                    {
                        // Colour mode is converted only at document level; chapter values stay as
                        // stored.
                        DtColorMode beforeValue = (DtColorMode)io_printSettings.GetValue(DtAttribute.ColorMode);
                        DtColorMode newValue = beforeValue;

                        switch (beforeValue)
                        {
                            case DtColorMode.TwoTone:
                                // Only TwoTone is converted, and ColorMode is written only when it
                                // changes.
                                newValue = DtColorMode.Monochrome;
                                io_printSettings.SetValue(DtAttribute.ColorMode, newValue);
                                break;
                            default:
                                break;
                        }
                    }

                }
                else if (i_attribute == DtAttribute.FinishingStaple)
                {
                    if (i_target == DtAttributeTarget.Document)
                    {
                        // Staple conversion applies only to document settings; the stored value
                        // must be a DtStaple.
                        DtStaple beforeValue = (DtStaple)io_printSettings.GetValue(DtAttribute.FinishingStaple);
                        DtStaple newValue = beforeValue;

                        switch(beforeValue)
                        {
                            case DtStaple.TopLeft:
                            case DtStaple.Left:
                                newValue = DtStaple.Off;
                                io_printSettings.SetValue(DtAttribute.FinishingStaple, newValue);
                                break;
                            default:
                                break;
                        }
                    }

                }

            }
            catch (System.Exception exp)
            {
                // Errors, such as a failed unboxing cast, are logged here and rethrown to the
                // caller's own catch.
                CDtDefines.LOGGER.LogErrorException(exp);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "."
                        + System.Reflection.MethodBase.GetCurrentMethod().Name, "Result1 = {0}", "io_printSettings");
            }
        }

        #endregion

        #region プライベート関数
        /// <summary>
        /// Builds a new settings object from the document-usable attribute list. Stored values are
        /// copied or, in certain version ranges, recomputed; missing values are derived from
        /// related attributes or taken from the defaults. When the list is non-null it records
        /// which attributes were supplied rather than stored.
        /// </summary>
        private static CDtPrintSettings complement(CDtPrintSettings i_targetPrintSettings, CDtPrintSettings i_defaultPrintSettings,
            uint i_majorVersion, uint i_minorVersion, Collection<DtAttribute> o_complementAttributeList)
        {
            // Null until the loop finishes; an exception leaves it null and skips the return.
            CDtPrintSettings Result = null;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    System.Reflection.MethodBase.GetCurrentMethod().Name,
                    @"Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}", 
                    "CDtPrintSettings", "CDtPrintSettings", i_majorVersion, i_minorVersion, o_complementAttributeList);
                
                // Cleared first so that the list reflects this call only, even if the caller
                // reuses it.
                if (o_complementAttributeList != null)
                {
                    o_complementAttributeList.Clear();
                }

                CDtPrintSettings Complemented = new CDtPrintSettings();
                // Only document-usable attributes appear in Result. Every one of them is written,
                // whether stored, derived or defaulted.
                ReadOnlyCollection<DtAttribute> usables = CDtAttributeInformation.GetUsableIDList(DtAttributeTarget.Document);
                foreach (DtAttribute attribute in usables)
                {
                    object Value = null;

                    // Stored attributes take the first branch set; missing ones take the else
                    // chain below. Within each set the first matching condition wins.
                    if (i_targetPrintSettings.IsExistAttribute(attribute))
                    {
                        // The fit-to-printable-area flag is recomputed only for exactly version
                        // 5.0. For example, 5.1 or 6.0 copy it unchanged.
                        if (attribute == DtAttribute.FitPrintableAreaMargin && i_majorVersion == COMPLEMENT_FIT_PRINTABLE_AREA_MAJOR_VERSION && i_minorVersion == COMPLEMENT_FIT_PRINTABLE_AREA_MINOR_VERSION)
                        {
                            //印刷エリアに合わせるの遷移時
                            Value = complementFitPrintableAreaValue(i_targetPrintSettings);
                        }
                        else if (attribute == DtAttribute.AddSeparateStampBooklet && i_majorVersion == COMPLEMENT_STAMP_MAJOR_VERSION && i_minorVersion < COMPLEMENT_STAMP_MINOR_VERSION)
                        {
                            //刻印の有無の補完
                            Value = complementStamp(i_targetPrintSettings);
                        }
                        else if (attribute == DtAttribute.SeparateStampBooklet && i_majorVersion == COMPLEMENT_STAMP_MAJOR_VERSION && i_minorVersion < COMPLEMENT_STAMP_MINOR_VERSION)
                        {
                            //刻印設定の補完
                            Value = complementStampSettings(i_targetPrintSettings);
                        }
                        else if ((attribute == DtAttribute.HeaderFooterPage || attribute == DtAttribute.HeaderFooterBooklet) &&
                                 i_majorVersion == COMPLEMENT_HEADER_FOOTER_MAJOR_VERSION && i_minorVersion <= COMPLEMENT_HEADER_FOOTER_MINOR_VERSION)  
                        {
                            //ヘッダ/フッタの有無の補完
                            Value = complementHeaderFooterPageSettings(attribute, i_targetPrintSettings, i_defaultPrintSettings);
                        }
                        else
                        {
                            //補完無し
                            Value = i_targetPrintSettings.GetValue(attribute);
                        }
                    }
                    else
                    {
                        // The FrontCover and PageHeaderFooterAndPageNumber derivations below are
                        // not added to o_complementAttributeList. Every later branch, including
                        // the default fallback, is added.
                        if (attribute.Equals(DtAttribute.HeaderFooterMarginAutoResize) && i_targetPrintSettings.IsExistAttribute(DtAttribute.FrontCover))
                        {
                            //表紙印刷設定区分
                            Value = i_targetPrintSettings.GetValue(DtAttribute.FrontCover);
                        }
                        else if (attribute.Equals(DtAttribute.HeaderFooterPage) && i_targetPrintSettings.IsExistAttribute(DtAttribute.PageHeaderFooterAndPageNumber))
                        {
                            //ヘッダ/フッタ印刷設定（ドキュメント印刷設定）
                            CDtHeaderFooterSettings settings = i_targetPrintSettings.GetValue(DtAttribute.PageHeaderFooterAndPageNumber) as CDtHeaderFooterSettings;
                            // If settings is not a CDtHeaderFooterSettings the as cast yields
                            // null. The helper throws InvalidOperationException when the defaults
                            // lack HeaderFooterPage.
                            Value = complementHeaderFooterLayoutedPageSettings(settings, i_defaultPrintSettings);
                        }
                        else if (attribute.Equals(DtAttribute.OutputOffset) && ((DtPrintStyle)i_targetPrintSettings.GetValue(DtAttribute.PrintStyle) == DtPrintStyle.Booklet) &&
                            ((DtBookletType)i_targetPrintSettings.GetValue(DtAttribute.BookletType)) != DtBookletType.None)
                        {
                            //オフセット出力設定（冊子レイアウト時はサポートしないので、ダイアログの仕様に従う・・・。）
                            Value = DtOutputOffset.False;
                            // OutputOffset is forced False here for a Booklet whose type is not
                            // None. The next branch covers non-booklet styles with a staple
                            // other than Off. A None booklet, or a non-booklet with staple Off,
                            // falls through to the default value. The casts need PrintStyle
                            // stored, and BookletType for booklets or FinishingStaple otherwise.
                            if (o_complementAttributeList != null)
                            {
                                // Recorded so the caller can tell that this value was forced
                                // rather than stored.
                                o_complementAttributeList.Add(attribute);
                            }
                        }
                        else if (attribute.Equals(DtAttribute.OutputOffset) && ((DtPrintStyle)i_targetPrintSettings.GetValue(DtAttribute.PrintStyle) != DtPrintStyle.Booklet) &&
                            ((DtStaple)i_targetPrintSettings.GetValue(DtAttribute.FinishingStaple)) != DtStaple.Off)
                        {
                            //オフセット出力設定（ステイプル印刷時はサポートしないので、ダイアログの仕様に従う・・・。）
                            Value = DtOutputOffset.False;
                            // Reached for non-booklet styles whose staple is anything other than
                            // Off, for example TopLeft.
                            if (o_complementAttributeList != null)
                            {
                                o_complementAttributeList.Add(attribute);
                            }
                        }
                        else if (attribute.Equals(DtAttribute.OutputMethod) && 
                            (DtStaple)i_targetPrintSettings.GetValue(DtAttribute.FinishingStaple) == DtStaple.SaddleStitch)
                        {
                            //出力方法設定（穴あけ印刷時はサポートしないので・・・。）
                            Value = DtOutputMethod.Off;
                            // OutputMethod is forced to Off only when FinishingStaple is SaddleStitch.
                            // Any other staple value falls through to later checks.
                            if (o_complementAttributeList != null)
                            {
                                // Recorded like the other forced values; other staple values
                                // continue to the Shift and later checks.
                                o_complementAttributeList.Add(attribute);
                            }
                        }
                        else if (attribute.Equals(DtAttribute.Shift) && !(bool)i_targetPrintSettings.GetValue(DtAttribute.FitPrintableAreaMargin))
                        {
                            //原稿配置設定（印刷エリアに合わせるがOffの場合、補完MGが出来ず...）
                            Value = DtManuscriptArrange.AutoAdjustPageLayout;
                            // Reached for a missing Shift only when FitPrintableAreaMargin is
                            // stored as false. The bool unboxing needs that attribute stored, and
                            // a stored true falls through to the default value.
                            if (o_complementAttributeList != null)
                            {
                                o_complementAttributeList.Add(attribute);
                            }
                        }
                        else if (attribute.Equals(DtAttribute.ScaleAccordingPrintArea) && !(bool)i_targetPrintSettings.GetValue(DtAttribute.FitPrintableAreaMargin))
                        {
                            //拡大縮小設定（印刷エリアに合わせるがOffの場合、補完MGが出来ず...）
                            Value = DtScaleAccordingPrintArea.OriginalSize;
                            // Like Shift, this needs FitPrintableAreaMargin stored. When it is
                            // false the scale setting is forced to OriginalSize; when it is true
                            // the default is used.
                            if (o_complementAttributeList != null)
                            {
                                o_complementAttributeList.Add(attribute);
                            }
                        }
                        else if (attribute == DtAttribute.MarginBooklet)
                        {
                            //ブックレットMG調整有ならINSIDE=0
                            CDtMarginArea newMargin = i_defaultPrintSettings.GetValue(attribute) as CDtMarginArea;
                            // BookletManuscriptAdjustment is null-checked, so a null value keeps
                            // the default inside margin. The inside margin is set to 0 only when
                            // the adjustment is MoveToBindingPosition.
                            object valueBookletMomArranagemnet = i_targetPrintSettings.GetValue(DtAttribute.BookletManuscriptAdjustment);
                            if (valueBookletMomArranagemnet != null)
                            {
                                // Unboxing assumes the stored adjustment is a
                                // DtBookletManuscriptAdjustment. Other values leave the default
                                // inside margin.
                                if ((DtBookletManuscriptAdjustment)valueBookletMomArranagemnet == DtBookletManuscriptAdjustment.MoveToBindingPosition)
                                {
                                    // Changes the margin object obtained from the defaults, so
                                    // only the inside margin differs from the default. For
                                    // example, a default inside margin of 10 becomes 0.
                                    newMargin.InSideMargin = 0;
                                }
                            }
                            // MarginBooklet is always recorded as supplied, whether or not the
                            // inside margin was changed.
                            Value = newMargin;
                            if (o_complementAttributeList != null)
                            {
                                o_complementAttributeList.Add(attribute);
                            }
                        }
                        else
                        {
                            //デフォルト印刷設定値
                            Value = i_defaultPrintSettings.GetValue(attribute);
                            // Any missing attribute not covered above takes the default value and
                            // is recorded as supplied.
                            if (o_complementAttributeList != null)
                            {
                                o_complementAttributeList.Add(attribute);
                            }
                        }
                    }
                    // Written for every usable attribute, including when a helper returned null,
                    // such as a header/footer that was not a CDtHeaderFooter.
                    Complemented.SetValue(attribute, Value);
                }

                // The Clone result, cast with as, is returned, not the working object.
                Result = Complemented.Clone() as CDtPrintSettings;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    System.Reflection.MethodBase.GetCurrentMethod().Name, @"Return = {0} : Result1 = {1}", "CDtPrintSettings", "Collection<DtAttribute>");
            }

            return Result;
        }

        /// <summary>
        /// ●刻印の有無補完
        /// </summary>
        /// <remarks>
        /// V5.5.3以前では章印刷設定で「刻印の有無」を指定できなかったため、
        /// 刻印を付けるために章刻印設定を設定した場合は、刻印の有無がなしで変換できなかった号を変更しました。
        /// 補完処理では、章印刷設定に刻印設定が存在するが、刻印の有無が指定されていないため、
        /// 指定されていると判定する条件を変更しました。（文書の刻印設定で刻印があるものは有りになるように補完）
        /// </remarks>
        /// <param name="i_documentPrintSettings">材料有りの文書印刷設定</param>
        /// <param name="i_targetPrintSettings">補完対象の章印刷設定</param>
        /// <returns>補完された値</returns>
        private static bool? complementStamp(CDtPrintSettings i_documentPrintSettings, CDtPrintSettings i_targetPrintSettings)
        {
            // Null means "leave as is". The chapter and page callers then leave the attribute out
            // of their result.
            bool? Value = null;
            try
            {
                // The callers already checked this attribute exists, so this check only repeats
                // that guard.
                if (i_targetPrintSettings.IsExistAttribute(DtAttribute.AddSeparateStampBooklet))
                {
                    // Convert.ToBoolean with the invariant culture accepts a stored bool, or a
                    // string such as "True". A null object converts to false.
                    bool oldValue = System.Convert.ToBoolean(i_targetPrintSettings.GetValue(DtAttribute.AddSeparateStampBooklet), System.Globalization.CultureInfo.InvariantCulture);
                    // Only a stored false is a candidate for change; a stored true gives null.
                    if (oldValue == false)
                    {
                        //章印刷設定刻印の有無が存在するが、その値がfalseのものに対して補完対象
                        CDtStampManager manager = i_documentPrintSettings.GetValue(DtAttribute.SeparateStampBooklet) as CDtStampManager;
                        // If the document has no stamp manager, nothing is changed and null is
                        // returned.
                        if (manager != null)
                        {
                            //文書印刷設定に刻印情報が存在する。
                            bool result = manager.StampList.Any(element => element.State == DtStampState.Valid);
                            if (result)
                            {
                                //刻印を使用する刻印がある場合は有り
                                Value = true;
                            }
                        }
                    }
                }
            }
            finally
            {
            }
            // Returns true only for the case stored false plus a Valid document stamp; every other
            // path gives null.
            return Value;
        }

        /// <summary>
        /// ●刻印の有無補完
        /// </summary>
        /// <param name="i_printSettings">章印刷設定</param>
        /// <returns>補完された値</returns>
        private static bool? complementStamp(CDtPrintSettings i_printSettings)
        {
            // Unlike the two-argument overload this never returns null, because the converted flag
            // is always assigned.
            bool? Value = null;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    System.Reflection.MethodBase.GetCurrentMethod().Name,
                    @"Argument1 = {0}", i_printSettings);

                // A null stored value converts to false, which is then returned unchanged.
                Value = System.Convert.ToBoolean(i_printSettings.GetValue(DtAttribute.AddSeparateStampBooklet), System.Globalization.CultureInfo.InvariantCulture);
                // Only a true flag is checked against the stamps; false is returned as it was.
                if (true == Value)
                {
                    //刻印設定が存在あるが、刻印の有無は存在しない場合
                    CDtStampManager manager = i_printSettings.GetValue(DtAttribute.SeparateStampBooklet) as CDtStampManager;
                    // Without a stamp manager the flag stays true.
                    if (manager != null)
                    {
                        //刻印設定が存在する場合
                        bool result = manager.StampList.Any(element => element.State == DtStampState.Valid);
                        if (!result)
                        {
                            //刻印を使用する刻印が無い場合はなし
                            Value = false;
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    System.Reflection.MethodBase.GetCurrentMethod().Name, @"Return = {0}", Value);
            }
            return Value;
        }

        /// <summary>
        /// ●刻印設定補完
        /// </summary>
        /// <param name="i_printSettings">章印刷設定</param>
        /// <returns>補完された値</returns>
        private static CDtStampManager complementStampSettings(CDtPrintSettings i_printSettings)
        {
            // Returns the stamp manager found in the settings, or null if the value is missing or
            // not a CDtStampManager.
            CDtStampManager Value = null;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    System.Reflection.MethodBase.GetCurrentMethod().Name,
                    @"Argument1 = {0}", i_printSettings);

                // The as cast gives null for any other type, which skips the loop below.
                Value = i_printSettings.GetValue(DtAttribute.SeparateStampBooklet) as CDtStampManager;
                // A missing flag converts to false, so the stamp manager's Valid stamps are then
                // turned Invalid.
                bool addSeparateStampBooklet = System.Convert.ToBoolean(i_printSettings.GetValue(DtAttribute.AddSeparateStampBooklet), System.Globalization.CultureInfo.InvariantCulture);
                // When the flag is true the manager is returned unchanged.
                if (false == addSeparateStampBooklet)
                {
                    if (Value != null)
                    {
                        //刻印の有無がないのに、刻印設定に使用情報があるものはなしに変更
                        foreach (var item in Value.StampList)
                        {
                            // Each Valid stamp is set Invalid through the manager by Id. Stamps in
                            // other states are left alone.
                            if (item.State == DtStampState.Valid)
                            {
                                Value.SetStampState(item.Id, DtStampState.Invalid);
                            }
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    System.Reflection.MethodBase.GetCurrentMethod().Name, @"Return = {0}", Value);
            }
            // The same manager object that GetValue returned is handed back, with its stamp states
            // changed.
            return Value;
        }

        /// <summary>
        /// ●ヘッダ/フッタ印刷設定補完
        /// </summary>
        /// <param name="i_attribute">補完対象属性</param>
        /// <param name="i_printSettings">文書印刷設定</param>
        /// <param name="i_defaultPrintSettings">デフォルト印刷設定</param>
        /// <returns>補完された値</returns>
        private static CDtHeaderFooter complementHeaderFooterPageSettings(DtAttribute i_attribute, CDtPrintSettings i_printSettings, CDtPrintSettings i_defaultPrintSettings)
        {
            // Null when the stored value is not a CDtHeaderFooter, which the caller then writes as
            // the attribute's value.
            CDtHeaderFooter complementedHeaderFooter = null;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name,
                    @"Argument1 = {0}", i_printSettings);

                // i_attribute is either HeaderFooterPage or HeaderFooterBooklet; the caller only
                // passes these two.
                complementedHeaderFooter = i_printSettings.GetValue(i_attribute) as CDtHeaderFooter;
                if (complementedHeaderFooter != null)
                {
                    // Each header/footer attribute has its own auto-resize flag: the page one uses
                    // HeaderFooterMarginAutoResize, the booklet one the booklet variant.
                    DtAttribute changingHeaderFooterMarginAutoResizeAttribute = DtAttribute.HeaderFooterMarginAutoResize;
                    if (i_attribute == DtAttribute.HeaderFooterBooklet)
                    {
                        changingHeaderFooterMarginAutoResizeAttribute = DtAttribute.HeaderFooterMarginAutoResizeBooklet;
                    }
                    // A missing flag converts to false, which sends the value into the font-size
                    // adjustment below.
                    bool isHeaderFooterMarginAutoResize = System.Convert.ToBoolean(i_printSettings.GetValue(changingHeaderFooterMarginAutoResizeAttribute), System.Globalization.CultureInfo.InvariantCulture);
                    // With auto-resize on, the stored header/footer is returned unchanged.
                    if (false == isHeaderFooterMarginAutoResize)
                    {
                        //オートリサイズを使用しない場合、デフォルト設定のフォントサイズに合わせる
                        //（ユーザがヘッダフッタのフォント設定を行う前に、フォントサイズ20で変換したものをV5.2以降に適用すると、補完対象になるので。）
                        CDtHeaderFooter defaultHeaderFooter = i_defaultPrintSettings.GetValue(i_attribute) as CDtHeaderFooter;
                        // Without a default header/footer of the right type, the stored value is
                        // returned unchanged.
                        if (defaultHeaderFooter != null)
                        {
                            // Only the default header's Left slot is read, and that size is used
                            // for both header and footer.
                            double defaultFontSize = getFontSize(defaultHeaderFooter.EntireDocumentHeader);

                            // Sizes are changed on a clone, so the stored header/footer is not
                            // modified by the comparison.
                            CDtHeaderFooter clonedHeaderFooter = complementedHeaderFooter.Clone();
                            // Exact double comparison with 8.0. For example, a stored Left size of
                            // 8.0 with a default of 10.5 sets all three header slots to 10.5,
                            // while 9.0 is left alone.
                            if (getFontSize(clonedHeaderFooter.EntireDocumentHeader).Equals(COMPLEMENT_HEADER_FOOTER_V3_DEFAULT_FONT_SIZE))
                            {
                                setFontSize(clonedHeaderFooter.EntireDocumentHeader, defaultFontSize);
                            }
                            // The footer is tested by its own Left size but is set to the default
                            // header's size.
                            if (getFontSize(clonedHeaderFooter.EntireDocumentFooter).Equals(COMPLEMENT_HEADER_FOOTER_V3_DEFAULT_FONT_SIZE))
                            {
                                setFontSize(clonedHeaderFooter.EntireDocumentFooter, defaultFontSize);
                            }
                            //基本的には同じ値を取得できるので。
                            if (defaultHeaderFooter.Equals(clonedHeaderFooter))
                            {
                                // The adjusted clone is used only to test for equality with the
                                // default. If they match, a clone of the default is returned;
                                // otherwise the original stored value comes back without the size
                                // change.
                                complementedHeaderFooter = defaultHeaderFooter.Clone();
                            }
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name, @"Return = {0}", complementedHeaderFooter);
            }
            return complementedHeaderFooter;
        }

        /// <summary>
        /// 指定したヘッダ/フッタ情報から文字列サイズを取得する。
        /// </summary>
        /// <param name="i_headerFooterArea">ヘッダ/フッタ情報</param>
        /// <returns>文字列サイズ</returns>
        private static double getFontSize(CDtHeaderFooterArea i_headerFooterArea)
        {
            // Returns 0 when the area, its Left slot or its font settings are null. Centre and
            // Right are never read.
            double size = 0;
            if (i_headerFooterArea != null && i_headerFooterArea.Left != null && i_headerFooterArea.Left.FontSettings != null)
            {
                // The Left slot's size stands for the whole area when the header/footer is
                // compared.
                size = i_headerFooterArea.Left.FontSettings.Size;
            }
            return size;
        }

        /// <summary>
        /// ヘッダ/フッタの文字列サイズを設定する。
        /// </summary>
        /// <param name="i_headerFooterArea">ヘッダ/フッタ情報</param>
        /// <param name="i_fontSize">文字列サイズ</param>
        private static void setFontSize(CDtHeaderFooterArea i_headerFooterArea, double i_fontSize)
        {
            // A null area is ignored. Each slot is set only if it and its font settings exist, so
            // a missing slot does not stop the others.
            if (i_headerFooterArea != null)
            {
                if (i_headerFooterArea.Left != null && i_headerFooterArea.Left.FontSettings != null)
                {
                    i_headerFooterArea.Left.FontSettings.Size = i_fontSize;
                }
                if (i_headerFooterArea.Center != null && i_headerFooterArea.Center.FontSettings != null)
                {
                    i_headerFooterArea.Center.FontSettings.Size = i_fontSize;
                }
                if (i_headerFooterArea.Right != null && i_headerFooterArea.Right.FontSettings != null)
                {
                    i_headerFooterArea.Right.FontSettings.Size = i_fontSize;
                }
            }
        }

        /// <summary>
        /// ☆印刷エリアに合わせる補完を呼び出す。
        /// </summary>
        /// <param name="i_printSettings"></param>
        /// <returns></returns>
        private static bool complementFitPrintableAreaValue(CDtPrintSettings i_printSettings)
        {

            // Returns whether fit-to-printable-area should be on, based on the finishing margin
            // and the stored flag.
            bool result = false;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "."
                        + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_printSettings);

                // The unboxing casts need MarginFinishing stored as an int and
                // FitPrintableAreaMargin as a bool. Otherwise InvalidCastException is logged and
                // rethrown.
                int margin = (int)i_printSettings.GetValue(DtAttribute.MarginFinishing);
                bool marginAuto = (bool)i_printSettings.GetValue(DtAttribute.FitPrintableAreaMargin);

                // False only when both are off. For example, margin 0 and flag false give false;
                // margin 5 and flag false, or margin 0 and flag true, give true.
                if ((margin == 0) && marginAuto == false)
                {
                    //デフォルト仕上がり余白無し
                    result = false;
                }
                else
                {
                    result = true;
                }
            }
            catch (System.Exception exp)
            {
                CDtDefines.LOGGER.LogErrorException(exp);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "."
                        + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", result);
            }
            return result;
        }


        /// <summary>
        /// ●ヘッダ/フッタ印刷設定補完
        /// </summary>
        /// <param name="i_headerFooterSettings">ヘッダ/フッタ情報</param>
        /// <param name="i_defaultPrintSettings">デフォルト印刷設定</param>
        /// <returns>補完された値</returns>
        private static CDtHeaderFooter complementHeaderFooterLayoutedPageSettings(CDtHeaderFooterSettings i_headerFooterSettings, CDtPrintSettings i_defaultPrintSettings)
        {
            // Builds a header/footer for the whole document from legacy per-subject positions. It
            // starts from the default HeaderFooterPage and fills the six header and footer slots.
            CDtHeaderFooter headerFooter = null;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "."
                        + System.Reflection.MethodBase.GetCurrentMethod().Name,
                        "Argument1 = {0} : Argument2 = {1}", "CDtHeaderFooterSettings", "CDtPrintSettings");

                // The default must store HeaderFooterPage; otherwise the method throws instead of
                // returning null.
                if (i_defaultPrintSettings == null || !i_defaultPrintSettings.IsExistAttribute(DtAttribute.HeaderFooterPage))
                {
                    InvalidOperationException ex = new InvalidOperationException("ヘッダ/フッタのデフォルト値の印刷設定が取得出来ません。");
                    CDtDefines.LOGGER.LogErrorException(ex);
                    throw ex;
                }

                // Every position except None starts with an empty string, so each slot assignment
                // below finds a key even when nothing is placed there.
                Dictionary<DtHeaderFooterPosition, string> subjects = new Dictionary<DtHeaderFooterPosition, string>();
                foreach (DtHeaderFooterPosition position in Enum.GetValues(typeof(DtHeaderFooterPosition)))
                {
                    if (position == DtHeaderFooterPosition.None)
                    {
                        continue;
                    }
                    subjects.Add(position, string.Empty);
                }

                //3件とも表示欄の文字列取得処理。
                List<DtHeaderFooterSubject> listHeaderSubject = new List<DtHeaderFooterSubject>();
                // The subjects are processed in this order, so text sharing a position is joined
                // in the order page number, chapter name, document name, free text.
                listHeaderSubject.Add(DtHeaderFooterSubject.PageNumber);
                listHeaderSubject.Add(DtHeaderFooterSubject.ChapterName);
                listHeaderSubject.Add(DtHeaderFooterSubject.DocumentName);
                listHeaderSubject.Add(DtHeaderFooterSubject.FreeText);
                foreach (DtHeaderFooterSubject subject in listHeaderSubject)
                {
                    string targetString = string.Empty;
                    switch (subject)
                    {
                        // Each subject is turned into a placeholder string: a literal backslash
                        // and t followed by a bracketed token. getHeaderFooterPresetUID compares
                        // against the same strings.
                        case DtHeaderFooterSubject.PageNumber:
                            //ページの時はページ表示体裁つけて。
                            if (i_headerFooterSettings.PageNumberFormat == DtHeaderFooterPageNumberFormat.OnlyPage)
                            {
                                targetString = "\\t[PageNo]";
                            }
                            else if (i_headerFooterSettings.PageNumberFormat == DtHeaderFooterPageNumberFormat.PageInHyphen)
                            {
                                targetString = "\\t[-PageNo-]";
                            }
                            else if (i_headerFooterSettings.PageNumberFormat == DtHeaderFooterPageNumberFormat.PageSheet)
                            {
                                targetString = "\\t[PageNo/TotalPages]";
                            }
                            // A page-number format other than the three listed leaves an empty
                            // string.
                            break;
                        case DtHeaderFooterSubject.ChapterName:
                            targetString = "\\t[ChapterName]";
                            break;
                        case DtHeaderFooterSubject.DocumentName:
                            targetString = "\\t[DocumentName]";
                            break;
                        case DtHeaderFooterSubject.FreeText:
                            // FreeText may be null. Formatting it with "{0}" gives an empty
                            // string.
                            targetString = i_headerFooterSettings.FreeText;
                            break;
                    }
                    //ヘッダフッタから表示位置を取得
                    DtHeaderFooterPosition position = i_headerFooterSettings.GetPosition(subject);
                    if(position != DtHeaderFooterPosition.None)
                    {
                        // An empty slot takes the text as is. If an earlier subject produced empty
                        // text, the next one replaces it instead of being joined.
                        if (string.IsNullOrEmpty(subjects[position]))
                        {
                            subjects[position] = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}", targetString);
                        }
                        else
                        {
                            // Example: page number as OnlyPage and chapter name both at
                            // FooterCenter give "\\t[PageNo] \\t[ChapterName]", joined by one
                            // space.
                            subjects[position] = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} {1}", subjects[position], targetString);
                        }
                    }
                }

                //デフォルトヘッダフッタ情報を取得
                headerFooter = i_defaultPrintSettings.GetValue(DtAttribute.HeaderFooterPage) as CDtHeaderFooter;
                // Works on a clone so that the default settings' stored header/footer is not
                // changed.
                headerFooter = headerFooter.Clone();
                //文書ヘッダフッタ部分を設定
                CDtHeaderFooterArea header = headerFooter.EntireDocumentHeader;
                // Assumes the default header has non-null Left, Center and Right slots. Each slot
                // gets its own clone of the legacy font settings.
                header.Left.Text = subjects[DtHeaderFooterPosition.HeaderLeft];
                header.Left.FontSettings = i_headerFooterSettings.FontSettings.Clone();
                header.Center.Text = subjects[DtHeaderFooterPosition.HeaderCenter];
                header.Center.FontSettings = i_headerFooterSettings.FontSettings.Clone();
                header.Right.Text = subjects[DtHeaderFooterPosition.HeaderRight];
                header.Right.FontSettings = i_headerFooterSettings.FontSettings.Clone();
                // The left/right reversal flag is copied from the legacy settings to both header
                // and footer.
                header.IsReverseLeftRightPosition = i_headerFooterSettings.IsReverseLeftRightPosition;
                // The preset identifier is computed from the texts just assigned, so it depends on
                // the joined strings built above.
                string headerPreset = getHeaderFooterPresetUID(header);
                if (!string.IsNullOrEmpty(headerPreset))
                {
                    headerFooter.HeaderNameUid = headerPreset;
                }
                // The modified area is assigned back to the header/footer.
                headerFooter.EntireDocumentHeader = header;

                // The footer is filled exactly like the header, from the three footer positions.
                CDtHeaderFooterArea footer = headerFooter.EntireDocumentFooter;
                footer.Left.Text = subjects[DtHeaderFooterPosition.FooterLeft];
                footer.Left.FontSettings = i_headerFooterSettings.FontSettings.Clone();
                footer.Center.Text = subjects[DtHeaderFooterPosition.FooterCenter];
                footer.Center.FontSettings = i_headerFooterSettings.FontSettings.Clone();
                footer.Right.Text = subjects[DtHeaderFooterPosition.FooterRight];
                footer.Right.FontSettings = i_headerFooterSettings.FontSettings.Clone();
                footer.IsReverseLeftRightPosition = i_headerFooterSettings.IsReverseLeftRightPosition;
                // A centre-only footer whose text matches one of the recognised tokens gets that
                // token's preset identifier.
                string footerPreset = getHeaderFooterPresetUID(footer);
                if (!string.IsNullOrEmpty(footerPreset))
                {
                    headerFooter.FooterNameUid = footerPreset;
                }
                headerFooter.EntireDocumentFooter = footer;

            }
            catch (System.Exception exp)
            {
                // Failures, including the missing-default case already logged above, are logged
                // again here and rethrown.
                CDtDefines.LOGGER.LogErrorException(exp);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "."
                        + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", "CDtHeaderFooter");
            }
            return headerFooter;
        }

        /// <summary>
        /// ●ヘッダ/フッタ印刷設定補完のためのデフォルト情報から、プリセットUIDを取得する。
        /// </summary>
        /// <param name="i_headerFooterArea">ヘッダ/フッタ情報</param>
        /// <returns>ヘッダ/フッタ用プリセットUID</returns>
        private static string getHeaderFooterPresetUID(CDtHeaderFooterArea i_headerFooterArea)
        {
            // Picks an identifier from the three slot texts of an area: one when all are empty, a
            // specific one for each recognised centre-only token, and a fallback otherwise.
            string result = string.Empty;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "."
                        + System.Reflection.MethodBase.GetCurrentMethod().Name,
                        "Argument1 = {0}", i_headerFooterArea);

                // A null area throws InvalidOperationException. Its slots must be non-null,
                // because their Text is read directly.
                if (i_headerFooterArea == null)
                {
                    InvalidOperationException ex = new InvalidOperationException("ヘッダ/フッタの情報が取得出来ません。");
                    CDtDefines.LOGGER.LogErrorException(ex);
                    throw ex;
                }

                //文字列取得判定処理。
                bool isLeftEmpty = string.IsNullOrEmpty(i_headerFooterArea.Left.Text);
                // A null or empty text counts as empty.
                bool isCenterEmpty = string.IsNullOrEmpty(i_headerFooterArea.Center.Text);
                bool isRightEmpty = string.IsNullOrEmpty(i_headerFooterArea.Right.Text);

                // All three empty gets its own identifier, checked first.
                if (isLeftEmpty && isCenterEmpty && isRightEmpty)
                {
                    //なし
                    result = "GL_BND_0073_0044";
                }
                else if (!isLeftEmpty || !isRightEmpty)
                {
                    //任意（文字列が左右にあったらカスタム）
                    result = "GL_BND_0073_0045";
                }
                else
                {
                    //他は、プリセットに合致するものがあるかどうか。
                    if (i_headerFooterArea.Center.Text == "\\t[PageNo]")
                    {
                        //ページ番号のみの場合。
                        result = "GL_BND_0055_0006";
                    }
                    else if (i_headerFooterArea.Center.Text == "\\t[ChapterName]")
                    {
                        //章名のみの場合。
                        result = "GL_BND_0055_0008";
                    }
                    else if (i_headerFooterArea.Center.Text == "\\t[DocumentName]")
                    {
                        //文書名のみの場合
                        result = "GL_BND_0055_0009";
                    }
                    else
                    {
                        //任意
                        result = "GL_BND_0073_0045";
                    }
                }
            }
            catch (System.Exception exp)
            {
                // The null-area exception is logged a second time here before being rethrown.
                CDtDefines.LOGGER.LogErrorException(exp);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "."
                        + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// ●ヘッダ/フッタ印刷設定補完（補完対象が章印刷設定の場合）
        /// </summary>
        /// <param name="i_attribute">補完対象属性</param>
        /// <param name="i_targetPrintSettings">補完対象印刷設定</param>
        /// <param name="io_complementedSettings">補完後印刷設定</param>
        /// <param name="i_majorVersion">再変換対象のバージョン（メジャー）</param>
        /// <param name="i_minorVersion">再変換対象のバージョン（マイナー）</param>
        private static void complementHeaderFooterSettingsOfChapter(DtAttribute i_attribute, CDtPrintSettings i_targetPrintSettings, 
            CDtPrintSettings io_complementedSettings, uint i_majorVersion, uint i_minorVersion)
        {
            // Stays null for attributes with no older source, in which case nothing is written to
            // io_complementedSettings.
            DtAttribute? convertTargetAttribute = null;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name,
                    @"Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}", 
                     i_attribute, i_targetPrintSettings, io_complementedSettings, i_majorVersion, i_minorVersion);

				// Maps each chapter attribute missing from the target to the attribute that held
				// the equivalent setting in older versions.
				switch (i_attribute) 
                {
                    case DtAttribute.HeaderFooterMarginAutoResize:
                        convertTargetAttribute = DtAttribute.FrontCover;
                        break;
                    case DtAttribute.ChapterPageNumberPosition:
                        convertTargetAttribute = DtAttribute.PageNumberPosition;
                        break;
                    // Version split at major 5, minor 3. For example, 5.2 reads FrontCover, while
                    // 5.3, 5.5 or 6.0 read HeaderFooterMarginAutoResize.
                    case DtAttribute.ReferenceChapterHeaderFooter:
                        if (i_majorVersion == COMPLEMENT_HEADER_FOOTER_MAJOR_VERSION && 
                            i_minorVersion < ATTRIBUTE_HEADERFOOTER_REMOVE_MINOR_VERSION)
                        {
                            //V5.2.3以前向けのプロパティ画面独自設定項目です。
                            convertTargetAttribute = DtAttribute.FrontCover;
                        }
                        else
                        {
                            convertTargetAttribute = DtAttribute.HeaderFooterMarginAutoResize;
                        }
                        break;
                    // Same split as ReferenceChapterHeaderFooter: below 5.3 the source is
                    // FrontCover.
                    case DtAttribute.ReferenceChapterPageNumberPosition:
                        if (i_majorVersion == COMPLEMENT_HEADER_FOOTER_MAJOR_VERSION && 
                            i_minorVersion < ATTRIBUTE_HEADERFOOTER_REMOVE_MINOR_VERSION)
                        {
                            //V5.2.3以前向けのプロパティ画面独自設定項目です。
                            convertTargetAttribute = DtAttribute.FrontCover;
                        }
                        else
                        {
                            convertTargetAttribute = DtAttribute.HeaderFooterMarginAutoResize;
                        }
                        break;
                    // Both page header/footer attributes take the booklet auto-resize value as
                    // their source.
                    case DtAttribute.PageHeaderFooter:
                        convertTargetAttribute = DtAttribute.HeaderFooterMarginAutoResizeBooklet;
                        break;
                    case DtAttribute.PageHeaderFooterFacing:
                        convertTargetAttribute = DtAttribute.HeaderFooterMarginAutoResizeBooklet;
                        break;
                    // Below 5.3 the source is PageNumberPosition, otherwise
                    // ChapterPageNumberPosition; both are converted to bool by the next method.
                    case DtAttribute.ChapterHeaderFooterBooklet:
                        if (i_majorVersion == COMPLEMENT_HEADER_FOOTER_MAJOR_VERSION && 
                            i_minorVersion < ATTRIBUTE_HEADERFOOTER_REMOVE_MINOR_VERSION)
                        {
                            //V5.2.3以前向けのプロパティ画面独自設定項目です。
                            convertTargetAttribute = DtAttribute.PageNumberPosition;
                        }
                        else
                        {
                            convertTargetAttribute = DtAttribute.ChapterPageNumberPosition;
                        }
                        break;
                    case DtAttribute.ReferenceChapterHeaderFooterBooklet:
                        if (i_majorVersion == COMPLEMENT_HEADER_FOOTER_MAJOR_VERSION && 
                            i_minorVersion < ATTRIBUTE_HEADERFOOTER_REMOVE_MINOR_VERSION)
                        {
                            //V5.2.3以前向けのプロパティ画面独自設定項目です。
                            convertTargetAttribute = DtAttribute.PageNumberPosition;
                        }
                        else
                        {
                            convertTargetAttribute = DtAttribute.ChapterPageNumberPosition;
                        }
                        break;
                    // Both offset-position attributes read BookletManuscriptArrangeOffset, which
                    // is one of the sources converted to bool.
                    case DtAttribute.BookletManuscriptArrangeOffsetPosition:
                        convertTargetAttribute = DtAttribute.BookletManuscriptArrangeOffset;
                        break;
                    case DtAttribute.ReferenceBookletManuscriptArrangeOffsetPosition:
                        convertTargetAttribute = DtAttribute.BookletManuscriptArrangeOffset;
                        break;
                    default:
                        break;
                }

                // The source must be stored in the target; otherwise the attribute stays absent
                // from the complemented settings.
                if (convertTargetAttribute.HasValue && i_targetPrintSettings.IsExistAttribute(convertTargetAttribute.Value))
                {
                    // Writes i_attribute into io_complementedSettings, either converted to bool or
                    // copied as is.
                    convertHeaderFooterSettingsForCurrentVersion(i_attribute, i_targetPrintSettings, io_complementedSettings, convertTargetAttribute.Value);
                }
            }
            catch (System.Exception exp)
            {
                CDtDefines.LOGGER.LogErrorException(exp);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name, 
                    @"Result1 = {0}", io_complementedSettings);
            }        
        }

        /// <summary>
        /// ●ヘッダ/フッタ印刷設定補完（補完対象が章印刷設定の場合）
        /// </summary>
        /// <param name="i_attribute">補完対象属性</param>
        /// <param name="i_targetPrintSettings">補完対象印刷設定</param>
        /// <param name="io_convertSettings">補完後印刷設定</param>
        /// <param name="i_convertTargetAttribute">変換対象属性</param>
        private static void convertHeaderFooterSettingsForCurrentVersion(DtAttribute i_attribute, CDtPrintSettings i_targetPrintSettings, 
            CDtPrintSettings io_convertSettings, DtAttribute i_convertTargetAttribute)
        {
            // Decides from the source attribute whether a conversion to bool is needed.
            bool attributeToBool = false;
            // These three sources are read as DtHeaderFooterCountMode; any other source value is
            // copied unchanged.
            switch (i_convertTargetAttribute)
            {
                case DtAttribute.ChapterPageNumberPosition:
                case DtAttribute.BookletManuscriptArrangeOffset:
                case DtAttribute.PageNumberPosition:
                    attributeToBool = true;
                    break;
                default:
                    break;
            }

            // Converted sources give false for SkipFirstPage and true for any other mode. For
            // example, PageNumberPosition with SkipFirstPage writes false. Other sources, such as
            // FrontCover, are copied as stored.
            if (attributeToBool)
            {
                // The unboxing cast requires the source to be stored as a DtHeaderFooterCountMode;
                // the caller has already checked that it exists.
                DtHeaderFooterCountMode settingValue = (DtHeaderFooterCountMode)i_targetPrintSettings.GetValue(i_convertTargetAttribute);
                if (settingValue == DtHeaderFooterCountMode.SkipFirstPage)
                {
                    io_convertSettings.SetValue(i_attribute, false);
                }
                else
                {
                    io_convertSettings.SetValue(i_attribute, true);
                }
            }
            else
            {
                // ブーリアン型以外からブーリアン型への変換は行わない
                io_convertSettings.SetValue(i_attribute, i_targetPrintSettings.GetValue(i_convertTargetAttribute));
            }
        }
        #endregion
    }
}
