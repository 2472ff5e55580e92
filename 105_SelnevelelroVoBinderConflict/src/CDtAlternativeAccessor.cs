/*
 * Returns the alternative choices for one print attribute by passing the request to one of three
 * helpers, chosen by level: whole document, chapter or page. Each helper is created on the first
 * request for its level from the CDtDefaultSettings given to the constructor, and is reused after
 * that. The document level handles the most attributes, the chapter level eight and the page level
 * three. An attribute that a level does not handle yields null rather than an empty list. Each
 * public call writes start and end log entries, and the end entry is written even when a helper
 * throws.
 */
namespace Selnevel.elroVo.Binder.Conflict {
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using Selnevel.elroVo.Binder.Common;
    using Selnevel.elroVo.Binder.Device;


    /// <summary>
    /// 代替値アクセッサークラス
    /// </summary>
    public class CDtAlternativeAccessor {

        /// <summary>
        /// 文書の属性の代替値対象
        /// </summary>
        private CDtAttributeAlternativeDocument m_alternativeDocument;

        /// <summary>
        /// 章の属性の代替値対象
        /// </summary>
        private CDtAttributeAlternativeChapter m_alternativeChapter;

        /// <summary>
        /// ページの属性の代替値対象
        /// </summary>
        private CDtAttributeAlternativePage m_alternativePage;

        /// <summary>
        /// 保持するDefaultSettings。SelectNode用XMLファイルのパス決め打ちのタメにデバイス情報に依存禁止。
        /// </summary>
        private CDtDefaultSettings m_defaultSettings = null;

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="i_defaultSettings">初期化処理で生成したCDtDefaultSettings</param>
        public CDtAlternativeAccessor(CDtDefaultSettings i_defaultSettings) {
            try {
                // The settings object is logged by value, while the first argument slot holds a
                // fixed type-name string.
                CDtDefines.LOGGER.LogFunctionStart(
                    "CDtAlternativeAccessor() ",
                    "Argument1 = {0} : Argument2 = {1}",
                    "CDtDevice",
                    i_defaultSettings
                );

                // Stored without a null check and handed unchanged to each helper when that helper
                // is first built, so the object given here governs every later lookup on this
                // accessor.
                this.m_defaultSettings = i_defaultSettings;
            }
            finally {
                // In finally so the end entry is logged even if the assignment path throws.
                CDtDefines.LOGGER.LogFunctionEnd("CDtAlternativeAccessor() ");
            }
        }

        /// <summary>
        /// 文書の属性の代替値対象を取得します。
        /// </summary>
        /// <param name="i_attribute">属性ID</param>
        /// <param name="i_documentPrintSettings">文書印刷設定</param>
        /// <param name="i_device">デバイス</param>
        /// <param name="i_printMode">印刷モード</param>
        /// <returns>代替値の一覧</returns>
        public IList<CDtAlternativeItem> GetDocumentAlternative(DtAttribute i_attribute, IDtPrintSettings i_documentPrintSettings, CDtDevice i_device, DtPrintMode i_printMode) {
            // Stays null when no branch below matches, and that null is what the caller receives.
            IList<CDtAlternativeItem> returnValue = null;
            try {
                // Only the attribute and print mode are logged by value; the settings and device
                // appear as fixed type-name strings.
                CDtDefines.LOGGER.LogFunctionStart(
                    "CDtAlternativeAccessor.GetDocumentAlternative ",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}",
                    i_attribute,
                    "CDtPrintSettings",
                    "CDtDevice",
                    i_printMode
                );

                // Created on the first document-level request only; later requests at this level
                // reuse the same helper.
                if (this.m_alternativeDocument == null) {
                    this.m_alternativeDocument = new CDtAttributeAlternativeDocument(this.m_defaultSettings);
                }

                // Short alias passed to every document-level helper method below.
                IDtPrintSettings ds = i_documentPrintSettings;

                // Each branch selects exactly one helper method. The helpers differ in which of
                // device, print mode and settings they take, so the argument lists vary from
                // branch to branch.
                if (i_attribute == DtAttribute.PaperSize) {
                    // Paper size is one of the attributes whose document choices also depend on
                    // the print mode, along with chapter end, print style and binding location.
                    returnValue = this.m_alternativeDocument.GetPaperSizeAlternative(i_device, i_printMode, ds);
                } else if (i_attribute == DtAttribute.PaperOrient) {
                    returnValue = this.m_alternativeDocument.GetPaperOrientAlternative(i_device, ds);
                } else if (i_attribute == DtAttribute.PageLayout) {
                    returnValue = this.m_alternativeDocument.GetPageLayoutAlternative(i_device, ds);
                } else if (i_attribute == DtAttribute.PageLayoutOrder) {
                    returnValue = this.m_alternativeDocument.GetPageLayoutOrderAlternative(i_device, ds);
                } else if (i_attribute == DtAttribute.ScaleAccordingPrintArea) {
                    returnValue = this.m_alternativeDocument.GetManuscriptScalingModeAlternative(i_device, ds);
                } else if (i_attribute == DtAttribute.ChapterEnd) {
                    // Chapter end is the only document branch that takes no device, only the print
                    // mode and settings.
                    returnValue = this.m_alternativeDocument.GetChapterEndAlternative(i_printMode, ds);
                } else if (i_attribute == DtAttribute.ColorMode) {
                    returnValue = this.m_alternativeDocument.GetColorModeAlternative(i_device, ds);
                } else if (i_attribute == DtAttribute.TwoToneColorCombinations) {
                    returnValue = this.m_alternativeDocument.GetTwoToneColorCombinationsAlternative(i_device, ds);
                } else if (i_attribute == DtAttribute.PrintStyle) {
                    returnValue = this.m_alternativeDocument.GetPrintStyleAlternative(i_device, i_printMode, ds);
                } else if (i_attribute == DtAttribute.BindingLocation) {
                    returnValue = this.m_alternativeDocument.GetBindingLocationAlternative(i_device, i_printMode, ds);
                } else if (i_attribute == DtAttribute.Staple) {
                    returnValue = this.m_alternativeDocument.GetStapleAlternative(i_device, ds);
                } else if (i_attribute == DtAttribute.StaplePosition) {
                    returnValue = this.m_alternativeDocument.GetStaplePositionAlternative(i_device, ds);
                } else if (i_attribute == DtAttribute.HolePunch) {
                    returnValue = this.m_alternativeDocument.GetHolePunchAlternative(i_device, ds);
                } else if (i_attribute == DtAttribute.Folding) {
                    returnValue = this.m_alternativeDocument.GetFoldingAlternative(i_device, ds);
                } else if (i_attribute == DtAttribute.FoldPattern) {
                    returnValue = this.m_alternativeDocument.GetFoldPatternAlternative(i_device, ds);
                } else if (i_attribute == DtAttribute.BookletType) {
                    returnValue = this.m_alternativeDocument.GetBookletTypeAlternative(i_device, ds);
                } else if (i_attribute == DtAttribute.BookOpening) {
                    returnValue = this.m_alternativeDocument.GetBookOpeningAlternative(i_device, ds);
                } else if (i_attribute == DtAttribute.PaperSource) {
                    returnValue = this.m_alternativeDocument.GetPaperSourceAlternative(i_device, ds);
                } else if (i_attribute == DtAttribute.FrontCoverSource) {
                    returnValue = this.m_alternativeDocument.GetFrontCoverSourceAlternative(i_device, ds);
                } else if (i_attribute == DtAttribute.InsertedSheetSource) {
                    returnValue = this.m_alternativeDocument.GetInsertedSheetSourceAlternative(i_device, ds);
                } else if (i_attribute == DtAttribute.BackCoverSource) {
                    returnValue = this.m_alternativeDocument.GetBackCoverSourceAlternative(i_device, ds);
                } else if (i_attribute == DtAttribute.TabPaperSource) {
                    returnValue = this.m_alternativeDocument.GetIndexTabSourceAlternative(i_device, ds);
                } else if (i_attribute == DtAttribute.TabPaperType) {
                    // Index tab type depends on the device alone; the settings are not passed.
                    returnValue = this.m_alternativeDocument.GetIndexTabTypeAlternative(i_device);
                } else if (i_attribute == DtAttribute.TabPaperOrder) {
                    returnValue = this.m_alternativeDocument.GetIndexTabOrderAlternative(i_device, ds);
                } else if (i_attribute == DtAttribute.TabPaperFormat) {
                    // Tab paper format takes no arguments at all, so its choices cannot vary with
                    // device, mode or settings.
                    returnValue = this.m_alternativeDocument.GetIndexTabPaperFormatAlternative();
                } else if (i_attribute == DtAttribute.OutputMethod) {
                    // Output method also uses only the device.
                    returnValue = this.m_alternativeDocument.GetOutputMethodAlternative(i_device);
                } else if (i_attribute == DtAttribute.OutputBin) {
                    returnValue = this.m_alternativeDocument.GetOutputBinAlternative(i_device, ds);
                } else if (i_attribute == DtAttribute.FaceUpDown) {
                    returnValue = this.m_alternativeDocument.GetFaceUpDownAlternative(i_device, ds);
                } else if (i_attribute == DtAttribute.ManuscriptArrange) {
                    returnValue = this.m_alternativeDocument.GetManuscriptArrageAlternative(i_device, ds);
                } else if (i_attribute == DtAttribute.Borderline) {
                    // Borderline is the last attribute checked; any attribute not listed above
                    // falls through with returnValue still null.
                    returnValue = this.m_alternativeDocument.GetBorderlineAlternative(i_device, ds);
                }
            }
            finally {
                // The end entry logs a fixed type-name string, not the returned list or its count.
                CDtDefines.LOGGER.LogFunctionEnd(
                    "CDtAlternativeAccessor.GetDocumentAlternative ",
                    "Return = {0}",
                    "IList<CDtAlternativeItem>"
                );
            }

            // Returned after the finally block, so an exception from a helper propagates without a
            // value being returned.
            return returnValue;
        }

        /// <summary>
        /// 章の属性の代替値対象を取得します。
        /// </summary>
        /// <param name="i_attribute">属性ID</param>
        /// <param name="i_documentPrintSettings">文書印刷設定</param>
        /// <param name="i_chapterPrintSettings">章印刷設定</param>
        /// <param name="i_device">デバイス</param>
        /// <param name="i_printMode">印刷モード</param>
        /// <returns>代替値の一覧</returns>
        public IList<CDtAlternativeItem> GetChapterAlternative(
            DtAttribute i_attribute,
            IDtPrintSettings i_documentPrintSettings,
            IDtPrintSettings i_chapterPrintSettings,
            CDtDevice i_device,
            DtPrintMode i_printMode
        ) {
            // Null unless one of the eight chapter-level branches below matches.
            IList<CDtAlternativeItem> returnValue = null;
            try {
                CDtDefines.LOGGER.LogFunctionStart(
                    "CDtAlternativeAccessor.GetChapterAlternative ",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}",
                    i_attribute,
                    "CDtPrintSettings",
                    "CDtPrintSettings",
                    "CDtDevice",
                    i_printMode
                );

                // The chapter helper is created independently of the document helper, so a chapter
                // request does not build the document one.
                if (this.m_alternativeChapter == null) {
                    this.m_alternativeChapter = new CDtAttributeAlternativeChapter(this.m_defaultSettings);
                }

                // dps holds the document-level settings and cps the chapter-level ones; both go to
                // every chapter helper method.
                IDtPrintSettings dps = i_documentPrintSettings;
                IDtPrintSettings cps = i_chapterPrintSettings;

                // Besides paper size, page layout order is the only chapter attribute that also
                // needs the print mode.
                if (i_attribute == DtAttribute.PaperSize) {
                    returnValue = this.m_alternativeChapter.GetPaperSizeAlternative(i_device, i_printMode, dps, cps);
                } else if (i_attribute == DtAttribute.PaperOrient) {
                    returnValue = this.m_alternativeChapter.GetPaperOrientAlternative(i_device, dps, cps);
                } else if (i_attribute == DtAttribute.PageLayout) {
                    returnValue = this.m_alternativeChapter.GetPageLayoutAlternative(i_device, dps, cps);
                } else if (i_attribute == DtAttribute.PageLayoutOrder) {
                    returnValue = this.m_alternativeChapter.GetPageLayoutOrderAlternative(i_device, i_printMode, dps, cps);
                } else if (i_attribute == DtAttribute.ColorMode) {
                    returnValue = this.m_alternativeChapter.GetColorModeAlternative(i_device, dps, cps);
                } else if (i_attribute == DtAttribute.PaperSource) {
                    returnValue = this.m_alternativeChapter.GetPaperSourceAlternative(i_device, dps, cps);
                } else if (i_attribute == DtAttribute.ManuscriptArrange) {                   
                    returnValue = this.m_alternativeChapter.GetManuscriptArrageAlternative(i_device, dps, cps);
                } else if (i_attribute == DtAttribute.Borderline) {                   
                    // Any attribute outside these eight, for example Staple, leaves the result
                    // null at chapter level.
                    returnValue = this.m_alternativeChapter.GetBorderlineAlternative(i_device, dps, cps);
                }
            }
            finally {
                // Logs only a type-name string, as the document method does.
                CDtDefines.LOGGER.LogFunctionEnd(
                    "CDtAlternativeAccessor.GetChapterAlternative ",
                    "Return = {0}",
                    "IList<CDtAlternativeItem>"
                );
            }

            return returnValue;
        }

        /// <summary>
        /// ページの属性の代替値対象を取得します。
        /// </summary>
        /// <param name="i_attribute">属性ID</param>
        /// <param name="i_documentPrintSettings">文書印刷設定</param>
        /// <param name="i_pagePrintSettings">ページ印刷設定</param>
        /// <param name="i_device">デバイス</param>
        /// <param name="i_printMode">印刷モード</param>
        /// <returns>代替値の一覧</returns>
        public IList<CDtAlternativeItem> GetPageAlternative(
            DtAttribute i_attribute,
            IDtPrintSettings i_documentPrintSettings,
            IDtPrintSettings i_pagePrintSettings,
            CDtDevice i_device,
            DtPrintMode i_printMode
        ) {
            // Null unless the attribute is one of the three handled at page level.
            IList<CDtAlternativeItem> returnValue = null;
            try {
                CDtDefines.LOGGER.LogFunctionStart(
                    "CDtAlternativeAccessor.GetPageAlternative ",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}",
                    i_attribute,
                    "CDtPrintSettings",
                    "CDtPrintSettings",
                    "CDtDevice",
                    i_printMode
                );

                // Built on the first page-level request, from the same stored default settings as
                // the other helpers.
                if (this.m_alternativePage == null) {
                    this.m_alternativePage = new CDtAttributeAlternativePage(this.m_defaultSettings);
                }

                IDtPrintSettings dps = i_documentPrintSettings;
                // cps here holds the page-level settings passed in as i_pagePrintSettings.
                IDtPrintSettings cps = i_pagePrintSettings;

                // Only color mode, paper source and manuscript arrangement have page-level
                // choices; even paper size returns null here.
                if (i_attribute == DtAttribute.ColorMode) {
                    returnValue = this.m_alternativePage.GetColorModeAlternative(i_device, dps, cps);
                } else if (i_attribute == DtAttribute.PaperSource) {
                    returnValue = this.m_alternativePage.GetPaperSourceAlternative(i_device, dps, cps);
                } else if (i_attribute == DtAttribute.ManuscriptArrange) {                    
                    returnValue = this.m_alternativePage.GetManuscriptArrageAlternative(i_device, dps, cps);
                }
            }
            finally {
                // Written in finally, so the end entry appears whether or not the helper threw.
                CDtDefines.LOGGER.LogFunctionEnd(
                    "CDtAlternativeAccessor.GetPageAlternative ",
                    "Return = {0}",
                    "IList<CDtAlternativeItem>"
                );
            }

            // May be null, as explained above; callers must tell null apart from an empty list.
            return returnValue;
        }

        /// <summary>
        /// 文字列型に変換
        /// </summary>
        [SuppressMessage( "Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId="1", Justification="外部仕様" )]
        [SuppressMessage( "Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "1.0.0 ライブラリ／アプリ統合" )]
        public override string ToString() {
            // Reports only the type name via object.ToString; no field, helper or cached state is
            // included.
            return string.Format( CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
        }

    }

}
