/*
 * Converts a CDtPrintSettings object to and from an XML layout in which every setting becomes a
 * PrintSetting element with Attribute, DtAttribute, Type and Value children. On the write side,
 * ToXmlFile and ToXmlText both go through ToXmlTextOnNamespace. That method asks the nested
 * CDtConverUtility.ToPrintSettingElements to flatten the settings into CDtPrintSettingElement
 * rows: simple values through a static type table, composite values through per-attribute convert*
 * helpers. On the read side, FromXmlFile hands the PrintSettings node's outer XML to FromXmlText,
 * which lifts the rows out of the child elements and passes them to
 * CDtConverUtility.ToPrintSettings. That method parses single values by their recorded type name,
 * and gathers the rows of the printable areas, header/footer and tab print settings to rebuild
 * each as one object after all other values are set. The xmlns:x declaration is written on the
 * root, stripped again by ToXmlText and put back by ToXmlFile.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Xml;
using System.Windows;

using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.Common.FontManager;

namespace Selnevel.elroVo.Binder
{
    /// <summary>
    ///     <para>DtPrintSettings をXMLファイル、XMLテキストに変換するクラスです。</para>
    /// </summary>
    public static class CDtPrintSettingsConverter
    {
        #region Constants
        
        /// <summary>
        /// Element names of the XML layout: a PrintSettings or DifferentSettings root holding
        /// PrintSetting rows, each with Attribute, DtAttribute, Type and Value children.
        /// FromXmlText matches child elements against these exact names, so renaming one makes rows
        /// in existing files lose that field when they are loaded.
        /// </summary>
        private const string TAG_PRINTSETTINGS = "PrintSettings";
        private const string TAG_DIFFERENTSETTINGS = "DifferentSettings";
        private const string TAG_PRINTSETTING = "PrintSetting";
        private const string TAG_ATTRIBUTE = "Attribute";
        private const string TAG_DTATTRIBUTE = "DtAttribute";
        private const string TAG_TYPE = "Type";
        private const string TAG_VALUE = "Value";
        /// <summary>
        /// UID, XMLNS_PREFIX, X_LOCALNAME and XAML_SCHEMA are the pieces the writer combines into
        /// the xmlns:x declaration on the root and the x:Uid attribute on each Value element.
        /// ToXmlText and ToXmlFile rebuild the same declaration text from them when stripping and
        /// restoring it, so all three places must produce identical text for the string
        /// replacements to match.
        /// </summary>
        private const string UID = "Uid";
        private const string XMLNS_PREFIX = "xmlns";
        private const string X_LOCALNAME = "x";
        private const string XAML_SCHEMA = "http://schemas.microsoft.com/winfx/2006/xaml";

        /// <summary>
        /// Qualified attribute name looked up on Value elements when reading. It is matched by its
        /// literal x:Uid form, so the prefix in the file has to be x for a localization key to be
        /// found.
        /// </summary>
        private const string ATTRIBUTE_UID = "x:Uid";
        /// <summary>
        /// Key texts written into each row's Attribute element. For simple settings they come from
        /// the type table in ToPrintSettingElements; for composite settings the convert* helpers
        /// write them and the to* readers switch on the same constants. Each text is therefore a
        /// stored key that existing files depend on, and changing one makes those rows unreadable
        /// by key.
        /// </summary>
        private const string ATTRIBUTE_PAPER_SIZE = "PaperSize";
        private const string ATTRIBUTE_PAPER_WIDTH = "PaperWidth";
        private const string ATTRIBUTE_PAPER_HEIGHT = "PaperHeight";
        private const string ATTRIBUTE_PAPER_ORIENT = "PaperOrient";
        private const string ATTRIBUTE_PAGELAYOUT = "PageLayout";
        private const string ATTRIBUTE_PAGELAYOUT_ORDER = "PageLayoutOrder";
        private const string ATTRIBUTE_PAGELAYOUT_ROWS = "PageLayoutRows";
        private const string ATTRIBUTE_PAGELAYOUT_COLUMNS = "PageLayoutColumns";
        private const string ATTRIBUTE_ISFITPRINTABLEAREA = "IsFitPrintableArea";
        /// <summary>
        /// These four printable-area keys are shared by PrintableArea and LargePrintableArea rows;
        /// the reader tells the two groups apart by the DtAttribute element, not by these texts.
        /// </summary>
        private const string ATTRIBUTE_PRINTABLEAREA_X = "PrintableAreaX";
        private const string ATTRIBUTE_PRINTABLEAREA_Y = "PrintableAreaY";
        private const string ATTRIBUTE_PRINTABLEAREA_WIDTH = "PrintableAreaWidth";
        private const string ATTRIBUTE_PRINTABLEAREA_HEIGHT = "PrintableAreaHeight";
        private const string ATTRIBUTE_CHAPTEREND = "ChapterEnd";
        private const string ATTRIBUTE_PRINTSTYLE = "PrintStyle";
        private const string ATTRIBUTE_BINDINGLOCATION = "BindingLocation";
        private const string ATTRIBUTE_BOOKOPENING = "BookOpening";
        private const string ATTRIBUTE_BOOKLETTYPE = "BookletType";
        private const string ATTRIBUTE_STAPLE = "Staple";
        private const string ATTRIBUTE_STAPLEPOSITION = "StaplePosition";
        private const string ATTRIBUTE_HOLEPUNCH = "HolePunch";
        private const string ATTRIBUTE_HOLEPUNCHNUMBER = "HolePunchNumber";
        private const string ATTRIBUTE_COLORMODE = "ColorMode";
        private const string ATTRIBUTE_TWOTONECOLORCOMBINATIONS = "TwoToneColorCombinations";
        private const string ATTRIBUTE_PAPER_SOURCE = "PaperSource";
        private const string ATTRIBUTE_FRONTCOVER = "FrontCover";
        private const string ATTRIBUTE_FRONTCOVER_SOURCE = "FrontCoverSource";
        private const string ATTRIBUTE_BACKCOVER = "BackCover";
        private const string ATTRIBUTE_BACKCOVER_SOURCE = "BackCoverSource";
        private const string ATTRIBUTE_INSERTEDSHEET = "InsertedSheet";
        private const string ATTRIBUTE_INSERTEDSHEET_SOURCE = "InsertedSheetSource";
        private const string ATTRIBUTE_TABPAPER = "TabPaper";
        private const string ATTRIBUTE_TABPAPER_SOURCE = "TabPaperSource";
        private const string ATTRIBUTE_TABPAPER_FORMAT = "TabPaperFormat";
        private const string ATTRIBUTE_TABPAPER_ORDER = "TabPaperOrder";
        private const string ATTRIBUTE_TABPAPER_TYPE = "TabPaperType";
        private const string ATTRIBUTE_ISPRINT_TAB = "IsPrintTab";
        private const string ATTRIBUTE_TABPRINT_FONTNAME = "TabPrintFontName";
        private const string ATTRIBUTE_TABPRINT_FONTSIZE = "TabPrintFontSize";
        private const string ATTRIBUTE_TABPRINT_FONTCOLOR_R = "TabPrintFontColorR";
        private const string ATTRIBUTE_TABPRINT_FONTCOLOR_G = "TabPrintFontColorG";
        private const string ATTRIBUTE_TABPRINT_FONTCOLOR_B = "TabPrintFontColorB";
        private const string ATTRIBUTE_TABPRINT_ALIGNMENT = "TabPrintAlignment";
        private const string ATTRIBUTE_TAB_CUSTOM_SETTINGS = "TabCustomSettings";
        private const string ATTRIBUTE_ISPRINT_HEADERFOOTER = "IsPrintHeaderFooter";
        private const string ATTRIBUTE_HEADERFOOTER_PAGENUMBER_POSITION = "HeaderFooterPageNumberPosition";
        private const string ATTRIBUTE_HEADERFOOTER_CHAPTERNAME_POSITION = "HeaderFooterChapterNamePosition";
        /// <summary>
        /// The stored text of this key is HeaderFooterDocumentPosition; the writer and the reader
        /// both use this constant, so only the text itself matters for file compatibility.
        /// </summary>
        private const string ATTRIBUTE_HEADERFOOTER_DOCUMENTNAME_POSITION = "HeaderFooterDocumentPosition";
        private const string ATTRIBUTE_HEADERFOOTER_FREETEXT_POSITION = "HeaderFooterFreeTextPosition";
        private const string ATTRIBUTE_HEADERFOOTER_FONTNAME = "HeaderFooterFontName";
        private const string ATTRIBUTE_HEADERFOOTER_FONTSIZE = "HeaderFooterFontSize";
        private const string ATTRIBUTE_HEADERFOOTER_FONTCOLOR_R = "HeaderFooterFontColorR";
        private const string ATTRIBUTE_HEADERFOOTER_FONTCOLOR_G = "HeaderFooterFontColorG";
        private const string ATTRIBUTE_HEADERFOOTER_FONTCOLOR_B = "HeaderFooterFontColorB";
        private const string ATTRIBUTE_HEADERFOOTER_ISREVERSE_LEFTRIGHT = "HeaderFooterIsReverseLeftRightPosition";
        private const string ATTRIBUTE_HEADERFOOTER_PAGENUMBER_FORMAT = "HeaderFooterPageNumberFormat";
        private const string ATTRIBUTE_HEADERFOOTER_FREETEXT = "HeaderFooterFreeText";
        private const string ATTRIBUTE_HEADERFOOTER_COUNTMODE = "HeaderFooterCountMode";
        private const string ATTRIBUTE_BOOKLETMANUSCRIPTADJUSTMENT = "BookletManuscriptAdjustment";
        private const string ATTRIBUTE_BOOKLETPRINTMETHOD = "BookletPrintMethod";
        private const string ATTRIBUTE_BOOKLETSHEETSPERSET = "BookletSheetsPerSet";
        private const string ATTRIBUTE_BINDINGMARGINWIDTH = "BindingMarginWidth";
        private const string ATTRIBUTE_MANUSCRIPTADJUSTMENT = "ManuscriptAdjustment";
        private const string ATTRIBUTE_FRONTCOVERPRINTMODE = "FrontCoverPrintMode";
        private const string ATTRIBUTE_BACKCOVERPRINTMODE = "BackCoverPrintMode";
        private const string ATTRIBUTE_INSERTEDSHEETPRINTMODE = "InsertedSheetPrintMode";
        private const string ATTRIBUTE_LARGEPAPER_WIDTH = "LargePaperWidth";
        private const string ATTRIBUTE_LARGEPAPER_HEIGHT = "LargePaperHeight";
        private const string ATTRIBUTE_STAMP = "Stamp";
        private const string ATTRIBUTE_STAMP_SETTINGS = "StampSettings";
        private const string ATTRIBUTE_SECURITY_PRINT = "SecurityPrint";
        private const string ATTRIBUTE_OUTPUT_METHOD = "OutputMethod";
        private const string ATTRIBUTE_OUTPUT_OFFSET = "OutputOffset";
        private const string ATTRIBUTE_OUTPUT_ROTATE = "OutputRotate";
        private const string ATTRIBUTE_NUMBER_OF_COPIES_FOR_OFFSET = "NumberOfCopiesForOffset";
        private const string ATTRIBUTE_OUTPUT_BIN = "OutputBin";
        private const string ATTRIBUTE_FACE_UP_DOWN = "FaceUpDown";
        private const string ATTRIBUTE_HEADERFOOTER_LAYOUTED_PAGE = "HeaderFooterLayoutedPage";
        private const string ATTRIBUTE_HEADERFOOTER_LAYOUTED_PAGE_SETTINGS = "HeaderFooterLayoutedPageSettings";
        private const string ATTRIBUTE_HEADERFOOTER_LAYOUTED_PAGE_COUNT_MODE = "HeaderFooterLayoutedPageCountMode";
        private const string ATTRIBUTE_HEADERFOOTER_DOCUMENT_PAGE = "HeaderFooterDocumentPage";
        private const string ATTRIBUTE_HEADERFOOTER_DOCUMENT_PAGE_SETTINGS = "HeaderFooterDocumentPageSettings";
        private const string ATTRIBUTE_HEADERFOOTER_DOCUMENT_PAGE_COUNT_MODE = "HeaderFooterDocumentPageCountMode";
        private const string ATTRIBUTE_HEADERFOOTER_CUSTOMSETTINGS = "HeaderFooterCustomSettings";
        private const string ATTRIBUTE_PAPER_ORDER_SELECTION = "DecoretionPaperOrder";
        private const string ATTRIBUTE_FOLDING = "Folding";
        private const string ATTRIBUTE_FOLDING_PATTERN = "FoldPattern";
        private const string ATTRIBUTE_SCALE_ACCORDING_PRINT_AREA = "ScaleAccordingPrintArea";
        private const string ATTRIBUTE_PRINT_AREA_TYPE = "PrintAreaType";
        private const string ATTRIBUTE_MARGIN_AREA = "MarginArea";
        private const string ATTRIBUTE_MANUSCRIPT_SCALE_RATE = "ManuscriptScaleRate";
        private const string ATTRIBUTE_MANUSCRIPT_ARRANGE = "ManuscriptArrange";
        private const string ATTRIBUTE_MANUSCRIPT_ARRANGE_OFFSET = "ManuscriptArrangeOffset";
        private const string ATTRIBUTE_BORDERLINE = "Borderline";
        private const string ATTRIBUTE_PRINT_FIRST_PAGE = "PrintFirstPage";
        private const string ATTRIBUTE_PRINT_LAST_PAGE = "PrintLastPage";
        private const string ATTRIBUTE_IS_HEADER_LAYOUTED_PAGE = "IsHeaderLayoutedPage";
        private const string ATTRIBUTE_IS_FOOTER_LAYOUTED_PAGE = "IsFooterLayoutedPage";
        private const string ATTRIBUTE_IS_HEADER_DOCUMENT_PAGE = "IsHeaderDocumentPage";
        private const string ATTRIBUTE_IS_FOOTER_DOCUMENT_PAGE = "IsFooterDocumentPage";
        private const string ATTRIBUTE_IS_HEADER_LAYOUTED_PAGE_COUNT = "IsHeaderLayoutedPageCount";
        private const string ATTRIBUTE_IS_FOOTER_LAYOUTED_PAGE_COUNT = "IsFooterLayoutedPageCount";
        private const string ATTRIBUTE_IS_HEADER_DOCUMENT_PAGE_COUNT = "IsHeaderDocumentPageCount";
        private const string ATTRIBUTE_IS_FOOTER_DOCUMENT_PAGE_COUNT = "IsFooterDocumentPageCount";
        private const string ATTRIBUTE_IS_HEADER_LAYOUTED_PAGE_CHAPTER_COUNT = "IsHeaderLayoutedPageChapterPageCount";
        private const string ATTRIBUTE_IS_FOOTER_LAYOUTED_PAGE_CHAPTER_PAGE_COUNT = "IsFooterLayoutedPageChapterPageCount";
        private const string ATTRIBUTE_IS_HEADER_DOCUMENT_PAGE_CHAPTER_PAGE_COUNT = "IsHeaderDocumentPageChapterPageCount";
        private const string ATTRIBUTE_IS_FOOTER_DOCUMENT_PAGE_CHAPTER_PAGE_COUNT = "IsFooterDocumentPageChapterPageCount";
        private const string ATTRIBUTE_IS_MANUSCRIPT_ZOOM = "IsManuscriptZoom";
        #endregion

        #region Constructors
        /// <summary>
        ///     <para>静的ユーティリティクラスを生成します。</para>
        /// </summary>
        static CDtPrintSettingsConverter()
        {
            // The static constructor runs once, before any static member of the class is first
            // used. The finally block writes the end log entry even if AddGlossary throws.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                // EXCEL定義書で日本語または英語のみが表示されてしまう現象に対応するため、静的コンストラクタを呼び出します。
                CDtLocalizeHelper.AddGlossary();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion

        #region Methods
        /// <summary>
        ///     <para>印刷設定をXMLファイルに変換します。</para>
        /// </summary>
        /// <param name="i_printSettings">印刷設定オブジェクト</param>
        /// <param name="i_filePath">XMLファイルの格納先パス</param>
        public static void ToXmlFile(CDtPrintSettings i_printSettings, string i_filePath)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", new object[] { i_printSettings, i_filePath });
                
                // A null settings object is logged and thrown as ArgumentNullException before any
                // file is opened, so no empty file is created.
                if (i_printSettings == null)
                {
                    var ex = new System.ArgumentNullException("i_printSettings");
                    CDtDefines.LOGGER.LogError(ex.Message);
                    throw ex;
                }
                // An empty path is treated like null and reported with the same
                // ArgumentNullException type, not as a plain ArgumentException.
                if (string.IsNullOrEmpty(i_filePath))
                {
                    var ex = new System.ArgumentNullException("i_filePath");
                    CDtDefines.LOGGER.LogError(ex.Message);
                    throw ex;
                }

                // These settings shape the declaration written here; the body arrives as prebuilt
                // text from ToXmlText, whose own writer already applied indentation.
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.ConformanceLevel = ConformanceLevel.Auto;
                settings.Encoding = System.Text.Encoding.UTF8;
                settings.Indent = true;

                // XmlWriter.Create with a path creates or overwrites the file. The using block
                // disposes the writer, which flushes and closes the file even when an exception
                // leaves the block.
                using (XmlWriter writer = XmlWriter.Create(i_filePath, settings))
                {
                    // Writes the XML declaration ahead of the body, which is added afterwards as a
                    // single block of raw text rather than element by element.
                    writer.WriteStartDocument();

                    // The type is always Normal here, so the root that ToXmlText produces is
                    // PrintSettings. With the namespace declaration already removed by ToXmlText,
                    // its start tag is exactly <PrintSettings>, which is what the replacement
                    // below looks for.
                    string xml = ToXmlText(i_printSettings, DtPrintSettingsType.Normal);

                    // XamlWriter.Save() と同じように、ルートにデフォルト名前空間を定義させるように修正
                    string source = string.Format(CultureInfo.InvariantCulture, "<{0}>", TAG_PRINTSETTINGS);
                    string replace = string.Format(CultureInfo.InvariantCulture, "<{0} {1}:{2}=\"{3}\">", TAG_PRINTSETTINGS, XMLNS_PREFIX, X_LOCALNAME, XAML_SCHEMA);
                    // Puts the xmlns:x declaration back on the root, so the x:Uid attributes that
                    // every Value element carries have a declared prefix in the saved file.
                    // FromXmlFile later loads that file with XmlDocument, which needs the prefix
                    // declared.
                    xml = xml.Replace(source, replace);

                    // WriteRaw copies the text unchanged after the declaration. Nothing here
                    // escapes or checks it again, so the body must already be well-formed XML.
                    writer.WriteRaw(xml);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        ///     <para>印刷設定をXMLテキストに変換します。</para>
        /// </summary>
        /// <param name="i_printSettings">印刷設定オブジェクト</param>
        /// <returns>XMLテキスト</returns>
        public static string ToXmlText(CDtPrintSettings i_printSettings, DtPrintSettingsType i_printSettingsType)
        {
            // Starts as empty, so an empty string is returned when the inner conversion yields
            // nothing. In that case the removal step below is skipped.
            string _xmlText = string.Empty;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", new object[] { i_printSettings, i_printSettingsType });

                // Builds the full text with the namespace declaration first and then strips it.
                // Both public text methods thus share one writer path and differ only in this
                // removal.
                _xmlText = ToXmlTextOnNamespace(i_printSettings, i_printSettingsType);
                if (!string.IsNullOrEmpty(_xmlText))
                {
                    // ToXml() 用のXML変換文字列から名前空間情報のみを取り除く
                    string nameSpace = string.Format(CultureInfo.InvariantCulture, " {0}:{1}=\"{2}\"", XMLNS_PREFIX, X_LOCALNAME, XAML_SCHEMA);
                    // Removes the exact text of the declaration, leading space included, so that
                    // <PrintSettings xmlns:x="…"> becomes <PrintSettings>. The x:Uid attributes on
                    // the Value elements keep their prefix, so a consumer of this text needs the
                    // declaration added back, as ToXmlFile does.
                    _xmlText = _xmlText.ToString().Replace(nameSpace, string.Empty);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
            return _xmlText;
        }

        /// <summary>
        ///     <para>印刷設定をXMLテキストに変換します。</para>
        ///     <para>戻り値が名前空間付き文字列として取得できます。</para>
        /// </summary>
        /// <param name="i_printSettings">印刷設定オブジェクト</param>
        /// <returns>XMLテキスト</returns>
        public static string ToXmlTextOnNamespace(CDtPrintSettings i_printSettings, DtPrintSettingsType i_printSettingsType)
        {
        	var _xmlText = string.Empty;
            try
            {
                
                // The start entry logs the literal parameter name only; the separate information
                // entry that follows passes the settings object itself to the logger.
                CDtDefines.LOGGER.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", new object[] { "i_printSettings", i_printSettingsType });
                CDtDefines.LOGGER.LogInformation(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + " : Argument1 = {0} : Argument2 = {1}", new object[] { i_printSettings, i_printSettingsType });

                // Only null settings are rejected. The i_printSettingsType argument is not
                // checked, and any value other than Difference produces a PrintSettings root.
                if (i_printSettings == null)
                {
                    var ex = new System.ArgumentNullException("i_printSettings");
                    CDtDefines.LOGGER.LogError(ex.Message);
                    throw ex;
                }

                // The text accumulates in an in-memory StringBuilder. It is read out only after
                // Flush, once the writer has passed on everything it buffered.
                System.Text.StringBuilder xml1 = new System.Text.StringBuilder();

                System.Xml.XmlWriterSettings settings = new XmlWriterSettings();
                settings.ConformanceLevel = ConformanceLevel.Auto;
                settings.Encoding = System.Text.Encoding.UTF8;
                settings.Indent = true;

                using (XmlWriter writer = XmlWriter.Create(xml1, settings))
                {
                    // Difference output gets the DifferentSettings root. FromXmlFile only selects
                    // a PrintSettings node, while FromXmlText takes whichever element comes first,
                    // so difference text can only be read back through FromXmlText.
                    if (i_printSettingsType == DtPrintSettingsType.Difference)
                    {
                        // 差分印刷設定情報を出力する場合
                        writer.WriteStartElement(TAG_DIFFERENTSETTINGS);
                    }
                    else
                    {
                        // 上記以外の場合は印刷設定情報を出力する
                        writer.WriteStartElement(TAG_PRINTSETTINGS);
                    }
                    // Declares prefix x for the XAML schema namespace once on the root. The x:Uid
                    // attribute written on each Value element below is resolved against this
                    // declaration instead of repeating it on every element.
                    writer.WriteAttributeString(XMLNS_PREFIX, X_LOCALNAME, null, XAML_SCHEMA);

                    // Rows arrive in the order ToPrintSettingElements produces them, which follows
                    // DtAttribute value order, and each row becomes one PrintSetting element.
                    foreach (var printSettingElement in CDtConverUtility.ToPrintSettingElements(i_printSettings))
                    {
                        writer.WriteStartElement(TAG_PRINTSETTING);

                        // Attribute, DtAttribute and Type are written as escaped text elements,
                        // and the reader takes them back with InnerText, so any characters they
                        // contain round-trip unchanged.
                        writer.WriteElementString(TAG_ATTRIBUTE, printSettingElement.Attribute);
                        writer.WriteElementString(TAG_DTATTRIBUTE, printSettingElement.DtAttribute);
                        writer.WriteElementString(TAG_TYPE, printSettingElement.Type);

                        writer.WriteStartElement(TAG_VALUE);
                        // Every row built in this class carries an empty ValueUID, so each Value
                        // element gets x:Uid="". The reader only looks up a localized resource
                        // when this attribute is non-empty.
                        writer.WriteAttributeString(X_LOCALNAME, UID, null, printSettingElement.ValueUID);

                        // Raw rows hold serialized XML from CDtXmlSerializer.ToXml. Writing them
                        // unescaped makes the fragment a child element of Value, and that child
                        // element is what FromXmlText uses to tell a composite value from plain
                        // text.
                        if (printSettingElement.IsRawValue)
                        {
                            // PrintSettingElement.Value がXml文字列の場合、
                            // XmlWriter.WriteValue() が使用できず、%amp; が空白に置き換える現象に対応します。
                            writer.WriteRaw(printSettingElement.Value);
                        }
                        else
                        {
                            // WriteValue escapes characters such as < and &, so a plain value
                            // never creates child nodes and is read back as a single text node.
                            writer.WriteValue(printSettingElement.Value);
                        }

                        writer.WriteEndElement();   // TAG_VALUE

                        writer.WriteEndElement();   // TAG_PRINTSETTING
                    }

                    // Closes the root element. Flush then pushes the buffered output into the
                    // StringBuilder, which has to happen before the builder is read while the
                    // writer is still open inside the using block.
                    writer.WriteEndElement();   // TAG_PRINTSETTINGS
                    writer.Flush();

                    _xmlText = xml1.ToString();
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
            return _xmlText;
        }

        /// <summary>
        ///     <para>印刷設定XMLファイルを読み込みます。</para>
        /// </summary>
        /// <param name="i_filePath">XMLファイルの格納先パス</param>
        /// <returns>印刷設定オブジェクト</returns>
        public static CDtPrintSettings FromXmlFile(string i_filePath)
        {
            CDtPrintSettings printSettings = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", new object[] { "String" });
                
                // Only the path is validated here. A missing file or malformed XML surfaces from
                // XmlDocument.Load as its own exception, after the finally block has logged the
                // end of the call.
                if (string.IsNullOrEmpty(i_filePath))
                {
                    var ex = new System.ArgumentNullException("i_filePath");
                    CDtDefines.LOGGER.LogError(ex.Message);
                    throw ex;
                }

                XmlDocument _document = new XmlDocument();
                _document.Load(i_filePath);

                // SelectSingleNode with a bare name matches the document element only when it is
                // named PrintSettings; a file with a DifferentSettings root yields no node here.
                XmlNode _node = _document.SelectSingleNode(TAG_PRINTSETTINGS);
                // Passing OuterXml means FromXmlText receives text that starts with the root
                // element itself, without the file's XML declaration, so its FirstChild is the
                // root. Localization is switched on, so any non-empty x:Uid values are resolved
                // through application resources.
                printSettings = FromXmlText(_node.OuterXml, true);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", new object[] { "CDtPrintSettings" });
            }
            return printSettings;
        }

        /// <summary>
        ///     <para>印刷設定XMLテキストを読み込みます。</para>
        /// </summary>
        /// <param name="i_xmlText">XMLテキスト</param>
        /// <param name="i_isLocalize">ローカライズ処理の実施の有無</param>
        /// <returns>印刷設定オブジェクト</returns>
        public static CDtPrintSettings FromXmlText(string i_xmlText, bool i_isLocalize)
        {
            CDtPrintSettings printSettings = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", new object[] { "String", i_isLocalize });
                
                if (string.IsNullOrEmpty(i_xmlText))
                {
                    var ex = new System.ArgumentNullException("i_xmlText");
                    CDtDefines.LOGGER.LogError(ex.Message);
                    throw ex;
                }

                List<CDtPrintSettingElement> printSettingElements = new List<CDtPrintSettingElement>();

                XmlDocument document = new XmlDocument();
                // LoadXml parses the whole text at once and throws XmlException on malformed input
                // before any row is built.
                document.LoadXml(i_xmlText);

                // FirstChild is taken as the root, so the text must begin with the root element,
                // not with a declaration or a comment. Every child of that root, whatever its
                // name, is read as one row.
                foreach (XmlNode printSettingElementNode in document.FirstChild.ChildNodes)
                {
                    // A fresh row starts with empty strings, so a PrintSetting that lacks one of
                    // its children keeps an empty value for that field. An empty DtAttribute later
                    // fails Enum.IsDefined in ToPrintSettings, and the row is dropped there.
                    CDtPrintSettingElement printSettingElement = new CDtPrintSettingElement();

                    // Children are matched by exact name. Unknown children are ignored, and if a
                    // child name repeats, the later one overwrites the earlier one.
                    foreach (XmlNode node in printSettingElementNode.ChildNodes)
                    {
                        if (node.Name == TAG_ATTRIBUTE)
                        {
                            printSettingElement.Attribute = node.InnerText;
                        }
                        else if (node.Name == TAG_DTATTRIBUTE)
                        {
                            printSettingElement.DtAttribute = node.InnerText;
                        }
                        else if (node.Name == TAG_TYPE)
                        {
                            printSettingElement.Type = node.InnerText;
                        }
                        else if (node.Name == TAG_VALUE)
                        {
                            // A Value with no children, meaning an empty string, or one that
                            // starts with text holds a simple value. A Value whose first child is
                            // an element was written raw, and its markup is kept as InnerXml in
                            // the else branch.
                            if (node.FirstChild == null || node.FirstChild.NodeType == XmlNodeType.Text)
                            {
                                // Looked up by the qualified name x:Uid; it is null when the Value
                                // element has no such attribute.
                                XmlAttribute xmlAttribute = node.Attributes[ATTRIBUTE_UID];

                                // The text is replaced only when localization is requested and the
                                // Uid is non-empty; files written by this class carry empty Uids,
                                // so they take the InnerText branch. FindResource throws when no
                                // resource has that key, and the as cast yields null for a
                                // resource that is not a string.
                                if (i_isLocalize && xmlAttribute != null && !string.IsNullOrEmpty(xmlAttribute.Value))
                                {
                                    // x:Uid からリソースを参照する
                                    printSettingElement.Value = Application.Current.FindResource(xmlAttribute.Value) as string;
                                }
                                else
                                {
                                    // プロパティが文字列型の場合
                                    printSettingElement.Value = node.InnerText;
                                }
                            }
                            else
                            {
                                // プロパティが複合型の場合
                                printSettingElement.Value = node.InnerXml;
                            }
                        }
                    }

                    // Rows are collected in document order, which is the order ToPrintSettings
                    // applies them in.
                    printSettingElements.Add(printSettingElement);
                }

                // All type conversion and validation happens in ToPrintSettings; this method only
                // lifts strings out of the XML.
                printSettings = CDtConverUtility.ToPrintSettings(printSettingElements);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", new object[] { "CDtPrintSettings" });
            }
            return printSettings;
        }
        #endregion

        #region Private Class
        /// <summary>
        /// One flattened setting. Attribute is the stored key text, DtAttribute the enum member
        /// name that groups rows, Type the assembly-qualified type name used to parse Value, and
        /// IsRawValue tells the writer to emit Value as markup. Composite settings produce several
        /// rows that share one DtAttribute.
        /// </summary>
        private class CDtPrintSettingElement
        {
            #region Constructors
            /// <summary>
            /// Used by FromXmlText, which fills the fields one child element at a time. All strings
            /// start empty rather than null, so a missing child never leaves a null field.
            /// </summary>
            public CDtPrintSettingElement()
            {
                Attribute = string.Empty;
                DtAttribute = string.Empty;
                Type = string.Empty;
                Value = string.Empty;
                ValueUID = string.Empty;

                IsRawValue = false;
            }

            /// <summary>
            /// Used on the write side. IsRawValue starts false, and callers holding serialized XML
            /// set it afterwards; the start log shows the literal String in place of the value.
            /// </summary>
            public CDtPrintSettingElement(string i_attribute, string i_dtAttribute, string i_type, string i_value, string i_valueUID)
            {
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}", new object[] { i_attribute, i_dtAttribute, i_type, "String", i_valueUID });
                    
                    Attribute = i_attribute;
                    DtAttribute = i_dtAttribute;
                    Type = i_type;
                    Value = i_value;
                    ValueUID = i_valueUID;

                    IsRawValue = false;
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                }
            }
            #endregion

            #region Method Overrides
            /// <summary>
            /// One-line dump of every field, formatted with the current culture.
            /// </summary>
            public override string ToString()
            {
                return string.Format(CultureInfo.CurrentCulture, "Attribute: {0} DtAttribute: {1} Type: {2} Value: {3} ValueUID: {4} IsRawValue: {5}", new object[] { Attribute, DtAttribute, Type, Value, ValueUID, IsRawValue });
            }
            #endregion

            #region Properties
            public string Attribute { get; set; }
            public string DtAttribute { get; set; }
            public string Type { get; set; }
            public string Value { get; set; }
            public string ValueUID { get; set; }

            /// <summary>
            ///     <para>valueタグが生文字(<)なしのXml文字列の有無を取得または設定します。</para>
            ///     <para>値が <see cref="true"/> の場合は値(Value)はXml文字列であることを表し、</para>
            ///     <para>値が <see cref="false"/> の場合は値(Value)は文字列であることを表します。</para>
            /// </summary>
            public bool IsRawValue { get; set; }
            #endregion
        }

        /// <summary>
        /// Holds the two lookup tables and the code that turns a settings object into rows and rows
        /// back into a settings object. The tables are built lazily on the write path only; the
        /// read path does not consult them and relies on each row's Type text instead.
        /// </summary>
        private static class CDtConverUtility
        {
            #region Private Class
            /// <summary>
            /// Table entry for a simple setting: the CLR type its value is converted to and the key
            /// text written as the row's Attribute.
            /// </summary>
            private class CDtElementInfo
            {
                #region Properties
                /// <summary>
                ///     <para>XMLの属性値の型を取得します。</para>
                /// </summary>
                public Type AttrType
                {
                    get; private set;
                }

                /// <summary>
                ///     <para>XMLの属性情報から取得する文字列情報を取得します。</para>
                /// </summary>
                public string InnerText
                {
                    get; private set;
                }
                #endregion

                #region Constructor
                /// <summary>
                /// The parameterless constructor is private, so an entry can only be created with
                /// both its type and its key text.
                /// </summary>
                private CDtElementInfo()
                { }

                public CDtElementInfo(Type i_attrType, string i_innerText)
                {
                    AttrType = i_attrType;
                    InnerText = i_innerText;
                }
                #endregion
            }
            #endregion

            #region Fields
            /// <summary>
            /// Simple settings keyed by DtAttribute. It is null until the first
            /// ToPrintSettingElements call fills it, and every later call shares the same table.
            /// </summary>
            private static Dictionary<DtAttribute, CDtElementInfo> s_elementDataList = null;
            /// <summary>
            /// Composite settings keyed by DtAttribute, each mapped to a convert* helper that
            /// appends one or more rows. It is filled lazily in the same way as s_elementDataList.
            /// </summary>
            private static Dictionary<DtAttribute, Action<CDtPrintSettings, List<CDtPrintSettingElement>>> s_elementConvertFuncList = null;
            #endregion

            #region Methods
            /// <summary>
            ///     <para>印刷設定オブジェクトを印刷設定の情報粒度の小さいコレクションに変換します。</para>
            /// </summary>
            /// <param name="i_printSettings">印刷設定オブジェクト</param>
            /// <returns>印刷設定情報コレクション</returns>
            public static ICollection<CDtPrintSettingElement> ToPrintSettingElements(CDtPrintSettings i_printSettings)
            {
                List<CDtPrintSettingElement> printSettingElements = null;
                try
                {
                    CDtDefines.LOGGER.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", new object[] { "CDtPrintSettings" });
                    
                    // The list is created before the tables are built, so if table building or a
                    // conversion throws, the finally block logs an empty or partial list.
                    printSettingElements = new List<CDtPrintSettingElement>();

                    // このクラスメソッド内で共通で使用する変数
                    string _attribute = string.Empty;
                    // Scratch values reused for every simple row; each one is reassigned before it
                    // is used.
                    string _dtAttribute = string.Empty;
                    string _type = string.Empty;
                    string _value = string.Empty;
                    string _valueUID = string.Empty;

                    // The table is built once and then reused. Settings listed in it are stored as
                    // a single row each; an attribute listed in neither table is never written,
                    // even when it is present on the settings object.
                    if (s_elementDataList == null)
                    {
                        // 要素タグ内のキーと値を纏めたディクショナリ情報を作成する
                        var _elementDataList = new Dictionary<DtAttribute, CDtElementInfo>()
                        {
                            // 用紙関連
                            {DtAttribute.PaperSize,                     new CDtElementInfo(typeof(int),                             ATTRIBUTE_PAPER_SIZE)},
                            {DtAttribute.PaperWidth,                    new CDtElementInfo(typeof(int),                             ATTRIBUTE_PAPER_WIDTH)},
                            {DtAttribute.PaperHeight,                   new CDtElementInfo(typeof(int),                             ATTRIBUTE_PAPER_HEIGHT)},
                            {DtAttribute.PaperOrient,                   new CDtElementInfo(typeof(DtPaperOrient),                   ATTRIBUTE_PAPER_ORIENT)},

                            // レイアウト・印刷方向関連
                            {DtAttribute.PageLayout,                    new CDtElementInfo(typeof(DtPageLayout),                    ATTRIBUTE_PAGELAYOUT)},
                            {DtAttribute.PageLayoutOrder,               new CDtElementInfo(typeof(DtPageLayoutOrder),               ATTRIBUTE_PAGELAYOUT_ORDER)},
                            {DtAttribute.PageLayoutRows,                new CDtElementInfo(typeof(int),                             ATTRIBUTE_PAGELAYOUT_ROWS)},
                            {DtAttribute.PageLayoutColumns,             new CDtElementInfo(typeof(int),                             ATTRIBUTE_PAGELAYOUT_COLUMNS)},

                            // スケール関連
                            {DtAttribute.FitPrintableArea,            new CDtElementInfo(typeof(bool),                            ATTRIBUTE_ISFITPRINTABLEAREA)},

                            // チャプターエンド関連
                            {DtAttribute.ChapterEnd,                    new CDtElementInfo(typeof(DtChapterEnd),                    ATTRIBUTE_CHAPTEREND)},

                            // 綴じ方関連
                            {DtAttribute.PrintStyle,                    new CDtElementInfo(typeof(DtPrintStyle),                    ATTRIBUTE_PRINTSTYLE)},
                            {DtAttribute.Folding,                       new CDtElementInfo(typeof(DtFolding),                       ATTRIBUTE_FOLDING)},
                            {DtAttribute.FoldPattern,                   new CDtElementInfo(typeof(DtFoldPattern),                   ATTRIBUTE_FOLDING_PATTERN)},
                            {DtAttribute.BindingLocation,               new CDtElementInfo(typeof(DtBindingLocation),               ATTRIBUTE_BINDINGLOCATION)},
                            {DtAttribute.BookOpening,                   new CDtElementInfo(typeof(DtBookOpening),                   ATTRIBUTE_BOOKOPENING)},
                            {DtAttribute.BookletType,                   new CDtElementInfo(typeof(DtBookletType),                   ATTRIBUTE_BOOKLETTYPE)},

                            // フィニッシング関連
                            {DtAttribute.Staple,                        new CDtElementInfo(typeof(DtStaple),                        ATTRIBUTE_STAPLE)},
                            {DtAttribute.StaplePosition,                new CDtElementInfo(typeof(DtStaplePosition),                ATTRIBUTE_STAPLEPOSITION)},
                            {DtAttribute.HolePunch,                     new CDtElementInfo(typeof(int),                             ATTRIBUTE_HOLEPUNCH)},
                            {DtAttribute.HolePunchNumber,               new CDtElementInfo(typeof(uint),                            ATTRIBUTE_HOLEPUNCHNUMBER)},

                            // カラーモード関連
                            {DtAttribute.ColorMode,                     new CDtElementInfo(typeof(DtColorMode),                     ATTRIBUTE_COLORMODE)},
                            {DtAttribute.TwoToneColorCombinations,      new CDtElementInfo(typeof(DtTwoToneColorCombinations),      ATTRIBUTE_TWOTONECOLORCOMBINATIONS)},

                            // ユーティリティページ関連
                            {DtAttribute.PaperSource,                   new CDtElementInfo(typeof(int),                             ATTRIBUTE_PAPER_SOURCE)},
                            {DtAttribute.FrontCover,                    new CDtElementInfo(typeof(bool),                            ATTRIBUTE_FRONTCOVER)},
                            {DtAttribute.FrontCoverSource,              new CDtElementInfo(typeof(int),                             ATTRIBUTE_FRONTCOVER_SOURCE)},
                            {DtAttribute.BackCover,                     new CDtElementInfo(typeof(bool),                            ATTRIBUTE_BACKCOVER)},
                            {DtAttribute.BackCoverSource,               new CDtElementInfo(typeof(int),                             ATTRIBUTE_BACKCOVER_SOURCE)},
                            {DtAttribute.InsertedSheet,                 new CDtElementInfo(typeof(bool),                            ATTRIBUTE_INSERTEDSHEET)},
                            {DtAttribute.InsertedSheetSource,           new CDtElementInfo(typeof(int),                             ATTRIBUTE_INSERTEDSHEET_SOURCE)},
                            {DtAttribute.TabPaper,                      new CDtElementInfo(typeof(bool),                            ATTRIBUTE_TABPAPER)},
                            {DtAttribute.TabPaperSource,                new CDtElementInfo(typeof(int),                             ATTRIBUTE_TABPAPER_SOURCE)},
                            {DtAttribute.TabPaperFormat,                new CDtElementInfo(typeof(DtTabPaperFormat),                ATTRIBUTE_TABPAPER_FORMAT)},
                            {DtAttribute.TabPaperOrder,                 new CDtElementInfo(typeof(DtTabPaperOrder),                 ATTRIBUTE_TABPAPER_ORDER)},
                            {DtAttribute.TabPaperType,                  new CDtElementInfo(typeof(int),                             ATTRIBUTE_TABPAPER_TYPE)},

                            // ヘッダーフッター関連
                            {DtAttribute.IsPrintHeaderFooter,           new CDtElementInfo(typeof(bool),                            ATTRIBUTE_ISPRINT_HEADERFOOTER)},
                            {DtAttribute.HeaderFooterCountMode,         new CDtElementInfo(typeof(DtHeaderFooterCountMode),         ATTRIBUTE_HEADERFOOTER_COUNTMODE)},

                            // ブックレット関連
                            {DtAttribute.BookletManuscriptAdjustment,   new CDtElementInfo(typeof(DtBookletManuscriptAdjustment),   ATTRIBUTE_BOOKLETMANUSCRIPTADJUSTMENT)},
                            {DtAttribute.BookletPrintMethod,            new CDtElementInfo(typeof(DtBookletPrintMethod),            ATTRIBUTE_BOOKLETPRINTMETHOD)},
                            {DtAttribute.BookletSheetsPerSet,           new CDtElementInfo(typeof(int),                             ATTRIBUTE_BOOKLETSHEETSPERSET)},
                            {DtAttribute.BindingMarginWidth,            new CDtElementInfo(typeof(int),                             ATTRIBUTE_BINDINGMARGINWIDTH)},

                            // エディット関連
                            {DtAttribute.ManuscriptAdjustment,          new CDtElementInfo(typeof(DtManuscriptAdjustment),          ATTRIBUTE_MANUSCRIPTADJUSTMENT)},

                            // 表裏表紙印刷方式関連
                            {DtAttribute.FrontCoverPrintMode,           new CDtElementInfo(typeof(DtCoverPrintMode),                ATTRIBUTE_FRONTCOVERPRINTMODE)},
                            {DtAttribute.BackCoverPrintMode,            new CDtElementInfo(typeof(DtCoverPrintMode),                ATTRIBUTE_BACKCOVERPRINTMODE)},
                            {DtAttribute.InsertedSheetPrintMode,        new CDtElementInfo(typeof(DtInsertSheetPrintMode),          ATTRIBUTE_INSERTEDSHEETPRINTMODE)},

                            // 大判印刷
                            {DtAttribute.LargePaperWidth,               new CDtElementInfo(typeof(int),                             ATTRIBUTE_LARGEPAPER_WIDTH)},
                            {DtAttribute.LargePaperHeight,              new CDtElementInfo(typeof(int),                             ATTRIBUTE_LARGEPAPER_HEIGHT)},

                            // 調整
                            {DtAttribute.DecoretionPaperOrder,          new CDtElementInfo(typeof(DtPaperOrderSelection),           ATTRIBUTE_PAPER_ORDER_SELECTION)},
                            {DtAttribute.Stamp,                         new CDtElementInfo(typeof(bool),                            ATTRIBUTE_STAMP)},

                            // ヘッダーフッター-作製版面
                            {DtAttribute.HeaderFooterLayoutedPage,      new CDtElementInfo(typeof(bool),                            ATTRIBUTE_HEADERFOOTER_LAYOUTED_PAGE)},
                            {DtAttribute.HeaderFooterLayoutedPageCountMode, new CDtElementInfo(typeof(DtHeaderFooterCountMode),     ATTRIBUTE_HEADERFOOTER_LAYOUTED_PAGE_COUNT_MODE)},

                            // ヘッダーフッター-原稿版面
                            {DtAttribute.HeaderFooterDocumentPage,      new CDtElementInfo(typeof(bool),                            ATTRIBUTE_HEADERFOOTER_DOCUMENT_PAGE)},
                            {DtAttribute.HeaderFooterDocumentPageCountMode, new CDtElementInfo(typeof(DtHeaderFooterCountMode),     ATTRIBUTE_HEADERFOOTER_DOCUMENT_PAGE_COUNT_MODE)},

                            // ヘッダーフッター-分割設定
                            {DtAttribute.HeaderFooterCustomSettings,    new CDtElementInfo(typeof(Guid),                            ATTRIBUTE_HEADERFOOTER_CUSTOMSETTINGS)},

                            // 出力媒体設定
                            {DtAttribute.SecurityPrint,                 new CDtElementInfo(typeof(DtSecurityPrint),                 ATTRIBUTE_SECURITY_PRINT)},
                            {DtAttribute.OutputMethod,                  new CDtElementInfo(typeof(DtOutputMethod),                  ATTRIBUTE_OUTPUT_METHOD)},
                            {DtAttribute.OutputOffset,                  new CDtElementInfo(typeof(DtOutputOffset),                  ATTRIBUTE_OUTPUT_OFFSET)},
                            {DtAttribute.OutputRotate,                  new CDtElementInfo(typeof(DtOutputRotate),                  ATTRIBUTE_OUTPUT_ROTATE)},
                            {DtAttribute.NumberOfCopiesForOffset,       new CDtElementInfo(typeof(int),                             ATTRIBUTE_NUMBER_OF_COPIES_FOR_OFFSET)},
                            {DtAttribute.OutputBin,                     new CDtElementInfo(typeof(int),                             ATTRIBUTE_OUTPUT_BIN)},
                            {DtAttribute.FaceUpDown,                    new CDtElementInfo(typeof(DtFaceUpDown),                    ATTRIBUTE_FACE_UP_DOWN)},

                            // スケール関連
                            {DtAttribute.ManuscriptScaleRate,           new CDtElementInfo(typeof(int),                             ATTRIBUTE_MANUSCRIPT_SCALE_RATE)},
                            {DtAttribute.ManuscriptArrange,             new CDtElementInfo(typeof(DtManuscriptArrange),             ATTRIBUTE_MANUSCRIPT_ARRANGE)},

                            // Vol.061-005(1).023
                            {DtAttribute.Borderline,                    new CDtElementInfo(typeof(DtBorderline),                    ATTRIBUTE_BORDERLINE)},

                            // Vol.061-005(1).025
                            {DtAttribute.PrintFirstPage,                new CDtElementInfo(typeof(DtPrintFirstPage),                ATTRIBUTE_PRINT_FIRST_PAGE)},
                            {DtAttribute.PrintLastPage,                 new CDtElementInfo(typeof(DtPrintLastPage),                 ATTRIBUTE_PRINT_LAST_PAGE)},
                            
                            // 機能向上対応_23013 情報演(1)005
                            {DtAttribute.ScaleAccordingPrintArea,       new CDtElementInfo(typeof(DtScaleAccordingPrintArea),       ATTRIBUTE_SCALE_ACCORDING_PRINT_AREA)},
                            {DtAttribute.PrintAreaType,                 new CDtElementInfo(typeof(DtPrintAreaType),                 ATTRIBUTE_PRINT_AREA_TYPE)},
                            
                            // 機能向上対応_23013 情報演(1)007-01,02
                            {DtAttribute.IsHeaderLayoutedPage,          new CDtElementInfo(typeof(bool),                            ATTRIBUTE_IS_HEADER_LAYOUTED_PAGE)},
                            {DtAttribute.IsFooterLayoutedPage,          new CDtElementInfo(typeof(bool),                            ATTRIBUTE_IS_FOOTER_LAYOUTED_PAGE)},
                            {DtAttribute.IsHeaderDocumentPage,          new CDtElementInfo(typeof(bool),                            ATTRIBUTE_IS_HEADER_DOCUMENT_PAGE)},
                            {DtAttribute.IsFooterDocumentPage,          new CDtElementInfo(typeof(bool),                            ATTRIBUTE_IS_FOOTER_DOCUMENT_PAGE)},
                            {DtAttribute.IsHeaderLayoutedPageCount,     new CDtElementInfo(typeof(bool),                            ATTRIBUTE_IS_HEADER_LAYOUTED_PAGE_COUNT)},
                            {DtAttribute.IsFooterLayoutedPageCount,     new CDtElementInfo(typeof(bool),                            ATTRIBUTE_IS_FOOTER_LAYOUTED_PAGE_COUNT)},
                            {DtAttribute.IsHeaderDocumentPageCount,     new CDtElementInfo(typeof(bool),                            ATTRIBUTE_IS_HEADER_DOCUMENT_PAGE_COUNT)},
                            {DtAttribute.IsFooterDocumentPageCount,     new CDtElementInfo(typeof(bool),                            ATTRIBUTE_IS_FOOTER_DOCUMENT_PAGE_COUNT)},
                            {DtAttribute.IsHeaderLayoutedPageChapterPageCount, new CDtElementInfo(typeof(bool),                     ATTRIBUTE_IS_HEADER_LAYOUTED_PAGE_CHAPTER_COUNT)},
                            {DtAttribute.IsFooterLayoutedPageChapterPageCount, new CDtElementInfo(typeof(bool),                     ATTRIBUTE_IS_FOOTER_LAYOUTED_PAGE_CHAPTER_PAGE_COUNT)},
                            {DtAttribute.IsHeaderDocumentPageChapterPageCount, new CDtElementInfo(typeof(bool),                     ATTRIBUTE_IS_HEADER_DOCUMENT_PAGE_CHAPTER_PAGE_COUNT)},
                            {DtAttribute.IsFooterDocumentPageChapterPageCount, new CDtElementInfo(typeof(bool),                     ATTRIBUTE_IS_FOOTER_DOCUMENT_PAGE_CHAPTER_PAGE_COUNT)},
                            {DtAttribute.IsManuscriptZoom,              new CDtElementInfo(typeof(bool),                            ATTRIBUTE_IS_MANUSCRIPT_ZOOM)},
                        };
                        // The fully built table is assigned in one step, so the field is either
                        // null or complete, never half filled.
                        s_elementDataList = _elementDataList;
                    }

                    // Built once like the simple table. Each entry names the helper that writes
                    // the rows of one composite setting.
                    if (s_elementConvertFuncList == null)
                    {
                        // CDtElementInfo 型変数に入れて共通部分の処理を流しきれないようなものについて個別に設定する
                        // SingleValue のみを値としてもつ印刷設定属性から始め、Multiple Values を値としてもつ属性に向かって定義する。
                        // こうすることで印刷設定情報から取得した値が CDtPrintSettingsType に定義される属性の順に合致することになる。
                        // また、この順番を変えると、プロパティ間に依存関係があるので復元時にエラーになるようなことが起こるので注意して下さい。
                        var _elementConvertFuncList = new Dictionary<DtAttribute, Action<CDtPrintSettings, List<CDtPrintSettingElement>>>()
                        {
                            {DtAttribute.PrintableArea,         new Action<CDtPrintSettings, List<CDtPrintSettingElement>>(convertPrintableArea)},

                            {DtAttribute.TabPrint,              new Action<CDtPrintSettings, List<CDtPrintSettingElement>>(convertTabPrintSettings)},
                            {DtAttribute.TabCustomData,         new Action<CDtPrintSettings, List<CDtPrintSettingElement>>(convertTabCustomSettings)},

                            {DtAttribute.HeaderFooter,          new Action<CDtPrintSettings, List<CDtPrintSettingElement>>(convertHeaderFooterSettings)},
                            {DtAttribute.LargePrintableArea,    new Action<CDtPrintSettings, List<CDtPrintSettingElement>>(convertLargePrintableArea)},

                            {DtAttribute.StampSetting,         new Action<CDtPrintSettings, List<CDtPrintSettingElement>>(convertStampSettings)},

                            {DtAttribute.HeaderFooterLayoutedPageSettings,  new Action<CDtPrintSettings, List<CDtPrintSettingElement>>(convertHeaderFooterLayoutedPageSettings)},
                            {DtAttribute.HeaderFooterDocumentPageSettings,  new Action<CDtPrintSettings, List<CDtPrintSettingElement>>(convertHeaderFooterDocumentPageSettings)},

                            // Vol.061-005(1).033～039
                            {DtAttribute.MarginArea,            new Action<CDtPrintSettings, List<CDtPrintSettingElement>>(convertMarginArea)},
                            {DtAttribute.ManuscriptArrangeOffset,   new Action<CDtPrintSettings, List<CDtPrintSettingElement>>(convertManuscriptArrangeOffset)},
                        };
                        s_elementConvertFuncList = _elementConvertFuncList;
                    }

                    // Enum.GetValues returns members in ascending value order, so the output
                    // follows DtAttribute value order, not the order of either table. Simple and
                    // composite rows interleave according to that order.
                    foreach (DtAttribute att in Enum.GetValues(typeof(DtAttribute)))
                    {
                        // Only attributes the settings object reports as present are written.
                        // Absent ones produce no rows, so ToPrintSettings never calls SetValue for
                        // them when the text is read back.
                        if (i_printSettings.IsExistAttribute(att))
                        {
                            // The simple table is checked first, so an attribute listed in both
                            // tables would only ever take the simple path.
                            if (s_elementDataList.ContainsKey(att))
                            {
                                CDtElementInfo elem = s_elementDataList[att];
                                // Chooses the text form by the declared type: enums by member name
                                // through Enum.GetName, Guid through its own ToString, and
                                // everything else through Convert.ChangeType to the declared type
                                // with the invariant culture. For example, a PaperWidth stored as
                                // 2100 becomes Value "2100", and a FrontCover of true becomes
                                // "True", which Convert.ChangeType reads back as a bool.
                                if (elem.AttrType.IsEnum)
                                {
                                    // 列挙型の場合は列挙子の名称文字列を取得する
                                    _value = Enum.GetName(elem.AttrType, i_printSettings.GetValue(att));
                                }
                                else if (elem.AttrType == typeof(Guid))
                                {
                                    // Guid型の場合 ToString で取得する
                                    _value = ((Guid)i_printSettings.GetValue(att)).ToString();
                                }
                                else
                                {
                                    // 列挙型以外の場合は文字列に変換する
                                    _value = System.Convert.ChangeType(i_printSettings.GetValue(att), elem.AttrType, CultureInfo.InvariantCulture).ToString();
                                }

                                // The key text comes from the table, and the DtAttribute text
                                // comes from the enum member's name, which the reader later parses
                                // back with Enum.Parse.
                                _attribute = s_elementDataList[att].InnerText;
                                _dtAttribute = att.ToString();
                                // The assembly-qualified name lets the reader resolve the type
                                // with Type.GetType without knowing this table. If that type
                                // cannot be found when reading, Type.GetType returns null and the
                                // row is skipped.
                                _type = elem.AttrType.AssemblyQualifiedName;
                                _valueUID = string.Empty;

                                printSettingElements.Add(new CDtPrintSettingElement(_attribute, _dtAttribute, _type, _value, _valueUID));
                            }
                            else if (s_elementConvertFuncList.ContainsKey(att))
                            {
                                // Composite settings hand off to their helper, which appends its
                                // own rows to the same list, for instance four rows for
                                // PrintableArea or twelve for HeaderFooter.
                                s_elementConvertFuncList[att].Invoke(i_printSettings, printSettingElements);
                            }
                        }
                    }
                }
                finally
                {
                    CDtDefines.LOGGER.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", new object[] { printSettingElements });
                }
                return printSettingElements;
            }

            /// <summary>
            ///     <para>印刷設定情報の小さいコレクションを検査して印刷設定オブジェクトを取得します。</para>
            ///     <para>このコレクションに必要な情報が足りない場合は規定値が設定される値の候補が存在する場合は代替値が設定されます。</para>
            /// </summary>
            /// <param name="i_elements">印刷設定情報コレクション</param>
            /// <returns>印刷設定オブジェクト</returns>
            public static CDtPrintSettings ToPrintSettings(ICollection<CDtPrintSettingElement> i_elements)
            {
                CDtPrintSettings printSetting = null;
                try
                {
                    CDtDefines.LOGGER.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", new object[] { i_elements });
                    
                    // Starts from a new settings object; only rows that pass the checks below call
                    // SetValue on it.
                    printSetting = new CDtPrintSettings();

                    // このクラスメソッド内で共通で使用する変数
                    object _data = null;

                    // Buffers for the four composites whose rows must be combined into one object.
                    // Each is filled in the loop and converted only after the loop ends, so these
                    // values are set after every single value.
                    var _printableAreaElements = new List<CDtPrintSettingElement>();            // 印刷適性領域
                    var _largePrintableAreaElements = new List<CDtPrintSettingElement>();       // 大判印刷適性領域
                    var _headerFooterElements = new List<CDtPrintSettingElement>();             // ヘッダーフッター情報
                    var _tabPrintElements = new List<CDtPrintSettingElement>();                 // タブ印刷設定

                    // 複数の印刷設定アイテムの値に依存する印刷設定属性が復帰させるべきインスタンスの生成タイミングにおいて未定義の項目を使用すると
                    // 例外が発生してしまいます。
                    // そのため処理構造は各印刷設定アイテムに対応する印刷設定属性を処理するループの後に依存する印刷設定属性が処理される構造にしています。

                    foreach (var printSettingElement in i_elements)
                    {
                        // Enum.IsDefined with a string checks member names case-sensitively, so a
                        // row whose DtAttribute is empty, misspelled or not a member of this enum
                        // is dropped silently.
                        if (!Enum.IsDefined(typeof(DtAttribute), printSettingElement.DtAttribute))
                        {
                            continue;
                        }

                        // The name was confirmed to exist just above, so Parse finds it.
                        DtAttribute inAttribute = (DtAttribute)Enum.Parse(typeof(DtAttribute), printSettingElement.DtAttribute);

                        // Grouping is by DtAttribute alone. The Type text of grouped rows is
                        // ignored, and each group's reader switches on the Attribute key instead.
                        if (inAttribute == DtAttribute.PrintableArea)
                        {
                            _printableAreaElements.Add(printSettingElement);
                        }
                        else if (inAttribute == DtAttribute.LargePrintableArea)
                        {
                            _largePrintableAreaElements.Add(printSettingElement);
                        }
                        else if (inAttribute == DtAttribute.HeaderFooter)
                        {
                            _headerFooterElements.Add(printSettingElement);
                        }
                        else if (inAttribute == DtAttribute.TabPrint)
                        {
                            _tabPrintElements.Add(printSettingElement);
                        }
                        else
                        { 
                            // Reset for each row so that a value left over from an earlier row is
                            // never reused.
                            _data = null;
                            // Resolves the stored assembly-qualified name; it returns null when
                            // the type cannot be found, and the row is skipped below.
                            Type valueType = Type.GetType(printSettingElement.Type);

                            if (valueType == null)
	                        {
		                        // 属性値が不正な場合は属性をスキップ
		                        continue ;
	                        }

                            // Enum values must be stored as member names: Enum.IsDefined with a
                            // string accepts names only, so a stored number such as "1" is skipped
                            // even if 1 is a valid value.
                            if (valueType.IsEnum)
                            {
                                if (!Enum.IsDefined(valueType, printSettingElement.Value))
                                {
                                    // 列挙型で不正な定数の場合は属性をスキップ
                                    continue;
                                }
                                // Parse is case-sensitive here, matching the IsDefined check just
                                // above.
                                _data = Enum.Parse(valueType, printSettingElement.Value);
                            }
                            else if (valueType.GetInterface("IDtXmlSerializable") == typeof(IDtXmlSerializable))
                            {
                                // Rows written raw arrive with Value holding the inner XML of
                                // their Value element. GetInterface looks the interface up by name
                                // and compares the result with IDtXmlSerializable, so only types
                                // implementing that interface reach this branch.
                                XmlDocument teste = new XmlDocument();
                                teste.LoadXml(printSettingElement.Value);

                                // The serialized value is loaded into its own document and handed
                                // to CDtXmlSerializer.ToObject, together with the same key that
                                // was passed to CDtXmlSerializer.ToXml when it was written.
                                _data = CDtXmlSerializer.ToObject(teste,printSettingElement.Attribute);
                            }
                            else if (valueType == typeof(Guid))
                            {
                                // Guid.Parse throws FormatException on a malformed value. There is
                                // no catch in this method, so the exception ends the whole load.
                                _data = Guid.Parse(printSettingElement.Value);
                            }
                            else
                            {
                                // All remaining types go through Convert.ChangeType with the
                                // invariant culture, for example "2100" to the int 2100 or "True"
                                // to a bool. Text that does not parse or does not fit the type
                                // throws, and the exception leaves ToPrintSettings.
                                _data = System.Convert.ChangeType(printSettingElement.Value, valueType, CultureInfo.InvariantCulture);
                            }

                            printSetting.SetValue(inAttribute, _data);
                        }
                    }

                    // 印刷適性領域
                    if (_printableAreaElements.Count > 0)
                    {
                        // 「印刷適性領域」に必要な属性を復帰させます。
                        var _printableArea = toPrintableArea(_printableAreaElements);
                        // Set only when at least one PrintableArea row was seen, and missing
                        // coordinate rows leave those fields at zero. This value and the following
                        // composite values are set after every single value, in the order
                        // printable area, large printable area, header/footer, tab print.
                        printSetting.SetValue(DtAttribute.PrintableArea, _printableArea);
                    }
                    // 大判印刷適正領域
                    if (_largePrintableAreaElements.Count > 0)
                    {
                        // 「大判印刷適性領域」に必要な属性を復帰させます。
                        var _largePrintableArea = toPrintableArea(_largePrintableAreaElements);
                        // LargePrintableArea uses the same reader because its rows use the same
                        // four keys; only the DtAttribute grouping keeps the two areas apart.
                        printSetting.SetValue(DtAttribute.LargePrintableArea, _largePrintableArea);
                    }
                    // ヘッダーフッター情報
                    if (_headerFooterElements.Count > 0)
                    {
                        // ヘッダーフッターに必要な属性を復帰させます。
                        var _headerFooterSetting = toHeaderFooterSettings(_headerFooterElements);
                        // The header/footer object is built from all of its rows at once; keys not
                        // found among the rows keep the defaults of a new CDtHeaderFooterSettings.
                        printSetting.SetValue(DtAttribute.HeaderFooter, _headerFooterSetting);
                    }
                    // タブ印刷設定
                    if (_tabPrintElements.Count > 0)
                    {
                        // タブ印刷設定に必要な属性を復帰させます。
                        var _tabPrintSetting = toTabPrintSettings(_tabPrintElements);
                        // The tab print object is built last; keys not found among its rows keep
                        // the defaults of a new CDtTabPrintSettings.
                        printSetting.SetValue(DtAttribute.TabPrint, _tabPrintSetting);
                    }

                }
                finally
                {
                    CDtDefines.LOGGER.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", new object[] { "CDtPrintSettings" });
                }
                return printSetting;
            }

            /// <summary>
            ///     <para>印刷設定種別： [印刷適性領域] : (印刷設定オブジェクトの [印刷適性領域] + [大判印刷適性領域])のためのデータオブジェクトへの復帰処理</para>
            /// </summary>
            /// <param name="i_elements">印刷設定情報コレクション</param>
            /// <returns>印刷適性領域データオブジェクト</returns>
            private static Rectangle toPrintableArea(ICollection<CDtPrintSettingElement> i_elements)
            {
                // Rectangle is a struct that starts as 0,0,0,0, so any key missing from the rows
                // stays zero, and an empty list yields an empty rectangle.
                Rectangle _printableArea = new Rectangle();
                try
                {
                    CDtDefines.LOGGER.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", new object[] { i_elements });
                    
                    foreach (var printSettingElement in i_elements)
                    {
                        // Each row sets one field by its key. Unknown keys are ignored, and a
                        // repeated key keeps the last value. Example: X "10", Y "20", Width "500"
                        // and Height "700" give a rectangle at (10,20) that is 500 wide and 700
                        // high.
                        switch (printSettingElement.Attribute)
                        {
                            case ATTRIBUTE_PRINTABLEAREA_X:
                                // Convert.ToInt32 with the invariant culture throws
                                // FormatException for non-numeric text and OverflowException
                                // outside the int range; either one ends the whole load.
                                _printableArea.X = System.Convert.ToInt32(printSettingElement.Value, CultureInfo.InvariantCulture);
                                break;

                            case ATTRIBUTE_PRINTABLEAREA_Y:
                                _printableArea.Y = System.Convert.ToInt32(printSettingElement.Value, CultureInfo.InvariantCulture);
                                break;

                            case ATTRIBUTE_PRINTABLEAREA_WIDTH:
                                _printableArea.Width = System.Convert.ToInt32(printSettingElement.Value, CultureInfo.InvariantCulture);
                                break;
                            case ATTRIBUTE_PRINTABLEAREA_HEIGHT:
                                _printableArea.Height = System.Convert.ToInt32(printSettingElement.Value, CultureInfo.InvariantCulture);
                                break;
                        }
                    }
                }
                finally
                {
                    CDtDefines.LOGGER.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", new object[] { _printableArea });
                }
                return _printableArea;
            }

            /// <summary>
            ///     <para>印刷設定種別： [ヘッダーフッター] が保持する印刷設定の値を含む <see cref="CDtHeaderFooterSettings"/> オブジェクトへの復帰処理</para>
            /// </summary>
            /// <param name="i_elements">印刷設定情報コレクション</param>
            /// <returns>ヘッダーフッター情報データオブジェクト</returns>
            private static CDtHeaderFooterSettings toHeaderFooterSettings(ICollection<CDtPrintSettingElement> i_elements)
            {
                CDtHeaderFooterSettings _headerFooterSetting = null;
                try
                {
                    CDtDefines.LOGGER.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", new object[] { i_elements });
                    
                    // A new CDtHeaderFooterSettings supplies the values of every field that no row
                    // sets.
                    _headerFooterSetting = new CDtHeaderFooterSettings();
                    // The colour parts are collected separately and combined after the loop
                    // because each one arrives in its own row; a missing part counts as 0.
                    Byte colorR = 0;
                    Byte colorG = 0;
                    Byte colorB = 0;

                    foreach (var printSettingElement in i_elements)
                    {
                        // The switch is on the Attribute key text. Rows with any other key fall
                        // through without effect.
                        switch (printSettingElement.Attribute)
                        {
                            #region ページ番号設定
                            case ATTRIBUTE_HEADERFOOTER_PAGENUMBER_POSITION:
                                // Each position is checked by member name before parsing. An
                                // unknown name leaves that subject at its default position instead
                                // of throwing.
                                if (!Enum.IsDefined(typeof(DtHeaderFooterPosition), printSettingElement.Value))
                                {
                                    break;
                                }
                                var _pagenumberPos = (DtHeaderFooterPosition)Enum.Parse(typeof(DtHeaderFooterPosition), printSettingElement.Value);
                                _headerFooterSetting.SetPosition(DtHeaderFooterSubject.PageNumber, _pagenumberPos);
                                break;
                            #endregion ページ番号設定

                            #region チャプター名
                            case ATTRIBUTE_HEADERFOOTER_CHAPTERNAME_POSITION:
                                if (!Enum.IsDefined(typeof(DtHeaderFooterPosition), printSettingElement.Value))
                                {
                                    break;
                                }
                                var _chapternamePos = (DtHeaderFooterPosition)Enum.Parse(typeof(DtHeaderFooterPosition), printSettingElement.Value);
                                _headerFooterSetting.SetPosition(DtHeaderFooterSubject.ChapterName, _chapternamePos);
                                break;
                            #endregion チャプター名

                            #region 文書名
                            case ATTRIBUTE_HEADERFOOTER_DOCUMENTNAME_POSITION:
                                if (!Enum.IsDefined(typeof(DtHeaderFooterPosition), printSettingElement.Value))
                                {
                                    break;
                                }
                                var _documentnamePos = (DtHeaderFooterPosition)Enum.Parse(typeof(DtHeaderFooterPosition), printSettingElement.Value);
                                _headerFooterSetting.SetPosition(DtHeaderFooterSubject.DocumentName, _documentnamePos);
                                break;
                            #endregion 文書名

                            #region フリーテキスト
                            case ATTRIBUTE_HEADERFOOTER_FREETEXT_POSITION:
                                if (!Enum.IsDefined(typeof(DtHeaderFooterPosition), printSettingElement.Value))
                                {
                                    break;
                                }
                                var _freetextPos = (DtHeaderFooterPosition)Enum.Parse(typeof(DtHeaderFooterPosition), printSettingElement.Value);
                                _headerFooterSetting.SetPosition(DtHeaderFooterSubject.FreeText, _freetextPos);
                                break;
                            #endregion フリーテキスト

                            #region フォント情報
                            case ATTRIBUTE_HEADERFOOTER_FONTNAME:
                                // The stored name is passed through the font manager before it is
                                // used, and a null result becomes an empty string, so the font
                                // setting is never set to null.
                                string fontName0 = CDtFontManager.ConvertInvariantCultureFontNameForOnlyFontCache(printSettingElement.Value);
                                if (fontName0 == null)
                                {
                                    fontName0 = string.Empty;
                                }
                                _headerFooterSetting.FontSettings.Font = fontName0;
                                break;
                            case ATTRIBUTE_HEADERFOOTER_FONTSIZE:
                                // Size is parsed as a double with the invariant culture, the same
                                // culture the writer formats it with, so a value such as 10.5
                                // round-trips whatever the machine's decimal separator is.
                                _headerFooterSetting.FontSettings.Size = System.Convert.ToDouble(printSettingElement.Value ,CultureInfo.InvariantCulture);
                                break;
                            case ATTRIBUTE_HEADERFOOTER_FONTCOLOR_R:
                                // Convert.ToByte accepts 0 to 255; a value such as "256" throws
                                // OverflowException and ends the load.
                                colorR = System.Convert.ToByte(printSettingElement.Value ,CultureInfo.InvariantCulture);
                                break;
                            case ATTRIBUTE_HEADERFOOTER_FONTCOLOR_G:
                                colorG = System.Convert.ToByte(printSettingElement.Value ,CultureInfo.InvariantCulture);
                                break;
                            case ATTRIBUTE_HEADERFOOTER_FONTCOLOR_B:
                                colorB = System.Convert.ToByte(printSettingElement.Value ,CultureInfo.InvariantCulture);
                                break;
                            #endregion フォント情報

                            #region 表紙・裏表紙・見開き印刷時のヘッダーフッターの配置を入れ替え
                            case ATTRIBUTE_HEADERFOOTER_ISREVERSE_LEFTRIGHT:
                                // Convert.ToBoolean accepts "True" or "False" in any letter case,
                                // which matches the bool.ToString output the writer produces.
                                _headerFooterSetting.IsReverseLeftRightPosition = System.Convert.ToBoolean(printSettingElement.Value, CultureInfo.InvariantCulture);
                                break;
                            #endregion 表紙・裏表紙・見開き印刷時のヘッダーフッターの配置を入れ替え

                            #region ページ番号形式
                            case ATTRIBUTE_HEADERFOOTER_PAGENUMBER_FORMAT:
                                // An undefined format name is skipped, and the default page number
                                // format stays in place.
                                if(!Enum.IsDefined(typeof(DtHeaderFooterPageNumberFormat), printSettingElement.Value))
                                {
                                    break;
                                }
                                _headerFooterSetting.PageNumberFormat = (DtHeaderFooterPageNumberFormat)Enum.Parse(typeof(DtHeaderFooterPageNumberFormat), printSettingElement.Value);
                                break;
                            #endregion ページ番号形式

                            #region フリーテキスト情報
                            case ATTRIBUTE_HEADERFOOTER_FREETEXT:
                                // The free text is taken as stored; an empty Value element gives
                                // an empty string.
                                _headerFooterSetting.FreeText = System.Convert.ToString(printSettingElement.Value,CultureInfo.InvariantCulture);
                                break;
                            #endregion フリーテキスト情報
                        }
                    }
                    // Builds the colour from the collected parts. FromArgb with three arguments
                    // makes it fully opaque, because the writer stores no alpha. Example: a row R
                    // "255" alone gives the colour (255,0,0).
                    _headerFooterSetting.FontSettings.Color = System.Drawing.Color.FromArgb(colorR, colorG, colorB);
                }
                finally
                {
                    CDtDefines.LOGGER.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", new object[] { _headerFooterSetting });
                }
                return _headerFooterSetting;
            }

            /// <summary>
            ///     <para>印刷設定種別： [タブ印刷設定] が保持する印刷設定の値を含む <see cref="CDtTabPrintSettings"/> オブジェクトへの復帰処理</para>
            /// </summary>
            /// <param name="i_elements">印刷設定情報コレクション</param>
            /// <returns>タブ印刷設定データオブジェクト</returns>
            private static CDtTabPrintSettings toTabPrintSettings(ICollection<CDtPrintSettingElement> i_elements)
            {
                CDtTabPrintSettings _tabPrintSetting = null;
                try
                {
                    CDtDefines.LOGGER.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", new object[] { i_elements });
                    
                    // A new CDtTabPrintSettings supplies the values of every field that no row
                    // sets.
                    _tabPrintSetting = new CDtTabPrintSettings();

                    // As in toHeaderFooterSettings, the colour parts are gathered first and
                    // combined after the loop, with 0 for any part that has no row.
                    Byte colorR = 0;
                    Byte colorG = 0;
                    Byte colorB = 0;

                    foreach (var printSettingElement in i_elements)
                    {
                        switch (printSettingElement.Attribute)
                        {
                            case ATTRIBUTE_ISPRINT_TAB:
                                // Convert.ToBoolean reads the "True" or "False" text written by
                                // convertTabPrintSettings.
                                _tabPrintSetting.IsPrint = System.Convert.ToBoolean(printSettingElement.Value, CultureInfo.InvariantCulture);
                                break;

                            #region フォント情報
                            case ATTRIBUTE_TABPRINT_FONTNAME:
                                // The font name goes through the same font manager conversion as
                                // the header/footer font, and a null result is replaced by an
                                // empty string.
                                string tabFontName = CDtFontManager.ConvertInvariantCultureFontNameForOnlyFontCache(printSettingElement.Value);
                                if (tabFontName == null)
                                {
                                    tabFontName = string.Empty;
                                }
                                _tabPrintSetting.FontSettings.Font = tabFontName;
                                break;

                            case ATTRIBUTE_TABPRINT_FONTSIZE:
                                _tabPrintSetting.FontSettings.Size = System.Convert.ToDouble(printSettingElement.Value ,CultureInfo.InvariantCulture);
                                break;

                            case ATTRIBUTE_TABPRINT_FONTCOLOR_R:
                                colorR = System.Convert.ToByte(printSettingElement.Value, CultureInfo.InvariantCulture);
                                break;

                            case ATTRIBUTE_TABPRINT_FONTCOLOR_G:
                                colorG = System.Convert.ToByte(printSettingElement.Value ,CultureInfo.InvariantCulture);
                                break;

                            case ATTRIBUTE_TABPRINT_FONTCOLOR_B:
                                colorB = System.Convert.ToByte(printSettingElement.Value ,CultureInfo.InvariantCulture);
                                break;
                            #endregion フォント情報

                            case ATTRIBUTE_TABPRINT_ALIGNMENT:
                                // An unknown alignment name is skipped, and the default alignment
                                // stays in place.
                                if(!Enum.IsDefined(typeof(DtTabPrintAlignment), printSettingElement.Value))
                                {
                                    break;
                                }
                                _tabPrintSetting.Alignment = (DtTabPrintAlignment)Enum.Parse(typeof(DtTabPrintAlignment), printSettingElement.Value);
                                break;
                        }
                    }
                    // Combined only after all rows are read, so the order of the R, G and B rows
                    // in the file does not matter; alpha is fixed at fully opaque.
                    _tabPrintSetting.FontSettings.Color = System.Drawing.Color.FromArgb(colorR, colorG, colorB);
                }
                finally
                {
                    CDtDefines.LOGGER.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", new object[] { _tabPrintSetting });
                }
                return _tabPrintSetting;
            }

            /// <summary>
            ///     <para>印刷設定属性：[印刷適性領域] のための印刷設定情報の作成メソッドです。</para>
            ///     <para>印刷適性領域は将来的な拡張性を考慮してこの処理を行っています。</para>
            /// </summary>
            /// <param name="i_printSettings">印刷設定オブジェクト</param>
            /// <param name="io_elements">印刷設定情報オブジェクト</param>
            private static void convertPrintableArea(CDtPrintSettings i_printSettings, List<CDtPrintSettingElement> io_elements)
            {
                // The value is unboxed directly to Rectangle, so GetValue must return a boxed
                // Rectangle for this attribute. The four rows share DtAttribute PrintableArea and
                // differ by key, each with System.Int32's assembly-qualified name as Type.
                // Example: a rectangle (10,20,500,700) gives rows X "10", Y "20", Width "500" and
                // Height "700".
                Rectangle _printableArea = (Rectangle)i_printSettings.GetValue(DtAttribute.PrintableArea);
                string _attribute;
                string _dtAttribute;
                string _type;
                string _value;
                string _valueUID;

                {
                    _attribute = ATTRIBUTE_PRINTABLEAREA_X;
                    _dtAttribute = DtAttribute.PrintableArea.ToString();
                    _type = _printableArea.X.GetType().AssemblyQualifiedName;
                    // Invariant formatting keeps the text free of culture-specific signs, so
                    // toPrintableArea can parse it back with the same culture.
                    _value = _printableArea.X.ToString(CultureInfo.InvariantCulture);
                    _valueUID = string.Empty;

                    io_elements.Add(new CDtPrintSettingElement(_attribute, _dtAttribute, _type, _value, _valueUID));
                }

                {
                    _attribute = ATTRIBUTE_PRINTABLEAREA_Y;
                    _dtAttribute = DtAttribute.PrintableArea.ToString();
                    _type = _printableArea.Y.GetType().AssemblyQualifiedName;
                    _value = _printableArea.Y.ToString(CultureInfo.InvariantCulture);
                    _valueUID = string.Empty;

                    io_elements.Add(new CDtPrintSettingElement(_attribute, _dtAttribute, _type, _value, _valueUID));
                }

                {
                    _attribute = ATTRIBUTE_PRINTABLEAREA_WIDTH;
                    _dtAttribute = DtAttribute.PrintableArea.ToString();
                    _type = _printableArea.Width.GetType().AssemblyQualifiedName;
                    _value = _printableArea.Width.ToString(CultureInfo.InvariantCulture);
                    _valueUID = string.Empty;

                    io_elements.Add(new CDtPrintSettingElement(_attribute, _dtAttribute, _type, _value, _valueUID));
                }

                {
                    _attribute = ATTRIBUTE_PRINTABLEAREA_HEIGHT;
                    _dtAttribute = DtAttribute.PrintableArea.ToString();
                    _type = _printableArea.Height.GetType().AssemblyQualifiedName;
                    _value = _printableArea.Height.ToString(CultureInfo.InvariantCulture);
                    _valueUID = string.Empty;

                    io_elements.Add(new CDtPrintSettingElement(_attribute, _dtAttribute, _type, _value, _valueUID));
                }
            }

            /// <summary>
            ///     <para>印刷設定属性：[タブ印刷設定] のための印刷設定情報の作成メソッドです。</para>
            /// </summary>
            /// <param name="i_printSettings">印刷設定オブジェクト</param>
            /// <param name="io_elements">印刷設定情報オブジェクト</param>
            private static void convertTabPrintSettings(CDtPrintSettings i_printSettings, List<CDtPrintSettingElement> io_elements)
            {
                // Writes seven rows under DtAttribute TabPrint: IsPrint, the font name, the size,
                // the R, G and B colour parts, and the alignment. toTabPrintSettings reads them
                // back by the same keys.
                CDtTabPrintSettings _tabPrintSettings = i_printSettings.GetValue(DtAttribute.TabPrint) as CDtTabPrintSettings;

                string _attribute;
                string _dtAttribute;
                string _type;
                string _value;
                string _valueUID;

                {
                    _attribute = ATTRIBUTE_ISPRINT_TAB;
                    _dtAttribute = DtAttribute.TabPrint.ToString();
                    _type = _tabPrintSettings.IsPrint.GetType().AssemblyQualifiedName;
                    // bool.ToString gives True or False, which Convert.ToBoolean parses on
                    // reading.
                    _value = _tabPrintSettings.IsPrint.ToString();
                    _valueUID = string.Empty;

                    io_elements.Add(new CDtPrintSettingElement(_attribute, _dtAttribute, _type, _value, _valueUID));
                }
                #region フォント情報
                {
                    _attribute = ATTRIBUTE_TABPRINT_FONTNAME;
                    _dtAttribute = DtAttribute.TabPrint.ToString();
                    _type = _tabPrintSettings.FontSettings.Font.GetType().AssemblyQualifiedName;
                    // The font name is written as stored; on reading it goes through
                    // CDtFontManager before it is assigned back.
                    _value = _tabPrintSettings.FontSettings.Font.ToString();
                    _valueUID = string.Empty;

                    io_elements.Add(new CDtPrintSettingElement(_attribute, _dtAttribute, _type, _value, _valueUID));
                }
                {
                    _attribute = ATTRIBUTE_TABPRINT_FONTSIZE;
                    _dtAttribute = DtAttribute.TabPrint.ToString();
                    _type = _tabPrintSettings.FontSettings.Size.GetType().AssemblyQualifiedName;
                    // Size is written with the invariant culture, so the decimal point is always a
                    // period, which the reader expects.
                    _value = _tabPrintSettings.FontSettings.Size.ToString(CultureInfo.InvariantCulture);
                    _valueUID = string.Empty;

                    io_elements.Add(new CDtPrintSettingElement(_attribute, _dtAttribute, _type, _value, _valueUID));
                }
                {
                    _attribute = ATTRIBUTE_TABPRINT_FONTCOLOR_R;
                    _dtAttribute = DtAttribute.TabPrint.ToString();
                    _type = _tabPrintSettings.FontSettings.Color.R.GetType().AssemblyQualifiedName;
                    // Each colour part is a byte written as a number from 0 to 255. Alpha is not
                    // written, and the reader rebuilds an opaque colour.
                    _value = _tabPrintSettings.FontSettings.Color.R.ToString(CultureInfo.InvariantCulture);
                    _valueUID = string.Empty;

                    io_elements.Add(new CDtPrintSettingElement(_attribute, _dtAttribute, _type, _value, _valueUID));
                }
                {
                    _attribute = ATTRIBUTE_TABPRINT_FONTCOLOR_G;
                    _dtAttribute = DtAttribute.TabPrint.ToString();
                    _type = _tabPrintSettings.FontSettings.Color.G.GetType().AssemblyQualifiedName;
                    _value = _tabPrintSettings.FontSettings.Color.G.ToString(CultureInfo.InvariantCulture);
                    _valueUID = string.Empty;

                    io_elements.Add(new CDtPrintSettingElement(_attribute, _dtAttribute, _type, _value, _valueUID));
                }
                {
                    _attribute = ATTRIBUTE_TABPRINT_FONTCOLOR_B;
                    _dtAttribute = DtAttribute.TabPrint.ToString();
                    _type = _tabPrintSettings.FontSettings.Color.B.GetType().AssemblyQualifiedName;
                    _value = _tabPrintSettings.FontSettings.Color.B.ToString(CultureInfo.InvariantCulture);
                    _valueUID = string.Empty;

                    io_elements.Add(new CDtPrintSettingElement(_attribute, _dtAttribute, _type, _value, _valueUID));
                }
                #endregion フォント情報
                {
                    _attribute = ATTRIBUTE_TABPRINT_ALIGNMENT;
                    _dtAttribute = DtAttribute.TabPrint.ToString();
                    _type = _tabPrintSettings.Alignment.GetType().AssemblyQualifiedName;
                    // Alignment is written by member name, which the reader checks with
                    // Enum.IsDefined before parsing.
                    _value = _tabPrintSettings.Alignment.ToString();
                    _valueUID = string.Empty;

                    io_elements.Add(new CDtPrintSettingElement(_attribute, _dtAttribute, _type, _value, _valueUID));
                }
            }

            /// <summary>
            ///     <para>印刷設定属性：[タブカスタム設定] のための印刷設定情報の作成メソッドです。</para>
            /// </summary>
            /// <param name="i_printSettings">印刷設定オブジェクト</param>
            /// <param name="io_elements">印刷設定情報オブジェクト</param>
            private static void convertTabCustomSettings(CDtPrintSettings i_printSettings, List<CDtPrintSettingElement> io_elements)
            {
                // Unlike the rectangle and font helpers, this one writes a single row whose Value
                // is the whole object serialized to XML under the TabCustomSettings element name.
                CDtTabCustomData _tabCustomSettings = i_printSettings.GetValue(DtAttribute.TabCustomData) as CDtTabCustomData;

                string _attribute = ATTRIBUTE_TAB_CUSTOM_SETTINGS;
                string _dtAttribute = DtAttribute.TabCustomData.ToString();
                // This row is not grouped on reading. ToPrintSettings restores it through the
                // single-value path, with CDtXmlSerializer.ToObject, when the type named here
                // implements IDtXmlSerializable.
                string _type = typeof(CDtTabCustomData).AssemblyQualifiedName;
                string _value = CDtXmlSerializer.ToXml(ATTRIBUTE_TAB_CUSTOM_SETTINGS, _tabCustomSettings);
                string _valueUID = string.Empty;

                CDtPrintSettingElement element = new CDtPrintSettingElement(_attribute, _dtAttribute, _type, _value, _valueUID);
                // Marks the value as markup, so ToXmlTextOnNamespace writes it unescaped. The
                // resulting child element is what makes FromXmlText keep it as InnerXml instead of
                // text.
                element.IsRawValue = true;

                io_elements.Add(element);
            }

            /// <summary>
            ///     <para>印刷設定属性：[ヘッダフッタ設定] のための印刷設定情報の作成メソッドです。</para>
            /// </summary>
            /// <param name="i_printSettings">印刷設定オブジェクト</param>
            /// <param name="io_elements">印刷設定情報オブジェクト</param>
            private static void convertHeaderFooterSettings(CDtPrintSettings i_printSettings, List<CDtPrintSettingElement> io_elements)
            {
                // Writes twelve rows under DtAttribute HeaderFooter: four subject positions, five
                // font rows (name, size, R, G, B), the left-right reversal flag, the page number
                // format and the free text. toHeaderFooterSettings rebuilds the object from the
                // same keys.
                CDtHeaderFooterSettings _headerFooterSetting = i_printSettings.GetValue(DtAttribute.HeaderFooter) as CDtHeaderFooterSettings;
                string _attribute;
                string _dtAttribute;
                string _type;
                string _value;
                string _valueUID;

                #region ページポジション設定
                {
                    _attribute = ATTRIBUTE_HEADERFOOTER_PAGENUMBER_POSITION;
                    _dtAttribute = DtAttribute.HeaderFooter.ToString();
                    // Each position is read per subject through GetPosition and written by enum
                    // member name; the reader validates that name before parsing it.
                    DtHeaderFooterPosition pagenumber = _headerFooterSetting.GetPosition(DtHeaderFooterSubject.PageNumber);
                    _type = pagenumber.GetType().AssemblyQualifiedName;
                    _value = pagenumber.ToString();
                    _valueUID = string.Empty;

                    io_elements.Add(new CDtPrintSettingElement(_attribute, _dtAttribute, _type, _value, _valueUID));
                }
                {
                    _attribute = ATTRIBUTE_HEADERFOOTER_CHAPTERNAME_POSITION;
                    _dtAttribute = DtAttribute.HeaderFooter.ToString();
                    DtHeaderFooterPosition chapter = _headerFooterSetting.GetPosition(DtHeaderFooterSubject.ChapterName);
                    _type = chapter.GetType().AssemblyQualifiedName;
                    _value = chapter.ToString();
                    _valueUID = string.Empty;

                    io_elements.Add(new CDtPrintSettingElement(_attribute, _dtAttribute, _type, _value, _valueUID));
                }
                {
                    _attribute = ATTRIBUTE_HEADERFOOTER_DOCUMENTNAME_POSITION;
                    _dtAttribute = DtAttribute.HeaderFooter.ToString();
                    DtHeaderFooterPosition document = _headerFooterSetting.GetPosition(DtHeaderFooterSubject.DocumentName);
                    _type = document.GetType().AssemblyQualifiedName;
                    _value = document.ToString();
                    _valueUID = string.Empty;

                    io_elements.Add(new CDtPrintSettingElement(_attribute, _dtAttribute, _type, _value, _valueUID));
                }
                {
                    _attribute = ATTRIBUTE_HEADERFOOTER_FREETEXT_POSITION;
                    _dtAttribute = DtAttribute.HeaderFooter.ToString();
                    DtHeaderFooterPosition free = _headerFooterSetting.GetPosition(DtHeaderFooterSubject.FreeText);
                    _type = free.GetType().AssemblyQualifiedName;
                    _value = free.ToString();
                    _valueUID = string.Empty;

                    io_elements.Add(new CDtPrintSettingElement(_attribute, _dtAttribute, _type, _value, _valueUID));
                }
                #endregion ページポジション設定

                #region フォント情報
                {
                    _attribute = ATTRIBUTE_HEADERFOOTER_FONTNAME;
                    _dtAttribute = DtAttribute.HeaderFooter.ToString();
                    _type = _headerFooterSetting.FontSettings.Font.GetType().AssemblyQualifiedName;
                    // Written as stored; on reading the name is converted through CDtFontManager
                    // before it is assigned.
                    _value = _headerFooterSetting.FontSettings.Font.ToString();
                    _valueUID = string.Empty;

                    io_elements.Add(new CDtPrintSettingElement(_attribute, _dtAttribute, _type, _value, _valueUID));
                }
                {
                    _attribute = ATTRIBUTE_HEADERFOOTER_FONTSIZE;
                    _dtAttribute = DtAttribute.HeaderFooter.ToString();
                    _type = _headerFooterSetting.FontSettings.Size.GetType().AssemblyQualifiedName;
                    _value = _headerFooterSetting.FontSettings.Size.ToString(CultureInfo.InvariantCulture);
                    _valueUID = string.Empty;

                    io_elements.Add(new CDtPrintSettingElement(_attribute, _dtAttribute, _type, _value, _valueUID));
                }
                {
                    _attribute = ATTRIBUTE_HEADERFOOTER_FONTCOLOR_R;
                    _dtAttribute = DtAttribute.HeaderFooter.ToString();
                    _type = _headerFooterSetting.FontSettings.Color.R.GetType().AssemblyQualifiedName;
                    // Colour parts are written one byte per row; alpha is left out, and
                    // toHeaderFooterSettings restores an opaque colour.
                    _value = _headerFooterSetting.FontSettings.Color.R.ToString(CultureInfo.InvariantCulture);
                    _valueUID = string.Empty;

                    io_elements.Add(new CDtPrintSettingElement(_attribute, _dtAttribute, _type, _value, _valueUID));
                }
                {
                    _attribute = ATTRIBUTE_HEADERFOOTER_FONTCOLOR_G;
                    _dtAttribute = DtAttribute.HeaderFooter.ToString();
                    _type = _headerFooterSetting.FontSettings.Color.G.GetType().AssemblyQualifiedName;
                    _value = _headerFooterSetting.FontSettings.Color.G.ToString(CultureInfo.InvariantCulture);
                    _valueUID = string.Empty;

                    io_elements.Add(new CDtPrintSettingElement(_attribute, _dtAttribute, _type, _value, _valueUID));
                }
                {
                    _attribute = ATTRIBUTE_HEADERFOOTER_FONTCOLOR_B;
                    _dtAttribute = DtAttribute.HeaderFooter.ToString();
                    _type = _headerFooterSetting.FontSettings.Color.B.GetType().AssemblyQualifiedName;
                    _value = _headerFooterSetting.FontSettings.Color.B.ToString(CultureInfo.InvariantCulture);
                    _valueUID = string.Empty;

                    io_elements.Add(new CDtPrintSettingElement(_attribute, _dtAttribute, _type, _value, _valueUID));
                }
                #endregion フォント情報

                {
                    _attribute = ATTRIBUTE_HEADERFOOTER_ISREVERSE_LEFTRIGHT;
                    _dtAttribute = DtAttribute.HeaderFooter.ToString();
                    _type = _headerFooterSetting.IsReverseLeftRightPosition.GetType().AssemblyQualifiedName;
                    // Written as True or False, which Convert.ToBoolean reads back.
                    _value = _headerFooterSetting.IsReverseLeftRightPosition.ToString();
                    _valueUID = string.Empty;

                    io_elements.Add(new CDtPrintSettingElement(_attribute, _dtAttribute, _type, _value, _valueUID));
                }
                {
                    _attribute = ATTRIBUTE_HEADERFOOTER_PAGENUMBER_FORMAT;
                    _dtAttribute = DtAttribute.HeaderFooter.ToString();
                    _type = _headerFooterSetting.PageNumberFormat.GetType().AssemblyQualifiedName;
                    // Written by member name; an unknown name on reading leaves the default
                    // format.
                    _value = _headerFooterSetting.PageNumberFormat.ToString();
                    _valueUID = string.Empty;

                    io_elements.Add(new CDtPrintSettingElement(_attribute, _dtAttribute, _type, _value, _valueUID));
                }
                {
                    _attribute = ATTRIBUTE_HEADERFOOTER_FREETEXT;
                    _dtAttribute = DtAttribute.HeaderFooter.ToString();
                    _type = _headerFooterSetting.FreeText.GetType().AssemblyQualifiedName;
                    // The free text goes through WriteValue on output, so markup characters in it
                    // are escaped and come back unchanged.
                    _value = _headerFooterSetting.FreeText.ToString();
                    _valueUID = string.Empty;

                    io_elements.Add(new CDtPrintSettingElement(_attribute, _dtAttribute, _type, _value, _valueUID));
                }
            }

            /// <summary>
            ///     <para>印刷設定属性：[大判印刷適性領域] のための印刷設定情報の作成メソッドです。</para>
            /// </summary>
            /// <param name="i_printSettings">印刷設定オブジェクト</param>
            /// <param name="io_elements">印刷設定情報オブジェクト</param>
            private static void convertLargePrintableArea(CDtPrintSettings i_printSettings, List<CDtPrintSettingElement> io_elements)
            {
                // Mirrors convertPrintableArea with the same four keys but with DtAttribute
                // LargePrintableArea, which is what keeps the two groups apart when reading.
                Rectangle _largePrintableArea = (Rectangle)i_printSettings.GetValue(DtAttribute.LargePrintableArea);
                string _attribute;
                string _dtAttribute;
                string _type;
                string _value;
                string _valueUID;

                {
                    _attribute = ATTRIBUTE_PRINTABLEAREA_X;
                    _dtAttribute = DtAttribute.LargePrintableArea.ToString();
                    _type = _largePrintableArea.X.GetType().AssemblyQualifiedName;
                    _value = _largePrintableArea.X.ToString(CultureInfo.InvariantCulture);
                    _valueUID = string.Empty;

                    io_elements.Add(new CDtPrintSettingElement(_attribute, _dtAttribute, _type, _value, _valueUID));
                }

                {
                    _attribute = ATTRIBUTE_PRINTABLEAREA_Y;
                    _dtAttribute = DtAttribute.LargePrintableArea.ToString();
                    _type = _largePrintableArea.Y.GetType().AssemblyQualifiedName;
                    _value = _largePrintableArea.Y.ToString(CultureInfo.InvariantCulture);
                    _valueUID = string.Empty;

                    io_elements.Add(new CDtPrintSettingElement(_attribute, _dtAttribute, _type, _value, _valueUID));
                }

                {
                    _attribute = ATTRIBUTE_PRINTABLEAREA_WIDTH;
                    _dtAttribute = DtAttribute.LargePrintableArea.ToString();
                    _type = _largePrintableArea.Width.GetType().AssemblyQualifiedName;
                    _value = _largePrintableArea.Width.ToString(CultureInfo.InvariantCulture);
                    _valueUID = string.Empty;

                    io_elements.Add(new CDtPrintSettingElement(_attribute, _dtAttribute, _type, _value, _valueUID));
                }

                {
                    _attribute = ATTRIBUTE_PRINTABLEAREA_HEIGHT;
                    _dtAttribute = DtAttribute.LargePrintableArea.ToString();
                    _type = _largePrintableArea.Height.GetType().AssemblyQualifiedName;
                    _value = _largePrintableArea.Height.ToString(CultureInfo.InvariantCulture);
                    _valueUID = string.Empty;

                    io_elements.Add(new CDtPrintSettingElement(_attribute, _dtAttribute, _type, _value, _valueUID));
                }
            }

            /// <summary>
            ///     <para>印刷設定属性：[スタンプ設定] のための印刷設定情報の作成メソッドです。</para>
            /// </summary>
            /// <param name="i_printSettings">印刷設定オブジェクト</param>
            /// <param name="io_elements">印刷設定情報オブジェクト</param>
            private static void convertStampSettings(CDtPrintSettings i_printSettings, List<CDtPrintSettingElement> io_elements)
            {
                // A direct cast, so the stored value must be a CDtStampManager or a subclass. The
                // Type text comes from the runtime instance, so a subclass is recorded under its
                // own name and must resolve with Type.GetType on reading.
                CDtStampManager _stampSettings = (CDtStampManager)i_printSettings.GetValue(DtAttribute.StampSetting);

                string _attribute = ATTRIBUTE_STAMP_SETTINGS;
                string _dtAttribute = DtAttribute.StampSetting.ToString();
                string _type = _stampSettings.GetType().AssemblyQualifiedName;
                // Serialized under the StampSettings element name; ToPrintSettings passes the same
                // key to CDtXmlSerializer.ToObject when restoring it.
                string _value = CDtXmlSerializer.ToXml(ATTRIBUTE_STAMP_SETTINGS, _stampSettings);
                string _valueUID = string.Empty;

                CDtPrintSettingElement element = new CDtPrintSettingElement(_attribute, _dtAttribute, _type, _value, _valueUID);
                // Without this flag the serialized XML would be escaped into text, and FromXmlText
                // would take it as a plain string.
                element.IsRawValue = true;

                io_elements.Add(element);
            }

            /// <summary>
            ///     <para>印刷設定属性：[ヘッダーフッター-作製版面]のための印刷設定情報の作成メソッドです。</para>
            /// </summary>
            /// <param name="i_printSettings">印刷設定オブジェクト</param>
            /// <param name="io_elements">印刷設定情報オブジェクト</param>
            private static void convertHeaderFooterLayoutedPageSettings(CDtPrintSettings i_printSettings, List<CDtPrintSettingElement> io_elements)
            {
                // Uses the same single-row pattern for HeaderFooterLayoutedPageSettings: a direct
                // cast to CDtHeaderFooter, the runtime type as the Type text, and the object
                // serialized under its own key with IsRawValue set.
                CDtHeaderFooter _pageRangeSettings = (CDtHeaderFooter)i_printSettings.GetValue(DtAttribute.HeaderFooterLayoutedPageSettings);

                string _attribute = ATTRIBUTE_HEADERFOOTER_LAYOUTED_PAGE_SETTINGS;
                string _dtAttribute = DtAttribute.HeaderFooterLayoutedPageSettings.ToString();
                string _type = _pageRangeSettings.GetType().AssemblyQualifiedName;
                string _value = CDtXmlSerializer.ToXml(ATTRIBUTE_HEADERFOOTER_LAYOUTED_PAGE_SETTINGS, _pageRangeSettings);
                string _valueUID = string.Empty;

                CDtPrintSettingElement element = new CDtPrintSettingElement(_attribute, _dtAttribute, _type, _value, _valueUID);
                element.IsRawValue = true;

                io_elements.Add(element);
            }

            /// <summary>
            ///     <para>印刷設定属性：[ヘッダーフッター-原稿版面]のための印刷設定情報の作成メソッドです。</para>
            /// </summary>
            /// <param name="i_printSettings">印刷設定オブジェクト</param>
            /// <param name="io_elements">印刷設定情報オブジェクト</param>
            private static void convertHeaderFooterDocumentPageSettings(CDtPrintSettings i_printSettings, List<CDtPrintSettingElement> io_elements)
            {
                // Differs from the helper above only in its DtAttribute and key. Both rows can
                // carry the same type name and are told apart on reading by DtAttribute.
                CDtHeaderFooter _pageRangeSettings = (CDtHeaderFooter)i_printSettings.GetValue(DtAttribute.HeaderFooterDocumentPageSettings);

                string _attribute = ATTRIBUTE_HEADERFOOTER_DOCUMENT_PAGE_SETTINGS;
                string _dtAttribute = DtAttribute.HeaderFooterDocumentPageSettings.ToString();
                string _type = _pageRangeSettings.GetType().AssemblyQualifiedName;
                string _value = CDtXmlSerializer.ToXml(ATTRIBUTE_HEADERFOOTER_DOCUMENT_PAGE_SETTINGS, _pageRangeSettings);
                string _valueUID = string.Empty;

                CDtPrintSettingElement element = new CDtPrintSettingElement(_attribute, _dtAttribute, _type, _value, _valueUID);
                element.IsRawValue = true;

                io_elements.Add(element);
            }

            /// <summary>
            ///     <para>印刷設定属性：[マージン領域]のための印刷設定情報の作成メソッドです。</para>
            /// </summary>
            /// <param name="i_printSettings">印刷設定オブジェクト</param>
            /// <param name="io_elements">印刷設定情報オブジェクト</param>
            private static void convertMarginArea(CDtPrintSettings i_printSettings, List<CDtPrintSettingElement> io_elements)
            {
                // Writes MarginArea as one raw XML row; the Type text comes from the instance's
                // runtime type, which the reader resolves before restoring the object.
                CDtMarginArea _marginArea = i_printSettings.GetValue(DtAttribute.MarginArea) as CDtMarginArea;

                string _attribute = ATTRIBUTE_MARGIN_AREA;
                string _dtAttribute = DtAttribute.MarginArea.ToString();
                string _type = _marginArea.GetType().AssemblyQualifiedName;
                string _value = CDtXmlSerializer.ToXml(ATTRIBUTE_MARGIN_AREA, _marginArea);
                string _valueUID = string.Empty;

                CDtPrintSettingElement element = new CDtPrintSettingElement(_attribute, _dtAttribute, _type, _value, _valueUID);
                element.IsRawValue = true;

                io_elements.Add(element);
            }

            /// <summary>
            ///     <para>印刷設定属性：[原稿配置貼り込み オフセット]のための印刷設定情報の作成メソッドです。</para>
            /// </summary>
            /// <param name="i_printSettings">印刷設定オブジェクト</param>
            /// <param name="io_elements">印刷設定情報オブジェクト</param>
            private static void convertManuscriptArrangeOffset(CDtPrintSettings i_printSettings, List<CDtPrintSettingElement> io_elements)
            {
                // Writes ManuscriptArrangeOffset as one raw XML row under its own key. The reader
                // hands the Value markup and that key to CDtXmlSerializer.ToObject.
                CDtManuscriptArrangeOffset _manuscriptArrangeOffset = i_printSettings.GetValue(DtAttribute.ManuscriptArrangeOffset) as CDtManuscriptArrangeOffset;

                string _attribute = ATTRIBUTE_MANUSCRIPT_ARRANGE_OFFSET;
                string _dtAttribute = DtAttribute.ManuscriptArrangeOffset.ToString();
                string _type = _manuscriptArrangeOffset.GetType().AssemblyQualifiedName;
                string _value = CDtXmlSerializer.ToXml(ATTRIBUTE_MANUSCRIPT_ARRANGE_OFFSET, _manuscriptArrangeOffset);
                string _valueUID = string.Empty;

                CDtPrintSettingElement element = new CDtPrintSettingElement(_attribute, _dtAttribute, _type, _value, _valueUID);
                element.IsRawValue = true;

                io_elements.Add(element);
            }
            #endregion
        }
        #endregion
    }
}
