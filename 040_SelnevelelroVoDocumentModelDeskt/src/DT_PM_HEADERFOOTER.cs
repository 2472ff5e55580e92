/*
 * Represents header and footer text for a page: an output position, the text itself and a font,
 * all set once in a constructor. The abstract base does the conversion work. It maps the position
 * code through CDtIwdPageObjectConverter and builds a CDtPMFont from the font fields, while the
 * header and footer classes only forward arguments to it. Each of those two classes accepts its
 * own Unicode and Ansi structure and maps the same six fields, so headers and footers are built
 * the same way apart from the structure type. Their parameterless constructors are private, so
 * only the class itself can create an instance with default values.
 */
using System;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.AnnotationConverter.Internal;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.AnnotationConverter
{
    /// <summary>
    /// Header/Footer Information Class(Derived by Structure)
    /// </summary>
    [CLSCompliant(false)]
    public abstract class CDtPMHeaderFooterBase
    {
        #region Private Member

        /// <summary>
        /// Holds None only when built through the parameterless base constructor.
        /// </summary>
        private DtPMHeaderFooterPosition _position;
        /// <summary>
        /// Stored as passed, so a null from a structure stays null; only the default path uses
        /// String.Empty.
        /// </summary>
        private string _text;
        /// <summary>
        /// Created once per instance; the PMFont getter returns this same object on every call.
        /// </summary>
        private CDtPMFont _pmFont;

        #endregion


        #region Public Method

        /// <summary>
        /// Output Position
        /// </summary>
        public DtPMHeaderFooterPosition Position
        {
            // Returns the value already converted to the enum; the raw short code is not kept.
            get
            {
                return this._position;
            }
        }

        /// <summary>
        /// String
        /// </summary>
        public string Text
        {
            get
            {
                return this._text;
            }
        }

        /// <summary>
        /// Font
        /// </summary>
        [CLSCompliant(false)]
        public CDtPMFont PMFont
        {
            get
            {
                return this._pmFont;
            }
        }

        #endregion


        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        protected internal CDtPMHeaderFooterBase()
        {
            // These defaults are what the private constructors of CDtPMHeader and CDtPMFooter get,
            // since they call this base constructor implicitly.
            this._position = DtPMHeaderFooterPosition.None;
            this._text = String.Empty;
            // A fresh default CDtPMFont, so PMFont is non-null on the default path as well.
            this._pmFont = new CDtPMFont();
        }

        /// <summary>
        /// Constructor(Internal)
        /// </summary>
        /// <param name="i_pmPosition">Output Position</param>
        /// <param name="i_text">String</param>
        /// <param name="i_fontName">Font name</param>
        /// <param name="i_pmFontStyle">Font Rotation Angle Type</param>
        /// <param name="i_pmFontSize">Font Size</param>
        /// <param name="i_pmFontColor">Font Color</param>
        protected internal CDtPMHeaderFooterBase(short i_pmPosition,
                                                        string i_text,
                                                        string i_fontName,
                                                        short i_pmFontStyle,
                                                        short i_pmFontSize,
                                                        UInt32 i_pmFontColor)
        {
            // The position is the only value that needs an enum conversion here. The text is
            // copied, and the remaining fields go into the font.
            this._position = CDtIwdPageObjectConverter.ToDtPMHeaderFooterPosition(i_pmPosition);
            // No trimming or length check is applied, so the text keeps any whitespace or line
            // breaks it arrived with.
            this._text = i_text;
            // Name, style, size and color are passed raw and interpreted by CDtPMFont. The fourth
            // argument is a constant, so no structure field reaches it.
            this._pmFont = new CDtPMFont(i_fontName, i_pmFontStyle, i_pmFontSize, 0/*Always 0*/, i_pmFontColor);
        }

        #endregion
    }

    /// <summary>
    /// Header Information Class
    /// </summary>
    [CLSCompliant(false)]
    public class CDtPMHeader : CDtPMHeaderFooterBase
    {
        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        private CDtPMHeader() { }

        /// <summary>
        /// Constructor(Internal)
        /// </summary>
        /// <param name="i_pmPosition">Output Position</param>
        /// <param name="i_text">String</param>
        /// <param name="i_fontName">Font name</param>
        /// <param name="i_pmFontStyle">Font Rotation Angle Type</param>
        /// <param name="i_pmFontSize">Font Size</param>
        /// <param name="i_pmFontColor">Font Color</param>
        internal CDtPMHeader(short i_pmPosition,
                                    string i_text,
                                    string i_fontName,
                                    short i_pmFontStyle,
                                    short i_pmFontSize,
                                    UInt32 i_pmFontColor)
            : base(i_pmPosition, i_text, i_fontName, i_pmFontStyle, i_pmFontSize, i_pmFontColor) { }

        /// <summary>
        /// Constructor(Internal)
        /// </summary>
        /// <param name="i_pmHeaderStructure">Header Information(Unicode)</param>
        internal CDtPMHeader(ref DT_PM_HEADER_W i_pmHeaderStructure)
            : this(i_pmHeaderStructure.Position,
                    i_pmHeaderStructure.Text,
                    i_pmHeaderStructure.FontName,
                    i_pmHeaderStructure.FontStyle,
                    i_pmHeaderStructure.FontSize,
                    i_pmHeaderStructure.FontColor)
        { }

        /// <summary>
        /// Constructor(Internal)
        /// </summary>
        /// <param name="i_pmHeaderStructure">Header Information(Ansi)</param>
        internal CDtPMHeader(ref DT_PM_HEADER_A i_pmHeaderStructure)
            : this(i_pmHeaderStructure.Position,
                    i_pmHeaderStructure.Text,
                    i_pmHeaderStructure.FontName,
                    i_pmHeaderStructure.FontStyle,
                    i_pmHeaderStructure.FontSize,
                    i_pmHeaderStructure.FontColor)
        { }

        #endregion
    }

    /// <summary>
    /// Footer Information Class
    /// </summary>
    [CLSCompliant(false)]
    public class CDtPMFooter : CDtPMHeaderFooterBase
    {
        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        private CDtPMFooter() { }

        /// <summary>
        /// Constructor(Internal)
        /// </summary>
        /// <param name="i_pmPosition">Output Position</param>
        /// <param name="i_text">String</param>
        /// <param name="i_fontName">Font name</param>
        /// <param name="i_pmFontStyle">Font Rotation Angle Type</param>
        /// <param name="i_pmFontSize">Font Size</param>
        /// <param name="i_pmFontColor">Font Color</param>
        internal CDtPMFooter(short i_pmPosition,
                                    string i_text,
                                    string i_fontName,
                                    short i_pmFontStyle,
                                    short i_pmFontSize,
                                    UInt32 i_pmFontColor)
            : base(i_pmPosition, i_text, i_fontName, i_pmFontStyle, i_pmFontSize, i_pmFontColor) { }

        /// <summary>
        /// Constructor(Internal)
        /// </summary>
        /// <param name="i_pmFooterStructure">Footer Information(Unicode)</param>
        internal CDtPMFooter(ref DT_PM_FOOTER_W i_pmFooterStructure)
            : this(i_pmFooterStructure.Position,
                    i_pmFooterStructure.Text,
                    i_pmFooterStructure.FontName,
                    i_pmFooterStructure.FontStyle,
                    i_pmFooterStructure.FontSize,
                    i_pmFooterStructure.FontColor)
        { }

        /// <summary>
        /// Constructor(Internal)
        /// </summary>
        /// <param name="i_pmFooterStructure">Footer Information(Ansi)</param>
        internal CDtPMFooter(ref DT_PM_FOOTER_A i_pmFooterStructure)
            : this(i_pmFooterStructure.Position,
                    i_pmFooterStructure.Text,
                    i_pmFooterStructure.FontName,
                    i_pmFooterStructure.FontStyle,
                    i_pmFooterStructure.FontSize,
                    i_pmFooterStructure.FontColor)
        { }

        #endregion
    }
}
