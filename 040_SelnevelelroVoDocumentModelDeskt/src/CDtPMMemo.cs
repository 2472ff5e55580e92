using System ;
using System.Windows ;
using System.Windows.Media ;
using Selnevel.iW.Common.Library.Log ;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.AnnotationConverter.Internal ;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.AnnotationConverter
{
    /// <summary>
    /// Text with background color.
    /// </summary>
    public class CDtPMMemo : CDtPMText
    {
        /// <summary>
        /// TextAlignment.
        /// </summary>
        private DtPMArrange         _textArrange ;

        /// <summary>
        /// Type of line.
        /// </summary>
        private DtPMLineType        _lineType ;

        /// <summary>
        /// Line width
        /// </summary>
        private Double              _lineWidth ;

        /// <summary>
        /// Line color.
        /// </summary>
        private Color               _lineColor ;

        /// <summary>
        /// Surface color.
        /// </summary>
        private Color               _frameSurfaceColor ;

        #region [Public Porperties]

        /// <summary>
        /// Gets the TextAlignment.
        /// </summary>
        public DtPMArrange TextArrange
        {
            get
            {
                // Unknown alignment codes arrive here as None.
                return _textArrange ;
            }
        }

        /// <summary>
        /// Gets the type of line.
        /// </summary>
        public DtPMLineType LineType
        {
            get
            {
                // An unknown line type code arrives here as None, while LineWidth is still
                // computed from the same raw code.
                return _lineType ;
            }
        }

        /// <summary>
        /// Gets the LineWidth.
        /// </summary>
        public Double LineWidth
        {
            get
            {
                // Derived from the line type code by ToDtLineWidth; the memo structure provides no
                // separate width.
                return _lineWidth ;
            }
        }

        /// <summary>
        /// Gets the line color.
        /// </summary>
        public Color LineColor
        {
            get
            {
                // Converted with the same unchecked UInt32 to Int32 cast as the font colour.
                return _lineColor ;
            }
        }

        /// <summary>
        /// Gets the surface color.
        /// </summary>
        public Color FrameSurfaceColor
        {
            get
            {
                // The fill behind the text, as opposed to LineColor, which draws the outline.
                return _frameSurfaceColor ;
            }
        }
        #endregion

        #region [Constructors]

        /// <summary>
        /// Default Ctor.
        /// </summary>
        private CDtPMMemo()
        {
            // Private, so the converter can only build memos from a structure. The base default
            // constructor runs first, giving empty text, Rect.Empty and a default font.
            _textArrange = DtPMArrange.None ;

            _lineType = DtPMLineType.None ;

            _lineWidth = default( Double ) ;
            
            // Color.FromRgb gives opaque black for both colours, not transparent.
            _lineColor = Color.FromRgb( default( Byte ), default( Byte ), default( Byte ) ) ;

            _frameSurfaceColor = Color.FromRgb( default( Byte ), default( Byte ), default( Byte ) ) ;
        }

        /// <summary>
        /// Ctor.
        /// </summary>
        /// <param name="i_text">
        /// Text string.
        /// </param>
        /// <param name="i_pmFrame">
        /// PM frame.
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
        /// <param name="i_pmTextArrange">
        /// PM text arrange.
        /// </param>
        /// <param name="i_pmLineType">
        /// PM line type.
        /// </param>
        /// <param name="i_pmLineColor">
        /// PM line color.
        /// </param>
        /// <param name="i_pmFrameSurfaceColor">
        /// PM frame surface color.
        /// </param>
        internal CDtPMMemo( 
            String              i_text, 
            DT_PM_RECT          i_pmFrame, 
            String              i_fontName, 
            Int16               i_pmFontStyle, 
            Int16               i_pmFontSize, 
            Int16               i_pmDecoration, 
            UInt32              i_pmFontColor, 
            Int16               i_pmTextArrange, 
            Int16               i_pmLineType, 
            UInt32              i_pmLineColor,
            UInt32              i_pmFrameSurfaceColor ) :
            base( i_text, 
                  i_pmFrame, 
                  i_fontName, 
                  i_pmFontStyle, 
                  i_pmFontSize, 
                  i_pmDecoration, 
                  i_pmFontColor )
        {
            // Text Arrange
            _textArrange = CDtIwdPageObjectConverter.ToDtPMArrange( i_pmTextArrange ) ;

            // Line Type
            _lineType = CDtIwdPageObjectConverter.ToDtPMLineType( i_pmLineType ) ;

            // Line Width
            _lineWidth = CDtIwdPageObjectConverter.GetLineWidthFromLineType( i_pmLineType ) ;

            // Line color.
            _lineColor = CDtToAnnotationInfo.ToDtSolidColorBrush( ( Int32 ) i_pmLineColor ).Color ;

            // Surface color.
            _frameSurfaceColor = CDtToAnnotationInfo.ToDtSolidColorBrush( ( Int32 ) i_pmFrameSurfaceColor ).Color ;
        }

        /// <summary>
        /// Ctor.
        /// </summary>
        /// <param name="i_pmMemoStructure">
        /// PM memo structure (DT_PM_MEMO_W).
        /// </param>
        internal CDtPMMemo( ref DT_PM_MEMO_W i_pmMemoStructure ) :
            this( i_pmMemoStructure.Text, 
                  i_pmMemoStructure.Frame, 
                  i_pmMemoStructure.FontName, 
                  i_pmMemoStructure.FontStyle, 
                  i_pmMemoStructure.FontSize, 
                  i_pmMemoStructure.Decoration, 
                  i_pmMemoStructure.FontColor, 
                  i_pmMemoStructure.TextArrange, 
                  i_pmMemoStructure.LineType, 
                  i_pmMemoStructure.LineColor,
                  i_pmMemoStructure.FrameSurfaceColor )
        {
        }

        /// <summary>
        /// Ctor.
        /// </summary>
        /// <param name="i_pmMemoStructure">
        /// PM memo structure (DT_PM_MEMO_A).
        /// </param>
        internal CDtPMMemo( ref DT_PM_MEMO_A i_pmMemoStructure ) :
            this( i_pmMemoStructure.Text, 
                  i_pmMemoStructure.Frame, 
                  i_pmMemoStructure.FontName, 
                  i_pmMemoStructure.FontStyle, 
                  i_pmMemoStructure.FontSize, 
                  i_pmMemoStructure.Decoration, 
                  i_pmMemoStructure.FontColor, 
                  i_pmMemoStructure.TextArrange, 
                  i_pmMemoStructure.LineType, 
                  i_pmMemoStructure.LineColor,
                  i_pmMemoStructure.FrameSurfaceColor )
        {
        }
        #endregion
    }

}
