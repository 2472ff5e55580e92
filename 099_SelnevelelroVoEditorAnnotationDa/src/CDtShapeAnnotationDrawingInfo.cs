using System;
using System.Text;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;

namespace Selnevel.elroVo.Editor.Annotation.DataConvert
{
    /// <summary>
    /// Stores information required to draw Shape Annotations.
    /// This class acts as a Data Transfer Object (DTO) to handle and store the shape information of a shape annotation object.
    /// It transfers the shape information of the actual file format to a common format within the PDF document model.
    /// </summary>
    public class CDtShapeAnnotationDrawingInfo : CDtAbstractAnnotationDrawingInfo
    {
        /// <summary>
        /// Original width.
        /// </summary>
        private double _originalWidth;

        /// <summary>
        /// Original height.
        /// </summary>
        private double _originalHeight;

        #region Property

        /// <summary>
        /// Gets or sets the original width.
        /// </summary>
        /// <value>
        /// The original width.
        /// </value>
        public double OriginalWidth
        {
            // Stored as given, with no check for zero or negative values.
            get { return this._originalWidth; }
            set { this._originalWidth = value; }
        }

        /// <summary>
        /// Gets or sets the original height.
        /// </summary>
        /// <value>
        /// The original height.
        /// </value>
        public double OriginalHeight
        {
            get { return this._originalHeight; }
            set { this._originalHeight = value; }
        }

        /// <summary>
        /// Gets or sets the flag to check whether the annotation is the last user editing target or not.
        /// </summary>
        /// <value><c>true</c> if this instance is last edited annotation editor; otherwise, <c>false</c>.</value>
        public bool IsLastEditedAnnotationEditor { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtShapeAnnotationDrawingInfo" /> class.
        /// </summary>
        protected CDtShapeAnnotationDrawingInfo()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtShapeAnnotationDrawingInfo" /> class.
        /// </summary>
        /// <param name="i_annotationType">Annotation type.</param>
        /// <param name="i_ID">Object ID.</param>
        [System.CLSCompliant(false)]
        public CDtShapeAnnotationDrawingInfo(AnnotationTypes i_annotationType, uint i_ID) 
            : base(i_annotationType, i_ID) 
        {
            // The original size stays zero until it is set. Nothing here derives it from the
            // shape's current bounds.
            this.OriginalWidth = 0.0d;
            this.OriginalHeight = 0.0d;
        }
        #endregion
        #region Method

        /// <summary>
        /// Returns a string that represents this instance.
        /// </summary>
        /// <returns>A <see cref="System.String"/> that represents this instance.</returns>
        public override string ToString()
        {
            // StringBuilder.Append(double) uses the current culture, so 12.5 prints as "12,5" on a
            // culture with decimal commas.
            string returnString = new StringBuilder()
                .Append("Base:{")
                .Append(base.ToString())
                .Append("}")
                .Append("; OriginalWidth:")
                .Append(this.OriginalWidth)
                .Append("; OriginalHeight:")
                .Append(this.OriginalHeight)
                .ToString();

            return returnString;
        }
        #endregion
    }
}
