using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using System.Globalization;

namespace Selnevel.elroVo.Editor.Annotation.DataConvert
{
    /// <summary>
    /// Stores information required to draw Ink Annotations.
    /// This class acts as a Data Transfer Object (DTO) to handle and store the drawing information of an ink annotation object.
    /// It transfers the ink annotation information of the actual file format to a common format within the PDF document model.
    /// </summary>
    public sealed class CDtInkAnnotationDrawingInfo : CDtAbstractAnnotationDrawingInfo
    {
        #region Properties

        /// <summary>
        /// Gets the set of CDtInkStrokes defining the shape of the ink annotation.
        /// </summary>
        public IList<CDtInkStroke> InkStrokes { get; private set; }

        /// <summary>
        /// Gets or sets the flag to check whether the annotation is the last user editing target or not.
        /// </summary>
        /// <value><c>true</c> if this instance is last edited annotation editor; otherwise, <c>false</c>.</value>
        public bool IsLastEditedAnnotationEditor { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtInkAnnotationDrawingInfo"/> class.
        /// </summary>
        private CDtInkAnnotationDrawingInfo()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtInkAnnotationDrawingInfo"/> class.
        /// </summary>
        /// <param name="i_annotationType">The type of annotation.</param>
        /// <param name="i_ID">The ID of the annotation.</param>
        [System.CLSCompliant(false)]
        public CDtInkAnnotationDrawingInfo(AnnotationTypes i_annotationType, uint i_ID)
            : base(i_annotationType, i_ID)
        {
            // Only this constructor creates the list. The private one leaves it null, which
            // ToString handles.
            this.InkStrokes = new List<CDtInkStroke>();
        }

        #endregion

        #region Method

        /// <summary>
        /// Sets the minimum size for the annotation.
        /// </summary>
        /// <param name="i_newMinimumSize">The new minimum size.</param>
        public void SetMinimumSize(Size i_newMinimumSize)
        {
            // Replaces the inherited minimum size as given, with no check against the current
            // strokes or bounds.
            this.MinimumAnnotationSize = i_newMinimumSize;
        }

        /// <summary>
        /// Creates a string representation of the object.
        /// </summary>
        /// <returns>Returns a string representation of the object.</returns>
        public override string ToString()
        {
            StringBuilder strokeString = new StringBuilder("InkStrokes:");
            if (this.InkStrokes == null)
            {
                // Appending null adds nothing, so a missing list prints as a bare "InkStrokes:".
                strokeString.Append(this.InkStrokes);
            }
            else
            {
                // Every stroke is followed by a comma, including the last: two strokes print as
                // "InkStrokes:a,b,".
                foreach (CDtInkStroke stroke in this.InkStrokes)
                {
                    strokeString.Append(stroke.ToString());
                    strokeString.Append(",");
                }
            }

            // Formatted with the current culture. The property name is passed as an argument, not
            // written into the format string.
            return System.Runtime.CompilerServices.FormattableStringFactory
                .Create(
                    "Base:{0} {1} : {2} {3} ",
                    base.ToString(),
                    strokeString,
                    @"IsLastEditedAnnotationEditor",
                    this.IsLastEditedAnnotationEditor)
                .ToString(CultureInfo.CurrentCulture);
        }
        #endregion
    }
}
