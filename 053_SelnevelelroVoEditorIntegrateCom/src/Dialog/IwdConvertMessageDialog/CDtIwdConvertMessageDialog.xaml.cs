/*
 * Builds the text of a dialog that lists the settings of a converted IWD document that could not
 * be carried over, and lets the user copy that text to the clipboard. The constructor first merges
 * the glossary resources and loads the XAML. Then initialize reads a CDtIwdConvertResult and fills
 * five message lists: document, header/footer, chapter, page and others. Every text is looked up
 * by resource key through Application.Current.FindResource. Each set*Info step joins its group
 * with line breaks and stores it on IwdConvertInformationData. The copy button reuses the same
 * filled lists to build a titled, indented report, and the close button ends the dialog with
 * DialogResult true.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using Selnevel.iW.Common.Library.Data;
using Selnevel.elroVo.Common.Utility;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.AnnotationConvert;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Editor.Integrate.CommonUI.Dialog.IwdConvertMessageDialog
{
    /// <summary>
    /// IWDの文書情報ダイヤログ
    /// </summary>
    public partial class CDtIwdConvertMessageDialog : System.Windows.Window
    {
        /// <summary>
        /// IWD ユーザー定義用紙の単位 （インチ）
        /// </summary>
        private const string BINDING_MARGIN_LENGTH_UNIT_INCH = "inch";
        /// <summary>
        /// ユーザー定義用紙サイズの小数部桁数（ミリ）
        /// </summary>
        private const int DECIMAL_PLACE_FOR_MM = 1;
        /// <summary>
        /// ユーザー定義用紙サイズの小数部桁数（インチ）
        /// </summary>
        private const int DECIMAL_PLACE_FOR_INCH = 2;

        /// <summary>
        /// 排他用オブジェクト
        /// </summary>
        private static object s_lockObject = new object();

        /// <summary>
        /// IWD ファイルを単位ごとに含まれいるマージン値の単位
        /// </summary>
        private enum DtLengthUnit
        {
            /// <summary>デフォルト値</summary>
            None = 0,
            /// <summary>インチ</summary>
            Inch = 1,
            /// <summary>ミリ</summary>
            Mm = 2
        }

        /// <summary>
        /// 文書/レイアウトページのヘッダーフッタ識別値
        /// </summary>
        private enum HaederFooterAttribute
        {
            /// <summary>デフォルト値</summary>
            None = 0,
            /// <summary>文書ページヘッダー</summary>
            DocumentHaeder = 1,
            /// <summary>文書ページフッター</summary>
            DocumentFooter = 2,
            /// <summary>レイアウトページヘッダー</summary>
            LayoutedHaeder = 3,
            /// <summary>レイアウトページフッター</summary>
            LayoutedFooter = 4
        }

        /// <summary>
        /// 文書情報
        /// </summary>
        private CDtIwdConvertInformationData _iwdConvertInformationData;

        /// <summary>
        /// IWDの文書情報
        /// </summary>
        private CDtIwdConvertResult m_iwdConvertInformation;

        /// <summary>
        /// IWDのヘッダーフッター非対応情報
        /// </summary>
        private CDtUnSupportedHeaderFooterSettings m_unSupportedHeaderFooterSettings;

        /// <summary>
        /// IWDの非対応の文書情報
        /// </summary>
        private IList<string> m_unSupportedDocumentMsgList;

        /// <summary>
        /// IWDの非対応のヘッダー・フッタ情報
        /// </summary>
        private IList<string> m_unSupportedHeaderFooterMsgList;

        /// <summary>
        /// IWDの非対応のチャプター情報
        /// </summary>
        private IList<string> m_unSupportedChapterMsgList;

        /// <summary>
        /// IWDの非対応のページ情報
        /// </summary>
        private IList<string> m_unSupportedPageMsgList;

        /// <summary>
        /// IWDの非対応のその他情報
        /// </summary>
        private IList<string> m_unSupportedOthersMsgList;

        /// <summary>
        /// Creates IwdConvertInformation Data
        /// </summary>
        /// <value>
        /// IwdConvertInformation Data
        /// </value>
        public CDtIwdConvertInformationData IwdConvertInformationData
        {
            // Returns the object whose DocumentInfo, ChapterInfo, PageInfo and OthersInfo are
            // filled during construction; it is not null after the constructor unless a caller
            // assigns null.
            get { return _iwdConvertInformationData; }
            // Replacing the object drops the strings built in the constructor, because they are
            // written only once, to the instance that existed during initialize; the copy button
            // does not read this property but rebuilds its text from the message lists.
            set { _iwdConvertInformationData = value; }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        private CDtIwdConvertMessageDialog()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_iwdConvertInformation">IWDの変換情報クラスのインスタンス</param>
        public CDtIwdConvertMessageDialog(CDtIwdConvertResult i_iwdConvertInformation)
        {
            // Any exception from the steps below is logged and rethrown, so a failed build reaches
            // the caller and no dialog object is returned; the finally block logs the end in both
            // cases.
            try
            {
                // Only the type name is logged as the argument, not the content of the conversion
                // result.
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}", "CDtIwdConvertInformation");

                // The glossary dictionary is registered before the XAML is loaded and before
                // initialize, because every message built below is fetched by key through
                // Application.Current.FindResource.
                setGlossaryFile();

                // s_lockObject is static, so InitializeComponent runs for only one instance of
                // this dialog at a time, whichever thread creates it.
                lock (s_lockObject)
                {
                    InitializeComponent();
                }

                // The conversion result must be stored before initialize, which reads every group
                // of settings from it; a null argument makes initialize throw when it reads
                // UnSupportedHeaderFooterSettings, and that exception is logged and rethrown here.
                m_iwdConvertInformation = i_iwdConvertInformation;
                // All five message lists start empty and are only ever appended to; the
                // create*Info methods and setOthersInfo add to them once, and
                // createCopyMessageData later walks the same contents, so the copied text matches
                // what was built here.
                m_unSupportedDocumentMsgList = new List<string>();
                m_unSupportedHeaderFooterMsgList = new List<string>();
                m_unSupportedChapterMsgList = new List<string>();
                m_unSupportedPageMsgList = new List<string>();
                m_unSupportedOthersMsgList = new List<string>();

                // A fresh data object receives the joined text of each group during initialize.
                _iwdConvertInformationData = new CDtIwdConvertInformationData();

                // initialize has to run last, after the lists and the data object exist, since it
                // appends to the former and writes to the latter.
                initialize();
            }
            catch (Exception e)
            {
                // The error is logged here as well as in the inner method that threw, then
                // rethrown with a bare throw so the original stack trace is kept.
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Returns a string represent the current object.
        /// ユーザが現在のオブジェクトを希望する文字列を返す
        /// </summary>
        /// <returns>
        /// CDtIwdConvertMessageDialog情報文書
        /// </returns>
        public override string ToString()
        {
            // Formats with the current culture; the data object is inserted through its own
            // ToString, and a null value prints as nothing.
            return String.Format(CultureInfo.CurrentCulture, "Base: {0}, IwdConvertInformationData:{1} ",
                base.ToString(), IwdConvertInformationData);
        }

        #region Private methods

        /// <summary>
        /// 初期化
        /// </summary>
        private void initialize()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                // The header/footer settings are copied to a field before setDocumentInfo, because
                // createDocumentInfo tests this field for null and createHeaderFooterInfo walks
                // its four collections.
                m_unSupportedHeaderFooterSettings = m_iwdConvertInformation.UnSupportedHeaderFooterSettings;

                // The four steps run in this order and each runs once; they append to the message
                // lists without clearing them, so calling any of them again would repeat every
                // message in both the stored text and the copied report.
                setDocumentInfo();

                setChapterInfo();

                setPageInfo();

                // setOthersInfo builds and stores its joined text itself instead of going through
                // a separate create method.
                setOthersInfo();
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 文書情報を生成
        /// </summary>
        /// <returns>生成した文書情報 </returns>
        private string createDocumentInfo()
        {
            // Stays an empty string when no flag is set and no header/footer message was produced.
            string ret = string.Empty;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                // 非対応の文書情報メッセージを編集
                if (m_iwdConvertInformation.UnSupportedDocumentSettings.IsDocumentBkltBind)
                {
                    // Each set flag adds one fixed message looked up by resource key, in the order
                    // of these checks, so the displayed lines follow this order and not the order
                    // of the settings in the file.
                    m_unSupportedDocumentMsgList.Add(Application.Current.FindResource("GL_IWD_0001_0018") as string);
                }

                if (m_iwdConvertInformation.UnSupportedDocumentSettings.IsDocumentMsAdjustReduce)
                {
                    m_unSupportedDocumentMsgList.Add(Application.Current.FindResource("GL_IWD_0001_0057") as string);
                }

                if (m_iwdConvertInformation.UnSupportedDocumentSettings.IsDocumentMsAdjustMove)
                {
                    m_unSupportedDocumentMsgList.Add(Application.Current.FindResource("GL_IWD_0001_0058") as string);
                }

                if (m_iwdConvertInformation.UnSupportedDocumentSettings.IsDocumentBkltTrimmer)
                {
                    m_unSupportedDocumentMsgList.Add(Application.Current.FindResource("GL_IWD_0001_0062") as string);
                }

                if (m_iwdConvertInformation.UnSupportedDocumentSettings.IsDocumentBkltGutterShift)
                {
                    m_unSupportedDocumentMsgList.Add(Application.Current.FindResource("GL_IWD_0001_0019") as string);
                }

                if (m_iwdConvertInformation.UnSupportedDocumentSettings.IsDocumentMsWaterMark)
                {
                    m_unSupportedDocumentMsgList.Add(Application.Current.FindResource("GL_IWD_0001_0020") as string);
                }

                if (m_iwdConvertInformation.UnSupportedDocumentSettings.IsDocumentToc)
                {
                    m_unSupportedDocumentMsgList.Add(Application.Current.FindResource("GL_IWD_0001_0021") as string);
                }

                if (m_iwdConvertInformation.UnSupportedDocumentSettings.IsDocumentPaperSource)
                {
                    m_unSupportedDocumentMsgList.Add(Application.Current.FindResource("GL_IWD_0001_0027") as string);
                }

                if (m_iwdConvertInformation.UnSupportedDocumentSettings.IsDocumentColorMonoPrint)
                {
                    m_unSupportedDocumentMsgList.Add(Application.Current.FindResource("GL_IWD_0001_0028") as string);
                }

                if (m_iwdConvertInformation.UnSupportedDocumentSettings.IsDocumentPostcardType)
                {
                    m_unSupportedDocumentMsgList.Add(Application.Current.FindResource("GL_IWD_0001_0036") as string);
                }

                // A single tab string font name yields one message, with the name placed into the
                // format string from resource key GL_IWD_0001_0041.
                if (!string.IsNullOrEmpty(m_iwdConvertInformation.LostTabStringVerticalFontName))
                {
                    string tabLostFontMsg = string.Format(CultureInfo.CurrentCulture,
                        Application.Current.FindResource("GL_IWD_0001_0041").ToString(),
                        m_iwdConvertInformation.LostTabStringVerticalFontName);

                    m_unSupportedDocumentMsgList.Add(tabLostFontMsg);
                }

                // Unlike the tab string font, each text stamp font name gets its own line; for two
                // names the list grows by two messages sharing one format and differing in the
                // name.
                if (0 < m_iwdConvertInformation.LostTextStampVerticalFontName.Count)
                {
                    foreach (string fontName in m_iwdConvertInformation.LostTextStampVerticalFontName)
                    {
                        string textStampLostFontMsg = string.Format(CultureInfo.CurrentCulture,
                            Application.Current.FindResource("GL_IWD_0001_0042").ToString(), fontName);
                        m_unSupportedDocumentMsgList.Add(textStampLostFontMsg);
                    }
                }

                // Each unsupported image stamp entry is formatted into its own message with the
                // same format key, in list order.
                if (0 < m_iwdConvertInformation.UnSupportedImageStampList.Count)
                {
                    foreach (string imageMetadata in m_iwdConvertInformation.UnSupportedImageStampList)
                    {
                        string imageStampMsg = string.Format(CultureInfo.CurrentCulture,
                            Application.Current.FindResource("GL_IWD_0001_0066").ToString(), imageMetadata);
                        m_unSupportedDocumentMsgList.Add(imageStampMsg);
                    }
                }

                // The custom paper line depends on the unit and on which of name, height and width
                // are set; when exactly one of height and width is zero,
                // getCustomPaperLocaleSettingsMsg returns an empty string, and that is still added
                // as a line.
                if (m_iwdConvertInformation.UnSupportedDocumentSettings.IsDocumentCustomPaper)
                {
                    string customPaperInfo = getCustomPaperLocaleSettingsMsg(
                        m_iwdConvertInformation.UnSupportedDocumentSettings.CustomPaperName,
                        m_iwdConvertInformation.UnSupportedDocumentSettings.CustomPaperHeight,
                        m_iwdConvertInformation.UnSupportedDocumentSettings.CustomPaperWidth);

                    m_unSupportedDocumentMsgList.Add(customPaperInfo);
                }

                // ヘッダー・フッターの非対応情報メッセージを編集
                if (m_unSupportedHeaderFooterSettings != null)
                {
                    // Header/footer messages go to their own list rather than the document list,
                    // so they come after every document message in both the dialog text and the
                    // copied report.
                    createHeaderFooterInfo();
                }

                // 生成した非対応の文書情報の連結
                StringBuilder documentBuilder = new StringBuilder();
                // count is 1-based, so every message except the last gets a line break; for
                // messages a, b and c the result is a, break, b, break, c with no trailing break,
                // and an empty list adds nothing.
                int count = 1;
                foreach (string documentMsg in m_unSupportedDocumentMsgList)
                {
                    if (count < m_unSupportedDocumentMsgList.Count)
                    {
                        documentBuilder.Append(documentMsg + Environment.NewLine);
                    }
                    else
                    {
                        documentBuilder.Append(documentMsg);
                    }
                    count++;
                }

                // count is reset so the header/footer list is joined by the same last-line rule.
                count = 1;

                // A single line break joins the two lists only when both have messages; with
                // document messages a and b and header/footer message c the result is a, b, c on
                // three lines, and with either list empty no stray break appears.
                if (0 < m_unSupportedDocumentMsgList.Count && 0 < m_unSupportedHeaderFooterMsgList.Count)
                {
                    documentBuilder.Append(Environment.NewLine);
                }

                // 生成した非対応のヘッダー・フッタ情報を連結
                foreach (string hfMsg in m_unSupportedHeaderFooterMsgList)
                {
                    if (count < m_unSupportedHeaderFooterMsgList.Count)
                    {
                        documentBuilder.Append(hfMsg + Environment.NewLine);
                    }
                    else
                    {
                        documentBuilder.Append(hfMsg);
                    }
                    count++;
                }
                ret = documentBuilder.ToString();
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Return = {0}", ret);
            }

            return ret;
        }

        /// <summary>
        /// ユーザー定義用紙設定メッセージを生成
        /// </summary>
        /// <param name="i_customPaperName">カスタム用紙名</param>
        /// <param name="i_customPaperHeight">カスタム用紙の高さ</param>
        /// <param name="i_customPaperWidth">カスタム用紙の幅</param>
        /// <returns>生成した非対応のユーザー定義用紙設定情報</returns>
        private string getCustomPaperLocaleSettingsMsg(string i_customPaperName, int i_customPaperHeight, int i_customPaperWidth)
        {
            // Returns string.Empty, after logging an error, when exactly one of height and width
            // is zero, whether or not a name is given. There is no catch block, so an exception
            // from a resource lookup passes straight to the caller with only the end log written.
            string customPaperInfo = string.Empty;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_customPaperName, i_customPaperHeight, i_customPaperWidth);

                // IWD 文書単位
                // ユーザー定義用紙単位が設定されていない場合、ミリを単位とする。
                string tranMarginUnitObj = Application.Current.FindResource("GL_UNT_0001_0001") as string;
                // The unit comes from resource key GL_UNT_0001_0001: text equal to inch in any
                // letter case selects inches, any other text selects millimetres, and a resource
                // that is not a string also falls back to millimetres.
                DtLengthUnit tranMarginUnit = DtLengthUnit.None;
                if (tranMarginUnitObj != null)
                {
                    // インチ単位
                    if (string.Compare(BINDING_MARGIN_LENGTH_UNIT_INCH, tranMarginUnitObj, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        tranMarginUnit = DtLengthUnit.Inch;
                    }
                    // ミリ単位
                    else
                    {
                        tranMarginUnit = DtLengthUnit.Mm;
                    }
                }
                else
                {
                    tranMarginUnit = DtLengthUnit.Mm;
                }

                // 用紙高さ・幅
                double tranHeight = 0.0;
                double tranWidth = 0.0;
                // 小数部桁数
                int numberDecimals = 1;
                // フォーマット設定
                string format = "f1";

                // IWD 文書単位がミリの場合、高さと幅単位をMmに変更する
                if (tranMarginUnit == DtLengthUnit.Mm)
                {
                    // Height and width arrive in points and are converted by CIwUnitConverter;
                    // millimetres are shown with one decimal place and inches with two.
                    tranHeight = CIwUnitConverter.PtToMm(i_customPaperHeight);
                    tranWidth = CIwUnitConverter.PtToMm(i_customPaperWidth);
                    numberDecimals = DECIMAL_PLACE_FOR_MM;
                }
                // IWD 文書単位がインチの場合、高さと幅単位をInchに変更する
                else if (tranMarginUnit == DtLengthUnit.Inch)
                {
                    tranHeight = CIwUnitConverter.PtToInch(i_customPaperHeight);
                    tranWidth = CIwUnitConverter.PtToInch(i_customPaperWidth);
                    numberDecimals = DECIMAL_PLACE_FOR_INCH;
                }
                else
                {
                    CDtDefines.Logger.LogError("IWD内のユーザー定義用紙サイズ単位{0}が不正です", tranMarginUnit);
                }

                // Values are first rounded away from zero to one place more than will be shown,
                // then formatted with the shown number of places, which rounds again: a millimetre
                // value of 209.9736 becomes 209.97 and then 210.0, and an inch value of 8.2671
                // becomes 8.267 and then 8.27.
                tranHeight = Math.Round(tranHeight, (numberDecimals + 1), MidpointRounding.AwayFromZero);
                tranWidth = Math.Round(tranWidth, (numberDecimals + 1), MidpointRounding.AwayFromZero);

                // Builds f1 for millimetres or f2 for inches from the decimal count, overwriting
                // the earlier default.
                format = string.Format(CultureInfo.CurrentCulture, "{0}{1}", "f", numberDecimals);

                // Four outcomes: no name with both sizes zero gives the fixed text of
                // GL_IWD_0001_0065; no name with both set gives GL_IWD_0001_0063 filled with width
                // then height; a name with both zero gives GL_IWD_0001_0064 with the name; a name
                // with both set gives GL_IWD_0001_0059 with name, width and height. The zero tests
                // use the raw point values, not the rounded ones.
                if (string.IsNullOrEmpty(i_customPaperName))
                {
                    if (i_customPaperHeight == 0 && i_customPaperWidth == 0)
                    {
                        customPaperInfo = Application.Current.FindResource("GL_IWD_0001_0065") as string;
                        return customPaperInfo;
                    }

                    if (i_customPaperHeight != 0 && i_customPaperWidth != 0)
                    {
                        // Width is passed before height, so the format's first placeholder
                        // receives the width.
                        customPaperInfo = string.Format(CultureInfo.CurrentCulture,
                            Application.Current.FindResource("GL_IWD_0001_0063").ToString(),
                            tranWidth.ToString(format, CultureInfo.CurrentCulture),
                            tranHeight.ToString(format, CultureInfo.CurrentCulture));
                        return customPaperInfo;
                    }

                    // Reached when exactly one of height and width is zero; the method then falls
                    // through and returns string.Empty.
                    CDtDefines.Logger.LogError("IWD内のユーザー定義用紙が不正です");

                }
                else
                {
                    if (i_customPaperHeight == 0 && i_customPaperWidth == 0)
                    {
                        customPaperInfo = string.Format(CultureInfo.CurrentCulture,
                        Application.Current.FindResource("GL_IWD_0001_0064").ToString(), i_customPaperName);
                        return customPaperInfo;
                    }

                    if (i_customPaperHeight != 0 && i_customPaperWidth != 0)
                    {
                        customPaperInfo = string.Format(CultureInfo.CurrentCulture,
                            Application.Current.FindResource("GL_IWD_0001_0059").ToString(),
                            i_customPaperName, tranWidth.ToString(format, CultureInfo.CurrentCulture),
                            tranHeight.ToString(format, CultureInfo.CurrentCulture));
                        return customPaperInfo;
                    }

                    CDtDefines.Logger.LogError("IWD内のユーザー定義用紙が不正です");
                }
            }
            finally
            {
                // The finally block also runs on the early returns above, so every outcome is
                // logged together with the text returned.
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Return = {0}", customPaperInfo);
            }

            return customPaperInfo;
        }

        /// <summary>
        /// ヘッダー・フッターの非対応情報メッセージを編集
        /// </summary>
        private void createHeaderFooterInfo()
        {
            // The four collections are visited in a fixed order: layouted header, layouted footer,
            // document header, document footer. A null collection is skipped. Each pair of keys
            // passed on picks the prefix used when an item has no range and the prefix used with a
            // page range.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                // 非対応のレイアウトページヘッダー
                if (m_unSupportedHeaderFooterSettings.LayoutedPageHeader != null)
                {
                    // Each item may add several lines, all to m_unSupportedHeaderFooterMsgList,
                    // which createDocumentInfo appends after the document messages.
                    foreach (CDtUnSupportedHeaderFooterSettings.CDtHeaderFooter headerFooteritem in m_unSupportedHeaderFooterSettings.LayoutedPageHeader)
                    {
                        createHeaderFooterMessage(headerFooteritem, "GL_IWD_0001_0044", "GL_IWD_0001_0045", HaederFooterAttribute.LayoutedHaeder);
                    }
                }

                // 非対応のレイアウトページフッター
                if (m_unSupportedHeaderFooterSettings.LayoutedPageFooter != null)
                {
                    foreach (CDtUnSupportedHeaderFooterSettings.CDtHeaderFooter headerFooteritem in m_unSupportedHeaderFooterSettings.LayoutedPageFooter)
                    {
                        createHeaderFooterMessage(headerFooteritem, "GL_IWD_0001_0046", "GL_IWD_0001_0047", HaederFooterAttribute.LayoutedFooter);
                    }
                }

                // 非対応の文書ページヘッダ-
                if (m_unSupportedHeaderFooterSettings.DocumentPageHeader != null)
                {
                    foreach (CDtUnSupportedHeaderFooterSettings.CDtHeaderFooter headerFooteritem in m_unSupportedHeaderFooterSettings.DocumentPageHeader)
                    {
                        createHeaderFooterMessage(headerFooteritem, "GL_IWD_0001_0048", "GL_IWD_0001_0049", HaederFooterAttribute.DocumentHaeder);
                    }
                }

                // 非対応の文書ページフッター
                if (m_unSupportedHeaderFooterSettings.DocumentPageFooter != null)
                {
                    foreach (CDtUnSupportedHeaderFooterSettings.CDtHeaderFooter headerFooteritem in m_unSupportedHeaderFooterSettings.DocumentPageFooter)
                    {
                        createHeaderFooterMessage(headerFooteritem, "GL_IWD_0001_0050", "GL_IWD_0001_0051", HaederFooterAttribute.DocumentFooter);
                    }
                }

            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// ヘッダー・フッターメッセージを編集
        /// </summary>
        /// <param name="i_headerFooteritem">ヘッダー・フッター設定情報クラスのインスタンス</param>
        /// <param name="i_bookMsgKey">本に含め場合のリソースファイルから取得するメッセージキー値</param>
        /// <param name="i_rangeMsgKey">本に含めず場合のリソースファイルから取得するメッセージキー値</param>
        /// <param name="i_haederFooterAttribute">文書/レイアウトページのヘッダーフッタ識別値</param>
        private void createHeaderFooterMessage
            (CDtUnSupportedHeaderFooterSettings.CDtHeaderFooter i_headerFooteritem, string i_bookMsgKey, string i_rangeMsgKey, HaederFooterAttribute i_haederFooterAttribute)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_headerFooteritem, i_bookMsgKey, i_rangeMsgKey, i_haederFooterAttribute);

                // Each set flag adds one line made of the range prefix followed by the text of its
                // key, so an item with three flags yields three lines sharing the same prefix; the
                // flags are checked in this order, ending with the lost vertical font line.
                if (i_headerFooteritem.IsStartPage)
                {
                    string startPageMsg = createHeaderFooterMessage("GL_IWD_0001_0029", i_headerFooteritem, i_bookMsgKey, i_rangeMsgKey);
                    m_unSupportedHeaderFooterMsgList.Add(startPageMsg);
                }

                if (i_headerFooteritem.IsStartPageNumber)
                {
                    string startPageNumberMsg = createHeaderFooterMessage("GL_IWD_0001_0030", i_headerFooteritem, i_bookMsgKey, i_rangeMsgKey);
                    m_unSupportedHeaderFooterMsgList.Add(startPageNumberMsg);
                }

                if (i_headerFooteritem.IsStartChapter)
                {
                    string startChapterMsg = createHeaderFooterMessage("GL_IWD_0001_0032", i_headerFooteritem, i_bookMsgKey, i_rangeMsgKey);
                    m_unSupportedHeaderFooterMsgList.Add(startChapterMsg);
                }

                if (i_headerFooteritem.IsStartChapterNumber)
                {
                    string startChapterNumberMsg = createHeaderFooterMessage("GL_IWD_0001_0033", i_headerFooteritem, i_bookMsgKey, i_rangeMsgKey);
                    m_unSupportedHeaderFooterMsgList.Add(startChapterNumberMsg);
                }

                if (i_headerFooteritem.IsInnerChapterPageNumber)
                {
                    string innerChapterPageNumberMsg = createHeaderFooterMessage("GL_IWD_0001_0034", i_headerFooteritem, i_bookMsgKey, i_rangeMsgKey);
                    m_unSupportedHeaderFooterMsgList.Add(innerChapterPageNumberMsg);
                }

                // The lost vertical font line is the only one that formats a value, the font name,
                // into its text, so it goes through createHeaderFooterLostVerticalFontMessage
                // instead.
                if (i_headerFooteritem.IsLostVerticalFont)
                {
                    string lostVerticalFontNameMsg = createHeaderFooterLostVerticalFontMessage("GL_IWD_0001_0040",
                        i_headerFooteritem, i_bookMsgKey, i_rangeMsgKey);
                    m_unSupportedHeaderFooterMsgList.Add(lostVerticalFontNameMsg);
                }

            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// ヘッダー・フッター有効範囲前置文書の連結
        /// </summary>
        /// <param name="i_resourceKeys">リソースファイルから取得するメッセージキー値</param>
        /// <param name="i_headerFooteritem">ヘッダー・フッター設定情報クラスのインスタンス</param>
        /// <param name="i_bookMsgKey">本に含め場合のリソースファイルから取得するメッセージキー値</param>
        /// <param name="i_rangeMsgKey">本に含めず場合のリソースファイルから取得するメッセージキー値</param>
        /// <returns>整形した非対応のヘッダー・フッター前置文書情報</returns>
        private string createHeaderFooterPreFixMessage(string i_resourceKeys, CDtUnSupportedHeaderFooterSettings.CDtHeaderFooter i_headerFooteritem,
            string i_bookMsgKey, string i_rangeMsgKey)
        {
            // The prefix is the fixed text under i_bookMsgKey when the item has no range,
            // otherwise the range text under i_rangeMsgKey with both ends shifted by one.
            string rangeString = string.Empty;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_resourceKeys, i_headerFooteritem, i_bookMsgKey, i_rangeMsgKey);

                CDtUnSupportedHeaderFooterSettings.CDtRange headerFooterRange = i_headerFooteritem.HeaderFooterRange; ;
                if (headerFooterRange == null)
                {
                    rangeString = Application.Current.FindResource(i_bookMsgKey) as string;
                }
                else
                {
                    // Start and End are turned from zero-based into one-based numbers for display:
                    // a range with Start 0 and End 2 is shown as 1 and 3.
                    int range1 = headerFooterRange.Start + 1;
                    int range2 = headerFooterRange.End + 1;
                    rangeString = string.Format(CultureInfo.CurrentCulture,
                        Application.Current.FindResource(i_rangeMsgKey).ToString(), range1, range2);
                }
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Return = {0}", rangeString);
            }

            return rangeString;
        }

        /// <summary>
        /// ヘッダー・フッターメッセージを編集する
        /// </summary>
        /// <param name="i_resourceKeys">リソースファイルから取得するメッセージキー値</param>
        /// <param name="i_headerFooteritem">ヘッダー・フッター設定情報クラスのインスタンス</param>
        /// <param name="i_bookMsgKey">本に含め場合のリソースファイルから取得するメッセージキー値</param>
        /// <param name="i_rangeMsgKey">本に含めず場合のリソースファイルから取得するメッセージキー値</param>
        /// <returns>整形した非対応のヘッダー・フッター文書情報</returns>
        private string createHeaderFooterMessage(string i_resourceKeys, CDtUnSupportedHeaderFooterSettings.CDtHeaderFooter i_headerFooteritem,
            string i_bookMsgKey, string i_rangeMsgKey)
        {
            string message = string.Empty;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_resourceKeys, i_headerFooteritem, i_bookMsgKey, i_rangeMsgKey);

                // Prefix and fixed text are joined by one space; FindResource returns an object,
                // so the concatenation uses its ToString, and a null result leaves nothing after
                // the space.
                string rangeString = createHeaderFooterPreFixMessage(i_resourceKeys, i_headerFooteritem, i_bookMsgKey, i_rangeMsgKey);
                message = rangeString + " " + Application.Current.FindResource(i_resourceKeys);

            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Return = {0}", message);
            }

            return message;
        }

        /// <summary>
        /// 縦書きフォントが見つからない可能性がある場合のヘッダー・フッターメッセージを編集する
        /// </summary>
        /// <param name="i_resourceKeys">リソースファイルから取得するメッセージキー値</param>
        /// <param name="i_headerFooteritem">ヘッダー・フッター設定情報クラスのインスタンス</param>
        /// <param name="i_bookMsgKey">本に含め場合のリソースファイルから取得するメッセージキー値</param>
        /// <param name="i_rangeMsgKey">本に含めず場合のリソースファイルから取得するメッセージキー値</param>
        /// <returns>整形した非対応のヘッダー・フッター文書情報</returns>
        private string createHeaderFooterLostVerticalFontMessage(string i_resourceKeys, CDtUnSupportedHeaderFooterSettings.CDtHeaderFooter i_headerFooteritem,
            string i_bookMsgKey, string i_rangeMsgKey)
        {
            string message = string.Empty;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_resourceKeys, i_headerFooteritem, i_bookMsgKey, i_rangeMsgKey);

                // Uses the same prefix as the plain message, but the resource under i_resourceKeys
                // serves as a format string that receives LostVerticalFontName as its first
                // argument.
                string rangeString = createHeaderFooterPreFixMessage(i_resourceKeys, i_headerFooteritem, i_bookMsgKey, i_rangeMsgKey);
                message = rangeString + " " + string.Format(CultureInfo.CurrentCulture,
                        Application.Current.FindResource(i_resourceKeys).ToString(), i_headerFooteritem.LostVerticalFontName);
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Return = {0}", message);
            }

            return message;
        }

        /// <summary>
        /// チャプター情報を連結
        /// </summary>
        /// <returns>生成した変換情報文字列</returns>
        private string createChapterInfo()
        {
            string ret = string.Empty;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                // Each unsupported chapter yields a heading line with its ChapterNo from
                // GL_IWD_0001_0052, even when no flag below is set, followed by one indented line
                // per set flag.
                foreach (CDtUnSupportedChapterSettings unSupportedChapterSettings in m_iwdConvertInformation.UnSupportedChapterSettingsList)
                {
                    // The two-space indent marks lines that belong to the chapter heading above
                    // them; in the copied report the extra two-space prefix puts them four spaces
                    // deep.
                    string allowance = "  ";

                    m_unSupportedChapterMsgList.Add(string.Format(CultureInfo.CurrentCulture,
                        Application.Current.FindResource("GL_IWD_0001_0052").ToString(), unSupportedChapterSettings.ChapterNo));

                    if (unSupportedChapterSettings.IsChapterMsWatermark)
                    {
                        m_unSupportedChapterMsgList.Add(allowance + Application.Current.FindResource("GL_IWD_0001_0020"));
                    }

                    if (unSupportedChapterSettings.IsChapterPaperSource)
                    {
                        m_unSupportedChapterMsgList.Add(allowance + Application.Current.FindResource("GL_IWD_0001_0027"));
                    }

                    if (unSupportedChapterSettings.IsChapterColorMonoPrint)
                    {
                        // The colour/mono flag at chapter level uses key GL_IWD_0001_0043, not the
                        // document-level key GL_IWD_0001_0028.
                        m_unSupportedChapterMsgList.Add(allowance + Application.Current.FindResource("GL_IWD_0001_0043"));
                    }

                    if (unSupportedChapterSettings.IsChapterCustomPaper)
                    {
                        // The chapter's own custom paper values go through the same unit and
                        // rounding rules as the document-level paper; an empty result still adds a
                        // line holding just the indent.
                        string customPaperInfo = getCustomPaperLocaleSettingsMsg(
                        unSupportedChapterSettings.CustomPaperName,
                        unSupportedChapterSettings.CustomPaperHeight,
                        unSupportedChapterSettings.CustomPaperWidth);

                        m_unSupportedChapterMsgList.Add(allowance + customPaperInfo);
                    }
                }

                StringBuilder chapterBuilder = new StringBuilder();
                // Joined by the same rule as the document text: a break after every line but the
                // last, and an empty string when no chapter was listed.
                int count = 1;
                foreach (string documentMsg in m_unSupportedChapterMsgList)
                {
                    if (count < m_unSupportedChapterMsgList.Count)
                    {
                        chapterBuilder.Append(documentMsg + Environment.NewLine);
                    }
                    else
                    {
                        chapterBuilder.Append(documentMsg);
                    }
                    count++;
                }

                ret = chapterBuilder.ToString();
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Return = {0}", ret);
            }

            return ret;
        }

        /// <summary>
        /// ページ情報を連結
        /// </summary>
        /// <returns>生成したページ情報を編集</returns>
        private string createPageInfo()
        {
            string ret = string.Empty;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                // Each unsupported page adds a heading from GL_IWD_0001_0053 with its ChapterNo
                // and PageNo, then one indented line per set flag; pages have no custom paper
                // check.
                foreach (CDtUnSupportedPageSettings unSupportedPageSettings in m_iwdConvertInformation.UnSupportedPageSettingsList)
                {
                    m_unSupportedPageMsgList.Add(string.Format(CultureInfo.CurrentCulture,
                        Application.Current.FindResource("GL_IWD_0001_0053").ToString(), unSupportedPageSettings.ChapterNo, unSupportedPageSettings.PageNo));

                    string allowance = "  ";

                    if (unSupportedPageSettings.IsPageMsWatermark)
                    {
                        m_unSupportedPageMsgList.Add(allowance + Application.Current.FindResource("GL_IWD_0001_0020"));
                    }

                    if (unSupportedPageSettings.IsPagePageRotation)
                    {
                        m_unSupportedPageMsgList.Add(allowance + Application.Current.FindResource("GL_IWD_0001_0022"));
                    }

                    if (unSupportedPageSettings.IsPageColorMonoPrint)
                    {
                        m_unSupportedPageMsgList.Add(allowance + Application.Current.FindResource("GL_IWD_0001_0043"));
                    }
                }

                StringBuilder pageBuilder = new StringBuilder();
                // Joined like the chapter text, with no trailing break.
                int count = 1;
                foreach (string documentMsg in m_unSupportedPageMsgList)
                {
                    if (count < m_unSupportedPageMsgList.Count)
                    {
                        pageBuilder.Append(documentMsg + Environment.NewLine);
                    }
                    else
                    {
                        pageBuilder.Append(documentMsg);
                    }
                    count++;
                }

                ret = pageBuilder.ToString();
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Return = {0}", ret);
            }

            return ret;
        }

        /// <summary>
        /// 文書情報を設定
        /// </summary>
        private void setDocumentInfo()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                string documentInfo = createDocumentInfo();
                _iwdConvertInformationData.DocumentInfo = documentInfo;
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// チャプター情報を設定
        /// </summary>
        private void setChapterInfo()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                string chapterInfo = createChapterInfo();
                _iwdConvertInformationData.ChapterInfo = chapterInfo;
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// ページ情報を設定
        /// </summary>
        private void setPageInfo()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                string pageInfo = createPageInfo();
                _iwdConvertInformationData.PageInfo = pageInfo;
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// その他情報を設定
        /// </summary>
        private void setOthersInfo()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                // The printer name line is added only when the name is neither null nor empty.
                if (!string.IsNullOrEmpty(m_iwdConvertInformation.SelectPrinterName))
                {
                    string selectPrinterNameMsg = string.Empty;

                    selectPrinterNameMsg = string.Format(CultureInfo.CurrentCulture,
                        Application.Current.FindResource("GL_IWD_0001_0054").ToString(), m_iwdConvertInformation.SelectPrinterName);

                    m_unSupportedOthersMsgList.Add(selectPrinterNameMsg);
                }

                // Annotation messages are considered only when an annotation result exists; the
                // lost annotation font list is read from the conversion result itself, not from
                // AnnotationConvertResult.
                if (m_iwdConvertInformation.AnnotationConvertResult != null)
                {
                    // However many annotation fonts were lost, one fixed message is added, unlike
                    // text stamp fonts, which get one line per name.
                    if (0 < m_iwdConvertInformation.LostAnnotationStringVerticalFontName.Count)
                    {
                        string annotationStringFontMsg = string.Empty;

                        annotationStringFontMsg = Application.Current.FindResource("GL_IWD_0001_0055") as string;

                        m_unSupportedOthersMsgList.Add(annotationStringFontMsg);
                    }

                    // IsRounded on the annotation result adds the fixed message of
                    // GL_IWD_0001_0056.
                    if (m_iwdConvertInformation.AnnotationConvertResult.IsRounded)
                    {
                        string lgAnnotationMsg = string.Empty;

                        lgAnnotationMsg = Application.Current.FindResource("GL_IWD_0001_0056") as string;

                        m_unSupportedOthersMsgList.Add(lgAnnotationMsg);
                    }
                }

                // 生成したその他情報を結合する
                StringBuilder othersBuilder = new StringBuilder();
                // Joined by the same last-line rule and stored directly on the data object.
                int count = 1;
                foreach (string query in m_unSupportedOthersMsgList)
                {
                    if (count < m_unSupportedOthersMsgList.Count)
                    {
                        othersBuilder.Append(query + Environment.NewLine);
                    }
                    else
                    {
                        othersBuilder.Append(query);
                    }
                    count++;
                }

                _iwdConvertInformationData.OthersInfo = othersBuilder.ToString();
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 生成したコピー情報
        /// </summary>
        /// <returns>コピーメッセージ表示ダイヤログ文章</returns>
        private string createCopyMessageData()
        {
            // Builds the clipboard text from the message lists filled in the constructor rather
            // than from IwdConvertInformationData, so it matches the text built then even if that
            // property was replaced. Every line gets a two-space prefix, each non-empty group gets
            // a title line, and groups are separated by one blank line.
            StringBuilder copyMessageBuilder = new StringBuilder();
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                string allowance = "  ";

                // Document and header/footer messages form one section, as in the dialog; the
                // single break between them carries no indent because each following line brings
                // its own.
                StringBuilder documentBuilder = new StringBuilder();
                // Unlike the dialog joins, the indent is appended before each message and the
                // break after it, again with none after the last.
                int count = 1;
                foreach (string docdMsg in m_unSupportedDocumentMsgList)
                {
                    documentBuilder.Append(allowance);
                    documentBuilder.Append(docdMsg);

                    if (count < m_unSupportedDocumentMsgList.Count)
                    {
                        documentBuilder.Append(Environment.NewLine);
                    }

                    count++;
                }

                // count is reset so the header/footer lines follow the same last-line rule.
                count = 1;

                if (0 < m_unSupportedDocumentMsgList.Count && 0 < m_unSupportedHeaderFooterMsgList.Count)
                {
                    documentBuilder.Append(Environment.NewLine);
                }

                // 生成した非対応のヘッダー・フッタ情報を連結
                foreach (string hfMsg in m_unSupportedHeaderFooterMsgList)
                {
                    documentBuilder.Append(allowance);
                    documentBuilder.Append(hfMsg);

                    if (count < m_unSupportedHeaderFooterMsgList.Count)
                    {
                        documentBuilder.Append(Environment.NewLine);
                    }

                    count++;
                }

                StringBuilder chapterBuilder = new StringBuilder();
                count = 1;

                foreach (string chapterMsg in m_unSupportedChapterMsgList)
                {
                    chapterBuilder.Append(allowance);
                    chapterBuilder.Append(chapterMsg);

                    if (count < m_unSupportedChapterMsgList.Count)
                    {
                        chapterBuilder.Append(Environment.NewLine);
                    }

                    count++;
                }

                StringBuilder pageBuilder = new StringBuilder();
                count = 1;

                foreach (string pageMsg in m_unSupportedPageMsgList)
                {
                    pageBuilder.Append(allowance);
                    pageBuilder.Append(pageMsg);

                    if (count < m_unSupportedPageMsgList.Count)
                    {
                        pageBuilder.Append(Environment.NewLine);
                    }

                    count++;
                }

                StringBuilder othersBuilder = new StringBuilder();
                count = 1;

                foreach (string othersMsg in m_unSupportedOthersMsgList)
                {
                    othersBuilder.Append(allowance);
                    othersBuilder.Append(othersMsg);

                    if (count < m_unSupportedOthersMsgList.Count)
                    {
                        othersBuilder.Append(Environment.NewLine);
                    }

                    count++;
                }

                // Each section builder holds its title, a line break and its indented lines, or
                // stays empty when its group has no messages, so empty groups leave no title in
                // the report.
                StringBuilder documentInfoBuilder = new StringBuilder();
                StringBuilder chapterInfoBuilder = new StringBuilder();
                StringBuilder pageInfoBuilder = new StringBuilder();
                StringBuilder otherInfoBuilder = new StringBuilder();

                // documentBuilder has content only when at least one document or header/footer
                // message exists.
                if (0 < documentBuilder.Length)
                {
                    string documentInfoTitle = Application.Current.FindResource("GL_IWD_0001_0067") as string;
                    documentInfoBuilder.Append(documentInfoTitle);
                    documentInfoBuilder.Append(Environment.NewLine);
                    documentInfoBuilder.Append(documentBuilder);
                }

                if (0 < chapterBuilder.Length)
                {
                    // Two breaks end the last line of the previous section and leave one blank
                    // line; a section with nothing before it starts directly with its title. For
                    // example, with no document messages but chapter and page messages, the report
                    // opens with the chapter title and has one blank line before the page title.
                    if (0 < documentInfoBuilder.Length)
                    {
                        chapterInfoBuilder.Append(Environment.NewLine);
                        chapterInfoBuilder.Append(Environment.NewLine);
                    }
                    string chapterInfoTitle = Application.Current.FindResource("GL_IWD_0001_0068") as string;
                    chapterInfoBuilder.Append(chapterInfoTitle);
                    chapterInfoBuilder.Append(Environment.NewLine);
                    chapterInfoBuilder.Append(chapterBuilder);
                }

                if (0 < pageBuilder.Length)
                {
                    // The page section is preceded by a blank line if either the document or the
                    // chapter section has content.
                    if (0 < documentInfoBuilder.Length || 0 < chapterInfoBuilder.Length)
                    {
                        pageInfoBuilder.Append(Environment.NewLine);
                        pageInfoBuilder.Append(Environment.NewLine);
                    }

                    string PageInfoTitle = Application.Current.FindResource("GL_IWD_0001_0069") as string;
                    pageInfoBuilder.Append(PageInfoTitle);
                    pageInfoBuilder.Append(Environment.NewLine);
                    pageInfoBuilder.Append(pageBuilder);
                }

                if (0 < othersBuilder.Length)
                {
                    // The others section checks all three earlier sections, so it is separated
                    // whenever any of them has content.
                    if (0 < documentInfoBuilder.Length || 0 < chapterInfoBuilder.Length || 0 < pageInfoBuilder.Length)
                    {
                        otherInfoBuilder.Append(Environment.NewLine);
                        otherInfoBuilder.Append(Environment.NewLine);
                    }

                    string OthersInfoTitle = Application.Current.FindResource("GL_IWD_0001_0070") as string;
                    otherInfoBuilder.Append(OthersInfoTitle);
                    otherInfoBuilder.Append(Environment.NewLine);
                    otherInfoBuilder.Append(othersBuilder);
                }

                // Empty section builders add nothing, so with no messages at all the copy text is
                // an empty string.
                copyMessageBuilder.Append(documentInfoBuilder);
                copyMessageBuilder.Append(chapterInfoBuilder);
                copyMessageBuilder.Append(pageInfoBuilder);
                copyMessageBuilder.Append(otherInfoBuilder);
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Return = {0}", copyMessageBuilder);
            }

            return copyMessageBuilder.ToString();
        }

        /// <summary>
        /// 親ウィンドウを基準としたウィンドウ表示に位置
        /// <para>親ウィンドウを基準に表示位置を設定するには、<paramref name="i_owner"/>に親ウィンドウ オブジェクトを指定することが必須条件</para>
        /// </summary>
        /// <param name="io_targetWindow">ウィンドウ</param>
        /// <param name="i_owner">ウィンドウの親オブジェクト</param>
        private static void setWindowStartupLocation(Window io_targetWindow, Window i_owner)
        {
            // Only the target window is required; a null owner just means centring on the screen.
            if (io_targetWindow == null)
            {
                CDtDefines.Logger.LogError(nameof(io_targetWindow));
                throw new ArgumentNullException(nameof(io_targetWindow), @"引数がnullです");
            }

            // 表示位置を、このWindow要素が最初に表示されるときの画面の中央
            WindowStartupLocation startupLocation = WindowStartupLocation.CenterScreen;

            // 親ウィンドウは表示状態
            if (i_owner != null && i_owner.IsVisible)
            {
                // 表示位置を、Owner プロパティで指定された所有 Window の中央
                startupLocation = WindowStartupLocation.CenterOwner;
            }

            // 表示位置
            io_targetWindow.WindowStartupLocation = startupLocation;
        }

        /// <summary>
        /// 用語集ファイルの設定
        /// </summary>
        private static void setGlossaryFile()
        {
            // The key lookups in this class go through Application.Current, so the glossary is
            // registered in the application's merged dictionaries rather than the window's.
            CDtGlossaryHelper.AddGlossaryResource(
                Application.Current.Resources.MergedDictionaries, "gl_elrovo_iwd_convert.xaml");
        }

        #endregion

        #region EventHandler

        /// <summary>
        /// ダイヤログ表示直前
        /// </summary>
        /// <param name="i_sender">event sender</param>
        /// <param name="i_e">event parameters</param>
        private void loadedEventHandler(object i_sender, RoutedEventArgs i_e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}", i_sender, i_e);

                // Uses whatever Owner the caller assigned before showing; without one, or when it
                // is not visible, the dialog is centred on the screen.
                setWindowStartupLocation(this, Owner);
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 「コピー」ボタンが押下時の処理
        /// </summary>
        /// <param name="i_sender">event sender</param>
        /// <param name="i_e">event parameters</param>
        private void btnCopyClickEventHandler(object i_sender, RoutedEventArgs i_e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}", i_sender, i_e);

                // The text is rebuilt on each click from the same lists, so repeated copies give
                // identical text.
                string documentMsg = createCopyMessageData();
                try
                {
                    // Passing true asks the clipboard to keep the data after the application
                    // exits.
                    Clipboard.SetDataObject(documentMsg, true);
                }
                catch (System.Runtime.InteropServices.ExternalException eException)
                {
                    // ExternalException is raised when the clipboard cannot be opened, for example
                    // while another process holds it; the failure is logged and one more attempt
                    // is made.
                    CDtDefines.Logger.LogErrorException(eException);

                    // Sleep(0) gives up the rest of the current time slice before the single
                    // retry.
                    System.Threading.Thread.Sleep(0);
                    try
                    {
                        Clipboard.SetDataObject(documentMsg, true);
                    }
                    catch (System.Runtime.InteropServices.ExternalException e)
                    {
                        // A second failure is only logged and not rethrown, so the click ends
                        // without an error reaching the user and without the text being copied.
                        CDtDefines.Logger.LogErrorException(e);
                    }
                }
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// ダイヤログを閉じる
        /// </summary>
        /// <param name="i_sender">event sender</param>
        /// <param name="i_e">event parameters</param>
        private void ButtonClickHandler(object i_sender, RoutedEventArgs i_e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}", i_sender, i_e);

                // Setting DialogResult to true closes a window shown with ShowDialog and makes
                // that call return true.
                DialogResult = true;
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion
    }
}
