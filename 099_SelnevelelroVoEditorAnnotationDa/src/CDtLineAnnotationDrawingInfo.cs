using System;
using System.Text;
using System.Windows;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;

namespace Selnevel.elroVo.Editor.Annotation.DataConvert
{
    /// <summary>
    /// Stores the information required to draw Line Annotations.
    /// This class acts as a Data Transfer Object (DTO) to handle and store the drawing information of a line annotation object.
    /// It transfers the line annotation information of the actual file format to a common format within the PDF document model.
    /// </summary>
    public sealed class CDtLineAnnotationDrawingInfo : CDtAbstractAnnotationDrawingInfo
    {
        #region Field

        /// <summary>
        /// Start line type.
        /// </summary>
        private LineEndTypes _startLineType;

        /// <summary>
        /// Start line point settings.
        /// </summary>
        private CDtEndPointPropertySettings _startLinePointSettings;

        /// <summary>
        /// Start line point.
        /// </summary>
        private Point _startLinePoint;

        /// <summary>
        /// End line type.
        /// </summary>
        private LineEndTypes _endLineType;

        /// <summary>
        /// End line point settings.
        /// </summary>
        private CDtEndPointPropertySettings _endLinePointSettings;

        /// <summary>
        /// End line point.
        /// </summary>
        private Point _endLinePoint;
        #endregion

        #region Property

        /// <summary>
        /// Gets or sets the start line ending's type.
        /// </summary>
        public LineEndTypes StartLineType
        {
            get { return this._startLineType; }
            set
            {
                // Only a real change of type reloads the ending's defaults. Assigning the same
                // type again keeps any adjusted settings.
                if (!(this._startLineType.Equals(value)))
                {
                    this._startLineType = value;
                    // Overwrites the three settings with the table defaults for the new type. A
                    // type without a table entry leaves the previous values in place.
                    this._startLinePointSettings.Initialize(this._startLineType);
                }
            }
        }

        /// <summary>
        /// Gets or sets the start line ending's setting.
        /// </summary>
        public CDtEndPointPropertySettings StartLinePointSettings
        {
            get { return this._startLinePointSettings; }
            // The settings object is created once in the constructor and only reinitialized after
            // that. A reference a caller holds therefore sees every later type change.
            private set { this._startLinePointSettings = value; }
        }

        /// <summary>
        /// Gets or sets the start line point.
        /// </summary>
        public Point StartLinePoint
        {
            get { return this._startLinePoint; }
            set { this._startLinePoint = value; }
        }

        /// <summary>
        /// Gets or sets the end line ending's type.
        /// </summary>
        public LineEndTypes EndLineType
        {
            get { return this._endLineType; }
            set
            {
                if (!(this._endLineType.Equals(value)))
                {
                    this._endLineType = value;
                    this._endLinePointSettings.Initialize(this._endLineType);
                }
            }
        }

        /// <summary>
        /// Gets or sets the end line point's setting.
        /// </summary>
        public CDtEndPointPropertySettings EndLinePointSettings
        {
            get { return this._endLinePointSettings; }
            private set { this._endLinePointSettings = value; }
        }

        /// <summary>
        /// Gets or sets the end line point.
        /// </summary>
        public Point EndLinePoint
        {
            get { return this._endLinePoint; }
            set { this._endLinePoint = value; }
        }

        /// <summary>
        /// Gets or sets the flag to check whether the annotation is the last user editing target or not.
        /// </summary>
        /// <value><c>true</c> if this instance is last edited annotation editor; otherwise, <c>false</c>.</value>
        public bool IsLastEditedAnnotationEditor { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtLineAnnotationDrawingInfo" /> class.
        /// </summary>
        private CDtLineAnnotationDrawingInfo()
            : base()
        {
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="CDtLineAnnotationDrawingInfo" /> class.
        /// </summary>
        /// <param name="i_annotationType">Annotation type.</param>
        /// <param name="i_ID">Object ID.</param>
        [System.CLSCompliant(false)]
        public CDtLineAnnotationDrawingInfo(AnnotationTypes i_annotationType, uint i_ID) 
            : base(i_annotationType, i_ID) 
        {
            // The settings object must exist before the type is assigned. The type setter calls
            // Initialize on it and would fail on null.
            this.StartLinePointSettings = new CDtEndPointPropertySettings(LineEndTypes.None); 
            // If the field already holds this value, the setter does nothing and the settings keep
            // what the constructor call above gave them.
            this.StartLineType = LineEndTypes.None; 
            // Both end points start at (0,0) until real coordinates are set.
            this.StartLinePoint = new Point();
            this.EndLinePointSettings = new CDtEndPointPropertySettings(LineEndTypes.None); 
            this.EndLineType = LineEndTypes.None; 
            this.EndLinePoint = new Point();
        }

        #endregion

        #region Method
        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="System.String"/> that represents this instance.</returns>
        public override string ToString()
        {
            // Each settings object is appended through its own ToString.
            string returnString = new StringBuilder()
                .Append("Base:{")
                .Append(base.ToString())
                .Append("}")
                .Append("; StartLineType:")
                .Append(this.StartLineType)
                .Append("; StartLinePointSettings:")
                .Append(this.StartLinePointSettings)
                .Append("; StartLinePoint:")
                .Append(this.StartLinePoint)
                .Append("; EndLineType:")
                .Append(this.EndLineType)
                .Append("; EndLinePointSettings:")
                .Append(this.EndLinePointSettings)
                .Append("; EndLinePoint:")
                .Append(this.EndLinePoint)
                .ToString();

            return returnString;
        }
        #endregion
    }
}
