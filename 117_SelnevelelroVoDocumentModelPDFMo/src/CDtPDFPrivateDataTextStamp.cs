/*
 * Holds the extra data for a text stamp annotation and converts it to and from one keyed string,
 * with each item written as "_" plus a key plus a value. The annotation-info constructor copies
 * each text block's line lengths, font, alignment, block type and line spacing, and builds a
 * shared base font from every block font. personalSerialize writes the base-class data, then the
 * box type and offsets, then a block list in which each block's font is stored only as its
 * difference from that base font, then the base font itself and the date data. personalDeserialize
 * sends old-format data to a parser with three fixed blocks and one font shared by all of them.
 * Other data goes to a marker-driven parser, which rebuilds the blocks and then fills each block's
 * font from the base font. m_baseFontSettings links both directions, so it must be set before
 * block fonts are written or completed.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Globalization;
using System.Drawing;

using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.iW.Wrapper.CPDFL.Common;


namespace  Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon
{
    /// <summary>
    /// テキストスタンパの付加情報クラス
    /// </summary>
    public class CDtPDFPrivateDataTextStamp : CDtPDFPrivateDataStamp
    {
        /// <summary>
        /// Keys marked "#:" are followed by a single value, while "#&lt;" and "&gt;#" pairs open
        /// and close a nested section; the deserializers find data by searching for these exact
        /// strings.
        /// </summary>
        protected const string STRINGKEY_STAMP_BOX_TYPE = "StampBoxType#:";
        protected const string STRINGKEY_OFFSET_ADJUSTMENT_X = "OffsetAdjustment.X#:";
        protected const string STRINGKEY_OFFSET_ADJUSTMENT_Y = "OffsetAdjustment.Y#:";
        /// <summary>
        /// The list and block markers nest as "_TextStampBlockInfoList#&lt;" then one
        /// "_BlockInfo#&lt;" ... "_&gt;#BlockInfo" per block, then "&gt;#TextStampBlockInfoList";
        /// no "_" comes before the list end marker.
        /// </summary>
        private const string STRINGKEY_BLOCKINFO_LIST_START = "TextStampBlockInfoList#<";
        private const string STRINGKEY_BLOCKINFO_LIST_END = ">#TextStampBlockInfoList";
        private const string STRINGKEY_BLOCKINFO_START = "BlockInfo#<";
        private const string STRINGKEY_BLOCKINFO_END = ">#BlockInfo";
        /// <summary>
        /// Inside a block, the line lengths sit between "LineList#&lt;" and "&gt;#LineList", one
        /// "_LineTextLength#:n" entry per text line.
        /// </summary>
        private const string STRINGKEY_LINE_TEXT_LENGTH_LIST_START = "LineList#<";
        private const string STRINGKEY_LINE_TEXT_LENGTH_LIST_END = ">#LineList";
        private const string STRINGKEY_LINE_TEXT_LENGTH = "LineTextLength#:";
        private const string STRINGKEY_BLOCKTYPE = "BlockType#:";
        private const string STRINGKEY_LINE_SPACING = "LineSpacing#:";
        /// <summary>
        /// Written into TypeVersion by the annotation constructor and compared by
        /// IsCurrentTypeVersion and IsMajorUpTypeVersionStamp.
        /// </summary>
        private const string PRIVATEDATA_TEXTSTAMP_TYPE_VERSION = "1.0";
        /// <summary>
        /// The font name is wrapped in start and end markers instead of a single "#:" key, so the
        /// value is read as the text between the two markers.
        /// </summary>
        protected const string STRINGKEY_TEXT_STAMP_FONTNAME_START = "FontName#<";
        protected const string STRINGKEY_TEXT_STAMP_FONTNAME_END = ">#FontName";
        /// <summary>文字オフセット変換値の上限</summary>
        private const double UPPER_VALUE = 100.0;

        /// <summary>基準フォント設定</summary>
        private CDtPDFFontSettings m_baseFontSettings;

        /// <summary>囲み枠タイプ</summary>
        public StampBoxTypes? StampBoxType
        {
            get;
            set;
        }
        /// <summary>文字オフセット調整格納クラス</summary>
        public CDtOffsetAdjustment OffsetAdjustment
        {
            get;
            set;
        }
        /// <summary>
        /// ブロック情報リスト
        /// </summary>
        public IList<CDtPDFPrivateTextStampBlockInfo> BlockInfoList
        {
            // Only the annotation constructor and the two deserializers replace this list; the
            // base-data constructor leaves it unset.
            get;
            private set;
        }
        /// <summary>
        /// 日付詳細設定
        /// </summary>
        public CDtDateDetailSettings DateDetailSettings
        {
            get;
            set;
        }
        /// <summary>
        /// PDF文書情報付加用文字列と解析クラスのバージョンが一致するかどうか
        /// </summary>
        public override bool IsCurrentTypeVersion
        {
            //コンパイルオプションによるPDF文書情報取得用クラスの切り替えで利用
            get
            {
                // An ordinal, case-sensitive match, so only the exact text "1.0" counts as
                // current.
                return (String.Equals(this.TypeVersion, PRIVATEDATA_TEXTSTAMP_TYPE_VERSION, StringComparison.Ordinal));
            }
        }

        /// <summary>
        /// 基本情報から生成するコンストラクタ
        /// </summary>
        /// <param name="i_baseData">基本情報</param>
        public CDtPDFPrivateDataTextStamp(CDtPDFPrivateData i_baseData)
            : base(i_baseData)
        {
        }

        /// <summary>
        /// 元情報からデータを作成するコンストラクタ
        /// </summary>
        /// <param name="i_annotationInfo">元情報</param>
        /// <param name="i_date">現バージョンの最終更新日</param>
        public CDtPDFPrivateDataTextStamp(CDtStampAnnotationInfo i_annotationInfo, CIwDate i_date)
            : base(i_annotationInfo, i_date)
        {
            // The cast to object makes this a reference null check that skips any == operator
            // CIwDate may define. If either argument is null, only the base constructor's work is
            // done, and the block list, base font and version stay unset.
            if ((i_annotationInfo != null) && ((object)i_date != null))
            {
                // Only the V410 horizontal and vertical text stamp types are accepted; any other
                // type stops construction with an exception.
                if ((i_annotationInfo.AppAnnotationType != AnnotationTypes.HorizontalTextStampV410) &&
                    (i_annotationInfo.AppAnnotationType != AnnotationTypes.VerticalTextStampV410))
                {
                    throw new ArgumentException("アノテーションタイプが異なります", "i_annotationInfo");
                }
                // Collects only the block fonts that are non-null, so the base font is built from
                // those alone; blocks without a font add nothing.
                List<CDtPDFFontSettings> fontList = new List<CDtPDFFontSettings>();

                this.BlockInfoList = new List<CDtPDFPrivateTextStampBlockInfo>();

                foreach (CDtPDFTextStampBlockInfo pdfBlockInfo in i_annotationInfo.PDFTextStampInfo.BlockTextInfoList)
                {
                    CDtPDFPrivateTextStampBlockInfo blockInfo = new CDtPDFPrivateTextStampBlockInfo();

                    // Only the length of each text box's text is kept, one entry per box in order,
                    // not the text itself.
                    foreach (CDtTextStampTextBoxInfo boxInfo in pdfBlockInfo.TextBoxInfoList)
                    {
                        blockInfo.LineTextLengthList.Add(boxInfo.Text.Length);
                    }
                    if (pdfBlockInfo.TextFontSettings != null)
                    {
                        // The block keeps its own wrapped copy of the font, and the same font also
                        // goes into fontList for the base-font calculation below.
                        blockInfo.FontSettings = new CDtPDFPrivateDataFontSettings((CDtPDFFontSettings)pdfBlockInfo.TextFontSettings);
                        fontList.Add((CDtPDFFontSettings)pdfBlockInfo.TextFontSettings);
                    }
                    blockInfo.Alignment = pdfBlockInfo.TextStampAlignment;
                    blockInfo.BlockType = pdfBlockInfo.BlockType;
                    blockInfo.LineSpacing = pdfBlockInfo.LineSpacing;
                    this.BlockInfoList.Add(blockInfo);
                }
                // With no blocks, or no block fonts, an empty array is passed here.
                this.m_baseFontSettings = CDtPDFPrivateDataFontSettings.CreateBaseFontSettings(fontList.ToArray());

                this.StampBoxType = i_annotationInfo.CircumFigureType;
                this.OffsetAdjustment = i_annotationInfo.PDFTextStampInfo.OffsetAdjustment;
                this.DateDetailSettings = i_annotationInfo.DateDetailSettings;
                // Setting the version last marks the object as current-format data, so
                // IsCurrentTypeVersion returns true afterwards.
                this.TypeVersion = PRIVATEDATA_TEXTSTAMP_TYPE_VERSION;
            }
        }


        /// <summary>
        /// メジャーバージョンアップ用Typeバージョン識別子かどうかを判定
        /// </summary>
        /// <returns>メジャーバージョンアップ用Typeバージョン識別子ならtrue</returns>
        public override bool IsMajorUpTypeVersionStamp()
        {
            // Compares this class's fixed version with the version read from the data; deserialize
            // uses the result to decide whether to parse anything beyond the version.
            return CDtPDFPrivateData.isMajorUpTypeVersion(PRIVATEDATA_TEXTSTAMP_TYPE_VERSION, this.TypeVersion);
        }


        /// <summary>
        /// 文字列表現
        /// </summary>
        /// 
        /// <returns>文字列表現</returns>
        public override string ToString()
        {
            StringBuilder ret = new StringBuilder();

            // This text is for diagnostics only; the list and settings appear through their own
            // ToString output, and nothing parses it back.
            ret.Append(String.Format(CultureInfo.CurrentCulture, "base: {0}", base.ToString()));
            ret.Append(String.Format(CultureInfo.CurrentCulture, "BlockInfoList: {0}", this.BlockInfoList));
            ret.Append(String.Format(CultureInfo.CurrentCulture, "DateDetailSettings: {0}", this.DateDetailSettings));
            ret.Append(String.Format(CultureInfo.CurrentCulture, "StampBoxType: {0}", this.StampBoxType));
            ret.Append(String.Format(CultureInfo.CurrentCulture, "OffsetAdjustment: {0}", this.OffsetAdjustment));
            return ret.ToString();
        }

        /// <summary>
        /// クラスの情報をシリアル化する。
        /// </summary>
        /// 
        /// <returns>シリアル化された文字列</returns>
        protected override string personalSerialize()
        {
            string ret = string.Empty;
            try
            {
                StringBuilder sb = new StringBuilder();

                sb.Append(base.personalSerialize());
                // The enum is written by its name, which deserialize matches back by exact ordinal
                // name; a null box type writes no key at all.
                if (this.StampBoxType.HasValue == true)
                {
                    sb.Append('_');
                    sb.Append(STRINGKEY_STAMP_BOX_TYPE);
                    sb.Append(this.StampBoxType.Value);
                }

                // Both offsets are written with the invariant culture, so a value such as 1.5
                // always appears as "1.5" whatever the current culture.
                if (this.OffsetAdjustment != null)
                {
                    sb.Append('_');
                    sb.Append(STRINGKEY_OFFSET_ADJUSTMENT_X);
                    sb.Append(this.OffsetAdjustment.X.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    sb.Append('_');
                    sb.Append(STRINGKEY_OFFSET_ADJUSTMENT_Y);
                    sb.Append(this.OffsetAdjustment.Y.ToString(System.Globalization.CultureInfo.InvariantCulture));
                }
                // The list markers are written even for an empty list, so the parser always finds
                // a list range.
                sb.Append('_');
                sb.Append(STRINGKEY_BLOCKINFO_LIST_START);
                foreach (CDtPDFPrivateTextStampBlockInfo blockInfo in this.BlockInfoList)
                {
                    // Each block's font is written as a difference from m_baseFontSettings, so the
                    // base font must already be set at this point.
                    sb.Append(serializeBlockInfo(blockInfo));
                }
                sb.Append(STRINGKEY_BLOCKINFO_LIST_END);
                // The base font is placed after the list end marker. deserialize tells it apart
                // from the block fonts by picking the first font section found outside the list
                // range.
                sb.Append(serializeFontCategoryData(new CDtPDFPrivateDataFontSettings(this.m_baseFontSettings)));
                sb.Append('_');
                sb.Append(serializeDateData(this.DateDetailSettings, false));

                ret = sb.ToString();
            }
            catch (Exception ex)
            {
                // The exception is logged and then rethrown unchanged, so callers still see the
                // original failure and stack trace.
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }

            return ret;
        }

        /// <summary>
        /// シリアル化した文字列からデータを作成する
        /// </summary>
        /// <param name="i_serializeData">シリアル化された文字列</param>
        protected override void personalDeserialize(string i_serializeData)
        {
            if (i_serializeData == null)
            {
                throw new ArgumentNullException("i_serializeData");
            }
            // A non-null OldAnnotationType marks data in the legacy flat layout; all other data is
            // parsed as the marker-based format.
            if (this.OldAnnotationType != null)
            {
                deserializeOldFormatData(i_serializeData);
            }
            else
            {
                deserialize(i_serializeData);
            }
        }
        /// <summary>
        /// 旧バージョンシリアライズデータのデシリアライズ処理
        /// </summary>
        /// 
        /// <param name="i_serializeData">シリアル化された文字列</param>
        private void deserializeOldFormatData(string i_serializeData)
        {
            // The sorted list maps each key's position in the string to the key text, so walking
            // its keys visits the keys in the order they appear.
            SortedList<int, string> serializeDataElementIndexList = analysisSerializeData(i_serializeData);
            IList<int> serializeDataElementIndexes = serializeDataElementIndexList.Keys;

            // The legacy layout has exactly three text blocks: upper, middle and lower. The code
            // below writes into each block's FontSettings without a null check, so it expects new
            // block objects to carry a font object.
            this.BlockInfoList = new List<CDtPDFPrivateTextStampBlockInfo>()
            { 
                new CDtPDFPrivateTextStampBlockInfo(), new CDtPDFPrivateTextStampBlockInfo(), new CDtPDFPrivateTextStampBlockInfo()
            };
            for (int index = 0; index < serializeDataElementIndexes.Count; index++)
            {
                string categoryString = serializeDataElementIndexList[serializeDataElementIndexes[index]];
                string dataString = string.Empty;

                // Flag keys carry no value; their presence alone switches the flag on for all
                // three blocks. Value keys fall through to the default branch to have their text
                // extracted.
                switch (categoryString)
                {
                    case STRINGKEY_HAS_BOLD:
                        this.BlockInfoList[0].FontSettings.IsBold = true;
                        this.BlockInfoList[1].FontSettings.IsBold = true;
                        this.BlockInfoList[2].FontSettings.IsBold = true;
                        break;
                    case STRINGKEY_HAS_ITALIC:
                        this.BlockInfoList[0].FontSettings.IsItalic = true;
                        this.BlockInfoList[1].FontSettings.IsItalic = true;
                        this.BlockInfoList[2].FontSettings.IsItalic = true;
                        break;
                    case STRINGKEY_HAS_STRIKETHROUGH:
                        this.BlockInfoList[0].FontSettings.IsStrikethrough = true;
                        this.BlockInfoList[1].FontSettings.IsStrikethrough = true;
                        this.BlockInfoList[2].FontSettings.IsStrikethrough = true;
                        break;
                    case STRINGKEY_HAS_UNDERLINE:
                        this.BlockInfoList[0].FontSettings.IsUnderline = true;
                        this.BlockInfoList[1].FontSettings.IsUnderline = true;
                        this.BlockInfoList[2].FontSettings.IsUnderline = true;
                        break;
                    case STRINGKEY_HAS_FIXED_TIME:
                        if (this.DateDetailSettings == null)
                        {
                            this.DateDetailSettings = new CDtDateDetailSettings();
                        }
                        this.DateDetailSettings.IsFixedTime = true;
                        break;
                    // A value runs from its key to the start of the next key. The last key in the
                    // string has no next key, so it is read with the three-argument overload
                    // instead.
                    default:
                        if (index == serializeDataElementIndexes.Count - 1)
                        {
                            dataString = getSplitString(i_serializeData, serializeDataElementIndexes[index], serializeDataElementIndexList[serializeDataElementIndexes[index]]);
                            break;
                        }
                        dataString = getSplitString(i_serializeData, serializeDataElementIndexes[index], serializeDataElementIndexList[serializeDataElementIndexes[index]],
                                                         serializeDataElementIndexList[serializeDataElementIndexes[index + 1]]);
                        break;
                }

                // An empty or missing value is skipped, leaving the matching setting at whatever
                // it already held.
                if (string.IsNullOrEmpty(dataString) == false)
                {
                    categoryString = serializeDataElementIndexList[serializeDataElementIndexes[index]];
                    switch (categoryString)
                    {
                        case STRINGKEY_TEXTBOX_FONTNAME:
                            this.BlockInfoList[0].FontSettings.FontName = dataString;
                            this.BlockInfoList[1].FontSettings.FontName = dataString;
                            this.BlockInfoList[2].FontSettings.FontName = dataString;
                            break;
                        case STRINGKEY_FONTSIZE:
                            // The same font size is applied to all three blocks, because the
                            // legacy layout has one font for the whole stamp.
                            this.BlockInfoList[0].FontSettings.FontSize = Double.Parse(dataString, CultureInfo.InvariantCulture);
                            this.BlockInfoList[1].FontSettings.FontSize = Double.Parse(dataString, CultureInfo.InvariantCulture);
                            this.BlockInfoList[2].FontSettings.FontSize = Double.Parse(dataString, CultureInfo.InvariantCulture);
                            break;
                        case STRINGKEY_FONTCOLOR:
                            System.Drawing.Color color = System.Drawing.ColorTranslator.FromHtml(dataString);
                            // The HTML color is packed with red in the low byte and blue in the
                            // high byte. For example, "#112233" gives R=0x11, G=0x22 and B=0x33,
                            // which pack to 0x332211.
                            Int32 colorValue = (color.B << 16) | (color.G << 8) | color.R;
                            this.BlockInfoList[0].FontSettings.TextColor = colorValue;
                            this.BlockInfoList[1].FontSettings.TextColor = colorValue;
                            this.BlockInfoList[2].FontSettings.TextColor = colorValue;
                            break;
                        case STRINGKEY_DATE_PATTERN_CULTURE:
                            if (this.DateDetailSettings == null)
                            {
                                this.DateDetailSettings = new CDtDateDetailSettings();
                            }
                            // Regex.Unescape turns escape sequences such as "\t" or "\\" back into
                            // their characters. The date settings object is created on first use,
                            // so it stays null when no date key is present.
                            this.DateDetailSettings.Culture = Regex.Unescape(dataString);
                            break;
                        case STRINGKEY_DATE_PATTERN_CALENDER_INFO:
                            if (this.DateDetailSettings == null)
                            {
                                this.DateDetailSettings = new CDtDateDetailSettings();
                            }
                            this.DateDetailSettings.CalendarInfo = Regex.Unescape(dataString);
                            break;
                        case STRINGKEY_DATE_PATTERN_CALENDER_TYPE:
                            if (this.DateDetailSettings == null)
                            {
                                this.DateDetailSettings = new CDtDateDetailSettings();
                            }
                            this.DateDetailSettings.CalendarType = Regex.Unescape(dataString);
                            break;
                        case STRINGKEY_DATE_PATTERN_FORMAT:
                            if (this.DateDetailSettings == null)
                            {
                                this.DateDetailSettings = new CDtDateDetailSettings();
                            }
                            this.DateDetailSettings.Format = Regex.Unescape(dataString);
                            break;
                        case STRINGKEY_FIXED_TIME:
                            if (this.DateDetailSettings == null)
                            {
                                this.DateDetailSettings = new CDtDateDetailSettings();
                            }
                            this.DateDetailSettings.FixedTime = Regex.Unescape(dataString);
                            break;
                        case STRINGKEY_AM_DESIGNATOR:
                            if (this.DateDetailSettings == null)
                            {
                                this.DateDetailSettings = new CDtDateDetailSettings();
                            }
                            this.DateDetailSettings.AM = Regex.Unescape(dataString);
                            break;
                        case STRINGKEY_PM_DESIGNATOR:
                            if (this.DateDetailSettings == null)
                            {
                                this.DateDetailSettings = new CDtDateDetailSettings();
                            }
                            this.DateDetailSettings.PM = Regex.Unescape(dataString);
                            break;
                        case STRINGKEY_UPPER_TEXT:
                            // Each occurrence of the upper-text key adds one line length to block
                            // 0, so repeated keys give a block with several lines.
                            this.BlockInfoList[0].LineTextLengthList.Add(Convert.ToInt32(dataString, CultureInfo.InvariantCulture));
                            break;
                        case STRINGKEY_MIDDLE_TEXT:
                            this.BlockInfoList[1].LineTextLengthList.Add(Convert.ToInt32(dataString, CultureInfo.InvariantCulture));
                            break;
                        case STRINGKEY_LOWER_TEXT:
                            this.BlockInfoList[2].LineTextLengthList.Add(Convert.ToInt32(dataString, CultureInfo.InvariantCulture));
                            break;
                        case STRINGKEY_STAMP_ID:
                            this.StampID = dataString;
                            break;
                        default:
                            break;
                    }
                }
            }
            // Blocks are removed from the end while they have no lines, stopping at the first
            // block that has lines; block 0 is never removed. For example, if only block 0 has
            // lines, blocks 2 and 1 are removed. If only block 1 is empty, no block is removed.
            for (int blockIndex = this.BlockInfoList.Count - 1; blockIndex > 0; blockIndex--)
            {
                if (this.BlockInfoList[blockIndex].LineTextLengthList.Count != 0)
                {
                    break;
                }
                this.BlockInfoList.RemoveAt(blockIndex);
            }
        }
        /// <summary>
        /// 新フォーマットのシリアライズデータのデコード処理
        /// </summary>
        /// 
        /// <param name="i_serializeData">シリアル化された文字列</param>
        private void deserialize(string i_serializeData)
        {
            bool isMajorUp = false;

            // The version is read only when the "_TypeVersion#:" marker is present. When
            // IsMajorUpTypeVersionStamp reports a major version change, nothing else is parsed and
            // every other property keeps its earlier value.
            if (i_serializeData.IndexOf("_TypeVersion#:", StringComparison.Ordinal) != -1)
            {
                this.TypeVersion = getSplitString(i_serializeData, 0, STRINGKEY_TYPE_VERSION);
                isMajorUp = this.IsMajorUpTypeVersionStamp();
            }
            if (isMajorUp == false)
            {
                base.personalDeserialize(i_serializeData);
                try
                {
                    //囲み枠タイプ
                    this.StampBoxType = null;
                    // The search includes the leading "_". Because the result must be greater than
                    // 0, the key is never taken from the very start of the string, where the base
                    // data sits.
                    string stampBoxTypeStr = "_StampBoxType#:";
                    int typeStrIndex = i_serializeData.IndexOf(stampBoxTypeStr, StringComparison.Ordinal);
                    if (typeStrIndex > 0)
                    {
                        string boxTypeString = getSplitString(i_serializeData, typeStrIndex, STRINGKEY_STAMP_BOX_TYPE);
                        foreach (StampBoxTypes boxType in Enum.GetValues(typeof(StampBoxTypes)))
                        {
                            // Names are matched exactly and ordinally, so an unknown or
                            // differently cased name leaves StampBoxType null. Any exception is
                            // swallowed with the same result.
                            if (String.Compare(Enum.GetName(typeof(StampBoxTypes), boxType), boxTypeString, StringComparison.Ordinal) == 0)
                            {
                                this.StampBoxType = boxType;
                                break;
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }
                try
                {
                    //文字オフセット調整格納クラス
                    this.OffsetAdjustment = null;
                    // Each axis defaults to 0 when its key is absent, so OffsetAdjustment becomes
                    // (0, 0) rather than null unless parsing throws. A value such as
                    // "_OffsetAdjustment.X#:1.5" gives X = 1.5.
                    Double adjustX = 0.0;
                    string offsetAdjustmentStrX = STRINGKEY_OFFSET_ADJUSTMENT_X;
                    int offsetAdjustmentIndexX = i_serializeData.IndexOf("_" + offsetAdjustmentStrX, StringComparison.Ordinal);
                    if (offsetAdjustmentIndexX > 0)
                    {
                        adjustX = convertStringDataToDouble(getSplitString(i_serializeData, offsetAdjustmentIndexX, STRINGKEY_OFFSET_ADJUSTMENT_X));
                    }
                    Double adjustY = 0.0;
                    string offsetAdjustmentStrY = STRINGKEY_OFFSET_ADJUSTMENT_Y;
                    int offsetAdjustmentIndexY = i_serializeData.IndexOf("_" + offsetAdjustmentStrY, StringComparison.Ordinal);
                    if (offsetAdjustmentIndexY > 0)
                    {
                        adjustY = convertStringDataToDouble(getSplitString(i_serializeData, offsetAdjustmentIndexY, STRINGKEY_OFFSET_ADJUSTMENT_Y));
                    }
                    this.OffsetAdjustment = new CDtOffsetAdjustment(adjustX, adjustY);
                }
                catch (Exception)
                {
                }

                //ブロックリスト開始位置
                int listStartStrIndex = i_serializeData.IndexOf(STRINGKEY_BLOCKINFO_LIST_START, 0, StringComparison.Ordinal) + STRINGKEY_BLOCKINFO_LIST_START.Length;
                //ブロックリスト終了位置
                int listEndStrIndex = i_serializeData.IndexOf(STRINGKEY_BLOCKINFO_LIST_END, listStartStrIndex, StringComparison.Ordinal);

                //処理中ブロック情報開始位置
                int blockStartStrIndex = i_serializeData.IndexOf(STRINGKEY_BLOCKINFO_START, listStartStrIndex, StringComparison.Ordinal);

                // The list start index points just past the list start marker. Both the list end
                // and the first block are searched from there, so anything before the list cannot
                // be mistaken for a block.
                this.BlockInfoList = new List<CDtPDFPrivateTextStampBlockInfo>();
                // Blocks are read one at a time while the next block start lies before the list
                // end marker. Each block's end is found from its own start, and the next start is
                // searched from that end.
                while (listEndStrIndex > blockStartStrIndex)
                {
                    //処理中ブロック情報終了位置
                    int blockEndStrIndex = i_serializeData.IndexOf(STRINGKEY_BLOCKINFO_END, blockStartStrIndex, StringComparison.Ordinal);
                    CDtPDFPrivateTextStampBlockInfo blockInfo = new CDtPDFPrivateTextStampBlockInfo();
                    deserializeBlockInfo(i_serializeData, blockStartStrIndex, blockEndStrIndex, blockInfo);
                    this.BlockInfoList.Add(blockInfo);

                    //次のブロック情報開始位置
                    blockStartStrIndex = i_serializeData.IndexOf(STRINGKEY_BLOCKINFO_START, blockEndStrIndex, StringComparison.Ordinal);
                    if(blockStartStrIndex == -1)
                    {
                        break;
                    }
                }

                // Both the block fonts and the base font use the same font-info markers, so the
                // loop skips every marker that lies inside the block list. It stops at the first
                // marker before the list start or after the list end. When no marker is left,
                // IndexOf returns -1, which is below listStartStrIndex, so the loop also exits
                // then.
                CDtPDFPrivateDataFontSettings baseFontSettings = new CDtPDFPrivateDataFontSettings();
                int fontInfoStartStrIndex = 0;
                int searchStartIndex = 0;
                while (true)
                {
                    int fontInfoStrIndex = i_serializeData.IndexOf(STRINGKEY_FONTINFO_START, searchStartIndex, StringComparison.Ordinal);
                    if (fontInfoStrIndex < listStartStrIndex || listEndStrIndex < fontInfoStrIndex)
                    {
                        fontInfoStartStrIndex = fontInfoStrIndex;
                        break;
                    }
                    searchStartIndex = fontInfoStrIndex + 1;
                }

                // Each block font was written only as a difference from the base font, so the
                // parsed base font is used to fill in the properties the block data left out.
                // Without a base font, the block fonts stay as read.
                if (fontInfoStartStrIndex != -1)
                {
                    deserializeFontData(i_serializeData, fontInfoStartStrIndex, -1, baseFontSettings);
                    this.m_baseFontSettings = baseFontSettings.GetTextFontSettings();

                    foreach (CDtPDFPrivateTextStampBlockInfo blockInfo in this.BlockInfoList)
                    {
                        blockInfo.FontSettings.ComplementFontSettings(this.m_baseFontSettings);
                    }
                }

                // The date data is searched from the start of the whole string, and the result
                // always replaces DateDetailSettings, even if no date keys are found.
                CDtDateDetailSettings detailSettings = new CDtDateDetailSettings();
                deserializeDateData(i_serializeData, 0, detailSettings);
                this.DateDetailSettings = detailSettings;
            }
        }
        /// <summary>
        /// シリアライズデータの文字列項目を数値型に転換
        /// </summary>
        /// <param name="i_targetString">変換対象文字列項目</param>
        /// <returns>変換値</returns>
        private static double convertStringDataToDouble(string i_targetString)
        {
            double convertedValue = 0.0;
            if (!Double.TryParse(i_targetString, System.Globalization.NumberStyles.AllowLeadingSign | System.Globalization.NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out convertedValue))
            {
                string convertSourceString = new Regex(@"[^0-9]+").Replace(i_targetString, ".");
                if (!string.IsNullOrEmpty(convertSourceString))
                {
                    if (convertSourceString.StartsWith(".", StringComparison.OrdinalIgnoreCase))
                    {
                        convertSourceString = new Regex(".").Replace(convertSourceString, "-", 1);
                    }
                    convertedValue = Convert.ToDouble(convertSourceString, CultureInfo.InvariantCulture);
                }
            }
            // Any result with a magnitude of UPPER_VALUE (100) or more is logged and replaced by
            // 0. For example, 99.9 is kept, while 100 or -150 becomes 0.
            double absConvertedValue = Math.Abs(convertedValue);
            if (UPPER_VALUE <= absConvertedValue)
            {
                CDtDefines.LOGGER.LogWarning("変換後の数値が想定以上でした。i_targetString:{0}, convertedValue:{1}", i_targetString, convertedValue.ToString(CultureInfo.InvariantCulture));
                //想定以上の数値の場合は、0に補正する。
                convertedValue = 0.0;
            }
            return (convertedValue);
        }


        /// <summary>
        /// Builds one "_BlockInfo#&lt;" ... "_&gt;#BlockInfo" section, writing the block's font
        /// difference, its line lengths, and then alignment, block type and line spacing only when
        /// each is set.
        /// </summary>
        private string serializeBlockInfo(CDtPDFPrivateTextStampBlockInfo i_blockInfo)
        {
            StringBuilder sb = new StringBuilder();

            sb.Append('_');
            sb.Append(STRINGKEY_BLOCKINFO_START);

            // The difference is built on a copy of the base font, so m_baseFontSettings itself is
            // not changed while blocks are written.
            CDtPDFPrivateDataFontSettings differenceData = new CDtPDFPrivateDataFontSettings(this.m_baseFontSettings);
            differenceData.CreateDifferenceData(i_blockInfo.FontSettings);
            sb.Append(serializeFontCategoryData(differenceData));

            sb.Append('_');
            sb.Append(STRINGKEY_LINE_TEXT_LENGTH_LIST_START);
            foreach (int lineTextLenght in i_blockInfo.LineTextLengthList)
            {
                sb.Append('_');
                sb.Append(STRINGKEY_LINE_TEXT_LENGTH);
                sb.Append(Convert.ToString(lineTextLenght, CultureInfo.InvariantCulture));
            }
            sb.Append('_');
            sb.Append(STRINGKEY_LINE_TEXT_LENGTH_LIST_END);

            if (i_blockInfo.Alignment != null)
            {
                sb.Append('_');
                sb.Append(STRINGKEY_ALIGNMENT);
                // Alignment and block type are written by enum name so deserializeBlockInfo can
                // match them back with an ordinal name comparison.
                sb.Append(Enum.GetName(typeof(DtTextStampAlignment), i_blockInfo.Alignment));
            }

            if (i_blockInfo.BlockType != null)
            {
                sb.Append('_');
                sb.Append(STRINGKEY_BLOCKTYPE);
                sb.Append(Enum.GetName(typeof(DtBlockType), i_blockInfo.BlockType));
            }
            if (i_blockInfo.LineSpacing != null)
            {
                sb.Append('_');
                sb.Append(STRINGKEY_LINE_SPACING);
                sb.Append(i_blockInfo.LineSpacing);
            }

            sb.Append('_');
            sb.Append(STRINGKEY_BLOCKINFO_END);

            return (sb.ToString());
        }

        /// <summary>
        /// Works on the substring from the block start marker up to, but not including, the block
        /// end marker. Every later search uses indexes within that substring, so data from other
        /// blocks is never read.
        /// </summary>
        private static void deserializeBlockInfo(string i_serializeString, int i_searchStartIndex, int i_searchEndIndex, CDtPDFPrivateTextStampBlockInfo io_blockInfo)
        {
            int searchRange = i_searchEndIndex - i_searchStartIndex;
            string blockInfoString = i_serializeString.Substring(i_searchStartIndex, searchRange);

            string dataString = string.Empty;

            CDtPDFPrivateDataFontSettings blockFontSettings = new CDtPDFPrivateDataFontSettings();
            // The block font is read from the block text alone, so it holds only the difference
            // data; deserialize fills in the rest from the base font afterwards.
            deserializeFontData(blockInfoString, 0, -1, blockFontSettings);
            io_blockInfo.FontSettings = blockFontSettings;
            try
            {
                int lineTextLengthStrIndex = blockInfoString.IndexOf(STRINGKEY_LINE_TEXT_LENGTH, 0, StringComparison.Ordinal);
                if (lineTextLengthStrIndex != -1 && i_searchEndIndex > lineTextLengthStrIndex)
                {
                    int lineTextLengthListEndStrIndex = blockInfoString.IndexOf(STRINGKEY_LINE_TEXT_LENGTH_LIST_END, 0, StringComparison.Ordinal);
                    if (lineTextLengthListEndStrIndex != -1)
                    {
                        // Reads one length per entry and moves forward by the key length (16), the
                        // value length and one "_" separator. For example, in
                        // "LineTextLength#:12_LineTextLength#:3_>#LineList", the first read at
                        // position p gives "12", and the next key is at p + 16 + 2 + 1 = p + 19.
                        // After "3", the index lands on ">#LineList" and the loop stops.
                        while (lineTextLengthListEndStrIndex > lineTextLengthStrIndex)
                        {
                            dataString = getSplitString(blockInfoString, lineTextLengthStrIndex, STRINGKEY_LINE_TEXT_LENGTH);
                            if (string.IsNullOrEmpty(dataString))
                            {
                                break;
                            }

                            io_blockInfo.LineTextLengthList.Add(Convert.ToInt32(dataString, CultureInfo.InvariantCulture));
                            lineTextLengthStrIndex = lineTextLengthStrIndex + STRINGKEY_LINE_TEXT_LENGTH.Length + dataString.Length + 1;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            try
            {
                // Each optional property is reset to null before it is read, so a missing key or a
                // swallowed exception leaves it null rather than stale.
                io_blockInfo.Alignment = null;
                int alignmentStrIndex = blockInfoString.IndexOf(STRINGKEY_ALIGNMENT, 0, StringComparison.Ordinal);
                if (i_searchEndIndex > alignmentStrIndex)
                {
                    // The value is taken from the first alignment key in the block text, and only
                    // an exact enum name match is accepted.
                    dataString = getSplitString(blockInfoString, 0, STRINGKEY_ALIGNMENT);
                    if (string.IsNullOrEmpty(dataString) == false)
                    {
                        foreach (DtTextStampAlignment alignment in Enum.GetValues(typeof(DtTextStampAlignment)))
                        {
                            if (string.Compare(Enum.GetName(typeof(DtTextStampAlignment), alignment), dataString, StringComparison.Ordinal) == 0)
                            {
                                io_blockInfo.Alignment = alignment;
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            try
            {
                io_blockInfo.BlockType = null;
                int blockTypeStrIndex = blockInfoString.IndexOf(STRINGKEY_BLOCKTYPE, 0, StringComparison.Ordinal);
                if (i_searchEndIndex > blockTypeStrIndex)
                {
                    dataString = getSplitString(blockInfoString, 0, STRINGKEY_BLOCKTYPE);
                    if (string.IsNullOrEmpty(dataString) == false)
                    {
                        foreach (DtBlockType blockType in Enum.GetValues(typeof(DtBlockType)))
                        {
                            if (string.Compare(Enum.GetName(typeof(DtBlockType), blockType), dataString, StringComparison.Ordinal) == 0)
                            {
                                io_blockInfo.BlockType = blockType;
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            try
            {
                io_blockInfo.LineSpacing = null;
                int lineSpacingStrIndex = blockInfoString.IndexOf(STRINGKEY_LINE_SPACING, 0, StringComparison.Ordinal);
                if (i_searchEndIndex > lineSpacingStrIndex)
                {
                    dataString = getSplitString(blockInfoString, 0, STRINGKEY_LINE_SPACING);
                    // A value that cannot be converted throws inside this try block, so
                    // LineSpacing stays at the null it was just set to.
                    io_blockInfo.LineSpacing = Convert.ToInt32(dataString, CultureInfo.InvariantCulture);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// A range end of -1 searches from the start index to the end of the string; otherwise only
        /// the given range is searched for the font start marker. Values are read only when both
        /// the start and end markers are found.
        /// </summary>
        private static void deserializeFontData(string i_serializeString, int i_searchRangeStartIndex, int i_searchRangeEndIndex, CDtPDFPrivateDataFontSettings io_fontSettings)
        {
            //フォント情報開始位置
            int fontInfoStartStrIndex = 0;
            if (i_searchRangeEndIndex != -1)
            {
                int searchRange = i_searchRangeEndIndex - i_searchRangeStartIndex;
                fontInfoStartStrIndex = i_serializeString.IndexOf(STRINGKEY_FONTINFO_START, i_searchRangeStartIndex, searchRange, StringComparison.Ordinal);
            }
            else
            {
                fontInfoStartStrIndex = i_serializeString.IndexOf(STRINGKEY_FONTINFO_START, i_searchRangeStartIndex, StringComparison.Ordinal);
            }
            //フォント情報終了位置
            int fontInfoEndStrIndex = 0;
            if (fontInfoStartStrIndex != -1)
            {
                fontInfoEndStrIndex = i_serializeString.IndexOf(STRINGKEY_FONTINFO_END, fontInfoStartStrIndex, StringComparison.Ordinal);
            }

            if (fontInfoStartStrIndex != -1 && fontInfoEndStrIndex != -1)
            {
                // フォント情報を取得
                string fontInfoString = i_serializeString.Substring(fontInfoStartStrIndex, fontInfoEndStrIndex - fontInfoStartStrIndex);

                // The font name is the text between its own start and end markers. An empty name
                // leaves the existing FontName unchanged.
                string dataString = getSplitString(fontInfoString, 0, STRINGKEY_TEXT_STAMP_FONTNAME_START, STRINGKEY_TEXT_STAMP_FONTNAME_END);
                if (string.IsNullOrEmpty(dataString) == false)
                {
                    io_fontSettings.FontName = dataString;
                }
                dataString = getSplitString(fontInfoString, 0, STRINGKEY_FONTSIZE);
                if (string.IsNullOrEmpty(dataString) == false)
                {
                    io_fontSettings.FontSize = Double.Parse(dataString, CultureInfo.InvariantCulture);
                }
                dataString = getSplitString(fontInfoString, 0, STRINGKEY_FONTCOLOR);
                if (string.IsNullOrEmpty(dataString) == false)
                {
                    System.Drawing.Color color = System.Drawing.ColorTranslator.FromHtml(dataString);
                    // Packs red into the low byte and blue into the high byte, the reverse of the
                    // unpacking in serializeFontCategoryData. For example, "#112233" becomes
                    // 0x332211.
                    io_fontSettings.TextColor = (color.B << 16) | (color.G << 8) | color.R;
                }
                // Style flags are only ever set to true here, when their key is present. An absent
                // key leaves the flag as it was, so false and unset cannot be told apart after a
                // round trip.
                if (fontInfoString.IndexOf(STRINGKEY_HAS_STRIKETHROUGH, 0, StringComparison.Ordinal) != -1)
                {
                    io_fontSettings.IsStrikethrough = true;
                }
                if (fontInfoString.IndexOf(STRINGKEY_HAS_UNDERLINE, 0, StringComparison.Ordinal) != -1)
                {
                    io_fontSettings.IsUnderline = true;
                }
                if (fontInfoString.IndexOf(STRINGKEY_HAS_BOLD, 0, StringComparison.Ordinal) != -1)
                {
                    io_fontSettings.IsBold = true;
                }
                if (fontInfoString.IndexOf(STRINGKEY_HAS_ITALIC, 0, StringComparison.Ordinal) != -1)
                {
                    io_fontSettings.IsItalic = true;
                }
            }
        }

        /// <summary>
        /// Writes one font-info section. The name markers are always written, even when the name is
        /// null, because StringBuilder appends nothing for a null string.
        /// </summary>
        private static string serializeFontCategoryData(CDtPDFPrivateDataFontSettings i_fontSettings)
        {
            StringBuilder sb = new StringBuilder();

            if (i_fontSettings == null)
            {
                throw new ArgumentNullException("i_fontSettings");
            }
            sb.Append('_');
            sb.Append(STRINGKEY_FONTINFO_START);

            sb.Append('_');
            sb.Append(STRINGKEY_TEXT_STAMP_FONTNAME_START);
            sb.Append(i_fontSettings.FontName);
            sb.Append('_');
            sb.Append(STRINGKEY_TEXT_STAMP_FONTNAME_END);

            // A flag is written only when it is true, so both false and null produce no key.
            if (i_fontSettings.IsStrikethrough != null)
            {
                if (i_fontSettings.IsStrikethrough.Value == true)
                {
                    sb.Append('_');
                    sb.Append(STRINGKEY_HAS_STRIKETHROUGH);
                }
            }

            if (i_fontSettings.IsUnderline != null)
            {
                if (i_fontSettings.IsUnderline.Value == true)
                {
                    sb.Append('_');
                    sb.Append(STRINGKEY_HAS_UNDERLINE);
                }
            }

            if (i_fontSettings.IsBold != null)
            {
                if (i_fontSettings.IsBold.Value == true)
                {
                    sb.Append('_');
                    sb.Append(STRINGKEY_HAS_BOLD);
                }
            }

            if (i_fontSettings.IsItalic != null)
            {
                if (i_fontSettings.IsItalic.Value == true)
                {
                    sb.Append('_');
                    sb.Append(STRINGKEY_HAS_ITALIC);
                }
            }

            if (i_fontSettings.FontSize != null)
            {
                sb.Append('_');
                sb.Append(STRINGKEY_FONTSIZE);
                // Font size is written with the invariant culture, matching the invariant
                // Double.Parse in deserializeFontData.
                sb.Append(((Double)i_fontSettings.FontSize.Value).ToString(CultureInfo.InvariantCulture));
            }

            if (i_fontSettings.TextColor != null)
            {
                // Unpacks the stored int with red in the low byte. For example, 0x332211 gives
                // R=0x11, G=0x22 and B=0x33. Because the color is built with Color.FromArgb,
                // ToHtml writes it as the hex form "#112233", which the readers turn back into
                // 0x332211.
                Color color = System.Drawing.Color.FromArgb(
                    Convert.ToByte(0xFF & i_fontSettings.TextColor.Value, CultureInfo.InvariantCulture),
                    Convert.ToByte(0xFF & (i_fontSettings.TextColor.Value >> 8), CultureInfo.InvariantCulture),
                    Convert.ToByte(0xFF & (i_fontSettings.TextColor.Value >> 16), CultureInfo.InvariantCulture)
                    );

                sb.Append('_');
                sb.Append(STRINGKEY_FONTCOLOR);
                sb.Append(System.Drawing.ColorTranslator.ToHtml(color));
            }

            sb.Append('_');
            sb.Append(STRINGKEY_FONTINFO_END);

            return (sb.ToString());
        }

    }
}
