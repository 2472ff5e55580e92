/*
 * Holds the private data of a rich text object: font settings, horizontal alignment and
 * transparency, tagged with type version 1.0. These are taken from the first paragraph and first
 * run of an annotation's rich text. The constructors for free text, callout and manuscript text
 * annotations pass that rich text to Initialize. The constructor taking base data leaves all three
 * values null for personalDeserialize to fill. personalSerialize writes the font block, then
 * alignment and transparency only when they have a value. personalDeserialize reads them back by
 * marker and skips all parsing when the data carries a newer major type version.
 */
namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Text;
    using Selnevel.iW.Wrapper.CPDFL.Common;

    /// <summary>
    /// RichTextObject用PrivateData Format : "RichTextObject_ver1.0_type#:1_permission#:1__FontInfo#<...>#FontInfo".
    /// </summary>
    public class CDtPDFPrivateDataRichTextObject : CDtPDFPrivateData
    {
        #region private member variable

        /// <summary>
        /// 透過度文字列.
        /// </summary>
        private const string STRINGKEY_TRANSPARENCY = "Transparency#:";

        /// <summary>
        /// RichText用TypeVersion.
        /// </summary>
        private const string PRIVATEDATA_RICHTEXT_TYPE_VERSION = "1.0";
        #endregion

        #region プロパティ

        /// <summary>
        /// Gets フォント用基本情報.
        /// </summary>
        public CDtPDFPrivateDataFontSettings FontSettings { get; private set; }

        /// <summary>
        /// Gets TEXT抽象部分のAlignment情報.
        /// </summary>
        public DtHorizontalAlignment? Alignment { get; private set; }

        /// <summary>
        /// Gets 透過度情報.
        /// </summary>
        public double? Transparency { get; private set; }

        /// <summary>
        /// Gets a value indicating whether Whether is a data of currently TypeVersion or an old data.
        /// </summary>
        public override bool IsCurrentTypeVersion
        {
            get
            {
                // Exact ordinal match with "1.0"; any other text, or null, counts as not current.
                return string.Equals(this.TypeVersion, CDtPDFPrivateDataRichTextObject.PRIVATEDATA_RICHTEXT_TYPE_VERSION, StringComparison.Ordinal);
            }
        }
        #endregion

        #region コンストラクタ

        /// <summary>
        ///  Initializes a new instance of the <see cref="CDtPDFPrivateDataRichTextObject"/> class.
        ///  逆シリアライズ用コンストラクタです.
        /// </summary>
        /// <param name="i_baseData">基本情報を持つデータ<see cref="CDtPDFPrivateData"/>.</param>
        public CDtPDFPrivateDataRichTextObject(CDtPDFPrivateData i_baseData)
            : base(i_baseData)
        {
            // All three values stay null until personalDeserialize finds their markers, so a
            // missing marker can be told apart from a default value.
            this.FontSettings = null;
            this.Alignment = null;
            this.Transparency = null;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtPDFPrivateDataRichTextObject"/> class.
        /// Freetextの新規生成で呼ばれるExportPrivateData.
        /// </summary>
        /// <param name="i_annotationInfo">アノテーション情報.</param>
        /// <param name="i_date">Date.</param>
        public CDtPDFPrivateDataRichTextObject(CDtFreeTextAnnotationInfo i_annotationInfo, CIwDate i_date)
            : base(i_annotationInfo, i_date)
        {
            // Initialize accepts a null rich text, or one with no paragraphs, and then captures
            // nothing.
            this.Initialize(i_annotationInfo.RichTextData);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtPDFPrivateDataRichTextObject"/> class.
        /// Calloutの新規生成で呼ばれるExportPrivateData.
        /// </summary>
        /// <param name="i_annotationInfo">アノテーション情報.</param>
        /// <param name="i_date">Date.</param>
        public CDtPDFPrivateDataRichTextObject(CDtCalloutAnnotationInfo i_annotationInfo, CIwDate i_date)
            : base(i_annotationInfo, i_date)
        {
            // A null callout annotation skips Initialize, leaving all three values unset.
            if (i_annotationInfo != null)
            {
                this.Initialize(i_annotationInfo.RichTextData);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtPDFPrivateDataRichTextObject"/> class.
        /// 注釈の場合はPopupのRichTextの情報を使用する.
        /// </summary>
        /// <param name="i_annotationInfo">アノテーション情報.</param>
        /// <param name="i_date">Date.</param>
        public CDtPDFPrivateDataRichTextObject(CDtManuscriptTextAnnotationInfo i_annotationInfo, CIwDate i_date)
            : base(i_annotationInfo, i_date)
        {
            // Manuscript text annotations keep their rich text in the popup, so that is what gets
            // captured; with no popup, nothing is captured.
            if (i_annotationInfo != null
                && i_annotationInfo.PopupInfo != null)
            {
                this.Initialize(i_annotationInfo.PopupInfo.RichTextData);
            }
        }
        #endregion

        #region メソッド
        #region protected

        /// <summary>
        /// Overloaded method.
        /// </summary>
        /// <returns>result.</returns>
        protected override string personalSerialize()
        {
            string result = string.Empty;

            try
            {
                StringBuilder body = new StringBuilder();
                // The font block comes first, followed by the optional alignment and transparency,
                // each with an underscore and its marker in front.
                body.Append(CDtPDFPrivateData.serializeFontData(this.FontSettings));

                // Alignment is written as its enum member name, which personalDeserialize matches
                // back by name.
                if (this.Alignment.HasValue)
                {
                    body.Append('_');
                    body.Append(CDtPDFPrivateData.STRINGKEY_ALIGNMENT);
                    body.Append(Enum.GetName(typeof(DtHorizontalAlignment), this.Alignment));
                }

                // Uses the invariant culture, so 0.5 is written as "_Transparency#:0.5" under any
                // locale and parses back with the same culture.
                if (this.Transparency.HasValue)
                {
                    body.Append('_');
                    body.Append(CDtPDFPrivateDataRichTextObject.STRINGKEY_TRANSPARENCY);
                    body.Append(this.Transparency.Value.ToString(CultureInfo.InvariantCulture));
                }

                result = body.ToString();
            }
            catch (System.Exception ex)
            {
                // Logs, then rethrows with throw; so callers still see the original exception and
                // stack.
                CDtDefines.LOGGER.LogErrorException(ex);

                // 異常処理
                throw;
            }

            return result;
        }

        /// <summary>
        /// 入力されたデータをデターシリアライズし、パラメーターに格納する.
        /// </summary>
        /// <param name="i_serializeData">入力文字列<see cref="CDtPDFPrivateData"/>.</param>
        protected override void personalDeserialize(string i_serializeData)
        {
            if (i_serializeData == null)
            {
                throw new ArgumentNullException("i_serializeData");
            }

            bool isMajorUp = false;
            // TypeVersion is read only when its marker is present. Without it, isMajorUp stays
            // false and the data is parsed normally.
            if (i_serializeData.IndexOf("_TypeVersion#:", StringComparison.Ordinal) != -1)
            {
                this.TypeVersion = CDtPDFPrivateData.getSplitString(i_serializeData, 0, CDtPDFPrivateData.STRINGKEY_TYPE_VERSION);

                isMajorUp = IsMajorUpTypeVersionRichText();
            }

            // For newer major data nothing is parsed, so FontSettings, Alignment and Transparency
            // all remain null.
            if (isMajorUp)
            {
                // 自分のタイプバージョンより上はデシリアライズしない
            }
            else
            {
                // Markers are keyed by their position in the string. The block markers below are
                // added with the leading underscore skipped and removed from the name, and a
                // marker found at position 0 is ignored.
                SortedList<int, string> temp = CDtPDFPrivateData.analysisSerializeData(i_serializeData);
                string[] choicedStr = new string[] { "_Alignment#:", "_Transparency#:", "_FontInfo#<", "_>#FontInfo" };
                foreach (string item in choicedStr)
                {
                    int index = i_serializeData.IndexOf(item, StringComparison.Ordinal);
                    if (index > 0)
                    {
                        index++;
                        temp.Add(index, item.Replace('_'.ToString(), ""));
                    }
                }

                // Ascending positions let each marker pass the following marker's name as the end
                // of its value.
                IList<int> keyList = temp.Keys;
                for (int i = 0; i < keyList.Count; i++)
                {
                    string keyStr = temp[keyList[i]];

                    switch (keyStr)
                    {
                        // FontSettings is null on this path until first needed, so each font case
                        // creates it on demand. A flag on its own sets only that one attribute.
                        case CDtPDFPrivateData.STRINGKEY_HAS_BOLD:
                            this.FontSettings = this.FontSettings ?? new CDtPDFPrivateDataFontSettings();
                            this.FontSettings.IsBold = true;
                            break;
                        case CDtPDFPrivateData.STRINGKEY_HAS_ITALIC:
                            this.FontSettings = this.FontSettings ?? new CDtPDFPrivateDataFontSettings();
                            this.FontSettings.IsItalic = true;
                            break;
                        case CDtPDFPrivateData.STRINGKEY_HAS_STRIKETHROUGH:
                            this.FontSettings = this.FontSettings ?? new CDtPDFPrivateDataFontSettings();
                            this.FontSettings.IsStrikethrough = true;
                            break;
                        case CDtPDFPrivateData.STRINGKEY_HAS_UNDERLINE:
                            this.FontSettings = this.FontSettings ?? new CDtPDFPrivateDataFontSettings();
                            this.FontSettings.IsUnderline = true;
                            break;

                        // TypeVersion was already read before the loop, so its marker is ignored
                        // here.
                        case CDtPDFPrivateData.STRINGKEY_TYPE_VERSION:
                            break;

                        default:
                            string result = string.Empty;
                            // The last marker has no successor, so its value is read without an
                            // end marker.
                            if (i == keyList.Count - 1)
                            {
                                result = CDtPDFPrivateData.getSplitString(i_serializeData, keyList[i], temp[keyList[i]]);
                            }
                            else
                            {
                                result = CDtPDFPrivateData.getSplitString(i_serializeData, keyList[i], temp[keyList[i]], temp[keyList[i + 1]]);
                            }

                            // Empty values are skipped, leaving the property as it was.
                            if (!string.IsNullOrEmpty(result))
                            {
                                keyStr = temp[keyList[i]];
                                switch (keyStr)
                                {
                                    case CDtPDFPrivateData.STRINGKEY_TEXTBOX_FONTNAME:
                                        this.FontSettings = this.FontSettings ?? new CDtPDFPrivateDataFontSettings();
                                        this.FontSettings.FontName = result;
                                        break;
                                    case CDtPDFPrivateData.STRINGKEY_FONTSIZE:
                                        this.FontSettings = this.FontSettings ?? new CDtPDFPrivateDataFontSettings();
                                        // Uses the invariant culture for parsing; non-numeric text
                                        // throws FormatException.
                                        this.FontSettings.FontSize = double.Parse(result, CultureInfo.InvariantCulture);
                                        break;
                                    case CDtPDFPrivateData.STRINGKEY_FONTCOLOR:
                                        this.FontSettings = this.FontSettings ?? new CDtPDFPrivateDataFontSettings();
                                        // Red goes into the lowest byte: "#0000FF" gives R 0, G 0,
                                        // B 255, which packs to 255 << 16 = 16711680.
                                        System.Drawing.Color color_r = System.Drawing.ColorTranslator.FromHtml(result);
                                        this.FontSettings.TextColor = color_r.B << 16 | color_r.G << 8 | color_r.R;
                                        break;
                                    case CDtPDFPrivateData.STRINGKEY_ALIGNMENT:
                                        // The stored text is compared case-sensitively with each
                                        // member name, and the first match wins. An unknown name
                                        // leaves Alignment unchanged.
                                        foreach (DtHorizontalAlignment item in Enum.GetValues(typeof(DtHorizontalAlignment)))
                                        {
                                            if (string.Compare(Enum.GetName(typeof(DtHorizontalAlignment), item), result, StringComparison.Ordinal) == 0)
                                            {
                                                this.Alignment = item;
                                                break;
                                            }
                                        }

                                        break;
                                    case CDtPDFPrivateDataRichTextObject.STRINGKEY_TRANSPARENCY:
                                        // Transparency does not depend on font settings and is
                                        // parsed with the invariant culture.
                                        this.Transparency = double.Parse(result, CultureInfo.InvariantCulture);
                                        break;
                                }
                            }

                            break;
                    }
                }
            }
        }
        #endregion
        #region public

        /// <summary>
        /// TypeVersion分岐.
        /// </summary>
        /// <returns>result.</returns>
        public bool IsMajorUpTypeVersionRichText()
        {
            // Returns true when TypeVersion is a newer major version; personalDeserialize uses it
            // to skip parsing.
            return CDtPDFPrivateData.isMajorUpTypeVersion(CDtPDFPrivateDataRichTextObject.PRIVATEDATA_RICHTEXT_TYPE_VERSION, this.TypeVersion);
        }

        /// <summary>
        /// プロパティの一覧を連結した文字列を返す.
        /// </summary>
        /// <returns>result.</returns>
        public override string ToString()
        {
            // The parts are joined without separators, and null values format as empty.
            StringBuilder body = new StringBuilder();
            body.Append(string.Format(CultureInfo.CurrentCulture, "base: {0}", base.ToString()));
            body.Append(string.Format(CultureInfo.CurrentCulture, "FontSettings: {0}", this.FontSettings));
            body.Append(string.Format(CultureInfo.CurrentCulture, "Alignment: {0}", this.Alignment));
            body.Append(string.Format(CultureInfo.CurrentCulture, "Transparency: {0}", this.Transparency));
            return body.ToString();
        }
        #endregion
        #region private

        /// <summary>
        /// リッチテキスト情報の先頭段落・先頭ランから設定を取り込む.
        /// </summary>
        /// <param name="i_richTextData">i_richTextData.</param>
        private void Initialize(CDtPDFRichTextData i_richTextData)
        {
            // Only the first paragraph and its first run are used; later paragraphs or runs with
            // other fonts are not reflected.
            if (i_richTextData != null
                && i_richTextData.ParagraphDataList != null
                && i_richTextData.ParagraphDataList.Count > 0)
            {
                // Alignment is taken even when the paragraph has no runs.
                this.Alignment = i_richTextData.ParagraphDataList[0].Alignment;

                if (i_richTextData.ParagraphDataList[0].RunDataList != null
                && i_richTextData.ParagraphDataList[0].RunDataList.Count > 0)
                {
                    this.FontSettings = new CDtPDFPrivateDataFontSettings(i_richTextData.ParagraphDataList[0].RunDataList[0].FontSettings);
                    // Transparency is read from the same run's font settings as the font.
                    this.Transparency = i_richTextData.ParagraphDataList[0].RunDataList[0].FontSettings.Transparency;

                    // The type version is stamped only when a run was found, so rich text without
                    // runs leaves TypeVersion as the base constructor set it.
                    this.TypeVersion = CDtPDFPrivateDataRichTextObject.PRIVATEDATA_RICHTEXT_TYPE_VERSION;
                }
            }
        }
        #endregion
        #endregion
    }
}
