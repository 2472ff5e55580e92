/*
 * Holds one e-seal's settings. Paired fields keep a text form for storage and a WPF form for
 * display: setting either side through its property rebuilds the other. Set* methods turn stored
 * names into enum values, and each ignores names that are not exact member names.
 * CheckDetailEquality compares two seals in two groups, attributes and inner data, and Equals
 * needs every flag. The copy constructor and Clone both give the copy its own date settings, but
 * they differ in which identity and edit-mark fields they carry over.
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Media;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Annotation.FileControl.Common;

namespace Selnevel.elroVo.Editor.Annotation.FileControl
{
    /// <summary>
    /// 印影情報。<br/>
    /// One e-seal of the e-seal file (an ESeal element): its ID and kind, its text or image, its
    /// font, frame, opacity and date, and the edit marks it carries in the working copy.
    /// </summary>
    public class CDtESealData : ICloneable
    {
        #region メンバー変数

        /// <summary>
        /// Kept in step with m_fontFamily. The FontFamilyString setter builds the object from this
        /// name, and the FontFamily setter writes back the object's Source.
        /// </summary>
        private string m_fontFamilyString = string.Empty; // Font name(string)
        /// <summary>
        /// Filled by the Win32FontFamilyString getter only while it is empty and a font is set.
        /// Changing the font afterwards does not clear it, so the older Win32 name stays.
        /// </summary>
        private string m_win32FontFamilyString = string.Empty; // Font name on win32
        private FontFamily m_fontFamily; // Font name
        /// <summary>
        /// Stored as text. The FontSize setter keeps null, empty and non-negative numbers as given,
        /// and turns a negative number into null.
        /// </summary>
        private string m_fontSize = string.Empty; // Font size
        /// <summary>
        /// Paired with m_foreground. ForegroundString parses this text into a brush, and the
        /// Foreground setter writes the brush's ToString back here.
        /// </summary>
        private string m_foregroundString = string.Empty; // Font color(string)
        private Brush m_foreground; // Font color
        /// <summary>
        /// The stored choice. m_fontStyle and m_fontWeight are derived from it only by the
        /// ESealFontStyle setter and have no setters of their own.
        /// </summary>
        private ESealFontStyles m_esealFontStyle; // Font style
        private FontStyle m_fontStyle = FontStyles.Normal; // Font style
        private FontWeight m_fontWeight = FontWeights.Normal; // Font weight
        /// <summary>
        /// A transparency percentage, while m_opacity is the WPF opacity: opacity = 1 - percent /
        /// 100, so "30" pairs with 0.7.
        /// </summary>
        private string m_opacityString; // Opacity(string)
        private double m_opacity = 1.0; // Opacity
        /// <summary>
        /// Holds null, a path with a folder part exactly as given, or a full path found by the
        /// ImageSource setter for a bare file name.
        /// </summary>
        private string m_imageSource; // ImageSource

        #endregion

        #region construct/deconstruct

        /// <summary>
        /// 印影情報を作成する。<br/>
        /// A new e-seal: visible is false and the date settings are fresh, as for a new stamp.
        /// </summary>
        public CDtESealData()
        {
            this.IsVisible = false;
            // A fresh date object means DateData is not null after construction, unless a caller
            // sets it to null later.
            this.DateData = new CDtDateSettingsData();
        }

        /// <summary>
        /// 印影情報を複写する。<br/>
        /// Copies the e-seal's ID, kind, content, font, frame, opacity, image, date and
        /// visibility. BaseID, IsSettingExported and the edit marks are not copied.
        /// </summary>
        /// <param name="i_esealData">複写元</param>
        protected CDtESealData(CDtESealData i_esealData)
            : this()
        {
            if (null == i_esealData)
            {
                var exception = new ArgumentNullException("i_esealData");
                // The error is logged before it is thrown, so a null source shows in the log even
                // if a caller catches the exception.
                CDtDefines.LOGGER.LogError("{0}", exception.Message);
                throw exception;
            }

            this.ESealID = i_esealData.ESealID;
            this.ESeal = i_esealData.ESeal;
            this.ESealType = i_esealData.ESealType;
            this.Name = i_esealData.Name;
            this.IsAddText = i_esealData.IsAddText;
            this.Text = i_esealData.Text;
            this.IsAddUpperText = i_esealData.IsAddUpperText;
            this.UpperText = i_esealData.UpperText;
            this.IsAddDate = i_esealData.IsAddDate;
            // Fields are copied directly rather than through the setters. No font or brush is
            // rebuilt, and the cached Win32 name is carried over unchanged.
            this.m_fontFamilyString = i_esealData.m_fontFamilyString;
            // The FontFamily and Brush objects are shared by reference with the source, not
            // recreated.
            this.m_fontFamily = i_esealData.m_fontFamily;
            this.m_win32FontFamilyString = i_esealData.m_win32FontFamilyString;
            this.FontStretch = i_esealData.FontStretch;
            this.m_fontSize = i_esealData.m_fontSize;
            this.m_foregroundString = i_esealData.m_foregroundString;
            this.m_foreground = i_esealData.m_foreground;
            this.m_esealFontStyle = i_esealData.m_esealFontStyle;
            this.m_fontStyle = i_esealData.m_fontStyle;
            this.m_fontWeight = i_esealData.m_fontWeight;
            this.Box = i_esealData.Box;
            this.ESealTextDecoration = i_esealData.ESealTextDecoration;
            this.m_opacityString = i_esealData.m_opacityString;
            this.m_opacity = i_esealData.m_opacity;
            this.m_imageSource = i_esealData.m_imageSource;
            // When the source's DateData is null, the copy keeps the fresh date object made by
            // this(). So the copy is not null where the source was.
            if (null != i_esealData.DateData)
            {
                this.DateData = i_esealData.DateData.Clone();
            }
            this.IsVisible = i_esealData.IsVisible;
        }

        #endregion construct/deconstruct

        #region -Method-

        /// <summary>
        /// デバッグ用の文字列。
        /// </summary>
        /// <returns>文字列</returns>
        public override string ToString()
        {
            // The type name from object.ToString comes first. Then each listed value, DateData
            // included, is formatted through its own ToString.
            return base.ToString() +
                   string.Format(CultureInfo.CurrentCulture,
                                 " ESealID: {0} BaseID: {1} ESeal: {2} ESealType: {3} Name: {4} " +
                                 "IsAddText: {5} Text: {6} IsAddUpperText: {7} UpperText: {8} IsAddDate: {9} " +
                                 "FontFamilyString: {10} FontSize: {11} ForegroundString: {12} ESealFontStyle: {13} " +
                                 "Box: {14} ESealTextDecoration: {15} OpacityString: {16} ImageSource: {17} DateData: {18} " +
                                 "IsRegistered: {19} IsRemoved: {20} IsMoved: {21} IsModified: {22} IsVisible: {23} IsSettingExported: {24}",
                                 ESealID, BaseID, ESeal, ESealType, Name,
                                 IsAddText, Text, IsAddUpperText, UpperText, IsAddDate,
                                 FontFamilyString, FontSize, ForegroundString, ESealFontStyle,
                                 Box, ESealTextDecoration, OpacityString, ImageSource, DateData,
                                 IsRegistered, IsRemoved, IsMoved, IsModified, IsVisible, IsSettingExported);
        }

        /// <summary>
        /// 印影形式を文字列から設定する。<br/>
        /// Null or empty gives TextESeal; a name that matches no member exactly leaves the form
        /// unchanged.
        /// </summary>
        /// <param name="i_esealTypeValue">印影形式の名前</param>
        public void SetESealType(string i_esealTypeValue)
        {
            // Matching is ordinal and case sensitive, so "textESeal" matches nothing and leaves
            // the form as it was.
            if (string.IsNullOrEmpty(i_esealTypeValue))
            {
                this.ESealType = ESealTypes.TextESeal;
            }
            else
            {
                foreach (string esealType in Enum.GetNames(typeof(ESealTypes)))
                {
                    if (esealType == i_esealTypeValue)
                    {
                        // Enum.Parse only ever receives a name taken from GetNames. So it does not
                        // throw here, and numeric text such as "1" is not accepted as a value.
                        this.ESealType = (ESealTypes)Enum.Parse(typeof(ESealTypes), esealType);
                    }
                }
            }
        }

        /// <summary>
        /// フォントスタイルを文字列から設定する。<br/>
        /// Null or empty gives Normal; an unknown name leaves the style unchanged.
        /// </summary>
        /// <param name="i_fontStyleValue">フォントスタイルの名前</param>
        public void SetFontStyle(string i_fontStyleValue)
        {
            // Same name matching as SetESealType, applied to the font style.
            if (string.IsNullOrEmpty(i_fontStyleValue))
            {
                this.ESealFontStyle = ESealFontStyles.Normal;
            }
            else
            {
                foreach (string fontStyle in Enum.GetNames(typeof(ESealFontStyles)))
                {
                    if (fontStyle == i_fontStyleValue)
                    {
                        // Assigning through the ESealFontStyle property, not the field, also
                        // resets FontStyle and FontWeight to match.
                        this.ESealFontStyle = (ESealFontStyles)Enum.Parse(typeof(ESealFontStyles), fontStyle);
                    }
                }
            }
        }

        /// <summary>
        /// 枠形状を文字列から設定する。<br/>
        /// Null or empty gives None; an unknown name leaves the frame unchanged.
        /// </summary>
        /// <param name="i_boxValue">枠形状の名前</param>
        public void SetBox(string i_boxValue)
        {
            // Same name matching as SetESealType, applied to the frame shape.
            if (string.IsNullOrEmpty(i_boxValue))
            {
                this.Box = StampBoxes.None;
            }
            else
            {
                foreach (string boxType in Enum.GetNames(typeof(StampBoxes)))
                {
                    if (boxType == i_boxValue)
                    {
                        this.Box = (StampBoxes)Enum.Parse(typeof(StampBoxes), boxType);
                    }
                }
            }
        }

        /// <summary>
        /// 文字装飾を文字列から設定する。<br/>
        /// Null or empty gives None; an unknown name leaves the decoration unchanged.
        /// </summary>
        /// <param name="i_textDecorationValue">文字装飾の名前</param>
        public void SetTextDecoration(string i_textDecorationValue)
        {
            if (string.IsNullOrEmpty(i_textDecorationValue))
            {
                this.ESealTextDecoration = ESealTextDecorations.None;
            }
            else
            {
                foreach (string textDecoration in Enum.GetNames(typeof(ESealTextDecorations)))
                {
                    if (textDecoration == i_textDecorationValue)
                    {
                        // TextDecorationCollection is worked out from this value on each read, so
                        // nothing else has to be updated here.
                        this.ESealTextDecoration = (ESealTextDecorations)Enum.Parse(typeof(ESealTextDecorations), textDecoration);
                    }
                }
            }
        }

        /// <summary>
        /// 印影情報を比較する。<br/>
        /// Attributes: kind, form and visibility. InnerData: name, texts and their flags, font,
        /// frame, decoration, opacity, image and date. IDs and edit marks take part in neither.
        /// </summary>
        /// <param name="i_esealData">比較対象</param>
        /// <returns>一致した項目 (null は None)</returns>
        public DtESealDataEquality CheckDetailEquality(CDtESealData i_esealData)
        {
            // The result starts with no flags. Each group that matches adds its own flag, so a
            // null argument returns None.
            var ret = DtESealDataEquality.None;
            if (null != i_esealData)
            {
                // Attribute group: seal kind, seal form and visibility must all be equal.
                if (this.ESeal == i_esealData.ESeal
                    && this.ESealType == i_esealData.ESealType
                    && this.IsVisible == i_esealData.IsVisible)
                {
                    ret |= DtESealDataEquality.Attributes;
                }

                // CompareOrdinal counts two nulls as equal but null and empty as different. The
                // texts are compared exactly as stored, so FontSize "12" and "12.0", or
                // OpacityString "30" and "30.0", do not match.
                if (0 == string.CompareOrdinal(this.Name, i_esealData.Name)
                    && this.IsAddText == i_esealData.IsAddText
                    && 0 == string.CompareOrdinal(this.Text, i_esealData.Text)
                    && this.IsAddUpperText == i_esealData.IsAddUpperText
                    && 0 == string.CompareOrdinal(this.UpperText, i_esealData.UpperText)
                    && this.IsAddDate == i_esealData.IsAddDate
                    && 0 == string.CompareOrdinal(this.FontFamilyString, i_esealData.FontFamilyString)
                    && 0 == string.CompareOrdinal(this.m_win32FontFamilyString, i_esealData.m_win32FontFamilyString)
                    && this.FontStretch.Equals(i_esealData.FontStretch)
                    && 0 == string.CompareOrdinal(this.FontSize, i_esealData.FontSize)
                    && 0 == string.CompareOrdinal(this.ForegroundString, i_esealData.ForegroundString)
                    && this.ESealFontStyle == i_esealData.ESealFontStyle
                    && this.Box == i_esealData.Box
                    && this.ESealTextDecoration == i_esealData.ESealTextDecoration
                    && 0 == string.CompareOrdinal(this.OpacityString, i_esealData.OpacityString)
                    && 0 == string.CompareOrdinal(this.ImageSource, i_esealData.ImageSource)
                    && isDateDataComparable(this.DateData, i_esealData.DateData))
                {
                    ret |= DtESealDataEquality.InnerData;
                }
            }
            return ret;
        }

        /// <summary>
        /// すべての項目が一致するか。
        /// </summary>
        /// <param name="obj">比較対象</param>
        /// <returns>一致する場合 true</returns>
        public override bool Equals(object obj)
        {
            bool ret = false;
            var destObj = obj as CDtESealData;
            if (null != destObj)
            {
                // Two objects are equal only when the result contains every bit of
                // DtESealDataEquality.All. Any other object type, or null, gives false.
                ret = this.CheckDetailEquality(destObj).HasFlag(DtESealDataEquality.All);
            }
            return ret;
        }

        /// <summary>
        /// ハッシュ値。
        /// </summary>
        /// <returns>ハッシュ値</returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// 日付設定が比較できるか (両方 null は一致)。
        /// </summary>
        private static bool isDateDataComparable(CDtDateSettingsData i_left, CDtDateSettingsData i_right)
        {
            // A single null side never matches. Two null sides match, and otherwise IsComparable
            // on the left side decides.
            if (null == i_left || null == i_right)
            {
                return null == i_left && null == i_right;
            }
            return i_left.IsComparable(i_right);
        }

        #endregion -Method-

        #region Property

        /// <summary>印影ID</summary>
        public string ESealID { get; set; }

        /// <summary>元の印影ID (捺印の場合は捺印した印影のID)</summary>
        public string BaseID { get; set; }

        /// <summary>印影の種別</summary>
        public ESeals ESeal { get; set; }

        /// <summary>印影形式</summary>
        public ESealTypes ESealType { get; set; }

        /// <summary>名称</summary>
        public string Name { get; set; }

        /// <summary>テキストの有無</summary>
        public bool IsAddText { get; set; }

        /// <summary>テキスト</summary>
        public string Text { get; set; }

        /// <summary>上段テキストの有無</summary>
        public bool IsAddUpperText { get; set; }

        /// <summary>上段テキスト</summary>
        public string UpperText { get; set; }

        /// <summary>日付の有無</summary>
        public bool IsAddDate { get; set; }

        /// <summary>
        /// フォント名 (文字列)。FontFamily もこの名前で作り直す (空は null)。
        /// </summary>
        public string FontFamilyString
        {
            get { return this.m_fontFamilyString; }
            set
            {
                // Setting the name also replaces the FontFamily object, but leaves any cached
                // Win32 name untouched.
                this.m_fontFamilyString = value;
                this.m_fontFamily = string.IsNullOrEmpty(value) ? null : new FontFamily(value);
            }
        }

        /// <summary>
        /// フォント。FontFamilyString もこのフォントの名前になる。
        /// </summary>
        public FontFamily FontFamily
        {
            get { return this.m_fontFamily; }
            set
            {
                this.m_fontFamily = value;
                // Source is the name the font was built from. So a font made from "Arial" gives
                // back "Arial" as FontFamilyString.
                this.m_fontFamilyString = (null == value) ? null : value.Source;
            }
        }

        /// <summary>
        /// Win32フォント名。空のときは FontFamily から求めて保持する。
        /// </summary>
        public string Win32FontFamilyString
        {
            get
            {
                // The name is worked out at most once while the field is non-empty. Setting
                // Win32FontFamilyString to null or empty makes the next read derive it again from
                // FontFamily.
                if (string.IsNullOrEmpty(this.m_win32FontFamilyString) && null != this.FontFamily)
                {
                    this.m_win32FontFamilyString = CDtDataConvertCommon.ConvertToWin32FontName(this.FontFamily);
                }
                return this.m_win32FontFamilyString;
            }
            set { this.m_win32FontFamilyString = value; }
        }

        /// <summary>フォント幅</summary>
        public FontStretch FontStretch { get; set; }

        /// <summary>
        /// フォントサイズ (文字列)。負の値は null になる。
        /// </summary>
        public string FontSize
        {
            get { return this.m_fontSize; }
            set
            {
                if (string.IsNullOrEmpty(value) || 0 <= Convert.ToDouble(value, CultureInfo.InvariantCulture))
                {
                    this.m_fontSize = value;
                }
                else
                {
                    this.m_fontSize = null;
                }
            }
        }

        /// <summary>
        /// 文字色 (文字列)。Foreground もこの色で作り直す (空は null)。
        /// </summary>
        public string ForegroundString
        {
            get { return this.m_foregroundString; }
            set
            {
                // The text is stored before it is parsed. If BrushConverter throws on text it
                // cannot read, ForegroundString holds the new text while Foreground keeps the
                // previous brush.
                this.m_foregroundString = value;
                if (!string.IsNullOrEmpty(value))
                {
                    // BrushConverter reads color names and hex forms, so "Red" or "#FFFF0000" each
                    // give a solid brush.
                    this.m_foreground = (Brush)new BrushConverter().ConvertFromString(value);
                }
                else
                {
                    this.m_foreground = null;
                }
            }
        }

        /// <summary>
        /// 文字色。ForegroundString もこの色の文字列になる。
        /// </summary>
        public Brush Foreground
        {
            get { return this.m_foreground; }
            set
            {
                this.m_foreground = value;
                // A solid brush prints its color as #AARRGGBB text. A red brush therefore stores
                // "#FFFF0000", even if it was first made from "Red".
                this.m_foregroundString = (null == value) ? null : value.ToString();
            }
        }

        /// <summary>
        /// フォントスタイル。FontStyle と FontWeight もこれに合わせる。
        /// </summary>
        public ESealFontStyles ESealFontStyle
        {
            get { return this.m_esealFontStyle; }
            set
            {
                this.m_esealFontStyle = value;
                // Any value other than the three named cases, including Normal, falls to the
                // default of normal style and normal weight.
                switch (value)
                {
                    case ESealFontStyles.Bold:
                        this.m_fontStyle = FontStyles.Normal;
                        this.m_fontWeight = FontWeights.Bold;
                        break;
                    case ESealFontStyles.Italic:
                        this.m_fontStyle = FontStyles.Italic;
                        this.m_fontWeight = FontWeights.Normal;
                        break;
                    case ESealFontStyles.BoldItalic:
                        this.m_fontStyle = FontStyles.Italic;
                        this.m_fontWeight = FontWeights.Bold;
                        break;
                    default:
                        this.m_fontStyle = FontStyles.Normal;
                        this.m_fontWeight = FontWeights.Normal;
                        break;
                }
            }
        }

        /// <summary>フォントスタイル (WPF)</summary>
        public FontStyle FontStyle
        {
            get { return this.m_fontStyle; }
        }

        /// <summary>フォントの太さ (WPF)</summary>
        public FontWeight FontWeight
        {
            get { return this.m_fontWeight; }
        }

        /// <summary>枠形状</summary>
        public StampBoxes Box { get; set; }

        /// <summary>文字装飾</summary>
        public ESealTextDecorations ESealTextDecoration { get; set; }

        /// <summary>
        /// 文字装飾 (WPF)。None は null。
        /// </summary>
        public TextDecorationCollection TextDecorationCollection
        {
            get
            {
                // The two single cases return the shared WPF collections, while the combined case
                // builds a new collection on every read.
                switch (this.ESealTextDecoration)
                {
                    case ESealTextDecorations.Underline:
                        return TextDecorations.Underline;
                    case ESealTextDecorations.Strikethrough:
                        return TextDecorations.Strikethrough;
                    case ESealTextDecorations.UnderlineStrikethrough:
                        return new TextDecorationCollection { TextDecorations.Underline, TextDecorations.Strikethrough };
                    default:
                        return null;
                }
            }
        }

        /// <summary>
        /// 透過率 (%) の文字列。Opacity は 1 - 透過率/100 になる (空は 1)。
        /// </summary>
        public string OpacityString
        {
            get { return this.m_opacityString; }
            set
            {
                // As with the other text properties, the text is stored first. If the number
                // cannot be read, OpacityString changes while Opacity keeps its old value.
                this.m_opacityString = value;
                if (string.IsNullOrEmpty(value))
                {
                    this.m_opacity = 1;
                }
                else
                {
                    // Read with the invariant culture as a transparency percent: "30" gives 1 -
                    // 30/100 = 0.7, and "0" gives 1. The sum is done in decimal, so 0.7 is exact
                    // until the final cast to double.
                    decimal opacityPercent = new decimal(Convert.ToDouble(value, CultureInfo.InvariantCulture));
                    this.m_opacity = (double)(decimal.One - opacityPercent / new decimal(100));
                }
            }
        }

        /// <summary>
        /// 不透明度。OpacityString は透過率の整数% になる。
        /// </summary>
        public double Opacity
        {
            get { return this.m_opacity; }
            set
            {
                this.m_opacity = value;
                // The reverse conversion gives 0.75 → (1 - 0.75) × 100 = 25, stored as "25".
                // Convert.ToInt32 rounds halves to even, so 0.875 gives 12.5 and is stored as
                // "12".
                decimal opacityPercent = (decimal.One - new decimal(value)) * 100;
                this.m_opacityString = Convert.ToString(Convert.ToInt32(opacityPercent), CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// 画像ファイル。フォルダの無いファイル名は共通のアプリケーションデータ (現在の言語)
        /// から探し、見つかればそのフルパス、無ければ null になる。
        /// </summary>
        public string ImageSource
        {
            get { return this.m_imageSource; }
            set
            {
                // This first assignment stands only for a value with a folder part. That path is
                // kept without checking that it exists.
                this.m_imageSource = value;
                if (string.IsNullOrEmpty(value))
                {
                    this.m_imageSource = null;
                }
                else if (string.IsNullOrEmpty(Path.GetDirectoryName(value)))
                {
                    // For a bare "seal.png", the result is that name joined to the common folder
                    // for the current locale. It is null when no such file exists there.
                    string localePath = CDtFolderControl.GetCommonFolderPath(Selnevel.iW.Common.Library.Data.LocaleType.Current);
                    localePath = Path.Combine(localePath, value);
                    this.m_imageSource = File.Exists(localePath) ? localePath : null;
                }
            }
        }

        /// <summary>日付設定</summary>
        public CDtDateSettingsData DateData { get; set; }

        /// <summary>新規登録された</summary>
        public bool IsRegistered { get; set; }

        /// <summary>削除された</summary>
        public bool IsRemoved { get; set; }

        /// <summary>移動された</summary>
        public bool IsMoved { get; set; }

        /// <summary>変更された</summary>
        public bool IsModified { get; set; }

        /// <summary>表示する</summary>
        public bool IsVisible { get; set; }

        /// <summary>設定のエクスポートで新しいIDを振った</summary>
        public bool IsSettingExported { get; set; }

        #endregion Property

        #region <<Implement interface>>

        /// <summary>
        /// 複製する (日付設定は別の複製を持つ)。
        /// </summary>
        /// <returns>複製</returns>
        public object Clone()
        {
            // MemberwiseClone copies every field, including ESealID, BaseID, IsSettingExported and
            // the edit marks, which the copy constructor does not carry. Font, brush and other
            // references are shared with the original.
            CDtESealData ret = this.MemberwiseClone() as CDtESealData;
            if (this.DateData != null)
            {
                // Only DateData gets its own copy, so changing the clone's date settings leaves
                // the original's unchanged.
                ret.DateData = this.DateData.Clone();
            }
            return ret;
        }

        #endregion <<Implement interface>>
    }
}
