using System ;
using System.Windows ;
using Selnevel.iW.Common.Library.Log ;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.AnnotationConverter.Internal ;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.AnnotationConverter
{
    /// <summary>
    /// Text without backgroundcolor.
    /// </summary>
    public class CDtPMText
    {
        /// <summary>
        /// Text string.
        /// </summary>
        private String          _text ;

        /// <summary>
        /// Text Frame (unit is pixel).
        /// </summary>
        private Rect            _frame ;
        
        /// <summary>
        /// Font.
        /// </summary>
        private CDtPMFont       _pmFont ;

        #region [Public Porperties]

        /// <summary>
        /// Gets the Text string.
        /// </summary>
        public String Text
        {
            get
            {
                return _text ;
            }
        }

        /// <summary>
        /// Gets the Text Frame (unit is pixel).
        /// </summary>
        public Rect Frame
        {
            get
            {
                return _frame ;
            }
        }

        /// <summary>
        /// Gets the pm font structure.
        /// </summary>
        [ CLSCompliant( false ) ]
        public CDtPMFont PMFont
        {
            get
            {
                return _pmFont ;
            }
        }
        #endregion

        #region [Constructors]

        /// <summary>
        /// Default Ctor.
        /// </summary>
        internal CDtPMText()
        {
            // Also run implicitly by the CDtPMMemo default constructor, which supplies no base
            // arguments.
            _text = String.Empty ;

            // Rect.Empty is not a zero-sized rect at the origin, so test Frame.IsEmpty rather than
            // comparing width or height to zero.
            _frame = Rect.Empty ;

            // An empty font object rather than null, so PMFont is never null on this path.
            _pmFont = new CDtPMFont() ;
        }

        /// <summary>
        /// Ctor.
        /// </summary>
        /// <param name="i_text">
        /// Text character string.
        /// </param>
        /// <param name="i_pmFrame">
        /// PM text frame.
        /// </param>
        /// <param name="i_fontName">
        /// Font name.
        /// </param>
        /// <param name="i_pmFontStyle">
        /// PM font style.
        /// </param>
        /// <param name="i_pmFontSize">
        /// PM font size.
        /// </param>
        /// <param name="i_pmDecoration">
        /// PM decoration.
        /// </param>
        /// <param name="i_pmFontColor">
        /// PM font color.
        /// </param>
        internal CDtPMText( 
            String              i_text, 
            DT_PM_RECT          i_pmFrame, 
            String              i_fontName, 
            Int16               i_pmFontStyle, 
            Int16               i_pmFontSize, 
            Int16               i_pmDecoration, 
            UInt32              i_pmFontColor )
        {
            // Stored as given; the W and A constructors forward the structure's Text unchanged.
            _text = i_text ;

            // Library units are converted to pixels here. The rect arrives by value, so the ref
            // only touches this local copy, never the caller's structure.
            _frame = CDtToAnnotationInfo.ToDtPixelRect( ref i_pmFrame ) ;

            // The font arguments are converted inside CDtPMFont, so text and memo share one set of
            // style, size and colour rules.
            _pmFont = new CDtPMFont( i_fontName, i_pmFontStyle, i_pmFontSize, i_pmDecoration, i_pmFontColor ) ;
        }

        /// <summary>
        /// Ctor.
        /// </summary>
        /// <param name="i_pmTextStructure">
        /// PM text structure (DT_PM_TEXT_W).
        /// </param>
        internal CDtPMText( ref DT_PM_TEXT_W i_pmTextStructure ) :
            this( i_pmTextStructure.Text, 
                  i_pmTextStructure.Frame, 
                  i_pmTextStructure.FontName, 
                  i_pmTextStructure.FontStyle, 
                  i_pmTextStructure.FontSize, 
                  i_pmTextStructure.Decoration, 
                  i_pmTextStructure.FontColor )
        {
        }

        /// <summary>
        /// Cto.
        /// </summary>
        /// <param name="i_pmTextStructure">
        /// PM text structure (DT_PM_TEXT_A).
        /// </param>
        internal CDtPMText( ref DT_PM_TEXT_A i_pmTextStructure ) :
            this( i_pmTextStructure.Text, 
                  i_pmTextStructure.Frame, 
                  i_pmTextStructure.FontName, 
                  i_pmTextStructure.FontStyle, 
                  i_pmTextStructure.FontSize, 
                  i_pmTextStructure.Decoration, 
                  i_pmTextStructure.FontColor )
        {
        }
        #endregion
    }

}
