using System ;
using System.Windows.Media;
using Selnevel.iW.Common.Library.Log ;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.AnnotationConverter.Internal ;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.AnnotationConverter
{
    /// <summary>
    /// Font.
    /// </summary>
    public class CDtPMFont
    {
        /// <summary>
        /// Font Name.
        /// </summary>
        private String              _fontName ;

        /// <summary>
        /// Font Style.
        /// </summary>
        private DtPMFontStyle       _fontStyle ;

        /// <summary>
        /// Font Size.
        /// </summary>
        private Int32               _fontSize ;

        /// <summary>
        /// Decoration.
        /// </summary>
        private DtPMDecoration      _decoration ;

        /// <summary>
        /// Font Color.
        /// </summary>
        private Color               _fontColor ;

        #region Public Properties

        /// <summary>
        /// Gets the FontName.
        /// </summary>
        public String FontName
        {
            get
            {
                return _fontName ;
            }
        }

        /// <summary>
        /// Gets the FontStyle.
        /// </summary>
        public DtPMFontStyle FontStyle
        {
            get
            {
                return _fontStyle ;
            }
        }

        /// <summary>
        /// Gets the FontSize.
        /// </summary>
        public Int32 FontSize
        {
            get
            {
                return _fontSize ;
            }
        }

        /// <summary>
        /// Gets the Decoration.
        /// </summary>
        public DtPMDecoration Decoration
        {
            get
            {
                return _decoration ;
            }
        }

        /// <summary>
        /// Gets the FontColor.
        /// </summary>
        public Color FontColor
        {
            get
            {
                return _fontColor ;
            }
        }
        #endregion

        #region [Constructors]

        /// <summary>
        /// Default Ctor.
        /// </summary>
        internal CDtPMFont()
        {
            // Defaults: empty name, size 0, no decoration. Color.FromRgb sets alpha to 255, so the
            // default colour is opaque black, not transparent.
            _fontName = String.Empty ;

            _fontStyle = DtPMFontStyle.Normal ;

            _fontSize = default( Int32 ) ;

            _decoration = DtPMDecoration.None ;

            _fontColor = Color.FromRgb( default( Byte ), default( Byte ), default( Byte ) ) ;
        }

        /// <summary>
        /// Ctor.
        /// </summary>
        /// <param name="i_fontName">
        /// Font Name.
        /// </param>
        /// <param name="i_pmFontStyle">
        /// PM Font Style.
        /// </param>
        /// <param name="i_pmFontSize">
        /// PM Font Size.
        /// </param>
        /// <param name="i_pmDecoration">
        /// PM Decoration.
        /// </param>
        /// <param name="i_pmFontColor">
        /// PM Font Color.
        /// </param>
        internal CDtPMFont( 
            String          i_fontName, 
            Int16           i_pmFontStyle, 
            Int16           i_pmFontSize, 
            Int16           i_pmDecoration, 
            UInt32          i_pmFontColor )
        {
            // Stored as given; a null name is not replaced with an empty string.
            _fontName = i_fontName ;

            _fontStyle = CDtIwdPageObjectConverter.ToDtPMFontStyle( i_pmFontStyle ) ;

            // The size goes through the same pixel conversion as geometry and is then truncated to
            // Int32, so any fractional part is dropped.
            _fontSize = ( Int32 ) CDtToAnnotationInfo.ToDtGeometory( i_pmFontSize ) ;

            _decoration = CDtIwdPageObjectConverter.ToDtPMDecoration( i_pmDecoration ) ;

            // The UInt32 is reinterpreted as Int32 without a range check; values above
            // Int32.MaxValue become negative but keep their bit pattern. Only the brush's Color is
            // kept.
            _fontColor = CDtToAnnotationInfo.ToDtSolidColorBrush( ( Int32 ) i_pmFontColor ).Color ;
        }
        #endregion
    }
}
