/*
 * Holds the font settings of one stamp text block and keeps paired forms in step: a font name
 * string and its WPF FontFamily, a color string and its Brush, and a StampFontStyles value with
 * the FontStyle and FontWeight derived from it. Setting a string form parses it into the WPF
 * object, and setting the object writes a string back. The Win32 font name is computed from
 * FontFamily the first time it is read while empty, and then cached. Clone copies mostly through
 * the setters, and CheckDetailEquality compares the string and enum forms rather than the WPF
 * objects.
 */
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using System;
using System.Globalization;
using System.Reflection;
using System.Windows;
using System.Windows.Media;

namespace Selnevel.elroVo.Editor.Annotation.FileControl
{
    /// <summary>
    /// Font class
    /// </summary>
    public class CDtStampFontData
    {
        private string m_fontFamilyString = string.Empty; // Font name(string)

        private string m_win32FontFamilyString = string.Empty; // Font name on win32

        private FontFamily m_fontFamily; // Font name

        private string m_fontSize = string.Empty; // Font size

        private string m_foregroundString = string.Empty; // Font color(string)

        private Brush m_foreground; // Font color

        private StampFontStyles m_stampFontStyle; // Font style

        private FontStyle m_fontStyle; // Font style

        private FontWeight m_fontWeight; // Font weight

        private StampTextDecorations m_stampTextDecoration; // Text modification

        /// <summary>
        /// The value is stored as given, and nothing here checks its range.
        /// </summary>
        private double _lineSpacing;

        /// <summary>
        /// Font name(String) Getter/Setter
        /// </summary>
        public string FontFamilyString
        {
            get
            {
                return this.m_fontFamilyString;
            }
            set
            {
                // Null or empty clears the FontFamily; any other name builds a new FontFamily, so
                // after this setter both fields describe the same font.
                this.m_fontFamilyString = value;
                if (string.IsNullOrEmpty(value))
                {
                    this.m_fontFamily = null;
                }
                else
                {
                    this.m_fontFamily = new FontFamily(value);
                }
            }
        }

        /// <summary>
        /// Font name on Win32
        /// </summary>
        public string Win32FontFamilyString
        {
            get
            {
                // The name is computed only while the stored value is empty. The constructor
                // stores an empty string, so the first read converts from FontFamily and caches
                // the result. Later changes to FontFamily or FontFamilyString do not refresh it.
                if (string.IsNullOrEmpty(this.m_win32FontFamilyString))
                {
                    this.m_win32FontFamilyString = CDtDataConvertCommon.ConvertToWin32FontName(this.FontFamily);
                }

                return this.m_win32FontFamilyString;
            }

            set
            {
                this.m_win32FontFamilyString = value;
            }
        }

        /// <summary>
        /// Font width
        /// </summary>
        public FontStretch FontStretch { get; set; }

        /// <summary>
        /// Font name(String)Getter/Setter
        /// </summary>
        public FontFamily FontFamily
        {
            get
            {
                return this.m_fontFamily;
            }
            set
            {
                this.m_fontFamily = value;
                // Keeps FontFamilyString matched to the family by taking its Source name.
                this.m_fontFamilyString = this.m_fontFamily.Source;
            }
        }

        /// <summary>
        /// Font size
        /// </summary>
        public string FontSize
        {
            get
            {
                return this.m_fontSize;
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    this.m_fontSize = value;
                }
                else if (0 <= Convert.ToDouble(value,CultureInfo.InvariantCulture))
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
        /// Font color(String) Getter/Setter
        /// </summary>
        public string ForegroundString
        {
            get
            {
                return this.m_foregroundString;
            }

            set
            {
                this.m_foregroundString = value;
                // A non-empty string is parsed by BrushConverter, so any color text WPF accepts
                // works and other text throws after the string is stored; null or empty clears the
                // brush.
                if (!string.IsNullOrEmpty(this.m_foregroundString))
                {
                    var brushConverter = new BrushConverter();
                    this.m_foreground = (Brush)brushConverter.ConvertFromString(this.m_foregroundString);
                }
                else
                {
                    this.m_foreground = null;
                }
            }
        }

        /// <summary>
        /// Font color
        /// </summary>
        public Brush Foreground
        {
            get
            {
                return this.m_foreground;
            }

            set
            {
                this.m_foreground = value;
                // A brush set here replaces the color string with the brush's ToString text, so
                // ForegroundString can differ in form from a string set earlier, for example a
                // color name.
                if (null == this.m_foreground)
                {
                    this.m_foregroundString = null;
                }
                else
                {
                    this.m_foregroundString = this.m_foreground.ToString();
                }
            }
        }

        /// <summary>
        /// Font style
        /// </summary>
        public StampFontStyles StampFontStyle
        {
            get
            {
                return this.m_stampFontStyle;
            }
            set
            {
                this.m_stampFontStyle = value;

                // Bold, Normal, Italic and BoldItalic each map to a FontStyle and FontWeight pair.
                // Any other value is stored but leaves the derived pair as it was.
                switch (this.m_stampFontStyle)
                {
                    case StampFontStyles.Bold:
                        this.m_fontStyle = FontStyles.Normal;
                        this.m_fontWeight = FontWeights.Bold;
                        break;
                    case StampFontStyles.Normal:
                        this.m_fontStyle = FontStyles.Normal;
                        this.m_fontWeight = FontWeights.Normal;
                        break;
                    case StampFontStyles.Italic:
                        this.m_fontStyle = FontStyles.Italic;
                        this.m_fontWeight = FontWeights.Normal;
                        break;
                    case StampFontStyles.BoldItalic:
                        this.m_fontStyle = FontStyles.Italic;
                        this.m_fontWeight = FontWeights.Bold;
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Font style
        /// Subordinate data of FontStyle
        /// </summary>
        public FontStyle FontStyle
        { 
            get 
            {
                return this.m_fontStyle; 
            }
        }

        /// <summary>
        /// font weight
        /// Subordinate data of FontStyle
        /// </summary>
        public FontWeight FontWeight
        {
            get
            {
                return this.m_fontWeight;
            }
        }

        /// <summary>
        /// Text modification
        /// </summary>
        public StampTextDecorations StampTextDecoration
        {
            get
            {
                return this.m_stampTextDecoration;
            }
            set
            {
                this.m_stampTextDecoration = value;
            }
        }

        /// <summary>
        /// Text modification
        /// </summary>
        public TextDecorationCollection TextDecorationCollection
        {
            get
            {
                // Strikethrough and Underline return the shared WPF collections. Both together
                // builds a new collection on every read. None and any other value return null,
                // which means no decoration.
                switch (this.m_stampTextDecoration)
                {
                    case StampTextDecorations.Strikethrough:
                        return TextDecorations.Strikethrough;

                    case StampTextDecorations.Underline:
                        return TextDecorations.Underline;

                    case StampTextDecorations.StrikethroughAndUnderline:
                        return new TextDecorationCollection
                        {
                            TextDecorations.Strikethrough,
                            TextDecorations.Underline
                        };

                    case StampTextDecorations.None:
                    default:                     
                        return null; 
                }
            }
        }

        /// <summary>
        /// Get or set a value indicating how much space this text occupies vertically.
        /// </summary>
        public double LineSpacing 
        { 
            get { return this._lineSpacing; } 
            set { this._lineSpacing = value; }
        }

        #region Construct/disasembly
        /// <summary>
        /// Constructor
        /// </summary>
        public CDtStampFontData() 
        {
            this.FontStretch = default(FontStretch);
            // Storing the empty string makes the first Win32FontFamilyString read compute the name
            // from FontFamily.
            this.Win32FontFamilyString = string.Empty;
        }
        #endregion Construct/disasembly

        #region <<Method>>

        /// <summary>
        /// Convert the instance property values to a string
        /// </summary>
        /// <returns>string</returns>
        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture,
                                 "FontFamilyString: {0}, Win32FontFamilyString: {1}, FontStretch: {2}" +
                                 "FontFamily: {3}, FontSize: {4}, ForegroundString: {5}" +
                                 "Foreground: {6}, StampFontStyle: {7}, FontStyle: {8} FontWeight: {9}, " +
                                 "StampTextDecoration: {10}, TextDecorationCollection: {11} LineSpacing: {12}",
                                 FontFamilyString,
                                 Win32FontFamilyString,
                                 FontStretch,
                                 FontFamily,
                                 FontSize,
                                 ForegroundString,
                                 Foreground,
                                 StampFontStyle,
                                 FontStyle,
                                 FontWeight,
                                 StampTextDecoration,
                                 TextDecorationCollection,
                                 LineSpacing);
        }

        /// <summary>
        /// Delivery copy
        /// </summary>
        /// <returns>CDtStampFontData</returns>
        public CDtStampFontData Clone()
        {
            CDtStampFontData returnStampFontData = null;
            try
            {
                // The finally block logs the end of the call even when a copy step throws; the
                // logged value is then null or a partly filled clone.
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "."+MethodBase.GetCurrentMethod().Name);
                returnStampFontData = new CDtStampFontData();

                // FontFamilyString goes through its setter, so the clone builds its own
                // FontFamily. The cached Win32 name is written straight to the field so that the
                // lazy conversion is not triggered.
                returnStampFontData.FontFamilyString = this.FontFamilyString;
                returnStampFontData.m_win32FontFamilyString = this.m_win32FontFamilyString;
                returnStampFontData.FontStretch = this.FontStretch;
                returnStampFontData.FontSize = this.FontSize;
                returnStampFontData.ForegroundString = this.ForegroundString;
                // StampFontStyle is set first and the derived style and weight are copied
                // afterwards, so a value the setter does not map still carries the source's
                // FontStyle and FontWeight.
                returnStampFontData.StampFontStyle = this.StampFontStyle;
                returnStampFontData.m_fontStyle = this.m_fontStyle;
                returnStampFontData.m_fontWeight = this.m_fontWeight;
                returnStampFontData.StampTextDecoration = this.StampTextDecoration;
                returnStampFontData._lineSpacing = _lineSpacing;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "."+MethodBase.GetCurrentMethod().Name, "Return = {0}", returnStampFontData);
            }

            return returnStampFontData;
        }

        /// <summary>
        /// Setting the font fontstyle
        /// </summary>
        /// <param name="i_fontStyleValue">Font style</param>
        public void SetFontStyle(string i_fontStyleValue)
        {
            // Null or empty resets the style to Normal. Otherwise only an exact, case-sensitive
            // enum name is applied, and an unknown name leaves the style unchanged.
            if (string.IsNullOrEmpty(i_fontStyleValue))
            {
                this.StampFontStyle = StampFontStyles.Normal;
            }
            else
            {
                string[] fontStyles = Enum.GetNames(typeof(StampFontStyles));
                foreach (string fontStyle in fontStyles)
                {
                    if (fontStyle == i_fontStyleValue)
                    {
                        this.StampFontStyle = (StampFontStyles)Enum.Parse(typeof(StampFontStyles), fontStyle);
                    }
                }
            }
        }

        /// <summary>
        /// Setting the text decoration
        /// </summary>
        /// <param name="i_textDecorationValue">Modification of text</param>
        public void SetTextDecoration(string i_textDecorationValue)
        {
            // Uses the same matching as SetFontStyle, with None for null or empty input.
            if (string.IsNullOrEmpty(i_textDecorationValue))
            {
                this.StampTextDecoration = StampTextDecorations.None;
            }
            else
            {
                string[] textDecorations = Enum.GetNames(typeof(StampTextDecorations));
                foreach (string textDecoration in textDecorations)
                {
                    if (textDecoration == i_textDecorationValue)
                    {
                        this.StampTextDecoration = (StampTextDecorations)Enum.Parse(typeof(StampTextDecorations), textDecoration);
                    }
                }
            }
        }
        #endregion <<Method>>

        /// <summary>
        /// Determine whether the value of all properties is the same
        /// </summary>
        /// <param name="i_stampFontData">i_stampFontData</param>
        /// <returns>True if property value is the same</returns>
        public bool CheckDetailEquality(CDtStampFontData i_stampFontData)
        {
            if (null == i_stampFontData)
            {
                throw new ArgumentNullException("i_stampFontData");
            }

            // Compares the stored Win32 field rather than the getter, so a font whose Win32 name
            // has already been computed can differ here from one that has not been read yet.
            // Brushes, FontFamily objects and the derived style and weight are not compared
            // directly, and LineSpacing must match exactly.
            return 0 == string.CompareOrdinal(this.FontFamilyString, i_stampFontData.FontFamilyString) &&
                   0 == string.CompareOrdinal(this.FontSize, i_stampFontData.FontSize) &&
                   0 == string.CompareOrdinal(this.ForegroundString, i_stampFontData.ForegroundString) && 
                   this.StampFontStyle == i_stampFontData.StampFontStyle &&
                   this.StampTextDecoration == i_stampFontData.StampTextDecoration &&
                   this.FontStretch.Equals(i_stampFontData.FontStretch) &&
                   0 == string.CompareOrdinal(this.m_win32FontFamilyString, i_stampFontData.m_win32FontFamilyString)&&
                   this.LineSpacing.Equals(i_stampFontData.LineSpacing);
        }
    }
}
