/*
 * Holds the private data of a date stamp: font settings and date detail settings on top of the
 * stamp data of its base class, tagged with type version 1.0. One constructor captures these from
 * a stamp annotation so they can be written out. The other constructor takes base data and is the
 * starting point before personalDeserialize fills the fields from a serialized string.
 * personalSerialize writes the font block, then the base stamp data, then the date block.
 * personalDeserialize reads the type version first and skips everything else when the data is a
 * major version newer than this class handles.
 */
namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Text;
    using System.Text.RegularExpressions;
    using Selnevel.iW.Wrapper.CPDFL.Common;
    using System.Drawing;

    /// <summary>
    /// 日付情報PrivateData Format : "Date_ver1.0_StampID#:Date 0:_FontInfo#<...>#FontInfo_TypeVersion#:ver1.0".
    /// </summary>
    public class CDtPDFPrivateDataDateStamp : CDtPDFPrivateDataStamp
    {
        #region private member variable

        /// <summary>
        /// 日付スタンプTypeVersion.
        /// </summary>
        private const string PRIVATEDATA_DATESTAMP_TYPE_VERSION = "1.0";

        /// <summary>
        /// フォント情報.
        /// </summary>
        private CDtPDFPrivateDataFontSettings _fontSettings = null;
        #endregion

        #region プロパティ

        /// <summary>
        /// Gets or sets フォント情報.
        /// </summary>
        public CDtPDFPrivateDataFontSettings FontSettings
        {
            // Creates an empty font settings object on first read. The getter therefore never
            // returns null, even after the setter was given null, and both serialize and
            // deserialize rely on that.
            get
            {
                if (this._fontSettings == null)
                {
                    this._fontSettings = new CDtPDFPrivateDataFontSettings();
                }
                
                return this._fontSettings;
            }

            set { this._fontSettings = value; }
        }

        /// <summary>
        /// Gets 日付詳細設定情報.
        /// </summary>
        public CDtDateDetailSettings DateDetailSettings { get; private set; }

        /// <summary>
        /// Gets a value indicating whether Whether is a data of currently TypeVersion or an old data.
        /// </summary>
        public override bool IsCurrentTypeVersion
        {
            get
            {
                // Exact ordinal match with "1.0"; any other text, including "1.00" or null, counts
                // as not current.
                return string.Equals(this.TypeVersion, CDtPDFPrivateDataDateStamp.PRIVATEDATA_DATESTAMP_TYPE_VERSION, StringComparison.Ordinal);
            }
        }
        #endregion

        #region コンストラクタ

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtPDFPrivateDataDateStamp"/> class.
        /// 逆シリアライズ用コンストラクタです.
        /// </summary>
        /// <param name="i_baseData">基本情報を持つデータ<see cref="CDtPDFPrivateData"/>.</param>
        public CDtPDFPrivateDataDateStamp(CDtPDFPrivateData i_baseData)
            : base(i_baseData)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtPDFPrivateDataDateStamp"/> class.
        /// Overloaded method.
        /// </summary>
        /// <param name="i_annotationInfo">アノテーション情報.</param>
        /// <param name="i_date">Date.</param>
        public CDtPDFPrivateDataDateStamp(CDtStampAnnotationInfo i_annotationInfo, CIwDate i_date)
            : base(i_annotationInfo, i_date)
        {
            // A null annotation leaves FontSettings to its lazy default and DateDetailSettings
            // unset, but the type version is still stamped below.
            if (i_annotationInfo != null)
            {
                // Only the first text block's font is recorded; the fonts of later blocks are not
                // captured.
                if (i_annotationInfo.PDFTextStampInfo != null
                    && i_annotationInfo.PDFTextStampInfo.BlockTextInfoList != null
                    && i_annotationInfo.PDFTextStampInfo.BlockTextInfoList.Count > 0)
                {
                    this.FontSettings = new CDtPDFPrivateDataFontSettings(i_annotationInfo.PDFTextStampInfo.BlockTextInfoList[0].TextFontSettings);
                }

                // Takes the annotation's date detail settings as they are, which may themselves be
                // null.
                this.DateDetailSettings = i_annotationInfo.DateDetailSettings;
            }

            // Assigned after the base constructor has run, so this class's version wins over
            // anything the base assigned.
            this.TypeVersion = CDtPDFPrivateDataDateStamp.PRIVATEDATA_DATESTAMP_TYPE_VERSION;
        }
        #endregion

        #region メソッド

        /// <summary>
        /// Overloaded method.
        /// TypeVersion分岐.
        /// </summary>
        /// <returns>result.</returns>
        public override bool IsMajorUpTypeVersionStamp()
        {
            // Compares this class's version with the TypeVersion read from data; true means the
            // data comes from a newer major version and must not be parsed.
            return CDtPDFPrivateData.isMajorUpTypeVersion(
                CDtPDFPrivateDataDateStamp.PRIVATEDATA_DATESTAMP_TYPE_VERSION,
                this.TypeVersion);
        }

        /// <summary>
        /// 『Base Class Eliminate』
        /// プロパティの一覧を連結した文字列を返す.
        /// </summary>
        /// <returns>連結した文字列を返す.</returns>
        public override string ToString()
        {
            // The parts are concatenated with no separator between them, and a null
            // DateDetailSettings formats as an empty value.
            StringBuilder body = new StringBuilder();
            body.Append(string.Format(CultureInfo.CurrentCulture, "base: {0}", base.ToString()));
            body.Append(string.Format(CultureInfo.CurrentCulture, "FontSettings: {0}", this.FontSettings));
            body.Append(string.Format(CultureInfo.CurrentCulture, "DateDetailSettings: {0}", this.DateDetailSettings));
            return body.ToString();
        }
        #endregion

        #region private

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
                // Written order: the font block first, then the base class's stamp fields, an
                // underscore separator, then the date fields serialized with the true flag.
                body.Append(CDtPDFPrivateData.serializeFontData(this.FontSettings));
                body.Append(base.personalSerialize());
                body.Append('_');
                body.Append(CDtPDFPrivateDataStamp.serializeDateData(this.DateDetailSettings, true));
                result = body.ToString();
            }
            catch (System.Exception ex)
            {
                // Logs, then rethrows with throw; so the original stack trace is kept and no
                // partial result is ever returned.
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
            // TypeVersion is read only when its marker is present. Without the marker, isMajorUp
            // stays false and unversioned data is parsed normally.
            if (i_serializeData.IndexOf("_TypeVersion#:", StringComparison.Ordinal) != -1)
            {
                this.TypeVersion = CDtPDFPrivateData.getSplitString(i_serializeData, 0, CDtPDFPrivateData.STRINGKEY_TYPE_VERSION);

                isMajorUp = IsMajorUpTypeVersionStamp();
            }

            // For newer major data nothing is read, not even the base stamp fields, so the object
            // keeps its constructor state.
            if (isMajorUp)
            {
                // 自分のタイプバージョンより上はデシリアライズしない
            }
            else
            {
                // The base class parses its own fields first; the loop below then handles the font
                // and date keys.
                base.personalDeserialize(i_serializeData);

                // The returned list maps each marker's position in the string to its name. The
                // block markers added below join that list, so walking it in key order visits
                // every marker in text order.
                SortedList<int, string> temp = CDtPDFPrivateData.analysisSerializeData(i_serializeData);
                string[] choicedStr = new string[] { "_DateInfoList#<", "_>#DateInfoList", "_FontInfo#<", "_>#FontInfo" };
                foreach (string item in choicedStr)
                {
                    // A marker found at position 0 is ignored because the check is index > 0. The
                    // index moves past the leading underscore and every underscore is dropped from
                    // the stored name, so "_FontInfo#<" found at 20 is stored as key 21 with
                    // "FontInfo#<". SortedList.Add throws ArgumentException if that position is
                    // already a key.
                    int index = i_serializeData.IndexOf(item, StringComparison.Ordinal);
                    if (index > 0)
                    {
                        index++;
                        temp.Add(index, item.Replace('_'.ToString(), ""));
                    }
                }

                // Keys come out in ascending position order, which lets entry i+1 serve as the end
                // marker for entry i.
                IList<int> keyList = temp.Keys;
                for (int i = 0; i < keyList.Count; i++)
                {
                    int splitKey = keyList[i];
                    string keyStr = temp[splitKey];

                    switch (keyStr)
                    {
                        // The stamp ID marker is passed over here.
                        case CDtPDFPrivateData.STRINGKEY_STAMP_ID:
                            break;

                        // Flag markers carry no value: their presence alone turns the attribute
                        // on, and an absent flag leaves the default.
                        case CDtPDFPrivateData.STRINGKEY_HAS_BOLD:
                            this.FontSettings.IsBold = true;
                            break;
                        case CDtPDFPrivateData.STRINGKEY_HAS_ITALIC:
                            this.FontSettings.IsItalic = true;
                            break;
                        case CDtPDFPrivateData.STRINGKEY_HAS_STRIKETHROUGH:
                            this.FontSettings.IsStrikethrough = true;
                            break;
                        case CDtPDFPrivateData.STRINGKEY_HAS_UNDERLINE:
                            this.FontSettings.IsUnderline = true;
                            break;
                        case CDtPDFPrivateData.STRINGKEY_HAS_FIXED_TIME:
                            this.DateDetailSettings.IsFixedTime = true;
                            break;

                        default:
                            string result;
                            // The last marker has no successor, so its value is taken without an
                            // end marker. Every other marker passes the next marker's name along
                            // with its own.
                            if (i == keyList.Count - 1)
                            {
                                result = CDtPDFPrivateData.getSplitString(i_serializeData, splitKey, keyStr);
                            }
                            else
                            {
                                result = CDtPDFPrivateData.getSplitString(i_serializeData, splitKey, keyStr, temp[keyList[i + 1]]);
                            }

                            // Empty or missing values are skipped, leaving the field as it was.
                            if (!string.IsNullOrEmpty(result))
                            {
                                switch (keyStr)
                                {
                                    case CDtPDFPrivateData.STRINGKEY_TEXTBOX_FONTNAME:
                                        this.FontSettings.FontName = result;
                                        break;
                                    case CDtPDFPrivateData.STRINGKEY_FONTSIZE:
                                        // Uses the invariant culture, so "10.5" parses the same
                                        // under any machine locale; text that is not a number
                                        // throws FormatException.
                                        this.FontSettings.FontSize = double.Parse(result, CultureInfo.InvariantCulture);
                                        break;
                                    case CDtPDFPrivateData.STRINGKEY_FONTCOLOR:
                                        // FromHtml reads "#RRGGBB" text, and the channels are then
                                        // repacked with red in the lowest byte. For example,
                                        // "#FF8000" (R 255, G 128, B 0) becomes 0x0080FF, i.e.
                                        // 33023.
                                        Color color_R = System.Drawing.ColorTranslator.FromHtml(result);
                                        this.FontSettings.TextColor = color_R.B << 16 | color_R.G << 8 | color_R.R;
                                        break;

                                    case CDtPDFPrivateData.STRINGKEY_DATE_PATTERN_CULTURE:
                                        // Date settings may not exist yet when a date field is
                                        // first met, so each date case creates them on demand.
                                        if (this.DateDetailSettings == null)
                                        {
                                            this.DateDetailSettings = new CDtDateDetailSettings();
                                        }

                                        // Regex.Unescape turns escape sequences in the stored text
                                        // back into characters, e.g. "\t" becomes a tab; a
                                        // malformed escape throws ArgumentException.
                                        this.DateDetailSettings.Culture = Regex.Unescape(result);
                                        break;
                                    case CDtPDFPrivateData.STRINGKEY_DATE_PATTERN_CALENDER_INFO:
                                        if (this.DateDetailSettings == null)
                                        {
                                            this.DateDetailSettings = new CDtDateDetailSettings();
                                        }

                                        this.DateDetailSettings.CalendarInfo = Regex.Unescape(result);
                                        break;
                                    case CDtPDFPrivateData.STRINGKEY_DATE_PATTERN_CALENDER_TYPE:
                                        if (this.DateDetailSettings == null)
                                        {
                                            this.DateDetailSettings = new CDtDateDetailSettings();
                                        }

                                        this.DateDetailSettings.CalendarType = Regex.Unescape(result);
                                        break;
                                    case CDtPDFPrivateData.STRINGKEY_DATE_PATTERN_FORMAT:
                                        if (this.DateDetailSettings == null)
                                        {
                                            this.DateDetailSettings = new CDtDateDetailSettings();
                                        }

                                        this.DateDetailSettings.Format = Regex.Unescape(result);
                                        break;

                                    case CDtPDFPrivateData.STRINGKEY_FIXED_TIME:
                                        if (this.DateDetailSettings == null)
                                        {
                                            this.DateDetailSettings = new CDtDateDetailSettings();
                                        }

                                        // The fixed time text is unescaped the same way as the
                                        // other date fields.
                                        this.DateDetailSettings.FixedTime = Regex.Unescape(result);
                                        break;
                                    case CDtPDFPrivateData.STRINGKEY_AM_DESIGNATOR:
                                        if (this.DateDetailSettings == null)
                                        {
                                            this.DateDetailSettings = new CDtDateDetailSettings();
                                        }

                                        this.DateDetailSettings.AM = Regex.Unescape(result);
                                        break;
                                    case CDtPDFPrivateData.STRINGKEY_PM_DESIGNATOR:
                                        if (this.DateDetailSettings == null)
                                        {
                                            this.DateDetailSettings = new CDtDateDetailSettings();
                                        }

                                        this.DateDetailSettings.PM = Regex.Unescape(result);
                                        break;
                                }
                            }

                            break;
                    }
                }
            }
        }
        #endregion
    }
}
