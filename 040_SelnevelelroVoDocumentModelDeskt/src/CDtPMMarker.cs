using System ;
using System.Windows ;
using System.Windows.Media ;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.AnnotationConverter.Internal ;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.AnnotationConverter
{
    /// <summary>
    /// Rectangle with a colored surface without outline.
    /// </summary>
    public class CDtPMMarker
    {
        /// <summary>
        /// Frame.
        /// </summary>
        private Rect        _frame ;

        /// <summary>
        /// Surface color.
        /// </summary>
        private Color       _surfaceColor ;

        #region [Public Porperties]

        /// <summary>
        /// Gets the Text Frame (unit is pixel).
        /// </summary>
        public Rect Frame
        {
            // In pixels, converted from library units by ToDtPixelRect.
            get
            {
                return _frame ;
            }
        }

        /// <summary>
        /// Gets the surface color.
        /// </summary>
        public Color SurfaceColor
        {
            get
            {
                return _surfaceColor ;
            }
        }
        #endregion

        #region [Constructors]

        /// <summary>
        /// Default Ctor.
        /// </summary>
        private CDtPMMarker()
        {
            // Private, so no marker exists without a structure; Rect.Empty must be tested with
            // IsEmpty, not with a zero size.
            _frame = Rect.Empty ;

            _surfaceColor = Color.FromRgb( default( Byte ), default( Byte ), default( Byte ) ) ;
        }

        /// <summary>
        /// Ctor.
        /// </summary>
        /// <param name="i_pmFrame">
        /// PM frame.
        /// </param>
        /// <param name="i_pmSurfaceColor">
        /// PM surface color.
        /// </param>
        internal CDtPMMarker( 
            DT_PM_RECT          i_pmFrame, 
            UInt32              i_pmSurfaceColor )
        {
            // The rect arrives by value, so the ref conversion never changes the caller's
            // structure.
            _frame = CDtToAnnotationInfo.ToDtPixelRect( ref i_pmFrame ) ;

            // The colour is reinterpreted through an unchecked Int32 cast, and only the brush's
            // Color is kept; a marker has no outline colour.
            _surfaceColor = CDtToAnnotationInfo.ToDtSolidColorBrush( ( Int32 ) i_pmSurfaceColor ).Color ;
        }

        /// <summary>
        /// Ctor.
        /// </summary>
        /// <param name="i_pmMarkerStructure">
        /// PM marker structure (DT_PM_MARKER_W).
        /// </param>
        internal CDtPMMarker( ref DT_PM_MARKER_W i_pmMarkerStructure ) :
            this( i_pmMarkerStructure.Frame, 
                  i_pmMarkerStructure.SurfaceColor )
        {
        }

        /// <summary>
        /// Ctor.
        /// </summary>
        /// <param name="i_pmMarkerStructure">
        /// PM marker structure (DT_PM_MARKER_A).
        /// </param>
        internal CDtPMMarker( ref DT_PM_MARKER_A i_pmMarkerStructure ) :
            this( i_pmMarkerStructure.Frame, 
                  i_pmMarkerStructure.SurfaceColor )
        {
        }
        #endregion
    }
}
