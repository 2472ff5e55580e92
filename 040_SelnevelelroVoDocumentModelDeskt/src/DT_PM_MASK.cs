using System.Windows;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.AnnotationConverter.Internal;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.AnnotationConverter
{
    /// <summary>
    /// Rectangle Mask Information Class
    /// </summary>
    public class CDtPMRectMask
    {
        #region Private Member

        /// <summary>
        /// CDtPMCircleMask derives from this class and adds no data, so the mask shape is known
        /// only from the type. A test for CDtPMRectMask also matches a circle mask, so check
        /// CDtPMCircleMask first.
        /// </summary>
        private Rect _frame;

        #endregion


        #region Public Method

        /// <summary>
        /// Rectangle
        /// </summary>
        public Rect Frame
        {
            get
            {
                return this._frame;
            }
        }
        #endregion


        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        internal CDtPMRectMask()
        {
            // This constructor is internal rather than private because the parameterless
            // constructor of CDtPMCircleMask calls it implicitly. The default frame is Rect.Empty,
            // whose IsEmpty is true.
            this._frame = System.Windows.Rect.Empty;
        }

        /// <summary>
        /// Constructor(Internal)
        /// </summary>
        /// <param name="i_pmFrame">Rectangle</param>
        internal CDtPMRectMask(DT_PM_RECT i_pmFrame)
        {
            // The frame is the only value taken from the record, for both rectangle and circle
            // masks.
            this._frame = CDtToAnnotationInfo.ToDtPixelRect(ref i_pmFrame);
        }

        /// <summary>
        /// Constructor(Internal)
        /// </summary>
        /// <param name="i_pmRectMaskStructure">Rectangle Mask Information(Unicode)</param>
        internal CDtPMRectMask(ref DT_PM_RECTMASK_W i_pmRectMaskStructure)
            : this(i_pmRectMaskStructure.Frame)
        { }

        /// <summary>
        /// Constructor(Internal)
        /// </summary>
        /// <param name="i_pmRectMaskStructure">Rectangle Mask Information(Ansi)</param>
        internal CDtPMRectMask(ref DT_PM_RECTMASK_A i_pmRectMaskStructure)
            : this(i_pmRectMaskStructure.Frame)
        { }

        #endregion
    }

    /// <summary>
    /// Circle Mask Information Class
    /// </summary>
    public class CDtPMCircleMask : CDtPMRectMask
    {
        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        private CDtPMCircleMask() { }

        /// <summary>
        /// Constructor(Internal)
        /// </summary>
        /// <param name="i_pmFrame">Rectangle</param>
        internal CDtPMCircleMask(DT_PM_RECT i_pmFrame)
            : base(i_pmFrame) { }

        /// <summary>
        /// Constructor(Internal)
        /// </summary>
        /// <param name="i_pmCircleMaskStructure">Circle Mask Information(Unicode)</param>
        internal CDtPMCircleMask(ref DT_PM_CIRCLEMASK_W i_pmCircleMaskStructure)
            : this(i_pmCircleMaskStructure.Frame)
        { }

        /// <summary>
        /// Constructor(Internal)
        /// </summary>
        /// <param name="i_pmCircleMaskStructure">Circle Mask Information(Ansi)</param>
        internal CDtPMCircleMask(ref DT_PM_CIRCLEMASK_A i_pmCircleMaskStructure)
            : this(i_pmCircleMaskStructure.Frame)
        { }

        #endregion
    }
}
