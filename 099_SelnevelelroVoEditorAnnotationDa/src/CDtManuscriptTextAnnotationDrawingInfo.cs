using System;
using System.Text;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;

namespace Selnevel.elroVo.Editor.Annotation.DataConvert
{
    /// <summary>
    /// Stores information required to draw Manuscript Text Annotations.
    /// This class acts as a Data Transfer Object (DTO) to handle and store the drawing information of a manuscript text annotation object.
    /// It transfers the manuscript text information of the actual file format to a common format within the PDF document model.
    /// </summary>
    public sealed class CDtManuscriptTextAnnotationDrawingInfo : CDtAbstractAnnotationDrawingInfo
    {
        /// <summary>
        /// Gets or sets the selection settings.
        /// </summary>
        public CDtTextSelectionPropertySettings SelectionSettings { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtManuscriptTextAnnotationDrawingInfo" /> class.
        /// </summary>
        private CDtManuscriptTextAnnotationDrawingInfo()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtManuscriptTextAnnotationDrawingInfo" /> class.
        /// </summary>
        /// <param name="i_annotationType">Annotation type.</param>
        /// <param name="i_ID">Object ID.</param>
        [System.CLSCompliant(false)]
        public CDtManuscriptTextAnnotationDrawingInfo(AnnotationTypes i_annotationType, uint i_ID)
            : base(i_annotationType, i_ID)
        {
        }

        #region Method

        /// <summary>
        /// Returns a string that represents this instance.
        /// </summary>
        /// <returns>String representation of instance.</returns>
        public override string ToString()
        {
            // Neither constructor sets SelectionSettings, so it is null, and prints as empty,
            // until assigned.
            string returnString = new StringBuilder()
                .Append("Base:{")
                .Append(base.ToString())
                .Append("}")
                .Append("; SelectionSettings:")
                .Append(this.SelectionSettings)
                .ToString();

            return returnString;
        }

        /// <summary>
        /// Determines whether this instance is movable.
        /// </summary>
        /// <returns>True if movable.</returns>
        public override bool IsMovable()
        {
            // Annotations dependent on the media canvas are locked in their normal position
            return false;
        }

        /// <summary>
        /// Determines whether this instance is resizable.
        /// </summary>
        /// <returns>True if resizable.</returns>
        public override bool IsResizable()
        {
            // Annotations dependent on the media canvas are locked in their normal position
            return false;
        }

        /// <summary>
        /// Determines whether this instance can copy.
        /// </summary>
        /// <returns>True if it can be copied.</returns>
        public override bool CanCopy()
        {
            // Always false: this annotation type is never offered for copying, whatever its state.
            return false;
        }

        /// <summary>
        /// Determines whether this instance can group.
        /// </summary>
        /// <returns>True if it can be grouped.</returns>
        public override bool CanGroup()
        {
            // Always false, so this annotation never joins a group.
            return false;
        }

        /// <summary>
        /// Determines whether this instance can cancel grouping.
        /// </summary>
        /// <returns>True if it can cancel grouping.</returns>
        public override bool CanGroupCancel()
        {
            // Always false as well. Since it never joins a group, there is no grouping for it to
            // undo.
            return false;
        }

        #endregion
    }
}
