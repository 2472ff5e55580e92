/*
 * Wraps an image reference as a file path plus a frame rectangle, both read-only after
 * construction. The Unicode and Ansi structure constructors both forward to one constructor. That
 * constructor copies the path and converts the frame through CDtToAnnotationInfo.ToDtPixelRect.
 */
using System;
using System.Windows;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.AnnotationConverter.Internal;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.AnnotationConverter
{
    /// <summary>
    /// Image Information Class
    /// </summary>
    public class CDtPMImage
    {
        #region Private Member

        private string _sourceFilePath;
        /// <summary>
        /// Holds Rect.Empty only when built by the private parameterless constructor, which only
        /// code inside this class can call.
        /// </summary>
        private Rect _frame;

        #endregion


        #region Public Method

        /// <summary>
        /// File Path
        /// </summary>
        public string SourceFilePath
        {
            get
            {
                return this._sourceFilePath;
            }
        }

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
        private CDtPMImage()
        {
            this._sourceFilePath = String.Empty;
            this._frame = System.Windows.Rect.Empty;
        }

        /// <summary>
        /// Constructor(Internal)
        /// </summary>
        /// <param name="i_sourceFilePath">File Path</param>
        /// <param name="i_pmFrame">Rectangle</param>
        internal CDtPMImage(string i_sourceFilePath,
                                DT_PM_RECT i_pmFrame)
        {
            // The path string is stored as given, so a null path from the structure stays null and
            // no existence check is made.
            this._sourceFilePath = i_sourceFilePath;
            // The ref points at this constructor's own parameter variable, not at the variable the
            // caller passed in.
            this._frame = CDtToAnnotationInfo.ToDtPixelRect(ref i_pmFrame);
        }

        /// <summary>
        /// Constructor(Internal)
        /// </summary>
        /// <param name="i_pmImageStructure">Image Information(Unicode)</param>
        internal CDtPMImage(ref DT_PM_IMAGE_W i_pmImageStructure)
            : this(i_pmImageStructure.SourceFilePath,
                    i_pmImageStructure.Frame)
        { }

        /// <summary>
        /// Constructor(Internal)
        /// </summary>
        /// <param name="i_pmImageStructure">Image Information(Ansi)</param>
        internal CDtPMImage(ref DT_PM_IMAGE_A i_pmImageStructure)
            : this(i_pmImageStructure.SourceFilePath,
                    i_pmImageStructure.Frame)
        { }

        #endregion
    }
}
